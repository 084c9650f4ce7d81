/*
 * Drives one web screen for records of the PNCZTBM table. OnInit reads request state from
 * _STATUS_DATA and the live block, creates the shared StreamContext Trans, and builds the panels,
 * quick-lookup options, a form of fixed fields plus fields defined at runtime, permission-gated
 * audit captions and a paged grid, then registers them all on oWindow. Render must run after
 * OnInit, because it relies on the Trans, oXForm and objWebPanels that OnInit creates. Render adds
 * three toolbars, filters the grid and writes the HTML. setValue copies control text into the
 * entity, and getValue copies the entity back into the controls and into keyed panel values.
 */
using System;
using System.IO;
using System.Web;
using System.Collections.Generic;

using Dot.StreamObject;
using Ixlelin.Framework;
using Ixlelin.Framework.UI;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;

namespace Ixlelin.UserPanel
{
  /// <summary>
  /// Keeps the controls, entity and session values that OnInit, setValue, getValue and Render share
  /// within a single instance.
  /// </summary>
  public class UID02212JV
  {
    #region 公用
    /// <summary>
    /// Used as the source tag for trace messages written by this class.
    /// </summary>
    private const string ZFILE_NAME = "UID02212JV";
    /// <summary>
    /// Passed to the grid panel as its edition setting in OnInit.
    /// </summary>
    private const string IXLELIN_EDITION = "MIN";

    /// <summary>
    /// OnInit gives this converter the live block and Trans. Any conversion made before OnInit runs
    /// goes through without them.
    /// </summary>
    XConvert _Convert = new XConvert();
    /// <summary>
    /// OnInit replaces this instance with a new one, so captions are only available after OnInit
    /// has called LoadCaption.
    /// </summary>
    ZZCaptions _Captions = new ZZCaptions();

    /// <summary>
    /// The record being shown or edited. setValue writes into it, getValue reads from it, and the
    /// Entity property can replace it.
    /// </summary>
    UID02212JE _UID02212JEntity = new UID02212JE();

    private WebTextBox objPNCZTBM_PN_NET_CODE = new WebTextBox();
    /// <summary>
    /// Browser attached to the net code box in OnInit and bound to the UGET0173A lookup on
    /// PNNCDTM.PN_NET_CODE.
    /// </summary>
    private WebBrowser objPNCZTBM_PN_NET_CODEBrw = new WebBrowser();
    /// <summary>
    /// A display-only name field that does not map to a PNCZTBM column. Its text goes to and from
    /// the entity's PN_NET_NAME01.
    /// </summary>
    private WebTextBox objVARIABLE_PN_NET_NAME01 = new WebTextBox();
    private WebTextBox objPNCZTBM_PN_WCZ_CODE = new WebTextBox();
    private WebMemoBox objPNCZTBM_PN_WCZ_CONTEXT = new WebMemoBox();
    private WebTextBox objPNCZTBM_PN_DATA_CODE = new WebTextBox();
    private WebMemoBox objPNCZTBM_PN_NET_CONTEXT = new WebMemoBox();
    private WebDateBox objPNCZTBM_PN_START_DATE = new WebDateBox();
    private WebDateBox objPNCZTBM_PN_FINAL_DATE = new WebDateBox();
    private WebTextBox objPNCZTBM_PN_WCZ_STATUS = new WebTextBox();

    public UID02212JV()
    {
    }


    #region set/get
    /// <summary>
    /// Copies each fixed control's Text into the matching entity property. Runtime-defined fields
    /// and audit captions are not read back. Needs _STATUS_DATA to have been initialised by OnInit.
    /// </summary>
    public void setValue()
    {    
      _UID02212JEntity.PN_NET_CODE =_Convert.ToString(objPNCZTBM_PN_NET_CODE.Text);    
      _UID02212JEntity.PN_NET_NAME01 =_Convert.ToString(objVARIABLE_PN_NET_NAME01.Text);    
      _UID02212JEntity.PN_WCZ_CODE =_Convert.ToString(objPNCZTBM_PN_WCZ_CODE.Text);
      // When the IsPostBack status entry is empty, a non-empty lnk_PNCZTBM_PN_WCZ_CODE request
      // value overrides the typed code. On other requests the text box value stands.
      if (_STATUS_DATA["IsPostBack"] == "")
      {
        if (ZZGeneral.XRequest("lnk_PNCZTBM_PN_WCZ_CODE") != "") 
        {
          _UID02212JEntity.PN_WCZ_CODE =ZZGeneral.XRequest("lnk_PNCZTBM_PN_WCZ_CODE");
          }
      }
      _UID02212JEntity.PN_WCZ_CONTEXT =_Convert.ToString(objPNCZTBM_PN_WCZ_CONTEXT.Text);    
      _UID02212JEntity.PN_DATA_CODE =_Convert.ToString(objPNCZTBM_PN_DATA_CODE.Text);    
      _UID02212JEntity.PN_NET_CONTEXT =_Convert.ToString(objPNCZTBM_PN_NET_CONTEXT.Text);    
      // The two date boxes are converted to DateTime through XConvert, and getValue turns them
      // back into strings through the same converter.
      _UID02212JEntity.PN_START_DATE =_Convert.ToDateTime(objPNCZTBM_PN_START_DATE.Text);    
      _UID02212JEntity.PN_FINAL_DATE =_Convert.ToDateTime(objPNCZTBM_PN_FINAL_DATE.Text);    
      _UID02212JEntity.PN_WCZ_STATUS =_Convert.ToString(objPNCZTBM_PN_WCZ_STATUS.Text);    
    }

