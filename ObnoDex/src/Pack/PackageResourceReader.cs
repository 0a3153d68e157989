/*
 * Opens the fixed parts of a package and deserializes them from XML. loadPackageParam must run
 * first: it rejects other file versions and stores the parameters whose compressionOn flag the
 * later keyed loads use. The root IV, read in plain form, decrypts the resource IV list. That list
 * then supplies the IV for each keyed resource, looked up by its URI.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Security.Cryptography;

namespace ObnoDex.Pack
{
  class PackageResourceReader : PackageResourceReaderBase
  {
    private PackageParam m_PackageParam;

    public PackageResourceReader(string filePath):base(filePath)
    {
    }

    public override ContentInfoList loadContentInfoList(SymmetricAlgorithm key,
      ResourceIvList ivList)
    {
      return loadResource<ContentInfoList>(key, Const.CONTENT_INFO_URI, ivList);
    }

    public override DirInfoList loadDirInfoList(SymmetricAlgorithm key,
      ResourceIvList ivList)
    {
      return loadResource<DirInfoList>(key, Const.DIR_INFO_URI, ivList);
    }

    public override EnvelopedKeyList loadEnvelopedKeyList(
      SymmetricAlgorithm key, ResourceIvList ivList)
    {
      // The enveloped key list is read without a key and is decompressed only when compression is
      // on.
      using (Stream wkvStr = getPartStream(Const.WRAPPED_KEY_VALUE_URI, null, m_PackageParam.compressionOn))
      {
        return deserializeXml<EnvelopedKeyList>(wkvStr);
      }
    }

    public override PackageParam loadPackageParam()
    {
      using (Stream str = getPartStream(Const.PACKAGE_PARAM_URI, null, false))
      {
          m_PackageParam = deserializeXml<PackageParam>(str);
          if (m_PackageParam.fileVersion != Const.FILE_VERSION)
          {
            throw new Exception_NotSupporttedPackageVersion(m_PackageParam.fileVersion);
          }
          return m_PackageParam;
      }
    }

    public override ResourceIvList loadResourceIvList(SymmetricAlgorithm key,
      ResourceIv iv)
    {
      // Sets the IV on the caller's key object, so the key keeps this IV after the call;
      // loadResource does the same.
      key.IV = iv.iv;
      using (Stream str = getPartStream(Const.RESOURCE_IV_URI, key, m_PackageParam.compressionOn))
      {
        return deserializeXml<ResourceIvList>(str);
      }
    }



    public override ResourceIv loadResourceIvListIv()
    {
      using (Stream str = getPartStream(Const.RESOURCE_IV_LIST_IV_URI, null, false))
      {
        return deserializeXml<ResourceIv>(str);
      }
    }

    protected T loadResource<T>(SymmetricAlgorithm key, Uri uri, ResourceIvList ivList)
    {
      // The IV is looked up by the string form of the part URI, e.g. "/etc/content_info.bin".
      key.IV = ivList.findIv(uri.ToString());
      using (Stream istr = getPartStream(uri, key, m_PackageParam.compressionOn))
      {
        return deserializeXml<T>(istr);
      }
    }

  }
}
