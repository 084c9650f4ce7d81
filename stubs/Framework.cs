// Stands in for the framework's Ixlelin.Framework and Ixlelin.Framework.Information, which are
// not here: sign-in sessions (ZZLIVE rows), the request's status fields and row permissions.
using System;
using System.Collections.Generic;
using System.Web;

using Dot.StreamObject;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework
{
    /// <summary>
    /// The sign-in sessions: a ZZLIVE row is a signed-in session; signing in is not part of this
    /// project.
    /// </summary>
    public class XLiveManagement
    {
        private static XLiveManagement _Instance = new XLiveManagement();
        private string _DbName = "";

        public static XLiveManagement getInstance()
        {
            return _Instance;
        }

        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        /// <summary>
        /// The session's LOGON_ID and LOGON_LANG; empty for an unknown session.
        /// </summary>
        public VContexts this[string cZZLiveBlock]
        {
            get
            {
                StreamContext objContext = new StreamContext(_DbName);
                try
                {
                    List<VContexts> rows = objContext.Rows("SELECT LOGON_ID, LOGON_LANG FROM ZZLIVE WHERE ZZLiveBlock = @p0", cZZLiveBlock);
                    return rows.Count > 0 ? rows[0] : new VContexts();
                }
                finally
                {
                    objContext.Close();
                }
            }
        }
    }

    /// <summary>
    /// The status store: the request's status fields.
    /// </summary>
    public class XStatus : VContexts
    {
        internal static readonly string[] STATUS_FIELDS = { "ZZLiveBlock", "ZZEventArgs", "ZZEventOpts", "ZZEventStatus", "ZZEventStage", "ZZVIEW_STATUS_CODE", "ZZVIEW_STAGEU_CODE", "LOGON_LANG", "IsPostBack" };

        public void OnInit(HttpContext objHttpContext)
        {
            foreach (string cName in STATUS_FIELDS) this[cName] = ZZGeneral.Field(objHttpContext.Request, cName);
        }
    }
}

namespace Ixlelin.Framework.Information
{
    /// <summary>
    /// Row permissions: a user with security codes sees and changes only the rows stamped with
    /// them.
    /// </summary>
    public class ZZDataPermission
    {
        private string _ZZLiveBlock = "";
        private StreamContext _Trans;
        private string _TABLE_NAME = "";
        private string _ZZLOGON_ID = "";
        private VContexts _ACCESS_AUTH = new VContexts();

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

        public string TABLE_NAME
        {
            get { return _TABLE_NAME; }
            set { _TABLE_NAME = value; }
        }

        public string ZZLOGON_ID
        {
            get { return _ZZLOGON_ID; }
            set { _ZZLOGON_ID = value; }
        }

        /// <summary>
        /// The ZZUSER row of ZZLOGON_ID, once DataAccessRight has run.
        /// </summary>
        public VContexts ACCESS_AUTH
        {
            get { return _ACCESS_AUTH; }
        }

        public void DataAccessRight()
        {
            List<VContexts> rows = _Trans.Rows("SELECT * FROM ZZUSER WHERE LOGON_ID = @p0", _ZZLOGON_ID);
            _ACCESS_AUTH = rows.Count > 0 ? rows[0] : new VContexts();
        }

        public void AccessCondition(Condition objCondition)
        {
            for (int i = 1; i <= 6; i++)
            {
                string cCode = _ACCESS_AUTH["SECURITY_CODE" + i];
                if (cCode != "") objCondition.Equals("ZSECURITY_CODE" + i, cCode);
            }
        }

        public void UpdateCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }

        public void DeleteCondition(Condition objCondition)
        {
            AccessCondition(objCondition);
        }
    }
}
