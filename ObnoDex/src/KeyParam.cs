/*
 * Holds key parameters for the package writer. DeriveKeyParam turns a password and a salt into a
 * symmetric key. WrapKeyParam subclasses encrypt the symmetric key and keep the encrypted bytes. A
 * DeriveKeyParam built for creating a package makes its salt on the first derivation, and that
 * salt must be stored so the package can be reopened with the same password.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace ObnoDex
{
  /// <summary>
  /// PackageWriterに渡されるパスワード/証明書/Cspコンテナのパラメータを格納するクラスのパブリックインタフェース
  /// 各具象クラスで目的に応じた鍵の設定/復元ができる。
  /// </summary>
  public class KeyParam
  {
    public KeyParam()
    {
    }
  }

  /// <summary>
  /// パスワードから暗号鍵を派生する
  /// </summary>
  public class DeriveKeyParam : KeyParam
  {
    /// <summary>
    /// derive時に使用したsaltを保持しておく領域
    /// nullであればderive時に作られて保持する
    /// </summary>
    private byte[] m_Salt;
    public byte[] salt { get { return m_Salt; } }

    private uint m_DeriveSaltBytes;
    public uint PasswordDeriveSaltBytes { get { return m_DeriveSaltBytes; } }

    private RNGCryptoServiceProvider m_Rnd;
    
    /// <summary>
    /// パッケージを開くとき。
    /// </summary>
    public DeriveKeyParam(Byte[] salt)
    {
      m_Salt = salt;
      constructUseProperties();
    }

    /// <summary>
    /// パッケージを作るとき
    /// </summary>
    public DeriveKeyParam()
    {
      constructUseProperties();
    }

    /// <summary>
    /// Reads the salt length and picks the random generator: the default one when RNDCryptProvider
    /// is null or empty, otherwise one bound to the named provider.
    /// </summary>
    void constructUseProperties()
    {
      Properties.Settings s = Properties.Settings.Default;
      m_DeriveSaltBytes = s.PasswordDeriveSaltBytes;
      // 乱数生成器でsalt生成するやつをメンバから作る
      if (String.IsNullOrEmpty(s.RNDCryptProvider))
      {
        m_Rnd = new RNGCryptoServiceProvider();
      }
      else
      {
        CspParameters csp = CspUtil.getCspParamFromName(s.RNDCryptProvider);
        m_Rnd = new RNGCryptoServiceProvider(csp);
      }
    }

    /// <summary>
    /// keyにパスワードから派生させた暗号鍵を設定し、saltがnullであればsalt生成
    /// </summary>
    public void deriveKey(SymmetricAlgorithm key, String pass)
    {
      System.Diagnostics.Trace.WriteLine("パスワードから鍵を派生させます。", GetType().Name);
      // The salt is made once and kept, so repeat calls on one instance derive from the same salt.
      if (m_Salt == null)
      {
        m_Salt = new byte[m_DeriveSaltBytes];
        m_Rnd.GetBytes(m_Salt);
      }

      Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(pass, m_Salt);
      // Doubles the PBKDF2 iteration count, so the usual default of 1000 becomes 2000. Opening a
      // package must derive with the same count.
      deriveBytes.IterationCount *= 2;
      // KeySize is in bits, so a 256-bit key takes 32 derived bytes. The key size must be set
      // before this call.
      key.Key = deriveBytes.GetBytes(key.KeySize / 8);
    }
    
  }

  public abstract class WrapKeyParam : KeyParam
  {
    /// <summary>
    /// wrapKeyで暗号化した鍵の値を保持する領域
    /// 設定はwrapKeyのメソッドの内部で行う
    /// </summary>
    private byte[] m_WrappedKeyValue;
    /// <summary>
    /// 鍵を暗号化してその値を内部に保持するメソッド
    /// </summary>
    public abstract void wrapKey(SymmetricAlgorithm key);

    public abstract void unwrapKey(SymmetricAlgorithm key);

    public WrapKeyParam()
    {
      m_WrappedKeyValue = null;
    }

    public WrapKeyParam(Byte[] value)
    {
      m_WrappedKeyValue = value;
    }

    public byte[] wrappedKeyValue { get { return m_WrappedKeyValue; } }
    protected void setWrappedKeyValue(byte[] value)
    {
      m_WrappedKeyValue = value;
    }

  }
}
