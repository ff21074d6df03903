namespace Cyleno.ESX.IO
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using ElviVia;

    /// <summary>
    /// Class which represents a remote ESX directory.
    /// </summary>
    public class ESXDirectoryInfo : ESXFileSystemInfo
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ESXDirectoryInfo"/> class.
        /// </summary>
        /// <param name="parConnection">SSH Connection.</param>
        /// <param name="parPerlSoapProtocol">Base SoapProtocol.</param>
        /// <param name="parXmlItem">XML node representing this info.</param>
        internal ESXDirectoryInfo(CSshConnection parConnection, PerlSoapProtocol parPerlSoapProtocol, XmlElement parXmlItem)
            : base(parConnection, parPerlSoapProtocol, parXmlItem)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ESXDirectoryInfo"/> class.
        /// </summary>
        /// <param name="parConnection">SSH Connection.</param>
        /// <param name="parPerlSoapProtocol">Base SoapProtocol.</param>
        /// <param name="parXmlItem">XML node representing this info.</param>
        /// <param name="parParentXmlItem"> Parent XML node representing this info.</param>
        internal ESXDirectoryInfo(CSshConnection parConnection, PerlSoapProtocol parPerlSoapProtocol, XmlElement parXmlItem, XmlElement parParentXmlItem)
            : base(parConnection, parPerlSoapProtocol, parXmlItem)
        {
            this.ParentXmlItem = parParentXmlItem;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this directory is root.
        /// </summary>
        public bool IsRootDirectory
        {
            get { return this.IsRoot; }
        }

        /// <summary>
        /// Gets the current free space in Byte. Calculated, maybe subject to change.
        /// </summary>
        public long FreeSpace
        {
            get
            {
                // A null df result reports 0 free bytes, while no matching mount reports
                // long.MaxValue.
                List<DfInfo> tmpFs = FileManager.GetDfInfos(this.GetParentConnection());
                if (tmpFs == null)
                {
                    return 0;
                }

                int tmpMatchingLength = 0;
                long tmpBestMatch = long.MaxValue;
                int currentMatchLength;
                foreach (DfInfo tmpMountPoint in tmpFs)
                {
                    if (tmpMountPoint.MountPoint != null && tmpMountPoint.MountDevice != null)
                    {
                        currentMatchLength = 0;
                        // The longest prefix match wins, so for a path under "/vmfs/volumes/x" a
                        // mount at "/vmfs/volumes/x" beats one at "/". Plain prefix matching also
                        // lets "/vm" match "/vmfs".
                        if (this.FullName.IndexOf(tmpMountPoint.MountPoint) == 0)
                        {
                            currentMatchLength = tmpMountPoint.MountPoint.Length;
                        }

                        // For devices under /vmfs/volumes the device path itself is also accepted
                        // as a prefix, and its length overrides the mount point match.
                        if (tmpMountPoint.MountDevice.IndexOf("/vmfs/volumes") == 0 && this.FullName.IndexOf(tmpMountPoint.MountDevice) == 0)
                        {
                            currentMatchLength = tmpMountPoint.MountDevice.Length;
                        }

                        if (currentMatchLength > tmpMatchingLength)
                        {
                            // Available is multiplied by 1024, so it is taken to be in 1 KB
                            // blocks; for example 2048 gives 2097152 bytes.
                            tmpBestMatch = tmpMountPoint.Available * 1024;
                            tmpMatchingLength = currentMatchLength;
                        }
                    }
                }

                return tmpBestMatch;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the directory has sub directories.
        /// </summary>
        public bool HasSubDirs
        {
            get
            {
                // Root always reports subdirectories without looking at has_sub_dirs.
                if (this.IsRoot)
                {
                    return true;
                }

                string tmpString = GetAttributeValue(this.XmlItem, "has_sub_dirs");
                if (string.IsNullOrEmpty(tmpString))
                {
                    return false;
                }
                else
                {
                    if (tmpString == "1")
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Gets a list of current directories.
        /// </summary>
        /// <returns>Collection of directories.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "original .NET API")]
        public List<ESXDirectoryInfo> GetDirectories()
        {
            return FileManager.GetDirectories(this.GetParentConnection(), this.BaseSoapProtocol, this.FullName);
        }

        /// <summary>
        /// Gets a list of current directories filtered by search pattern.
        /// </summary>
        /// <param name="parSearchPattern">Search pattern.</param>
        /// <returns>Collection of directories.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "original .NET API")]
        public List<ESXDirectoryInfo> GetDirectories(string parSearchPattern)
        {
            return FileManager.GetDirectories(this.GetParentConnection(), this.BaseSoapProtocol, this.FullName, parSearchPattern);
        }

        /// <summary>
        /// Gets a list of current files.
        /// </summary>
        /// <returns>Collection of files.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "original .NET API")]
        public List<ESXFileInfo> GetFiles()
        {
            return FileManager.GetFiles(this.GetParentConnection(), this.BaseSoapProtocol, this.FullName);
        }

        /// <summary>
        /// Gets a list of current files filtered by search pattern.
        /// </summary>
        /// <param name="parSearchPattern">Search pattern.</param>
        /// <returns>Collection of files.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "original .NET API")]
        public List<ESXFileInfo> GetFiles(string parSearchPattern)
        {
            return FileManager.GetFiles(this.GetParentConnection(), this.BaseSoapProtocol, this.FullName, parSearchPattern);
        }

        /// <summary>
        /// Gets the size of all files.
        /// </summary>
        /// <returns>Long.</returns>
        public long GetSize()
        {
            long length = 0;
            // Each level makes separate remote listings for files and for directories, so the cost
            // grows with tree size, and a directory symlink that loops would recurse without end.
            foreach (ESXFileInfo fi in this.GetFiles())
            {
                length += fi.Size;
            }

            foreach (ESXDirectoryInfo di in this.GetDirectories())
            {
                length += di.GetSize();
            }

            return length;
        }

        /// <summary>
        /// Gets current files size string.
        /// </summary>
        /// <returns>String.</returns>
        public string ToStringFilesSize()
        {
            string sizeString = string.Empty;
            long size = 0;

            foreach (ESXFileInfo fi in this.GetFiles())
            {
                size += fi.Size;
            }

            if (size > 1023)
            {
                // This uses the current culture implicitly, in the same way ToSizeString does
                // explicitly.
                sizeString = string.Format("{0:N}  KB", size / 1024.0);
            }
            else
            {
                sizeString = size.ToString() + " b";
            }

            return sizeString;
        }

        /// <summary>
        /// Gets a list of current files and directories. Do a check if IsFile to get files.
        /// </summary>
        /// <returns>Collection of file system items.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "original .NET API")]
        public List<ESXFileSystemInfo> GetFileSystemItems()
        {
            return FileManager.GetFileSystemItems(this.GetParentConnection(), this.BaseSoapProtocol, this.FullName);
        }

        /// <summary>
        /// Gets a list of current files and directories. Do a check if IsFile to get files. But matching the search pattern.
        /// </summary>
        /// <param name="parSearchPattern">Search pattern.</param>
        /// <returns>Collection of file system items.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "original .NET API")]
        public List<ESXFileSystemInfo> GetFileSystemItems(string parSearchPattern)
        {
            return FileManager.GetFileSystemItems(this.GetParentConnection(), this.BaseSoapProtocol, this.FullName, parSearchPattern);
        }

        /// <summary>
        /// Deletes the subitems.
        /// </summary>
        /// <param name="parNames">Sub Item names.</param>
        public void DeleteSubItems(string[] parNames)
        {
            // The caller's array is changed in place to hold full paths.
            for (int i = 0; i < parNames.Length; i++)
            {
                // No root check is made here, so under root the paths start with "//", unlike
                // CreateSubdirectory.
                parNames[i] = this.FullName + "/" + parNames[i];
            }

            FileManager.Delete(this.BaseSoapProtocol, parNames);
        }

        /// <summary>
        /// Gets parent directory item.
        /// </summary>
        /// <returns>Directory object.</returns>
        public ESXDirectoryInfo GetParent()
        {
            if (this.ParentXmlItem != null)
            {
                ESXDirectoryInfo tmp = new ESXDirectoryInfo(this.GetParentConnection(), this.BaseSoapProtocol, this.ParentXmlItem);
                return tmp;
            }

            return null;
        }

        /// <summary>
        /// Creates a new sub directory item.
        /// </summary>
        /// <param name="parName">Directory name.</param>
        /// <returns>ESXDirectoryInfo.</returns>
        public ESXDirectoryInfo CreateSubdirectory(string parName)
        {
            // Root is handled separately to avoid building a path with a doubled slash such as
            // "//name".
            if (!this.IsRoot)
            {
                return FileManager.CreateDirectory(this.GetParentConnection(), this.BaseSoapProtocol, this.FullName + "/" + parName);
            }
            else
            {
                return FileManager.CreateDirectory(this.GetParentConnection(), this.BaseSoapProtocol, "/" + parName);
            }
        }

        #endregion Methods
    }
}
