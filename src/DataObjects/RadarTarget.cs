/*
 * Maps one saved target location to a LINQ to SQL table and exposes it for data binding. Stored
 * columns hold type, coordinates, set time, selection flag, distance, direction and photo path.
 * Name, DistanceStr, HasPhoto and BigIconPath are computed from those columns on each read. Each
 * setter raises PropertyChanging before and PropertyChanged after a real change, which the data
 * context uses to track edits and the UI uses to refresh. Setters of values that other properties
 * derive from also announce those derived properties.
 */
using System; 
using System.Data.Linq.Mapping;
using System.ComponentModel;
using Radar.Localization;
using Radar.Utils;

namespace Radar.DataObjects
{
    [Table]
    public class RadarTarget : INotifyPropertyChanged, INotifyPropertyChanging 
    { 
        public RadarTarget()
        {
            // New targets start with the local creation time.
            SetTime = DateTime.Now;
        }

        private int id;

        /// <summary>
        /// Identity column filled by the database on insert; AutoSync.Always copies the generated
        /// value back into Id.
        /// </summary>
        [Column(IsPrimaryKey = true, IsDbGenerated = true, AutoSync = AutoSync.Always, CanBeNull = false, DbType = "INT NOT NULL Identity")]
        public int Id
        {
            get
            {
                return id;
            }
            set
            {
                if (id != value)
                {
                    NotifyPropertyChanging("Id");
                    id = value;
                    NotifyPropertyChanged("Id");
                }
            }
        }

        private string name;

        /// <summary>
        /// Has no Column attribute, so it is not stored. The getter ignores the name field and
        /// returns a localized label chosen by TargetType; the setter still raises notifications.
        /// </summary>
        public string Name
        {
            get { 
                switch (TargetType)
                {
                    case TargetTypes.Car:
                        return StringsResource.CarTargetItem;
                    case TargetTypes.Hotel:
                        return StringsResource.HotelTargetItem;
                    case TargetTypes.Custom:
                        return StringsResource.CustomPointTargetItem;
                    case TargetTypes.Camp:
                        return StringsResource.CampTargetItem;
                    case TargetTypes.Bicycle:
                        return StringsResource.BicycleTargetItem;
                    default:
                        // Thrown for any TargetType value outside the five listed, such as an
                        // integer cast to the enum that matches no member; ToString fails the same
                        // way.
                        throw new ArgumentOutOfRangeException();
                }
            }
            set 
            { 
                if (name != value) 
                { 
                    NotifyPropertyChanging("Name"); 
                    name = value; 
                    NotifyPropertyChanged("Name"); 
                } 
            }
        }

        private string description;

        /// <summary>
        /// Not mapped to a column, so this text lives only in memory.
        /// </summary>
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description != value)
                {
                    NotifyPropertyChanging("Description");
                    description = value;
                    NotifyPropertyChanged("Description");
                }
            }
        }

        private TargetTypes targetType;

        /// <summary>
        /// The enum is stored as its integer value in a non-nullable INT column.
        /// </summary>
        [Column(DbType = "INT NOT NULL", CanBeNull=false)]
        public TargetTypes TargetType
        {
            get
            {
                return targetType;
            }
            set
            {
                if (targetType != value)
                {
                    NotifyPropertyChanging("TargetType");
                    targetType = value;
                    NotifyPropertyChanged("TargetType");
                }
            }
        }
         
        private double latitude;
        [Column(CanBeNull = false)]
        public double Latitude
        {
            get
            {
                return latitude;
            }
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

        private double longitude;
        [Column(CanBeNull = false)]
        public double Longitude
        {
            get
            {
                return longitude;
            }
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

        private DateTime setTime;
        [Column]
        public DateTime SetTime
        {
            get
            {
                return setTime;
            }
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

        private bool isSelected;

        [Column]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected != value)
                {
                    NotifyPropertyChanging("IsSelected");
                    isSelected = value;
                    NotifyPropertyChanged("IsSelected");
                }
            }
        }

        private double distance;

        [Column]
        public double Distance
        {
            get
            {
                return distance;
            }
            set
            {
                if (distance != value)
                {
                    NotifyPropertyChanging("Distance");
                    distance = value;
                    NotifyPropertyChanged("Distance");
                    // DistanceStr is formatted from Distance, so its bindings are told to refresh
                    // too.
                    NotifyPropertyChanged("DistanceStr");
                }
            }
        }

        private double direction;

        [Column]
        public double Direction
        {
            get
            {
                return direction; 
            }
            set
            {
                // Compares with a tolerance instead of exact equality, so tiny heading jitter
                // raises no events. For example, a change of 0.000005 is dropped entirely and the
                // field keeps its old value.
                if (Math.Abs(direction - value) > 0.00001)
                {
                    NotifyPropertyChanging("Direction");
                    direction = value;
                    NotifyPropertyChanged("Direction");
                }
            }
        }

        private string photo;

        [Column]
        public string Photo
        {
            get
            {
                return photo;
            }
            set
            {
                if (photo != value)
                {
                    NotifyPropertyChanging("Photo");
                    // HasPhoto depends on photo, so both names are announced around the change.
                    NotifyPropertyChanging("HasPhoto");
                    photo = value;
                    NotifyPropertyChanged("Photo");
                    NotifyPropertyChanged("HasPhoto");
                }
            }
        }

        public bool HasPhoto
        {
            get
            {
                // Both null and the empty string count as having no photo.
                return !string.IsNullOrEmpty(photo);
            }
        }
        
        public string DistanceStr
        {
            get
            {
                // Uses the current unit setting on every read. Changing that setting raises no
                // event here, so bindings refresh only when Distance changes.
                return UnitsConverter.MetersToUnitsStr(Distance);
            }
        }

        public string BigIconPath
        {
            get
            {
                // Maps each target type to its icon image path, and throws for unknown types just
                // as Name does.
                switch (TargetType)
                {
                    case TargetTypes.Car:
                        return "/Images/car.small.png";
                    case TargetTypes.Hotel:
                        return "/Images/hotel.small.png";
                    case TargetTypes.Custom:
                        return "/Images/flag.small.png";
                    case TargetTypes.Camp:
                        return "/Images/camp.small.png";
                    case TargetTypes.Bicycle:
                        return "/Images/bicycle.small.png";
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Name has no backing state to change, so this only tells bindings to read the localized
        /// label again.
        /// </summary>
        public void UpdateName()
        {
            NotifyPropertyChanged("Name");
        }

        public override string ToString()
        {
            // Returns the localized label, so it throws for an unknown TargetType.
            return Name;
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
