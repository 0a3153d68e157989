using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

using C = Talterio.CapiLib;

namespace Talterio.CapiLib
{
	public partial class KeyContainer
	{
		#region mostly static method

		/// <summary>
		/// システムに登録されている全てのCSP(名前と種類)
		/// </summary>
		public static unsafe CspParameters[] enumProviders()
		{
			List<CspParameters> result = new List<CspParameters>();
			Functors.FEnumProvFunc func;
			// The functor holds a handle to result, so AddProviderParameters appends to that list.
			// The finally block releases the handle even if enumeration throws.
			CapiImports.SetParameterList(CapiImports.AllocParameterListHandle((ParameterListHandle*)&func), result);
			try
			{
				for (UInt32 index = 0; ; index++)
				{
					UInt32 type = 0;
					UInt32 size = 0;
					// The first call passes no name buffer and only gets the name size in bytes.
					// ERROR_NO_MORE_ITEMS at an index ends the list.
					if (CapiImports.CryptEnumProvidersW(index, null, 0, &type, null, &size) == 0)
					{
						if ((UInt32)Marshal.GetLastWin32Error() == CapiImports.ERROR_NO_MORE_ITEMS)
						{
							break;
						}
						throw CapiImports.lastError();
					}
					// size is in bytes. Halving gives chars, plus one spare, so 44 bytes gives 23
					// chars.
					Char[] name = new Char[size / 2 + 1];
					fixed (Char* p = name)
					{
						if (CapiImports.CryptEnumProvidersW(index, null, 0, &type, p, &size) == 0)
						{
							throw CapiImports.lastError();
						}
						CapiImports.AddProviderParameters(&func, new String(p), type);
					}
				}
			}
			finally
			{
				CapiImports.DestroyProviderEnumerator(&func);
			}
			return result.ToArray();
		}

		/// <summary>
		/// CSPのキーコンテナ一覧。onlyKeyExit なら開けて鍵があるものだけ
		/// </summary>
		public static unsafe CspParameters[] enumContainers(string providerName, UInt32 provType, bool onlyKeyExit)
		{
			CspParameters info = new CspParameters((Int32)provType, providerName);
			List<CspParameters> result = new List<CspParameters>();
			Functors.FEnumContFunc all;
			Functors.FEnumContOnlyKeyExitFunc keyExist;
			Functors.FAutoRelease prov;
			CapiImports.SetParameterList(CapiImports.AllocParameterListHandle((ParameterListHandle*)&all), result);
			CapiImports.SetParameterList(CapiImports.AllocParameterListHandle((ParameterListHandle*)&keyExist), result);
			try
			{
				// CRYPT_VERIFYCONTEXT opens the provider without a key container, which is enough
				// for listing containers.
				CapiImports.ConstructAutoRelease(&prov, CapiImports.acquireContext(info, CapiImports.CRYPT_VERIFYCONTEXT));
				// Names come back as single-byte strings and are read through SByte*. 256 bytes is
				// only the starting size.
				Byte[] name = new Byte[256];
				UInt32 flags = CapiImports.CRYPT_FIRST;
				while (true)
				{
					UInt32 size = (UInt32)name.Length;
					fixed (Byte* p = name)
					{
						// The first 8 bytes of prov hold the provider handle set by
						// ConstructAutoRelease.
						if (CapiImports.CryptGetProvParam(*((UInt64*)&prov), CapiImports.PP_ENUMCONTAINERS, p, &size, flags) == 0)
						{
							UInt32 err = (UInt32)Marshal.GetLastWin32Error();
							if (err == CapiImports.ERROR_NO_MORE_ITEMS)
							{
								break;
							}
							if (err != CapiImports.ERROR_MORE_DATA)
							{
								throw new Exception_Win32Exception(err);
							}
							// 名前が入りきらなかったので広げて同じ位置を取り直す
							name = new Byte[size];
							continue;
						}
						// This is set only after a successful read. A retry after ERROR_MORE_DATA
						// therefore keeps CRYPT_FIRST and cannot skip the first name.
						flags = CapiImports.CRYPT_NEXT;
						CspParameters para = new CspParameters(info.ProviderType, providerName, new String((SByte*)p));
						if (onlyKeyExit)
						{
							// keyExist shares the same result list. It adds the container only
							// when TryOpenKeyContainer accepts it.
							CapiImports.TryOpenKeyContainer(&keyExist, para);
						}
						else
						{
							CapiImports.AddContainerParameters(&all, para);
						}
					}
				}
			}
			finally
			{
				CapiImports.ReleaseCryptContext(&prov);
				CapiImports.DestroyContainerEnumerator(&all);
				CapiImports.DestroyKeyContainerFilter(&keyExist);
			}
			return result.ToArray();
		}

