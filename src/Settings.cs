/*
 * Stores string key/value settings grouped by named scopes in SQLite tables through SqliteWrapper,
 * and imports legacy XML .settings files once. Two static caches sit in front of the database: a
 * scope-name-to-id dictionary loaded lazily from the Scopes table, and a set of scope/key pairs
 * already found to have no stored value. Store and Fetch normalize the scope name the same way and
 * resolve its id through the dictionary before they read or write the Settings table. Both keep
 * the caches in step with the table, and the delete methods clear them. The External variants open
 * and close the database around a single call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;

using com.sap.nw.nwbc.util;
using com.sap.nw.nwbc.util.sqlite;
using com.sap.nw.nwbc.util.sqlite.DataRecords;
using com.sap.nw.nwbc.util.sqlite.Internals;
using com.sap.nw.nwbc.util.sqlite.Tables;
using com.sap.nw.nwbc.util.trace;
using com.sap.nw.nwbc.util.trace.ambit;

namespace com.sap.nw.nwbc.settings
{
    public class Settings
    {
        /// <summary>
        /// Created lazily by Instance; none of the static methods in this class use it, so it only
        /// carries per-instance state such as AccSettings.
        /// </summary>
        private static Settings _instance;

        /// <summary>
        /// Dictionary to store all known scopes with ScopeId in memory
        /// </summary>
        private static Dictionary<string, long> _ListOfScopes;

        /// <summary>
        /// ConcurrentDictionary to store all unused keys in memory
        /// </summary>
        private static readonly ConcurrentDictionary<string, bool> _ListOfUnusedKeys = new ConcurrentDictionary<string, bool>();
        
        public static Settings Instance
        {
            get 
            {
                // Created on the first read of Instance; later reads return the same object.
                return _instance ?? (_instance = new Settings());
            }
        }

        public static string ConnectionUsers = "ConnectionUsers";

        /// <summary>
        /// Substituted whenever a caller passes an unset scope: in Store, Fetch, DeleteSettings and
        /// IsScopeInSync, and for migrated files whose name reduces to nothing.
        /// </summary>
        internal const string _MainScope = "Main";

        /// <summary>
        /// Only InitScopes sets this, after it reads the Scopes table over an open connection. Once
        /// true, the dictionary is never reloaded from the table, even after DeleteAllSettings
        /// empties it; it then grows only through GetScopeId and MigrateSettings.
        /// </summary>
        private static bool _scopesInitializedFromDb = false;

        /// <summary>
        /// Holds the internal accessibility form; AccSettingsC converts it to and from the public
        /// AccSettings.
        /// </summary>
        internal AccSettingsC AccSettings { get; set; }

        /// <summary>
        /// Opens the database, reads through the synchronous Fetch&lt;T&gt; and closes it again, so
        /// the caller gets the typed value or defaultValue without managing the connection. An
        /// exception from LoadDatabase propagates to the caller, while failures inside Fetch fall
        /// back to the default.
        /// </summary>
        public static async Task<T> FetchExternal<T>(string key, T defaultValue, string scope = "")
        {
            await SqliteWrapper.Instance.LoadDatabase(false);
            T result = Fetch(key, defaultValue, scope);
            SqliteWrapper.Instance.CloseDatabase();
            
            // Manually trigger the garbage collector so the
            // database file can be moved or deleted file after process terminates
            GC.Collect();
            GC.WaitForPendingFinalizers();
            
            return result;
        }

        /// <summary>
        /// Same open, write, close sequence as FetchExternal; the returned flag is Store's result.
        /// </summary>
        public static async Task<bool> StoreExternal(string key, string value, string scope = "")
        {
            await SqliteWrapper.Instance.LoadDatabase(false);
            bool result = Store(key, value, scope);
            SqliteWrapper.Instance.CloseDatabase();
            
            // Manually trigger the garbage collector so the
            // database file can be moved or deleted file after process terminates
            GC.Collect();
            GC.WaitForPendingFinalizers();
            
            return result;
        }

        /// <summary>
        /// Converts the raw stored string to T. Enums go through Enum.Parse, which accepts a member
        /// name or a numeric string; all other types go through Convert.ChangeType. For example,
        /// "42" with T int gives 42, while "abc" with T int throws FormatException, which is logged
        /// and answered with defaultValue.
        /// </summary>
        public static T Fetch<T>(string key, T defaultValue, string scope = "")
        {
            try
            {
                var result = Fetch(key, scope);
                // Null means no row, an unset key, an unknown scope or a failed read; in every one
                // of these cases defaultValue is returned unconverted.
                if (result != null)
                {
                    SqliteTrace.Write($"Found a value for the given key and scope => {result}");
                    
                    if (typeof(T).IsEnum)
                    {
                        return (T)Enum.Parse(typeof(T), result);
                    }
                    
                    return (T) Convert.ChangeType(result, typeof(T));
                }
            }
            catch (Exception e)
            {
                Log<Ambits.Sqlite>.Warn(e.Message, " => Something went wrong when calling Settings.Fetch() method");
            }

            return defaultValue;
        }
        
        /// <summary>
        /// Upserts one value, then clears the scope/key pair from the miss cache that Fetch fills,
        /// so a key that previously read as missing is visible to the next Fetch. Returns true
        /// after the insert or update; it returns false for an unset key or when an exception is
        /// logged.
        /// </summary>
        public static bool Store(string key, string value, string scope = "")
        {
            // The trace shows Main for an unset scope, matching the substitution below.
            using (new Footprint<Ambits.Sqlite>(null, " key=", key, ", value=", value, ", scope=", scope.IsSet() ? scope : _MainScope))
            {
                if (!key.IsSet())
                {
                    SqliteTrace.Write($"Key is not set, cannot store a value without a given key.");
                    return false;
                }

                try
                {
                    if (!scope.IsSet())
                    {
                        scope = _MainScope;
                    }

                    // TrimEnd strips any run of trailing dots, underscores and hyphens, so
                    // "Orders._-" becomes "Orders". Fetch applies the same steps, so both methods
                    // resolve the same scope.
                    scope = scope.TrimEnd('.', '_', '-');

                    // Fetch ScopeId from dictionary or write a new Scopes record
                    var scopeId = GetScopeId(scope);

                    // A null value is stored as an empty string, so a later Fetch finds a row and
                    // returns "" rather than the default.
                    if (value == null)
                    {
                        value = String.Empty;
                    }

                    // Updating an existing row in place keeps one row per key and scope instead of
                    // adding a second one.
                    var settingsRecord
                        = SqliteWrapper.Instance.Settings.GetRecordForKey(key, scopeId);
                    if (settingsRecord != null)
                    {
                        SqliteTrace.Write($"Found an existing record for key={key} and scope={scope}. Update value");
                        settingsRecord.Value = value;
                        // Every update re-stamps the row with the current session id.
                        settingsRecord.SessionId = SqliteWrapper.Instance.SessionId;
                        SqliteWrapper.Instance.Settings.UpdateSync(settingsRecord, true);
                    }
                    else
                    {
                        SqliteTrace.Write($"No record found for key={key} and scope={scope}. Insert new record");
                        var record = new SettingsRecord()
                        {
                            ScopeId = scopeId,
                            Key = key,
                            Value = value,
                            SessionId = SqliteWrapper.Instance.SessionId,
                            Timestamp = DateTime.UtcNow
                        };
                        SqliteWrapper.Instance.Settings.InsertSync(record);
                    }

                    // Remove key from unused keys cache as value was set
                    _ListOfUnusedKeys.TryRemove(scopeId + "#" + key, out var _);
                    
                    return true;
                }
                catch (Exception e)
                {
                    Log.LogException(e, "Failed to store setting: " + key + "=" + value);
                }

                return false;
            }
        }

        /// <summary>
        /// Deletes a scope's settings rows before the Scopes row they reference, then drops the
        /// scope from the dictionary. It returns true only if the scope existed. Unlike Store and
        /// Fetch, the name is not trimmed, so "Orders." looks for a scope literally named
        /// "Orders.".
        /// </summary>
        public static bool DeleteSettings(string scope)
        {
            using (new Footprint<Ambits.Sqlite>(null, " scope=", scope.IsSet() ? scope : _MainScope))
            {
                try
                {
                    if (!scope.IsSet())
                    {
                        scope = _MainScope;
                    }
                    
                    var scopeRecord = SqliteWrapper.Instance.Scopes.GetRecordForScopeByName(scope);
                    if (scopeRecord != null)
                    {
                        SqliteTrace.Write($"The given scope exists. Try to delete all settings for the given scope {scope}");
                        SqliteWrapper.Instance.Settings.DeleteSync("ScopeId", scopeRecord.Id);
                        SqliteWrapper.Instance.Scopes.DeleteSync("Id", scopeRecord.Id);

                        // Update the cached list of scopes in memory
                        if (_ListOfScopes != null && _ListOfScopes.ContainsKey(scope))
                        {
                            _ListOfScopes.Remove(scope);
                        }
                        
                        return true;
                    }

                    SqliteTrace.Write($"Cannot find the given scope.");
                }
                catch (Exception e)
                {
                    Log.LogException(e, "Failed to delete settings for scope = " + scope + ".");
                }

                return false;
            }
        }
        
        /// <summary>
        /// Empties both caches and both tables. result stays true only if both DeleteFromTable
        /// calls return true: true combined with false gives false. With deleteFiles it also
        /// removes *.settings files, either from the default application-data subfolder or from
        /// settingsFolder when that is set.
        /// </summary>
        public static async Task<bool> DeleteAllSettings(bool deleteFiles, string settingsFolder = "")
        {
            using (new Footprint<Ambits.Sqlite>(null, " deleteFiles=", deleteFiles))
            {
                try
                {
                    var result = true;

                    // The dictionary is still null if InitScopes has never run.
                    if (_ListOfScopes != null)
                    {
                        _ListOfScopes.Clear();
                    }

                    if (_ListOfUnusedKeys != null)
                    {
                        _ListOfUnusedKeys.Clear();
                    }

                    result &= await SqliteWrapper.Instance.DeleteFromTable(SqliteWrapper.Instance.Settings.Table);
                    result &= await SqliteWrapper.Instance.DeleteFromTable(SqliteWrapper.Instance.Scopes.Table);

                    if (deleteFiles)
                    {
                        var folderName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SAP\\NWBC");
                        if (settingsFolder.IsSet())
                        {
                            folderName = settingsFolder;
                        }

                        // GetFiles throws when the folder does not exist. The exception is caught
                        // below and the method returns false, even though both tables were already
                        // emptied.
                        string[] fileList = Directory.GetFiles(folderName, "*.settings");
                        foreach (string file in fileList) 
                        {
                            // Delete the file
                            File.Delete(file);
                        }
                    }

                    return result;
                }
                catch (Exception e)
                {
                    Log.LogException(e, "Failed to delete all data from tables Settings and Scopes.");
                }

                return false;
            }
        }

        /// <summary>
        /// Returns true only when the scope's Scopes row carries the wrapper's current session id;
        /// a missing scope, another session id or an exception yields false. The name is not
        /// trimmed here.
        /// </summary>
        public static bool IsScopeInSync(string scope)
        {
            using (new Footprint<Ambits.Sqlite>(null, " scope=", scope.IsSet() ? scope : _MainScope))
            {
                try
                {
                    if (!scope.IsSet())
                    {
                        scope = _MainScope;
                    }

                    var scopeRecord = SqliteWrapper.Instance.Scopes.GetRecordForScopeByName(scope);
                    if (scopeRecord != null)
                    {
                        // SessionId is written into a Scopes row when GetScopeId or
                        // MigrateSettings creates it.
                        if (scopeRecord.SessionId == SqliteWrapper.Instance.SessionId)
                        {
                            return true;
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.LogException(e, "Failed to check sync state for scope = " + scope + ".");
                }

                return false;
            }
        }

        /// <summary>
        /// Raw lookup behind Fetch&lt;T&gt;; it returns the stored string or null. A scope missing
        /// from the dictionary skips the query, and so does a key listed as a miss. For example,
        /// with scope id 3 and key "Width", the first miss adds "3#Width", and later calls skip the
        /// database until Store or DeleteAllSettings removes that entry.
        /// </summary>
        private static string Fetch(string key, string scope = "")
        {
            try
            {
                if (!scope.IsSet())
                {
                    scope = _MainScope;
                }
                
                scope = scope.TrimEnd('.', '_', '-');

                // Fills the dictionary on first use; with the connection closed it stays empty,
                // and every lookup returns null.
                InitScopes();

                // Fetch never creates a scope, unlike Store through GetScopeId, so reading an
                // unknown scope leaves the Scopes table unchanged.
                if (key.IsSet() && _ListOfScopes.ContainsKey(scope))
                {
                    long scopeId = _ListOfScopes[scope];
                    if (!_ListOfUnusedKeys.ContainsKey(scopeId + "#" + key))
                    {
                        SqliteTrace.Write($"Call GetRecordForKey and access the settings database table with key={key} and scope={scope}");

                        var settingsRecord
                            = SqliteWrapper.Instance.Settings.GetRecordForKey(key, scopeId);
                        if (settingsRecord != null)
                        {
                            return settingsRecord.Value;
                        }
                        // Only a query that returns no row is cached as a miss. An exception skips
                        // this line, so the pair is not cached and the next Fetch queries again.
                        _ListOfUnusedKeys.TryAdd(scopeId + "#" + key, true);
                    }
                    else
                    {
                        SqliteTrace.Write($"Skip database call, because we already know that value is not available for key={key} and scope={scope}");
                    }
                }
            }
            catch (Exception e)
            {
                Log.LogException(e, "Failed to fetch setting: " + key);
            }

            return null;
        }

        /// <summary>
        /// Internal method to initialize scopes in memory.
        /// </summary>
        private static void InitScopes()
        {
            // Once scopes have been loaded from the database, later calls rely only on the
            // in-memory dictionary, which Store, GetScopeId, DeleteSettings and MigrateSettings keep
            // up to date.
            if (_scopesInitializedFromDb)
            {
                return;
            }

            // With the connection closed nothing is loaded and the flag stays false, so the first
            // call after the database opens performs the load. Meanwhile an empty dictionary keeps
            // callers from dereferencing null.
            if (SqliteWrapper.Instance.IsConnectionOpen)
            {
                var listOfScopes = SqliteWrapper.Instance.Scopes.GetAllScopes();
                if (listOfScopes != null)
                {
                    if (_ListOfScopes == null)
                    {
                        _ListOfScopes = new Dictionary<string, long>();
                    }

                    foreach (var sr in listOfScopes)
                    {
                        // Entries already present win. This keeps ids that GetScopeId added before
                        // the load and stops Dictionary.Add from throwing on a duplicate name.
                        if (!_ListOfScopes.ContainsKey(sr.Name))
                        {
                            _ListOfScopes.Add(sr.Name, sr.Id);
                        }
                    }
                }

                // Set even when GetAllScopes returned null, so that result is never retried.
                _scopesInitializedFromDb = true;
            }
            else
            {
                if (_ListOfScopes == null)
                {
                    _ListOfScopes = new Dictionary<string, long>();
                }
            }
        }

        /// <summary>
        /// Internal method to get value for a given Scope key. It also
        /// insert a new Scopes if it's unknown.
        /// </summary>
        private static long GetScopeId(string scope)
        {
            // Resolves a normalized scope name to its id: first from the dictionary, then from the
            // Scopes table, and finally by inserting a new row. The id is cached so that later
            // calls take the first path.
            InitScopes();

            long scopeId;

            if (_ListOfScopes != null && _ListOfScopes.ContainsKey(scope))
            {
                scopeId = _ListOfScopes[scope];

                // Even on the cached path, every Store calls UpdateScope with the id.
                SqliteWrapper.Instance.Scopes.UpdateScope(scopeId);
            }
            else
            {
                // A name missing from the dictionary can still exist in the table, for instance
                // when the dictionary was created while the connection was closed. Querying first
                // avoids inserting a second row with the same name.
                var scopeRecord = SqliteWrapper.Instance.Scopes.GetRecordForScopeByName(scope);
                if (scopeRecord == null)
                {
                    // Create a new Scope record
                    scopeRecord = new ScopesRecord()
                    {
                        Name = scope,
                        SessionId = SqliteWrapper.Instance.SessionId,
                        DateAdded = DateTime.UtcNow,
                        Timestamp = DateTime.UtcNow
                    };

                    SqliteWrapper.Instance.Scopes.InsertSync(scopeRecord);

                    // The ?. skips caching when the dictionary is null, which happens only when
                    // the first load found an open connection but GetAllScopes returned null.
                    _ListOfScopes?.Add(scopeRecord.Name, scopeRecord.Id);
                    scopeId = scopeRecord.Id;
                    SqliteTrace.Write($"New Scope record with Name {scopeRecord.Name} was written into Scopes table.");
                }
                else
                {
                    _ListOfScopes?.Add(scopeRecord.Name, scopeRecord.Id);
                    scopeId = scopeRecord.Id;
                }
            }

            return scopeId;
        }
        
        /// <summary>
        /// One-time import of legacy XML *.settings files into the Scopes and Settings tables. It
        /// returns false when the import is already done, and true otherwise. That includes the
        /// case where the folder does not exist, in which no Migrations row is written.
        /// </summary>
        public static async Task<bool> MigrateSettings(bool deleteFiles = true, string settingsFolder = "")
        {
            using (new Footprint())
            {
                var migrationRecord = await SqliteWrapper.Instance.Migrations.GetRecordForTableName(SqliteWrapper.Instance.Settings.Table);
                // Both conditions are required: a Migrations row without the Settings table falls
                // through and scans the files again.
                if (migrationRecord != null && SqliteWrapper.Instance.Settings.TableExists)
                {
                    Log<Ambits.Runtime>.Infrastructure("Migration Record and settings table found in SQLite database. Migration already done.");
                    return false;
                }
                
                var folderName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SAP\\NWBC");
                if (settingsFolder.IsSet())
                {
                    folderName = settingsFolder;
                }

                
                string migrationFile = Path.Combine(folderName, "__migrationLog.txt");
                if (Directory.Exists(folderName))
                {
                    var listOfSettingsFiles = Directory.EnumerateFiles(folderName, "*.settings", SearchOption.TopDirectoryOnly).ToList();
                    
                    // A log file from an earlier run counts as proof of migration. The Migrations
                    // row is added if it is missing, so the next call stops at the first check
                    // when the table exists.
                    if (File.Exists(migrationFile))
                    {
                        Log<Ambits.Runtime>.Verbose("Migration of settings already done.");
                        if (migrationRecord == null)
                        {
                            migrationRecord = new MigrationsRecord(SqliteWrapper.Instance.Settings.Table);
                            await SqliteWrapper.Instance.Migrations.Insert(migrationRecord);
                        }
                        return false;
                    }
                    
                    Log<Ambits.Runtime>.Infrastructure($"Do migration of {listOfSettingsFiles.Count} settings files.");
                    int countOfAllSettings = 0;
                    string migrationLog = "";
                    // This module file name is the part stripped from each settings file name to
                    // obtain its scope.
                    string moduleName = Assembly.GetExecutingAssembly().ManifestModule.Name;

                    foreach (var settingsFile in listOfSettingsFiles)
                    {
                        FileInfo fileInfo = new FileInfo(settingsFile);

                        migrationLog += fileInfo.FullName + "\n";
                        migrationLog += $"LastWriteTime: {fileInfo.LastWriteTime}";

                        // Files not written during the last six months are deleted without being
                        // imported, whatever deleteFiles says.
                        if (fileInfo.LastWriteTime < DateTime.Now.AddMonths(-6))
                        {
                            migrationLog += "Skip settings file => LastWriteTime is older than 6 months\n";
                            migrationLog += "\n\nDelete settings file " + settingsFile;
                            File.Delete(settingsFile);
                            continue;
                        }

                        // With module name "Host.exe", "Orders.Host.exe.settings" becomes
                        // "Orders." and "Host.exe.settings" becomes "", which maps to Main.
                        var scope = fileInfo.Name.Replace(moduleName + ".settings", "");
                        if (!scope.IsSet())
                        {
                            scope = _MainScope;
                        }

                        // Trimming runs before URL decoding, so "Orders." becomes "Orders", while
                        // "A%2E" is not trimmed and decodes to "A.", keeping the trailing dot.
                        scope = scope.TrimEnd('.', '_', '-');
                        scope = ConvertUtils.UrlDecode(scope);

                        var scopeRecord = SqliteWrapper.Instance.Scopes.GetRecordForScopeByName(scope);
                        if (scopeRecord == null)
                        {
                            // Create a new Scope record
                            scopeRecord = new ScopesRecord()
                            {
                                Name = scope,
                                SessionId = SqliteWrapper.Instance.SessionId,
                                DateAdded = DateTime.UtcNow,
                                Timestamp = DateTime.UtcNow
                            };

                            await SqliteWrapper.Instance.Scopes.Insert(scopeRecord);
                            _ListOfScopes?.Add(scopeRecord.Name, scopeRecord.Id);

                            migrationLog += "\n New Scope record with Name " + scopeRecord.Name + " was written into Scopes table.";
                        }

                        var scopeId = scopeRecord.Id;

                        var count = 0;
                        // FileShare.ReadWrite lets the file be read while another handle has it
                        // open for writing.
                        using (var fs = new FileStream(fileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            using (var streamReader = new StreamReader(fs))
                            {
                                var xmlDataDoc = new XmlDocument();
                                // A null XmlResolver stops Load from resolving external resources
                                // such as DTDs or external entities.
                                xmlDataDoc.XmlResolver = null;
                                try
                                {
                                    xmlDataDoc.Load(streamReader);
                                }
                                catch (XmlException e)
                                {
                                    // A malformed file is skipped and kept, so the other files
                                    // are still imported and the migration is recorded.
                                    Log.LogException(e, "Skip settings file " + settingsFile);
                                    migrationLog += "\nSkip settings file => it is not valid XML\n\n";
                                    continue;
                                }
                                // Closing right after parsing releases the file handle before the
                                // rows are inserted and the file deleted; the enclosing using
                                // blocks then dispose objects that are already closed.
                                streamReader.Close();
                                fs.Close();

                                // Only direct children of the root configuration element are read.
                                // Each child becomes one row built from its name and value
                                // attributes, with no check against rows already in the table.
                                var rootNode = xmlDataDoc.SelectSingleNode("/configuration");
                                if (rootNode != null)
                                {
                                    foreach (XmlNode settingNode in rootNode.ChildNodes)
                                    {
                                        var record = new SettingsRecord();
                                        record.ScopeId = scopeId;
                                        record.Key = settingNode.GetAttribute("name");
                                        record.Value = settingNode.GetAttribute("value");
                                        record.SessionId = SqliteWrapper.Instance.SessionId;
                                        // The timestamp keeps the file's last write time instead
                                        // of the import time.
                                        record.Timestamp = fileInfo.LastWriteTime;

                                        migrationLog += "\n  Scope = " + scope;
                                        migrationLog += "\n  Key = " + record.Key;
                                        migrationLog += "\n  Value = " + record.Value;
                                        migrationLog += "\n New setting for Scope " + scope +  " with Key " + record.Key + " will be written into Settings table.";
                                        
                                        await SqliteWrapper.Instance.Settings.Insert(record);
                                        count++;
                                    }
                                }
                                
                                migrationLog += $"\n\nCount of settings in current file: {count}";
                                countOfAllSettings += count;
                            }
                        }
                        
                        // Files that failed to parse left the loop through continue, so they are
                        // never deleted here.
                        if (deleteFiles)
                        {
                            migrationLog += "\n\nDelete settings file " + settingsFile;
                            File.Delete(settingsFile);
                        }
                        
                        migrationLog += "\n\n-------------------------------------\n\n";
                    }

                    // The log file is written only when settings were imported or no files were
                    // found. When files existed but yielded no settings (all stale, invalid or
                    // empty), no log is written, although the Migrations row below is still
                    // inserted.
                    if (countOfAllSettings > 0)
                    {
                        Log<Ambits.Runtime>.Infrastructure($"Successfully migrated {countOfAllSettings} settings. Created log file {migrationFile}");
                        File.WriteAllText(migrationFile, migrationLog + $"Migration done\nTimestamp: {DateTime.Now}\nCount of all settings: {countOfAllSettings}");
                    } else if (listOfSettingsFiles.Count == 0)
                    {
                        Log<Ambits.Runtime>.Infrastructure("No .settings file detected. No migration needed. Create log file");
                        File.WriteAllText(migrationFile, migrationLog + $"No .settings files found - no migration needed.\nTimestamp: {DateTime.Now}");
                    }
                    else
                    {
                        Log<Ambits.Runtime>.Verbose("No .settings were found or something went wrong. We migrated 0 settings");
                    }

                    // Reached for all three outcomes above; with the Settings table present, this
                    // row makes the next call return false at the first check.
                    migrationRecord = new MigrationsRecord(SqliteWrapper.Instance.Settings.Table);
                    await SqliteWrapper.Instance.Migrations.Insert(migrationRecord);
                }
            }

            return true;
        }
    }
}
