/*
 * Presents ProtectionKeyAlgStr as a ProtectionKeyAlgorithm value; a stored name that matches no
 * member makes Enum.Parse throw.
 */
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
        return (ProtectionKeyAlgorithm)Enum.Parse(typeof(ProtectionKeyAlgorithm), this.ProtectionKeyAlgStr);
      }
      set
      {
        this.ProtectionKeyAlgStr = value.ToString();
      }
    }
  }
}
