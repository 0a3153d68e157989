/*
 * Describes one way to protect the key, either a CSP key container or a certificate kept as raw
 * bytes, and builds the matching WrapKeyParam for creating a package. Only type decides which
 * fields count, because each set method fills its own fields and leaves the others as they were.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ObnoDex
{
  /// <summary>
  /// 鍵を暗号化して保護する時用に使用するデータ
  /// </summary>
  public class WrapKeyListItem
  {
    /// <summary>
    /// 使用する鍵の種類
    /// </summary>
    public enum Type
    {
      /// <summary>
      /// CspParameters
      /// </summary>
      Csp,
      /// <summary>
      /// X509Certificate2
      /// </summary>
      Cert,
    }
    public Type type;

    /// <summary>
    /// Cspの指定
    /// </summary>
    public String provName;
    public String containerName;
    public Int32 provType;

    /// <summary>
    /// 証明書の指定
    /// </summary>
    public Byte[] certRawData;

    public WrapKeyListItem()
    {
      type = Type.Csp;

      provName = null;
      containerName = null;
      provType = 0;

      certRawData = null;
    }

    public WrapKeyListItem(CspParameters param)
    {
      set(param);
    }

    public WrapKeyListItem(X509Certificate2 cert)
    {
      set(cert);
    }

    /// <summary>
    /// コピーコンストラクタ
    /// </summary>
    public WrapKeyListItem(WrapKeyListItem src)
    {
      type = src.type;
      provName = src.provName;
      containerName = src.containerName;
      provType = src.provType;

      // The byte array is shared with the source, not copied.
      certRawData = src.certRawData;
    }

    public void set(CspParameters param)
    {
      type = Type.Csp;
      provName = param.ProviderName;
      containerName = param.KeyContainerName;
      provType = param.ProviderType;
    }

    public void set(X509Certificate2 cert)
    {
      type = Type.Cert;
      certRawData = cert.GetRawCertData();
    }

    public X509Certificate2 getCert()
    {
      // A certificate rebuilt from these bytes carries no private key.
      return new X509Certificate2(certRawData);
    }

    /// <summary>
    /// The result is built without a wrapped key value, so it is ready for wrapKey, not for
    /// unwrapKey.
    /// </summary>
    public WrapKeyParam getWrapKeyParam()
    {
      return
        (type == Type.Csp) ? (WrapKeyParam)getWrapKeyCspParam() : (WrapKeyParam)getWrapKeyCertParam();
    }

    public WrapKeyCspParam getWrapKeyCspParam()
    {
      return new WrapKeyCspParam(new CspParameters(provType, provName, containerName));
    }

    public WrapKeyCertParam getWrapKeyCertParam()
    {
      return new WrapKeyCertParam(getCert());
    }
  }
}
