/*
 * Handles the UID02212J screen. OnInit copies the database name, event arguments and logon id out
 * of the UID02212JV view, so it must run before Process. Process opens a writable StreamContext,
 * gives it to UID02212JM, and then runs base.Process(). The event handlers send the view's entity
 * to UID02212JM, commit when no exceptions come back, and then put the result and its exceptions
 * back into the view. Render calls getValue on the view before it writes the view out.
 */
using System;
using System.Web;
using System.Web.UI;

using Dot.StreamObject;

using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
    /// <summary>
    /// Summary description for UID02212JUI.
    /// </summary>
    public class UID02212JUI : BaseAction
    {
		/// <summary>
		/// This tag is the source name passed with every trace call in this class.
		/// </summary>
		private const string ZFILE_NAME = "UID02212JC";
		private const string IXLELIN_EDITION = "MIN";

		/// <summary>
		/// This one instance is shared by OnRetrieve and OnUserDef, so values written by an earlier
		/// call stay in it for later calls.
		/// </summary>
		private XEventArgs _XEventArgs = new XEventArgs();
		private UID02212JM   _UID02212JM   = new UID02212JM();
		private WebLookup objWebLookup = new WebLookup();
		private WebOption objWebOption = new WebOption();

		private WebCellsPanel oWebWxfPanel = new WebCellsPanel();
		private ZZCaptions _Captions = new ZZCaptions();
		private UID02212JV   _UID02212JV   = new UID02212JV();
		
		public UID02212JUI()
		{
		}
		
		/// <summary>
		/// Prepares a retrieve for the given code, then applies the result. LOOKUP sends the search
		/// text and column(s) and saves them in the panel store. PICKUP decodes the chosen key from
		/// ZZEventOpts. ACTIVETAB restores the saved lookup, column, stage and view status. Any
		/// other code, such as "NEXT", skips these branches.
		/// </summary>
		public override void OnRetrieve( string cDefined_Code ) 
		{	
			_XEventArgs.UDEF_CODE = cDefined_Code;

			UID02212JE oEntity = _UID02212JV.Entity ;

			// With no web option, the lookup column sent is PN_WCZ_CODE, but the panel store saves
			// the empty option. A named column is sent and saved as given.
			if (cDefined_Code == "LOOKUP" ) {
				if (_UID02212JV.ZZWebOption != "" ){
					if (_UID02212JV.ZZWebOption != "ZZLOOKUP_ANY_COLUMN" ){
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02212JV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = _UID02212JV.ZZWebOption;

						_UID02212JV.ZZPanels["UID02212J","lookup"] = _UID02212JV.ZZLookup;
						_UID02212JV.ZZPanels["UID02212J","column"] = _UID02212JV.ZZWebOption;
					}else{
						// For "ZZLOOKUP_ANY_COLUMN" each column is prefixed with ';', so the value
						// sent is
						// ";PNCZTBM.PN_NET_CODE;PNCZTBM.PN_WCZ_CODE;…;PNCZTBM.PN_WCZ_STATUS" with
						// six names. Only the marker is saved for later restoring.
						string cColumnName="";
						cColumnName += ";PNCZTBM.PN_NET_CODE";
						cColumnName += ";PNCZTBM.PN_WCZ_CODE";
						cColumnName += ";PNCZTBM.PN_WCZ_CONTEXT";
						cColumnName += ";PNCZTBM.PN_DATA_CODE";
						cColumnName += ";PNCZTBM.PN_NET_CONTEXT";
						cColumnName += ";PNCZTBM.PN_WCZ_STATUS";
						_XEventArgs.Data["LOOKUP_DATA"] = _UID02212JV.ZZLookup;
						_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = cColumnName;

						_UID02212JV.ZZPanels["UID02212J","lookup"] = _UID02212JV.ZZLookup;
						_UID02212JV.ZZPanels["UID02212J","column"] = "ZZLOOKUP_ANY_COLUMN";
					}
				}else{
					_XEventArgs.Data["LOOKUP_DATA"] = _UID02212JV.ZZLookup;
					_XEventArgs.Data["LOOKUP_COLUMN_NAME"] = "PN_WCZ_CODE";

					_UID02212JV.ZZPanels["UID02212J","lookup"] = _UID02212JV.ZZLookup;
					_UID02212JV.ZZPanels["UID02212J","column"] = _UID02212JV.ZZWebOption;
				}
			}else if( cDefined_Code == "PICKUP" )  {

				string sOptPickupData = _UID02212JV.ZZEventOpts;
				Spliter sp = new Spliter( sOptPickupData );
				sp.Separator = '|';
				sp.Separatorb = '=';
				sp.DecodeBase64 = true;
				sp.Split(); 

				oEntity.PN_WCZ_CODE = sp["PN_WCZ_CODE"];	
			}else if( cDefined_Code == "ACTIVETAB" ) {
				_UID02212JV.ZZLookup = _UID02212JV.ZZPanels["UID02212J","lookup"] ;
				_UID02212JV.ZZWebOption = _UID02212JV.ZZPanels["UID02212J","column"] ;
				_UID02212JV.ZZEventStage= _UID02212JV.ZZPanels["UID02212J","stage"] ;

				oWebWxfPanel.VIEW_STATUS = _UID02212JV.ZZPanels.getVContexts( "UID02212J","view_status" );

				oEntity.PN_NET_CODE = _UID02212JV.ZZPanels["UID02212A","XPN_NET_CODE"];
			}
			
			// Runs for every code, so each retrieve is limited to the net code held under panel
			// UID02212A.
			oEntity.PN_NET_CODE = _UID02212JV.ZZPanels["UID02212A","XPN_NET_CODE"];
			
			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE1 " );

			UID02212JE oEntityBus = _UID02212JM.Retrieves( _XEventArgs, oEntity ) ;			

			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntityBus.DATA_STATUS_CODE );

			foreach(LogisticException xx in oEntityBus.Exceptions) {
				ZZTrace.Debug( ZFILE_NAME,"...123456...Exceptions " + xx.Name + " - " + xx.Logistic + " - " + xx.Refx );
			}
			ZZTrace.Debug( ZFILE_NAME,"...123456...Count " + oEntityBus.Exceptions.Count );
			

			ZZTrace.Debug( ZFILE_NAME, oEntityBus.PN_WCZ_CODE  );



			// The retrieved entity replaces the view's entity only when its status is "Verified".
			// Otherwise the view keeps its current entity, and only the exceptions are updated.
			if (cDefined_Code == "LOOKUP" ) {
				if (oEntityBus.DATA_STATUS_CODE == "Verified" ){
					_UID02212JV.Entity = oEntityBus ;
					_UID02212JV.ZZVIEW_STATUS_CODE = _UID02212JV.ZZEventStatus;
					_UID02212JV.ZZVIEW_STAGEU_CODE = _UID02212JV.ZZEventStage;
				}


			}else{
				if (oEntityBus.DATA_STATUS_CODE == "Verified" ){
						_UID02212JV.Entity = oEntityBus ;
						_UID02212JV.ZZVIEW_STATUS_CODE = _UID02212JV.ZZEventStatus;
						_UID02212JV.ZZVIEW_STAGEU_CODE = _UID02212JV.ZZEventStage;
				}

			}

			
			// This runs in every case, so the view always shows the exceptions from this retrieve.
			_UID02212JV.Exceptions = oEntityBus.Exceptions;
		}

		public override void OnDefault()
		{
			UID02212JE oEntityBus = _UID02212JM.Default( _UID02212JV.Entity ) ;

			// An empty exception list is taken as success. The commit comes first, and only after
			// it is the returned entity put into the view along with the event status and stage.
			if( oEntityBus.Exceptions.Count == 0 ) {
				Trans.Commit() ;
				
				_UID02212JV.Entity = oEntityBus ;
				_UID02212JV.ZZVIEW_STATUS_CODE = _UID02212JV.ZZEventStatus;
				_UID02212JV.ZZVIEW_STAGEU_CODE = _UID02212JV.ZZEventStage;
			}

			_UID02212JV.Exceptions = oEntityBus.Exceptions;
		}
		
		public override void OnUpdate()
		{
			// This uses the same commit-on-empty-exceptions pattern as OnDefault, with trace
			// output of the resulting status and each exception.
			UID02212JE oEntityBus = _UID02212JM.Update( _UID02212JV.Entity ) ;
			
			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntityBus.DATA_STATUS_CODE );

			foreach(LogisticException xx in oEntityBus.Exceptions) {
				ZZTrace.Debug( ZFILE_NAME,"...123456...Exceptions " + xx.Name + " - " + xx.Logistic + " - " + xx.Refx );
			}
			ZZTrace.Debug( ZFILE_NAME,"...123456...Count " + oEntityBus.Exceptions.Count );


			if( oEntityBus.Exceptions.Count == 0 ) {
				Trans.Commit() ;
				_UID02212JV.Entity = oEntityBus ;
				_UID02212JV.ZZVIEW_STATUS_CODE = _UID02212JV.ZZEventStatus;
				_UID02212JV.ZZVIEW_STAGEU_CODE = _UID02212JV.ZZEventStage;
			}

			_UID02212JV.Exceptions = oEntityBus.Exceptions;
		}

		public override void OnAddNew()
		{
			UID02212JE oEntityBus = _UID02212JM.AddNew( _UID02212JV.Entity ) ;

			ZZTrace.Debug( ZFILE_NAME, "...123456...DATA_STATUS_CODE2 " + oEntityBus.DATA_STATUS_CODE );

			foreach(LogisticException xx in oEntityBus.Exceptions) {
				ZZTrace.Debug( ZFILE_NAME,"...123456...Exceptions " + xx.Name + " - " + xx.Logistic + " - " + xx.Refx );
			}
			ZZTrace.Debug( ZFILE_NAME,"...123456...Count " + oEntityBus.Exceptions.Count );


			if( oEntityBus.Exceptions.Count == 0 ) {
				Trans.Commit() ;
				_UID02212JV.Entity = oEntityBus ;
				_UID02212JV.ZZVIEW_STATUS_CODE = _UID02212JV.ZZEventStatus;
				_UID02212JV.ZZVIEW_STAGEU_CODE = _UID02212JV.ZZEventStage;
			}

			_UID02212JV.Exceptions = oEntityBus.Exceptions;

		}
		
		public override void OnDelete()
		{
			UID02212JE oEntityBus = _UID02212JM.Delete( _UID02212JV.Entity ) ;

			if( oEntityBus.Exceptions.Count == 0 ) {
				Trans.Commit() ;
				// After a committed delete, "NEXT" matches none of the named branches in
				// OnRetrieve, so the retrieve starts from the view's current entity, which is the
				// one just deleted. The view then takes the result only if it comes back
				// "Verified".
				OnRetrieve( "NEXT" );

				_UID02212JV.ZZVIEW_STATUS_CODE = _UID02212JV.ZZEventStatus;
				_UID02212JV.ZZVIEW_STAGEU_CODE = _UID02212JV.ZZEventStage;
			}

			// This assignment comes after the retrieve, so the view shows the delete's exceptions
			// in place of any that the retrieve set.
			_UID02212JV.Exceptions = oEntityBus.Exceptions;			
		}

		public override void OnUserDef( string cAction_Code, string cDefined_Code )
		{			
			_XEventArgs.UDEF_CODE = cDefined_Code;
			_XEventArgs.Events = cAction_Code;
			// The event arguments carry the action, the user-defined code, the current view status
			// and this screen's sender name to UserDefine. Unlike the other handlers, no Commit is
			// called here on success.
			_XEventArgs.STATUS_CODE = _UID02212JV.ZZVIEW_STATUS_CODE;
			_XEventArgs.Sender = "UID02212J";

			UID02212JE oEntityBus = _UID02212JM.UserDefine( _XEventArgs, _UID02212JV.Entity ) ;

			if( oEntityBus.Exceptions.Count == 0 ) {
				_UID02212JV.Entity = oEntityBus ;
				_UID02212JV.ZZVIEW_STATUS_CODE = _UID02212JV.ZZEventStatus;
				_UID02212JV.ZZVIEW_STAGEU_CODE = _UID02212JV.ZZEventStage;
				ZZTrace.Debug( ZFILE_NAME, cAction_Code + "," + cDefined_Code ) ;
			}

			_UID02212JV.Exceptions = oEntityBus.Exceptions;
		}
		
		public override void Process()
		{
			try {
				// The context depends on DbName, which OnInit sets, and it is shared with
				// UID02212JM before Initialize runs.
				Trans = new StreamContext( DbName );
				Trans.Writeable = true ;

				_UID02212JM.Trans = Trans;
				_UID02212JM.ZZLiveBlock = _UID02212JV.ZZLiveBlock;
				_UID02212JM.Initialize() ;

				base.Process();
				
				ZZTrace.Debug( ZFILE_NAME, "Process" );
			}catch ( LogisticException xx ) {
				_UID02212JV.Exceptions.Add( xx );
				ZZTrace.Error( ZFILE_NAME, xx );

				try {
					Trans.RollBack() ;
				}catch (Exception xx1 ) {
					ZZTrace.Error( ZFILE_NAME, xx1 );
				}
			}catch ( Exception xy ) {
				ZZTrace.Error( ZFILE_NAME, xy );
				_UID02212JV.Exceptions.Add( new LogisticException( "UID02212J", xy.Message, "" ) );
				
				try {
					Trans.RollBack() ;
				}catch (Exception ) {
				}			
			}finally {
				Trans.Close();
				ZZTrace.Debug( ZFILE_NAME, "Finally" );
			}
		}

		public override void OnInit( HttpContext objHttpContext ){
			_UID02212JV.OnInit( objHttpContext ) ;

			DbName = _UID02212JV.DbName;
			ZZEventArgs = _UID02212JV.ZZEventArgs;
			ZZVIEW_STATUS_CODE = _UID02212JV.ZZVIEW_STATUS_CODE;
			_UID02212JM.ZZLOGON_ID = _UID02212JV.ZZLOGON_ID;
			
			_UID02212JV.setValue() ;

		}
	
		public override void Render( HtmlTextWriter objTextWriter )
		{
			_UID02212JV.getValue() ;
			_UID02212JV.Render( objTextWriter ) ;
		}
	}
}
