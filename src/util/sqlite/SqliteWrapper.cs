using System;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using com.sap.nw.nwbc.util.sqlite.Tables;
using com.sap.nw.nwbc.util.trace;

namespace com.sap.nw.nwbc.util.sqlite
{
    /// <summary>
    /// The one SQLite database of the program, with its tables Settings, Scopes and Migrations.
    /// Each instance, that is each run of the program, has its own SessionId.
    /// </summary>
    public class SqliteWrapper
    {
        private static SqliteWrapper _instance;

        public static SqliteWrapper Instance
        {
            get
            {
                return _instance ?? (_instance = new SqliteWrapper());
            }
        }

        /// <summary>
        /// Folder of the database file, by default the folder that Settings.MigrateSettings reads
        /// the legacy *.settings files from. Set it before LoadDatabase to use another folder.
        /// </summary>
        public static string DatabaseFolder { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SAP\\NWBC");

        public const string DatabaseFileName = "Settings.db";

        private SqliteConnection _connection;

        private SqliteWrapper()
        {
            Settings = new SettingsTable(this);
            Scopes = new ScopesTable(this);
            Migrations = new MigrationsTable(this);
        }

        public string SessionId { get; } = Guid.NewGuid().ToString();

        public bool IsConnectionOpen
        {
            get
            {
                return _connection?.State == ConnectionState.Open;
            }
        }

        public SettingsTable Settings { get; }

        public ScopesTable Scopes { get; }

        public MigrationsTable Migrations { get; }

        /// <summary>
        /// Opens the database file in DatabaseFolder; read-write creates the folder, the file and
        /// the tables when missing. Does nothing while the database is open.
        /// </summary>
        public Task LoadDatabase(bool readOnly)
        {
            return Task.Run(() =>
            {
                if (IsConnectionOpen)
                {
                    return;
                }

                Directory.CreateDirectory(DatabaseFolder);
                var builder = new SqliteConnectionStringBuilder
                {
                    DataSource = Path.Combine(DatabaseFolder, DatabaseFileName),
                    Mode = readOnly ? SqliteOpenMode.ReadOnly : SqliteOpenMode.ReadWriteCreate,
                    // Without a pool, closing the connection releases the file.
                    Pooling = false
                };
                _connection = new SqliteConnection(builder.ToString());
                _connection.Open();

                if (!readOnly)
                {
                    Settings.Create();
                    Scopes.Create();
                    Migrations.Create();
                }
            });
        }

        public void CloseDatabase()
        {
            _connection?.Dispose();
            _connection = null;
        }

        /// <summary>
        /// Deletes every row of the table. Returns false on failure.
        /// </summary>
        public Task<bool> DeleteFromTable(string table)
        {
            return Task.Run(() =>
            {
                try
                {
                    using (var command = Command("DELETE FROM " + table))
                    {
                        command.ExecuteNonQuery();
                    }
                    return true;
                }
                catch (Exception e)
                {
                    Log.LogException(e, "Failed to delete all rows of table " + table + ".");
                }

                return false;
            });
        }

        /// <summary>
        /// A command on the open connection; null parameter values are bound as NULL.
        /// </summary>
        internal SqliteCommand Command(string sql, params (string Name, object Value)[] parameters)
        {
            var command = _connection.CreateCommand();
            command.CommandText = sql;
            foreach (var parameter in parameters)
            {
                command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
            }
            return command;
        }
    }
}
