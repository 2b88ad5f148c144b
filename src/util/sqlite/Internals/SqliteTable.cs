/*
 * Base class for the three tables. It keeps the owning wrapper, the table name and the column
 * list. Create builds the schema from these, as an integer Id primary key followed by the given
 * columns. Every query goes through Wrapper.Command, so the connection must be open first. Table
 * and column names are placed into the SQL text, while values are bound as parameters.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace com.sap.nw.nwbc.util.sqlite.Internals
{
    /// <summary>
    /// What the tables share: the name, the schema and parameterized commands on the database of
    /// one SqliteWrapper.
    /// </summary>
    public abstract class SqliteTable
    {
        protected readonly SqliteWrapper Wrapper;

        private readonly string _columns;

        /// <param name="columns">The columns after the Id column, as in CREATE TABLE.</param>
        protected SqliteTable(SqliteWrapper wrapper, string table, string columns)
        {
            Wrapper = wrapper;
            Table = table;
            _columns = columns;
        }

        public string Table { get; }

        public bool TableExists
        {
            get
            {
                // Counts entries in SQLite's own catalog with this name. The name is bound as a
                // parameter.
                using (var command = Wrapper.Command("SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = @name", ("@name", Table)))
                {
                    // COUNT(*) comes back as a 64-bit integer, which is why it is cast to long.
                    return (long)command.ExecuteScalar() > 0;
                }
            }
        }

        internal void Create()
        {
            // IF NOT EXISTS keeps existing rows when LoadDatabase runs again after CloseDatabase.
            Execute($"CREATE TABLE IF NOT EXISTS {Table} (Id INTEGER PRIMARY KEY, {_columns})");
        }

        public void DeleteSync(string column, object value)
        {
            // The column name goes into the SQL text as it stands, so it must be a real column of
            // this table.
            Execute($"DELETE FROM {Table} WHERE {column} = @value", ("@value", value));
        }

        protected void Execute(string sql, params (string Name, object Value)[] parameters)
        {
            using (var command = Wrapper.Command(sql, parameters))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Runs an INSERT and returns the id of the new row.
        /// </summary>
        protected long InsertRow(string sql, params (string Name, object Value)[] parameters)
        {
            // The appended SELECT runs on the same connection. It returns the rowid that the
            // INSERT just assigned, which becomes the record's Id.
            using (var command = Wrapper.Command(sql + "; SELECT last_insert_rowid()", parameters))
            {
                return (long)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// The reader is disposed before returning, so read must copy values out of the current row
        /// and not keep the reader.
        /// </summary>
        protected List<T> Select<T>(string sql, Func<SqliteDataReader, T> read, params (string Name, object Value)[] parameters)
        {
            var records = new List<T>();
            using (var command = Wrapper.Command(sql, parameters))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    records.Add(read(reader));
                }
            }
            return records;
        }

        protected static string Text(SqliteDataReader reader, int column)
        {
            // GetString does not accept NULL, so NULL columns map to a null string.
            return reader.IsDBNull(column) ? null : reader.GetString(column);
        }
    }
}
