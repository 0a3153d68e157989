/*
 * Data classes for the key list of format version 1 packages. PackageResourceReader reads them and
 * converts them to the current ObnoDex.Pack types. A list holds the content cipher settings and
 * one entry for each way the content key was enveloped. Each entry carries named properties.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Security.Cryptography;

namespace ObnoDex.V1
{
    public class EnvelopedKeyList
    {
        public ProtectionKeyAlgorithm keyAlg;
        public int keyBits;

        public CipherMode cipherMode;
        public PaddingMode paddingMode;
        public List<EnvelopedKey> envelopedKeys;

        /// <summary>
        /// A freshly built list describes AesManaged with a 256-bit key, CBC mode and PKCS7
        /// padding.
        /// </summary>
        public EnvelopedKeyList()
        {
            keyAlg = ProtectionKeyAlgorithm.AesManaged;
            keyBits = 256;
            cipherMode = CipherMode.CBC;
            paddingMode = PaddingMode.PKCS7;
            this.envelopedKeys = new List<EnvelopedKey>();
        }
    }

    public class EnvelopedKey
    {
        public string name;
        public Type type;
        public List<EnvelopedKeyProperty> properties;

        public EnvelopedKey()
        {
            this.properties = new List<EnvelopedKeyProperty>();
        }

        /// <summary>
        /// Only two kinds existed in this format. The reader maps RsaWrapped to the current
        /// WrapKeyUseKeyCont kind.
        /// </summary>
        public enum Type
        {
            PasswordDerived,
            RsaWrapped
        }

    }
    public class EnvelopedKeyProperty
    {
        /// <summary>
        /// Uses the current format's property key enum, so the reader copies properties across
        /// without mapping them.
        /// </summary>
        public ObnoDex.Pack.EnvelopedKeyProperty.Key propKey;
        public string propValue;

        public EnvelopedKeyProperty()
        {
        }
    }
}
