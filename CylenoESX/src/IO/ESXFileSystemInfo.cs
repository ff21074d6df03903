namespace Cyleno.ESX.IO
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml;
    using ElviVia;

    /// <summary>
    /// Provides the base class for both <see cref="ESXFileInfo"/> and <see cref="ESXDirectoryInfo"/> objects.
    /// </summary>
    [Serializable]
    public class ESXFileSystemInfo
    {
        #region Members

        /// <summary>
        /// Base SoapProtocol.
        /// </summary>
        private PerlSoapProtocol _baseSoapProtocol;

        /// <summary>
        /// Source XML element.
        /// </summary>
        private XmlElement _xmlItem;

        /// <summary>
        /// Parent directory XML element.
        /// </summary>
        private XmlElement _parentXmlItem;

        /// <summary>
        /// Parent SSH connection.
        /// </summary>
        private CSshConnection _parentConnection;

        #endregion Members

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ESXFileSystemInfo"/> class.
        /// </summary>
        /// <param name="parConnection">Open SSH connection.</param>
        /// <param name="parSshApp">SSH Application.</param>
        /// <param name="parXmlItem">Xml item.</param>
        protected internal ESXFileSystemInfo (CSshConnection parConnection, PerlSoapProtocol parSshApp, XmlElement parXmlItem)
        {
            // No argument is checked here, and a null element makes every attribute getter throw
            // inside GetAttributeValue.
            _xmlItem = parXmlItem;
            _baseSoapProtocol = parSshApp;
            _parentConnection = parConnection;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets a value indicating whether data is root.
        /// </summary>
        protected internal bool IsRoot
        {
            get
            {
                // FullName is file_dir plus file_name, so root is recognised only when those two
                // concatenate to exactly "/".
                return this.FullName == "/";
            }
        }

        /// <summary>
        /// Gets the current SoapProtocol.
        /// </summary>
        public PerlSoapProtocol BaseSoapProtocol
        {
            get { return _baseSoapProtocol; }
        }

        /// <summary>
        /// Gets the source XML element.
        /// </summary>
        internal XmlElement XmlItem
        {
            get
            {
                return _xmlItem;
            }
        }

        /// <summary>
        /// Gets or sets the parent directory info XML element.
        /// </summary>
        protected internal XmlElement ParentXmlItem
        {
            get
            {
                // Root is tested before the cache so that setting a parent on the root item never
                // makes this getter return it.
                if (this.FullName == "/")
                {
                    // no parent of root directory
                    return null;
                }

                // The parent is loaded lazily on first use with one remote lookup of file_dir,
                // then cached until Rename or Refresh clears it.
                if (_parentXmlItem == null)
                {
                    string tmpParent = GetAttributeValue(this.XmlItem, "file_dir");
                    // This throws if the lookup returns null, because XmlItem is read off the
                    // result without a check.
                    _parentXmlItem = FileManager.GetFileSystemItem(_parentConnection, _baseSoapProtocol, tmpParent).XmlItem;
                }

                return _parentXmlItem;
            }

            set
            {
                _parentXmlItem = value;
            }
        }

        /// <summary>
        /// Gets the server name.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "KISS")]
        public string Server
        {
            get
            {
                // A null connection yields an empty string rather than throwing, so Server is
                // readable on a detached item.
                if (_parentConnection == null)
                {
                    return string.Empty;
                }
                else
                {
                    return _parentConnection.HostName;
                }
            }
        }

        /// <summary>
        /// Gets the file or directory name.
        /// </summary>
        public string Name
        {
            get
            {
                return GetAttributeValue(_xmlItem, "file_name");
            }
        }

        /// <summary>
        /// Gets the file or directory full name.
        /// </summary>
        public string FullName
        {
            get
            {
                // No separator is inserted, so file_dir must already end with "/"; for example
                // "/vmfs/" plus "a.vmx" gives "/vmfs/a.vmx". A missing file_dir just yields Name.
                string dir = GetAttributeValue(_xmlItem, "file_dir");
                return dir + Name;
            }
        }

        /// <summary>
        /// Gets the file size.
        /// </summary>
        public long Size
        {
            get
            {
                // A missing size attribute converts to 0, while a non-numeric one throws
                // FormatException.
                return Convert.ToInt64(GetAttributeValue(_xmlItem, "size"));
            }
        }

        /// <summary>
        /// Gets the file or directory changed info.
        /// </summary>
        public DateTime Changed
        {
            get
            {
                // mtime is read as seconds since the Unix epoch; for example 86400 becomes 2
                // January 1970, 00:00. The epoch value has an unspecified kind, which ToLocalTime
                // treats as UTC.
                DateTime uTime = new DateTime(1970, 1, 1);
                uTime = uTime.AddSeconds(Convert.ToDouble(GetAttributeValue(_xmlItem, "mtime")));
                uTime = uTime.ToLocalTime();
                return uTime;
            }
        }

        /// <summary>
        /// Gets file or directory attributes in unix format.
        /// </summary>
        public string RightsRaw
        {
            get
            {
                return GetAttributeValue(_xmlItem, "mode");
            }
        }

        /// <summary>
        /// Gets file or directory attributes in .NET Framework format.
        /// </summary>
        public string Rights
        {
            get
            {
                string tmp = string.Empty;
                string unixRights = GetAttributeValue(_xmlItem, "mode");

                // Hack: the rights have 4 bytes in Unix. Read all but the first: Lets start at position 1
                for (int i = 1; i < unixRights.Length; i++)
                {
                    // Each character must be a decimal digit, or the conversion throws. A missing
                    // mode attribute is null and throws on .Length above.
                    int mode = Convert.ToInt32(unixRights.Substring(i, 1), CultureInfo.CurrentCulture);

                    // Bit = 4: Read
                    if ((mode & 4) == 4)
                    {
                        tmp += "r";
                    }
                    else
                    {
                        tmp += "-";
                    }

                    // Bit = 2: Write
                    if ((mode & 2) == 2)
                    {
                        tmp += "w";
                    }
                    else
                    {
                        tmp += "-";
                    }

                    // Bit = 1: Execute
                    if ((mode & 1) == 1)
                    {
                        tmp += "x";
                    }
                    else
                    {
                        tmp += "-";
                    }
                }

                return tmp;
            }
        }

        /// <summary>
        /// Gets a value indicating whether file or directory is hidden.
        /// </summary>
        public bool Hide
        {
            get
            {
                if (string.IsNullOrEmpty(this.Name))
                {
                    return false;
                }

                // A leading dot marks the item as hidden, following the Unix convention.
                return this.Name.Substring(0, 1) == ".";
            }
        }

        /// <summary>
        /// Gets file or directory user name.
        /// </summary>
        public string Owner
        {
            get
            {
                return GetAttributeValue(_xmlItem, "user_name");
            }
        }

        /// <summary>
        /// Gets file or directory group name.
        /// </summary>
        public string Group
        {
            get
            {
                return GetAttributeValue(_xmlItem, "group_name");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this item is a file or a directory.
        /// </summary>
        public FileSystemType Type
        {
            get
            {
                FileSystemType tmp = FileSystemType.File;
                string isFolder = GetAttributeValue(_xmlItem, "dir");
                // Only the exact value "1" means a folder, and a missing or other value counts as
                // a file.
                if (isFolder != null && isFolder == "1")
                {
                    tmp = FileSystemType.Folder;
                }

                return tmp;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the file or directory is a symbolic link.
        /// </summary>
        public bool SymLink
        {
            get
            {
                string value = GetAttributeValue(_xmlItem, "link");
                return value != null && value == "1";
            }
        }

        /// <summary>
        /// Gets the directory where sym link points to.
        /// </summary>
        public string LinkTo
        {
            get
            {
                if (this.SymLink)
                {
                    // it is a symlink
                    if (GetAttributeValue(_xmlItem, "link_to") != null)
                    {
                        // return link
                        return GetAttributeValue(_xmlItem, "link_to");
                    }
                }

                return string.Empty;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Renames a file or directory to a new name.
        /// </summary>
        /// <param name="parNewFullName">New name.</param>
        /// <returns>File or directory info objects.</returns>
        public ESXFileSystemInfo Rename(string parNewFullName)
        {
            // The move runs before the lookup, so if the lookup fails afterwards this object keeps
            // a null item and every attribute getter will throw.
            FileManager.Move(_baseSoapProtocol, this.FullName, parNewFullName);

            ESXFileSystemInfo tmpNew = null;
            tmpNew = FileManager.GetFileSystemItem(_parentConnection, _baseSoapProtocol, parNewFullName);
            if (tmpNew != null)
            {
                _xmlItem = tmpNew.XmlItem;
            }
            else
            {
                _xmlItem = null;
            }

            // The cached parent is cleared because the new path may lie under a different
            // directory.
            _parentXmlItem = null;
            return tmpNew;
        }

        /// <summary>
        /// Refreshes the state of the object.
        /// </summary>
        public void Refresh()
        {
            ESXFileSystemInfo tmpNew = null;
            // If the item no longer exists, _xmlItem becomes null and later property reads throw.
            tmpNew = FileManager.GetFileSystemItem(_parentConnection, _baseSoapProtocol, this.FullName);
            if (tmpNew != null)
            {
                _xmlItem = tmpNew.XmlItem;
            }
            else
            {
                _xmlItem = null;
            }

            _parentXmlItem = null;
        }

        /// <summary>
        /// Gets a string with the size of the file system item.
        /// </summary>
        /// <returns>String.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type", Justification = "KISS")]
        public string ToSizeString()
        {
            string tmp = string.Empty;
            // Folders return an empty string because their size attribute is not a content total.
            if (this.Type != FileSystemType.Folder)
            {
                // Sizes from 1024 bytes are shown in KB with two decimals; for example 1536
                // becomes "1.50  KB" in an en-US culture, and 1023 stays "1023 b".
                if (this.Size > 1023)
                {
                    tmp = string.Format(CultureInfo.CurrentCulture, "{0:N}  KB", this.Size / 1024.0);
                }
                else
                {
                    tmp = this.Size.ToString(CultureInfo.CurrentCulture) + " b";
                }
            }

            return tmp;
        }

        /// <summary>
        /// Gets a string with the date the file or directory was changed.
        /// </summary>
        /// <returns>String.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type", Justification = "KISS")]
        public string ToChangedDateString()
        {
            DateTime tmpChange = this.Changed;
            return tmpChange.ToShortDateString() + " " + this.Changed.ToShortTimeString();
        }

        /// <summary>
        /// Gets a string saying if the file system item is a file or directory.
        /// </summary>
        /// <returns>String.</returns>
        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Type", Justification = "KISS")]
        public string ToTypeString()
        {
            return this.Type.ToString();
        }

        /// <summary>
        /// Gets parent connection.
        /// </summary>
        /// <returns>SSH Connection object.</returns>
        public CSshConnection GetParentConnection()
        {
            return _parentConnection;
        }

        /// <summary>
        /// Gets attribute value.
        /// </summary>
        /// <param name="parXmlElement">XmlElement.</param>
        /// <param name="parAttribute">Attribute key.</param>
        /// <returns>String.</returns>
        public static string GetAttributeValue(XmlElement parXmlElement, string parAttribute)
        {
            string value = null;
            // This returns null when the attribute is absent, and callers depend on that to tell
            // absent apart from empty.
            if (parXmlElement.GetAttributeNode(parAttribute) != null)
            {
                value = parXmlElement.GetAttributeNode(parAttribute).Value;
            }

            return value;
        }

        #endregion Methods
    }
}
