// Stands in for the framework's Ixlelin.Framework.UI, which is not here: the page action the web
// host calls, the window it renders as one HTML form, the search box, the toolbar, the list, the
// session's panel values (ZZPANEL) and the captions (ZZCAPTION).
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;

using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.Framework.UI
{
    /// <summary>
    /// The handler the web host calls: OnInit, Process, then Render into the response.
    /// </summary>
    public class BaseAction : IHttpHandler
    {
        private StreamContext _Trans;
        private string _DbName = "";
        private string _ZZEventArgs = "";
        private string _ZZVIEW_STATUS_CODE = "";

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        public string ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value ?? ""; }
        }

        public string ZZVIEW_STATUS_CODE
        {
            get { return _ZZVIEW_STATUS_CODE; }
            set { _ZZVIEW_STATUS_CODE = value; }
        }

        public bool IsReusable
        {
            get { return false; }
        }

        public void ProcessRequest(HttpContext objHttpContext)
        {
            objHttpContext.Response.ContentType = "text/html";
            objHttpContext.Response.Charset = "utf-8";
            OnInit(objHttpContext);
            Process();
            HtmlTextWriter objTextWriter = new HtmlTextWriter(objHttpContext.Response.Output);
            Render(objTextWriter);
            objTextWriter.Flush();
        }

        public virtual void OnInit(HttpContext objHttpContext)
        {
        }

        /// <summary>
        /// Hands ZZEventArgs to its handler: RETRIEVE[:code], DEFAULT, ADDNEW, UPDATE, DELETE,
        /// USERDEF:action:code.
        /// </summary>
        public virtual void Process()
        {
            string[] parts = _ZZEventArgs.Split(new char[] { ':' }, 3);
            string cCode = parts.Length > 1 ? parts[1] : "";
            switch (parts[0])
            {
                case "RETRIEVE":
                    OnRetrieve(cCode);
                    break;
                case "DEFAULT":
                    OnDefault();
                    break;
                case "ADDNEW":
                    OnAddNew();
                    break;
                case "UPDATE":
                    OnUpdate();
                    break;
                case "DELETE":
                    OnDelete();
                    break;
                case "USERDEF":
                    OnUserDef(cCode, parts.Length > 2 ? parts[2] : "");
                    break;
            }
        }

        public virtual void Render(HtmlTextWriter objTextWriter)
        {
        }

        public virtual void OnRetrieve(string cDefined_Code)
        {
        }

        public virtual void OnDefault()
        {
        }

        public virtual void OnAddNew()
        {
        }

        public virtual void OnUpdate()
        {
        }

        public virtual void OnDelete()
        {
        }

        public virtual void OnUserDef(string cAction_Code, string cDefined_Code)
        {
        }
    }

    /// <summary>
    /// The search column: a select, or a hidden field when STATUS_CODE is HIDDEN.
    /// </summary>
    public class WebOption
    {
        private string _Name = "";
        private string _STATUS_CODE = "";
        private string _VIEW_STATUS_CODE = "";
        private string _VIEW_STAGEU_CODE = "";
        private string _Text = "";
        private List<string[]> _Options = new List<string[]>();

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string STATUS_CODE
        {
            get { return _STATUS_CODE; }
            set { _STATUS_CODE = value; }
        }

        public string VIEW_STATUS_CODE
        {
            get { return _VIEW_STATUS_CODE; }
            set { _VIEW_STATUS_CODE = value; }
        }

        public string VIEW_STAGEU_CODE
        {
            get { return _VIEW_STAGEU_CODE; }
            set { _VIEW_STAGEU_CODE = value; }
        }

        /// <summary>
        /// The chosen option's value.
        /// </summary>
        public string Text
        {
            get { return _Text; }
            set { _Text = value ?? ""; }
        }

        public void Add(string cValue, string cCaption)
        {
            _Options.Add(new string[] { cValue, cCaption });
        }

        internal void Render(HtmlTextWriter objTextWriter)
        {
            if (_STATUS_CODE == "HIDDEN")
            {
                string cValue = _Text != "" || _Options.Count == 0 ? _Text : _Options[0][0];
                objTextWriter.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", AComponent.Encode(_Name), AComponent.Encode(cValue));
                return;
            }
            objTextWriter.Write("<select name=\"{0}\">", AComponent.Encode(_Name));
            foreach (string[] option in _Options)
            {
                objTextWriter.Write("<option value=\"{0}\"{1}>{2}</option>", AComponent.Encode(option[0]), option[0] == _Text ? " selected" : "", HttpUtility.HtmlEncode(option[1]));
            }
            objTextWriter.Write("</select>");
        }
    }

    /// <summary>
    /// The search box: its column (XWebOption) and its text.
    /// </summary>
    public class WebLookup
    {
        private string _UGET_CODE = "";
        private StreamContext _Trans;
        private string _DbName = "";
        private WebOption _XWebOption = new WebOption();
        private string _Text = "";

        public string UGET_CODE
        {
            get { return _UGET_CODE; }
            set { _UGET_CODE = value; }
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        public WebOption XWebOption
        {
            get { return _XWebOption; }
            set { _XWebOption = value; }
        }

        public string Text
        {
            get { return _Text; }
            set { _Text = value ?? ""; }
        }
    }

    /// <summary>
    /// The panel values that the pages of one session share, by page and key.
    /// </summary>
    public class WebPanels
    {
        private Dictionary<string, string> _Values = new Dictionary<string, string>();

        public string this[string cUID_CODE, string cKey]
        {
            get
            {
                string cValue;
                return _Values.TryGetValue(cUID_CODE + "\n" + cKey, out cValue) ? cValue : "";
            }
            set { _Values[cUID_CODE + "\n" + cKey] = value ?? ""; }
        }

        public VContexts getVContexts(string cUID_CODE, string cKey)
        {
            VContexts values = new VContexts();
            foreach (string cPair in this[cUID_CODE, cKey].Split('&'))
            {
                string[] parts = cPair.Split('=');
                if (parts.Length == 2) values[HttpUtility.UrlDecode(parts[0])] = HttpUtility.UrlDecode(parts[1]);
            }
            return values;
        }

        public void setValue(string cUID_CODE, string cKey, VContexts values)
        {
            List<string> pairs = new List<string>();
            foreach (KeyValuePair<string, string> pair in values) pairs.Add(HttpUtility.UrlEncode(pair.Key) + "=" + HttpUtility.UrlEncode(pair.Value));
            this[cUID_CODE, cKey] = string.Join("&", pairs.ToArray());
        }

        internal void Load(StreamContext trans, string cZZLiveBlock)
        {
            foreach (VContexts row in trans.Rows("SELECT UID_CODE, PANEL_KEY, PANEL_VALUE FROM ZZPANEL WHERE ZZLiveBlock = @p0", cZZLiveBlock))
            {
                this[row["UID_CODE"], row["PANEL_KEY"]] = row["PANEL_VALUE"];
            }
        }

        internal void Save(StreamContext trans, string cZZLiveBlock)
        {
            foreach (KeyValuePair<string, string> pair in _Values)
            {
                string[] key = pair.Key.Split('\n');
                trans.Execute("INSERT OR REPLACE INTO ZZPANEL (ZZLiveBlock, UID_CODE, PANEL_KEY, PANEL_VALUE) VALUES (@p0, @p1, @p2, @p3)", cZZLiveBlock, key[0], key[1], pair.Value);
            }
        }
    }

    /// <summary>
    /// Loads the panel values of the request's session.
    /// </summary>
    public class dbTab
    {
        private string _UID_CODE = "";
        private StreamContext _Trans;
        private WebPanels _Panels = new WebPanels();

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

        public WebPanels Panels
        {
            get { return _Panels; }
        }

        public void Create()
        {
            _Panels = new WebPanels();
            _Panels.Load(_Trans, ZZGeneral.XRequest("ZZLiveBlock"));
        }
    }

    /// <summary>
    /// The buttons: each a ZZBTNS row's EVENT_ARGS and CAPTION.
    /// </summary>
    public class WebBTNS : List<VContexts>
    {
    }

    /// <summary>
    /// Reads the ZZBTNS rows of the ';'-separated sets in BTNS_CODE into XWebBTNS.
    /// </summary>
    public class ZZBTNS
    {
        private string _BTNS_CODE = "";
        private string _UID_CODE = "";
        private string _BTN_CLASS_CODE = "";
        private string _VIEW_STAGEU_CODE = "";
        private StreamContext _Trans;
        private string _DATA_STATUS_CODE = "";
        private WebBTNS _XWebBTNS = new WebBTNS();

        public string BTNS_CODE
        {
            get { return _BTNS_CODE; }
            set { _BTNS_CODE = value; }
        }

        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }

        public string BTN_CLASS_CODE
        {
            get { return _BTN_CLASS_CODE; }
            set { _BTN_CLASS_CODE = value; }
        }

        public string VIEW_STAGEU_CODE
        {
            get { return _VIEW_STAGEU_CODE; }
            set { _VIEW_STAGEU_CODE = value; }
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public string DATA_STATUS_CODE
        {
            get { return _DATA_STATUS_CODE; }
            set { _DATA_STATUS_CODE = value; }
        }

        public WebBTNS XWebBTNS
        {
            get { return _XWebBTNS; }
        }

        public void Process()
        {
            _XWebBTNS = new WebBTNS();
            foreach (string cSet in _BTNS_CODE.Split(';'))
            {
                if (cSet != "") _XWebBTNS.AddRange(_Trans.Rows("SELECT EVENT_ARGS, CAPTION FROM ZZBTNS WHERE BTNS_CODE = @p0 ORDER BY ORDINAL", cSet));
            }
        }
    }

    public class dbToolbar : ZZBTNS
    {
    }

    /// <summary>
    /// The ZZCAPTION labels: the page's caption, else the one of UID_CODE '', else the label.
    /// </summary>
    public class ZZCaptions
    {
        private string _DbName = "";
        private Dictionary<string, string> _Captions = new Dictionary<string, string>();

        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        public void LoadCaption()
        {
            StreamContext objContext = new StreamContext(_DbName);
            try
            {
                foreach (VContexts row in objContext.Rows("SELECT UID_CODE, LABEL_ID, CAPTION FROM ZZCAPTION"))
                {
                    _Captions[row["UID_CODE"] + "\n" + row["LABEL_ID"]] = row["CAPTION"];
                }
            }
            finally
            {
                objContext.Close();
            }
        }

        public string Caption(string cUID_CODE, string cLabel)
        {
            string cCaption;
            if (_Captions.TryGetValue(cUID_CODE + "\n" + cLabel, out cCaption)) return cCaption;
            return _Captions.TryGetValue("\n" + cLabel, out cCaption) ? cCaption : cLabel;
        }

        public string Caption(string cLabel)
        {
            return Caption("", cLabel);
        }
    }

    /// <summary>
    /// The list: the stored query USQL_CODE with its where clauses, PageSize rows a page, the row
    /// whose PK_DATA is Pointer_Value marked, and a pick button a row when WxfLook_Up.
    /// </summary>
    public class WebCellsPanel
    {
        private string _ZZMUKI_EDITION = "";
        private string _Name = "";
        private string _UID_CODE = "";
        private string _USQL_CODE = "";
        private string _STATUS_CODE = "";
        private bool _IsRender = true;
        private string _DbName = "";
        private int _PageSize = 15;
        private bool _WxfLook_Up = false;
        private VContexts _VIEW_STATUS = new VContexts();
        private StreamContext _Trans;
        private string _VIEW_STATUS_CODE = "";
        private string _VIEW_STAGEU_CODE = "";
        private string _ZZEventArgs = "";
        private string _Pointer_Value = "";
        private List<Action<ZZQLite>> _Clauses = new List<Action<ZZQLite>>();
        private Wxf _Wxf = new Wxf();
        private ZZCaptions _Captions = new ZZCaptions();

        public string ZZMUKI_EDITION
        {
            get { return _ZZMUKI_EDITION; }
            set { _ZZMUKI_EDITION = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }

        public string USQL_CODE
        {
            get { return _USQL_CODE; }
            set { _USQL_CODE = value; }
        }

        public string STATUS_CODE
        {
            get { return _STATUS_CODE; }
            set { _STATUS_CODE = value; }
        }

        public bool IsRender
        {
            get { return _IsRender; }
            set { _IsRender = value; }
        }

        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        public int PageSize
        {
            get { return _PageSize; }
            set { _PageSize = value; }
        }

        public bool WxfLook_Up
        {
            get { return _WxfLook_Up; }
            set { _WxfLook_Up = value; }
        }

        /// <summary>
        /// The list's state: its page, Wxf_Page.
        /// </summary>
        public VContexts VIEW_STATUS
        {
            get { return _VIEW_STATUS; }
            set { _VIEW_STATUS = value; }
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public string VIEW_STATUS_CODE
        {
            get { return _VIEW_STATUS_CODE; }
            set { _VIEW_STATUS_CODE = value; }
        }

        public string VIEW_STAGEU_CODE
        {
            get { return _VIEW_STAGEU_CODE; }
            set { _VIEW_STAGEU_CODE = value; }
        }

        public string ZZEventArgs
        {
            get { return _ZZEventArgs; }
            set { _ZZEventArgs = value; }
        }

        public string Pointer_Value
        {
            get { return _Pointer_Value; }
            set { _Pointer_Value = value; }
        }

        public void OnInit(HttpContext objHttpContext)
        {
            int iPage;
            int.TryParse(ZZGeneral.Field(objHttpContext.Request, "Wxf_Page"), out iPage);
            _VIEW_STATUS["Wxf_Page"] = Math.Max(iPage, 0).ToString();
        }

        /// <summary>
        /// The table's column equals the value, also when the value is empty.
        /// </summary>
        public void AddSimpleWhereClause(string cTableName, string cColumnName, string cValue)
        {
            _Clauses.Add(q => q.AddWhere(StreamContext.Column(cTableName + "." + cColumnName) + " = {0}", cValue ?? ""));
        }

        public void AddXWhereClause(string cMode, string cColumns, string cValue)
        {
            _Clauses.Add(q => q.AddXWhereClause(cMode, cColumns, cValue));
        }

        /// <summary>
        /// Runs the query into the list, each row's PK_DATA the Base64 of its key's
        /// COLUMN=value pieces joined by '|'.
        /// </summary>
        public void Process()
        {
            ZZSQLStatement objSQLStatement = new ZZSQLStatement();
            objSQLStatement.Trans = _Trans;
            objSQLStatement.UID_CODE = _UID_CODE;
            objSQLStatement.ZZLiveBlock = ZZGeneral.XRequest("ZZLiveBlock");
            objSQLStatement.Process(_USQL_CODE);
            ZZQLite objQLite = objSQLStatement.oZZQLite;
            foreach (Action<ZZQLite> clause in _Clauses) clause(objQLite);
            objQLite.Make();

            QueryRows rows = new QueryRows(_Trans);
            rows.CommandText = objQLite.SQLStatement;
            rows.Open();
            _Wxf = new Wxf();
            _Wxf.XDeclareStart();
            objQLite.AttributeMappings.ForEach(_Wxf.XDeclare);
            _Wxf.XDeclareFinal();
            ZZCOLUMN objColumn = new ZZCOLUMN();
            objColumn.Trans = _Trans;
            for (; !rows.EOF; rows.MoveNext())
            {
                List<string> keys = new List<string>();
                _Wxf.AddNew();
                for (int i = 0; i < objQLite.AttributeMappings.Count; i++)
                {
                    AttributeMapping mapping = objQLite.AttributeMappings[i];
                    _Wxf[mapping.Name] = rows[i];
                    objColumn.getDefault(mapping.TableName, mapping.ColumnName);
                    if (objColumn.PK_COLUMN_BIT) keys.Add(ZZGeneral.Base64Encoder(mapping.ColumnName + "=" + rows[i]));
                }
                _Wxf.PK_DATA = string.Join("|", keys.ToArray());
                _Wxf.Update();
            }
            rows.Close();

            int iPages = Math.Max(1, (_Wxf.Rows.Count + _PageSize - 1) / _PageSize);
            _VIEW_STATUS["Wxf_Page"] = Math.Min(_VIEW_STATUS.getInteger("Wxf_Page"), iPages - 1).ToString();
            _Captions.DbName = _DbName;
            _Captions.LoadCaption();
        }

        internal void Render(HtmlTextWriter objTextWriter, string cAction)
        {
            if (!_IsRender) return;
            XConvert objConvert = new XConvert();
            int iPage = _VIEW_STATUS.getInteger("Wxf_Page");
            objTextWriter.Write("<table class=\"list\"><tr><th></th>");
            foreach (DataColumn column in _Wxf.Columns)
            {
                if (column.ColumnName != "PK_DATA") objTextWriter.Write("<th>{0}</th>", HttpUtility.HtmlEncode(_Captions.Caption(_UID_CODE, "lbl_" + column.ColumnName)));
            }
            objTextWriter.Write("</tr>");
            for (int r = iPage * _PageSize; r < Math.Min(_Wxf.Rows.Count, (iPage + 1) * _PageSize); r++)
            {
                DataRow row = _Wxf.Rows[r];
                string cPK_DATA = row["PK_DATA"].ToString();
                objTextWriter.Write("<tr{0}><td>", cPK_DATA == _Pointer_Value ? " class=\"pointer\"" : "");
                if (_WxfLook_Up) objTextWriter.Write("<button type=\"submit\" formaction=\"{0}?ZZEventArgs=RETRIEVE%3APICKUP&amp;ZZEventOpts={1}\">&gt;</button>", AComponent.Encode(cAction), HttpUtility.UrlEncode(cPK_DATA));
                objTextWriter.Write("</td>");
                foreach (DataColumn column in _Wxf.Columns)
                {
                    if (column.ColumnName == "PK_DATA") continue;
                    object oValue = row[column];
                    objTextWriter.Write("<td>{0}</td>", HttpUtility.HtmlEncode(oValue is DateTime ? objConvert.ToString((DateTime)oValue) : oValue.ToString()));
                }
                objTextWriter.Write("</tr>");
            }
            objTextWriter.Write("</table><div class=\"pages\">");
            for (int p = 0; p * _PageSize < _Wxf.Rows.Count; p++)
            {
                objTextWriter.Write("<button name=\"Wxf_Page\" value=\"{0}\"{1}>{2}</button>", p, p == iPage ? " disabled" : "", p + 1);
            }
            objTextWriter.Write("</div>");
        }
    }

    /// <summary>
    /// The page's window: OnInit puts the request's values into the form's controls and the
    /// search box; Render writes one HTML document with one form and saves the panel values.
    /// </summary>
    public class Window
    {
        private WebPanels _Panels = new WebPanels();
        private WebLookup _LookUp = new WebLookup();
        private XForm _WebForm = new XForm();
        private WebCellsPanel _WxfPanel;
        private WebBTNS _ToolBar = new WebBTNS();
        private StreamContext _Trans;
        private string _ZZLiveBlock = "";
        private string _LOGON_LANG = "";
        private string _DbName = "";
        private string _VIEW_STATUS_CODE = "";
        private string _VIEW_STAGEU_CODE = "";
        private VContexts _WindowsStatus = new VContexts();
        private string _UID_CODE = "";
        private string _Template = "";
        private List<LogisticException> _Exceptions = new List<LogisticException>();
        private string _Action = "";

        public void AddPanels(WebPanels objPanels)
        {
            _Panels = objPanels;
        }

        public void AddLookUp(WebLookup objLookUp)
        {
            _LookUp = objLookUp;
        }

        public void AddWebForm(XForm objForm)
        {
            _WebForm = objForm;
        }

        public void AddWxfPanel(WebCellsPanel objWxfPanel)
        {
            _WxfPanel = objWxfPanel;
        }

        public void AddToolBar(WebBTNS objToolBar)
        {
            _ToolBar.AddRange(objToolBar);
        }

        public StreamContext Trans
        {
            get { return _Trans; }
            set { _Trans = value; }
        }

        public string ZZLiveBlock
        {
            get { return _ZZLiveBlock; }
            set { _ZZLiveBlock = value; }
        }

        public string LOGON_LANG
        {
            get { return _LOGON_LANG; }
            set { _LOGON_LANG = value; }
        }

        public string DbName
        {
            get { return _DbName; }
            set { _DbName = value; }
        }

        public string VIEW_STATUS_CODE
        {
            get { return _VIEW_STATUS_CODE; }
            set { _VIEW_STATUS_CODE = value; }
        }

        public string VIEW_STAGEU_CODE
        {
            get { return _VIEW_STAGEU_CODE; }
            set { _VIEW_STAGEU_CODE = value; }
        }

        /// <summary>
        /// The status store, written as hidden fields.
        /// </summary>
        public VContexts WindowsStatus
        {
            get { return _WindowsStatus; }
            set { _WindowsStatus = value; }
        }

        public string UID_CODE
        {
            get { return _UID_CODE; }
            set { _UID_CODE = value; }
        }

        public string Template
        {
            get { return _Template; }
            set { _Template = value; }
        }

        public List<LogisticException> Exceptions
        {
            get { return _Exceptions; }
            set { _Exceptions = value; }
        }

        public void OnInit(HttpContext objHttpContext)
        {
            HttpRequest objRequest = objHttpContext.Request;
            _Action = objRequest.Path;
            foreach (AComponent objComponent in _WebForm.Objects)
            {
                if (!(objComponent is WebCaption)) objComponent.Text = ZZGeneral.Field(objRequest, objComponent.Name);
            }
            _LookUp.XWebOption.Text = ZZGeneral.Field(objRequest, _LookUp.XWebOption.Name);
            _LookUp.Text = ZZGeneral.Field(objRequest, "Txt_Quick_Lookup");
        }

        public void Render(HtmlTextWriter objTextWriter)
        {
            objTextWriter.Write("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{0}</title><style>.pointer{{background:#ffe08a}} .exceptions{{color:#b00}} th{{text-align:left}}</style></head><body>", HttpUtility.HtmlEncode(_UID_CODE));
            objTextWriter.Write("<form method=\"post\" action=\"{0}\">", AComponent.Encode(_Action));
            foreach (KeyValuePair<string, string> pair in _WindowsStatus)
            {
                if (pair.Key != "ZZEventArgs" && pair.Key != "ZZEventOpts" && pair.Key != "IsPostBack") objTextWriter.Write("<input type=\"hidden\" name=\"{0}\" value=\"{1}\">", AComponent.Encode(pair.Key), AComponent.Encode(pair.Value));
            }
            objTextWriter.Write("<input type=\"hidden\" name=\"IsPostBack\" value=\"Y\"><div class=\"toolbar\">");
            foreach (VContexts button in _ToolBar)
            {
                objTextWriter.Write("<button name=\"ZZEventArgs\" value=\"{0}\">{1}</button>", AComponent.Encode(button["EVENT_ARGS"]), HttpUtility.HtmlEncode(button["CAPTION"]));
            }
            objTextWriter.Write("</div><div class=\"lookup\">");
            _LookUp.XWebOption.Render(objTextWriter);
            objTextWriter.Write("<input type=\"search\" name=\"Txt_Quick_Lookup\" value=\"{0}\"><button name=\"ZZEventArgs\" value=\"RETRIEVE:LOOKUP\">Lookup</button></div>", AComponent.Encode(_LookUp.Text));
            _WebForm.Render(objTextWriter);
            objTextWriter.Write("<ul class=\"exceptions\">");
            foreach (LogisticException xx in _Exceptions)
            {
                objTextWriter.Write("<li>{0} {1} {2}</li>", HttpUtility.HtmlEncode(xx.Name), HttpUtility.HtmlEncode(xx.Logistic), HttpUtility.HtmlEncode(xx.Refx));
            }
            objTextWriter.Write("</ul>");
            if (_WxfPanel != null) _WxfPanel.Render(objTextWriter, _Action);
            objTextWriter.Write("</form></body></html>");
            _Panels.Save(_Trans, _ZZLiveBlock);
        }
    }
}
