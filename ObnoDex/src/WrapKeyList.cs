/*
 * A list of key-protection items. add takes single items or a whole list, ignores null, and keeps
 * duplicates.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace ObnoDex
{
  public class WrapKeyList
  {
    public List<WrapKeyListItem> items = new List<WrapKeyListItem>();

    public WrapKeyList()
    {
      // データメンバの初期化用
    }

    /// <summary>
    /// Copies each item through WrapKeyListItem's copy constructor, so the items are new objects
    /// but still share their certificate bytes.
    /// </summary>
    public WrapKeyList(WrapKeyList src)
    {
      items.Clear();
      foreach (WrapKeyListItem item in src.items)
      {
        items.Add(new WrapKeyListItem(item));
      }
    }
    public void add(WrapKeyList values)
    {
      if (values == null)
      {
        return;
      }
      foreach (WrapKeyListItem i in values.items)
      {
        add(i);
      }
    }

    public void add(WrapKeyListItem value)
    {
      items.Add(value);
    }

    public void remove(WrapKeyListItem value)
    {
      items.Remove(value);
    }
  }
}
