/*
 * A blocking hand-off queue of IOBuffer objects between a producer and a consumer, tagged with a
 * process-wide sequential id. The producer calls addBuff for each buffer and then writeComplete,
 * and the consumer loops on popBuff until it returns null. All three methods lock the Job itself
 * and use Monitor wait and pulse on it, so the queue and the completion flag are only touched
 * under that lock.
 */
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace ObnoDex.AsyncStreamCopy
{
    class Job
    {
        private static Counter idGen = new Counter();
        private class Counter
        {
            long m_Num;

            public Counter()
            {
                m_Num = 0;
            }

            /// <summary>
            /// Each read increments the count under a lock and returns it, so the first Job gets id
            /// 1 and no two Jobs share an id.
            /// </summary>
            public long incr
            {
                get
                {
                    long r;
                    lock (this)
                    {
                        r = ++m_Num;
                    }
                    return r;
                }
            }
        }

        OStrFactoryIf m_Factory;
        Queue<IOBuffer> m_Buffer;
        bool m_WriteComplete;

        long m_Id;


        public Job(OStrFactoryIf fact)
        {
            m_Factory = fact;
            m_Buffer = new Queue<IOBuffer>();
            m_WriteComplete = false;
            m_Id = idGen.incr;
        }
        public long id
        {
            get { return m_Id; }
        }
        public OStrFactoryIf factory
        {
            get { return m_Factory; }
        }

        public void addBuff(IOBuffer buff)
        {
            lock (this)
            {
                if (m_WriteComplete)
                {
                    throw new IOException("Already finished");
                }
                m_Buffer.Enqueue(buff);
                Monitor.Pulse(this);
            }
        }
        public IOBuffer popBuff()
        {
            lock (this)
            {
                // The wait is in a loop, so a wake-up that finds the queue still empty waits
                // again. Buffers still queued are handed out before null signals the end.
                while (m_Buffer.Count == 0)
                {
                    if (m_WriteComplete)
                    {
                        return null;
                    }
                    Monitor.Wait(this);
                }

                return m_Buffer.Dequeue();
            }
        }
        public void writeComplete()
        {
            lock (this)
            {
                m_WriteComplete = true;
                Monitor.PulseAll(this);
            }
        }
    }
}
