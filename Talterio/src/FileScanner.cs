/*
 * Collects files and directories from a list of paths on a BackgroundWorker thread, then can
 * overwrite each collected file with a repeating byte pattern and delete the files and the scanned
 * directory trees. scan must run first: it fills files (each paired with a path relative to its
 * top directory's name), dirs and rootDirs, which fillFiles and deleteDirAndFiles later read.
 * Cancellation is read from worker.CancellationPending and surfaces as Exception_Cancelled, except
 * in fillFiles, which catches it per file and reports it as a failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using ObnoDex;

namespace Talterio
{
    class FileScanner
    {
        /// <summary>
        /// Supplies progress reports and cancellation requests; every loop below polls its
        /// CancellationPending flag.
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// Every file found by scan, each paired with its relative path; public so callers can read
        /// the result after scanning.
        /// </summary>
        public List<ObnoDex.PackageCreater.ImportFile> files;
        public List<ObnoDex.PackageCreater.ImportDir> dirs;
        /// <summary>
        /// Top-level directories passed to scan; deleteDirAndFiles walks them to remove directories
        /// once their files are gone.
        /// </summary>
        private List<DirectoryInfo> rootDirs;

        public FileScanner(BackgroundWorker worker)
        {
            this.worker = worker;
            files = new List<PackageCreater.ImportFile>();
            dirs = new List<PackageCreater.ImportDir>();
            rootDirs = new List<DirectoryInfo>();
        }

        /// <summary>
        /// Each target that exists as a directory is walked recursively, and anything else is taken
        /// as a file. For example, targets {"C:\a"} where a holds b\c.txt produce the path
        /// "a\b\c.txt". InvalidDataException is thrown when no file was found, including when the
        /// targets hold only empty directories.
        /// </summary>
        public void scan(string[] targets)
        {
            Trace.WriteLine("ファイルスキャンを開始します。", this.GetType().Name);
            worker.ReportProgress(0, "ファイル検索中...");

            // Clearing files keeps a second scan from adding to the previous result.
            files.Clear();
            foreach (string target in targets)
            {
                // 指定ファイル/ディレクトリはディレクトリか
                DirectoryInfo dir = new DirectoryInfo(target);
                if (dir.Exists)
                {
                    rootDirs.Add(dir);
                    this.scan(dir, dir.Name);
                }
                else
                {
                    // 指定ファイルはディレクトリではない
                    // メンバーに追加
                    FileInfo f = new FileInfo(target);
                    // A target that is not an existing directory is recorded with its bare name as
                    // its relative path.
                    files.Add(new PackageCreater.ImportFile(f, f.Name));
                    Trace.WriteLine(f.Name + "を見つけました。", this.GetType().Name);
                }
            }
            Trace.WriteLine("ファイルのスキャンが完了しました。ファイル数="
                                  + files.Count, this.GetType().Name);

            if (files.Count == 0)
            {
                throw new System.IO.InvalidDataException("指定のパスにはファイルがありません。");
            }
        }

        /// <summary>
        /// Adds the directory first, then recurses into every subdirectory before listing its own
        /// files, so dirs is in pre-order and the files of deeper directories come before the
        /// parent's files. Cancellation is checked on entry and before each child.
        /// </summary>
        private void scan(DirectoryInfo parent, string path)
        {
            if (worker.CancellationPending)
            {
                throw new Exception_Cancelled();
            }

            PackageCreater.ImportDir dir = new PackageCreater.ImportDir(parent, path);
            this.dirs.Add(dir);
            Trace.WriteLine("ディレクトリ(" + dir.dirInfo.path
                                       + ")を見つけました。", this.GetType().Name);

            // GetDirectories and GetFiles can throw, for instance on access denied, and nothing
            // here catches it, so the error ends the whole scan.
            DirectoryInfo[] subDirs = parent.GetDirectories();
            foreach (DirectoryInfo subDir in subDirs)
            {
                if (worker.CancellationPending)
                {
                    throw new Exception_Cancelled();
                }

                string subPath = Path.Combine(path, subDir.Name);
                scan(subDir, subPath);
            }

            FileInfo[] subFiles = parent.GetFiles();

            foreach (FileInfo subFile in subFiles)
            {
                if (worker.CancellationPending)
                {
                    throw new Exception_Cancelled();
                }

                PackageCreater.ImportFile file = new PackageCreater.ImportFile(subFile,
                                         Path.Combine(path, subFile.Name));
                this.files.Add(file);
                Trace.WriteLine("ファイル(" + file.path
                                       + ")を見つけました。", this.GetType().Name);

            }

        }

        /// <summary>
        /// <para>このスキャナが見つけたディレクトリやファイルを削除する。
        /// 関数を呼び出すとファイルを削除する処理を行う。
        /// ただし、処理開始前に一度キャンセルされていたら例外を起こす。
        /// また、処理が1回途中でキャンセルされたらそこで
        /// 処理が終了する。
        /// 戻り値はファイルが全部削除できたかどうか。
        /// </para>
        /// <para>ExceptionCancelled</para>
        /// </summary>
        public bool deleteDirAndFiles()
        {
            // A file that cannot be deleted only clears this flag and the loop goes on;
            // cancellation throws instead, and files already deleted stay deleted.
            bool successful = true;
            foreach(ObnoDex.PackageCreater.ImportFile file in files)
            {
                if (worker.CancellationPending)
                {
                    throw new Exception_Cancelled();
                }
                try
                {
                    file.fileInfo.Delete();
                    Trace.WriteLine(file.path + "を削除しました。",
                                                this.GetType().Name);
                }
                catch(Exception ex)
                {
                    Trace.WriteLine(file.path + "を削除できませんでした。理由:"
                                              + ex.Message,
                                                this.GetType().Name);
                    successful = false;
                }
            }

            // Directories are handled after all files, so that the scanned trees can already be
            // empty when deleteDirs reaches them.
            foreach (DirectoryInfo rootDir in rootDirs)
            {
                if (!deleteDirs(rootDir))
                {
                    successful = false;
                }
            }

            return successful;
        }

        /// <summary>
        /// Deletes children depth-first so each parent can become empty, then removes the parent
        /// only if nothing is left in it. A parent kept because it still holds something, such as a
        /// file that failed to delete, does not by itself make the result false; only failed child
        /// deletions or a failing Delete do.
        /// </summary>
        private bool deleteDirs(DirectoryInfo parent)
        {
            bool successful = true;

            DirectoryInfo[] subDirs = parent.GetDirectories();
            foreach (DirectoryInfo subDir in subDirs)
            {
                if (worker.CancellationPending)
                {
                    throw new Exception_Cancelled();
                }

                if (deleteDirs(subDir))
                {
                    Trace.WriteLine(subDir.Name + "を削除しました。",
                                                this.GetType().Name);
                }
                else
                {
                    successful = false;
                    Trace.WriteLine(subDir.Name + "を削除できませんでした。",
                                                this.GetType().Name);
                }
            }

            // The directory is listed again here because the recursive calls above may have
            // emptied it.
            if (parent.GetDirectories().Length == 0
                && parent.GetFiles().Length == 0)
            {
                try
                {
                    parent.Delete();
                    Trace.WriteLine(parent.Name + "を削除しました。",
                                                this.GetType().Name);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(parent.Name + "を削除できませんでした。理由:"
                                              + ex.Message,
                                                this.GetType().Name);
                    successful = false;
                }
            }
            return successful;
        }

        /// <summary>
        /// Overwrites every collected file with the repeated pattern in values. Each exception,
        /// including Exception_Cancelled, is caught per file, logged and turns the result false.
        /// After a cancellation request every remaining file therefore throws and is skipped in
        /// turn rather than ending the loop.
        /// </summary>
        public bool fillFiles(byte[] values)
        {
            // 破壊を試みる。途中でキャンセルされても何もしない
            bool successful = true;
            foreach (ObnoDex.PackageCreater.ImportFile file in files)
            {
                try
                {
                    if (worker.CancellationPending)
                    {
                        throw new Exception_Cancelled();
                    }
                    fillFile(file, values);
                    Trace.WriteLine(file.path + "をゼロクリアしました。",
                                                this.GetType().Name);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(file.path
                            + "をゼロクリアできませんでした。理由:"
                                              + ex.Message,
                                                this.GetType().Name);
                    successful = false;
                }
            }
            return successful;
        }

        private void fillFile(ObnoDex.PackageCreater.ImportFile file,
                                                        byte[] values)
        {
            // For example, a 10-byte file with a 4-byte pattern gives count 2 and mod 2, so 4 + 4
            // + 2 bytes are written. An empty values array makes this division throw, and
            // fillFiles records that as a failure.
            long count = file.fileInfo.Length / values.Length;
            int mod = (int)(file.fileInfo.Length % values.Length);

            // FileMode.Open with write access starts at position 0 without truncating, so writing
            // exactly Length bytes replaces the contents in place and leaves the size unchanged.
            using (FileStream dest = file.fileInfo.Open(FileMode.Open, FileAccess.Write))
            {
                // (values.Lengthを)countで余る部分を書く
                for (long i = 0; i < count; i++)
                {
                    dest.Write(values, 0, values.Length);
                }
                // When mod is 0 this writes nothing.
                dest.Write(values, 0, mod);
            }
        }
    }
}
