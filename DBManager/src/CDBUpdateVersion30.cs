/*
 * Keeps a Results state in the Options table under one fixed Guid key, stored as the enum name.
 * Get reads it back, and Set writes it and saves the dataset.
 */
using System;

namespace DBManager
{
    public class CDBUpdateVersion30
    {
        static readonly  Guid ID = new Guid("DB573E9E-7F4A-497c-937D-F2D6FC11FDEC");
        public enum Results
        {
            Unknown,
            Complete
        }

        public static Results Get(CDBManager man)
        {
            MainDs.OptionsRow invoices = man.MainDS.Options.FindByid(ID);
            if (invoices == null)
            {
                // No row means no state was ever recorded.
                return Results.Unknown;
            }
            else
            {
                MainDs.OptionsRow row = invoices;
                // Enum.Parse throws if the stored text is not a Results name.
                return (Results)Enum.Parse(typeof(Results), row.value);
            }
        }

        public static void Set(CDBManager man, Results result)
        {
            MainDs.OptionsRow row = man.MainDS.Options.FindByid(ID);
            if (row == null)
            {
                row = man.MainDS.Options.NewOptionsRow();
                row.id = ID;
                man.MainDS.Options.AddOptionsRow(row);
            }
            row.value = result.ToString();

            // Saves through UpdateData right after the write, so the change is not left only in
            // memory.
            man.MainDS.UpdateData();
        }
    }
}
