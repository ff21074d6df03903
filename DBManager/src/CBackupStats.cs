/*
 * Holds four backup figures (backup size, data size, dedup ratio and compress ratio) and turns
 * them into XML text and back with XmlSerializer. CDBBackup.SetStats stores the Serialize output
 * in a backup row's stats column, and GetStats reads it back through Deserialize. Both directions
 * therefore depend on the same set of public read/write properties.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.IO;

namespace DBManager
{
    [Serializable]
    public class CBackupStats
    {
        /// <summary>
        /// This is XML for an instance with no properties written. Deserializing it gives an object
        /// whose four fields are all zero.
        /// </summary>
        public static readonly string Empty = "<CBackupStats/>";

        private long _backupSize;
        private long _dataSize;
        private int _dedupRatio;
        private int _compressRatio;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to rebuild instances. Fields left
        /// unset keep their zero defaults.
        /// </summary>
        public CBackupStats()
        {

        }

        public CBackupStats(long backupSize, long dataSize, int dedupRatio, int compressRatio)
        {
            _backupSize = backupSize;
            _dataSize = dataSize;
            _dedupRatio = dedupRatio;
            _compressRatio = compressRatio;
        }

        [DefaultValue(0)]
        public long BackupSize
        {
            get
            {
                return _backupSize;
            }

            set
            {
                _backupSize = value;
            }
        }

        [DefaultValue(0)]
        public long DataSize
        {
            get
            {
                return _dataSize;
            }
            set
            {
                _dataSize = value;
            }
        }

        [DefaultValue(0)]
        public Int32 DedupRatio 
        {
            get
            {
                return _dedupRatio;
            }
            set
            {
                _dedupRatio = value;
            }
        }

        [DefaultValue(0)]
        public Int32 CompressRatio
        {
            get
            {
                return _compressRatio;
            }
            set
            {
                _compressRatio = value;
            }
        }

        /// <summary>
        /// Only public properties with both get and set are written. A new figure needs such a
        /// property to survive the round trip through the stats column.
        /// </summary>
        public static string Serialize(CBackupStats so)
        {
            StringBuilder sb = new StringBuilder();
            XmlSerializer ser = new XmlSerializer(typeof(CBackupStats));
            using (XmlWriter writer = XmlWriter.Create(sb))
            {
                ser.Serialize(writer, so);
                return sb.ToString();
            }
        }

        /// <summary>
        /// Malformed or foreign XML makes XmlSerializer throw InvalidOperationException rather than
        /// return null.
        /// </summary>
        public static CBackupStats Deserialize(string s)
        {
            XmlSerializer ser = new XmlSerializer(typeof(CBackupStats));
            TextReader reader = new StringReader(s);
            return ser.Deserialize(reader) as CBackupStats;
        }
    }
}
