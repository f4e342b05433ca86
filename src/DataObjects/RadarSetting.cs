/*
 * A key-value row of a LINQ to SQL table, keyed by Key. It raises changing and changed
 * notifications around each real change so the data context can track edits and bindings can
 * refresh. The two constants are Key values reserved for stored version rows.
 */
using System.Data.Linq.Mapping;
using System.ComponentModel;

namespace Radar.DataObjects
{
    [Table]
    public class RadarSetting : INotifyPropertyChanged, INotifyPropertyChanging
    {
        public const string DbVersionKey = "DB.VERSION";
        public const string DbSchemaVersionKey = "DB.SCHEMA.VERSION";

        private string key;

        /// <summary>
        /// Primary key column; AutoSync.Always makes LINQ to SQL refresh it from the database after
        /// each insert or update.
        /// </summary>
        [Column(IsPrimaryKey = true, AutoSync = AutoSync.Always, CanBeNull = false)]
        public string Key
        {
            get
            {
                return key;
            }
            set
            {
                // Assigning the same value raises no events, so the data context records no
                // change.
                if (key != value)
                {
                    NotifyPropertyChanging("Key");
                    key = value;
                    NotifyPropertyChanged("Key");
                }
            }
        }

        private string value;

        [Column]
        public string Value
        {
            get
            {
                return value;
            }
            set
            {
                // Same pattern as Key: Changing fires before the field is written and Changed
                // fires after it.
                if (this.value != value)
                {
                    NotifyPropertyChanging("Value");
                    this.value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(string propertyName)
        {
            if (null != PropertyChanged)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        private void NotifyPropertyChanging(string propertyName)
        {
            if (PropertyChanging != null)
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
    }
}
