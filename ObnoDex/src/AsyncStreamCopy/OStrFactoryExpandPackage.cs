/*
 * Creates or truncates the target file and returns a stream into it. With compression on, the
 * bytes written are gzip data that RIOGZipStream decompresses into the file. close shuts the
 * wrapper and then the file.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace ObnoDex.AsyncStreamCopy
{
  public class OStrFactoryExpandPackage : OStrFactoryIf
  {
    private FileInfo m_FileInfo;
    private bool m_CompressionOn;
    private RIOGZipStream m_zStream;
    private FileStream m_fStream;

    public OStrFactoryExpandPackage(FileInfo file, bool compressionOn)
    {
      m_FileInfo = file;
      m_CompressionOn = compressionOn;
    }

    public Stream createNewOutputStream()
    {
      Stream ret;
      /// ここからlock
      lock (this)
      {
        m_fStream = m_FileInfo.Create();
        if (m_CompressionOn)
        {
          m_zStream = new RIOGZipStream(m_fStream, CompressionMode.Decompress);
          ret = m_zStream;
        }
        else
        {
          ret = m_fStream;
        }
      }
      /// ここまでlock
      return ret;
    }

    public void close()
    {
      if (m_zStream != null)
      {
        m_zStream.Close();
      }
      // The file is closed on its own because RIOGZipStream has no code that closes its base
      // stream.
      if (m_fStream != null)
      {
        m_fStream.Close();
      }
    }

    public String getFileName()
    {
      return m_FileInfo.FullName;
    }


  }
}
