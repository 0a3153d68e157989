/*
 * Holds the relative paths and creation and last-write times of archive folders, which
 * PackageExpander uses to recreate folders and restore their times; add keeps the order of adding.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ObnoDex.Pack
{
  public class DirInfo
  {
    public string path;
    public DateTime createDate;
    public DateTime updateDate;

    public DirInfo()
    {
    }

    public DirInfo(string path, DirectoryInfo dir)
    {
      this.path = path;
      this.createDate = dir.CreationTime;
      this.updateDate = dir.LastWriteTime;
    }
  }
  public class DirInfoList
  {
    public List<DirInfo> dirInfos;

    public DirInfoList()
    {
      dirInfos = new List<DirInfo>();
    }

    public void add(DirectoryInfo dir, string path)
    {
      add(new DirInfo(path, dir));
    }

    public void add(DirInfo dir)
    {
      dirInfos.Add(dir);
    }
  }
}
