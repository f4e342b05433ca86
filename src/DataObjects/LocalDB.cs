/*
 * Manages the app's local database file in isolated storage through one shared context over the
 * target, track point and settings tables. UpdateDataBase either creates and seeds a missing file,
 * or migrates the schema and then checks the data version. Both versions are kept as rows in the
 * settings table. An outdated data version, or any failure during the update, deletes the file and
 * recreates it with default content.
 */
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Linq;
using Microsoft.Phone.Data.Linq;
using System;

namespace Radar.DataObjects
{
    /// <summary>
    /// Класс контроля данных истории и базы целей.
    /// </summary>
    public class LocalDBDataContext : DataContext
    {
        // Pass the connection string to the base class.
        private LocalDBDataContext(string fileOrConnection) : base(fileOrConnection)
        {
        }
        /// <summary>
        /// Built once by the static constructor, so every caller of Current shares this context and
        /// its pending changes.
        /// </summary>
        private static readonly LocalDBDataContext current;
        private const string DBConnectionString = "Data Source=isostore:/Radar.sdf";

        /// <summary>
        /// Stored under DbVersionKey. A stored value below this makes UpdateData delete the file
        /// and reseed it, so raising this number discards the user's targets.
        /// </summary>
        public const int ActualDBVersion = 5;
        public const int ActualDBSchemaVersion = 1;


        // Specify a table for the targets.
        public Table<RadarTarget> RadarTargets;
        public Table<RadarTrackPoint> RadarTrackPoints;
        public Table<RadarSetting> RadarSettings;


        public static LocalDBDataContext Current
        {
            get { return current; }
        }

        static LocalDBDataContext()
        {
            current = new LocalDBDataContext(DBConnectionString);
        }

        private void CreateNewDatabase()
        {
            CreateDatabase();

            Initialize();
        }

        private void Initialize()
        {
            // Five default targets, one per type. They are written only when the SetSetting calls
            // below submit, because SetSetting runs SubmitChanges itself.
            RadarTargets.InsertOnSubmit(new RadarTarget { TargetType = TargetTypes.Car });
            RadarTargets.InsertOnSubmit(new RadarTarget { TargetType = TargetTypes.Hotel });
            RadarTargets.InsertOnSubmit(new RadarTarget { TargetType = TargetTypes.Bicycle });
            RadarTargets.InsertOnSubmit(new RadarTarget { TargetType = TargetTypes.Camp });
            RadarTargets.InsertOnSubmit(new RadarTarget { TargetType = TargetTypes.Custom });

            SetDBVersion(ActualDBVersion);
            SetSchemaVersion(ActualDBSchemaVersion);
            SubmitChanges();
        }

        /// <summary>
        /// Startup entry point. Schema steps run before the data version check, so an old file gets
        /// its settings table before versions are read. Any exception deletes and recreates the
        /// file, losing stored targets and track points.
        /// </summary>
        public void UpdateDataBase()
        {
            try
            {
                if (!DatabaseExists())
                {
                    CreateNewDatabase();
                    return;
                }

                UpdateSchema();

                UpdateData();
            }
            catch (Exception ex)
            {
                BugReporter.ReportException(ex, "database update");

                // Что-то пошло не так. БД совсем испохаблена.
                // Пересоздаём её!

                if (this.DatabaseExists())
                    this.DeleteDatabase();

                //   Создаём новую базу данных
                this.CreateNewDatabase();
            }
        }

        /// <summary>
        /// Example: a file storing DbVersion 4 has 4 &lt; 5, so it is deleted and rebuilt with the
        /// five default targets. A missing or unreadable value counts as 0 and leads to the same
        /// rebuild.
        /// </summary>
        private void UpdateData()
        {
            if (GetDBVersion() < ActualDBVersion)
            {
                if (this.DatabaseExists())
                    this.DeleteDatabase();

                CreateNewDatabase();

                SetDBVersion(ActualDBVersion);
            }
        }

        private void UpdateSchema()
        {
            // Each addition sits in its own try block, so one that throws because it already
            // exists does not stop the others. The schema version is set to 1 even if all three
            // fail.
            if (GetSchemaVersion() < 1)
            {
                // Version update
                // add radar track point
                try
                {
                    DatabaseSchemaUpdater dbUpdater = this.CreateDatabaseSchemaUpdater();

                    dbUpdater.AddTable<RadarTrackPoint>();

                    dbUpdater.Execute();
                }
                catch
                {
                }

                try
                {
                    DatabaseSchemaUpdater dbUpdater = this.CreateDatabaseSchemaUpdater();

                    dbUpdater.AddTable<RadarSetting>();

                    dbUpdater.Execute();
                }
                catch
                {
                }

                try
                {
                    DatabaseSchemaUpdater dbUpdater = this.CreateDatabaseSchemaUpdater();

                    dbUpdater.AddColumn<RadarTarget>("Photo");

                    dbUpdater.Execute();
                }
                catch
                {
                }
                // End of version updates

                SetSchemaVersion(1);
            }
        }

        private void SetSchemaVersion(int version)
        {
            SetSetting(RadarSetting.DbSchemaVersionKey, version.ToString());
        }

        /// <summary>
        /// Returns 0 when the key is missing, when the value isn't an integer, or when the query
        /// throws, for example because the settings table is absent. UpdateData treats 0 as
        /// outdated.
        /// </summary>
        private int GetDBVersion()
        {
            try
            {
                string version = GetSetting(RadarSetting.DbVersionKey);

                if (version == null)
                    return 0;
                else
                    return int.Parse(version);
            }
            catch
            {
                return 0;
            }
        }

        private int GetSchemaVersion()
        {
            try
            {
                string version = GetSetting(RadarSetting.DbSchemaVersionKey);

                if (version == null)
                    return 0;
                else
                    return int.Parse(version);
            }
            catch
            {
                return 0;
            }
        }

        private void SetDBVersion(int version)
        {
            SetSetting(RadarSetting.DbVersionKey, version.ToString());
        }

        /// <summary>
        /// Upserts one key by updating the first matching row or queueing a new one. It then
        /// submits at once, which also commits any other pending inserts on this context.
        /// </summary>
        private void SetSetting(string key, string value)
        {
            var settingQuery = from s in RadarSettings
                               where s.Key == key
                               select s;
            RadarSetting setting = settingQuery.FirstOrDefault();

            if (setting == null)
            {
                RadarSettings.InsertOnSubmit(new RadarSetting { Key = key, Value = value });
            }
            else
            {
                setting.Value = value;
            }

            SubmitChanges();
        }

        /// <summary>
        /// Returns null, not an empty string, when the key has no row. If a key repeats, only the
        /// first match is read.
        /// </summary>
        private string GetSetting(string key)
        {
            var settingQuery = from s in RadarSettings
                               where s.Key == key
                               select s;

            RadarSetting setting = settingQuery.FirstOrDefault();

            if (setting != null)
            {
                return setting.Value;
            }
            else
            {
                return null;
            }
        }
    }
}
