// Stand-in for the phone's LINQ to SQL over SQL CE (System.Data.Linq, System.Data.Linq.Mapping and
// Microsoft.Phone.Data.Linq on Windows Phone 8). Storage is handed on to SQLite through
// Microsoft.Data.Sqlite: a table per [Table] class, a column per [Column] property, identity columns
// filled on insert, and the same object for the same row while the context lives.
// "isostore:/" in a connection string is a folder "isostore" beside the program.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Data.Sqlite;

namespace System.Data.Linq.Mapping
{
    public enum AutoSync
    {
        Default,
        Always,
        Never,
        OnInsert,
        OnUpdate
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class ColumnAttribute : Attribute
    {
        public ColumnAttribute()
        {
            CanBeNull = true;
        }

        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public AutoSync AutoSync { get; set; }
        public bool CanBeNull { get; set; }
        public string DbType { get; set; }
    }
}

namespace System.Data.Linq
{
    public class DataContext
    {
        private readonly string databaseFile;
        private readonly List<Type> tableTypes = new List<Type>();
        private readonly List<object> inserts = new List<object>();
        private readonly List<object> deletes = new List<object>();
        private readonly Dictionary<Type, Dictionary<object, object>> identities = new Dictionary<Type, Dictionary<object, object>>();
        private readonly Dictionary<object, object[]> originals = new Dictionary<object, object[]>(ReferenceEqualityComparer.Instance);

        public DataContext(string fileOrConnection)
        {
            const string dataSource = "Data Source=";
            var file = fileOrConnection.StartsWith(dataSource, StringComparison.OrdinalIgnoreCase)
                ? fileOrConnection.Substring(dataSource.Length).Split(';')[0]
                : fileOrConnection;
            const string isostore = "isostore:/";
            if (file.StartsWith(isostore, StringComparison.OrdinalIgnoreCase))
                file = Path.Combine(AppContext.BaseDirectory, "isostore", file.Substring(isostore.Length));
            databaseFile = file;

            foreach (var field in GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!field.FieldType.IsGenericType || field.FieldType.GetGenericTypeDefinition() != typeof(Table<>))
                    continue;
                tableTypes.Add(field.FieldType.GetGenericArguments()[0]);
                field.SetValue(this, Activator.CreateInstance(field.FieldType,
                    BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null));
            }
        }

        public bool DatabaseExists()
        {
            return File.Exists(databaseFile);
        }

