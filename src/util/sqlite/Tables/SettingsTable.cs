using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using com.sap.nw.nwbc.util.sqlite.DataRecords;
using com.sap.nw.nwbc.util.sqlite.Internals;

namespace com.sap.nw.nwbc.util.sqlite.Tables
{
    /// <summary>
    /// The key/value pairs, each in the scope of the Scopes row with the id ScopeId.
    /// </summary>
    public class SettingsTable : SqliteTable
    {
        private const string Columns = "Id, ScopeId, Key, Value, SessionId, Timestamp";

        public SettingsTable(SqliteWrapper wrapper)
            : base(wrapper, "Settings", "ScopeId INTEGER, Key TEXT, Value TEXT, SessionId TEXT, Timestamp TEXT")
        {
        }

        /// <summary>
        /// The record of the key in the scope, or null when there is none.
        /// </summary>
        public SettingsRecord GetRecordForKey(string key, long scopeId)
        {
            return Select($"SELECT {Columns} FROM Settings WHERE Key = @key AND ScopeId = @scopeId", Read, ("@key", key), ("@scopeId", scopeId)).FirstOrDefault();
        }

        public void InsertSync(SettingsRecord record)
        {
            record.Id = InsertRow("INSERT INTO Settings (ScopeId, Key, Value, SessionId, Timestamp) VALUES (@scopeId, @key, @value, @sessionId, @timestamp)", Parameters(record));
        }

        public Task Insert(SettingsRecord record)
        {
            return Task.Run(() => InsertSync(record));
        }

        /// <summary>
        /// Writes every field of the record to its row; updateTimestamp first sets its Timestamp
        /// to now.
        /// </summary>
        public void UpdateSync(SettingsRecord record, bool updateTimestamp)
        {
            if (updateTimestamp)
            {
                record.Timestamp = DateTime.UtcNow;
            }

            Execute("UPDATE Settings SET ScopeId = @scopeId, Key = @key, Value = @value, SessionId = @sessionId, Timestamp = @timestamp WHERE Id = @id", Parameters(record));
        }

        private static (string, object)[] Parameters(SettingsRecord record)
        {
            return new (string, object)[]
            {
                ("@id", record.Id), ("@scopeId", record.ScopeId), ("@key", record.Key), ("@value", record.Value),
                ("@sessionId", record.SessionId), ("@timestamp", record.Timestamp)
            };
        }

        private static SettingsRecord Read(SqliteDataReader reader)
        {
            return new SettingsRecord
            {
                Id = reader.GetInt64(0),
                ScopeId = reader.GetInt64(1),
                Key = Text(reader, 2),
                Value = Text(reader, 3),
                SessionId = Text(reader, 4),
                Timestamp = reader.GetDateTime(5)
            };
        }
    }
}
