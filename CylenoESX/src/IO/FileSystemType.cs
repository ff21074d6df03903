namespace Cyleno.ESX.IO
{
    /// <summary>
    /// Specifies the type of a remote ESX file system item.
    /// </summary>
    public enum FileSystemType
    {
        /// <summary>
        /// its a file.
        /// </summary>
        File,

        /// <summary>
        /// its a folder.
        /// </summary>
        Folder
    }
}