    /// <summary>
    /// Besides filling the controls, this writes the net and WCZ codes into objWebPanels under this
    /// screen's UID_CODE. Other screens can then read them by key, in the same way Render reads
    /// UID02212A's XPN_NET_CODE.
    /// </summary>
    public void getValue()
    {
      objWebPanels[UID_CODE, "XPN_NET_CODE"] = _Convert.ToString(_UID02212JEntity.PN_NET_CODE);
 objWebPanels[UID_CODE, "XPN_WCZ_CODE"] = _Convert.ToString(_UID02212JEntity.PN_WCZ_CODE);
      objPNCZTBM_PN_NET_CODE.Text =_Convert.ToString(_UID02212JEntity.PN_NET_CODE);
      objVARIABLE_PN_NET_NAME01.Text =_Convert.ToString(_UID02212JEntity.PN_NET_NAME01);
      objPNCZTBM_PN_WCZ_CODE.Text =_Convert.ToString(_UID02212JEntity.PN_WCZ_CODE);
      objPNCZTBM_PN_WCZ_CONTEXT.Text =_Convert.ToString(_UID02212JEntity.PN_WCZ_CONTEXT);
      objPNCZTBM_PN_DATA_CODE.Text =_Convert.ToString(_UID02212JEntity.PN_DATA_CODE);
      objPNCZTBM_PN_NET_CONTEXT.Text =_Convert.ToString(_UID02212JEntity.PN_NET_CONTEXT);
      objPNCZTBM_PN_START_DATE.Text =_Convert.ToString(_UID02212JEntity.PN_START_DATE);
      objPNCZTBM_PN_FINAL_DATE.Text =_Convert.ToString(_UID02212JEntity.PN_FINAL_DATE);
      objPNCZTBM_PN_WCZ_STATUS.Text =_Convert.ToString(_UID02212JEntity.PN_WCZ_STATUS);
      // The audit and security fields are assigned directly without XConvert. These captions are
      // only placed on the form when OnInit's access check passed.
      objPNCZTBM_USECURITY_CODE1.Text =_UID02212JEntity.USECURITY_CODE1;      
      objPNCZTBM_USECURITY_CODE2.Text =_UID02212JEntity.USECURITY_CODE2;      
      objPNCZTBM_USECURITY_CODE3.Text =_UID02212JEntity.USECURITY_CODE3;      
      objPNCZTBM_USECURITY_CODE4.Text =_UID02212JEntity.USECURITY_CODE4;      
      objPNCZTBM_USECURITY_CODE5.Text =_UID02212JEntity.USECURITY_CODE5;      
      objPNCZTBM_USECURITY_CODE6.Text =_UID02212JEntity.USECURITY_CODE6;      
      // USECURITY_RIGHT is not a string on the entity, so it is converted for display.
      objPNCZTBM_USECURITY_RIGHT.Text =_UID02212JEntity.USECURITY_RIGHT.ToString();      
      objPNCZTBM_UZADD_DATE.Text =_UID02212JEntity.UZADD_DATE;      
      objPNCZTBM_UZADD_USER.Text =_UID02212JEntity.UZADD_USER;      
      objPNCZTBM_UZCHG_DATE.Text =_UID02212JEntity.UZCHG_DATE;
      objPNCZTBM_UZCHG_USER.Text =_UID02212JEntity.UZCHG_USER;
    }
    #endregion

