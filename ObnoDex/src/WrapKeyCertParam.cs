/*
 * Protects the symmetric key with a certificate's RSA key. wrapKey encrypts the key bytes with the
 * public key and keeps the result, and unwrapKey decrypts them with the private key. If the given
 * certificate has no private key, the personal stores of the current user and the machine are
 * searched for one with the same thumbprint that has a private key. A failure to restore the key
 * comes out as Exception_FailKeyRestore.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ObnoDex
{
  /// <summary>
  /// 目的別鍵Xmlのインスタンスにcertが設定されていると
  /// cert を使用して鍵を暗号化して保護する
  /// </summary>
  public class WrapKeyCertParam : WrapKeyParam
  {
    private X509Certificate2 m_Cert;

    public WrapKeyCertParam(X509Certificate2 cert)
    {
      m_Cert = cert;
    }

    public WrapKeyCertParam(byte[] wrappedKeyValue, X509Certificate2 cert) : base(wrappedKeyValue)
    {
      m_Cert = cert;
    }

    public X509Certificate2 cert
    {
      get
      {
        return m_Cert;
      }
    }

    public override void wrapKey(SymmetricAlgorithm key)
    {
      System.Diagnostics.Trace.WriteLine("証明書の公開鍵を使用して鍵を暗号化します。", GetType().Name);
      // A key that is not an RSA provider is refused, and the exception carries the certificate's
      // key algorithm.
      System.Security.Cryptography.RSACryptoServiceProvider rsa = m_Cert.PublicKey.Key as System.Security.Cryptography.RSACryptoServiceProvider;
      if (rsa == null)
      {
        throw new Exception_NotSupporttedAlgorithm(m_Cert.GetKeyAlgorithm());
      }

      // false selects PKCS#1 v1.5 padding, so a 2048-bit RSA key can wrap at most 245 bytes; a
      // 32-byte key fits.
      setWrappedKeyValue(rsa.Encrypt(key.Key, false));
    }

    public override void unwrapKey(SymmetricAlgorithm key)
    {
      try
      {

        System.Diagnostics.Trace.WriteLine("証明書から暗号鍵を復元します。", GetType().Name);

        System.Security.Cryptography.X509Certificates.X509Certificate2 cert = m_Cert;
        // A certificate built from raw bytes, as WrapKeyListItem.getCert does, has no private key,
        // so the stores are searched.
        if (!cert.HasPrivateKey)
        {
          cert = findCertFromStore(cert);
        }

        // A private key that is not an RSA provider can't restore the key.
        System.Security.Cryptography.RSACryptoServiceProvider rsa = cert.PrivateKey as System.Security.Cryptography.RSACryptoServiceProvider;
        if (rsa == null)
        {
          throw new Exception_FailKeyRestore(Exception_FailKeyRestore.Reason.NoKey);
        }
        System.Diagnostics.Trace.WriteLine("RSA私有鍵で暗号鍵を復号します。", GetType().Name);
        key.Key = rsa.Decrypt(wrappedKeyValue, false);
      }
      catch(System.Security.Cryptography.CryptographicException e){
        // Cryptographic failures, such as a private key that doesn't match, are rethrown as
        // Exception_FailKeyRestore.
        throw new Exception_FailKeyRestore(e);
      }
    }

    
    /// <summary>
    /// Tries each StoreLocation in enum order and returns the first match that holds a private key.
    /// If none is found, it throws with reason NoKey.
    /// </summary>
    public static System.Security.Cryptography.X509Certificates.X509Certificate2 findCertFromStore(System.Security.Cryptography.X509Certificates.X509Certificate2 cert)
    {
      foreach (System.Security.Cryptography.X509Certificates.StoreLocation loc in Enum.GetValues(typeof(System.Security.Cryptography.X509Certificates.StoreLocation)))
      {
        System.Security.Cryptography.X509Certificates.X509Certificate2 c = findCertFromStore(cert, loc);
        if (c != null)
        {
          return c;
        }
      }

      
      throw new Exception_FailKeyRestore(Exception_FailKeyRestore.Reason.NoKey);
    }

    /// <summary>
    /// Searches the personal (My) store at one location by thumbprint, opened read-only and without
    /// creating it. Any error, such as a missing store, is swallowed so the caller moves on to the
    /// next location. Returns null when no match with a private key turns up.
    /// </summary>
    private static System.Security.Cryptography.X509Certificates.X509Certificate2 findCertFromStore(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, System.Security.Cryptography.X509Certificates.StoreLocation loc)
    {
      System.Security.Cryptography.X509Certificates.X509Store store = new System.Security.Cryptography.X509Certificates.X509Store(System.Security.Cryptography.X509Certificates.StoreName.My, loc);
      try
      {
        System.Diagnostics.Trace.WriteLine(loc.ToString() + "から証明書(" + cert.Subject + ")を探します。", typeof(WrapKeyCertParam).Name);
        store.Open(System.Security.Cryptography.X509Certificates.OpenFlags.ReadOnly | System.Security.Cryptography.X509Certificates.OpenFlags.OpenExistingOnly);
        System.Security.Cryptography.X509Certificates.X509Certificate2Collection col = store.Certificates.Find(System.Security.Cryptography.X509Certificates.X509FindType.FindByThumbprint, cert.Thumbprint, false);
        System.Diagnostics.Trace.WriteLine(col.Count + "件の証明書が見つかりました。", typeof(WrapKeyCertParam).Name);

        foreach (System.Security.Cryptography.X509Certificates.X509Certificate2 c in col)
        {
          if (c.HasPrivateKey)
          {
            System.Diagnostics.Trace.WriteLine("証明書が見つかりました。", typeof(WrapKeyCertParam).Name);
            return c;
          }
          System.Diagnostics.Trace.WriteLine("証明書(" + c.Subject + ")には私有鍵がありません。", typeof(WrapKeyCertParam).Name);
        }
      }
      catch(Exception)
      {
      }
      finally
      {
        // The store is closed on every path, including a return from inside the loop.
        store.Close();
      }
      return null;
    }
  }
}
