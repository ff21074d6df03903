namespace Cyleno.ESX.IO
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using ElviVia;

    /// <summary>
    /// Class which represents a remote ESX file.
    /// </summary>
    public class ESXFileInfo : ESXFileSystemInfo
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ESXFileInfo"/> class.
        /// </summary>
        /// <param name="parConnection">SSH Connection.</param>
        /// <param name="parPerlSoapProtocol">Base SoapProtocol.</param>
        /// <param name="parXmlItem">XML node representing this info.</param>
        internal ESXFileInfo(CSshConnection parConnection, PerlSoapProtocol parPerlSoapProtocol, XmlElement parXmlItem)
            : base(parConnection, parPerlSoapProtocol, parXmlItem)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ESXFileInfo"/> class.
        /// </summary>
        /// <param name="parConnection">SSH Connection.</param>
        /// <param name="parPerlSoapProtocol">Base SoapProtocol.</param>
        /// <param name="parXmlItem">XML node representing this info.</param>
        /// <param name="parParentXmlItem"> Parent XML node representing this info.</param>
        internal ESXFileInfo(CSshConnection parConnection, PerlSoapProtocol parPerlSoapProtocol, XmlElement parXmlItem, XmlElement parParentXmlItem)
            : base(parConnection, parPerlSoapProtocol, parXmlItem)
        {
            // Passing the parent up front avoids the lazy remote lookup in ParentXmlItem. A null
            // argument leaves the lookup to run later.
            this.ParentXmlItem = parParentXmlItem;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Gets parent directory item.
        /// </summary>
        /// <returns>Directory object.</returns>
        public ESXDirectoryInfo GetDirectory()
        {
            // ParentXmlItem is null only for the root path; otherwise it is fetched remotely if
            // not yet cached.
            if (this.ParentXmlItem != null)
            {
                return new ESXDirectoryInfo(this.GetParentConnection(), this.BaseSoapProtocol, this.ParentXmlItem);
            }

            return null;
        }

        /// <summary>
        /// Gets directory name from current item.
        /// </summary>
        /// <returns>Directory name string.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "original .NET API")]
        public string GetDirectoryName()
        {
            string directoryName = null;
            ESXDirectoryInfo tmp = this.GetDirectory();
            if (tmp != null)
            {
                // This is the parent's full path built from its own file_dir and file_name, so the
                // exact form depends on the stored attributes.
                directoryName = tmp.FullName;
            }

            return directoryName;
        }

        #endregion Methods
    }
}
