using System;
using System.Data;
using System.IO;
using DBManager;

namespace ManagerLib
{
	/// <summary>
	/// Typed DataSet of summary.xml, the description stored inside every archive next to a VM's
	/// files: one Summary row for the backup, one Object row for the VM and one Files row per
	/// file.
	/// </summary>
	[Serializable]
	public class BackupSummary : DataSet
	{
		private SummaryDataTable tableSummary;
		private ObjectDataTable tableObject;
		private FilesDataTable tableFiles;
		private DataRelation relationSummary_Object;
		private DataRelation relationObject_Files;

		public BackupSummary()
		{
			this.DataSetName = "BackupSummary";
			this.tableSummary = new SummaryDataTable();
			this.tableObject = new ObjectDataTable();
			this.tableFiles = new FilesDataTable();
			this.Tables.Add(this.tableSummary);
			this.Tables.Add(this.tableObject);
			this.Tables.Add(this.tableFiles);
			this.relationSummary_Object = new DataRelation("Summary_Object", this.tableSummary.idColumn, this.tableObject.summary_idColumn, false);
			this.relationSummary_Object.Nested = true;
			this.Relations.Add(this.relationSummary_Object);
			this.relationObject_Files = new DataRelation("Object_Files", this.tableObject.idColumn, this.tableFiles.object_idColumn, false);
			this.relationObject_Files.Nested = true;
			this.Relations.Add(this.relationObject_Files);
		}

		public SummaryDataTable Summary { get { return this.tableSummary; } }
		public ObjectDataTable Object { get { return this.tableObject; } }
		public FilesDataTable Files { get { return this.tableFiles; } }

		public string SaveToString()
		{
			using (StringWriter writer = new StringWriter())
			{
				this.WriteXml(writer, XmlWriteMode.IgnoreSchema);
				return writer.ToString();
			}
		}

		public static BackupSummary LoadFromText(string text)
		{
			BackupSummary summary = new BackupSummary();
			summary.ReadXml(new StringReader(text), XmlReadMode.IgnoreSchema);
			return summary;
		}

		/// <summary>
		/// True when every file of the VM was backed up, none left out by the disk filter.
		/// </summary>
		public bool IsFull()
		{
			foreach (FilesRow file in this.Files)
			{
				if (!file.exist)
					return false;
			}
			return true;
		}

		private static DataColumn AddColumn(DataTable table, string name, Type type)
		{
			DataColumn column = new DataColumn(name, type, null, MappingType.Element);
			table.Columns.Add(column);
			return column;
		}

		private static DataColumn AddIdColumn(DataTable table, string name)
		{
			DataColumn column = new DataColumn(name, typeof(int), null, MappingType.Attribute);
			table.Columns.Add(column);
			return column;
		}

		public class SummaryDataTable : DataTable, System.Collections.IEnumerable
		{
			internal DataColumn idColumn;
			internal DataColumn job_nameColumn;
			internal DataColumn datestartColumn;
			internal DataColumn dateendColumn;
			internal DataColumn objects_countColumn;
			internal DataColumn sizeColumn;
			internal DataColumn session_idColumn;
			internal DataColumn db_backup_idColumn;
			internal DataColumn db_job_idColumn;
			internal DataColumn filenameColumn;
			internal DataColumn typeColumn;
			internal DataColumn previous_filenameColumn;
			internal DataColumn is_retryColumn;
			internal DataColumn descriptionColumn;

			public SummaryDataTable() : base("Summary")
			{
				idColumn = AddIdColumn(this, "id");
				idColumn.AutoIncrement = true;
				idColumn.Unique = true;
				job_nameColumn = AddColumn(this, "job_name", typeof(string));
				datestartColumn = AddColumn(this, "datestart", typeof(DateTime));
				dateendColumn = AddColumn(this, "dateend", typeof(DateTime));
				objects_countColumn = AddColumn(this, "objects_count", typeof(int));
				sizeColumn = AddColumn(this, "size", typeof(long));
				session_idColumn = AddColumn(this, "session_id", typeof(Guid));
				db_backup_idColumn = AddColumn(this, "db_backup_id", typeof(Guid));
				db_job_idColumn = AddColumn(this, "db_job_id", typeof(Guid));
				filenameColumn = AddColumn(this, "filename", typeof(string));
				typeColumn = AddColumn(this, "type", typeof(int));
				previous_filenameColumn = AddColumn(this, "previous_filename", typeof(string));
				is_retryColumn = AddColumn(this, "is_retry", typeof(bool));
				descriptionColumn = AddColumn(this, "description", typeof(string));
			}

