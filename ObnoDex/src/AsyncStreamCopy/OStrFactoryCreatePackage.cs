/*
 * Registers the file under its path in the writer's content list, gives the entry a fresh IV from
 * the writer's generator and protection key, and opens a part stream at the entry's URI. close
 * later closes that stream, and the lock keeps each register-and-open sequence on one factory in
 * one piece.
 */
using ObnoDex.Pack;
using System;
using System.IO;
using System.IO.Packaging;


namespace ObnoDex.AsyncStreamCopy
{
  public class OStrFactoryCreatePackage : OStrFactoryIf
  {
    private FileInfo m_File;
    private String m_Path;
    private PackageWriter m_Writer;
    /// <summary>
    /// Holds only the stream from the latest createNewOutputStream call, so close acts on that one.
    /// </summary>
    private Stream m_OStream = null;

    public OStrFactoryCreatePackage(FileInfo file, String path, PackageWriter writer)
    {
      m_File = file;
      m_Path = path;
      m_Writer = writer;
    }

    public Stream createNewOutputStream()
    {
      Stream ret;
      /// ここからlock
      lock (this)
      {
        ContentInfo ci = m_Writer.contentInfoList.addContentInfo(m_Path, m_File);
        ci.iv = m_Writer.ivgen.genAndSetIv(m_Writer.protectionKey);
        m_OStream = m_Writer.createPartStream(ci.getUri(), "application/octet-stream", m_Writer.protectionKey, false);
        ret = m_OStream;
      }
      /// ここまでlock
      return ret;
    }

    /// <summary>
    /// PackageでCloseされるからあえてCloseしないとトレーラが生成されない
    /// </summary>
    public void close()
    {
      /// ここからlock
      lock (this)
      {
        if (m_OStream != null)
        {
          m_OStream.Close();
        }
      }
      /// ここまでlock
    }

    public String getFileName()
    {
      return m_File.FullName;
    }
  }

}
