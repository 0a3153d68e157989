/*
 * Protects the symmetric key with an RSA key held in a CSP key container. wrapKey encrypts with
 * the container's key and records its public key XML. unwrapKey decrypts with the named container
 * and falls back to a container found by that public key XML.
 */
using System;
using System.Security.Cryptography;

namespace ObnoDex
{
  /// <summary>
  /// Cspのキーコンテナを使用して鍵を暗号化して保護する
  /// PackageWriterによって鍵を暗号化したらpublicKeyXmlには公開鍵Xmlが帰ってくる
  /// </summary>
  public class WrapKeyCspParam : WrapKeyParam
  {
    CspParameters m_CspParam;
    String m_PublicKeyXml;

    /// <summary>
    /// パッケージを作るとき
    /// </summary>
    public WrapKeyCspParam(CspParameters param)
    {
      m_CspParam = param;
    }

    /// <summary>
    /// パッケージを開く前に公開鍵を探すとき
    /// </summary>
    public WrapKeyCspParam(byte[] wrappedKeyValue, CspParameters cspParam, string publicKeyXml) : base(wrappedKeyValue)
    {
      m_CspParam = cspParam;
      m_PublicKeyXml = publicKeyXml;
    }

    public CspParameters cspParam{ get { return m_CspParam; } }
    public String publicKeyXml { get { return m_PublicKeyXml; } }

    public override void wrapKey(SymmetricAlgorithm key)
    {
      System.Diagnostics.Trace.WriteLine("キーコンテナを使用して鍵を暗号化します。", GetType().Name);
      CspUtil.checkKeyContainer(cspParam);

      using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(cspParam))
      {
        setWrappedKeyValue(rsa.Encrypt(key.Key, false));

        // false leaves out the private parameters, so only the public key is kept for the later
        // lookup.
        m_PublicKeyXml = rsa.ToXmlString(false);
      }
    }

    public override void unwrapKey(SymmetricAlgorithm key)
    {
      System.Diagnostics.Trace.WriteLine("キーコンテナから暗号鍵を復元します。", GetType().Name);
      try
      {
        unwrapKey(key, cspParam);
      }
      catch(Exception_FailKeyRestore)
      {
        // If the named container can't restore the key, another container is looked up by the
        // public key. A failure on this second attempt is not caught here.
        CspParameters cp = CspUtil.findKey(publicKeyXml);
        if (cp != null)
        {
          unwrapKey(key, cp);
          return;
        }
        throw new Exception_FailKeyRestore(Exception_FailKeyRestore.Reason.NoKey);
      }
    }

    /// <summary>
    /// Any CryptographicException, such as a container whose key doesn't match, becomes
    /// Exception_FailKeyRestore, which the one-argument overload catches to try its fallback.
    /// </summary>
    public void unwrapKey(SymmetricAlgorithm key, CspParameters csp)
    {
      try
      {
        using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(csp))
        {
          key.Key = rsa.Decrypt(wrappedKeyValue, false);
        }
      }
      catch (CryptographicException e)
      {
        throw new Exception_FailKeyRestore(e);
      }
    }
  }
}
