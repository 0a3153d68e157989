/*
 * Lists the package formats; only a zip archive is defined.
 */
namespace ObnoDex.Pack
{
  public enum PackageType
  {
    ZipArchive
  }
}
