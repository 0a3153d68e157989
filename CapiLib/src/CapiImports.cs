using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Talterio.CapiLib;

internal partial class CapiImports
{
	internal const UInt32 AT_KEYEXCHANGE = 1u;
	internal const UInt32 AT_SIGNATURE = 2u;
	internal const UInt32 CERT_V3 = 2u;

	internal const UInt32 CRYPT_EXPORTABLE = 1u;
	internal const UInt32 CRYPT_VERIFYCONTEXT = 0xF0000000u;
	internal const UInt32 CRYPT_FIRST = 1u;
	internal const UInt32 CRYPT_NEXT = 2u;
	internal const UInt32 PP_ENUMCONTAINERS = 2u;
	internal const UInt32 PP_ENUMALGS_EX = 22u;
	internal const UInt32 CALG_RSA_KEYX = 0xA400u;
	internal const UInt32 X509_ASN_ENCODING = 1u;
	internal const UInt32 ERROR_MORE_DATA = 234u;
	internal const UInt32 ERROR_NO_MORE_ITEMS = 259u;
	internal const UInt32 NTE_EXISTS = 0x8009000Fu;
	internal const UInt32 NTE_BAD_KEYSET = 0x80090016u;
	internal const UInt32 NTE_PROV_TYPE_NOT_DEF = 0x80090017u;
	internal const UInt32 NTE_KEYSET_NOT_DEF = 0x80090019u;

	/// <summary>
	/// ProviderType 0 は名前から解決してから CryptAcquireContextW を呼ぶ。
	/// CryptoAPI のエラーはライブラリの例外にする。
	/// </summary>
	internal static unsafe UInt64 acquireContext(CspParameters param, UInt32 flags)
	{
		// Runs before the fixed block, because that block pins ProviderName and passes
		// ProviderType straight to CryptAcquireContextW.
		ResolveProviderType(param);
		UInt64 prov = 0;
		// A null KeyContainerName or ProviderName pins as a null pointer, so either can be passed
		// through as absent.
		fixed (Char* container = param.KeyContainerName, provider = param.ProviderName)
		{
			if (CryptAcquireContextW(&prov, container, provider, (UInt32)param.ProviderType, flags) == 0)
			{
				// Read right after the failed call, before any other call can overwrite the last
				// error.
				UInt32 err = (UInt32)Marshal.GetLastWin32Error();
				switch (err)
				{
					case NTE_BAD_KEYSET:
						throw new Exception_NotFoundKeyContainer(param.ProviderName, param.KeyContainerName);
					case NTE_EXISTS:
						throw new Exception_KeyContainerAlreadyExists(param.ProviderName, param.KeyContainerName);
					case NTE_KEYSET_NOT_DEF:
					case NTE_PROV_TYPE_NOT_DEF:
						throw new Exception_NotFoundProvider(param.ProviderName);
				}
				// Any code not mapped above is reported as a plain Win32 error.
				throw new Exception_Win32Exception(err);
			}
		}
		return prov;
	}

	internal static Exception_Win32Exception lastError()
	{
		return new Exception_Win32Exception((UInt32)Marshal.GetLastWin32Error());
	}

	/// <summary>
	/// CERT_PUBLIC_KEY_INFO の中のポインタを delta だけずらす(null はそのまま)。
	/// 領域の先頭からのオフセットにしたり、オフセットを新しい領域のアドレスに戻したりする。
	/// </summary>
	internal static unsafe void RelocatePublicKeyInfo(_CERT_PUBLIC_KEY_INFO* p, Int64 delta)
	{
		// Null pointers stay null so absent fields stay distinguishable. Example: pbData 0x5030
		// with delta -0x5000 becomes offset 0x30, and adding a new base turns it back into an
		// address.
		if (p->Algorithm.pszObjId != null)
		{
			p->Algorithm.pszObjId = (SByte*)((Int64)p->Algorithm.pszObjId + delta);
		}
		if (p->Algorithm.Parameters.pbData != null)
		{
			p->Algorithm.Parameters.pbData = (Byte*)((Int64)p->Algorithm.Parameters.pbData + delta);
		}
		if (p->PublicKey.pbData != null)
		{
			p->PublicKey.pbData = (Byte*)((Int64)p->PublicKey.pbData + delta);
		}
	}

	internal static unsafe _CERT_EXTENSION* AllocateBuffer(ExtensionOwner* p, UInt64 size)
	{
		return (_CERT_EXTENSION*)malloc(size);
	}

	internal static unsafe _CERT_PUBLIC_KEY_INFO* AllocatePublicKeyInfo(PublicKeyInfoOwner* p, UInt64 size)
	{
		return (_CERT_PUBLIC_KEY_INFO*)malloc(size);
	}

	internal static unsafe void ReleaseOwnedBuffer(ByteBufferOwner* p)
	{
		// The 8-byte owner is zeroed after free, so it no longer holds the freed address.
		free(GetOwnedBuffer(p));
		*((Int64*)p) = 0;
	}

	internal static unsafe void ReleaseOwnedString(StringOwner* p)
	{
		free(GetOwnedString(p));
		*((Int64*)p) = 0;
	}

	internal static unsafe void ReleaseCharBuffer(CharBufferOwner* p)
	{
		free(GetCharBuffer(p));
		*((Int64*)p) = 0;
	}
}
