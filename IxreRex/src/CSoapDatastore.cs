/*
 * Wraps one datastore reached over a SOAP connection. The constructor fetches the datastore's
 * browser reference, name, URL, capacity and free space in one property query, and the rest of the
 * class works from those cached values. Paths take the form "[name] dir/file": SplitDatastorePath
 * and AppendToDatastorePath split and build them, and GetRoot hands out a root directory object
 * bound to this datastore. ReadDirectory lists a directory by running two browser searches.
 * Recursive deletion walks that listing depth first, collects per-item outcomes in
 * COperationResult and raises one combined exception at the end.
 */
using System;
using System.Collections.Generic;
using System.Web.Services.Protocols;
using System.Text;
using System.Xml;
using CommonTools;

namespace IxreRex
{
    public class CSoapDatastore
    {
        /// <summary>
        /// Protected so the API 2.5 subclass can issue its own calls on the same connection.
        /// </summary>
        protected CSoapConnection _connection;
        private CSoapDatacenter _datacenter;
        /// <summary>
        /// Reference built from the caller's string with type "Datastore"; its Value is what Ref
        /// returns.
        /// </summary>
        private VimApi.ManagedObjectReference _datastore;
        /// <summary>
        /// Datastore name wrapped in brackets, e.g. "[ds1]"; full paths on this datastore begin
        /// with it.
        /// </summary>
        private String _datastoreBasePath;
        private String _datastoreName;
        /// <summary>
        /// Identifier parsed from the datastore URL; an empty value marks the datastore as inactive
        /// for CheckDsState.
        /// </summary>
        private String _datastoreGuid;
        private long _datastoreCapacity;
        private long _datastoreFreeSpace;
        private String _datastoreApiVersion;
        /// <summary>
        /// Browser reference read at load time; every search and delete call in this class goes
        /// through it.
        /// </summary>
        private VimApi.ManagedObjectReference _dsBrowser;

        /// <summary>
        /// Separator between path segments after the bracketed datastore name, used by GetRoot and
        /// AppendToDatastorePath.
        /// </summary>
        internal static readonly string Delimiter = "/";

        /// <summary>
        /// Returns this base class only for API 2.0 connections; any other connection gets
        /// CSoapDatastore25, handed back as the base type.
        /// </summary>
        public static CSoapDatastore Create(CSoapConnection connection, string datastoreRef, string datacenterRef)
        {
            return (connection.IsApi20() ? new CSoapDatastore(connection, datastoreRef, datacenterRef) :
                (CSoapDatastore)new CSoapDatastore25(connection, datastoreRef, datacenterRef));
        }

        /// <summary>
        /// Construction calls the server. _datastore must be filled in first because
        /// LoadDatastoreData queries by it, and any failure there propagates out of the
        /// constructor.
        /// </summary>
        public CSoapDatastore(CSoapConnection connection, string datastoreRef, string datacenterRef)
        {
            _connection = connection;

            _datastore = new VimApi.ManagedObjectReference();
            _datastore.type = "Datastore";
            _datastore.Value = datastoreRef;

            _datacenter = new CSoapDatacenter(datacenterRef);
            LoadDatastoreData();
        }

        public string Ref
        { get { return _datastore.Value; } }

        public string BasePath
        { get { return _datastoreBasePath; } }

        public string Guid
        { get { return _datastoreGuid; } }

        /// <summary>
        /// Value captured at construction; later reads do not refresh it.
        /// </summary>
        public long Capacity
        {
            get
            {
                CheckDsState();
                return _datastoreCapacity;
            }
        }

        public long FreeSpace
        {
            get
            {
                CheckDsState();
                return _datastoreFreeSpace;
            }
        }

        /// <summary>
        /// Both operands run CheckDsState, so this throws for an inactive datastore.
        /// </summary>
        public long UsedSpace
        {
            get { return Capacity - FreeSpace; }
        }

        /// <summary>
        /// Truncated toward zero: capacity 200 and free space 50 give used 150, and 150 / 200 * 100
        /// = 75. A zero or negative capacity returns 0 instead of dividing.
        /// </summary>
        public int UsedPercent
        {
            get
            {
                if (Capacity <= 0)
                    return 0;
                return (int)((double)UsedSpace / Capacity * 100.0);
            }
        }

        /// <summary>
        /// Built from the server's API version string captured at load time.
        /// </summary>
        public ApiVersion ApiVersion
        { get { return new ApiVersion(_datastoreApiVersion); } }

