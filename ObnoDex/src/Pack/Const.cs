/*
 * Fixed part URIs inside a package, the root for content parts, and the file version that
 * PackageResourceReader.loadPackageParam requires.
 */
using System;
using System.IO.Packaging;
using System.Xml.Serialization;
using System.Security.Cryptography;
using System.Resources;

namespace ObnoDex.Pack
{
  class Const
  {
    public Const()
    {
    }
    public static string CONTENT_ROOT = "/content";
    public static Uri PACKAGE_PARAM_URI = new Uri("/package_param.xml", UriKind.Relative);
    public static Uri RESOURCE_IV_URI = new Uri("/etc/resource_iv.bin", UriKind.Relative);
    public static Uri RESOURCE_IV_LIST_IV_URI = new Uri("/etc/root_iv.bin", UriKind.Relative);
    public static Uri CONTENT_INFO_URI = new Uri("/etc/content_info.bin", UriKind.Relative);
    public static Uri DIR_INFO_URI = new Uri("/etc/directory.bin", UriKind.Relative);
    public static Uri WRAPPED_KEY_VALUE_URI = new Uri("/enveloped_keys.bin", UriKind.Relative);
    /// <summary>
    /// A package whose parameters carry any other version is refused when it is opened.
    /// </summary>
    public static int FILE_VERSION = 2;
  }
}
