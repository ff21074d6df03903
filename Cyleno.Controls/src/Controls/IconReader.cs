namespace Cyleno.Controls
{
    using System.Drawing;
    using System.IO;

    /// <summary>
    /// Icon for a file name. The shell's per-type icons are not available on every platform, so
    /// every file gets the system's application icon at the asked size.
    /// </summary>
    public static class IconReader
    {
        public enum IconSize
        {
            Large,
            Small
        }

        public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
        {
            int side = size == IconSize.Small ? 16 : 32;
            return new Icon(SystemIcons.Application, side, side);
        }
    }

    /// <summary>
    /// Type name of a file, as shown in the Type column: "TXT File" for a.txt, "File" without an
    /// extension.
    /// </summary>
    public static class FileInfoRetriever
    {
        public new static string GetType(string fileName)
        {
            string ext = Path.GetExtension(fileName);
            if (string.IsNullOrEmpty(ext) || ext == ".")
                return "File";
            return ext.Substring(1).ToUpperInvariant() + " File";
        }
    }
}
