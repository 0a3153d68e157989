/*
 * Produces initialization vectors sized to an algorithm's block and assigns them to the algorithm.
 * The base IVGenerator gives an all-zero block. RandomIVGenerator overrides newIv to fill the
 * block from a cryptographic random generator, which can optionally come from a named provider.
 */
using System.Text;
using System.Security.Cryptography;

namespace ObnoDex
{
    class IVGenerator
    {
        public IVGenerator()
        {
        }

        public virtual byte[] newIv(int blockSize)
        {
            return new byte[blockSize];
        }

        /// <summary>
        /// BlockSize is in bits, so AES with a 128-bit block gets a 16-byte IV. The same array is
        /// set on the key and returned, so the caller can store the IV used.
        /// </summary>
        public byte[] genAndSetIv(SymmetricAlgorithm key)
        {
            byte[] iv = newIv(key.BlockSize / 8);
            key.IV = iv;
            return iv;
        }
    }

    class RandomIVGenerator : IVGenerator
    {
        RNGCryptoServiceProvider m_Rnd;

        /// <summary>
        /// An empty or null name uses the default random generator. Any other name must match an
        /// RSA-type provider in CspUtil.getCspParamFromName, or Exception_NotFoundCsp is thrown.
        /// </summary>
        public RandomIVGenerator(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                m_Rnd = new RNGCryptoServiceProvider();
            }
            else
            {
                CspParameters csp = CspUtil.getCspParamFromName(name);
                m_Rnd = new RNGCryptoServiceProvider(csp);
            }
        }

        public override byte[] newIv(int blockSize)
        {
            byte[] iv = base.newIv(blockSize);
            m_Rnd.GetBytes(iv);
            return iv;
        }

    }
}
