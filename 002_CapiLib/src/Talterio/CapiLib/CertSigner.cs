using System;
using System.Collections.Generic;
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
				UInt32 result = C.CapiImports.CERT_V3;

				return result;
			}
		}
		#endregion

		public void add(X509Extension extension)
		{
			// Duplicates are not checked; each call adds the extension again.
			m_Extensions.Add(extension);
		}
	}
}
