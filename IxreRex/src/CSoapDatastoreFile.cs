/*
 * Represents one file on a SOAP datastore, holding the FileInfo from the listing in which it was
 * found for its size and modification time. Lookup splits the full path into directory and file
 * name, finds the directory, reads its listing and matches the file name. Get wraps Find and
 * throws when there is no match. The overloads without a host reference pass an empty one.
 */
using System;
using System.Collections.Generic;
using CommonTools;
using VimApi;

namespace IxreRex
{
  public class CSoapDatastoreFile : CSoapDatastoreItem
  {
    FileInfo _info;

    public static CSoapDatastoreFile Find(string hostRef, CSoapDatastore store, string fullName)
    {
      string dirName, fileName;
      // The output order is fileName first, then dirName.
      CSoapDatastore.SplitDatastorePath(fullName, out fileName, out dirName);
      CSoapDatastoreDirectory dir = CSoapDatastoreDirectory.Find(hostRef, store, dirName);
      if (dir == null)
        return null;

      List<CSoapDatastoreDirectory> dirs;
      List<CSoapDatastoreFile> files;
      dir.ReadDirectory(out dirs, out files);
      // An exact, case-sensitive comparison. The first matching file wins.
      foreach (CSoapDatastoreFile file in files)
        if (fileName == file.Path.Name)
          return file;
      return null;
    }

    public static CSoapDatastoreFile Get(string hostRef, CSoapDatastore ds, string fullName)
    {
      CSoapDatastoreFile ret = Find(hostRef, ds, fullName);
      if (ret == null)
        throw new CommonException("Cannot find file \"{0}\" file on store \"{1}\"", fullName, ds.DatastorePlace);
      return ret;
    }

    public static CSoapDatastoreFile Find(CSoapDatastore store, string fullName)
    {
      return Find("", store, fullName);
    }

    public static CSoapDatastoreFile Get(CSoapDatastore ds, string fullName)
    {
      return Get("", ds, fullName);
    }

    /// <summary>
    /// Taken from the listing snapshot and not refreshed from the server.
    /// </summary>
    public override long GetSize()
    {
      return _info.fileSize;
    }

    public DateTime Modified
    {
      get { return _info.modification; }
    }

    public override void Delete()
    {
      _datastore.DeleteFile(this);
    }

    internal CSoapDatastoreFile(CSoapPath path, FileInfo info, CSoapDatastore datastore)
      : base(path, datastore)
    {
      _info = info;
    }
  }
}
