/*
 * Builds a CryptoAPI certificate: callers set the public fields and add extensions, then sign
 * packs them into a CERT_INFO and asks CryptSignAndEncodeCertificate to encode and sign it with
 * the key in a KeyContainer. Extensions and the public key info are copied into two native blocks
 * held by owner structs, and both blocks are freed in the finally once the managed certificate is
 * built. issuer, subject, serialNumber, notBefore, notAfter and publicKeyInfoBlob must all be set
 * before sign, which reads each of them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using C = Talterio.CapiLib;

namespace Talterio.CapiLib
{
	/// <summary>
	/// 	証明書取得
	/// </summary>
	public class CertSigner
	{
		#region constructor/destructor

		public CertSigner()
		{
			// Created here so that add never meets a null list.
			m_Extensions = new List<X509Extension>();
		}

		#endregion


		#region field
		public X500DistinguishedName issuer = null;
		public X500DistinguishedName subject = null;
		public byte[] serialNumber = null;
		/// <summary>
		/// Boxed as ValueType so that null can mean "not set".
		/// </summary>
		public System.ValueType notBefore = null;
		/// <summary>
		/// sign casts this to DateTime, so it must hold a boxed DateTime; null or any other type
		/// makes the cast throw.
		/// </summary>
		public System.ValueType notAfter = null;
		public byte[] publicKeyInfoBlob = null;


		private List<X509Extension> m_Extensions = null;



		#endregion

		#region propaty
		/// <summary>
		/// Always reports CERT_V3, whatever fields or extensions are set.
		/// </summary>
		public UInt32 version
		{
			get
			{
				return C.CapiImports.CERT_V3;
			}
		}
		#endregion

		public void add(X509Extension extension)
		{
			// Duplicates are not checked; each call adds the extension again.
			m_Extensions.Add(extension);
		}

		/// <summary>
		/// フィールドから CERT_INFO を組み、signer の鍵で sha1RSA 署名した証明書を作る
		/// </summary>
		public unsafe X509Certificate2 sign(KeyContainer signer)
		{
			// szOID_RSA_SHA1RSA
			byte[] sigOid = System.Text.Encoding.ASCII.GetBytes("1.2.840.113549.1.1.5\0");
			byte[] issuerName = issuer.RawData;
			byte[] subjectName = subject.RawData;

			// 拡張は CERT_EXTENSION の配列の後ろに各 OID と値を並べた一つの領域に置く
			UInt64 extSize = (UInt64)(m_Extensions.Count * sizeof(_CERT_EXTENSION));
			foreach (X509Extension ext in m_Extensions)
			{
				extSize += (UInt64)(ext.Oid.Value.Length + 1 + ext.RawData.Length);
			}
			ExtensionOwner extOwner;
			PublicKeyInfoOwner keyOwner;
			CapiImports.InitializeExtensionOwner(&extOwner, extSize);
			CapiImports.InitializePublicKeyInfoOwner(&keyOwner, (UInt64)publicKeyInfoBlob.Length);
			try
			{
				_CERT_EXTENSION* exts = CapiImports.@get(&extOwner);
				// The OID strings and values are packed directly after the Count header structs,
				// in the space the size loop reserved.
				Byte* data = (Byte*)(exts + m_Extensions.Count);
				for (int i = 0; i < m_Extensions.Count; i++)
				{
					byte[] oid = System.Text.Encoding.ASCII.GetBytes(m_Extensions[i].Oid.Value + "\0");
					byte[] value = m_Extensions[i].RawData;
					Marshal.Copy(oid, 0, (IntPtr)data, oid.Length);
					exts[i].pszObjId = (SByte*)data;
					data += oid.Length;
					Marshal.Copy(value, 0, (IntPtr)data, value.Length);
					exts[i].fCritical = m_Extensions[i].Critical ? 1 : 0;
					exts[i].Value.cbData = (UInt32)value.Length;
					exts[i].Value.pbData = data;
					data += value.Length;
				}
				// publicKeyInfoBlob のオフセットをこの領域のアドレスに戻す
				_CERT_PUBLIC_KEY_INFO* keyInfo = CapiImports.GetPublicKeyInfo(&keyOwner);
				Marshal.Copy(publicKeyInfoBlob, 0, (IntPtr)keyInfo, publicKeyInfoBlob.Length);
				CapiImports.RelocatePublicKeyInfo(keyInfo, (Int64)keyInfo);

				// Pinning keeps the managed arrays in place while the native calls read the
				// pointers stored in info.
				fixed (Byte* serial = serialNumber, issuerBytes = issuerName, subjectBytes = subjectName, oidBytes = sigOid)
				{
					_CERT_INFO info = default(_CERT_INFO);
					info.dwVersion = version;
					// CryptoAPI の整数 blob はリトルエンディアン
					info.SerialNumber.cbData = (UInt32)serialNumber.Length;
					info.SerialNumber.pbData = serial;
					info.SignatureAlgorithm.pszObjId = (SByte*)oidBytes;
					info.Issuer.cbData = (UInt32)issuerName.Length;
					info.Issuer.pbData = issuerBytes;
					info.Subject.cbData = (UInt32)subjectName.Length;
					info.Subject.pbData = subjectBytes;
					*((Int64*)&info.NotBefore) = ((DateTime)notBefore).ToFileTime();
					*((Int64*)&info.NotAfter) = ((DateTime)notAfter).ToFileTime();
					// Only the struct is copied; its pointers still refer to keyOwner's block,
					// which must stay alive until signing ends.
					info.SubjectPublicKeyInfo = *keyInfo;
					info.cExtension = (UInt32)m_Extensions.Count;
					info.rgExtension = exts;

					// The exchange key is preferred; Exception_NoKey escapes here if the container
					// holds neither key.
					UInt32 keySpec = signer.getKeyType();
					// On the first call the output buffer is null, so the API only writes the
					// required size into size.
					UInt32 size = 0;
					// 2 is X509_CERT_TO_BE_SIGNED
					if (CapiImports.CryptSignAndEncodeCertificate(signer.hndl, keySpec, CapiImports.X509_ASN_ENCODING, (SByte*)2, &info, &info.SignatureAlgorithm, null, null, &size) == 0)
					{
						throw CapiImports.lastError();
					}
					byte[] encoded = new byte[size];
					fixed (Byte* p = encoded)
					{
						if (CapiImports.CryptSignAndEncodeCertificate(signer.hndl, keySpec, CapiImports.X509_ASN_ENCODING, (SByte*)2, &info, &info.SignatureAlgorithm, null, p, &size) == 0)
						{
							throw CapiImports.lastError();
						}
					}
					// The second call can report fewer bytes than the first, so the array is
					// trimmed to the real encoded length.
					Array.Resize(ref encoded, (Int32)size);
					return new X509Certificate2(encoded);
				}
			}
			finally
			{
				// Freeing is safe here because X509Certificate2 was built from the managed encoded
				// array.
				CapiImports.DestroyExtensionOwner(&extOwner);
				CapiImports.DestroyPublicKeyInfoOwner(&keyOwner);
			}
		}
	}
}