        public CSoapDatacenter Datacenter
        { get { return _datacenter; } }

        public CSoapDatastoreDirectory GetRoot()
        {
            return GetRoot("");
        }

        /// <summary>
        /// The root path is the base path, a space and the delimiter, so for a datastore named ds1
        /// it is "[ds1] /".
        /// </summary>
        public CSoapDatastoreDirectory GetRoot(string hostRef)
        {
            CheckDsState();
            return new CSoapDatastoreDirectory(
                CSoapPath.CreateOnDatastore(hostRef, this,
                    _datastoreBasePath + " " + Delimiter), this);
        }

        private void CheckDsState()
        {
            if (String.IsNullOrEmpty(_datastoreGuid))
                throw new CommonException("Inactive datastore \"{0}\".", _datastoreName);
        }

        /// <summary>
        /// Queries only the datastore's "host" property and returns the Value of each mount's host
        /// key. The code assumes the reply holds one object with that single property set; an empty
        /// reply would fail on indexing.
        /// </summary>
        public List<string> GetLinkedHosts()
        {
            VimApi.PropertySpec propertyInc = new VimApi.PropertySpec();
            propertyInc.all = false;
            propertyInc.allSpecified = true;
            propertyInc.type = _datastore.type;
            propertyInc.pathSet = new String[] { "host" };

            VimApi.ObjectSpec objectspec = new VimApi.ObjectSpec();
            objectspec.obj = _datastore;
            objectspec.skip = false;

            VimApi.PropertyFilterSpec filterSpec = new VimApi.PropertyFilterSpec();
            filterSpec.propSet = new VimApi.PropertySpec[] { propertyInc };
            filterSpec.objectSet = new VimApi.ObjectSpec[] { objectspec };

            VimApi.ObjectContent[] objCont = _connection.Service.RetrieveProperties(
                new VimApi.PropertyFilterSpec[] { filterSpec });

            List<string> ret = new List<string>();
            VimApi.DatastoreHostMount[] dsHosts = (VimApi.DatastoreHostMount[])objCont[0].propSet[0].val;
            foreach (VimApi.DatastoreHostMount dsHost in dsHosts)
                ret.Add(dsHost.key.Value);

            return ret;
        }

        // single file; that thing can throw exceptions
        private COperationResult DeleteFileInternal(CSoapDatastoreFile item)
        {
            COperationResult ret = new COperationResult();
            try
            {
                LogFile.AppendToLog(LogLevel.Info, "[Soap] Deleting file \"{0}\"", item.FullName);
                _connection.Service.DeleteFile(_dsBrowser, item.FullName);
                ret.files.Add(item.FullName);
            }
            catch (Exception e)
            {
                // A not-found message at the start of the error text counts as success, so an item
                // that is already gone is not reported as a failure.
                if (e.Message.IndexOf("A file was not found") == 0)
                    ret.files.Add(item.FullName);
                else 
                    ret.failedFiles.Add(new COperationError(item.FullName, e));
            }

            return ret;
        }

        // single empty directory; that thing can throw exceptions
        private COperationResult DeleteEmptyDir(CSoapDatastoreDirectory item)
        {
            COperationResult ret = new COperationResult();
            try
            {
                LogFile.AppendToLog(LogLevel.Info, "[Soap] Deleting directiry \"{0}\"", item.FullName);
                _connection.Service.DeleteFile(_dsBrowser, item.FullName);
                ret.directories.Add(item.FullName);
            }
            catch (Exception e)
            {
                // Same rule as for files: a directory that is already missing counts as deleted.
                if (e.Message.IndexOf("A file was not found") == 0)
                    ret.directories.Add(item.FullName);
                else 
                    ret.failedDirs.Add(new COperationError(item.FullName, e));
            }
            return ret;
        }

        // check operation results; throw if unsuccessful
        private void CheckDeleteResult(COperationResult result)
        {
            if (!result.isOk())
            {
                StringBuilder message = new StringBuilder();
                message.AppendFormat("Datastore '{0}' at '{1}' delete errors:\n\n",
                     _datastoreBasePath, _datacenter.Reference);
                // Newlines inside server messages become spaces so each failed item stays on one
                // line of the combined message.
                foreach (var failedDir in result.failedDirs) 
                    message.AppendFormat("Dir: '{0}'. Message: '{1}'.\n",
                        failedDir.Path, failedDir.Error.Message.Replace('\n',' '));
                foreach (var failedFile in result.failedFiles) 
                    message.AppendFormat("File: '{0}'. Message: '{1}'.\n",
                        failedFile.Path, failedFile.Error.Message.Replace('\n',' '));
                throw new CommonException(message.ToString());
            }
        }

