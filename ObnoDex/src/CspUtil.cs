/*
 * Wraps the Win32 CryptoAPI so the program can find RSA-capable cryptographic service providers,
 * list their key containers, and locate the container whose RSA public key matches a given XML
 * string. enumProviders is the base: it feeds getCspParamFromName and the provider-wide findKey,
 * which in turn calls enumContainers for each provider and compares exported public keys. Each
 * native call that opens a provider handle releases it in a finally block. Native failures are
 * turned into the program's own exceptions by the throwWin32Exception overloads, which map two
 * known CryptoAPI codes to "container not found" and "provider not found".
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace ObnoDex
{
    public class CspUtil
    {
        // CAPI関数
        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptEnumProvidersW(
          uint dwIndex,
          IntPtr reserved,
          uint flags,
          out uint type,
          StringBuilder sb,
          ref uint bufsize);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptAcquireContext(
          out IntPtr prov_hndl,
          string container,
          string provider,
          uint type,
          uint flags);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptReleaseContext(
          IntPtr prov_hndl,
          uint flags);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptGetProvParam(
          IntPtr prov_hndl,
          uint param,
          byte[] data,
          ref uint dataLen,
          uint flags);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptGenKey(
          IntPtr prov_hndl,
          uint algid,
          uint flags,
          out IntPtr key_hndl);

        [DllImport("Advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool CryptDestroyKey(
          IntPtr key_hndl);
        /// <summary>
        /// CryptoAPI flag, provider-type and error values passed to or compared with the native
        /// calls above. The NTE_* values are HRESULT codes whose high bit is set, so they are
        /// negative as an int.
        /// </summary>
        private const uint CRYPT_VERIFYCONTEXT = 0xF0000000;
        private const uint CRYPT_NEWKEYSET = 0x00000008;
        private const uint CRYPT_DELETEKEYSET = 0x00000010;
        private const uint AT_KEYEXCHANGE = 0x00000001;
        private const uint AT_SIGNATURE = 0x00000002;
        private const uint CRYPT_FIRST = 0x00000001;
        private const uint CRYPT_NEXT = 0x00000002;
        private const uint PP_ENUMCONTAINERS = 2;
        private const uint PROV_RSA_FULL = 1;
        private const uint PROV_RSA_AES = 24;
        private const uint ERROR_NO_MORE_ITEMS = 259;
        private const uint ERROR_MORE_DATA = 234;

        private const uint NTE_EXISTS = 0x8009000F;
        private const uint NTE_BAD_KEYSET = 0x80090016;
        private const uint NTE_KEYSET_NOT_DEF = 0x80090019;


        /// <summary>
        /// 使用できるCSPを列挙する
        /// </summary>
        /// <returns></returns>
        public static CspParameters[] enumProviders()
        {
            List<CspParameters> provInfo = new List<CspParameters>();
            uint index = 0;
            uint bufsize = 1024;
            StringBuilder sb = new StringBuilder((int)bufsize);

            while (true)
            {
                // The call writes the needed length back through newbufsize, so it is reset to the
                // full buffer size before every call.
                uint newbufsize = bufsize;
                uint prov_type = 0;
                if (CryptEnumProvidersW(index, IntPtr.Zero, 0, out prov_type, sb, ref newbufsize) == true)
                {
                    if (prov_type == PROV_RSA_FULL || prov_type == PROV_RSA_AES)
                    {
                        CspParameters cspParams = new CspParameters();
                        cspParams.ProviderName = sb.ToString();
                        cspParams.ProviderType = (int)prov_type;
                        provInfo.Add(cspParams);
                    }
                }
                else
                {
                    int err = Marshal.GetLastWin32Error();
                    if (err == ERROR_NO_MORE_ITEMS)
                    {
                        break;
                    }
                    throwWin32Exception(err);
                }
                ++index;
            }
            return provInfo.ToArray();
        }

        /// <summary>
        /// Matches the name exactly, with ordinal and case-sensitive Equals, against the filtered
        /// RSA provider list. A provider that exists but has another type is reported as not found.
        /// </summary>
        public static CspParameters getCspParamFromName(string provName)
        {
            CspParameters[] csps = enumProviders();
            foreach (CspParameters csp in csps)
            {
                if (csp.ProviderName.Equals(provName))
                {
                    return csp;
                }
            }
            throw new Exception_NotFoundCsp(provName);
        }

        /// <summary>
        /// Predicate for Array.FindIndex, used to find the NUL that ends a container name in the
        /// byte buffer.
        /// </summary>
        private static bool isTermChar(byte b)
        {
            return (b == (byte)'\0');
        }

        /// <summary>
        /// Lists every key container of one provider. When onlyKeyExist is true, it keeps only
        /// containers from which an RSA public key can be opened. Each returned CspParameters has
        /// the provider type and name of cspParam plus one container name.
        /// </summary>
        public static CspParameters[] enumContainers(CspParameters cspParam, bool onlyKeyExist)
        {
            List<CspParameters> conts = new List<CspParameters>();
            IntPtr hProv = IntPtr.Zero;
            try
            {
                // CRYPT_VERIFYCONTEXT with a null container opens the provider without opening or
                // creating any key container, which is enough for PP_ENUMCONTAINERS.
                if (CryptAcquireContext(out hProv, null, cspParam.ProviderName, (uint)cspParam.ProviderType, CRYPT_VERIFYCONTEXT) == false)
                {
                    throwWin32Exception(cspParam);
                }

                uint bufsize = 1024;
                byte[] param = new byte[bufsize];
                uint flag = CRYPT_FIRST;
                while (true)
                {
                    bufsize = (uint)param.Length;
                    // The first successful call must use CRYPT_FIRST and later calls CRYPT_NEXT.
                    // flag changes only after a success, so a retry after a buffer grow reads the
                    // same entry again.
                    if (CryptGetProvParam(hProv, PP_ENUMCONTAINERS, param, ref bufsize, flag) == true)
                    {
                        flag = CRYPT_NEXT;
                        CspParameters contCspParam = new CspParameters(cspParam.ProviderType, cspParam.ProviderName);
                        // The provider returns the name as NUL-terminated single-byte text, so
                        // only the bytes before the first zero are decoded as ASCII.
                        int len = Array.FindIndex(param, isTermChar);
                        contCspParam.KeyContainerName = System.Text.Encoding.ASCII.GetString(param, 0, len);
                        if (onlyKeyExist)
                        {
                            try
                            {
                                // UseExistingKey keeps the probe from making a key in a container that has none.
                                CspParameters probe = new CspParameters(contCspParam.ProviderType, contCspParam.ProviderName, contCspParam.KeyContainerName);
                                probe.Flags = CspProviderFlags.UseExistingKey;
                                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(probe))
                                {
                                    // Exporting the public parameters only succeeds if a key pair
                                    // is present. A container without a key makes the constructor
                                    // or the export throw CryptographicException, which is
                                    // swallowed so that container is simply left out.
                                    if (rsa.ToXmlString(false).Length > 0)
                                    {
                                        conts.Add(contCspParam);
                                    }
                                }
                            }
                            catch (CryptographicException)
                            {
                            }
                        }
                        else
                        {
                            conts.Add(contCspParam);
                        }
                    }
                    else
                    {
                        int err = Marshal.GetLastWin32Error();
                        if (err == ERROR_NO_MORE_ITEMS)
                        {
                            break;
                        }
                        else if (err == ERROR_MORE_DATA)
                        {
                            // ERROR_MORE_DATA means the name did not fit. The buffer is doubled,
                            // for example 1024 to 2048 bytes, and the loop asks again with the
                            // same flag.
                            param = new byte[param.Length * 2];
                        }
                        else
                        {
                            throwWin32Exception(err, cspParam);
                        }
                    }
                }

            }
            finally
            {
                // hProv stays zero if acquiring the context failed, so only a handle that was
                // really opened is released.
                if (!hProv.Equals(IntPtr.Zero))
                {
                    CryptReleaseContext(hProv, 0);
                }
            }
            return conts.ToArray();
        }

        /// <summary>
        /// Searches every RSA provider in enumeration order and returns the first container whose
        /// public key matches, or null if none does.
        /// </summary>
        public static CspParameters findKey(string publicKeyXml)
        {
            CspParameters[] providers = enumProviders();
            foreach (CspParameters prov in providers)
            {
                CspParameters p = findKey(publicKeyXml, prov);
                if (p != null)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// The comparison is an exact string match on the XML form of the public key (modulus and
        /// exponent only). A caller must pass XML in the same format as
        /// RSACryptoServiceProvider.ToXmlString(false) produces.
        /// </summary>
        public static CspParameters findKey(string publicKeyXml, CspParameters cspParam)
        {
            CspParameters[] conts = enumContainers(cspParam, true);
            foreach (CspParameters cont in conts)
            {
                using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cont))
                {
                    if (rsa.ToXmlString(false) == publicKeyXml)
                    {
                        return cont;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Checks only that the named container can be opened in the given provider. Flags 0
        /// neither creates nor deletes a key set, and the handle is released at once. On failure it
        /// throws through throwWin32Exception, which can give a container-not-found or
        /// provider-not-found exception.
        /// </summary>
        public static void checkKeyContainer(CspParameters cspParam)
        {

            IntPtr hProv = IntPtr.Zero;
            try
            {
                if (CryptAcquireContext(out hProv, cspParam.KeyContainerName, cspParam.ProviderName, (uint)cspParam.ProviderType, 0) == false)
                {
                    throwWin32Exception(cspParam);
                }
            }
            finally
            {
                if (!hProv.Equals(IntPtr.Zero))
                {
                    CryptReleaseContext(hProv, 0);
                }
            }
        }

        private static void throwWin32Exception(CspParameters cspParam)
        {
            throwWin32Exception(Marshal.GetLastWin32Error(), cspParam);
        }

        /// <summary>
        /// Used where no CspParameters exist, such as provider enumeration, so the exceptions carry
        /// the placeholder "Unknown" names.
        /// </summary>
        private static void throwWin32Exception(int err)
        {
            throwWin32Exception(err, new CspParameters((int)PROV_RSA_FULL, "Unknown", "Unknown"));
        }

        private static void throwWin32Exception(int err, CspParameters cspParam)
        {
            // The int error is cast to uint so that codes like 0x80090016, which are negative as
            // an int, compare equal to the NTE_* constants.
            switch ((uint)err)
            {
                case NTE_BAD_KEYSET:
                    throw new Exception_NotFoundKeyContainer(cspParam.KeyContainerName);
                case NTE_KEYSET_NOT_DEF:
                    throw new Exception_NotFoundCsp(cspParam.ProviderName);
            }

            throw new Exception_Win32Exception(err);
        }
    }
}
