// Stands in for the framework's data layer Dot.StreamObject, which is not here: entities, criteria
// and queries on one SQLite file through Mono.Data.Sqlite, every value passed as a parameter.
using System;
using System.Collections.Generic;
using System.Reflection;

using Mono.Data.Sqlite;

using Ixlelin.Framework.Util;

namespace Dot.StreamObject
{
    /// <summary>
    /// Ties an entity's property to its table and column.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        private string _TableName = "";
        private string _ColumnName = "";
        private string _Name = "";

        public string TableName
        {
            get { return _TableName; }
            set { _TableName = value; }
        }

        public string ColumnName
        {
            get { return _ColumnName; }
            set { _ColumnName = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
    }

    public class EntityObject
    {
        private bool _Verified = false;

        /// <summary>
        /// True once the entity was loaded from, or saved to, its table.
        /// </summary>
        public bool Verified
        {
            get { return _Verified; }
            set { _Verified = value; }
        }
    }

    /// <summary>
    /// A condition's own terms are ANDed; its children are ORed with each other, and that group is
    /// ANDed to the terms.
    /// </summary>
    public class Condition
    {
        private List<string> _Terms = new List<string>();
        private List<object> _Values = new List<object>();
        private List<Condition> _Children = new List<Condition>();

        public void Equals(string cColumn, object oValue)
        {
            AddTerm(StreamContext.Column(cColumn) + " = {0}", oValue);
        }

        public void GreaterThan(string cColumn, object oValue)
        {
            AddTerm(StreamContext.Column(cColumn) + " > {0}", oValue);
        }

        public void LessThan(string cColumn, object oValue)
        {
            AddTerm(StreamContext.Column(cColumn) + " < {0}", oValue);
        }

        /// <summary>
        /// The column contains the text, whatever its case; an empty column name adds nothing.
        /// </summary>
        public void Expression(string cColumn, string cText)
        {
            if (cColumn == "") return;
            AddTerm(StreamContext.Contains(cColumn, "{0}"), cText);
        }

        public Condition NewCondition()
        {
            Condition objChild = new Condition();
            _Children.Add(objChild);
            return objChild;
        }

        private void AddTerm(string cTerm, object oValue)
        {
            _Terms.Add(cTerm);
            _Values.Add(oValue);
        }

        /// <summary>
        /// The SQL of the condition, "" when it holds nothing; its values go on oValues.
        /// </summary>
        internal string Build(List<object> oValues)
        {
            List<string> parts = new List<string>();
            for (int i = 0; i < _Terms.Count; i++)
            {
                parts.Add(string.Format(_Terms[i], "@p" + oValues.Count));
                oValues.Add(_Values[i]);
            }
            List<string> alternatives = new List<string>();
            foreach (Condition objChild in _Children)
            {
                string cChild = objChild.Build(oValues);
                if (cChild != "") alternatives.Add("(" + cChild + ")");
            }
            if (alternatives.Count > 0) parts.Add("(" + string.Join(" OR ", alternatives.ToArray()) + ")");
            return string.Join(" AND ", parts.ToArray());
        }
    }

    public class CriteriaRetrieve
    {
        private Type _EntityType;
        private int _Top = 0;
        private Condition _Condition = new Condition();
        private List<string> _Orders = new List<string>();

        public CriteriaRetrieve(Type entityType)
        {
            _EntityType = entityType;
        }

        /// <summary>
        /// The most rows to fetch; 0 fetches all.
        /// </summary>
        public int Top
        {
            get { return _Top; }
            set { _Top = value; }
        }

        /// <summary>
        /// The criteria's root condition.
        /// </summary>
        public Condition NewCondition()
        {
            return _Condition;
        }

        public void OrderBy(string cColumn, bool IsAscending)
        {
            _Orders.Add(StreamContext.Column(cColumn) + (IsAscending ? " ASC" : " DESC"));
        }

        internal Type EntityType
        {
            get { return _EntityType; }
        }

        internal string Where(List<object> oValues)
        {
            string cWhere = _Condition.Build(oValues);
            string cSql = cWhere == "" ? "" : " WHERE " + cWhere;
            if (_Orders.Count > 0) cSql += " ORDER BY " + string.Join(", ", _Orders.ToArray());
            if (_Top > 0) cSql += " LIMIT " + _Top;
            return cSql;
        }
    }

    /// <summary>
    /// One connection to the database, opened at first use. When Writeable, the work runs in a
    /// transaction until Commit or RollBack; Close rolls back what is not committed.
    /// </summary>
    public class StreamContext
    {
        private string _DbName = "";
        private bool _Writeable = false;
        private SqliteConnection _Connection;
        private SqliteTransaction _Transaction;
        private Dictionary<string, object[]> _Parameters = new Dictionary<string, object[]>();

        public StreamContext(string dbName)
        {
            _DbName = dbName;
        }

        public bool Writeable
        {
            get { return _Writeable; }
            set { _Writeable = value; }
        }

        public void Commit()
        {
            if (_Transaction == null) return;
            _Transaction.Commit();
            _Transaction = null;
        }

        public void RollBack()
        {
            if (_Transaction == null) return;
            _Transaction.Rollback();
            _Transaction = null;
        }

        public void Close()
        {
            RollBack();
            if (_Connection == null) return;
            _Connection.Close();
            _Connection = null;
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve objCriteria)
        {
            return RetrieveEntitys<EntityObject>(objCriteria);
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject
        {
            string cTable;
            List<PropertyInfo> properties = Mapped(objCriteria.EntityType, out cTable);
            List<object> values = new List<object>();
            string cSql = "SELECT " + ColumnList(properties, ", ") + " FROM " + Column(cTable) + objCriteria.Where(values);
            List<T> entitys = new List<T>();
            foreach (object[] row in Query(cSql, values.ToArray(), 0))
            {
                T objEntity = (T)Activator.CreateInstance(objCriteria.EntityType);
                Load(objEntity, properties, row);
                entitys.Add(objEntity);
            }
            return entitys;
        }

        /// <summary>
        /// The first entity the criteria find, or null.
        /// </summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
        {
            List<EntityObject> entitys = RetrieveEntitys(objCriteria);
            return entitys.Count > 0 ? entitys[0] : null;
        }

        /// <summary>
        /// Loads the entity by its table's primary key; Verified tells whether it was found.
        /// </summary>
        public void RetrieveEntity(EntityObject objEntity)
        {
            string cTable;
            List<PropertyInfo> properties = Mapped(objEntity.GetType(), out cTable);
            List<object> values = new List<object>();
            string cSql = "SELECT " + ColumnList(properties, ", ") + " FROM " + Column(cTable) + " WHERE " + KeyWhere(objEntity, properties, cTable, values);
            List<object[]> rows = Query(cSql, values.ToArray(), 1);
            objEntity.Verified = rows.Count > 0;
            if (objEntity.Verified) Load(objEntity, properties, rows[0]);
        }

        /// <summary>
        /// Updates the row by its key when the entity is Verified, else inserts it.
        /// </summary>
        public void SaveChanges(EntityObject objEntity)
        {
            string cTable;
            List<PropertyInfo> properties = Mapped(objEntity.GetType(), out cTable);
            List<object> values = new List<object>();
            string cSql;
            if (objEntity.Verified)
            {
                foreach (PropertyInfo property in properties) values.Add(property.GetValue(objEntity, null));
                cSql = "UPDATE " + Column(cTable) + " SET " + ColumnList(properties, " = @p{0}, ") + " = @p" + (values.Count - 1) + " WHERE " + KeyWhere(objEntity, properties, cTable, values);
            }
            else
            {
                List<string> names = new List<string>();
                foreach (PropertyInfo property in properties)
                {
                    names.Add("@p" + values.Count);
                    values.Add(property.GetValue(objEntity, null));
                }
                cSql = "INSERT INTO " + Column(cTable) + " (" + ColumnList(properties, ", ") + ") VALUES (" + string.Join(", ", names.ToArray()) + ")";
            }
            Execute(cSql, values.ToArray());
            objEntity.Verified = true;
        }

        public void DeleteEntity(EntityObject objEntity)
        {
            string cTable;
            List<PropertyInfo> properties = Mapped(objEntity.GetType(), out cTable);
            List<object> values = new List<object>();
            Execute("DELETE FROM " + Column(cTable) + " WHERE " + KeyWhere(objEntity, properties, cTable, values), values.ToArray());
        }

        /// <summary>
        /// The primary key columns of a table, from its schema.
        /// </summary>
        internal List<string> Keys(string cTable)
        {
            List<string> keys = new List<string>();
            foreach (VContexts row in Rows("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", cTable))
            {
                keys.Add(row["name"]);
            }
            return keys;
        }

        /// <summary>
        /// Keeps the values a statement's parameters @p0, @p1 ... take when QueryRows runs it.
        /// </summary>
        internal void SetParameters(string cSql, object[] oValues)
        {
            _Parameters[cSql] = oValues;
        }

        internal object[] GetParameters(string cSql)
        {
            object[] oValues;
            return _Parameters.TryGetValue(cSql, out oValues) ? oValues : new object[0];
        }

        /// <summary>
        /// At most iTop rows (0: all), each value as read, DBNull for NULL.
        /// </summary>
        internal List<object[]> Query(string cSql, object[] oValues, int iTop)
        {
            List<object[]> rows = new List<object[]>();
            using (SqliteCommand command = Command(cSql, oValues))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while ((iTop <= 0 || rows.Count < iTop) && reader.Read())
                {
                    object[] row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        /// <summary>
        /// The rows as VContexts of column name to text.
        /// </summary>
        internal List<VContexts> Rows(string cSql, params object[] oValues)
        {
            List<VContexts> rows = new List<VContexts>();
            using (SqliteCommand command = Command(cSql, oValues))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    VContexts row = new VContexts();
                    for (int i = 0; i < reader.FieldCount; i++) row[reader.GetName(i)] = Convert.ToString(reader.GetValue(i));
                    rows.Add(row);
                }
            }
            return rows;
        }

        internal int Execute(string cSql, params object[] oValues)
        {
            using (SqliteCommand command = Command(cSql, oValues))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// A column name, or TABLE.COLUMN, quoted as an identifier.
        /// </summary>
        internal static string Column(string cName)
        {
            string[] parts = cName.Split('.');
            for (int i = 0; i < parts.Length; i++) parts[i] = "\"" + parts[i].Trim().Replace("\"", "\"\"") + "\"";
            return string.Join(".", parts);
        }

        /// <summary>
        /// SQL that is true where the column contains the parameter's text, whatever its case.
        /// </summary>
        internal static string Contains(string cColumn, string cParameter)
        {
            return "instr(lower(" + Column(cColumn) + "), lower(" + cParameter + ")) > 0";
        }

        private SqliteCommand Command(string cSql, object[] oValues)
        {
            if (_Connection == null)
            {
                _Connection = new SqliteConnection("Data Source=" + _DbName + ";Default Timeout=30");
                _Connection.Open();
            }
            if (_Writeable && _Transaction == null) _Transaction = _Connection.BeginTransaction();
            SqliteCommand command = _Connection.CreateCommand();
            command.CommandText = cSql;
            command.Transaction = _Transaction;
            for (int i = 0; i < oValues.Length; i++)
            {
                // An empty date is kept as NULL.
                object oValue = oValues[i];
                if (oValue == null || (oValue is DateTime && (DateTime)oValue == DateTime.MinValue)) oValue = DBNull.Value;
                command.Parameters.Add(new SqliteParameter("@p" + i, oValue));
            }
            return command;
        }

        /// <summary>
        /// The properties mapped to the entity's table: the table of its first mapped property.
        /// </summary>
        private static List<PropertyInfo> Mapped(Type entityType, out string cTable)
        {
            cTable = null;
            List<PropertyInfo> properties = new List<PropertyInfo>();
            foreach (PropertyInfo property in entityType.GetProperties())
            {
                AttributeMapping mapping = (AttributeMapping)Attribute.GetCustomAttribute(property, typeof(AttributeMapping));
                if (mapping == null) continue;
                if (cTable == null) cTable = mapping.TableName;
                if (mapping.TableName == cTable) properties.Add(property);
            }
            return properties;
        }

        private static string ColumnName(PropertyInfo property)
        {
            return ((AttributeMapping)Attribute.GetCustomAttribute(property, typeof(AttributeMapping))).ColumnName;
        }

        /// <summary>
        /// The columns joined by cSeparator, which may hold {0} for the column's place.
        /// </summary>
        private static string ColumnList(List<PropertyInfo> properties, string cSeparator)
        {
            string cList = "";
            for (int i = 0; i < properties.Count; i++)
            {
                if (i > 0) cList += string.Format(cSeparator, i - 1);
                cList += Column(ColumnName(properties[i]));
            }
            return cList;
        }

        private string KeyWhere(EntityObject objEntity, List<PropertyInfo> properties, string cTable, List<object> oValues)
        {
            List<string> terms = new List<string>();
            foreach (string cKey in Keys(cTable))
            {
                PropertyInfo property = properties.Find(p => ColumnName(p).Equals(cKey, StringComparison.OrdinalIgnoreCase));
                terms.Add(Column(cKey) + " = @p" + oValues.Count);
                oValues.Add(property.GetValue(objEntity, null));
            }
            return string.Join(" AND ", terms.ToArray());
        }

        private static void Load(EntityObject objEntity, List<PropertyInfo> properties, object[] row)
        {
            for (int i = 0; i < properties.Count; i++)
            {
                if (row[i] is DBNull) continue;
                properties[i].SetValue(objEntity, Convert.ChangeType(row[i], properties[i].PropertyType), null);
            }
            objEntity.Verified = true;
        }
    }

    /// <summary>
    /// Runs CommandText with the parameters its statement left on the context and walks the rows.
    /// </summary>
    public class QueryRows
    {
        private StreamContext _Trans;
        private string _CommandText = "";
        private int _Top = 0;
        private List<object[]> _Rows = new List<object[]>();
        private int _Position = 0;

        public QueryRows(StreamContext trans)
        {
            _Trans = trans;
        }

        public string CommandText
        {
            get { return _CommandText; }
            set { _CommandText = value; }
        }

        /// <summary>
        /// The most rows read; 0 reads all.
        /// </summary>
        public int Top
        {
            get { return _Top; }
            set { _Top = value; }
        }

        public void Open()
        {
            _Rows = _Trans.Query(_CommandText, _Trans.GetParameters(_CommandText), _Top);
            _Position = 0;
        }

        public bool EOF
        {
            get { return _Position >= _Rows.Count; }
        }

        public object this[int i]
        {
            get { return _Rows[_Position][i]; }
        }

        public void MoveNext()
        {
            _Position++;
        }

        public void Close()
        {
            _Rows = new List<object[]>();
            _Position = 0;
        }
    }
}
