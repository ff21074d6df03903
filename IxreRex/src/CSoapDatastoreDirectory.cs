/*
 * Wraps a directory on a datastore. Lookups turn a datastore search task into a directory object,
 * while listing, size, deletion and subdirectory creation are passed to the owning datastore. Get
 * is Find that throws a CommonException instead of returning null, and the size is summed by
 * walking the tree through repeated listings.
 */
using System.Collections.Generic;
using VimApi;
using CommonTools;

namespace IxreRex
{
    public class CSoapDatastoreDirectory : CSoapDatastoreItem
    {
        internal CSoapDatastoreDirectory(CSoapPath path, CSoapDatastore datastore)
            :base(path, datastore)
        {
        }

        public static CSoapDatastoreDirectory Find(string hostRef, CSoapDatastore datastore, string fullName)
        {
            // Only a task that finished in the success state with browser search results counts as
            // found; any other outcome, including a null task, yields null.
            var task = datastore.Find(fullName);
            if (task != null && task.state == TaskInfoState.success && (task.result is HostDatastoreBrowserSearchResults))
            {
                var searchRes = (HostDatastoreBrowserSearchResults)task.result;
                // The path is built from the folder path the search reported, not from fullName.
                return new CSoapDatastoreDirectory(
                    CSoapPath.CreateOnDatastore(hostRef, datastore, searchRes.folderPath), datastore);
            }
            else
                return null;
        }

        public static CSoapDatastoreDirectory Get(string hostRef, CSoapDatastore ds, string fullName)
        {
            CSoapDatastoreDirectory dir = Find(hostRef, ds, fullName);
            if (dir == null)
            {
                throw new CommonException("Cannot find directory \"{0}\" on store \"{1}\"", fullName, ds.DatastorePlace);
            }
            return dir;
        }

        /// <summary>
        /// These overloads pass an empty host reference.
        /// </summary>
        public static CSoapDatastoreDirectory Find(CSoapDatastore ds, string fullName) => Find("", ds, fullName);

        public static CSoapDatastoreDirectory Get(CSoapDatastore ds, string fullName) => Get("", ds, fullName);

        public void ReadDirectory(out List<CSoapDatastoreDirectory> subdirs, out List<CSoapDatastoreFile> files)
        {
            _datastore.ReadDirectory(this, out subdirs, out files);
        }

        public override long GetSize()
        {
            return GetSubFolderSize(this);
        }

        /// <summary>
        /// Recurses depth first, listing each directory once through the datastore; a tree with no
        /// files sums to 0.
        /// </summary>
        long GetSubFolderSize(CSoapDatastoreDirectory dir)
        {
            List<CSoapDatastoreDirectory> subdirs;
            List<CSoapDatastoreFile> files;
            dir.ReadDirectory(out subdirs, out files);
            long sumsize = 0;
            foreach (var file in files)
            {
                sumsize += file.GetSize();
            }
            foreach (var subdir in subdirs)
            {
                sumsize += GetSubFolderSize(subdir);
            }
            return sumsize;
        }

        public override void Delete()
        {
            _datastore.DeleteDir(this);
        }

        public CSoapDatastoreDirectory CreateDirectory(string name)
        {
            // The cast needs the datastore to be a CSoapDatastore25 instance.
            return (_datastore as CSoapDatastore25).CreateDirectory(this, name);
        }
    }
}
