/*
 * Tests how UpdateDataBase creates and upgrades the database. A first start fills five targets and
 * version settings. A lowered DB.VERSION makes it rebuild and drop user changes. An old schema is
 * upgraded in place with its rows kept. An unreadable file is reported and replaced.
 * CreateRawDatabase writes a database directly with SQLite to set up those states.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Data.Sqlite;
using Radar.DataObjects;
using Xunit;

namespace Radar.Tests
{
    public class LocalDBTests
    {
        /// <summary>
        /// CreateRawDatabase writes here and UpdateDataBase is expected to read the result, so this
        /// must be the file the context opens.
        /// </summary>
        private static readonly string DatabaseFile = Path.Combine(AppContext.BaseDirectory, "isostore", "Radar.sdf");

        /// <summary>
        /// Gives null when the key has no row.
        /// </summary>
        private static string Setting(string key)
        {
            return LocalDBDataContext.Current.RadarSettings.Where(s => s.Key == key).Select(s => s.Value).FirstOrDefault();
        }

        private static void CreateRawDatabase(params string[] sql)
        {
            var database = LocalDBDataContext.Current;
            // The context deletes its own database first so no old file or tables mix with the raw
            // statements.
            if (database.DatabaseExists())
                database.DeleteDatabase();
            Directory.CreateDirectory(Path.GetDirectoryName(DatabaseFile));
            // Pooling=False lets disposing the connection release the file, so the context can
            // open or delete it afterwards.
            using (var connection = new SqliteConnection("Data Source=" + DatabaseFile + ";Pooling=False"))
            {
                connection.Open();
                foreach (var statement in sql)
                {
                    var command = connection.CreateCommand();
                    command.CommandText = statement;
                    command.ExecuteNonQuery();
                }
            }
        }

        [Fact]
        public void FirstStartCreatesFiveTargetsAndOldVersionIsRecreated()
        {
            var database = LocalDBDataContext.Current;
            if (database.DatabaseExists())
                database.DeleteDatabase();

            database.UpdateDataBase();
            Assert.Equal(new[] { TargetTypes.Car, TargetTypes.Hotel, TargetTypes.Bicycle, TargetTypes.Camp, TargetTypes.Custom },
                database.RadarTargets.OrderBy(t => t.Id).Select(t => t.TargetType));
            Assert.Equal("5", Setting(RadarSetting.DbVersionKey));
            Assert.Equal("1", Setting(RadarSetting.DbSchemaVersionKey));

            // Selecting the car and lowering DB.VERSION to 4 makes the database look older and
            // changed by the user.
            var car = database.RadarTargets.First(t => t.TargetType == TargetTypes.Car);
            car.IsSelected = true;
            database.RadarSettings.First(s => s.Key == RadarSetting.DbVersionKey).Value = "4";
            database.SubmitChanges();

            // After the rebuild there are still five targets and none selected, so the old rows
            // were replaced, not migrated.
            database.UpdateDataBase();
            Assert.Equal(5, database.RadarTargets.Count());
            Assert.DoesNotContain(database.RadarTargets, t => t.IsSelected);
            Assert.Equal("5", Setting(RadarSetting.DbVersionKey));
        }

        [Fact]
        public void SchemaUpgradeKeepsTargets()
        {
            // This schema has no Photo column, no track point table and no schema-version setting.
            // Only DB.VERSION 5 is set, so the version check passes and only the schema upgrade
            // applies.
            CreateRawDatabase(
                "CREATE TABLE RadarTarget (Id INTEGER PRIMARY KEY AUTOINCREMENT, TargetType INTEGER, Latitude REAL, Longitude REAL, SetTime TEXT, IsSelected INTEGER, Distance REAL, Direction REAL)",
                "INSERT INTO RadarTarget (TargetType, Latitude, Longitude, SetTime, IsSelected, Distance, Direction) VALUES (4, 1.5, 2.5, '2012-02-18T10:00:00.0000000', 1, 0, 0)",
                "CREATE TABLE RadarSetting ([Key] TEXT PRIMARY KEY, Value TEXT)",
                "INSERT INTO RadarSetting VALUES ('DB.VERSION', '5')");

            var database = LocalDBDataContext.Current;
            database.UpdateDataBase();

            var bicycle = database.RadarTargets.Single();
            // The inserted row keeps its selection and latitude, unlike a version rebuild.
            Assert.True(bicycle.IsSelected);
            Assert.Equal(1.5, bicycle.Latitude);
            Assert.Equal("1", Setting(RadarSetting.DbSchemaVersionKey));

            // Writing Photo and a track point checks that the upgrade added the column and the
            // table.
            bicycle.Photo = "bicycle.jpg";
            database.RadarTrackPoints.InsertOnSubmit(new RadarTrackPoint { Latitude = 1.5, Longitude = 2.5 });
            database.SubmitChanges();
            // Leaves a freshly created database for the tests that follow.
            database.DeleteDatabase();
            database.UpdateDataBase();
        }

        [Fact]
        public void BrokenDatabaseIsReportedAndRecreated()
        {
            CreateRawDatabase();
            // The file keeps its name but no longer has SQLite content.
            File.WriteAllText(DatabaseFile, "this is not a database file, it only has a name that says so");
            // Removing any old LastBug.txt means its presence afterwards can only come from this
            // UpdateDataBase run.
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (store.FileExists("LastBug.txt"))
                    store.DeleteFile("LastBug.txt");
            }

            LocalDBDataContext.Current.UpdateDataBase();

            Assert.Equal(5, LocalDBDataContext.Current.RadarTargets.Count());
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                Assert.True(store.FileExists("LastBug.txt"));
                // Removed so the report is not left behind for other tests.
                store.DeleteFile("LastBug.txt");
            }
        }
    }
}