		/// <summary>
		/// CSPがサポートするRSA鍵長(RsaKeyBitsのうち最小～最大に入るもの)
		/// </summary>
		public static unsafe RsaKeyBits[] getSupportKeyBits(string providerName, UInt32 provType)
		{
			// min 1 and max 0 match nothing, so a provider that lists no CALG_RSA_KEYX yields an
			// empty array.
			UInt32 min = 1;
			UInt32 max = 0;
			Functors.FAutoRelease prov;
			CapiImports.ConstructAutoRelease(&prov, CapiImports.acquireContext(new CspParameters((Int32)provType, providerName), CapiImports.CRYPT_VERIFYCONTEXT));
			try
			{
				_PROV_ENUMALGS_EX alg;
				for (UInt32 flags = CapiImports.CRYPT_FIRST; ; flags = CapiImports.CRYPT_NEXT)
				{
					// Reset on every pass, because CryptGetProvParam writes the returned length
					// back into size.
					UInt32 size = (UInt32)sizeof(_PROV_ENUMALGS_EX);
					if (CapiImports.CryptGetProvParam(*((UInt64*)&prov), CapiImports.PP_ENUMALGS_EX, (Byte*)&alg, &size, flags) == 0)
					{
						if ((UInt32)Marshal.GetLastWin32Error() == CapiImports.ERROR_NO_MORE_ITEMS)
						{
							break;
						}
						throw CapiImports.lastError();
					}
					// If the algorithm appears more than once, the last entry wins.
					if (alg.aiAlgid == CapiImports.CALG_RSA_KEYX)
					{
						min = alg.dwMinLen;
						max = alg.dwMaxLen;
					}
				}
			}
			finally
			{
				CapiImports.ReleaseCryptContext(&prov);
			}
			List<RsaKeyBits> result = new List<RsaKeyBits>();
			foreach (RsaKeyBits bits in Enum.GetValues(typeof(RsaKeyBits)))
			{
				// Example: min 512 and max 4096 give kb512, kb1024, kb2048 and kb4096.
				if (min <= (UInt32)bits && (UInt32)bits <= max)
				{
					result.Add(bits);
				}
			}
			return result.ToArray();
		}

		#endregion
		#region named parameter method

		/// <summary>
		/// keySpec(AT_KEYEXCHANGE/AT_SIGNATURE)の鍵。無ければ Exception_NoKey
		/// </summary>
		public unsafe Key getKey(UInt32 keySpec)
		{
			UInt64 key = 0;
			if (CapiImports.CryptGetUserKey(m_Prov, keySpec, &key) == 0)
			{
				// Every failure is reported as a missing key, whatever the error code.
				throw new Exception_NoKey(m_Params.ProviderName, m_Params.KeyContainerName);
			}
			return new Key(key);
		}

		/// <summary>
		/// 交換鍵としてRSA鍵ペアを作る
		/// </summary>
		public unsafe void generateKey(RsaKeyBits bits, bool exportable)
		{
			// 鍵長は flags の上位16ビット
			UInt32 flags = ((UInt32)bits << 16) | (exportable ? CapiImports.CRYPT_EXPORTABLE : 0u);
			// Example: kb2048 shifted 16 bits left gives 0x08000000, and exportable makes it
			// 0x08000001.
			UInt64 key = 0;
			if (CapiImports.CryptGenKey(m_Prov, C.CapiImports.AT_KEYEXCHANGE, flags, &key) == 0)
			{
				throw CapiImports.lastError();
			}
			// Only the handle is released. The key pair stays in the container.
			CapiImports.CryptDestroyKey(key);
		}

		/// <summary>
		/// 鍵の CERT_PUBLIC_KEY_INFO を、中のポインタを先頭からのオフセットにして返す(CertSigner.publicKeyInfoBlob 用)
		/// </summary>
		public unsafe byte[] exportPublicKeyInfoBlob()
		{
			UInt32 keySpec = getKeyType();
			UInt32 size = 0;
			// The first call passes no buffer and only gets the required size.
			if (CapiImports.CryptExportPublicKeyInfoEx(m_Prov, keySpec, CapiImports.X509_ASN_ENCODING, null, 0, null, null, &size) == 0)
			{
				throw CapiImports.lastError();
			}
			PublicKeyInfoOwner owner;
			CapiImports.InitializePublicKeyInfoOwner(&owner, size);
			try
			{
				_CERT_PUBLIC_KEY_INFO* info = CapiImports.GetPublicKeyInfo(&owner);
				if (CapiImports.CryptExportPublicKeyInfoEx(m_Prov, keySpec, CapiImports.X509_ASN_ENCODING, null, 0, null, info, &size) == 0)
				{
					throw CapiImports.lastError();
				}
				// The delta is minus the buffer address, so every pointer becomes an offset into
				// the blob. The copy below then stays valid at any address.
				CapiImports.RelocatePublicKeyInfo(info, -(Int64)info);
				byte[] result = new byte[size];
				Marshal.Copy((IntPtr)info, result, 0, (Int32)size);
				return result;
			}
			finally
			{
				CapiImports.DestroyPublicKeyInfoOwner(&owner);
			}
		}

		#endregion
	}
}
