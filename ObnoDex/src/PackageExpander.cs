/*
 * Extracts an encrypted archive into a folder. It opens the archive, recovers the content key,
 * reads the resource lists with that key, creates the folders, writes each file through a CopyPipe
 * and, if asked, restores file and folder times. The key is tried first from certificate-wrapped
 * entries, then from key-container entries, then from the password. An IOException in a step leads
 * to a retry, skip or cancel question from the callback around that step. resolveEntryPath checks
 * every archive path before it is used, and exec returns the top-level folder when the archive has
 * exactly one and no top-level files.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using ObnoDex.Pack;
using ObnoDex.AsyncStreamCopy;

namespace ObnoDex
{
  public class PackageExpander
  {
    // 他のクラスの参照
    private CallBackInterface callBack;
    private bool restoreFileDate;
    /// <summary>
    /// The separator as a string for Contains; an entry path without it names something at the
    /// archive's top level.
    /// </summary>
    private static readonly string dirSep = "" + Path.DirectorySeparatorChar;

    public PackageExpander(CallBackInterface callBack, bool restoreFileDate)
    {
      this.callBack = callBack;
      this.restoreFileDate = restoreFileDate;
    }

    public string exec(string srcFile, string destDir)
    {
      callBack.reportProgress(ProgressStatus.Initialize);
      Trace.WriteLine("暗号書庫(" + srcFile + ")の展開を開始します。", GetType().Name);

      List<string> topDirList = null;
      using (PackageReader pack = new PackageReader())
      {
        pack.open(srcFile);

        //
        // 鍵復元処理
        //
        callBack.reportProgress(ProgressStatus.KeyRestore);
        try
        {
          // If the key does not fit, readResources throws, and the catches below turn that into
          // Exception_FailKeyRestore.
          ProtectionKey protectionKey = restoreKey(pack);
          pack.readResources(protectionKey.protectionKey);

          //
          // パッケージング処理
          //
          topDirList = expandDirs(destDir, pack);
          // Example: folders A and A\sub with file A\x.txt give topDirList [A] and false, so "A"
          // is returned; an added top-level readme.txt makes expandFiles true, empties the list,
          // and "" is returned.
          if (expandFiles(destDir, pack))
          {
            // 最上位ディレクトリとファイルの両方が存在する場合は、
            // 最上位ディレクトリは不要。
            if (topDirList != null)
            {
              topDirList.Clear();
            }
          }

          // Done after all files, so writing them cannot change the restored times afterwards.
          if (restoreFileDate)
          {
            restoreFilesDate(destDir, pack);
          }

          //
          // 終了処理
          //
          callBack.reportProgress(ProgressStatus.Terminate);
        }
        catch (CryptographicException ce)
        {
          throw new Exception_FailKeyRestore(ce);
        }
        catch (InvalidOperationException ioe)
        {
          // A wrong key can also decrypt to valid padding; the resource lists then fail to parse.
          throw new Exception_FailKeyRestore(ioe);
        }
      }

      // ファイルが最上位に存在する場合は、最上位ディレクトリが空になる。
      // 最上位ディレクトリが一つの場合は、そのディレクトリを、
      // それ以外の場合は空文字列を返す。
      if (topDirList == null || topDirList.Count != 1)
      {
        // Two or more top-level folders, none, or a cleared list all give the empty string.
        return "";
      }
      return topDirList[0];
    }

    private bool expandFiles(string destDir, PackageReader pack)
    {
      Trace.WriteLine("暗号書庫からファイル取り出します。展開先=" + destDir, GetType().Name);

      // One pipe serves every file of the archive; join in finally waits for the remaining writes
      // and rethrows any writer error.
      CopyPipe pipe = new CopyPipe(callBack);
      bool existFileInTopDir = false;
      try
      {
        // コピー処理
        ContentInfoList contList = pack.contentInfoList;
        ContentInfo[] contArray = contList.values.ToArray();
        for (int idx = 0; idx < contArray.Length; idx++)
        {
          if (callBack.isCancelled())
          {
            throw new Exception_Cancelled();
          }

          ContentInfo cont = contArray[idx];

          // Windowsでは最上位パス部品に\が含まれない。
          // そのため、\が含まれているかどうかで
          // 最上位ディレクトリ内にファイルがあるかどうかの判定をする。
          if (!cont.path.Contains(dirSep))
          {
            existFileInTopDir = true;
          }

          // A path leaving destDir throws IOException here, outside expandFile's retry loop, so it
          // ends the extraction through the catch below.
          string fullPath = resolveEntryPath(destDir, cont.path);
          // Example: with 3 entries, progress is reported as 0, 1 and 2 of 3, each before that
          // file is written.
          callBack.reportProgress(fullPath, idx, contArray.Length);
          expandFile(pack, cont, fullPath, pipe);
        }
      }
      catch (Exception e)
      {
        // Queued jobs and free buffers are dropped before join runs in finally.
        pipe.interrupt();
        throw e;
      }
      finally
      {
        pipe.join();
      }
      return existFileInTopDir;
    }

    private void expandFile(PackageReader pack, ContentInfo cont,
                            string fullPath, CopyPipe pipe)
    {
      while (true)
      {
        try
        {
          // ファイルなら上書き確認。
          // ディレクトリなら削除
          FileInfo outFile = checkFile(fullPath);
          if (outFile == null)
          {
            // スキップ
            break;
          }

          // コンテンツをファイルに出力する。
          pack.exportContentToFile(outFile, cont.path, pipe);
          break;
        }
        catch (IOException ioe)
        {
          // Retry runs checkFile and the export again from the start; Skip leaves this file
          // unwritten.
          switch (callBack.askRetry(fullPath, ioe.Message))
          {
          case AskRetryResult.Retry:
            break;
          case AskRetryResult.Skip:
            return;
          default:
            throw new Exception_Cancelled();
          }
        }
      }
    }

    private FileInfo checkFile(string fullPath)
    {
      FileInfo outFile = new FileInfo(fullPath);
      // Both views of the same path, since an entry may collide with an existing file or an
      // existing folder.
      DirectoryInfo dir = new DirectoryInfo(fullPath);

      // 出力先にファイルがある場合は上書き確認
      // 出力先にディレクトリがある場合は削除
      if (outFile.Exists || dir.Exists)
      {
        // Overwrite falls through to the folder check, and the FileInfo is returned.
        switch (callBack.askOverWrite(fullPath))
        {
        case AskOverwriteResult.Skip:
          return null;
        case AskOverwriteResult.Cancell:
          throw new Exception_Cancelled();
        }

        // DirectoryInfo.Delete() without arguments only removes an empty folder; a non-empty one
        // raises IOException, which expandFile turns into a retry question.
        if (dir.Exists)
        {
          // 強制的に削除。
          dir.Delete();
        }
      }
      else
      {
        // ファイルの場合は出力先のディレクトリを作る。
        if (!outFile.Directory.Exists)
        {
          // Create also makes any missing parents, so a file can be written even where its folder
          // entries were skipped.
          outFile.Directory.Create();
        }
      }
      return outFile;
    }

    private void restoreFilesDate(string destDir, PackageReader pack)
    {
      Trace.WriteLine("ファイルの日時を復元します。", GetType().Name);

      foreach (ContentInfo cont in pack.contentInfoList.values)
      {
        if (callBack.isCancelled())
        {
          throw new Exception_Cancelled();
        }

        string fullPath = resolveEntryPath(destDir, cont.path);
        while (true)
        {
          try
          {
            FileInfo restFile = new FileInfo(fullPath);
            // An entry with no file on disk, such as one skipped during extraction, is passed
            // over.
            if (restFile.Exists)
            {
              restFile.CreationTime = cont.createDate;
              restFile.LastWriteTime = cont.updateDate;
            }
          }
          catch (IOException ioe)
          {
            switch (callBack.askRetry(fullPath, ioe.Message))
            {
            case AskRetryResult.Retry:
              // The same entry is tried again.
              continue;
            case AskRetryResult.Skip:
              // Only this entry keeps the time it has.
              break;
            default:
              throw new Exception_Cancelled();
            }
          }
          // Reached after success, a missing file or Skip; leaves the retry loop for the next
          // entry.
          break;
        }
      }

      // Writing the files changed their folders' times, so the folders get theirs again.
      foreach (DirInfo dir in pack.dirInfoList.dirInfos)
      {
        // expandDir sets the times again and recreates a folder that no longer exists.
        expandDir(dir, resolveEntryPath(destDir, dir.path));
      }
    }

    // 最上位ディレクトリに数える
    private List<string> expandDirs(string destDir, PackageReader pack)
    {
      List<string> topDirList = new List<string>();
      foreach (DirInfo dir in pack.dirInfoList.dirInfos)
      {
        if (callBack.isCancelled())
        {
          throw new Exception_Cancelled();
        }

        // Windowsでは最上位パス部品に\が含まれない。
        // そのため、\が含まれているかどうかで
        // 最上位ディレクトリかどうかの判定をする。
        if (!dir.path.Contains(dirSep))
        {
          // 最上位ディレクトリの一覧。最後に使う。
          topDirList.Add(dir.path);
        }

        // Checked before the folder is created; an escaping path ends the expansion without a
        // retry question.
        string fullPath = resolveEntryPath(destDir, dir.path);
        expandDir(dir, fullPath);
      }
      return topDirList;
    }

    // 書庫内のパスを展開先と結合し、展開先の外を指していないか確認する。
    private static string resolveEntryPath(string destDir, string entryPath)
    {
      // Path.Combine returns entryPath itself when it is rooted; the check below then rejects it
      // unless it lies inside destDir.
      string combined = Path.Combine(destDir, entryPath);
      // An empty destDir is resolved against the current directory, and trailing separators are
      // trimmed so C:\out and C:\out\ compare equal.
      string baseFull = Path.GetFullPath(string.IsNullOrEmpty(destDir) ? "." : destDir)
        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      string targetFull = Path.GetFullPath(string.IsNullOrEmpty(destDir) ? Path.Combine(".", entryPath) : combined)
        .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
      // Example: destDir C:\out with entry ..\x.txt resolves to C:\x.txt and is rejected, while
      // sub\a.txt gives C:\out\sub\a.txt and passes; the added separator keeps C:\outside from
      // counting as inside C:\out, and case is ignored.
      if (!string.Equals(targetFull, baseFull, StringComparison.OrdinalIgnoreCase) &&
          !targetFull.StartsWith(baseFull + dirSep, StringComparison.OrdinalIgnoreCase))
      {
        throw new IOException("展開先の外を指すパスが含まれています: " + entryPath);
      }
      // The combined path is returned as is, not the normalized full path used for the check.
      return combined;
    }

    private void expandDir(DirInfo dir, string fullPath)
    {
      while (true)
      {
        try
        {
          // 作業ディレクトリの作成日時を復元
          DirectoryInfo dirInfo = new DirectoryInfo(fullPath);
          // An existing folder is kept and only its times are set.
          if (!dirInfo.Exists)
          {
            dirInfo.Create();
          }
          if (restoreFileDate)
          {
            // Timestamps are set right after creation. Creating files inside the folder later
            // changes LastWriteTime, so restoreFilesDate sets them again after the files.
            dirInfo.CreationTime = dir.createDate;
            dirInfo.LastWriteTime = dir.updateDate;
          }
          break;
        }
        catch (IOException ioe)
        {
          switch (callBack.askRetry(fullPath, ioe.Message))
          {
          case AskRetryResult.Retry:
            // Retry leaves the switch, and the loop tries the creation again.
            break;
          case AskRetryResult.Skip:
            return;
          default:
            throw new Exception_Cancelled();
          }
        }
      }
    }

    private ProtectionKey restoreKey(PackageReader pack)
    {
      Trace.WriteLine("鍵を復元します。", GetType().Name);

      // 鍵の暗号に関する情報を読み中
      EnvelopedKeyList keyList = pack.loadEnvelopedKeyList();

      // Algorithm, key size, cipher mode and padding come from the archive; the key bytes are
      // filled in by one of the methods below.
      ProtectionKey protectionKey = new ProtectionKey();
      protectionKey.setKeyInstance(
        keyList.keyAlg,
        keyList.keyBits,
        keyList.cipherMode,
        keyList.paddingMode);
      Trace.WriteLine("使用する鍵のパラメータ=" + protectionKey.getConfigDisplayString(), GetType().Name);

      // 鍵の暗号化方式毎に、復元を試みる
      // 証明書のほうが優先順位が高い
      if (restoreKeyFromWrapKey(keyList, protectionKey))
      {
        return protectionKey;
      }
      if (restoreKeyFromPass(keyList, protectionKey))
      {
        return protectionKey;
      }

      // No wrapped entry could be unwrapped, and the archive has no password entry.
      throw new Exception_FailKeyRestore(Exception_FailKeyRestore.Reason.NoKey);
    }

    private bool restoreKeyFromWrapKey(EnvelopedKeyList keyList, ProtectionKey protectionKey)
    {
      Trace.WriteLine("証明書から鍵を復元します。", GetType().Name);

      if (restoreKeyFromWrapKey(keyList, protectionKey, EnvelopedKey.Type.WrapKeyUseCert))
      {
        return true;
      }

      Trace.WriteLine("キーコンテナから鍵を復元します。", GetType().Name);
      if (restoreKeyFromWrapKey(keyList, protectionKey, EnvelopedKey.Type.WrapKeyUseKeyCont))
      {
        return true;
      }

      return false;
    }

    private bool restoreKeyFromWrapKey(
      EnvelopedKeyList keyList,
      ProtectionKey protectionKey,
      EnvelopedKey.Type type)
    {
      EnvelopedKey[] envedKeyArr = keyList.getEnvelopedKey(type);
      // Entries are tried in order and the first one that unwraps is used; an empty list gives
      // false.
      foreach (EnvelopedKey envedKey in envedKeyArr)
      {
        if (callBack.isCancelled())
        {
          throw new Exception_Cancelled();
        }

        try
        {
          WrapKeyParam wrapKeyParam = envedKey.getWrapKeyParam();
          wrapKeyParam.unwrapKey(protectionKey.protectionKey);
          return true;
        }
        catch (Exception)
        {
          // Any exception moves on to the next entry, so errors from single entries are not
          // reported.
          continue;
        }
      }
      return false;
    }

    private bool restoreKeyFromPass(EnvelopedKeyList keyList, ProtectionKey protectionKey)
    {
      Trace.WriteLine("パスワードから鍵を復元します。", GetType().Name);

      // パスワード暗号で復元する。
      EnvelopedKey passKey = keyList.getPasswordKeyEnvelop();
      if (passKey == null)
      {
        return false;
      }

      // The password is asked for only when the archive has a password entry and no wrapped key
      // worked.
      string pass = callBack.getPassword();
      // True is returned without a check in this method; a wrong password surfaces when
      // readResources decrypts, and exec turns that error into Exception_FailKeyRestore.
      passKey.getDeriveKeyParam().deriveKey(protectionKey.protectionKey, pass);
      return true;
    }
  }
}