    #region OnInit()
    /// <summary>
    /// The order of steps matters here. Status must be loaded before its keys are read, Trans
    /// created before anything is given it, captions loaded before any Caption call, all form
    /// objects added before dependencies are processed, and oWindow.OnInit called last, once every
    /// panel, lookup, form and grid has been registered.
    /// </summary>
    public void OnInit(HttpContext objHttpContext)
    {
      UID_CODE = "UID02212J";
      DbName = ZZGeneral.DbName();
      // Must come before the reads below, which take the event, view and language values from this
      // status store.
      _STATUS_DATA.OnInit(objHttpContext);
      _STATUS_DATA["ZZXUID_CODE"] = UID_CODE;
      _STATUS_DATA["ZZUSQL_CODE"] = "QID02212J";
      // These assignments go through the public properties, so any values set on them before
      // OnInit are overwritten here.
      ZZEventOpts = _STATUS_DATA["ZZEventOpts"];
      ZZLiveBlock = _STATUS_DATA["ZZLiveBlock"];
      LOGON_LANG = _STATUS_DATA["LOGON_LANG"];
      ZZEventStatus = _STATUS_DATA["ZZEventStatus"];
      ZZEventStage = _STATUS_DATA["ZZEventStage"];
      ZZEventArgs = _STATUS_DATA["ZZEventArgs"];
      ZZVIEW_STATUS_CODE = _STATUS_DATA["ZZVIEW_STATUS_CODE"];
      ZZVIEW_STAGEU_CODE = _STATUS_DATA["ZZVIEW_STAGEU_CODE"];
      // One StreamContext is created per OnInit and handed to every helper below, so they all work
      // against the same database context.
      Trans = new StreamContext(DbName);
      ZZTrace.Debug(ZFILE_NAME, "...123456...---");

      XLiveManagement liveManagement = XLiveManagement.getInstance();
      liveManagement.DbName = DbName;
      // The logon id comes from the live block named by the status entry. LOGON_LANG falls back to
      // the live block only when the status holds no language.
      ZZLOGON_ID = liveManagement[ZZLiveBlock].getValue("LOGON_ID");
      if (LOGON_LANG == "")
      {
        LOGON_LANG = liveManagement[ZZLiveBlock].getValue("LOGON_LANG");
      }

      _Convert.ZZLiveBlock = ZZLiveBlock;
      _Convert.Trans = Trans;
      _Captions = new ZZCaptions();
      _Captions.DbName = DbName;
      _DocsPermission.Trans = Trans;

      // The panels built for this UID_CODE replace objWebPanels, which discards anything set
      // earlier through ZZPanels.
      dbTab panelTab = new dbTab();
      panelTab.UID_CODE = UID_CODE;
      panelTab.Trans = Trans;
      panelTab.Create();
      objWebPanels = panelTab.Panels;
      oWindow.AddPanels(objWebPanels);
      oWindow.Trans = Trans;
      oWindow.ZZLiveBlock = ZZLiveBlock;
      oWindow.LOGON_LANG = LOGON_LANG;

      ZZSetting setting = new ZZSetting();
      setting.Trans = Trans;
      // Captions must be loaded before the first Caption lookup below.
      _Captions.LoadCaption();

      _WebOption.Name = "Txt_Quick_Field";
      _WebOption.STATUS_CODE = "VIEW";
      _WebOption.VIEW_STATUS_CODE = "VIEW";
      // The setting defaults to YES. When it is true, the any-column entry is added first and the
      // option control's status and view stage are set to HIDDEN. The six column entries follow
      // either way, so the list holds seven entries when the setting is on and six when it is off.
      bool lookupAnyColumn = setting.getBoolean("ZZLOOKUP_ANY_COLUMN", "YES");
      if (lookupAnyColumn)
      {
        _WebOption.Add("ZZLOOKUP_ANY_COLUMN", _Captions.Caption(UID_CODE, "lbl_ZZLOOKUP_ANY_COLUMN"));
        _WebOption.STATUS_CODE = "HIDDEN";
        _WebOption.VIEW_STAGEU_CODE = "HIDDEN";
      }
      // Option keys are in table.column form. Render passes the selected key straight into the
      // grid's where clause.
      _WebOption.Add("PNCZTBM.PN_NET_CODE", _Captions.Caption(UID_CODE, "lbl_PN_NET_CODE"));
      _WebOption.Add("PNCZTBM.PN_WCZ_CODE", _Captions.Caption(UID_CODE, "lbl_PN_WCZ_CODE"));
      _WebOption.Add("PNCZTBM.PN_WCZ_CONTEXT", _Captions.Caption(UID_CODE, "lbl_PN_WCZ_CONTEXT"));
      _WebOption.Add("PNCZTBM.PN_DATA_CODE", _Captions.Caption(UID_CODE, "lbl_PN_DATA_CODE"));
      _WebOption.Add("PNCZTBM.PN_NET_CONTEXT", _Captions.Caption(UID_CODE, "lbl_PN_NET_CONTEXT"));
      _WebOption.Add("PNCZTBM.PN_WCZ_STATUS", _Captions.Caption(UID_CODE, "lbl_PN_WCZ_STATUS"));

      // The lookup reads its choices from the option list set up above, so it must be attached
      // after those entries are added.
      _WebLookup.UGET_CODE = "QDD02212J";
      _WebLookup.Trans = Trans;
      _WebLookup.DbName = DbName;
      _WebLookup.XWebOption = _WebOption;
      oWindow.AddLookUp(_WebLookup);

      XOption option = new XOption();
      option.UID_CODE = UID_CODE;
      option.Trans = Trans;

      // Filled by depend.Process only after every form object has been added further down.
      XDepend depend = new XDepend();
      depend.UID_CODE = UID_CODE;
      depend.Trans = Trans;

      // Processed later, just before the runtime field loop, once the fixed fields are on the
      // form.
      ZZCDF cdf = new ZZCDF();
      cdf.UID_CODE = UID_CODE;
      cdf.Trans = Trans;

      // The form is created here. The fixed fields, runtime fields, audit captions and hidden
      // fields are all added to this one instance.
      oXForm = new XForm();
      oXForm.UID_CODE = UID_CODE;
      oXForm.DbName = DbName;

      // Fixed fields take Index values from 102000 to 110000 in steps of 1000. The hidden
      // directory code later uses 102002, which falls between the first two.
      objPNCZTBM_PN_NET_CODE.Name = "Txt_PNCZTBM_PN_NET_CODE";
      objPNCZTBM_PN_NET_CODE.OnBlurEvents = "";
      objPNCZTBM_PN_NET_CODE.Length = 32;
      objPNCZTBM_PN_NET_CODE.Height = 0;
      objPNCZTBM_PN_NET_CODE.Decimal_Point = 0;
      objPNCZTBM_PN_NET_CODE.STATUS_CODE = "";
      objPNCZTBM_PN_NET_CODE.Compulsory = false;
      objPNCZTBM_PN_NET_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_PN_NET_CODE");
      objPNCZTBM_PN_NET_CODE.COLSPAN = 4;
      objPNCZTBM_PN_NET_CODE.ROWSPAN = 1;
      objPNCZTBM_PN_NET_CODE.Index = 102000;
      objPNCZTBM_PN_NET_CODE.NEW_LINE = true;
      objPNCZTBM_PN_NET_CODE.NEW_CELL = true;
      objPNCZTBM_PN_NET_CODE.LINE_REVEAL = false;
      oXForm.AddObject(objPNCZTBM_PN_NET_CODE);
      // Links the text box to its browser and the UGET0173A lookup. Of the two OnBlurEvents
      // assignments below, the later VIEW one is the value that remains.
      objPNCZTBM_PN_NET_CODE.Browser = objPNCZTBM_PN_NET_CODEBrw;
      objPNCZTBM_PN_NET_CODEBrw.UGET_CODE = "UGET0173A";
      objPNCZTBM_PN_NET_CODEBrw.Data_Viewer = "";
      objPNCZTBM_PN_NET_CODEBrw.ACTIVE_FIELD = "PNNCDTM.PN_NET_CODE";
      objPNCZTBM_PN_NET_CODE.OnBlurEvents = "RefreshData('UGET0173A','XREF','Txt_PNCZTBM_PN_NET_CODE');";
      objPNCZTBM_PN_NET_CODE.OnBlurEvents = "RefreshData('UGET0173A','VIEW','Txt_PNCZTBM_PN_NET_CODE');";
      objPNCZTBM_PN_NET_CODE.UGET_CODE = "UGET0173A";

      objVARIABLE_PN_NET_NAME01.Name = "Txt_VARIABLE_PN_NET_NAME01";
      objVARIABLE_PN_NET_NAME01.OnBlurEvents = "";
      objVARIABLE_PN_NET_NAME01.Length = 40;
      objVARIABLE_PN_NET_NAME01.Height = 0;
      objVARIABLE_PN_NET_NAME01.Decimal_Point = 0;
      objVARIABLE_PN_NET_NAME01.STATUS_CODE = "";
      objVARIABLE_PN_NET_NAME01.Compulsory = false;
      objVARIABLE_PN_NET_NAME01.Caption = _Captions.Caption(UID_CODE, "lbl_PN_NET_NAME01");
      objVARIABLE_PN_NET_NAME01.COLSPAN = 4;
      objVARIABLE_PN_NET_NAME01.ROWSPAN = 1;
      objVARIABLE_PN_NET_NAME01.Index = 103000;
      objVARIABLE_PN_NET_NAME01.NEW_LINE = true;
      objVARIABLE_PN_NET_NAME01.NEW_CELL = true;
      objVARIABLE_PN_NET_NAME01.LINE_REVEAL = false;
      oXForm.AddObject(objVARIABLE_PN_NET_NAME01);

      objPNCZTBM_PN_WCZ_CODE.Name = "Txt_PNCZTBM_PN_WCZ_CODE";
      objPNCZTBM_PN_WCZ_CODE.OnBlurEvents = "";
      objPNCZTBM_PN_WCZ_CODE.Length = 32;
      objPNCZTBM_PN_WCZ_CODE.Height = 0;
      objPNCZTBM_PN_WCZ_CODE.Decimal_Point = 0;
      objPNCZTBM_PN_WCZ_CODE.STATUS_CODE = "";
      objPNCZTBM_PN_WCZ_CODE.Compulsory = false;
      objPNCZTBM_PN_WCZ_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_PN_WCZ_CODE");
      objPNCZTBM_PN_WCZ_CODE.COLSPAN = 4;
      objPNCZTBM_PN_WCZ_CODE.ROWSPAN = 1;
      objPNCZTBM_PN_WCZ_CODE.Index = 104000;
      objPNCZTBM_PN_WCZ_CODE.NEW_LINE = true;
      objPNCZTBM_PN_WCZ_CODE.NEW_CELL = true;
      objPNCZTBM_PN_WCZ_CODE.LINE_REVEAL = false;
      oXForm.AddObject(objPNCZTBM_PN_WCZ_CODE);

      objPNCZTBM_PN_WCZ_CONTEXT.Name = "Txt_PNCZTBM_PN_WCZ_CONTEXT";
      objPNCZTBM_PN_WCZ_CONTEXT.OnBlurEvents = "";
      objPNCZTBM_PN_WCZ_CONTEXT.Length = 80;
      objPNCZTBM_PN_WCZ_CONTEXT.Height = 0;
      objPNCZTBM_PN_WCZ_CONTEXT.Decimal_Point = 0;
      objPNCZTBM_PN_WCZ_CONTEXT.STATUS_CODE = "";
      objPNCZTBM_PN_WCZ_CONTEXT.Compulsory = false;
      objPNCZTBM_PN_WCZ_CONTEXT.Caption = _Captions.Caption(UID_CODE, "lbl_PN_WCZ_CONTEXT");
      objPNCZTBM_PN_WCZ_CONTEXT.COLSPAN = 4;
      objPNCZTBM_PN_WCZ_CONTEXT.ROWSPAN = 1;
      objPNCZTBM_PN_WCZ_CONTEXT.Index = 105000;
      objPNCZTBM_PN_WCZ_CONTEXT.NEW_LINE = true;
      objPNCZTBM_PN_WCZ_CONTEXT.NEW_CELL = true;
      objPNCZTBM_PN_WCZ_CONTEXT.LINE_REVEAL = false;
      oXForm.AddObject(objPNCZTBM_PN_WCZ_CONTEXT);

      objPNCZTBM_PN_DATA_CODE.Name = "Txt_PNCZTBM_PN_DATA_CODE";
      objPNCZTBM_PN_DATA_CODE.OnBlurEvents = "";
      objPNCZTBM_PN_DATA_CODE.Length = 32;
      objPNCZTBM_PN_DATA_CODE.Height = 0;
      objPNCZTBM_PN_DATA_CODE.Decimal_Point = 0;
      objPNCZTBM_PN_DATA_CODE.STATUS_CODE = "";
      objPNCZTBM_PN_DATA_CODE.Compulsory = false;
      objPNCZTBM_PN_DATA_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_PN_DATA_CODE");
      objPNCZTBM_PN_DATA_CODE.COLSPAN = 4;
      objPNCZTBM_PN_DATA_CODE.ROWSPAN = 1;
      objPNCZTBM_PN_DATA_CODE.Index = 106000;
      objPNCZTBM_PN_DATA_CODE.NEW_LINE = true;
      objPNCZTBM_PN_DATA_CODE.NEW_CELL = true;
      objPNCZTBM_PN_DATA_CODE.LINE_REVEAL = false;
      oXForm.AddObject(objPNCZTBM_PN_DATA_CODE);

      objPNCZTBM_PN_NET_CONTEXT.Name = "Txt_PNCZTBM_PN_NET_CONTEXT";
      objPNCZTBM_PN_NET_CONTEXT.OnBlurEvents = "";
      objPNCZTBM_PN_NET_CONTEXT.Length = 60;
      objPNCZTBM_PN_NET_CONTEXT.Height = 0;
      objPNCZTBM_PN_NET_CONTEXT.Decimal_Point = 0;
      objPNCZTBM_PN_NET_CONTEXT.STATUS_CODE = "";
      objPNCZTBM_PN_NET_CONTEXT.Compulsory = false;
      objPNCZTBM_PN_NET_CONTEXT.Caption = _Captions.Caption(UID_CODE, "lbl_PN_NET_CONTEXT");
      objPNCZTBM_PN_NET_CONTEXT.COLSPAN = 4;
      objPNCZTBM_PN_NET_CONTEXT.ROWSPAN = 1;
      objPNCZTBM_PN_NET_CONTEXT.Index = 107000;
      objPNCZTBM_PN_NET_CONTEXT.NEW_LINE = true;
      objPNCZTBM_PN_NET_CONTEXT.NEW_CELL = true;
      objPNCZTBM_PN_NET_CONTEXT.LINE_REVEAL = false;
      oXForm.AddObject(objPNCZTBM_PN_NET_CONTEXT);

      // The date fields use Length 0 and COLSPAN 1, unlike the text fields' COLSPAN of 4.
      objPNCZTBM_PN_START_DATE.Name = "Txt_PNCZTBM_PN_START_DATE";
      objPNCZTBM_PN_START_DATE.OnBlurEvents = "";
      objPNCZTBM_PN_START_DATE.Length = 0;
      objPNCZTBM_PN_START_DATE.Height = 0;
      objPNCZTBM_PN_START_DATE.Decimal_Point = 0;
      objPNCZTBM_PN_START_DATE.STATUS_CODE = "";
      objPNCZTBM_PN_START_DATE.Compulsory = false;
      objPNCZTBM_PN_START_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_PN_START_DATE");
      objPNCZTBM_PN_START_DATE.COLSPAN = 1;
      objPNCZTBM_PN_START_DATE.ROWSPAN = 1;
      objPNCZTBM_PN_START_DATE.Index = 108000;
      objPNCZTBM_PN_START_DATE.NEW_LINE = true;
      objPNCZTBM_PN_START_DATE.NEW_CELL = true;
      objPNCZTBM_PN_START_DATE.LINE_REVEAL = false;
      objPNCZTBM_PN_START_DATE.Title = _Captions.Caption("lbl_Date_Column_Title");
      oXForm.AddObject(objPNCZTBM_PN_START_DATE);

      objPNCZTBM_PN_FINAL_DATE.Name = "Txt_PNCZTBM_PN_FINAL_DATE";
      objPNCZTBM_PN_FINAL_DATE.OnBlurEvents = "";
      objPNCZTBM_PN_FINAL_DATE.Length = 0;
      objPNCZTBM_PN_FINAL_DATE.Height = 0;
      objPNCZTBM_PN_FINAL_DATE.Decimal_Point = 0;
      objPNCZTBM_PN_FINAL_DATE.STATUS_CODE = "";
      objPNCZTBM_PN_FINAL_DATE.Compulsory = false;
      objPNCZTBM_PN_FINAL_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_PN_FINAL_DATE");
      objPNCZTBM_PN_FINAL_DATE.COLSPAN = 1;
      objPNCZTBM_PN_FINAL_DATE.ROWSPAN = 1;
      objPNCZTBM_PN_FINAL_DATE.Index = 109000;
      // This is the only fixed field with NEW_LINE set to false.
      objPNCZTBM_PN_FINAL_DATE.NEW_LINE = false;
      objPNCZTBM_PN_FINAL_DATE.NEW_CELL = true;
      objPNCZTBM_PN_FINAL_DATE.LINE_REVEAL = false;
      objPNCZTBM_PN_FINAL_DATE.Title = _Captions.Caption("lbl_Date_Column_Title");
      oXForm.AddObject(objPNCZTBM_PN_FINAL_DATE);

      objPNCZTBM_PN_WCZ_STATUS.Name = "Txt_PNCZTBM_PN_WCZ_STATUS";
      objPNCZTBM_PN_WCZ_STATUS.OnBlurEvents = "";
      objPNCZTBM_PN_WCZ_STATUS.Length = 12;
      objPNCZTBM_PN_WCZ_STATUS.Height = 0;
      objPNCZTBM_PN_WCZ_STATUS.Decimal_Point = 0;
      objPNCZTBM_PN_WCZ_STATUS.STATUS_CODE = "";
      objPNCZTBM_PN_WCZ_STATUS.Compulsory = false;
      objPNCZTBM_PN_WCZ_STATUS.Caption = _Captions.Caption(UID_CODE, "lbl_PN_WCZ_STATUS");
      objPNCZTBM_PN_WCZ_STATUS.COLSPAN = 1;
      objPNCZTBM_PN_WCZ_STATUS.ROWSPAN = 1;
      objPNCZTBM_PN_WCZ_STATUS.Index = 110000;
      objPNCZTBM_PN_WCZ_STATUS.NEW_LINE = true;
      objPNCZTBM_PN_WCZ_STATUS.NEW_CELL = true;
      objPNCZTBM_PN_WCZ_STATUS.LINE_REVEAL = false;
      oXForm.AddObject(objPNCZTBM_PN_WCZ_STATUS);

      // Loads the runtime field definitions. Each row becomes one control whose type is chosen by
      // CDF_TP_CODE: D gives a date box, L a check box, N a float box, and any other code,
      // including empty, a text box.
      cdf.Process();
      AComponent cdfComponent;
      foreach (VContexts cdfRow in cdf.ZZCDFS)
      {
        if (cdfRow.getValue("CDF_TP_CODE") == "D")
        {
          cdfComponent = new WebDateBox();
        }
        else if (cdfRow.getValue("CDF_TP_CODE") == "L")
        {
          cdfComponent = new WebCheckBox();
        }
        else if (cdfRow.getValue("CDF_TP_CODE") == "N")
        {
          cdfComponent = new WebFloatBox();
        }
        else
        {
          cdfComponent = new WebTextBox();
        }
        // For example, a row with CDF_CODE AB gets the control name Txt_CDF_AB.
        cdfComponent.Name = "Txt_CDF_" + cdfRow.getValue("CDF_CODE");
        cdfComponent.Length = cdfRow.getInteger("CDF_LENGTH");
        cdfComponent.Height = 1;
        cdfComponent.Decimal_Point = cdfRow.getInteger("DECIMAL_POINT");
        cdfComponent.STATUS_CODE = cdfRow.getValue("STATUS_CODE");
        // A column that is not nullable makes the field compulsory.
        cdfComponent.Compulsory = !cdfRow.getBoolean("COLUMN_NULLABLE");
        // The caption comes from the label table when LABEL_ID is set, and otherwise from the
        // row's own CDF_NAME01 text.
        if (cdfRow.getValue("LABEL_ID") != "")
        {
          cdfComponent.Caption = _Captions.Caption(UID_CODE, cdfRow.getValue("LABEL_ID"));
        }
        else
        {
          cdfComponent.Caption = cdfRow.getValue("CDF_NAME01");
        }
        cdfComponent.COLSPAN = 1;
        cdfComponent.ROWSPAN = 1;
        cdfComponent.Index = cdfRow.getInteger("ORDINAL");
        cdfComponent.NEW_LINE = true;
        cdfComponent.NEW_CELL = true;
        cdfComponent.LINE_REVEAL = false;
        // Each runtime control is kept in _ZZCDFElect as well as being placed on the form.
        _ZZCDFElect.Add(cdfComponent);
        oXForm.AddObject(cdfComponent);
      }

      // The security, stage and audit captions are only named, captioned and added to the form
      // when the logon user holds the SECURITY_CODE access right. getValue still sets their Text
      // either way.
      if (_DocsPermission.AccessRight(UID_CODE, ZZLOGON_ID, "SECURITY_CODE"))
      {
        objPNCZTBM_USECURITY_CODE1.NEW_LINE = true;
        objPNCZTBM_USECURITY_CODE1.Name = "Txt_PNCZTBM_USECURITY_CODE1";
        objPNCZTBM_USECURITY_CODE1.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE1");
        oXForm.AuthObject(objPNCZTBM_USECURITY_CODE1);
        objPNCZTBM_USECURITY_CODE2.Name = "Txt_PNCZTBM_USECURITY_CODE2";
        objPNCZTBM_USECURITY_CODE2.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE2");
        oXForm.AuthObject(objPNCZTBM_USECURITY_CODE2);
        objPNCZTBM_USECURITY_CODE3.NEW_LINE = true;
        objPNCZTBM_USECURITY_CODE3.Name = "Txt_PNCZTBM_USECURITY_CODE3";
        objPNCZTBM_USECURITY_CODE3.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE3");
        oXForm.AuthObject(objPNCZTBM_USECURITY_CODE3);
        objPNCZTBM_USECURITY_CODE4.Name = "Txt_PNCZTBM_USECURITY_CODE4";
        objPNCZTBM_USECURITY_CODE4.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE4");
        oXForm.AuthObject(objPNCZTBM_USECURITY_CODE4);
        objPNCZTBM_USECURITY_CODE5.NEW_LINE = true;
        objPNCZTBM_USECURITY_CODE5.Name = "Txt_PNCZTBM_USECURITY_CODE5";
        objPNCZTBM_USECURITY_CODE5.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE5");
        oXForm.AuthObject(objPNCZTBM_USECURITY_CODE5);
        objPNCZTBM_USECURITY_CODE6.Name = "Txt_PNCZTBM_USECURITY_CODE6";
        objPNCZTBM_USECURITY_CODE6.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_CODE6");
        oXForm.AuthObject(objPNCZTBM_USECURITY_CODE6);
        objPNCZTBM_USECURITY_RIGHT.NEW_LINE = true;
        objPNCZTBM_USECURITY_RIGHT.Name = "Txt_PNCZTBM_USECURITY_RIGHT";
        objPNCZTBM_USECURITY_RIGHT.Caption = _Captions.Caption(UID_CODE, "lbl_USECURITY_RIGHT");
        oXForm.AuthObject(objPNCZTBM_USECURITY_RIGHT);
        objPNCZTBM_USTAGE_CODE.NEW_LINE = false;
        objPNCZTBM_USTAGE_CODE.Name = "Txt_PNCZTBM_USTAGE_CODE";
        objPNCZTBM_USTAGE_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_USTAGE_CODE");
        oXForm.AuthObject(objPNCZTBM_USTAGE_CODE);
        objPNCZTBM_UZADD_DATE.NEW_LINE = true;
        objPNCZTBM_UZADD_DATE.Name = "Txt_PNCZTBM_UZADD_DATE";
        objPNCZTBM_UZADD_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_DATE");
        oXForm.AuthObject(objPNCZTBM_UZADD_DATE);
        objPNCZTBM_UZADD_USER.Name = "Txt_PNCZTBM_UZADD_USER";
        objPNCZTBM_UZADD_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZADD_USER");
        oXForm.AuthObject(objPNCZTBM_UZADD_USER);
        objPNCZTBM_UZCHG_DATE.NEW_LINE = true;
        objPNCZTBM_UZCHG_DATE.Name = "Txt_PNCZTBM_UZCHG_DATE";
        objPNCZTBM_UZCHG_DATE.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_DATE");
        oXForm.AuthObject(objPNCZTBM_UZCHG_DATE);
        objPNCZTBM_UZCHG_USER.Name = "Txt_PNCZTBM_UZCHG_USER";
        objPNCZTBM_UZCHG_USER.Caption = _Captions.Caption(UID_CODE, "lbl_UZCHG_USER");
        oXForm.AuthObject(objPNCZTBM_UZCHG_USER);
      }

      // The hidden directory code and the XUID caption are added whatever the access check
      // returned.
      objDATA_VFS_UXDIR_CODE.Name = "Txt_DATA_VFS_UXDIR_CODE";
      objDATA_VFS_UXDIR_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_UXDIR_CODE");
      objDATA_VFS_UXDIR_CODE.NEW_CELL = true;
      objDATA_VFS_UXDIR_CODE.NEW_LINE = true;
      objDATA_VFS_UXDIR_CODE.Index = 102002;
      objDATA_VFS_UXDIR_CODE.STATUS_CODE = "HIDDEN";
      oXForm.AddObject(objDATA_VFS_UXDIR_CODE);

      objPNCZTBM_XUID_CODE.NEW_LINE = true;
      objPNCZTBM_XUID_CODE.Name = "Txt_PNCZTBM_XUID_CODE";
      objPNCZTBM_XUID_CODE.Caption = _Captions.Caption(UID_CODE, "lbl_XUID_CODE");
      objPNCZTBM_XUID_CODE.Text = "UID02212J";
      oXForm.AuthObject(objPNCZTBM_XUID_CODE);
      _Captions.Caption(UID_CODE, "lbl_XUID_CODE");

      // Processed after all form objects exist, so dependencies can cover every field added above.
      depend.Process();
      oXForm.AddXDepend(depend.Depends);
      oWindow.AddWebForm(oXForm);

      // The grid shows 15 rows per page and is bound to query QID02212J. Its own OnInit runs
      // before WxfLook_Up is set.
      _WebCellsPanel.ZZMUKI_EDITION = IXLELIN_EDITION;
      _WebCellsPanel.Name = "Wxf";
      _WebCellsPanel.UID_CODE = UID_CODE;
      _WebCellsPanel.USQL_CODE = "QID02212J";
      _WebCellsPanel.STATUS_CODE = "VIEW";
      _WebCellsPanel.IsRender = true;
      _WebCellsPanel.DbName = DbName;
      _WebCellsPanel.PageSize = 15;
      _WebCellsPanel.OnInit(objHttpContext);
      _WebCellsPanel.WxfLook_Up = true;
      if (_WebCellsPanel.USQL_CODE != "")
      {
        oWindow.AddWxfPanel(_WebCellsPanel);
      }

      // The window is initialised last, after the form, lookup, panels and grid have all been
      // registered on it.
      oWindow.DbName = DbName;
      oWindow.OnInit(objHttpContext);
    }
    #endregion

