/*
 * Reads and writes Scopes rows through the base-class helpers. Read maps columns by position, so
 * every SELECT lists Columns in the same order. UpdateScope stamps a row with this wrapper's
 * SessionId and the current UTC time. InsertSync instead writes whatever session and times the
 * record carries, and then sets the record's Id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using com.sap.nw.nwbc.util.sqlite.DataRecords;
using com.sap.nw.nwbc.util.sqlite.Internals;

namespace com.sap.nw.nwbc.util.sqlite.Tables
{
    /// <summary>
    /// The scopes by name, each stamped with the session and time it was last written in.
    /// </summary>
    public class ScopesTable : SqliteTable
    {
        /// <summary>
        /// Order matters: Read takes Id at 0, Name at 1, SessionId at 2, DateAdded at 3 and
        /// Timestamp at 4.
        /// </summary>
        private const string Columns = "Id, Name, SessionId, DateAdded, Timestamp";

        public ScopesTable(SqliteWrapper wrapper)
            : base(wrapper, "Scopes", "Name TEXT, SessionId TEXT, DateAdded TEXT, Timestamp TEXT")
        {
        }

        public List<ScopesRecord> GetAllScopes()
        {
            return Select($"SELECT {Columns} FROM Scopes", Read);
        }

        /// <summary>
        /// The record of the scope, or null when there is none.
        /// </summary>
        public ScopesRecord GetRecordForScopeByName(string name)
        {
            // If several rows share a name, only the first returned row is used.
            return Select($"SELECT {Columns} FROM Scopes WHERE Name = @name", Read, ("@name", name)).FirstOrDefault();
        }

        /// <summary>
        /// Stamps the scope's row with the current session and time.
        /// </summary>
        public void UpdateScope(long id)
        {
            // DateAdded is left unchanged; only the session and the time are refreshed.
            Execute("UPDATE Scopes SET SessionId = @sessionId, Timestamp = @timestamp WHERE Id = @id",
                ("@sessionId", Wrapper.SessionId), ("@timestamp", DateTime.UtcNow), ("@id", id));
        }

        public void InsertSync(ScopesRecord record)
        {
            // The record's own SessionId is written. The tests rely on this to plant a scope from
            // another session.
            record.Id = InsertRow("INSERT INTO Scopes (Name, SessionId, DateAdded, Timestamp) VALUES (@name, @sessionId, @dateAdded, @timestamp)",
                ("@name", record.Name), ("@sessionId", record.SessionId), ("@dateAdded", record.DateAdded), ("@timestamp", record.Timestamp));
        }

        public Task Insert(ScopesRecord record)
        {
            return Task.Run(() => InsertSync(record));
        }

        private static ScopesRecord Read(SqliteDataReader reader)
        {
            // The DateTime columns are stored as TEXT and parsed back here by GetDateTime.
            return new ScopesRecord
            {
                Id = reader.GetInt64(0),
                Name = Text(reader, 1),
                SessionId = Text(reader, 2),
                DateAdded = reader.GetDateTime(3),
                Timestamp = reader.GetDateTime(4)
            };
        }
    }
}
