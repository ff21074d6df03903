namespace Cyleno.ESX.XmlFramework
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the stored scenarios (the DefaultScenarios resources): each scenario holds
    /// applications, each application actions, each action arguments, nested in that order in the
    /// XML that <see cref="DataSet.ReadXml(System.IO.TextReader)"/> reads, with the values as
    /// attributes, e.g. &lt;Scenarios name="Chmod"&gt;&lt;Applications application_name="..."&gt;
    /// &lt;Actions action_name="chmod"&gt;&lt;Arguments value="0755"/&gt;.
    /// </summary>
    [Serializable]
    public class xmlFrameworkDs : DataSet
    {
        private readonly ScenariosDataTable _scenarios;

        public xmlFrameworkDs()
        {
            DataSetName = "xmlFrameworkDs";

            _scenarios = new ScenariosDataTable();
            var applications = new ApplicationsDataTable();
            var actions = new ActionsDataTable();
            var arguments = new ArgumentsDataTable();
            Tables.Add(_scenarios);
            Tables.Add(applications);
            Tables.Add(actions);
            Tables.Add(arguments);

            AddNestedRelation(_scenarios, applications);
            AddNestedRelation(applications, actions);
            AddNestedRelation(actions, arguments);
        }

        public ScenariosDataTable Scenarios
        {
            get { return _scenarios; }
        }

        /// <summary>
        /// Links a child table to its parent through a hidden "Parent_Id" column, the way nested
        /// XML elements are read.
        /// </summary>
        private void AddNestedRelation(DataTable parent, DataTable child)
        {
            DataColumn parentId = parent.Columns[parent.TableName + "_Id"];
            var childKey = new DataColumn(parent.TableName + "_Id", typeof(int), null, MappingType.Hidden);
            child.Columns.Add(childKey);
            var relation = new DataRelation(parent.TableName + "_" + child.TableName, parentId, childKey);
            relation.Nested = true;
            Relations.Add(relation);
        }

        /// <summary>
        /// Common shape of the four tables: a hidden auto-numbered key and the given attribute
        /// columns; rows are of type TRow.
        /// </summary>
        public abstract class TypedTable<TRow> : DataTable where TRow : DataRow
        {
            protected TypedTable(string name, params string[] attributes)
                : base(name)
            {
                var id = new DataColumn(name + "_Id", typeof(int), null, MappingType.Hidden);
                id.AutoIncrement = true;
                id.AllowDBNull = false;
                Columns.Add(id);
                Constraints.Add(new UniqueConstraint(id, true));
                foreach (string attribute in attributes)
                {
                    Columns.Add(new DataColumn(attribute, typeof(string), null, MappingType.Attribute));
                }
            }

            public TRow this[int index]
            {
                get { return (TRow)Rows[index]; }
            }

            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            /// <summary>
            /// The value of a string column, null when it is not set.
            /// </summary>
            internal static string Value(DataRow row, string column)
            {
                return row.IsNull(column) ? null : (string)row[column];
            }
        }

        public class ScenariosDataTable : TypedTable<ScenariosRow>
        {
            public ScenariosDataTable() : base("Scenarios", "name") { }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ScenariosRow(builder);
            }
        }

        public class ApplicationsDataTable : TypedTable<ApplicationsRow>
        {
            public ApplicationsDataTable() : base("Applications", "application_name") { }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ApplicationsRow(builder);
            }
        }

        public class ActionsDataTable : TypedTable<ActionsRow>
        {
            public ActionsDataTable() : base("Actions", "action_name") { }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ActionsRow(builder);
            }
        }

        public class ArgumentsDataTable : TypedTable<ArgumentsRow>
        {
            public ArgumentsDataTable() : base("Arguments", "name", "value") { }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new ArgumentsRow(builder);
            }
        }

        public class ScenariosRow : DataRow
        {
            internal ScenariosRow(DataRowBuilder builder) : base(builder) { }

            public string name
            {
                get { return ScenariosDataTable.Value(this, "name"); }
            }

            public ApplicationsRow[] GetApplicationsRows()
            {
                return (ApplicationsRow[])GetChildRows(Table.ChildRelations["Scenarios_Applications"]);
            }
        }

        public class ApplicationsRow : DataRow
        {
            internal ApplicationsRow(DataRowBuilder builder) : base(builder) { }

            public string application_name
            {
                get { return ApplicationsDataTable.Value(this, "application_name"); }
            }

            public ActionsRow[] GetActionsRows()
            {
                return (ActionsRow[])GetChildRows(Table.ChildRelations["Applications_Actions"]);
            }
        }

        public class ActionsRow : DataRow
        {
            internal ActionsRow(DataRowBuilder builder) : base(builder) { }

            public string action_name
            {
                get { return ActionsDataTable.Value(this, "action_name"); }
            }

            public ArgumentsRow[] GetArgumentsRows()
            {
                return (ArgumentsRow[])GetChildRows(Table.ChildRelations["Actions_Arguments"]);
            }
        }

        public class ArgumentsRow : DataRow
        {
            internal ArgumentsRow(DataRowBuilder builder) : base(builder) { }

            public string name
            {
                get { return ArgumentsDataTable.Value(this, "name"); }
            }

            public string value
            {
                get { return ArgumentsDataTable.Value(this, "value"); }
            }
        }
    }
}