    #region Render()
    /// <summary>
    /// Must follow OnInit. Builds the toolbars, saves the view codes back to status, applies
    /// filters to the grid, processes it and renders the window.
    /// </summary>
    public void Render(System.Web.UI.HtmlTextWriter objTextWriter)
    {
      // Publishes the grid's view status and the current stage into this screen's panel values.
      objWebPanels.setValue(UID_CODE, "view_status", _WebCellsPanel.VIEW_STATUS);
      objWebPanels[UID_CODE, "stage"] = ZZVIEW_STAGEU_CODE;

      dbToolbar toolbar = new dbToolbar();
      // The main toolbar offers only the UREAD button set.
      toolbar.BTNS_CODE = "UREAD;";
      toolbar.UID_CODE = UID_CODE;
      toolbar.Trans = Trans;
      // Toolbar state follows the entity's DATA_STATUS_CODE, not the class property of the same
      // name.
      toolbar.DATA_STATUS_CODE = _UID02212JEntity.DATA_STATUS_CODE;
      toolbar.Process();
      objWebBTNS = toolbar.XWebBTNS;

      ZZBTNS funsButtons = new ZZBTNS();
      // Two button sets separated by a semicolon, given the FUNS button class.
      funsButtons.BTNS_CODE = "UID02212J_FUNS;Basic_VFS";
      funsButtons.UID_CODE = UID_CODE;
      funsButtons.BTN_CLASS_CODE = "FUNS";
      funsButtons.Trans = Trans;
      funsButtons.DATA_STATUS_CODE = _UID02212JEntity.DATA_STATUS_CODE;
      funsButtons.Process();

      ZZBTNS printButtons = new ZZBTNS();
      printButtons.BTNS_CODE = "ADVANCE;UID02212J";
      printButtons.UID_CODE = UID_CODE;
      printButtons.BTN_CLASS_CODE = "PRINT";
      printButtons.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
      printButtons.Trans = Trans;
      printButtons.DATA_STATUS_CODE = _UID02212JEntity.DATA_STATUS_CODE;
      printButtons.Process();

      oWindow.AddToolBar(objWebBTNS);
      oWindow.AddToolBar(funsButtons.XWebBTNS);
      oWindow.AddToolBar(printButtons.XWebBTNS);
      // The stage caption shows the current view stage code.
      objPNCZTBM_USTAGE_CODE.Text = ZZVIEW_STAGEU_CODE;

      // Saving the view codes here lets the next request read them back in OnInit.
      _STATUS_DATA["ZZVIEW_STATUS_CODE"] = ZZVIEW_STATUS_CODE;
      _STATUS_DATA["ZZVIEW_STAGEU_CODE"] = ZZVIEW_STAGEU_CODE;
      oWindow.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
      oWindow.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;

      _WebCellsPanel.Trans = Trans;
      _WebCellsPanel.VIEW_STATUS_CODE = ZZVIEW_STATUS_CODE;
      _WebCellsPanel.VIEW_STAGEU_CODE = ZZVIEW_STAGEU_CODE;
      _WebCellsPanel.ZZEventArgs = ZZEventArgs;
      // Points the grid at the current entity's key.
      _WebCellsPanel.Pointer_Value = _UID02212JEntity.PK_DATA;
      if (_WebCellsPanel.USQL_CODE != "")
      {
        // Limits the grid to the net code stored in the UID02212A panel values.
        _WebCellsPanel.AddSimpleWhereClause("PNCZTBM", "PN_NET_CODE", objWebPanels["UID02212A", "XPN_NET_CODE"]);
        // Filtering by lookup applies only when both an option and search text are present. An
        // option text containing a semicolon is used as a column list, ZZLOOKUP_ANY_COLUMN expands
        // to the six columns built below, and anything else is treated as one column with an empty
        // key.
        if (_WebOption.Text != "" && _WebLookup.Text != "")
        {
          // Each column is appended with a leading semicolon, giving
          // ;PNCZTBM.PN_NET_CODE;PNCZTBM.PN_WCZ_CODE and so on through PNCZTBM.PN_WCZ_STATUS.
          string lookupColumns = "";
          lookupColumns += ";PNCZTBM.PN_NET_CODE";
          lookupColumns += ";PNCZTBM.PN_WCZ_CODE";
          lookupColumns += ";PNCZTBM.PN_WCZ_CONTEXT";
          lookupColumns += ";PNCZTBM.PN_DATA_CODE";
          lookupColumns += ";PNCZTBM.PN_NET_CONTEXT";
          lookupColumns += ";PNCZTBM.PN_WCZ_STATUS";
          ZZTrace.Error(ZFILE_NAME, "lookup_xxxxxx" + _WebOption.Text);
          if (_WebOption.Text.IndexOf(";") >= 0)
          {
            _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", _WebOption.Text, _WebLookup.Text);
          }
          else if (_WebOption.Text == "ZZLOOKUP_ANY_COLUMN")
          {
            _WebCellsPanel.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", lookupColumns, _WebLookup.Text);
          }
          else
          {
            _WebCellsPanel.AddXWhereClause("", _WebOption.Text, _WebLookup.Text);
          }
        }
      }
      // Runs after all where clauses have been added, so the page it loads reflects them.
      _WebCellsPanel.Process();

      // Hands over the status store and any collected exceptions before the window writes its
      // HTML.
      oWindow.WindowsStatus = _STATUS_DATA;
      oWindow.UID_CODE = UID_CODE;
      oWindow.Template = "";
      oWindow.Trans = Trans;
      oWindow.Exceptions = Exceptions;
      oWindow.Render(objTextWriter);
    }
    #endregion

