/*
 * Builds an encrypted package from a set of files and directory records. create runs the steps in
 * a fixed order: it makes the symmetric protection key, builds the list of enveloped copies of
 * that key, opens the writer with the key, imports the files, records the directories, and then
 * saves the key list into the package. Each step is reported through the callback. The key comes
 * from a password if one is given and is random otherwise. In both cases it is also wrapped by
 * every configured wrap key, so either the password or any wrap key can recover it.
 */
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using ObnoDex.AsyncStreamCopy;
using System;
using ObnoDex.Pack;


namespace ObnoDex
{

    public class PackageCreater
    {
        /// <summary>
        /// One source file and the path passed with it to the package writer, which also appears in
        /// progress and retry prompts.
        /// </summary>
        public class ImportFile
        {
            public ImportFile(FileInfo fileInfo, string path)
            {
                this.fileInfo = fileInfo;
                this.path = path;
            }
            public FileInfo fileInfo;
            public string path;
        }

        /// <summary>
        /// Wraps a directory as a DirInfo record. Only this record goes into the package; the
        /// directory's files must be listed separately as ImportFile entries.
        /// </summary>
        public class ImportDir
        {
            public ImportDir(DirectoryInfo dir, string path)
            {
                dirInfo = new DirInfo(path,dir);
            }
            public DirInfo dirInfo;
        }

        private CallBackInterface callBack;
        private bool compressionOn;
        private ProtectionKeyAlgorithm keyAlg;
        private WrapKeyList wrapKeys;

        public PackageCreater(CallBackInterface callBack, ProtectionKeyAlgorithm keyAlg, WrapKeyList wrapKeys, bool compressionOn)
        {
            this.callBack = callBack;
            this.keyAlg = keyAlg;
            this.wrapKeys = wrapKeys;
            this.compressionOn = compressionOn;
        }

        /// <summary>
        /// The key and its enveloped copies are made before the package file is opened, so a
        /// missing wrap key or password failure stops the run before anything is written.
        /// </summary>
        public void create(string packFileName, ImportFile[] files, ImportDir[] dirs)
        {
            Trace.WriteLine("暗号書庫(" + packFileName + ")の作成を開始します。", GetType().Name);


            callBack.reportProgress(ProgressStatus.KeyGenerate);

            ProtectionKey protectionKey;
            DeriveKeyParam passParam;

            makeKey(out protectionKey, out passParam);

            EnvelopedKeyList ekList = makeEnvelopedKeyList(protectionKey, passParam);

                callBack.reportProgress(ProgressStatus.PackageInit);

            using (PackageWriter pack = new PackageWriter(compressionOn))
            {
                pack.open(packFileName, protectionKey.protectionKey);

                importFiles(files, pack);

                importDirs(dirs, pack);

                pack.saveEnvelopedKeyList(ekList);

                callBack.reportProgress(ProgressStatus.Terminate);
            }
        }


        /// <summary>
        /// With no password, at least one wrap key is required, because otherwise nothing in the
        /// package could recover the random key. With a password, DeriveKeyParam derives the key
        /// material into the existing protection key instance, and its parameters are returned so
        /// they can be stored.
        /// </summary>
        private void makeKey(out ProtectionKey protectionKey, out DeriveKeyParam param)
        {
            param = null;
            protectionKey = new ProtectionKey();
            protectionKey.setKeyInstance(keyAlg);

            Trace.WriteLine("使用する鍵のパラメータ:" + protectionKey.getConfigDisplayString(), GetType().Name);

            string pass = callBack.getPassword();
            if (string.IsNullOrEmpty(pass))
            {
                if (wrapKeys == null || wrapKeys.items.Count == 0)
                {
                    throw new Exception_NoWrapKey();
                }
                Trace.WriteLine("ランダムな鍵を生成します。", GetType().Name);
                protectionKey.generateNewKey();
            }
            else
            {
                Trace.WriteLine("鍵をパスワードから作成します。", GetType().Name);
                param = new DeriveKeyParam();
                // The derived key is written into the protection key used for the whole package,
                // so generateNewKey is not called on this path.
                param.deriveKey(protectionKey.protectionKey, pass);

            }
        }

        /// <summary>
        /// The list first records the key's algorithm parameters. Then it adds one entry for the
        /// password, if any, and one per wrap key, each wrapping the same protection key.
        /// </summary>
        private EnvelopedKeyList makeEnvelopedKeyList(ProtectionKey protectionKey, DeriveKeyParam passParam)
        {
            EnvelopedKeyList ekList = new EnvelopedKeyList();
            ekList.setKeyParams(protectionKey.protectionKey);
            if (passParam != null)
            {
                Trace.WriteLine("パスワードから生成した鍵を格納します。", GetType().Name);
                ekList.addEnvelopedKey(passParam);
            }

            if (wrapKeys != null)
            {
                foreach (WrapKeyListItem item in wrapKeys.items)
                {
                    Trace.WriteLine("鍵を公開鍵で暗号化し、格納します。", GetType().Name);

                    WrapKeyParam param = item.getWrapKeyParam();
                    param.wrapKey(protectionKey.protectionKey);
                    ekList.addEnvelopedKey(param);
                }
            }
            return ekList;
        }

        /// <summary>
        /// One CopyPipe is shared by all files. Cancellation is checked before each file, so a file
        /// already being copied finishes first. On any error the pipe is interrupted before the
        /// exception goes up, and the finally join waits for the pipe in every case.
        /// </summary>
        private void importFiles(ImportFile[] files, PackageWriter pack)
        {
            CopyPipe pipe = new CopyPipe(callBack);
            try
            {
                Trace.WriteLine("暗号書庫にファイルを格納します。ファイル数=" + files.Length, GetType().Name);
                for (int i = 0, iMax = files.Length; i < iMax; ++i)
                {
                    if (callBack.isCancelled())
                    {
                        throw new Exception_Cancelled();
                    }

                    importFile(pack, pipe, iMax, i, files[i]);
                }

            }
            catch (Exception e)
            {
                pipe.interrupt();
                throw e;
            }
            finally
            {
                pipe.join();
            }
        }

        /// <summary>
        /// Only access and I/O errors are offered to the user. Retry runs the whole import of this
        /// file again and reports progress again. Skip leaves the file out. Cancel, or any other
        /// answer, aborts the run. Other exception types pass straight out to importFiles.
        /// </summary>
        private void importFile(PackageWriter pack, CopyPipe pipe, int fileNum, int i, ImportFile file)
        {
            while (true)
            {
                string errMsg = null;
                try
                {
                    callBack.reportProgress(file.path, i, fileNum);
                    pack.importContentFromFile(file.fileInfo, file.path, pipe);
                }
                catch (UnauthorizedAccessException e)
                {
                    errMsg = e.Message;
                }
                catch (IOException e)
                {
                    errMsg = e.Message;
                }

                if (errMsg != null)
                {
                    AskRetryResult res = callBack.askRetry(file.path, errMsg);
                    switch (res)
                    {
                        case AskRetryResult.Retry:
                            continue;

                        case AskRetryResult.Skip:
                            //skip
                            return;

                        case AskRetryResult.Cancell:
                        default:
                            throw new Exception_Cancelled();
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Only adds the directory records to the writer's list. They are written when the package
        /// is saved, not here.
        /// </summary>
        private void importDirs(ImportDir[] dirs, PackageWriter pack)
        {
            foreach (ImportDir dir in dirs)
            {
                pack.dirInfoList.add(dir.dirInfo);
            }
        }


    }

}
