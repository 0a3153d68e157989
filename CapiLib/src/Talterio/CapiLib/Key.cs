/*
 * Owns one CryptoAPI key handle, stored as UInt64, and destroys it with CryptDestroyKey when
 * disposed.
 */
using System;

using C = Talterio.CapiLib;

namespace Talterio.CapiLib
{
	public class Key : IDisposable
	{
		/// <summary>
		/// 内部状態
		/// </summary>
		protected UInt64 m_Key;

		public Key(UInt64 key)
		{
			m_Key = key;
		}

		private void destroyKey()
		{
			CapiImports.CryptDestroyKey(m_Key);
		}

#region IDisposable jisso

		/// <summary>
		/// The key is destroyed only on the explicit Dispose path; isAll false does nothing.
		/// </summary>
		protected virtual void Dispose( bool isAll )
		{
			if ( isAll )
			{
				destroyKey();
			}
		}
		public void Dispose()
		{
			Dispose( true );
			System.GC.SuppressFinalize(this);
		}
#endregion
		#region propaty
		public UInt64 hndl {
			get { return m_Key; }
		}
		#endregion
	}
}
