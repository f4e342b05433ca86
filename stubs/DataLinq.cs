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
    public enum AutoSync { Default, Always, OnInsert }

    /// <summary>
    /// Has no Name here, so a table is always named after its class; LINQ to SQL's TableAttribute
    /// also takes a Name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TableAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ColumnAttribute : Attribute
    {
        public bool IsPrimaryKey { get; set; }
        public bool IsDbGenerated { get; set; }
        public AutoSync AutoSync { get; set; }
        public bool CanBeNull { get; set; } = true;
        /// <summary>
        /// DbType, CanBeNull and AutoSync are never read by this stub, which picks REAL, TEXT or
        /// INTEGER from the property's type. LINQ to SQL's CreateDatabase builds each column from
        /// DbType and makes a CanBeNull = false column NOT NULL.
        /// </summary>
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
        private readonly Dictionary<(Type, object), object> identities = new Dictionary<(Type, object), object>();
        private readonly Dictionary<object, object[]> originals = new Dictionary<object, object[]>(ReferenceEqualityComparer.Instance);

        public DataContext(string fileOrConnection)
        {
            var file = fileOrConnection.Replace("Data Source=", "").Split(';')[0];
            if (file.StartsWith("isostore:/"))
                file = Path.Combine(AppContext.BaseDirectory, "isostore", file.Substring("isostore:/".Length));
            databaseFile = file;

            foreach (var field in GetType().GetFields().Where(f => f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Table<>)))
            {
                tableTypes.Add(field.FieldType.GetGenericArguments()[0]);
                field.SetValue(this, Activator.CreateInstance(field.FieldType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { this }, null));
            }
        }

        public bool DatabaseExists() => File.Exists(databaseFile);

        public void CreateDatabase()
        {
            if (DatabaseExists())
                throw new InvalidOperationException("Database already exists: " + databaseFile);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(databaseFile)));
            File.Create(databaseFile).Dispose();
            using (var connection = Open())
                foreach (var type in tableTypes)
                    Execute(connection, CreateTableSql(type));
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
                    var columns = Columns(entity.GetType()).Where(c => !Attribute(c).IsDbGenerated).ToList();
                    Execute(connection, String.Format("INSERT INTO [{0}] ({1}) VALUES ({2})", entity.GetType().Name,
                        String.Join(", ", columns.Select(c => "[" + c.Name + "]")), String.Join(", ", columns.Select((c, i) => "@p" + i))),
                        columns.Select(c => ToDb(c, entity)).ToArray());
                    var key = Key(entity.GetType());
                    if (Attribute(key).IsDbGenerated)
                        key.SetValue(entity, FromDb(key, Execute(connection, "SELECT last_insert_rowid()")));
                    Track(entity);
                }

                // Updates find the row by key alone. LINQ to SQL by default also compares the
                // original column values and throws ChangeConflictException when the row was
                // changed meanwhile, which this stub never does.
                foreach (var pair in originals.ToList())
                {
                    var current = Snapshot(pair.Key);
                    if (current.SequenceEqual(pair.Value))
                        continue;
                    var columns = Columns(pair.Key.GetType());
                    Execute(connection, String.Format("UPDATE [{0}] SET {1} WHERE [{2}] = @p{3}", pair.Key.GetType().Name,
                        String.Join(", ", columns.Select((c, i) => "[" + c.Name + "] = @p" + i)), Key(pair.Key.GetType()).Name, columns.Length),
                        current.Append(pair.Value[Array.IndexOf(columns, Key(pair.Key.GetType()))]).ToArray());
                    originals[pair.Key] = current;
                }

                foreach (var entity in deletes)
                {
                    var key = Key(entity.GetType());
                    Execute(connection, String.Format("DELETE FROM [{0}] WHERE [{1}] = @p0", entity.GetType().Name, key.Name), ToDb(key, entity));
                    identities.Remove((entity.GetType(), key.GetValue(entity)));
                    originals.Remove(entity);
                }
                transaction.Commit();
            }
            inserts.Clear();
            deletes.Clear();
        }

        internal void InsertOnSubmit(object entity) => inserts.Add(entity);

        internal void DeleteOnSubmit(object entity)
        {
            inserts.Remove(entity);
            if (!deletes.Contains(entity))
                deletes.Add(entity);
        }

        internal List<T> Load<T>()
        {
            var columns = Columns(typeof(T));
            var keyIndex = Array.IndexOf(columns, Key(typeof(T)));
            var rows = new List<T>();
            using (var connection = Open())
            {
                var command = connection.CreateCommand();
                command.CommandText = String.Format("SELECT {0} FROM [{1}]", String.Join(", ", columns.Select(c => "[" + c.Name + "]")), typeof(T).Name);
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                    {
                        if (!identities.TryGetValue((typeof(T), FromDb(columns[keyIndex], reader.GetValue(keyIndex))), out var entity))
                        {
                            entity = Activator.CreateInstance<T>();
                            for (int i = 0; i < columns.Length; i++)
                                columns[i].SetValue(entity, FromDb(columns[i], reader.GetValue(i)));
                            Track(entity);
                        }
                        rows.Add((T)entity);
                    }
            }
            return rows;
        }

        internal SqliteConnection Open()
        {
            if (!DatabaseExists())
                throw new InvalidOperationException("The database file does not exist: " + databaseFile);
            var connection = new SqliteConnection("Data Source=" + databaseFile + ";Pooling=False");
            connection.Open();
            return connection;
        }

        internal static object Execute(SqliteConnection connection, string sql, params object[] values)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            return command.ExecuteScalar();
        }

        internal static string CreateTableSql(Type type) =>
            String.Format("CREATE TABLE [{0}] ({1})", type.Name, String.Join(", ", Columns(type).Select(ColumnSql)));

        internal static string ColumnSql(PropertyInfo column)
        {
            var type = column.PropertyType;
            var sql = "[" + column.Name + "] " + (type == typeof(double) ? "REAL" : type == typeof(string) || type == typeof(DateTime) ? "TEXT" : "INTEGER");
            if (Attribute(column).IsPrimaryKey)
                sql += Attribute(column).IsDbGenerated ? " PRIMARY KEY AUTOINCREMENT" : " PRIMARY KEY";
            return sql;
        }

        internal static PropertyInfo[] Columns(Type type) => type.GetProperties().Where(p => Attribute(p) != null).ToArray();

        private static ColumnAttribute Attribute(PropertyInfo property) => property.GetCustomAttribute<ColumnAttribute>();

        private static PropertyInfo Key(Type type) => Columns(type).First(c => Attribute(c).IsPrimaryKey);

        private void Track(object entity)
        {
            identities[(entity.GetType(), Key(entity.GetType()).GetValue(entity))] = entity;
            originals[entity] = Snapshot(entity);
        }

        private static object[] Snapshot(object entity) => Columns(entity.GetType()).Select(c => ToDb(c, entity)).ToArray();

        private static object ToDb(PropertyInfo column, object entity)
        {
            var value = column.GetValue(entity);
            if (value is DateTime time)
                return time.ToString("o", CultureInfo.InvariantCulture);
            return value is Enum ? Convert.ToInt64(value) : value ?? DBNull.Value;
        }

        private static object FromDb(PropertyInfo column, object value)
        {
            var type = column.PropertyType;
            if (value is DBNull)
                return null;
            if (type == typeof(DateTime))
                return DateTime.Parse((string)value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            return type.IsEnum ? Enum.ToObject(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }

    public sealed class Table<T> : IQueryable<T> where T : class
    {
        private readonly DataContext context;
        private readonly IQueryable<T> query;

        internal Table(DataContext context)
        {
            this.context = context;
            // Every enumeration and every query reads the whole table and filters in memory, where
            // LINQ to SQL translates the query into SQL.
            query = new EnumerableQuery<T>(Rows());
        }

        public void InsertOnSubmit(T entity) => context.InsertOnSubmit(entity);

        public void DeleteOnSubmit(T entity) => context.DeleteOnSubmit(entity);

        public void DeleteAllOnSubmit<TSubEntity>(IEnumerable<TSubEntity> entities) where TSubEntity : T
        {
            foreach (var entity in entities.ToList())
                context.DeleteOnSubmit(entity);
        }

        public IEnumerator<T> GetEnumerator() => context.Load<T>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public Type ElementType => typeof(T);

        public Expression Expression => query.Expression;

        public IQueryProvider Provider => query.Provider;

        private IEnumerable<T> Rows()
        {
            foreach (var row in context.Load<T>())
                yield return row;
        }
    }
}

namespace Microsoft.Phone.Data.Linq
{
    /// <summary>
    /// Keeps no DatabaseSchemaVersion, unlike the phone's updater, which reads and stores one in
    /// the database.
    /// </summary>
    public sealed class DatabaseSchemaUpdater
    {
        private readonly DataContext context;
        private readonly List<string> changes = new List<string>();

        internal DatabaseSchemaUpdater(DataContext context) => this.context = context;

        public void AddTable<T>() => changes.Add(DataContext.CreateTableSql(typeof(T)));

        public void AddColumn<T>(string columnPropertyName) =>
            changes.Add(String.Format("ALTER TABLE [{0}] ADD COLUMN {1}", typeof(T).Name, DataContext.ColumnSql(typeof(T).GetProperty(columnPropertyName))));

        public void Execute()
        {
            using (var connection = context.Open())
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var change in changes)
                    DataContext.Execute(connection, change);
                transaction.Commit();
            }
        }
    }

    public static class Extensions
    {
        public static DatabaseSchemaUpdater CreateDatabaseSchemaUpdater(this DataContext context) => new DatabaseSchemaUpdater(context);
    }
}