			public SummaryRow this[int index] { get { return (SummaryRow)this.Rows[index]; } }

			public SummaryRow AddSummaryRow(string job_name, DateTime datestart, DateTime dateend, int objects_count, long size,
				Guid session_id, Guid db_backup_id, Guid db_job_id, string filename, CDBBackupFile.EType type,
				string previous_filename, bool is_retry, string description)
			{
				SummaryRow row = (SummaryRow)this.NewRow();
				row.ItemArray = new object[] { null, job_name, datestart, dateend, objects_count, size, session_id, db_backup_id,
					db_job_id, filename, (int)type, previous_filename, is_retry, description };
				this.Rows.Add(row);
				return row;
			}

			public System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }
			protected override Type GetRowType() { return typeof(SummaryRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new SummaryRow(builder); }
			protected override DataTable CreateInstance() { return new SummaryDataTable(); }
		}

		public class ObjectDataTable : DataTable, System.Collections.IEnumerable
		{
			internal DataColumn idColumn;
			internal DataColumn summary_idColumn;
			internal DataColumn object_typeColumn;
			internal DataColumn object_nameColumn;
			internal DataColumn object_idColumn;
			internal DataColumn sizeColumn;
			internal DataColumn corruptedColumn;
			internal DataColumn descriptionColumn;
			internal DataColumn host_nameColumn;
			internal DataColumn display_nameColumn;
			internal DataColumn resource_poolColumn;
			internal DataColumn host_idColumn;
			internal DataColumn is_vmColumn;

			public ObjectDataTable() : base("Object")
			{
				idColumn = AddIdColumn(this, "id");
				idColumn.AutoIncrement = true;
				idColumn.Unique = true;
				summary_idColumn = AddIdColumn(this, "summary_id");
				object_typeColumn = AddColumn(this, "object_type", typeof(int));
				object_nameColumn = AddColumn(this, "object_name", typeof(string));
				object_idColumn = AddColumn(this, "object_id", typeof(string));
				sizeColumn = AddColumn(this, "size", typeof(long));
				corruptedColumn = AddColumn(this, "corrupted", typeof(bool));
				descriptionColumn = AddColumn(this, "description", typeof(string));
				host_nameColumn = AddColumn(this, "host_name", typeof(string));
				display_nameColumn = AddColumn(this, "display_name", typeof(string));
				resource_poolColumn = AddColumn(this, "resource_pool", typeof(string));
				host_idColumn = AddColumn(this, "host_id", typeof(Guid));
				is_vmColumn = AddColumn(this, "is_vm", typeof(bool));
			}

			public ObjectRow this[int index] { get { return (ObjectRow)this.Rows[index]; } }

			public ObjectRow AddObjectRow(SummaryRow parentSummaryRow, int object_type, string object_name, string object_id, long size,
				bool corrupted, string description, string host_name, string display_name, string resource_pool, Guid host_id, bool is_vm)
			{
				ObjectRow row = (ObjectRow)this.NewRow();
				row.ItemArray = new object[] { null, parentSummaryRow.id, object_type, object_name, object_id, size, corrupted,
					description, host_name, display_name, resource_pool, host_id, is_vm };
				this.Rows.Add(row);
				return row;
			}

			public System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }
			protected override Type GetRowType() { return typeof(ObjectRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new ObjectRow(builder); }
			protected override DataTable CreateInstance() { return new ObjectDataTable(); }
		}

		public class FilesDataTable : DataTable, System.Collections.IEnumerable
		{
			internal DataColumn idColumn;
			internal DataColumn object_idColumn;
			internal DataColumn filenameColumn;
			internal DataColumn sizeColumn;
			internal DataColumn is_fileColumn;
			internal DataColumn descriptionColumn;
			internal DataColumn is_changedColumn;
			internal DataColumn last_modificationColumn;
			internal DataColumn existColumn;

			public FilesDataTable() : base("Files")
			{
				idColumn = AddIdColumn(this, "id");
				idColumn.AutoIncrement = true;
				idColumn.Unique = true;
				object_idColumn = AddIdColumn(this, "object_id");
				filenameColumn = AddColumn(this, "filename", typeof(string));
				sizeColumn = AddColumn(this, "size", typeof(long));
				is_fileColumn = AddColumn(this, "is_file", typeof(bool));
				descriptionColumn = AddColumn(this, "description", typeof(string));
				is_changedColumn = AddColumn(this, "is_changed", typeof(bool));
				last_modificationColumn = AddColumn(this, "last_modification", typeof(DateTime));
				existColumn = AddColumn(this, "exist", typeof(bool));
			}

