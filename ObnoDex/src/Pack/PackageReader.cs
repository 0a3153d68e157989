/*
 * Reads an encrypted package archive back. It opens the file and loads the plain parameters and
 * the IV that protects the resource IV list. Once a key is supplied, it decrypts the IV list and
 * uses it to decrypt the content and directory lists. Calls must run in order (open, then
 * readResources, then exportContentToFile or loadEnvelopedKeyList), because each step relies on
 * fields the previous one set. Version-specific reading of parts is delegated to a
 * PackageResourceReaderBase subclass, which owns the underlying Package. The open, read, export
 * and dispose methods each lock the reader while they run.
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
    public class PackageReader : IDisposable
    {
        PackageResourceReaderBase m_ReaderCore;
        SymmetricAlgorithm m_ProtectionKey;

        PackageParam m_PackageParam;

        ResourceIvList m_ResourceIvList;
        ResourceIv m_ResourceIvListIv;
        ContentInfoList m_ContentInfoList;
        DirInfoList m_DirInfoList;

        public ContentInfoList contentInfoList { get { return m_ContentInfoList; } }
        public DirInfoList dirInfoList { get { return m_DirInfoList; } }
        public PackageParam packageParam { get { return m_PackageParam; } }

        public PackageReader()
        {
            ObnoDex.Properties.Settings settings
                    = ObnoDex.Properties.Settings.Default;
        }
        public void open(string filePath)
        {
            lock(this) {
                Trace.WriteLine("暗号書庫のパラメータを読み込みます。", GetType().Name);
                openPackageAndLoadParam(filePath);
                Trace.WriteLine("暗号書庫パラメータ:" + m_PackageParam.getConfigDisplayString(), GetType().Name);

                Trace.WriteLine("リソースIVリストのIVを読み込みます。", GetType().Name);
                m_ResourceIvListIv = m_ReaderCore.loadResourceIvListIv();
            }
        }
        /// <summary>
        /// Tries the current reader first. If it reports an unsupported version, it is closed and
        /// version 1 is retried with the V1 reader; any other version is rethrown.
        /// </summary>
        private void openPackageAndLoadParam(string filePath)
        {
            try
            {
                m_ReaderCore = new PackageResourceReader(filePath);
                m_PackageParam = m_ReaderCore.loadPackageParam();
            }
            catch (Exception_NotSupporttedPackageVersion e)
            {
                // m_ReaderCore can still be null here when the exception came from the constructor
                // on a first open.
                if (m_ReaderCore != null)
                {
                    m_ReaderCore.Dispose();
                }
                switch (e.ver)
                {
                    case 1:
                        m_ReaderCore = new V1.PackageResourceReader(filePath);
                        m_PackageParam = m_ReaderCore.loadPackageParam();
                        break;
                    default:
                        throw e;
                }
            }
        }
        protected void openPackageVer<T>(string filePath)
        {
        }
        public void readResources(SymmetricAlgorithm key)
        {
            lock(this) {
                // The key is kept for later exports and for loadEnvelopedKeyList. The IV list must
                // be decrypted first, because the content and directory lists are decrypted with
                // the IVs it holds.
                m_ProtectionKey = key;

                Trace.WriteLine("リソースのIVリストを読み込みます。", GetType().Name);
                m_ResourceIvList = m_ReaderCore.loadResourceIvList(
                    key, m_ResourceIvListIv);

                Trace.WriteLine("コンテンツリストを読み込みます。", GetType().Name);
                m_ContentInfoList = m_ReaderCore.loadContentInfoList(
                    key, m_ResourceIvList);

                Trace.WriteLine("ディレクトリリストを読み込みます。", GetType().Name);
                m_DirInfoList = m_ReaderCore.loadDirInfoList(
                    key, m_ResourceIvList);
            }
        }
        public void Dispose()
        {
            lock(this) {
                if (m_ReaderCore != null)
                {
                    m_ReaderCore.Dispose();
                }
            }
        }

        public void exportContentToFile(FileInfo file, string path, CopyPipe pipe)
        {
            lock(this) {
                Trace.WriteLine("コンテンツ(" + path + ")をファイル("
                    + file.FullName + ")に書き出します。", GetType().Name);
                ContentInfo info = m_ContentInfoList.findContentInfo(path);
                // Each content part was encrypted with its own IV, so the shared key's IV is
                // switched to this entry's before the decryptor is made. This changes
                // m_ProtectionKey for later calls too.
                m_ProtectionKey.IV = info.iv;
                // Decompression is not requested here; instead, the factory is told whether the
                // package is compressed.
                using (Stream iStream = m_ReaderCore.getPartStream(info.getUri(),
                    m_ProtectionKey, false))
                {
                    OStrFactoryExpandPackage factory =
                        new OStrFactoryExpandPackage(file, m_PackageParam.compressionOn);
                    pipe.copyAsync(iStream, factory);
                }
            }
        }

        public virtual EnvelopedKeyList loadEnvelopedKeyList()
        {
            // Uses the key and IV list set by readResources, so it only has them after that call.
            return m_ReaderCore.loadEnvelopedKeyList(m_ProtectionKey, m_ResourceIvList);
        }
    }

    internal abstract class PackageResourceReaderBase : IDisposable
    {
        Package m_Package;

        public PackageResourceReaderBase(string filePath)
        {
            m_Package = Package.Open(filePath, FileMode.Open);
        }
        public void Dispose()
        {
            if (m_Package != null)
            {
                m_Package.Close();
            }
        }
        public abstract PackageParam loadPackageParam();
        public abstract ResourceIv loadResourceIvListIv();
        public abstract ResourceIvList loadResourceIvList(SymmetricAlgorithm key, ResourceIv iv);
        public abstract ContentInfoList loadContentInfoList(SymmetricAlgorithm key, ResourceIvList ivList);
        public abstract DirInfoList loadDirInfoList(SymmetricAlgorithm key, ResourceIvList ivList);
        public abstract EnvelopedKeyList loadEnvelopedKeyList(SymmetricAlgorithm key, ResourceIvList ivList);

        /// <summary>
        /// Layers the streams as part, then decryptor when a key is given, then gzip decompression,
        /// the reverse of how PackageWriter.createPartStream writes them. A null key with
        /// compression off returns the raw part stream.
        /// </summary>
        public Stream getPartStream(Uri uri, SymmetricAlgorithm key, bool compressionOn)
        {
            PackagePart part = m_Package.GetPart(uri);
            Stream src = part.GetStream();
            Stream dst;

            if (key != null)
            {
                CryptoStream cryptoStream = new CryptoStream(
                    src, key.CreateDecryptor(), CryptoStreamMode.Read);
                dst = cryptoStream;
            }
            else
            {
                dst = src;
            }

            if (compressionOn)
            {
                return new GZipStream(dst, CompressionMode.Decompress);
            }
            else
            {
                return dst;
            }
        }

        /// <summary>
        /// Builds a new XmlSerializer for T on each call and casts the result to T.
        /// </summary>
        protected static T deserializeXml<T>(Stream iStream)
        {
            XmlSerializer xs = new XmlSerializer(typeof(T));
            return (T)xs.Deserialize(iStream);
        }
    }
}
