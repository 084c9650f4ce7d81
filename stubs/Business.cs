// Stands in for the framework's Ixlelin.Framework.Business, which is not here: business object
// base, exceptions, event arguments, defaults, settings, page rights, stored queries and their
// result sets, on the tables ZZDEFAULT, ZZSETTING, ZZDOCSAUTH, ZZUSQL and ZZCDF.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;

using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.Business
{
    public class Util
    {
        public static bool IsNullOrEmpty(string cValue)
        {
            return string.IsNullOrEmpty(cValue);
        }
    }

    public class BLogic
    {
        private string _ZZLiveBlock = "";
        private StreamContext _Trans;
        private string _ZZLOGON_ID = "";

        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public string ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }

        public void Initialize()
        {
        }
    }

    /// <summary>
    /// A problem of a field (Name): its code (Logistic) and what it refers to (Refx).
    /// </summary>
    public class LogisticException : Exception
    {
        private string _Name = "";
        private string _Logistic = "";
        private string _Refx = "";

        public LogisticException(string cName, string cLogistic, string cRefx) : base(cName + " " + cLogistic + " " + cRefx)
        {
            _Name = cName;
            _Logistic = cLogistic;
            _Refx = cRefx;
        }

        public string Name
        {
            get { return _Name; }
        }

        public string Logistic
        {
            get { return _Logistic; }
        }

        public string Refx
        {
            get { return _Refx; }
        }
    }

    public class XEventArgs
    {
        private int _Top = 0;
        private VContexts _Data = new VContexts();
        private string _UDEF_CODE = "";
        private string _Events = "";
        private string _STATUS_CODE = "";
        private string _Sender = "";

        public int Top
        {
            get { return _Top; }
            set { _Top = value; }
        }

        public VContexts Data
        {
            get { return _Data; }
            set { _Data = value; }
        }

        public string UDEF_CODE
        {
            get { return _UDEF_CODE; }
            set { _UDEF_CODE = value; }
        }

        public string Events
        {
            get { return _Events; }
            set { _Events = value; }
        }

        public string STATUS_CODE
        {
            get { return _STATUS_CODE; }
            set { _STATUS_CODE = value; }
        }

        public string Sender
        {
            get { return _Sender; }
            set { _Sender = value; }
        }
    }

    /// <summary>
    /// The page's default values: a value that is set stays, else the ZZDEFAULT row's value.
    /// </summary>
    public class ZZDefault
    {
        private string _UID_CODE = "";
        private string _ZZLiveBlock = "";
        private StreamContext _Trans;
        private string _ZZLOGON_ID = "";

        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }

        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public string ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }

        public string getDefault(string cColumnName, string cValue)
        {
            if (!Util.IsNullOrEmpty(cValue)) return cValue;
            List<VContexts> rows = _Trans.Rows("SELECT DEFAULT_VALUE FROM ZZDEFAULT WHERE UID_CODE = @p0 AND COLUMN_NAME = @p1", _UID_CODE, cColumnName);
            return rows.Count > 0 ? rows[0]["DEFAULT_VALUE"] : cValue;
        }

        public DateTime getDefault(string cColumnName, DateTime dValue)
        {
            if (dValue != DateTime.MinValue) return dValue;
            return new XConvert().ToDateTime(getDefault(cColumnName, ""));
        }
    }

    public class ZZSetting
    {
        private StreamContext _Trans;
        private string _ZZLOGON_ID = "";

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public string ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }

        /// <summary>
        /// True when the ZZSETTING value, or cDefault when there is no row, is YES.
        /// </summary>
        public bool getBoolean(string cSettingName, string cDefault)
        {
            List<VContexts> rows = _Trans.Rows("SELECT SETTING_VALUE FROM ZZSETTING WHERE SETTING_NAME = @p0", cSettingName);
            string cValue = rows.Count > 0 ? rows[0]["SETTING_VALUE"] : cDefault;
            return cValue.Trim().ToUpperInvariant() == "YES";
        }
    }

    /// <summary>
    /// A user's rights on a page: the ZZDOCSAUTH rows.
    /// </summary>
    public class ZZDocsPermission
    {
        private string _ZZLiveBlock = "";
        private StreamContext _Trans;

        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public bool AccessRight(string cUID_CODE, string cLOGON_ID, string cRIGHT_CODE)
        {
            return _Trans.Rows("SELECT 1 FROM ZZDOCSAUTH WHERE UID_CODE = @p0 AND LOGON_ID = @p1 AND RIGHT_CODE = @p2", cUID_CODE, cLOGON_ID, cRIGHT_CODE).Count > 0;
        }
    }

    /// <summary>
    /// Reads a stored query (a ZZUSQL row) into oZZQLite, kept to the rows the session may see.
    /// </summary>
    public class ZZSQLStatement
    {
        private StreamContext _Trans;
        private string _UID_CODE = "";
        private string _ZZLiveBlock = "";
        private int _Restrict = 0;
        private ZZQLite _oZZQLite;

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }

        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }

        /// <summary>
        /// The most rows the query returns; 0 returns all.
        /// </summary>
        public int Restrict
        {
            get { return _Restrict; }
            set { _Restrict = value; }
        }

        public ZZQLite oZZQLite
        {
            get { return _oZZQLite; }
        }

        public void Process(string cUSQL_CODE)
        {
            List<VContexts> rows = _Trans.Rows("SELECT SQL_TEXT FROM ZZUSQL WHERE USQL_CODE = @p0", cUSQL_CODE);
            if (rows.Count == 0) throw new LogisticException(cUSQL_CODE, "DataNotFd", "ZZUSQL");
            _oZZQLite = new ZZQLite(rows[0]["SQL_TEXT"], _Restrict, _Trans);
            // The session's user sees only the rows of the query's table stamped with its security codes.
            string cTable = _oZZQLite.AttributeMappings[0].TableName;
            foreach (VContexts user in _Trans.Rows("SELECT ZZUSER.* FROM ZZUSER JOIN ZZLIVE ON ZZLIVE.LOGON_ID = ZZUSER.LOGON_ID WHERE ZZLIVE.ZZLiveBlock = @p0", _ZZLiveBlock))
            {
                for (int i = 1; i <= 6; i++)
                {
                    if (user["SECURITY_CODE" + i] != "") _oZZQLite.AddWhere(StreamContext.Column(cTable + ".ZSECURITY_CODE" + i) + " = {0}", user["SECURITY_CODE" + i]);
                }
            }
        }
    }

    /// <summary>
    /// A stored SELECT with the where clauses added to it.
    /// </summary>
    public class ZZQLite
    {
        private string _Select = "";
        private int _Restrict = 0;
        private StreamContext _Trans;
        private List<AttributeMapping> _AttributeMappings = new List<AttributeMapping>();
        private List<string> _Clauses = new List<string>();
        private List<object> _Values = new List<object>();
        private string _SQLStatement = "";

        internal ZZQLite(string cSelect, int iRestrict, StreamContext trans)
        {
            _Select = cSelect.Trim();
            _Restrict = iRestrict;
            _Trans = trans;
            Match match = Regex.Match(_Select, @"^SELECT\s+(.*?)\s+FROM\s", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            foreach (string cColumn in match.Groups[1].Value.Split(','))
            {
                string[] parts = cColumn.Trim().Split('.');
                AttributeMapping mapping = new AttributeMapping();
                mapping.TableName = parts.Length > 1 ? parts[0] : "";
                mapping.ColumnName = parts[parts.Length - 1];
                mapping.Name = mapping.ColumnName;
                _AttributeMappings.Add(mapping);
            }
        }

        /// <summary>
        /// One per TABLE.COLUMN of the SELECT list.
        /// </summary>
        public List<AttributeMapping> AttributeMappings
        {
            get { return _AttributeMappings; }
        }

        /// <summary>
        /// Nothing when the columns or the value are empty. ZZLOOKUP_ANY_COLUMN: any of the
        /// ';'-separated columns contains the value; otherwise the column contains it.
        /// </summary>
        public void AddXWhereClause(string cMode, string cColumns, string cValue)
        {
            if (Util.IsNullOrEmpty(cColumns) || Util.IsNullOrEmpty(cValue)) return;
            List<string> terms = new List<string>();
            foreach (string cColumn in (cMode == "ZZLOOKUP_ANY_COLUMN" ? cColumns.Split(';') : new string[] { cColumns }))
            {
                if (cColumn.Trim() != "") terms.Add(StreamContext.Contains(cColumn, "{0}"));
            }
            if (terms.Count > 0) AddWhere("(" + string.Join(" OR ", terms.ToArray()) + ")", cValue);
        }

        /// <summary>
        /// A clause whose {0} stands for the value's parameter.
        /// </summary>
        internal void AddWhere(string cClause, object oValue)
        {
            _Clauses.Add(string.Format(cClause, "@p" + _Values.Count));
            _Values.Add(oValue);
        }

        /// <summary>
        /// The SELECT, the clauses ANDed, ordered by the first column, at most Restrict rows; the
        /// values stay on the context for QueryRows.
        /// </summary>
        public void Make()
        {
            string cSql = _Select;
            if (_Clauses.Count > 0) cSql += " WHERE " + string.Join(" AND ", _Clauses.ToArray());
            AttributeMapping first = _AttributeMappings[0];
            cSql += " ORDER BY " + StreamContext.Column(first.TableName == "" ? first.ColumnName : first.TableName + "." + first.ColumnName);
            if (_Restrict > 0) cSql += " LIMIT " + _Restrict;
            _SQLStatement = cSql;
            _Trans.SetParameters(cSql, _Values.ToArray());
        }

        public string SQLStatement
        {
            get { return _SQLStatement; }
        }
    }

    /// <summary>
    /// Tells whether a column is in its table's primary key.
    /// </summary>
    public class ZZCOLUMN
    {
        private StreamContext _Trans;
        private bool _PK_COLUMN_BIT = false;
        private Dictionary<string, List<string>> _Keys = new Dictionary<string, List<string>>();

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public bool PK_COLUMN_BIT
        {
            get { return _PK_COLUMN_BIT; }
        }

        public void getDefault(string cTableName, string cColumnName)
        {
            if (!_Keys.ContainsKey(cTableName)) _Keys[cTableName] = _Trans.Keys(cTableName);
            _PK_COLUMN_BIT = _Keys[cTableName].Contains(cColumnName);
        }
    }

    /// <summary>
    /// A result set: a column per declared mapping and PK_DATA, filled a row at a time.
    /// </summary>
    public class Wxf : DataTable
    {
        private DataRow _Row;

        public void XDeclareStart()
        {
            Rows.Clear();
            Columns.Clear();
        }

        public void XDeclare(AttributeMapping aMapping)
        {
            Columns.Add(aMapping.Name, typeof(object));
        }

        public void XDeclareFinal()
        {
            Columns.Add("PK_DATA", typeof(string));
        }

        public void AddNew()
        {
            _Row = NewRow();
        }

        public object this[string cName]
        {
            set { _Row[cName] = value ?? DBNull.Value; }
        }

        public string PK_DATA
        {
            set { _Row["PK_DATA"] = value; }
        }

        public void Update()
        {
            Rows.Add(_Row);
        }
    }

    /// <summary>
    /// A page's custom fields: its ZZCDF rows by ORDINAL.
    /// </summary>
    public class ZZCDF
    {
        private string _UID_CODE = "";
        private StreamContext _Trans;
        private List<VContexts> _ZZCDFS = new List<VContexts>();

        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public List<VContexts> ZZCDFS
        {
            get { return _ZZCDFS; }
        }

        public void Process()
        {
            _ZZCDFS = _Trans.Rows("SELECT * FROM ZZCDF WHERE UID_CODE = @p0 ORDER BY ORDINAL", _UID_CODE);
        }
    }

    /// <summary>
    /// Plain stand-in, members only: field dependencies belong to pages that are not here.
    /// </summary>
    public class XDepend
    {
        private string _UID_CODE = "";
        private StreamContext _Trans;
        private List<VContexts> _Depends = new List<VContexts>();

        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public List<VContexts> Depends
        {
            get { return _Depends; }
        }

        public void Process()
        {
        }
    }

    /// <summary>
    /// Plain stand-in, members only: page options belong to pages that are not here.
    /// </summary>
    public class XOption
    {
        private string _UID_CODE = "";
        private StreamContext _Trans;

        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }
    }

    /// <summary>
    /// Plain stand-in, members only: key numbering belongs to pages that are not here.
    /// </summary>
    public class ZZHDKeyLib
    {
        private StreamContext _Trans;

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }
    }
}
