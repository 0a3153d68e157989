using System;

namespace Talterio.CapiLib
{
	/// <summary>
	/// RSA 鍵長(値はビット数)
	/// </summary>
	public enum RsaKeyBits
	{
		/// <summary>
		/// Values are bit counts. They are shifted into the CryptGenKey flags and compared with the
		/// provider's min and max.
		/// </summary>
		kb512 = 512,
		kb1024 = 1024,
		kb2048 = 2048,
		kb4096 = 4096,
		kb8192 = 8192,
		kb16384 = 16384,
	}
}
