using com.sap.nw.nwbc.util.trace;
using com.sap.nw.nwbc.util.trace.ambit;

namespace com.sap.nw.nwbc.util.sqlite.Internals
{
    /// <summary>
    /// Verbose trace lines of the database layer.
    /// </summary>
    public static class SqliteTrace
    {
        public static void Write(string message)
        {
            Log<Ambits.Sqlite>.Verbose(message);
        }
    }
}
