/*
 * Wraps a CryptoAPI provider context for one key container, together with the CspParameters that
 * opened it. Static methods build CspParameters from the provider name, container name and type,
 * and pass them with a flag to CapiImports.acquireContext to create, open or delete the container.
 * The constructor is protected, so instances come from these factories. Dispose releases the
 * context, and the key methods try the exchange key before the signature key.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using C = Talterio.CapiLib;

namespace Talterio.CapiLib
{
	public partial class KeyContainer : IDisposable
	{
		#region field
		/// <summary>
		/// 内部状態
		/// </summary>
		protected UInt64 m_Prov;
		/// <summary>
		/// These are the parameters used to acquire m_Prov, kept so callers can read them back
		/// through param.
		/// </summary>
		protected CspParameters m_Params;
		#endregion

		#region internal-method

		protected KeyContainer(UInt64 prov, CspParameters @params)
		{
			m_Prov = prov;
			m_Params = @params;
		}
		private void releaseContext()
		{
			// A zero handle holds no context, so nothing is released.
			if ( m_Prov != 0 )
			{
				CapiImports.CryptReleaseContext(m_Prov, 0);
			}
		}
		protected virtual void Dispose( bool isAll )
		{
			if ( isAll )
			{
				releaseContext();
			}
		}

		#endregion



#region IDisposable jisso
	
		public void Dispose()
		{
			Dispose( true );
			System.GC.SuppressFinalize(this);
		}
#endregion
		#region mostly static method

		/// <summary>
		/// 環境に依存する+存在判定しにくく開発者が知る術がない知識を内部で保持し
		/// 使用すれば判定できる非常に安全なwrapper
		/// </summary>
		public static CspParameters[] enumContainers(string providerName, bool onlyKeyExit)
		{
			return enumContainers(providerName, 0, onlyKeyExit);
		}
		/// <summary>
		/// システム上に未登録またはキーコンテナが既に存在する場合は失敗する
		/// keyの作成自体は行われない(必要なら呼び出し側で行う)
		/// </summary>
		public static KeyContainer createNewContainer(string providerName, string containerName, UInt32 provType)
		{
			CspParameters info = new CspParameters((int)provType, providerName, containerName);
			
			// Flag 8u is what separates creation from openContainer, which passes 0u; per the
			// summary, this call fails when the container already exists.
			UInt64 prov = CapiImports.acquireContext(info, 8u);

			return new KeyContainer(prov, info);
		}
		/// <summary>
		/// システム上に未登録の場合は失敗する
		/// </summary>
		public static KeyContainer createNewContainer(string providerName, string containerName)
		{
			// Passes 0 as the provider type, which becomes the ProviderType of the CspParameters.
			return createNewContainer(providerName, containerName, 0);
		}

		/// <summary>
		/// システム上に未登録またはキーコンテナが既に存在しない場合は失敗する
		/// 暗号プロバイダ中のキーコンテナの存在については通常成功後なら実在するが
		/// いずれにしてもkeyの存在は保証できない
		/// keyの作成を行いたい場合は得られた情報で再度呼び出し側で行う必要がある
		/// </summary>
		public static KeyContainer openContainer(string providerName, string containerName, UInt32 provType)
		{
			CspParameters info = new CspParameters((int)provType, providerName, containerName);
			UInt64 prov = CapiImports.acquireContext(info, 0u);

			return new KeyContainer(prov, info);
		}
		/// <summary>
		/// システム上に未登録またはキーコンテナが既に存在しない場合は失敗する
		/// </summary>
		public static KeyContainer openContainer(string providerName, string containerName)
		{
			return openContainer(providerName, containerName, 0);
		}
		

		/// <summary>
		/// システム上に未登録の場合は警告する
		/// キーコンテナが存在しない場合も警告する
		/// 暗号プロバイダ中のキーコンテナの削除が行われるが削除したキーコンテに鍵が存在していた場合は強制的に削除される
		/// </summary>
		public static void deleteContainer(string providerName, string containerName, UInt32 provType)
		{
			CspParameters info = new CspParameters((Int32)provType, providerName, containerName);
			// The returned handle is discarded and no KeyContainer is built, since the call is
			// made only for its effect under flag 16u.
			CapiImports.acquireContext(info, 16u);
		}
		/// <summary>
		/// システム上に未登録の場合は警告する
		/// キーコンテナが存在しない場合も警告する
		/// 暗号プロバイダ中のキーコンテナの削除が行われるが削除したキーコンテに鍵が存在していた場合は強制的に削除される
		/// </summary>
		public static void deleteContainer(string providerName, string containerName)
		{
			deleteContainer(providerName, containerName, 0);
		}
		/// <summary>
		///  MicrosoftのRSA BASE対応のCSPを名前指定し、鍵長のサポート可否を含めた情報を取得する
		/// </summary>
		public static RsaKeyBits[] getSupportKeyBits(string providerName)
		{
			return getSupportKeyBits(providerName, 0);
		}

#endregion
		#region named parameter method

		/// <summary>
		/// 鍵があれば取ってくる
		/// </summary>
		public Key getKey()
		{
			Key result = null;

			try
			{
				result = getKey(C.CapiImports.AT_KEYEXCHANGE);
			}
			catch(Exception_NoKey)
			{
				// Only Exception_NoKey triggers this fallback; if the signature key is also
				// absent, this second call's exception reaches the caller.
				result = getKey(C.CapiImports.AT_SIGNATURE);
			}

			return result;
		}
		/// <summary>
		/// 鍵があるかどうか調べる(署名鍵か交換鍵なのかだけ調べる)
		/// </summary>
		public UInt32 getKeyType()
		{
			// The initial 0 is never returned: either one of the two key types is stored or an
			// exception propagates.
			UInt32 result = 0;

			try
			{
				// This lookup only checks that the key exists; the Key it returns is disposed.
				this.getKey(C.CapiImports.AT_KEYEXCHANGE).Dispose();
				result = C.CapiImports.AT_KEYEXCHANGE;
			}
			catch(Exception_NoKey)
			{
				// Does the same check for the signature key; a missing one throws to the caller
				// instead of returning a type.
				this.getKey(C.CapiImports.AT_SIGNATURE).Dispose();
				result = C.CapiImports.AT_SIGNATURE;
			}

			return result;
		}
		#endregion
		#region property

		/// <summary>
		/// This is the raw context handle; Dispose releases it, so it must not be used afterwards.
		/// </summary>
		public UInt64 hndl {
			get { return m_Prov; }
		}
		public CspParameters param {
			get { return m_Params; }
		}
		#endregion
	}
}