        public void CreateDatabase()
        {
            if (DatabaseExists())
                throw new InvalidOperationException("Database already exists: " + databaseFile);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(databaseFile)));
            File.Create(databaseFile).Dispose();
            using (var connection = Open())
            {
                foreach (var type in tableTypes)
                    Execute(connection, MetaTable.For(type).CreateSql());
            }
        }

        public void DeleteDatabase()
        {
            File.Delete(databaseFile);
            inserts.Clear();
            deletes.Clear();
            identities.Clear();
            originals.Clear();
        }

        public void SubmitChanges()
        {
            using (var connection = Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var entity in inserts)
                {
                    var table = MetaTable.For(entity.GetType());
                    var columns = table.Columns.Where(c => !c.Attribute.IsDbGenerated).ToList();
                    var command = connection.CreateCommand();
                    command.CommandText = String.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", table.Name,
                        String.Join(", ", columns.Select(c => "[" + c.Name + "]")),
                        String.Join(", ", columns.Select((c, i) => "@p" + i)));
                    for (int i = 0; i < columns.Count; i++)
                        command.Parameters.AddWithValue("@p" + i, columns[i].ToDb(entity));
                    command.ExecuteNonQuery();
                    if (table.Key.Attribute.IsDbGenerated)
                    {
                        command = connection.CreateCommand();
                        command.CommandText = "SELECT last_insert_rowid()";
                        table.Key.FromDb(entity, command.ExecuteScalar());
                    }
                    Track(table, entity);
                }

                foreach (var pair in originals.ToList())
                {
                    var table = MetaTable.For(pair.Key.GetType());
                    var current = table.Snapshot(pair.Key);
                    if (current.SequenceEqual(pair.Value))
                        continue;
                    var command = connection.CreateCommand();
                    command.CommandText = String.Format("UPDATE [{0}] SET {1} WHERE [{2}] = @key", table.Name,
                        String.Join(", ", table.Columns.Select((c, i) => "[" + c.Name + "] = @p" + i)), table.Key.Name);
                    for (int i = 0; i < table.Columns.Count; i++)
                        command.Parameters.AddWithValue("@p" + i, current[i]);
                    command.Parameters.AddWithValue("@key", pair.Value[table.Columns.IndexOf(table.Key)]);
                    command.ExecuteNonQuery();
                    originals[pair.Key] = current;
                }

                foreach (var entity in deletes)
                {
                    var table = MetaTable.For(entity.GetType());
                    var command = connection.CreateCommand();
                    command.CommandText = String.Format("DELETE FROM [{0}] WHERE [{1}] = @key", table.Name, table.Key.Name);
                    command.Parameters.AddWithValue("@key", table.Key.ToDb(entity));
                    command.ExecuteNonQuery();
                    Identities(table.Type).Remove(table.Key.Property.GetValue(entity));
                    originals.Remove(entity);
                }

                transaction.Commit();
            }
            inserts.Clear();
            deletes.Clear();
        }

        internal void InsertOnSubmit(object entity)
        {
            inserts.Add(entity);
        }

        internal void DeleteOnSubmit(object entity)
        {
            inserts.Remove(entity);
            if (!deletes.Contains(entity))
                deletes.Add(entity);
        }

        internal List<T> Load<T>()
        {
            var table = MetaTable.For(typeof(T));
            var rows = new List<T>();
            using (var connection = Open())
            {
                var command = connection.CreateCommand();
                command.CommandText = String.Format("SELECT {0} FROM [{1}]",
                    String.Join(", ", table.Columns.Select(c => "[" + c.Name + "]")), table.Name);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var key = table.Key.Convert(reader.GetValue(table.Columns.IndexOf(table.Key)));
                        object entity;
                        if (!Identities(table.Type).TryGetValue(key, out entity))
                        {
                            entity = Activator.CreateInstance(table.Type);
                            for (int i = 0; i < table.Columns.Count; i++)
                                table.Columns[i].FromDb(entity, reader.GetValue(i));
                            Track(table, entity);
                        }
                        rows.Add((T)entity);
                    }
                }
            }
            return rows;
        }

        internal void CreateTable(Type type, SqliteConnection connection)
        {
            Execute(connection, MetaTable.For(type).CreateSql());
        }

        internal void AddColumn(Type type, string columnName, SqliteConnection connection)
        {
            var table = MetaTable.For(type);
            var column = table.Columns.First(c => c.Name == columnName);
            Execute(connection, String.Format("ALTER TABLE [{0}] ADD COLUMN {1}", table.Name, column.Definition()));
        }

        internal SqliteConnection Open()
        {
            if (!DatabaseExists())
                throw new InvalidOperationException("The database file does not exist: " + databaseFile);
            var connection = new SqliteConnection("Data Source=" + databaseFile + ";Pooling=False");
            connection.Open();
            return connection;
        }

        private static void Execute(SqliteConnection connection, string sql)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            command.ExecuteNonQuery();
        }

        private void Track(MetaTable table, object entity)
        {
            Identities(table.Type)[table.Key.Property.GetValue(entity)] = entity;
            originals[entity] = table.Snapshot(entity);
        }

        private Dictionary<object, object> Identities(Type type)
        {
            Dictionary<object, object> map;
            if (!identities.TryGetValue(type, out map))
            {
                map = new Dictionary<object, object>();
                identities.Add(type, map);
            }
            return map;
        }
    }

    public sealed class Table<T> : IQueryable<T> where T : class
    {
        private readonly DataContext context;
        private readonly IQueryable<T> query;

        internal Table(DataContext context)
        {
            this.context = context;
            query = new EnumerableQuery<T>(Rows());
        }

        public void InsertOnSubmit(T entity)
        {
            context.InsertOnSubmit(entity);
        }

        public void DeleteOnSubmit(T entity)
        {
            context.DeleteOnSubmit(entity);
        }

        public void DeleteAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : T
        {
            foreach (var entity in entities.ToList())
                context.DeleteOnSubmit(entity);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return context.Load<T>().GetEnumerator();
        }

        private IEnumerable<T> Rows()
        {
            foreach (var row in context.Load<T>())
                yield return row;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public Type ElementType
        {
            get { return typeof(T); }
        }

        public Expression Expression
        {
            get { return query.Expression; }
        }

        public IQueryProvider Provider
        {
            get { return query.Provider; }
        }
    }

    internal sealed class MetaTable
    {
        private static readonly Dictionary<Type, MetaTable> tables = new Dictionary<Type, MetaTable>();

        public readonly Type Type;
        public readonly string Name;
        public readonly List<MetaColumn> Columns;
        public readonly MetaColumn Key;

        private MetaTable(Type type)
        {
            Type = type;
            Name = type.Name;
            Columns = type.GetProperties()
                .Where(p => p.GetCustomAttribute<ColumnAttribute>() != null)
                .Select(p => new MetaColumn(p, p.GetCustomAttribute<ColumnAttribute>()))
                .ToList();
            Key = Columns.First(c => c.Attribute.IsPrimaryKey);
        }

        public static MetaTable For(Type type)
        {
            lock (tables)
            {
                MetaTable table;
                if (!tables.TryGetValue(type, out table))
                {
                    table = new MetaTable(type);
                    tables.Add(type, table);
                }
                return table;
            }
        }

        public string CreateSql()
        {
            return String.Format("CREATE TABLE [{0}] ({1})", Name, String.Join(", ", Columns.Select(c => c.Definition())));
        }

        public object[] Snapshot(object entity)
        {
            return Columns.Select(c => c.ToDb(entity)).ToArray();
        }
    }

    internal sealed class MetaColumn
    {
        public readonly PropertyInfo Property;
        public readonly ColumnAttribute Attribute;

        public MetaColumn(PropertyInfo property, ColumnAttribute attribute)
        {
            Property = property;
            Attribute = attribute;
        }

        public string Name
        {
            get { return Property.Name; }
        }

        public string Definition()
        {
            var type = Nullable.GetUnderlyingType(Property.PropertyType) ?? Property.PropertyType;
            string sqlType;
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal))
                sqlType = "REAL";
            else if (type == typeof(string) || type == typeof(DateTime))
                sqlType = "TEXT";
            else
                sqlType = "INTEGER";
            if (Attribute.IsPrimaryKey)
                sqlType += Attribute.IsDbGenerated ? " PRIMARY KEY AUTOINCREMENT" : " PRIMARY KEY";
            return "[" + Name + "] " + sqlType;
        }

        public object ToDb(object entity)
        {
            var value = Property.GetValue(entity);
            if (value == null)
                return DBNull.Value;
            if (value is DateTime)
                return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
            if (value is Enum)
                return System.Convert.ToInt64(value);
            return value;
        }

        public void FromDb(object entity, object value)
        {
            Property.SetValue(entity, Convert(value));
        }

        public object Convert(object value)
        {
            var type = Nullable.GetUnderlyingType(Property.PropertyType) ?? Property.PropertyType;
            if (value == null || value is DBNull)
                return null;
            if (type == typeof(DateTime))
                return DateTime.Parse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            if (type.IsEnum)
                return Enum.ToObject(type, System.Convert.ToInt64(value));
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}

namespace Microsoft.Phone.Data.Linq
{
    public sealed class DatabaseSchemaUpdater
    {
        private readonly DataContext context;
        private readonly List<Action<SqliteConnection>> changes = new List<Action<SqliteConnection>>();

        internal DatabaseSchemaUpdater(DataContext context)
        {
            this.context = context;
        }

        public void AddTable<T>()
        {
            changes.Add(connection => context.CreateTable(typeof(T), connection));
        }

        public void AddColumn<T>(string columnPropertyName)
        {
            changes.Add(connection => context.AddColumn(typeof(T), columnPropertyName, connection));
        }

        public void Execute()
        {
            using (var connection = context.Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var change in changes)
                    change(connection);
                transaction.Commit();
            }
        }
    }

    public static class Extensions
    {
        public static DatabaseSchemaUpdater CreateDatabaseSchemaUpdater(this DataContext context)
        {
            return new DatabaseSchemaUpdater(context);
        }
    }
}
