/*
 * Records how the archive's protection key can be recovered. An EnvelopedKeyList holds the
 * symmetric algorithm settings and a list of EnvelopedKey entries, and each entry is a type tag
 * plus a flat list of key/value properties. The add and set methods turn a password, key-container
 * or certificate parameter into typed properties, and the get methods read the same properties
 * back to rebuild that parameter, so each set method and its getter must agree on the property
 * keys. Every value is held as one string (bytes as Base64, integers as decimal text), so
 * XmlSerializer can store the whole structure through public fields and parameterless
 * constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ObnoDex.Pack
{
    /// <summary>
    /// Describes the protection key's algorithm parameters and its wrapped copies. The defaults are
    /// AES-256, CBC and PKCS7 until setKeyParams copies them from a real key.
    /// </summary>
    public class EnvelopedKeyList
    {
        public ProtectionKeyAlgorithm keyAlg;
        public int keyBits;
        public CipherMode cipherMode;
        public PaddingMode paddingMode;

        /// <summary>
        /// Kept in insertion order; getPasswordKeyEnvelop and getEnvelopedKey both scan it from the
        /// front.
        /// </summary>
        public List<EnvelopedKey> envelopedKeys;

        public EnvelopedKeyList()
        {
            keyAlg = ProtectionKeyAlgorithm.AesManaged;
            keyBits = 256;
            cipherMode = CipherMode.CBC;
            paddingMode = PaddingMode.PKCS7;

            envelopedKeys = new List<EnvelopedKey>();
        }

        /// <summary>
        /// Copies the algorithm kind, size, mode and padding from a live key; the key bytes and IV
        /// are not recorded here.
        /// </summary>
        public void setKeyParams(SymmetricAlgorithm key)
        {
            keyAlg = ProtectionKey.convKeyAlg(key);
            keyBits = key.KeySize;
            cipherMode = key.Mode;
            paddingMode = key.Padding;
        }

        /// <summary>
        /// Dispatches on the runtime type. Any other KeyParam subclass throws.
        /// </summary>
        public void addEnvelopedKey(KeyParam param)
        {
            // The casts select the typed overloads at compile time; without them each call would
            // resolve back to this KeyParam overload and recurse.
            if (param is DeriveKeyParam)
            {
                addEnvelopedKey((DeriveKeyParam)param);
            }
            else if (param is WrapKeyCspParam)
            {
                addEnvelopedKey((WrapKeyCspParam)param);
            }
            else if (param is WrapKeyCertParam)
            {
                addEnvelopedKey((WrapKeyCertParam)param);
            }
            else
            {
                // A null param fails every test and reaches here, where param.GetType() throws
                // NullReferenceException instead of this exception.
                throw new Exception_ObnoDexBase("Unknown Type(" + param.GetType() + ")");
            }
        }
        /// <summary>
        /// Only one password-derived entry is allowed, since getPasswordKeyEnvelop returns only the
        /// first. Key-container and certificate entries may repeat.
        /// </summary>
        public void addEnvelopedKey(DeriveKeyParam param)
        {
            // Checked before the entry is built, so a rejected call leaves the list unchanged.
            if (getPasswordKeyEnvelop() != null)
            {
                throw new Exception_PropertyKeyAlreadyExist(EnvelopedKey.Type.PasswordDerived);
            }
            EnvelopedKey key = new EnvelopedKey();
            key.set(param);
            envelopedKeys.Add(key);
        }
        /// <summary>
        /// No duplicate check: adding the same container twice gives two entries with identical
        /// properties.
        /// </summary>
        public void addEnvelopedKey(WrapKeyCspParam param)
        {
            EnvelopedKey key = new EnvelopedKey();
            key.set(param);
            envelopedKeys.Add(key);
        }
        public void addEnvelopedKey(WrapKeyCertParam param)
        {
            EnvelopedKey key = new EnvelopedKey();
            key.set(param);
            envelopedKeys.Add(key);
        }

        public EnvelopedKey getPasswordKeyEnvelop()
        {
            foreach(EnvelopedKey key in envelopedKeys)
            {
                if (key.type == EnvelopedKey.Type.PasswordDerived)
                {
                    return key;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns an empty array when none match; it never returns null.
        /// </summary>
        public EnvelopedKey[] getEnvelopedKey(EnvelopedKey.Type type)
        {
            List<EnvelopedKey> result = new List<EnvelopedKey>();
            foreach (EnvelopedKey key in envelopedKeys)
            {
                if (key.type == type)
                {
                    result.Add(key);
                }
            }
            return result.ToArray();
        }
    }
    /// <summary>
    /// One recovery route for the protection key: type selects which set/get pair applies, and
    /// properties holds that route's values keyed by EnvelopedKeyProperty.Key.
    /// </summary>
    public class EnvelopedKey
    {
        public enum Type
        {
            PasswordDerived,  // パスワード由来の鍵
            WrapKeyUseKeyCont,// キーコンテナ使用の保管鍵
            WrapKeyUseCert,   // 証明書使用の保管鍵
        }

        public string name;
        public Type type;

        public List<EnvelopedKeyProperty> properties;

        /// <summary>
        /// Leaves type at its default value, PasswordDerived (the first enum member), until a set
        /// method or XmlSerializer assigns it.
        /// </summary>
        public EnvelopedKey()
        {
            properties = new List<EnvelopedKeyProperty>();
        }
        public EnvelopedKey(Type t)
        {
            type = t;
            properties = new List<EnvelopedKeyProperty>();
        }

        public void set(DeriveKeyParam param)
        {
            // Properties are appended, never replaced, so calling a set method twice leaves the
            // older values first, and getProp returns those.
            type = Type.PasswordDerived;

            // Only the salt is stored; getDeriveKeyParam later rebuilds a DeriveKeyParam from this
            // salt alone.
            addKeyProperty(EnvelopedKeyProperty.Key.PasswordSalt, param.salt);
        }
        /// <summary>
        /// The public key is stored along with the key-container location so the entry can be
        /// matched or checked without opening that container.
        /// </summary>
        public void set(WrapKeyCspParam param)
        {
            type = Type.WrapKeyUseKeyCont;

            addKeyProperty(EnvelopedKeyProperty.Key.WrappedKeyValue, param.wrappedKeyValue);
            addKeyProperty(EnvelopedKeyProperty.Key.PublicKey, param.publicKeyXml);
            addProperties(param.cspParam);
        }
        public void set(WrapKeyCertParam param)
        {
            type = Type.WrapKeyUseCert;

            addKeyProperty(EnvelopedKeyProperty.Key.WrappedKeyValue, param.wrappedKeyValue);
            // Only the public certificate is exported (X509ContentType.Cert), so no private key is
            // stored in the archive.
            addKeyProperty(EnvelopedKeyProperty.Key.X509Cert, param.cert.Export(X509ContentType.Cert));
        }
        /// <summary>
        /// Maps the type tag to the matching getter and returns the rebuilt parameter as its base
        /// type; each getter checks the type again.
        /// </summary>
        public KeyParam getKeyParam()
        {
            switch (type)
            {
                case Type.PasswordDerived:
                    return getDeriveKeyParam();
                case Type.WrapKeyUseKeyCont:
                    return getWrapKeyCspParam();
                case Type.WrapKeyUseCert:
                    return getWrapKeyCertParam();
                default:
                    // Reached only if type holds a value outside the three named members, for
                    // example an integer cast to Type.
                    throw new Exception_ObnoDexBase("Unknown Type(" + type + ")");
            }
        }
        /// <summary>
        /// A password-derived entry throws here, because it has no wrapped key.
        /// </summary>
        public WrapKeyParam getWrapKeyParam()
        {
            switch (type)
            {
                case Type.WrapKeyUseKeyCont:
                    return getWrapKeyCspParam();
                case Type.WrapKeyUseCert:
                    return getWrapKeyCertParam();
                default:
                    throw new Exception_ObnoDexBase("Unknown Type(" + type + ")");
            }
        }
        public DeriveKeyParam getDeriveKeyParam()
        {
            if (type != Type.PasswordDerived)
            {
                throw new Exception_ObnoDexBase(
                    Type.PasswordDerived + "ではありません。");
            }
            else
            {
                // Decoding builds a new array from the stored Base64 text, so the returned salt
                // does not share memory with this entry.
                byte[] salt = getProp(EnvelopedKeyProperty.Key.PasswordSalt).propValueBytes;
                return new DeriveKeyParam(salt);
            }
        }
        public WrapKeyCspParam getWrapKeyCspParam()
        {
            if (type != Type.WrapKeyUseKeyCont)
            {
                throw new Exception_ObnoDexBase(
                    Type.WrapKeyUseKeyCont + "ではありません。");
            }
            else
            {
                // getCspParam repeats the type check; it passes here because the same check just
                // succeeded.
                CspParameters cspParam = getCspParam();
                byte[] wrappedKeyValue
                    = getProp(EnvelopedKeyProperty.Key.WrappedKeyValue).propValueBytes;
                string publicKeyXml
                    = getProp(EnvelopedKeyProperty.Key.PublicKey).propValue;

                return new WrapKeyCspParam(wrappedKeyValue, cspParam, publicKeyXml);
            }
        }
        public WrapKeyCertParam getWrapKeyCertParam()
        {
            if (type != Type.WrapKeyUseCert)
            {
                throw new Exception_ObnoDexBase(
                    Type.WrapKeyUseCert + "ではありません。");
            }
            else
            {
                byte[] wrappedKeyValue
                    = getProp(EnvelopedKeyProperty.Key.WrappedKeyValue).propValueBytes;
                byte[] cert
                    = getProp(EnvelopedKeyProperty.Key.X509Cert).propValueBytes;

                // Rebuilt from the bytes exported in set(WrapKeyCertParam), so this certificate
                // holds only its public part.
                X509Certificate2 x509Cert = new X509Certificate2(cert);
                return new WrapKeyCertParam(wrappedKeyValue, x509Cert);
            }
        }

        /// <summary>
        /// getProp throws if any of the three properties is missing, so a container entry must have
        /// been written through addProperties.
        /// </summary>
        public CspParameters getCspParam()
        {
            if (type != Type.WrapKeyUseKeyCont)
            {
                throw new Exception_ObnoDexBase(
                    Type.WrapKeyUseKeyCont + "ではありません。");
            }
            else
            {
                // int.Parse reads back the decimal text written by addKeyProperty(int); empty or
                // non-numeric text throws FormatException.
                int provType
                    = getProp(EnvelopedKeyProperty.Key.ProviderType).propValueInt;
                string provName
                    = getProp(EnvelopedKeyProperty.Key.ProviderName).propValue;
                string keyCont
                    = getProp(EnvelopedKeyProperty.Key.KeyContainer).propValue;

                // Only these three settings are restored through the three-argument constructor;
                // other CspParameters settings are not stored by addProperties.
                return new CspParameters(provType, provName, keyCont);
            }
        }
        public void addProperties(CspParameters cspParam)
        {
            // These three keys are exactly the ones getCspParam reads back, so a container entry
            // needs all three.
            addKeyProperty(EnvelopedKeyProperty.Key.ProviderName, cspParam.ProviderName);
            addKeyProperty(EnvelopedKeyProperty.Key.ProviderType, cspParam.ProviderType);
            addKeyProperty(EnvelopedKeyProperty.Key.KeyContainer, cspParam.KeyContainerName);
        }

        public void addKeyProperty(EnvelopedKeyProperty.Key k, string v)
        {
            properties.Add(new EnvelopedKeyProperty(k, v));
        }
        public void addKeyProperty(EnvelopedKeyProperty.Key k, int v)
        {
            properties.Add(new EnvelopedKeyProperty(k, v));
        }
        public void addKeyProperty(EnvelopedKeyProperty.Key k, byte[] v)
        {
            properties.Add(new EnvelopedKeyProperty(k, v));
        }
        /// <summary>
        /// Throws when the key is absent; use findProp when absence is expected. With duplicate
        /// keys, the first match wins.
        /// </summary>
        public EnvelopedKeyProperty getProp(EnvelopedKeyProperty.Key key)
        {
            EnvelopedKeyProperty result = findProp(key);
            if (result == null)
            {
                throw new Exception_PropertyKeyNotFound(key);
            }
            return result;
        }
        /// <summary>
        /// Linear search from the front; returns null rather than throwing when the key is absent.
        /// </summary>
        public EnvelopedKeyProperty findProp(EnvelopedKeyProperty.Key key)
        {
            foreach (EnvelopedKeyProperty prop in properties)
            {
                if (prop.propKey == key)
                    return prop;
            }
            return null;
        }
    }

    /// <summary>
    /// A single key/value pair whose value is always kept as text in propValue, whatever its
    /// logical type.
    /// </summary>
    public class EnvelopedKeyProperty
    {
        public enum Key
        {
            PasswordSalt,   // パスワード型導出鍵のソルト
            WrappedKeyValue,// ラップされた鍵の値
            PublicKey,      // 公開鍵
            ProviderName,   // ラップに使用したCSPの名前
            ProviderType,   // ラップに使用したCSPのタイプ
            KeyContainer,   // ラップに使用した鍵のコンテナ名
            X509Cert,       // ラップに使用した証明書
            Unknown,
        }

        public Key propKey;

        /// <summary>
        /// The only stored value; propValueBytes and propValueInt convert to and from this text on
        /// every get and set.
        /// </summary>
        public string propValue;

        /// <summary>
        /// Byte values are kept as Base64 in propValue so that XmlSerializer stores a single string
        /// field. An empty or malformed propValue throws on read.
        /// </summary>
        [XmlIgnore]
        public byte[] propValueBytes
        {
            get
            {
                // For example, the bytes {1, 2, 3} are stored as "AQID" and decode back to the
                // same three bytes.
                char[] base64c = propValue.ToCharArray();
                return Convert.FromBase64CharArray(base64c, 0, base64c.Length);
            }
            set
            {
                // Convert.ToBase64String throws ArgumentNullException for a null array, so a null
                // byte value cannot be stored.
                propValue = Convert.ToBase64String(value);
            }
        }

        [XmlIgnore]
        public int propValueInt
        {
            get
            {
                // Parses with the current culture, the same culture ToString uses in the setter.
                return int.Parse(propValue);
            }
            set
            {
                // For example, 24 is stored as "24" and parsed back to 24.
                propValue = value.ToString();
            }
        }

        /// <summary>
        /// The parameterless constructor is for XmlSerializer. Unknown marks an entry that was
        /// never set.
        /// </summary>
        public EnvelopedKeyProperty()
        {
            propKey = Key.Unknown;
            propValue = "";
        }
        public EnvelopedKeyProperty(Key k, string v)
        {
            propKey = k;
            propValue = v;
        }
        public EnvelopedKeyProperty(Key k, int v)
        {
            propKey = k;
            // Assigning through the property stores the converted text; there is no separate
            // integer field.
            propValueInt = v;
        }
        public EnvelopedKeyProperty(Key k, byte[] v)
        {
            propKey = k;
            propValueBytes = v;
        }
    }
}
