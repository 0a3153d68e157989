using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ObnoDex
{
  /// <summary>
  /// The names must match ProtectionKeyAlgStr exactly, because Enum.Parse is case-sensitive here.
  /// </summary>
  public enum ProtectionKeyAlgorithm
  {
    AesCryptoServiceProvider,
    RijndaelManaged,
    AesManaged,
  }
}

namespace ObnoDex.Properties
{
  public sealed partial class Settings
  {
    public Settings()
    {
    }

    public ProtectionKeyAlgorithm ProtectionKeyAlg
    {
      get
      {
        // A setting that is not an enum name throws when it is read.
        ProtectionKeyAlgorithm pkAlg = (ProtectionKeyAlgorithm)Enum.Parse(typeof(ProtectionKeyAlgorithm), this.ProtectionKeyAlgStr);
        return pkAlg;
      }
      set
      {
        this.ProtectionKeyAlgStr = value.ToString();
      }
    }
  }
}
