/*
 * Parameters stored for a version-1 package: version 1, the package type, the compression flag (on
 * unless the flag constructor turns it off) and the content IV.
 */
using System;
using System.Resources;
using System.Security.Cryptography;
using ObnoDex.Pack;

namespace ObnoDex.V1
{
  public class PackageParam
  {
    static int FILE_VERSION = 1;

    public int fileVersion = FILE_VERSION;
    public PackageType packageType;
    public bool compressionOn = true;
    public Byte[] contentIv;

    public PackageParam()
    {
      compressionOn = true;
    }

    public PackageParam(bool compressionOn)
    {
      this.compressionOn = compressionOn;
    }
  }
}
