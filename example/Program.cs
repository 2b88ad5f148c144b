/*
 * Opens the SQLite database in the folder from the first argument, or else the current directory.
 * It imports that same folder's legacy settings and prints the results of typed fetches, stores,
 * and scope sync checks. It then closes the database.
 */
using System;
using System.Threading.Tasks;
using com.sap.nw.nwbc.settings;
using com.sap.nw.nwbc.util.sqlite;

namespace Example
{
    /// <summary>
    /// Points the database at the folder given, imports that folder's legacy *.settings files,
    /// then stores and reads back a few settings.
    /// </summary>
    internal static class Program
    {
        private static async Task Main(string[] args)
        {
            var folder = args.Length > 0 ? args[0] : Environment.CurrentDirectory;
            // LoadDatabase reads DatabaseFolder when it runs, so the folder must be set first.
            SqliteWrapper.DatabaseFolder = folder;
            await SqliteWrapper.Instance.LoadDatabase(false);

            Console.WriteLine("MigrateSettings: " + await Settings.MigrateSettings(true, folder));
            Console.WriteLine("Imported Legacy Theme: " + Settings.Fetch("Theme", "(none)", "Legacy"));
            Console.WriteLine("Imported Legacy FontSize: " + Settings.Fetch("FontSize", 0, "Legacy"));
            Console.WriteLine("Store WindowCount: " + Settings.Store("WindowCount", "3"));
            Console.WriteLine("Fetch WindowCount: " + Settings.Fetch("WindowCount", 0));
            // Stored under "Ui." and fetched under "Ui". The tests expect a trailing dot to name
            // the same scope.
            Console.WriteLine("Store Ui.HighContrast: " + Settings.Store("HighContrast", "True", "Ui."));
            Console.WriteLine("Fetch Ui HighContrast: " + Settings.Fetch("HighContrast", false, "Ui"));
            // True here, because the Store above wrote "Ui" in this session. "Unknown" has no row,
            // so it is expected to be false.
            Console.WriteLine("IsScopeInSync Ui: " + Settings.IsScopeInSync("Ui"));
            Console.WriteLine("IsScopeInSync Unknown: " + Settings.IsScopeInSync("Unknown"));

            SqliteWrapper.Instance.CloseDatabase();
        }
    }
}
