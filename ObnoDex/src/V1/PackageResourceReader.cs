/*
 * Reads format version 1 packages and presents their data as the current ObnoDex.Pack types.
 * loadPackageParam must be called first, because it stores the version 1 parameters (compression
 * flag and content IV) that the content info and key list loaders use. This format has no
 * directory records and no per-resource IV list, so those loaders return empty objects.
 * RSA-wrapped key entries are mapped to the current container-based wrap type.
 */
using System.IO;
using System.IO.Packaging;
using System.Security.Cryptography;
using System;
using System.Xml.Serialization;
using System.Net.Security;
using ObnoDex.Pack;



namespace ObnoDex.V1
{
    class PackageResourceReader : PackageResourceReaderBase
    {
        /// <summary>
        /// Fixed part paths of the version 1 layout.
        /// </summary>
        private static Uri PACKAGE_PARAM_URI = new Uri("/package_param.xml", UriKind.Relative);
        private static Uri CONTENT_INFO_URI = new Uri("/cipher_info/content_info.bin", UriKind.Relative);
        private static Uri WRAPPED_KEY_VALUE_URI = new Uri("/cipher_info/enveloped_keys.bin", UriKind.Relative);

        private static int FILE_VERSION = 1;

        private PackageParam m_V1PackageParam;

        public PackageResourceReader(string filePath)
            : base(filePath)
        {
        }

        /// <summary>
        /// The content info part is decrypted with the content IV stored in the package parameters,
        /// not with an IV from ivList. It is decompressed when the package was written with
        /// compression.
        /// </summary>
        public override ContentInfoList loadContentInfoList(SymmetricAlgorithm key, ResourceIvList ivList)
        {
            key.IV = m_V1PackageParam.contentIv;

            using (Stream s = getPartStream(CONTENT_INFO_URI, key, m_V1PackageParam.compressionOn))
            {
                return deserializeXml<ContentInfoList>(s);
            }
        }

        /// <summary>
        /// Version 1 packages store no directory records, so callers get an empty list.
        /// </summary>
        public override DirInfoList loadDirInfoList(SymmetricAlgorithm key, ResourceIvList ivList)
        {
            return new DirInfoList();
        }

        public override ObnoDex.Pack.EnvelopedKeyList loadEnvelopedKeyList(SymmetricAlgorithm key, ResourceIvList ivList)
        {
            // The key list part is read without decryption (null key) but decompressed when
            // compression is on. The entries inside are themselves password-derived or wrapped.
            using (Stream s = getPartStream(WRAPPED_KEY_VALUE_URI, null, m_V1PackageParam.compressionOn))
            {
                EnvelopedKeyList v1 = deserializeXml<EnvelopedKeyList>(s);

                // Only the algorithm, key size and cipher mode are copied from the version 1 list.
                // Every other setting keeps the value that the ObnoDex.Pack.EnvelopedKeyList
                // constructor gives it.
                ObnoDex.Pack.EnvelopedKeyList list = new ObnoDex.Pack.EnvelopedKeyList();
                list.cipherMode = v1.cipherMode;
                list.keyAlg = v1.keyAlg;
                list.keyBits = v1.keyBits;

                foreach (EnvelopedKey v1EnvKey in v1.envelopedKeys)
                {
                    ObnoDex.Pack.EnvelopedKey envKey = new ObnoDex.Pack.EnvelopedKey();
                    envKey.name = v1EnvKey.name;

                    switch (v1EnvKey.type)
                    {
                        case V1.EnvelopedKey.Type.PasswordDerived:
                            envKey.type = ObnoDex.Pack.EnvelopedKey.Type.PasswordDerived;
                            break;

                        case V1.EnvelopedKey.Type.RsaWrapped:
                            envKey.type = ObnoDex.Pack.EnvelopedKey.Type.WrapKeyUseKeyCont;
                            break;

                    }
                    foreach (EnvelopedKeyProperty v1prop in v1EnvKey.properties)
                    {
                        envKey.addKeyProperty(v1prop.propKey,v1prop.propValue);
                    }

                    list.envelopedKeys.Add(envKey);
                }

                return list;
            }
        }

        /// <summary>
        /// This part is read without decryption or decompression. Any version other than 1 throws
        /// Exception_NotSupporttedPackageVersion. The stored parameters stay in m_V1PackageParam
        /// for the later loaders.
        /// </summary>
        public override ObnoDex.Pack.PackageParam loadPackageParam()
        {
            using (Stream s = getPartStream(PACKAGE_PARAM_URI, null, false))
            {
                m_V1PackageParam = deserializeXml<PackageParam>(s);
                if (m_V1PackageParam.fileVersion != FILE_VERSION)
                {
                    throw new Exception_NotSupporttedPackageVersion(m_V1PackageParam.fileVersion);
                }

                ObnoDex.Pack.PackageParam param = new ObnoDex.Pack.PackageParam(m_V1PackageParam.compressionOn);
                param.compressionOn = m_V1PackageParam.compressionOn;
                param.packageType = m_V1PackageParam.packageType;

                return param;
            }
        }

        /// <summary>
        /// Version 1 keeps no per-resource IVs, so an empty list is returned and the key and iv
        /// arguments are not used.
        /// </summary>
        public override ResourceIvList loadResourceIvList(SymmetricAlgorithm key, ResourceIv iv)
        {
            return new ResourceIvList();
        }

        /// <summary>
        /// Returns an empty entry with a null uri and IV, because this format has no IV list to
        /// locate.
        /// </summary>
        public override ResourceIv loadResourceIvListIv()
        {
            return new ResourceIv();
        }
    }
}
