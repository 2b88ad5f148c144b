using System.Linq;
using System.Threading.Tasks;
using com.sap.nw.nwbc.util.sqlite.DataRecords;
using com.sap.nw.nwbc.util.sqlite.Internals;

namespace com.sap.nw.nwbc.util.sqlite.Tables
{
    /// <summary>
    /// The names of the tables whose legacy data has been migrated.
    /// </summary>
    public class MigrationsTable : SqliteTable
    {
        public MigrationsTable(SqliteWrapper wrapper) : base(wrapper, "Migrations", "TableName TEXT")
        {
        }

        /// <summary>
        /// The record of the table, or null when it was not migrated.
        /// </summary>
        public Task<MigrationsRecord> GetRecordForTableName(string table)
        {
            return Task.Run(() => Select("SELECT Id, TableName FROM Migrations WHERE TableName = @tableName",
                reader => new MigrationsRecord(Text(reader, 1)) { Id = reader.GetInt64(0) }, ("@tableName", table)).FirstOrDefault());
        }

        public Task Insert(MigrationsRecord record)
        {
            return Task.Run(() => record.Id = InsertRow("INSERT INTO Migrations (TableName) VALUES (@tableName)", ("@tableName", record.TableName)));
        }
    }
}
