using System;

namespace com.sap.nw.nwbc.util.sqlite.DataRecords
{
    /// <summary>
    /// One row of the Settings table: a key/value pair of one scope.
    /// </summary>
    public class SettingsRecord
    {
        public long Id { get; set; }
        public long ScopeId { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public string SessionId { get; set; }
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// One row of the Scopes table.
    /// </summary>
    public class ScopesRecord
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string SessionId { get; set; }
        public DateTime DateAdded { get; set; }
        public DateTime Timestamp { get; set; }
    }

    /// <summary>
    /// One row of the Migrations table: the name of a table whose data was migrated.
    /// </summary>
    public class MigrationsRecord
    {
        public MigrationsRecord(string tableName)
        {
            TableName = tableName;
        }

        public long Id { get; set; }
        public string TableName { get; set; }
    }
}