    private string _ATVT_CODE = "";
    /// <summary>
    /// OnInit assigns the same code again.
    /// </summary>
    private string UID_CODE = "UID02212J";

    private string _DbName = "";
    /// <summary>
    /// Starts as NONE. Render takes the toolbar data status from the entity instead.
    /// </summary>
    private string _DATA_STATUS_CODE = "NONE";
    private string _LOGON_LANG = "";
    private string _ZZLiveBlock = "";
    private string _ZZEventOpts = "";

    private string _ZZVIEW_STATUS_CODE = "";
    private string _ZZVIEW_STAGEU_CODE = "";
    private string _ZZEventStatus = "";
    private string _ZZEventStage = "";
    private string _ZZEventArgs = "";

    private string _ZZLOGON_ID = "";

    /// <summary>
    /// Null until OnInit creates it.
    /// </summary>
    private StreamContext Trans;

    /// <summary>
    /// Replaced in OnInit by the panels dbTab creates.
    /// </summary>
    private WebPanels objWebPanels = new WebPanels();

    private XEventArgs objXEventArgs = new XEventArgs();

    private ZZDocsPermission _DocsPermission = new ZZDocsPermission();

    /// <summary>
    /// Request status store. OnInit initialises it from the HttpContext, and setValue reads
    /// IsPostBack from it.
    /// </summary>
    private XStatus _STATUS_DATA = new XStatus();
    private WebLookup _WebLookup = new WebLookup();
    private WebOption _WebOption = new WebOption();

