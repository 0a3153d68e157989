/*
 * Hands out an output stream, closes it later, and names the file behind it.
 */
using System;
using System.IO;

namespace ObnoDex.AsyncStreamCopy
{
  public interface OStrFactoryIf
  {
    Stream createNewOutputStream();
    void close();
    String getFileName();
  }

}
