namespace Cyleno.Controls
{
    using System.ComponentModel;

    /// <summary>
    /// Image-list positions of the built-in pictures: folder, open folder, link folder, open link
    /// folder, file and link file.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class FileSystemImageIndex
    {
        private int _folder = 0;
        private int _linkFolder = 2;
        private int _file = 4;
        private int _linkFile = 5;

        [DefaultValue(0)]
        public int Folder
        {
            get { return _folder; }
            set { _folder = value; }
        }

        [DefaultValue(2)]
        public int LinkFolder
        {
            get { return _linkFolder; }
            set { _linkFolder = value; }
        }

        [DefaultValue(4)]
        public int File
        {
            get { return _file; }
            set { _file = value; }
        }

        [DefaultValue(5)]
        public int LinkFile
        {
            get { return _linkFile; }
            set { _linkFile = value; }
        }
    }
}