        /// <summary>
        /// Throws CommonException describing the failure if the delete did not succeed.
        /// </summary>
        public void DeleteFile(CSoapDatastoreFile item)
        {
            COperationResult result = DeleteFileInternal(item);
            CheckDeleteResult(result);
        }

        /// <summary>
        /// Deletes the whole tree below dir and then dir itself. All failures across the tree are
        /// gathered and thrown together once the walk ends.
        /// </summary>
        public void DeleteDir(CSoapDatastoreDirectory dir)
        {
            COperationResult result = DeleteDirInternal(dir);
            CheckDeleteResult(result);
        }

        /// <summary>
        /// Order matters: files and subdirectories are removed before the directory, since
        /// DeleteEmptyDir issues a single delete on it. The helpers record item failures and the
        /// walk continues. Only an exception outside them, such as one from ReadDirectory, lands in
        /// the catch and marks this directory as failed, while results gathered so far are kept.
        /// </summary>
        private COperationResult DeleteDirInternal(CSoapDatastoreDirectory dir)
        {
            COperationResult ret = new COperationResult();
            try
            {
                List<CSoapDatastoreDirectory> subdirs;
                List<CSoapDatastoreFile> files;
                dir.ReadDirectory(out subdirs, out files);
                ret += DeleteFiles(files);
                ret += DeleteDirectories(subdirs);
                ret += DeleteEmptyDir(dir);
            }
            catch (Exception e)
            {
                ret.failedDirs.Add(new COperationError(dir.FullName, e));
            }
            return ret;
        }

        /// <summary>
        /// Collects each file's outcome; one failure does not stop the rest.
        /// </summary>
        private COperationResult DeleteFiles(List<CSoapDatastoreFile> files)
        {
            COperationResult ret = new COperationResult();
            foreach (CSoapDatastoreFile file in files)
                ret += DeleteFileInternal(file);
            return ret;
        }

        /// <summary>
        /// Recurses into each subdirectory through DeleteDirInternal, so nesting depth follows the
        /// tree.
        /// </summary>
        private COperationResult DeleteDirectories(List<CSoapDatastoreDirectory> dirs)
        {
            COperationResult ret = new COperationResult();
            foreach (CSoapDatastoreDirectory subdir in dirs)
                ret += DeleteDirInternal(subdir);
            return ret;
        }


        
        /// <summary>
        /// Runs a browser search on path and waits for it, asking for the size and modification
        /// time of each entry. Returns null when the server reports a FileNotFoundFault; other SOAP
        /// faults and any other exception propagate.
        /// </summary>
        internal VimApi.TaskInfo Find(string path)
        {
            // HostDatastoreBrowserSearchSpec defines the search criteria. 
            VimApi.HostDatastoreBrowserSearchSpec searchSpec 
                = new VimApi.HostDatastoreBrowserSearchSpec();
            LogFile.AppendToLog(LogLevel.Debug, "Find item: {0}", path);
            // Must specify the file details to get back in the result.
            searchSpec.details = new VimApi.FileQueryFlags();
            searchSpec.details.fileType = false;
            searchSpec.details.fileSize = true;
            searchSpec.details.modification = true;

            // The query list holds a single empty FileQuery.
            searchSpec.query = new VimApi.FileQuery[1];
            searchSpec.query[0] = new VimApi.FileQuery();

            try
            {
                CSoapTask task = _connection.Service.CreateDatastoreSearchTask(_dsBrowser, path, searchSpec);

                return task.WaitForTaskComplete();
            }
            catch (SoapException e)
            {
                // The fault type is taken from the root element name of the SOAP detail XML.
                XmlDocument doc = new XmlDocument() { InnerXml = e.Detail.InnerXml };
                if (doc.DocumentElement.Name != "FileNotFoundFault")
                    throw;
            }
            return null;
        }