			public FilesRow this[int index] { get { return (FilesRow)this.Rows[index]; } }

			public FilesRow AddFilesRow(ObjectRow parentObjectRow, string filename, long size, bool is_file, string description,
				bool is_changed, DateTime last_modification, bool exist)
			{
				FilesRow row = (FilesRow)this.NewRow();
				row.ItemArray = new object[] { null, parentObjectRow.id, filename, size, is_file, description, is_changed,
					last_modification, exist };
				this.Rows.Add(row);
				return row;
			}

			public System.Collections.IEnumerator GetEnumerator() { return this.Rows.GetEnumerator(); }
			protected override Type GetRowType() { return typeof(FilesRow); }
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FilesRow(builder); }
			protected override DataTable CreateInstance() { return new FilesDataTable(); }
		}

		public class SummaryRow : DataRow
		{
			private SummaryDataTable tableSummary;

			internal SummaryRow(DataRowBuilder rb) : base(rb) { this.tableSummary = (SummaryDataTable)this.Table; }

			public int id { get { return (int)this[tableSummary.idColumn]; } }
			public string job_name { get { return (string)this[tableSummary.job_nameColumn]; } set { this[tableSummary.job_nameColumn] = value; } }
			public DateTime datestart { get { return (DateTime)this[tableSummary.datestartColumn]; } set { this[tableSummary.datestartColumn] = value; } }
			public Guid db_backup_id { get { return (Guid)this[tableSummary.db_backup_idColumn]; } set { this[tableSummary.db_backup_idColumn] = value; } }
			public Guid db_job_id { get { return (Guid)this[tableSummary.db_job_idColumn]; } set { this[tableSummary.db_job_idColumn] = value; } }
			public string previous_filename { get { return (string)this[tableSummary.previous_filenameColumn]; } set { this[tableSummary.previous_filenameColumn] = value; } }
		}

		public class ObjectRow : DataRow
		{
			private ObjectDataTable tableObject;

			internal ObjectRow(DataRowBuilder rb) : base(rb) { this.tableObject = (ObjectDataTable)this.Table; }

			public int id { get { return (int)this[tableObject.idColumn]; } }
			public int object_type { get { return (int)this[tableObject.object_typeColumn]; } set { this[tableObject.object_typeColumn] = value; } }
			public string object_name { get { return (string)this[tableObject.object_nameColumn]; } set { this[tableObject.object_nameColumn] = value; } }
			public string object_id { get { return (string)this[tableObject.object_idColumn]; } set { this[tableObject.object_idColumn] = value; } }
			public bool corrupted { get { return (bool)this[tableObject.corruptedColumn]; } set { this[tableObject.corruptedColumn] = value; } }
			public string host_name { get { return (string)this[tableObject.host_nameColumn]; } set { this[tableObject.host_nameColumn] = value; } }
			public Guid host_id { get { return (Guid)this[tableObject.host_idColumn]; } set { this[tableObject.host_idColumn] = value; } }

			public FilesRow[] GetFilesRows()
			{
				DataRow[] rows = this.GetChildRows(this.Table.ChildRelations["Object_Files"]);
				FilesRow[] files = new FilesRow[rows.Length];
				rows.CopyTo(files, 0);
				return files;
			}
		}

		public class FilesRow : DataRow
		{
			private FilesDataTable tableFiles;

			internal FilesRow(DataRowBuilder rb) : base(rb) { this.tableFiles = (FilesDataTable)this.Table; }

			public string filename { get { return (string)this[tableFiles.filenameColumn]; } set { this[tableFiles.filenameColumn] = value; } }
			public long size { get { return (long)this[tableFiles.sizeColumn]; } set { this[tableFiles.sizeColumn] = value; } }
			public DateTime last_modification { get { return (DateTime)this[tableFiles.last_modificationColumn]; } set { this[tableFiles.last_modificationColumn] = value; } }
			public bool exist { get { return (bool)this[tableFiles.existColumn]; } set { this[tableFiles.existColumn] = value; } }
		}
	}
}

namespace DBManager
{
	public class CDBBackupFile
	{
		/// <summary>
		/// Kind of archive file a summary describes; backups store 0 for their full (.vbk) file.
		/// </summary>
		public enum EType
		{
			Full = 0
		}
	}
}
