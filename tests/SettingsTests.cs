/*
 * Exercises Settings end to end on the SqliteWrapper singleton, pointed at a temporary folder. It
 * covers typed store and fetch, refusals and defaults, cache behaviour, external calls that close
 * the connection, deletion, session sync and legacy file migration. The last test covers the
 * AccSettings round trip. Legacy files go into per-test subfolders of the database folder.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using com.sap.nw.nwbc.settings;
using com.sap.nw.nwbc.util.sqlite;
using com.sap.nw.nwbc.util.sqlite.DataRecords;
using Xunit;

namespace com.sap.nw.nwbc.settings.tests
{
    /// <summary>
    /// Settings keeps static caches, so all tests share one database file and run one at a time
    /// in this one class; each starts from empty tables.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// A new GUID per process keeps separate test runs from sharing a database file.
        /// </summary>
        private static readonly string DatabaseFolder = Path.Combine(Path.GetTempPath(), "settings-tests-" + Guid.NewGuid());

        /// <summary>
        /// Legacy files are named as a prefix, then this module name, then ".settings". The tests
        /// build names the same way.
        /// </summary>
        private static readonly string ModuleName = typeof(Settings).Assembly.ManifestModule.Name;

        private enum Mode { Off, On }

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test.
        /// LoadDatabase does nothing while the connection is open. It reopens the connection after
        /// a test that closed it.
        /// </summary>
        public SettingsTests()
        {
            SqliteWrapper.DatabaseFolder = DatabaseFolder;
            SqliteWrapper.Instance.LoadDatabase(false).Wait();
            Assert.True(Settings.DeleteAllSettings(false).Result);
            // Clearing Migrations lets MigrateSettings import again in each test.
            Assert.True(SqliteWrapper.Instance.DeleteFromTable(SqliteWrapper.Instance.Migrations.Table).Result);
        }

        private static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(DatabaseFolder, Guid.NewGuid().ToString())).FullName;
        }

        [Fact]
        public void StoreAndFetch_TypedValuesInOneScope()
        {
            // "Foo." and "Foo" are expected to name one scope, so "second" overwrites "first". A
            // fetch under "Foo-" still finds it.
            Assert.True(Settings.Store("Name", "first", "Foo."));
            Assert.True(Settings.Store("Name", "second", "Foo"));
            Assert.True(Settings.Store("Count", "42", "Foo"));
            Assert.True(Settings.Store("Flag", "True", "Foo"));
            Assert.True(Settings.Store("Ratio", 2.5.ToString(), "Foo"));
            Assert.True(Settings.Store("Mode", "On", "Foo"));
            // No scope is given. The fetch under "Main" expects that scope as the default.
            Assert.True(Settings.Store("Main", "main"));

            Assert.Equal("second", Settings.Fetch("Name", "", "Foo-"));
            Assert.Equal(42, Settings.Fetch("Count", 0, "Foo"));
            Assert.True(Settings.Fetch("Flag", false, "Foo"));
            Assert.Equal(2.5, Settings.Fetch("Ratio", 0.0, "Foo"));
            Assert.Equal(Mode.On, Settings.Fetch("Mode", Mode.Off, "Foo"));
            Assert.Equal("main", Settings.Fetch("Main", "", "Main"));
        }

        [Fact]
        public void StoreAndFetch_RefusalsAndDefaults()
        {
            Assert.False(Settings.Store("", "value", "Foo"));
            // A null value is stored. The fetch below expects "" rather than the default.
            Assert.True(Settings.Store("Empty", null, "Foo"));
            Assert.True(Settings.Store("Text", "abc", "Foo"));

            Assert.Equal("", Settings.Fetch("Empty", "default", "Foo"));
            Assert.Equal("default", Settings.Fetch("Missing", "default", "Foo"));
            Assert.Equal("default", Settings.Fetch("Text", "default", "Unknown"));
            // "abc" cannot become an int, so the default 7 is expected.
            Assert.Equal(7, Settings.Fetch("Text", 7, "Foo"));
            Assert.Equal("default", Settings.Fetch("", "default", "Foo"));
        }

        [Fact]
        public void Fetch_MissIsCachedUntilStore()
        {
            Assert.True(Settings.Store("Other", "x", "Foo"));
            // This miss comes before the key exists. The fetch after the Store must not return the
            // remembered miss.
            Assert.Equal("default", Settings.Fetch("Later", "default", "Foo"));

            Assert.True(Settings.Store("Later", "set", "Foo"));

            Assert.Equal("set", Settings.Fetch("Later", "default", "Foo"));
        }

        [Fact]
        public async Task StoreExternalAndFetchExternal_CloseTheDatabase()
        {
            // Both external calls are expected to leave the connection closed. The next test's
            // constructor reopens it.
            Assert.True(await Settings.StoreExternal("Key", "external", "Ext"));
            Assert.False(SqliteWrapper.Instance.IsConnectionOpen);

            Assert.Equal("external", await Settings.FetchExternal("Key", "", "Ext"));
            Assert.False(SqliteWrapper.Instance.IsConnectionOpen);
        }

        [Fact]
        public void DeleteSettings_RemovesOneScope()
        {
            Assert.True(Settings.Store("Key", "gone", "Doomed"));
            Assert.True(Settings.Store("Key", "kept", "Kept"));

            Assert.True(Settings.DeleteSettings("Doomed"));
            Assert.False(Settings.DeleteSettings("Doomed"));

            Assert.Equal("default", Settings.Fetch("Key", "default", "Doomed"));
            Assert.Equal("kept", Settings.Fetch("Key", "default", "Kept"));
        }

        [Fact]
        public async Task DeleteAllSettings_EmptiesTablesAndSettingsFiles()
        {
            var folder = NewFolder();
            // Only the file matching the module-name pattern is expected to be deleted; other.txt
            // must remain.
            File.WriteAllText(Path.Combine(folder, "Foo" + ModuleName + ".settings"), "<configuration />");
            File.WriteAllText(Path.Combine(folder, "other.txt"), "kept");
            Assert.True(Settings.Store("Key", "value", "Foo"));
            // The id is taken before deletion, because the scope row disappears with it.
            var oldScopeId = SqliteWrapper.Instance.Scopes.GetRecordForScopeByName("Foo").Id;

            Assert.True(await Settings.DeleteAllSettings(true, folder));

            Assert.Empty(SqliteWrapper.Instance.Scopes.GetAllScopes());
            Assert.Null(SqliteWrapper.Instance.Settings.GetRecordForKey("Key", oldScopeId));
            Assert.Equal(new[] { Path.Combine(folder, "other.txt") }, Directory.GetFiles(folder));
            Assert.Equal("default", Settings.Fetch("Key", "default", "Foo"));

            // After a full delete, storing must create a new scope and not reuse a cached one.
            Assert.True(Settings.Store("Key", "again", "Foo"));
            Assert.Equal("again", Settings.Fetch("Key", "default", "Foo"));
        }

        [Fact]
        public void IsScopeInSync_OnlyForScopesWrittenInThisSession()
        {
            Assert.True(Settings.Store("Key", "value", "Fresh"));
            // Inserted directly, with a session id other than this run's, so the scope exists but
            // is not in sync.
            SqliteWrapper.Instance.Scopes.InsertSync(new ScopesRecord
            {
                Name = "Earlier",
                SessionId = "an earlier session",
                DateAdded = DateTime.UtcNow,
                Timestamp = DateTime.UtcNow
            });

            Assert.True(Settings.IsScopeInSync("Fresh"));
            Assert.False(Settings.IsScopeInSync("Earlier"));
            Assert.False(Settings.IsScopeInSync("Unknown"));
        }

        [Fact]
        public async Task MigrateSettings_ImportsRecentFilesOnce()
        {
            var folder = NewFolder();
            // "%20" is expected to decode to a space and the trailing "_" to be dropped, giving
            // scope "Foo Bar".
            var recent = Path.Combine(folder, "Foo%20Bar_" + ModuleName + ".settings");
            var old = Path.Combine(folder, "Old" + ModuleName + ".settings");
            File.WriteAllText(recent, "<configuration><setting name=\"Theme\" value=\"Dark\"/><setting name=\"Size\" value=\"12\"/></configuration>");
            File.WriteAllText(old, "<configuration><setting name=\"Theme\" value=\"Light\"/></configuration>");
            // Seven months old: its values are expected to be skipped, yet the file is still
            // deleted.
            File.SetLastWriteTime(old, DateTime.Now.AddMonths(-7));
            // Malformed XML must not make the migration as a whole return false.
            File.WriteAllText(Path.Combine(folder, "Bad" + ModuleName + ".settings"), "<configuration><setting");

            Assert.True(await Settings.MigrateSettings(true, folder));

            Assert.Equal("Dark", Settings.Fetch("Theme", "", "Foo Bar"));
            Assert.Equal(12, Settings.Fetch("Size", 0, "Foo Bar"));
            Assert.Equal("default", Settings.Fetch("Theme", "default", "Old"));
            Assert.False(File.Exists(recent));
            Assert.False(File.Exists(old));

            File.WriteAllText(recent, "<configuration><setting name=\"Theme\" value=\"Blue\"/></configuration>");
            // The migration is already recorded, so a second run returns false and the new "Blue"
            // file is not read.
            Assert.False(await Settings.MigrateSettings(true, folder));
            Assert.Equal("Dark", Settings.Fetch("Theme", "", "Foo Bar"));
        }

        [Fact]
        public void AccSettings_RoundTripThroughInstanceKeepsEveryField()
        {
            var original = new AccSettings
            {
                IsRtl = true,
                IsAccMode = true,
                IsAnimatedFocusOn = true,
                Theme = "contrast",
                FontSize = 18.5,
                OpticalZoom = 1.25,
                BrandingImageFileLocation = "/images/brand.png",
                AllowDataExtraction = true,
                CustomTheme = "custom",
                CustomThemeFileLocation = "/themes/custom.css"
            };

            Settings.Instance.AccSettings = AccSettingsC.ConvertToAccSettingC(original);
            var roundTrip = Settings.Instance.AccSettings.ConvertToAccSettings();

            var text = original.ToString();
            foreach (var field in typeof(AccSettings).GetFields())
            {
                // Every field is set to a non-default value, so the round-trip check cannot pass
                // by accident.
                Assert.NotEqual(field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null, field.GetValue(original));
                Assert.Equal(field.GetValue(original), field.GetValue(roundTrip));
                // ToString is expected to contain each field as "Name: value".
                Assert.Contains(field.Name + ": " + field.GetValue(original), text);
            }
        }
    }
}
