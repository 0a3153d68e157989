/*
 * Copies streams to output files, reading on the caller's thread and writing on one background
 * thread. Data passes through a fixed pool of buffers whose count and size come from the settings.
 * copyAsync wraps each source in a Job, queues it, fills buffers from the source and hands them to
 * the job; writeThread takes jobs in queue order, writes their buffers and returns them to the
 * pool. The reader waits when no buffer is free, which limits how far reading can run ahead of
 * writing. Locking on the pipe guards the job queue, the stop flag and the stored writer error,
 * while locking on the buffer queue guards the pool. join is called after the last copyAsync to
 * stop the writer and rethrow its error, and interrupt first drops queued jobs and free buffers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using ObnoDex.Properties;

namespace ObnoDex.AsyncStreamCopy
{
  /// <summary>
  /// A reusable byte array with a count of valid bytes: the reader sets pos after a Read, the
  /// writer uses it as the write length, and releaseBuffer resets it to 0.
  /// </summary>
  class IOBuffer : IDisposable
  {
    private int m_Pos;
    private byte[] m_Buff;

    public IOBuffer(uint sz)
    {
      m_Pos = 0;
      m_Buff = new byte[sz];
    }

    public byte[] mem
    {
      get
      {
        return m_Buff;
      }
    }

    public int pos
    {
      get
      {
        return m_Pos;
      }
      set
      {
        m_Pos = value;
      }
    }

    public void clear()
    {
      m_Pos = 0;
      // Besides resetting pos, clear zeroes the bytes; interrupt uses it on buffers it drops from
      // the pool, and Dispose does the same.
      Array.Clear(m_Buff, 0, m_Buff.Length);
    }

    public void Dispose()
    {
      clear();
    }
  }

  public class CopyPipe
  {
    private delegate bool IsCancelled();

    /// <summary>
    /// Jobs waiting for the writer, in the order copyAsync added them; guarded by lock(this).
    /// </summary>
    private Queue<Job> m_JobQueue;
    /// <summary>
    /// Free buffers, guarded by lock(m_Buffers); the reader takes from it, and the writer and its
    /// error paths give buffers back.
    /// </summary>
    private Queue<IOBuffer> m_Buffers;
    /// <summary>
    /// This thread writes the output files.
    /// </summary>
    private Thread m_WriteThread;
    /// <summary>
    /// Set by join, interrupt or a writer error; once set, copyAsync refuses new jobs, waitNewJob
    /// returns null after the queue empties, and getNewBuffer throws instead of waiting on an empty
    /// pool.
    /// </summary>
    private bool m_StopNext;
    private CallBackInterface m_Callback;
    private IsCancelled isCancelled;
    /// <summary>
    /// The error that ended writeThread, rethrown by the next copyAsync and by join.
    /// </summary>
    private Exception m_Exception;

    public CopyPipe(CallBackInterface callback)
    {
      ObnoDex.Properties.Settings setting = ObnoDex.Properties.Settings.Default;
      uint buffNum = setting.BuffNum;
      uint buffSize = setting.BuffSize;
      m_JobQueue = new Queue<Job>();
      m_Buffers = new Queue<IOBuffer>();
      // Example: with BuffNum 4 and BuffSize 65536, at most 262144 bytes of read data wait for the
      // writer at once.
      for (long i = 0; i < buffNum; i++)
      {
        m_Buffers.Enqueue(new IOBuffer(buffSize));
      }
      if (callback != null)
      {
        m_Callback = callback;
        isCancelled += callback.isCancelled;
      }
      else
      {
        // Without a callback nothing cancels, and processJob treats every IOException as Cancell.
        isCancelled = () => false;
      }
      m_Exception = null;

      // 書き込みスレッドの作成と起動
      m_StopNext = false;
      // The writer starts at once and waits in waitNewJob until the first job arrives.
      m_WriteThread = new Thread(writeThread);
      m_WriteThread.Start(); // 別スレッドで動き始める。
    }

    public void copyAsync(Stream src, OStrFactoryIf fact)
    {
      // Fails fast when the writer has died or the pipe was stopped, so no data is read into a job
      // that will not be written.
      lock (this)
      {
        if (m_Exception != null)
        {
          throw m_Exception;
        }
        if (m_StopNext)
        {
          throw new Exception_Unknown("Already stopped");
        }
      }

      Job job = null;
      try
      {
        // The job is queued before any data is read, so the writer can open the output and write
        // while reading goes on.
        job = new Job(fact);
        addNewJob(job);

        // 読み込み処理
        while (!isCancelled())
        {
          IOBuffer buff = null;
          try
          {
            buff = getNewBuffer();
            // Read may return fewer bytes than asked, and only 0 ends the loop; e.g. a 200000-byte
            // source with 65536-byte buffers could read 65536, 65536, 65536, 3392, then 0.
            int readSz = src.Read(buff.mem, 0, buff.mem.Length);
            System.Diagnostics.Trace.WriteLine(readSz + "バイト読み込みました。", GetType().Name);
            if (readSz > 0)
            {
              buff.pos = readSz;
              job.addBuff(buff);
              // Ownership passes to the job; clearing the local keeps finally from returning a
              // buffer that is still to be written.
              buff = null;
            }
            else
            {
              break;
            }
          }
          finally
          {
            // 使わなかったバッファを解放
            if (buff != null)
            {
              releaseBuffer(buff);
            }
          }
        }
      }
      finally
      {
        // ジョブの終了を通知
        if (job != null)
        {
          // Marks the job's data complete whether reading ended by end of stream, cancellation or
          // an exception.
          job.writeComplete();
          System.Diagnostics.Trace.WriteLine("ジョブ(" + job.id + ")の読み込み処理を完了しました。", GetType().Name);
        }
      }
    }

    public void writeThread()
    {
      try
      {
        System.Diagnostics.Trace.WriteLine("書き込みスレッドが起動しました。", GetType().Name);
        // Cancellation is checked here only between jobs; processJob checks it between buffers.
        while (!isCancelled())
        {
          // null means a stop was requested and the queue is empty.
          Job job = waitNewJob();
          if (job == null)
          {
            break;
          }

          // リトライあるので処理結果はみない
          while (!processJob(job)) ;
        }
      }
      catch (Exception e)
      {
        // Any error, including Exception_Cancelled from processJob, is stored and stops the pipe;
        // PulseAll wakes threads waiting on the pipe lock.
        lock (this)
        {
          m_Exception = e;
          m_StopNext = true;
          Monitor.PulseAll(this);
        }
      }
      finally
      {
        // Buffers left in unwritten jobs never come back, so a reader waiting in getNewBuffer is
        // woken to end its copy.
        lock (m_Buffers)
        {
          Monitor.PulseAll(m_Buffers);
        }
        System.Diagnostics.Trace.WriteLine("書き込みスレッドが停止しました。", GetType().Name);
      }
    }

    private Job waitNewJob()
    {
      lock (this)
      {
        // The loop rechecks after each wakeup; after a stop, jobs still queued are handed out
        // before null, so join lets them finish while interrupt has already removed them.
        while (m_JobQueue.Count == 0 && !m_StopNext)
        {
          System.Diagnostics.Trace.WriteLine("キューが空です。待機します。", GetType().Name);
          Monitor.Wait(this);
        }

        if (m_JobQueue.Count > 0)
        {
          Job ret = m_JobQueue.Dequeue();
          System.Diagnostics.Trace.WriteLine("ジョブ(" + ret.id + ")の処理を開始します。", GetType().Name);
          return ret;
        }
        else
        {
          return null;
        }
      }
    }

    /*
     * ジョブを処理する。
     * (出力先ファイルが作れないなどの)IOExceptionが発生したときは、
     * Callbackに問い合わせて、リトライした場合はfalseを返す。
     */
    private bool processJob(Job job)
    {
      Stream ostr = null;
      IOBuffer buff = null;
      try
      {
        // 書き込み処理
        System.Diagnostics.Trace.WriteLine(job.factory.getFileName() + "への書き込み処理を開始します。", GetType().Name);
        // An IOException while creating the output reaches the catch with buff null, so this case
        // can be retried.
        ostr = job.factory.createNewOutputStream();
        while (!isCancelled())
        {
          buff = job.popBuff();
          if (buff == null)
          {
            System.Diagnostics.Trace.WriteLine(job.factory.getFileName() + "への書き込みが完了しました。", GetType().Name);
            break;
          }
          ostr.Write(buff.mem, 0, buff.pos);
          System.Diagnostics.Trace.WriteLine(buff.pos + "バイト書き込みました。", GetType().Name);
          // Each buffer goes back to the pool as soon as it is written, so the reader can
          // continue.
          releaseBuffer(buff);
          buff = null;
        }
        // Also returned when cancellation ends the loop early; writeThread's own check then ends
        // the thread.
        return true;
      }
      catch (IOException e)
      {
        // ファイルの書き込み中やファイルの作成時に
        // 例外が発生することがあるため、ハンドリングする。
        System.Diagnostics.Trace.WriteLine(job.factory.getFileName() + "への書き込みが失敗しました。", GetType().Name);
        System.Diagnostics.Trace.WriteLine(e.Message + "\n" + e.StackTrace, GetType().Name);

        // リトライ判定
        AskRetryResult retry = AskRetryResult.Cancell;
        // With no callback, retry stays Cancell and the error ends the copy.
        if (m_Callback != null)
        {
          retry = m_Callback.askRetry(job.factory.getFileName(), e.Message);
        }

        switch (retry)
        {
        case AskRetryResult.Retry:
          // Once a buffer was taken for the failed stream, it and those before it are released and
          // can't be written again, so a new stream would miss them: the error ends the copy.
          if (buff != null)
          {
            throw new Exception_Unknown(e.Message);
          }
          System.Diagnostics.Trace.WriteLine("リトライします。", GetType().Name);
          // false makes writeThread call processJob again with the same job.
          return false;
        case AskRetryResult.Skip:
          System.Diagnostics.Trace.WriteLine("スキップします。", GetType().Name);
          // The rest of the job is drained, so that its buffers go back to the reader.
          for (IOBuffer rest; (rest = job.popBuff()) != null; )
          {
            releaseBuffer(rest);
          }
          return true;
        case AskRetryResult.Cancell:
        default:
          throw new Exception_Cancelled();
        }
      }
      finally
      {
        // Covers a Write that threw: that buffer goes back to the pool whatever the retry answer.
        if (buff != null)
        {
          releaseBuffer(buff);
        }
        if (ostr != null)
        {
          // The output is closed through the factory, and only if it was created.
          job.factory.close();
        }
      }
    }

    private void addNewJob(Job job)
    {
      lock (this)
      {
        m_JobQueue.Enqueue(job);
        System.Diagnostics.Trace.WriteLine("新規ジョブ(" + job.id + ")を追加しました。", GetType().Name);
        // Pulse wakes writeThread, the only thread in this code that waits on the pipe lock for
        // jobs.
        Monitor.Pulse(this);
      }
    }

    /// <summary>
    /// The reader blocks here until the writer returns a buffer, which holds reading to the
    /// writer's pace.
    /// </summary>
    private IOBuffer getNewBuffer()
    {
      lock (m_Buffers)
      {
        while (m_Buffers.Count == 0)
        {
          // A stopped or cancelled writer gives no buffer back; join rethrows its error, if any.
          if (m_StopNext || isCancelled())
          {
            throw new Exception_Cancelled();
          }
          Monitor.Wait(m_Buffers);
        }
        return m_Buffers.Dequeue();
      }
    }

    private void releaseBuffer(IOBuffer buff)
    {
      lock (m_Buffers)
      {
        // Only pos is reset; the old bytes stay and are overwritten by the next Read.
        buff.pos = 0;
        m_Buffers.Enqueue(buff);
        Monitor.Pulse(m_Buffers);
      }
    }

    public void interrupt()
    {
      System.Diagnostics.Trace.WriteLine("割り込みが発生しました。", GetType().Name);

      // ジョブの破棄
      lock (this)
      {
        m_StopNext = true;
        while (m_JobQueue.Count > 0)
        {
          // Each dropped job is marked complete and is never written.
          m_JobQueue.Dequeue().writeComplete();
        }
        Monitor.Pulse(this);
        System.Diagnostics.Trace.WriteLine("未処理のジョブを破棄しました。", GetType().Name);
      }

      // バッファの破棄
      lock (m_Buffers)
      {
        while (m_Buffers.Count > 0)
        {
          // Free buffers are zeroed and dropped, so the next getNewBuffer finds the pool empty
          // and, with the stop flag set, throws Exception_Cancelled.
          m_Buffers.Dequeue().clear();
        }
        // 書き込み生成スレッドがコピーの次のバッファを借りようとして
        // 待ちに入っている可能性があるので、起床させる。
        System.Diagnostics.Trace.WriteLine("未処理のバッファを破棄しました。", GetType().Name);
        Monitor.PulseAll(m_Buffers);
      }
    }

    public void join()
    {
      lock (m_Buffers)
      {
        // Wakes any reader waiting in getNewBuffer.
        Monitor.PulseAll(m_Buffers);
      }

      lock (this)
      {
        m_StopNext = true;
        Monitor.PulseAll(this);
      }

      // Waits until the writer has finished the jobs still queued; any stored error is then
      // rethrown to the caller.
      m_WriteThread.Join();

      if (m_Exception != null)
      {
        throw m_Exception;
      }
    }
  }
}