        /// <summary>
        /// Lists the paths of folder entries under path. Unlike Find, it does not catch a not-found
        /// fault. It returns an empty list when the result carries no files.
        /// </summary>
        private List<string> FindDirs(string path)
        {
            List<string> ret = new List<String>();
            VimApi.HostDatastoreBrowserSearchSpec searchSpec = new VimApi.HostDatastoreBrowserSearchSpec();
            // Must specify the file details to get back in the result.
            searchSpec.details = new VimApi.FileQueryFlags();
            searchSpec.details.fileType = true;
            searchSpec.details.fileSize = false;
            searchSpec.details.modification = false;

            CSoapTask task = _connection.Service.CreateDatastoreSearchTask(_dsBrowser, path, searchSpec);
            VimApi.TaskInfo taskInfo = task.WaitForTaskComplete();

            VimApi.HostDatastoreBrowserSearchResults results = taskInfo.result as VimApi.HostDatastoreBrowserSearchResults;
            if (results != null && results.file != null)
                foreach (VimApi.FileInfo info in results.file)
                    if (info is VimApi.FolderFileInfo)
                        ret.Add(info.path);
            return ret;
        }

        /// <summary>
        /// Both lists are set to empty first, so callers get empty lists rather than null when the
        /// directory does not exist or the search returns nothing. Find runs before FindDirs, so a
        /// missing directory returns early before the second search, which would not catch the
        /// not-found fault.
        /// </summary>
        internal void ReadDirectory(CSoapDatastoreDirectory dir,
            out List<CSoapDatastoreDirectory> subdirs, out List<CSoapDatastoreFile> files)
        {
            subdirs = new List<CSoapDatastoreDirectory>();
            files = new List<CSoapDatastoreFile>();
            VimApi.TaskInfo taskInfo = Find(dir.FullName);
            if (taskInfo == null)
                return;
            List<string> dirsOnly = FindDirs(dir.FullName);

            VimApi.HostDatastoreBrowserSearchResults results = taskInfo.result as VimApi.HostDatastoreBrowserSearchResults;
            if (results == null || results.file == null)
                return;
            // Entry paths from the search are relative, so each is combined with the directory's
            // path.
            foreach (string folder in dirsOnly)
                subdirs.Add(new CSoapDatastoreDirectory(dir.Path.Combine(folder), this));

            List<string> strPassedFiles = new List<string>();
            // Entries already reported as folders are skipped, and strPassedFiles drops repeated
            // paths so each file appears once.
            foreach (VimApi.FileInfo info in results.file)
                if (!dirsOnly.Contains(info.path) && !strPassedFiles.Contains(info.path))
                {
                    files.Add(new CSoapDatastoreFile(dir.Path.Combine(info.path), info, this));
                    strPassedFiles.Add(info.path);
                }
        }

        /// <summary>
        /// The propSet entries are read by index in pathSet order: browser, name, url, capacity,
        /// free space. The code relies on the reply holding them in that order.
        /// </summary>
        private void LoadDatastoreData()
        {
            VimApi.PropertySpec[] propertyInc = new VimApi.PropertySpec[1];
            propertyInc[0] = new VimApi.PropertySpec();
            propertyInc[0].all = false;
            propertyInc[0].allSpecified = true;
            propertyInc[0].type = "Datastore";
            propertyInc[0].pathSet = new String[]{
                "browser","info.name","info.url","summary.capacity","summary.freeSpace" };

            VimApi.ObjectSpec[] objectspec = new VimApi.ObjectSpec[1];
            objectspec[0] = new VimApi.ObjectSpec();
            objectspec[0].obj = _datastore;
            objectspec[0].skip = false;
            objectspec[0].skipSpecified = true;

            VimApi.PropertyFilterSpec[] filterSpec = new VimApi.PropertyFilterSpec[1];
            filterSpec[0] = new VimApi.PropertyFilterSpec();
            filterSpec[0].propSet = propertyInc;
            filterSpec[0].objectSet = objectspec;

            VimApi.ObjectContent[] objectContent = _connection.Service.RetrieveProperties(filterSpec);

            _dsBrowser = objectContent[0].propSet[0].val as VimApi.ManagedObjectReference;
            if (_dsBrowser == null)
                throw new CommonException("Cannot get HostDatastoreBrowser for " + DatastorePlace);

            _datastoreName = (string)objectContent[0].propSet[1].val;
            // For a name ds1 the base path becomes "[ds1]".
            _datastoreBasePath = "[" + (string)objectContent[0].propSet[1].val + "]";
            string url = (string)objectContent[0].propSet[2].val;
            // For "netfs:a/" the split gives netfs and a/, so the guid is a.
            if (url.IndexOf("netfs:") == 0)
            {
                string[] urlParts = url.Split(':');
                _datastoreGuid = urlParts[1].TrimEnd('/');
            }
            else if (url.IndexOf("sanfs:") == 0)
            {
                // For "sanfs:a:b/" the split gives sanfs, a and b/, so the guid is b, the third
                // part. Any other URL yields the text after its last '/'.
                string[] urlParts = url.Split(':');
                _datastoreGuid = urlParts[2].TrimEnd('/');
            }
            else
                _datastoreGuid = url.Substring(url.LastIndexOf('/') + 1);
            
            _datastoreCapacity = (long)objectContent[0].propSet[3].val;
            _datastoreFreeSpace = (long)objectContent[0].propSet[4].val;
            // extracting values
            _datastoreApiVersion = _connection.Service.Content.about.apiVersion;
        }