    private Window oWindow = new Window();
    private WebBTNS objWebBTNS = new WebBTNS();

    private WebCellsPanel _WebCellsPanel = new WebCellsPanel();
    /// <summary>
    /// Null until OnInit, which creates it and adds every form object to it.
    /// </summary>
    private XForm oXForm;

    private WebCaption objPNCZTBM_USECURITY_CODE1 = new WebCaption();
    private WebCaption objPNCZTBM_USECURITY_CODE2 = new WebCaption();
    private WebCaption objPNCZTBM_USECURITY_CODE3 = new WebCaption();
    private WebCaption objPNCZTBM_USECURITY_CODE4 = new WebCaption();
    private WebCaption objPNCZTBM_USECURITY_CODE5 = new WebCaption();
    private WebCaption objPNCZTBM_USECURITY_CODE6 = new WebCaption();
    private WebCaption objPNCZTBM_UZADD_DATE = new WebCaption();
    private WebCaption objPNCZTBM_UZADD_USER = new WebCaption();
    private WebCaption objPNCZTBM_UZCHG_DATE = new WebCaption();
    private WebCaption objPNCZTBM_UZCHG_USER = new WebCaption();
    private WebCaption objPNCZTBM_USECURITY_RIGHT = new WebCaption();
    private WebCaption objPNCZTBM_USTAGE_CODE = new WebCaption();
    private WebHideBox objDATA_VFS_UXDIR_CODE = new WebHideBox();
    private WebCaption objPNCZTBM_XUID_CODE = new WebCaption();

