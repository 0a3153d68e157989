using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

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