        public string DatastorePlace
        {
            get { 
                return String.Format("'{0}' datastore on '{1}' host)", 
                    _datastore.Value, _connection.Host); 
            } 
        }

        /// <summary>
        /// Splits at the last ']' or '/'. "[ds1] vm/a.vmx" gives name "a.vmx" and path "[ds1] vm/".
        /// "[ds1] a.vmx" gives path "[ds1]/", because a '/' is appended when the path does not end
        /// in one. With neither character present, the name is the whole trimmed string and the
        /// path stays empty.
        /// </summary>
        public static void SplitDatastorePath(string dspath, out string name, out string path)
        {
            int delimiterIdx = 1 + dspath.LastIndexOfAny(new char[] { ']', '/' });
            name = dspath.Substring(delimiterIdx).Trim();
            path = dspath.Substring(0, delimiterIdx).Trim();
            if (path.Length > 0 && path[path.Length - 1] != '/')
                path += '/';
        }

        /// <summary>
        /// When path is exactly the base path, a space separates it from a non-empty name and a
        /// bare delimiter adds nothing more: ("[ds1]", "vm") gives "[ds1] vm" and ("[ds1]", "/")
        /// gives "[ds1] ". Otherwise a '/' is inserted unless path already ends in one or name is
        /// the delimiter: ("[ds1] vm", "a.vmx") gives "[ds1] vm/a.vmx".
        /// </summary>
        internal string AppendToDatastorePath(string path, string name)
        {
            string ret = path;

            if (_datastoreBasePath == path)
            { 
                if (name.Length != 0)
                    ret += ' ';
                if (name != Delimiter)
                    ret += name;
            }
            else
            {
                if (name != Delimiter && ret.Length > 0 && ret[ret.Length - 1] != Delimiter[0])
                    ret += Delimiter;
                ret += name;
            }    
            return ret;
        }

        public CSoapConnection Connection
        {
            get { return _connection; }
        }
    }

    /// <summary>
    /// Pairs a path with the exception raised while deleting it.
    /// </summary>
    public struct COperationError
    {
        private string _path;
        private Exception _error;
        public COperationError(string path, Exception error) { _path = path; _error = error; }
        public string Path { get { return _path; } }
        public Exception Error { get { return _error; } }
    }

    /// <summary>
    /// Outcome of a delete walk: paths that were removed or already absent, and paths that failed
    /// together with their exceptions.
    /// </summary>
    public class COperationResult
    {
        public List<string> directories = new List<string>();
        public List<string> files = new List<string>();
        public List<COperationError> failedDirs = new List<COperationError>();
        public List<COperationError> failedFiles = new List<COperationError>();

        /// <summary>
        /// True only when neither failure list has entries.
        /// </summary>
        public bool isOk()
        {
            return failedDirs.Count == 0 && 0 == failedFiles.Count;
        }

        /// <summary>
        /// The result takes over a's lists and appends b's entries, so a itself grows as well. The
        /// callers here always assign the sum back to the left operand with +=, so that operand
        /// ends up holding the same lists.
        /// </summary>
        public static COperationResult operator +(COperationResult a, COperationResult b)
        {
            COperationResult ret = new COperationResult();
            ret.directories = a.directories;
            ret.directories.AddRange(b.directories);
            ret.files = a.files;
            ret.files.AddRange(b.files);
            ret.failedDirs = a.failedDirs;
            ret.failedDirs.AddRange(b.failedDirs);
            ret.failedFiles = a.failedFiles;
            ret.failedFiles.AddRange(b.failedFiles);
            return ret;
        }
    }
}
