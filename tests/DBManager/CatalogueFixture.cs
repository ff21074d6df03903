using System;
using System.IO;
using Xunit;

namespace Cyleno.Tests.Catalogue
{
    /// <summary>
    /// The catalogue in its default XML storage lives where MainDs puts it: database.xml under the
    /// common application data folder (under Mono /usr/share). The fixture moves a file already
    /// there aside and puts it back at the end, so the tests start from a new database.
    /// </summary>
    public class CatalogueFixture : IDisposable
    {
        public static readonly string DbFile = Cyleno.Tests.Engine.EngineDatabase.DbFile;

        readonly string _saved = DbFile + ".before-tests";

        public CatalogueFixture()
        {
            // A saved file left by an interrupted run is the one to keep
            if (File.Exists(DbFile) && !File.Exists(_saved))
            {
                File.Move(DbFile, _saved);
            }
        }

        /// <summary>
        /// Removes the database file, so the next CDBManager creates a new one
        /// </summary>
        public void NewDatabase()
        {
            File.Delete(DbFile);
        }

        public void Dispose()
        {
            File.Delete(DbFile);
            if (File.Exists(_saved))
            {
                File.Move(_saved, DbFile);
            }
        }
    }

    [CollectionDefinition("catalogue")]
    public class CatalogueCollection : ICollectionFixture<CatalogueFixture>
    {
    }
}
