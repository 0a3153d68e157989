/*
 * Keeps one entry per added file, each with a URI built from a running counter under rootUri, and
 * finds entries by path. Adding marks the list unsorted. The next lookup sorts it once with
 * ContentInfoCompare and then binary-searches.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ObnoDex.Pack
{
  public class ContentInfoList
  {
    public ulong counterForUri;
    public string rootUri;
    public List<ContentInfo> values;

    private bool m_IsSorted;

    private ContentInfoList()
    {
    }

    public ContentInfoList(string rootUri) : this()
    {
      this.counterForUri = 0;
      this.rootUri = rootUri;
      this.values = new List<ContentInfo>();
    }

    /// <summary>
    /// Contentの情報を追加してContent用のUriを割り当てる
    /// </summary>
    public ContentInfo addContentInfo(string path, FileInfo file)
    {
      ContentInfo ret;
      /// ここからlock
      lock (this)
      {
        m_IsSorted = false;

        string uriStr = createNewUriStr();
        ContentInfo c = new ContentInfo(path, uriStr, file);
        values.Add(c);
        ret = c;
      }
      /// ここまでlock
      return ret;
    }

    public ContentInfo findContentInfo(string path)
    {
      ContentInfo ret;
      /// ここからlock
      lock (this)
      {
        if (!m_IsSorted)
        {
          values.Sort(new ContentInfoCompare());
          m_IsSorted = true;
        }
        // Searches with a probe entry that carries only the path. A path that is not found throws
        // Exception_BadContentPath.
        int idx = values.BinarySearch(new ContentInfo(path), new ContentInfoCompare());
        if (idx < 0)
        {
          throw new Exception_BadContentPath(path);
        }
        ret = values[idx];
      }
      /// ここまでlock
      return ret;
    }

    /// <summary>
    /// Content用のUriを作る
    /// </summary>
    private String createNewUriStr()
    {
      String ret;
      /// ここからlock
      lock (this)
      {
        // The counter is shifted by 0, 2, 4 and 6 bits, and the low 16 bits of each result are
        // appended in hex. Counter 5 gives /5/1/0/0.bin after the root, and counter 0 gives
        // /0/0/0/0.bin.
        StringBuilder sb = new StringBuilder(rootUri);
        int bitLength = 2;
        for (int i = 0; i < 4; i++)
        {
          ushort u16 = (ushort)((counterForUri) >> (bitLength * i));
          sb.Append(string.Format("/{0:X}", u16));
        }
        sb.Append(".bin");
        counterForUri++;
        ret = sb.ToString();
      }
      /// ここまでlock
      return ret;
    }
  }

}
