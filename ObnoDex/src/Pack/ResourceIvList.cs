/*
 * Maps each package part path to the initialization vector used to encrypt it, with a list that
 * sorts itself lazily and finds entries by binary search. Entries are added in any order through
 * add. The first find after an add sorts the list, and later lookups reuse that order until the
 * next add. Both methods lock the list object.
 */
using System;
using System.Collections.Generic;
using System.IO.Packaging;

namespace ObnoDex.Pack
{
    /// <summary>
    /// One part path, kept as a relative string, paired with its IV bytes. The IV is null when the
    /// one-argument constructor is used, as for search keys.
    /// </summary>
    public class ResourceIv
    {
        public string uri;
        public byte[] iv;

        public ResourceIv()
        {
        }

        public ResourceIv(string uri, byte[] iv)
        {
            this.uri = uri;
            this.iv = iv;
        }

        public ResourceIv(string uri)
        {
            this.uri = uri;
        }

        /// <summary>
        /// Turns the stored relative string into a package part URI through PackUriHelper, which
        /// requires a valid part name.
        /// </summary>
        public Uri getUri()
        {
            return PackUriHelper.CreatePartUri(new Uri(uri, UriKind.Relative));
        }
    }

    /// <summary>
    /// Orders entries by uri using string.CompareTo. Sort and BinarySearch in ResourceIvList both
    /// use this comparer, so their orders always agree.
    /// </summary>
    public class ResourceIvCompare : IComparer<ResourceIv>
    {
        public int Compare(ResourceIv lhv, ResourceIv rhv)
        {
            return lhv.uri.CompareTo(rhv.uri);
        }

    }
    public class ResourceIvList
    {
        public List<ResourceIv> values;

        /// <summary>
        /// Cleared by every add and set by find after sorting. It lets a series of lookups with no
        /// adds in between skip re-sorting.
        /// </summary>
        private bool m_IsSorted;
        public ResourceIvList()
        {
            values = new List<ResourceIv>();
        }

        public ResourceIv add(string uri, byte[] iv)
        {
            lock (this)
            {
                m_IsSorted = false;
                ResourceIv ri = new ResourceIv(uri, iv);
                values.Add(ri);
                return ri;
            }
        }
        /// <summary>
        /// For example, after add("/b") and then add("/a"), the first find sorts the list to "/a",
        /// "/b" and then searches it. A path that is missing throws Exception_BadContentPath rather
        /// than returning null. With duplicate paths, any one of the matches may be returned.
        /// </summary>
        public ResourceIv find(string uri)
        {
            lock (this)
            {
                if (!m_IsSorted)
                {
                    values.Sort(new ResourceIvCompare());
                    m_IsSorted = true;
                }
                int pos = values.BinarySearch(new ResourceIv(uri), new ResourceIvCompare());
                if (pos < 0)
                {
                    throw new Exception_BadContentPath(uri);
                }
                return values[pos];
            }

        }

        /// <summary>
        /// Returns the IV of the found entry. It throws for an unknown path, and the result may be
        /// null if the entry was stored without an IV.
        /// </summary>
        public byte[] findIv(string uri)
        {
            ResourceIv ri = find(uri);
            return ri.iv;
        }
    }
}