    /// <summary>
    /// Collects the controls built from runtime field definitions in OnInit.
    /// </summary>
    private List<AComponent> _ZZCDFElect = new List<AComponent>();

    /// <summary>
    /// Public list handed to the window at render time.
    /// </summary>
    public List<LogisticException> Exceptions = new List<LogisticException>();
    #endregion

    #region Interface Property
    /// <summary>
    /// Replacing the entity changes what setValue fills, what getValue shows and the key and data
    /// status Render uses.
    /// </summary>
    public UID02212JE Entity
    {
      set { _UID02212JEntity = value; }
      get { return _UID02212JEntity; }
    }

    /// <summary>
    /// Sets the lookup search text that Render uses to filter the grid.
    /// </summary>
    public String ZZLookup
    {
      set { _WebLookup.Text = value; }
      get { return _WebLookup.Text; }
    }

    /// <summary>
    /// Sets the selected lookup option. Render checks it for a semicolon list, the any-column key
    /// or a single column.
    /// </summary>
    public String ZZWebOption
    {
      set { _WebOption.Text = value; }
      get { return _WebOption.Text; }
    }

    /// <summary>
    /// OnInit replaces the panels, so a value set here before OnInit does not survive.
    /// </summary>
    public WebPanels ZZPanels
    {
      set { objWebPanels = value; }
      get { return objWebPanels; }
    }

