/*
 * Describes one stored content entry: its path inside the package, the relative URI string of its
 * part, its file dates, and the IV its part was encrypted with. getUri turns the string into a
 * package part URI, and ContentInfoCompare orders entries by path.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;

namespace ObnoDex.Pack
{
    public class ContentInfo
    {
        public string path;
        public string uriStr;
        public DateTime createDate;
        public DateTime updateDate;

        public byte[] iv;

        public ContentInfo()
        {
        }
        public ContentInfo(string path)
        {
            this.path = path;
        }
        public ContentInfo(string path, string uri, FileInfo file)
        {
            this.path = path;
            this.uriStr = uri;
            this.createDate = file.CreationTime;
            this.updateDate = file.LastWriteTime;
        }
        public Uri getUri()
        {
            return System.IO.Packaging.PackUriHelper.CreatePartUri(
                new Uri(uriStr, UriKind.Relative));
        }
    }

    public class ContentInfoCompare : IComparer<ContentInfo>
    {
        public int Compare(ContentInfo lhv, ContentInfo rhv)
        {
            return lhv.path.CompareTo(rhv.path);
        }
    }
}
