/*
 * Runs gzip in the reverse direction of GZipStream's own use. In Compress mode the stream is read:
 * it pulls raw bytes from the base and hands out compressed bytes. In Decompress mode it is
 * written: compressed bytes go in and decompressed bytes come out into the base. Both directions
 * pass through an in-memory stream, which the inner GZipStream, opened with leaveOpen, writes to
 * or reads from, and through a relay buffer.
 */
using System;
using System.IO;
using System.IO.Compression;
using ObnoDex.Properties;

namespace ObnoDex.AsyncStreamCopy
{
  class RIOGZipStream : Stream, IDisposable
  {
    /// <summary>
    /// Relay buffer size, read once for all instances from settings; the default is 8388608 bytes
    /// (8 MiB).
    /// </summary>
    private static uint bufsz = Properties.Settings.Default.BuffSize;

    Stream m_BaseStream;
    GZipStream m_GzipStream;
    CompressionMode m_Mode;

    MemoryStream m_Mem;
    byte[] m_Buff;

    public RIOGZipStream(Stream baseStream, CompressionMode mode)
    {
      m_BaseStream = baseStream;
      m_Mode = mode;
      m_Mem = new MemoryStream();
      m_Buff = new byte[bufsz];
      m_GzipStream = new GZipStream(m_Mem, m_Mode, true);
    }

    /// <summary>
    /// Fills the caller's buffer from compressed output already in memory, then tops it up by
    /// reading one relay buffer of raw input at a time and compressing it. Memory is cleared only
    /// after it has been read to its end, so no compressed bytes are dropped. A single gzip write
    /// may add nothing to memory while gzip holds data back.
    /// </summary>
    public override int Read(byte[] buffer, int offset, int count)
    {
      int reads = 0;
      if (m_GzipStream == null)
      {
        // What the last flush left in memory is handed out, then 0.
        return m_Mem.Read(buffer, offset, count);
      }
      while (true)
      {
        int read = m_Mem.Read(buffer, offset, count);
        offset += read;
        count -= read;
        reads += read;

        if (count == 0)
        {
          /// もらったバッファが埋まっていればメモリから外部に出して終わり
          return reads;
        }

        read = m_BaseStream.Read(m_Buff, 0, m_Buff.Length);
        // At end of input, closing gzip flushes its last block into memory. Later calls return
        // what did not fit, then 0.
        if (read == 0)
        {
          /// 内部ストリームの終わりに達していればgzipストリームを閉じてメモリストリームの残りを外部に出して終わり
          clearMem();
          m_GzipStream.Close();
          m_GzipStream = null;
          m_Mem.Position = 0;
          reads += m_Mem.Read(buffer, offset, count);
          return reads;
        }

        /// 内部ストリームから読み出した分を中継バッファに読み込んで解凍してからメモリストリームの先頭に詰めてループ
        clearMem();
        m_GzipStream.Write(m_Buff, 0, read);
        m_Mem.Position = 0;
      }
    }

    private void clearMem()
    {
      m_Mem.Position = 0;
      m_Mem.SetLength(0);
    }
    /// <summary>
    /// Loads one chunk of compressed input into memory, reads decompressed pieces from gzip until
    /// it yields 0, and writes each piece to the base stream.
    /// </summary>
    public override void Write(byte[] buffer, int offset, int count)
    {
      clearMem();
      m_Mem.Write(buffer, offset, count);
      m_Mem.Position = 0;
      while (true)
      {
        int read = m_GzipStream.Read(m_Buff, 0, m_Buff.Length);
        if (read == 0)
        {
          break;
        }
        m_BaseStream.Write(m_Buff, 0, read);
      }
    }

    public void Dispose()
    {
      // 何もしません。圧縮ストリームClose時外部ストリームRelease が起きた場合
      // 復元処理後のファイルストリームをCloseしてしまう。
      // ここでは何もせずRIOGZipStreamをしっかりClose()使用のこと
    }

    public override void Flush()
    {
      // MemoryStreamはどうやってもFlushできなかったので封印
      if (m_Mode == CompressionMode.Compress)
      {
        throw new NotSupportedException();
      }
    }

    public override bool CanRead
    {
      get { return m_Mode == CompressionMode.Compress; }
    }

    public override bool CanSeek
    {
      get { return false; }
    }

    public override bool CanWrite
    {
      get { return m_Mode == CompressionMode.Decompress; }
    }


    public override long Length
    {
      get { throw new NotSupportedException(); }
    }

    public override long Position
    {
      get
      {
        throw new NotSupportedException();
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
      throw new NotSupportedException();
    }

    public override void SetLength(long value)
    {
      throw new NotSupportedException();
    }
  }
}
