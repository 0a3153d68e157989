/*
 * Holds the symmetric algorithm instance that encrypts package content and keeps its type, key
 * size, cipher mode and padding in step. The constructor builds the instance from the application
 * settings. setKeyInstance can then switch the algorithm class while keeping the chosen mode and
 * padding. The key bytes come either from generateNewKey or from a caller that derives them into
 * the protectionKey instance.
 */
using ObnoDex.Pack;
using System.Security.Cryptography;

namespace ObnoDex
{
    public class ProtectionKey
    {
        /// <summary>
        /// Set by the constructor through loadDefault, and replaced by either setKeyInstance
        /// overload.
        /// </summary>
        private SymmetricAlgorithm m_Key;

        /// <summary>
        /// 暗号鍵を取得する
        /// </summary>
        public SymmetricAlgorithm protectionKey
        {
            get
            {
                return m_Key;
            }
        }


        public ProtectionKey()
        {
            loadDefault(Properties.Settings.Default);
        }

        /// <summary>
        /// 暗号鍵情報の文字列表現を取得する
        /// </summary>
        /// <returns></returns>
        public string getConfigDisplayString()
        {
            return "ALGORITHM=" + protectionKey.GetType().Name + ", KEYBITS=" + protectionKey.KeySize + ", CIPHERMODE=" + protectionKey.Mode + ", PADDING=" + protectionKey.Padding;
        }

        private void loadDefault(Properties.Settings settings)
        {
            ProtectionKeyAlgorithm keyType = settings.ProtectionKeyAlg;
            int keyBits = settings.ProtectionKeyBits;
            CipherMode cipherMode = settings.ProtectionCipherMode;
            PaddingMode paddingMode = settings.ProtectionPaddingMode;

            setKeyInstance(keyType, keyBits, cipherMode, paddingMode);
        }

        /// <summary>
        /// Switches to another algorithm class and copies Mode and Padding from the old instance.
        /// For the two AES classes it also copies KeySize, so AesManaged at 256 bits becomes
        /// AesCryptoServiceProvider at 256 bits. TripleDES keeps that class's own default size. If
        /// the current instance already has the requested type, Clear is called on it and it is
        /// kept, with no new instance made.
        /// </summary>
        public void setKeyInstance(ProtectionKeyAlgorithm keyAlg)
        {
            // convKeyAlg throws for a type that is not one of the three supported classes.
            ProtectionKeyAlgorithm currentKeyAlg = convKeyAlg(m_Key);
            if (currentKeyAlg == keyAlg)
            {
                m_Key.Clear();
                return;
            }

            SymmetricAlgorithm tmpKey = m_Key;
            if (keyAlg == ProtectionKeyAlgorithm.TripleDesCsp)
            {
                m_Key = new TripleDESCryptoServiceProvider();
            }
            else
            {
                if (keyAlg == ProtectionKeyAlgorithm.AesManaged)
                {
                    m_Key = new AesManaged();
                }
                else
                {
                    m_Key = new AesCryptoServiceProvider();
                }
                m_Key.KeySize = tmpKey.KeySize;

            }
            m_Key.Mode = tmpKey.Mode;
            m_Key.Padding = tmpKey.Padding;
        }


        /// <summary>
        /// 暗号鍵のアルゴリズムを変更する
        /// </summary>
        /// <param name="keyAlg">変更したいアルゴリズム形式</param>
        public void setKeyInstance(ProtectionKeyAlgorithm keyAlg, int keyBits, CipherMode cipherMode, PaddingMode paddingMode)
        {

            switch (keyAlg)
            {
                case ProtectionKeyAlgorithm.AesManaged:
                    m_Key = new AesManaged();
                    break;
                case ProtectionKeyAlgorithm.AesCsp:
                    m_Key = new AesCryptoServiceProvider();
                    break;
                case ProtectionKeyAlgorithm.TripleDesCsp:
                    m_Key = new TripleDESCryptoServiceProvider();
                    break;
            }

            m_Key.KeySize = keyBits;
            m_Key.Mode = cipherMode;
            m_Key.Padding = paddingMode;
        }

        /// <summary>
        /// 対応している暗号アルゴリズムか確認し、アルゴリズム種別を返す
        /// </summary>
        /// <param name="alg">検査対象アルゴリズム</param>
        /// <returns>アルゴリズム種別</returns>
        public static ProtectionKeyAlgorithm convKeyAlg(SymmetricAlgorithm alg)
        {
            if (alg is AesManaged)
            {
                return ProtectionKeyAlgorithm.AesManaged;
            }
            if (alg is AesCryptoServiceProvider)
            {
                return ProtectionKeyAlgorithm.AesCsp;
            }
            if (alg is TripleDESCryptoServiceProvider)
            {
                return ProtectionKeyAlgorithm.TripleDesCsp;

            }
            throw new Exception_NotSupporttedAlgorithm(alg.ToString());
        }

        /// <summary>
        /// Unlike convKeyAlg, this checks only the Aes or TripleDES base class, so any
        /// implementation of those families gives the family name.
        /// </summary>
        private static string getAlgName(SymmetricAlgorithm alg)
        {
            if (alg is Aes)
            {
                return "AES";
            }
            if (alg is TripleDES)
            {
                return "TripleDES";
            }
            throw new Exception_NotSupporttedAlgorithm(alg.ToString());
        }

        /// <summary>
        /// Fills the instance with a random key of its current KeySize. It is used when no password
        /// is given.
        /// </summary>
        public void generateNewKey()
        {
            m_Key.GenerateKey();
        }
    }
}