    /// <summary>
    /// OnInit overwrites this with the framework's database name.
    /// </summary>
    public String DbName
    {
      set { _DbName = value; }
      get { return _DbName; }
    }

    /// <summary>
    /// OnInit overwrites this with the status entry ZZLiveBlock.
    /// </summary>
    public String ZZLiveBlock
    {
      set { _ZZLiveBlock = value; }
      get { return _ZZLiveBlock; }
    }

    /// <summary>
    /// OnInit overwrites this with the logon id taken from the live block.
    /// </summary>
    public String ZZLOGON_ID
    {
      set { _ZZLOGON_ID = value; }
      get { return _ZZLOGON_ID; }
    }

    public String ZZEventOpts
    {
      set { _ZZEventOpts = value; }
      get { return _ZZEventOpts; }
    }

    /// <summary>
    /// Loaded from status in OnInit and written back to status in Render.
    /// </summary>
    public String ZZVIEW_STATUS_CODE
    {
      set { _ZZVIEW_STATUS_CODE = value; }
      get { return _ZZVIEW_STATUS_CODE; }
    }

    public String ZZVIEW_STAGEU_CODE
    {
      set { _ZZVIEW_STAGEU_CODE = value; }
      get { return _ZZVIEW_STAGEU_CODE; }
    }

    public String ZZEventStatus
    {
      set { _ZZEventStatus = value; }
      get { return _ZZEventStatus; }
    }

    public String ZZEventStage
    {
      set { _ZZEventStage = value; }
      get { return _ZZEventStage; }
    }

    public String ZZEventArgs
    {
      set { _ZZEventArgs = value; }
      get { return _ZZEventArgs; }
    }

    /// <summary>
    /// Taken from status in OnInit. If that is empty, the live block's LOGON_LANG is used instead.
    /// </summary>
    public String LOGON_LANG
    {
      set { _LOGON_LANG = value; }
      get { return _LOGON_LANG; }
    }

    public String ATVT_CODE
    {
      set { _ATVT_CODE = value; }
      get { return _ATVT_CODE; }
    }

    public String DATA_STATUS_CODE
    {
      set { _DATA_STATUS_CODE = value; }
      get { return _DATA_STATUS_CODE; }
    }
    #endregion
  }
}
