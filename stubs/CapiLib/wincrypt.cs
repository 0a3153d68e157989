// Stands in for the structures of the Windows SDK's wincrypt.h (64-bit layouts) that CapiLib hands
// to the CryptoAPI: CERT_PUBLIC_KEY_INFO, CERT_EXTENSION, CRYPT_ALGORITHM_IDENTIFIER, CERT_INFO,
// PROV_ENUMALGS_EX and the blobs and FILETIME inside them.

using System;

internal unsafe struct _CRYPTOAPI_BLOB
{
	internal UInt32 cbData;
	internal Byte* pbData;
}

internal unsafe struct _CRYPT_BIT_BLOB
{
	internal UInt32 cbData;
	internal Byte* pbData;
	internal UInt32 cUnusedBits;
}

internal unsafe struct _CRYPT_ALGORITHM_IDENTIFIER
{
	internal SByte* pszObjId;
	internal _CRYPTOAPI_BLOB Parameters;
}

internal struct _CERT_PUBLIC_KEY_INFO
{
	internal _CRYPT_ALGORITHM_IDENTIFIER Algorithm;
	internal _CRYPT_BIT_BLOB PublicKey;
}

internal unsafe struct _CERT_EXTENSION
{
	internal SByte* pszObjId;
	internal Int32 fCritical;
	internal _CRYPTOAPI_BLOB Value;
}

internal struct _FILETIME
{
	internal UInt32 dwLowDateTime;
	internal UInt32 dwHighDateTime;
}

internal unsafe struct _CERT_INFO
{
	internal UInt32 dwVersion;
	internal _CRYPTOAPI_BLOB SerialNumber;
	internal _CRYPT_ALGORITHM_IDENTIFIER SignatureAlgorithm;
	internal _CRYPTOAPI_BLOB Issuer;
	internal _FILETIME NotBefore;
	internal _FILETIME NotAfter;
	internal _CRYPTOAPI_BLOB Subject;
	internal _CERT_PUBLIC_KEY_INFO SubjectPublicKeyInfo;
	internal _CRYPT_BIT_BLOB IssuerUniqueId;
	internal _CRYPT_BIT_BLOB SubjectUniqueId;
	internal UInt32 cExtension;
	internal _CERT_EXTENSION* rgExtension;
}

internal unsafe struct _PROV_ENUMALGS_EX
{
	internal UInt32 aiAlgid;
	internal UInt32 dwDefaultLen;
	internal UInt32 dwMinLen;
	internal UInt32 dwMaxLen;
	internal UInt32 dwProtocols;
	internal UInt32 dwNameLen;
	internal fixed SByte szName[20];
	internal UInt32 dwLongNameLen;
	internal fixed SByte szLongName[40];
}
