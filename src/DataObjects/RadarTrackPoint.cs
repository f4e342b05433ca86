/*
 * A track point with a time and coordinates, mapped to a LINQ to SQL table through the Table and
 * Column attributes. Each mapped property setter raises PropertyChanging before the field is
 * written and PropertyChanged after, so change tracking and bindings see the change. Temperature
 * is not a column; it is computed from SetTime whenever it is read.
 */
using System;
using System.ComponentModel;
using System.Data.Linq.Mapping;

namespace Radar.DataObjects
{
    [Table]
    public class RadarTrackPoint : INotifyPropertyChanged, INotifyPropertyChanging
    {

        /// <summary>
        /// 901 seconds: fifteen minutes plus one second, the span over which Temperature falls from
        /// 1 to 0.
        /// </summary>
        const int CoolTimeSec = 15 * 60 + 1;

        private int id;

        /// <summary>
        /// The database assigns the identity value, and AutoSync.OnInsert copies it back into Id
        /// once the row is inserted.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true,
        AutoSync = AutoSync.OnInsert, DbType = "INT NOT NULL Identity", CanBeNull = false)]
        public int Id
        {
            get { return id; }
            set
            {
                // Writing an equal value raises no events, so the entity is not marked as changed.
                if (id != value)
                {
                    NotifyPropertyChanging("Id");
                    id = value;
                    NotifyPropertyChanged("Id");
                }
            }
        }

       
        [Column]
        public DateTime SetTime
        {
            get { return setTime; }
            set
            {
                if (setTime != value)
                {
                    NotifyPropertyChanging("SetTime");
                    setTime = value;
                    NotifyPropertyChanged("SetTime");
                }
            }
        }

        private DateTime setTime;


        [Column(CanBeNull = false)]
        public double Latitude
        {
            get { return latitude; }
            set
            {
                if (latitude != value)
                {
                    NotifyPropertyChanging("Latitude");
                    latitude = value;
                    NotifyPropertyChanged("Latitude");
                }
            }
        }

        private double latitude;

        [Column(CanBeNull = false)]
        public double Longitude
        {
            get { return longitude; }
            set
            {
                if (longitude != value)
                {
                    NotifyPropertyChanging("Longitude");
                    longitude = value;
                    NotifyPropertyChanged("Longitude");
                }
            }
        }

        private double longitude;

        public double Temperature
        {
            get
            {
                // The age is measured against the local clock DateTime.Now, so SetTime is read as
                // a local time.
                double seconds = (DateTime.Now - SetTime).TotalSeconds;
                // A SetTime in the future gives a negative age, which is treated like an expired
                // point.
                if (seconds > CoolTimeSec || seconds < 0)
                    return 0;
                else
                {
                    // Falls linearly from 1 at age zero; at 300 seconds it gives (901 - 300) / 901
                    // ≈ 0.667, and at 901 seconds it gives 0.
                    return (CoolTimeSec - seconds)/CoolTimeSec;
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        // Used to notify that a property changed
        private void NotifyPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so a subscriber removed between the null check and
            // the call cannot cause a null reference.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Used to notify that a property is about to change
        public event PropertyChangingEventHandler PropertyChanging;
        private void NotifyPropertyChanging(string propertyName)
        {
            var handler = PropertyChanging;
            if (handler != null)
            {
                handler(this, new PropertyChangingEventArgs(propertyName));
            }
        }

    }
}
