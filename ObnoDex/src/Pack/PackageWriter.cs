/*
 * Writes an encrypted package archive. open creates the file and empty lists,
 * importContentFromFile streams each file into its own part, and Dispose saves the bookkeeping and
 * closes the package, so Dispose must run for the archive to be complete. The directory and
 * content lists are each encrypted with a fresh IV recorded in the resource IV list. That list is
 * encrypted with another fresh IV, and that IV plus the package parameters are written unencrypted
 * so PackageReader can start from them. Compression, when on, is applied as a gzip layer inside
 * the encryption rather than by the package itself.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using System.Diagnostics;

using ObnoDex;
using ObnoDex.AsyncStreamCopy;

namespace ObnoDex.Pack
{
    public class PackageWriter : IDisposable
    {
        ObnoDex.Properties.Settings settings;

        Package m_Package;
        SymmetricAlgorithm m_ProtectionKey;
        IVGenerator m_IvGen;

        PackageParam m_PackageParam;

        ResourceIv m_ResourceIvListIv;
        ResourceIvList m_ResourceIvList;
        ContentInfoList m_ContentInfoList;
        DirInfoList m_DirInfoList;

        public DirInfoList dirInfoList { get { return m_DirInfoList; } }

        internal SymmetricAlgorithm protectionKey { get { return m_ProtectionKey; } }
        internal IVGenerator ivgen { get { return m_IvGen; } }
        internal ContentInfoList contentInfoList { get { return m_ContentInfoList; } }

        public PackageWriter(bool compressionOn)
        {
            settings = ObnoDex.Properties.Settings.Default;

            m_PackageParam = new PackageParam(compressionOn);

            // The RandomIV setting picks a RandomIVGenerator built with the configured provider
            // name; otherwise the plain IVGenerator is used.
            if (settings.RandomIV)
            {
                m_IvGen = new RandomIVGenerator(settings.RNDCryptProvider);
            }
            else
            {
                m_IvGen = new ObnoDex.IVGenerator();
            }
        }
        public void open(string filePath, SymmetricAlgorithm protectionKey)
        {
            lock(this) {
                // FileMode.Create replaces any existing file at the path.
                m_Package = Package.Open(filePath, System.IO.FileMode.Create);
                m_ProtectionKey = protectionKey;

                m_ResourceIvListIv = new ResourceIv();
                m_ResourceIvList = new ResourceIvList();
                m_ContentInfoList = new ContentInfoList(Const.CONTENT_ROOT);
                m_DirInfoList = new DirInfoList();
            }
        }
        public void Dispose()
        {
            // The order matters: both lists add their IVs to m_ResourceIvList before it is saved,
            // and saveResourceIvList sets m_ResourceIvListIv before that IV is written in plain
            // form.
            lock(this) {
                Trace.WriteLine("ディレクトリ一覧を保存します。", GetType().Name);
                saveResource(m_DirInfoList, Const.DIR_INFO_URI);

                Trace.WriteLine("コンテンツ一覧を保存します。", GetType().Name);
                saveResource(m_ContentInfoList, Const.CONTENT_INFO_URI);

                saveResourceIvList();

                savePackagePlainResources();

                m_Package.Close();
            }
        }
        public void importContentFromFile(FileInfo file, string path, CopyPipe pipe)
        {
            lock(this) {
                Trace.WriteLine("ファイル(" + file.FullName + ")をコンテンツ(" + path + ")として格納します。", GetType().Name);
                using (FileStream iStream = file.OpenRead())
                {
                    OStrFactoryCreatePackage factory 
                        = new OStrFactoryCreatePackage(file, path, this);
                    // When compressing, the source is read through a gzip compressor, so the
                    // factory receives bytes that are already compressed.
                    if (m_PackageParam.compressionOn)
                    {
                        using (RIOGZipStream zipper = 
                            new RIOGZipStream(iStream, CompressionMode.Compress))
                        {
                            pipe.copyAsync(zipper, factory);
                        }
                    }
                    else
                    {
                        pipe.copyAsync(iStream, factory);
                    }
                }
            }
        }

        private void savePackagePlainResources()
        {
            using (Stream oStream = createPartStream(Const.PACKAGE_PARAM_URI,
                "text/xml", null, false))
            {
                Trace.WriteLine("暗号書庫のパラメータを保存します。暗号書庫パラメータ:"
                    + m_PackageParam.getConfigDisplayString(), GetType().Name);
                serializeXml(m_PackageParam, oStream);
            }

            using (Stream oStream = createPartStream(Const.RESOURCE_IV_LIST_IV_URI,
                "text/xml", null, false))
            {
                Trace.WriteLine("リソースIVリストのIVを保存します。", GetType().Name);
                serializeXml(m_ResourceIvListIv, oStream);
            }
        }
        private void saveResourceIvList()
        {
            Trace.WriteLine("リソースIVリストを保存します。", GetType().Name);

            // The encryptor is created after this call, so it uses whatever IV the key holds at
            // that point. The returned IV is stored in m_ResourceIvListIv only after the part has
            // been written and closed.
            byte[] IV = m_IvGen.genAndSetIv(m_ProtectionKey);
            using (Stream oStream = createPartStream(Const.RESOURCE_IV_URI,
                "text/xml", m_ProtectionKey, m_PackageParam.compressionOn))
            {
                serializeXml(m_ResourceIvList, oStream);
            }
            m_ResourceIvListIv.iv = IV;
        }
        /// <summary>
        /// Serializes any list to its own encrypted part and records the part's URI with its fresh
        /// IV, which is how the reader later finds the IV for each list.
        /// </summary>
        private void saveResource<T>(T src, Uri uri)
        {
            byte[] IV = m_IvGen.genAndSetIv(m_ProtectionKey);
            using (Stream oStream = createPartStream(uri,
                "application/octet-stream", m_ProtectionKey, m_PackageParam.compressionOn))
            {
                serializeXml(src, oStream);
            }
            m_ResourceIvList.add(uri.ToString(), IV);
        }

        public void saveEnvelopedKeyList(EnvelopedKeyList keylist)
        {
            Trace.WriteLine("エンベロープ済み鍵一覧を保存します。", GetType().Name);

            // This part is written without the protection key and is only gzipped when compression
            // is on.
            using (Stream oStream = createPartStream(Const.WRAPPED_KEY_VALUE_URI,
                "application/octet-stream", null, m_PackageParam.compressionOn))
            {
                serializeXml(keylist, oStream);
            }
        }

        /// <summary>
        /// A non-null protectionKey only switches encryption on; the encryptor is always made from
        /// m_ProtectionKey. Streams are stacked as part, encryptor, then gzip compressor. The
        /// caller must dispose the returned stream so the gzip data and the final cipher block are
        /// flushed through.
        /// </summary>
        internal Stream createPartStream(Uri uri, string contentType, 
            SymmetricAlgorithm protectionKey, bool compressionOn)
        {
            PackagePart part = m_Package.CreatePart(uri,
                contentType, CompressionOption.NotCompressed);
            Stream stream = part.GetStream();
            Stream uStream;
            if (protectionKey != null)
            {
                CryptoStream cryptoStream = new CryptoStream(stream,
                    m_ProtectionKey.CreateEncryptor(), CryptoStreamMode.Write);
                uStream = cryptoStream;
            }
            else
            {
                uStream = stream;
            }
            if (compressionOn)
            {
                return new GZipStream(uStream, CompressionMode.Compress);
            }
            else
            {
                return uStream;
            }
        }

        private static void serializeXml<T>(T src, Stream oStream)
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));
            xs.Serialize(oStream, src);
        }
    }
}
