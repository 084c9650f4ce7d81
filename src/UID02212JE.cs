/*
 * Holds one record for the UID02212J screen: a set of string and date properties, most tagged with
 * AttributeMapping to columns of table PNCZTBM (PN_NET_NAME01 is tagged with table VARIABLE), plus
 * status, security and audit values that carry no mapping. The UID02212JM calls return an instance
 * of it, and UID02212JUI reads its Exceptions list and DATA_STATUS_CODE to decide whether to
 * commit the transaction and whether to show the returned record. PK_DATA derives a Base64 key
 * from PN_WCZ_CODE.
 */
using System;
using System.Collections.Generic;

using Dot.StreamObject;

using Ixlelin.Framework;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.Framework.UI;

namespace Ixlelin.UserPanel
{
	/// <summary>
	/// Summary description for UID02212JE
	/// </summary>
	public class UID02212JE : EntityObject	
	{		
		private string 			_PN_NET_CODE = "";
		private string 			_PN_NET_NAME01 = "";
		private string 			_PN_WCZ_CODE = "";
		private string 			_PN_WCZ_CONTEXT = "";
		private string 			_PN_DATA_CODE = "";
		private string 			_PN_NET_CONTEXT = "";
		/// <summary>
		/// Neither date is given an initial value, so both hold the default DateTime value until
		/// set.
		/// </summary>
		private DateTime 		_PN_START_DATE;
		private DateTime 		_PN_FINAL_DATE;
		private string			_PN_WCZ_STATUS = "";
		/// <summary>
		/// Each instance starts with its own empty list. UID02212JUI commits its transaction only
		/// when this list is empty after a call to UID02212JM, and it always copies the list to the
		/// view so the errors can be shown.
		/// </summary>
		public List<LogisticException> Exceptions = new List<LogisticException>();

		private string			 _DATA_ATVT_CODE = "";
		/// <summary>
		/// Starts as "Unproven". UID02212JUI puts a retrieved entity into the view only when this
		/// value equals "Verified", so a record whose value is left unchanged is never displayed by
		/// a retrieve.
		/// </summary>
		private string			 _DATA_STATUS_CODE = "Unproven";
		private string			 _ATVT_CODE = "";

		private string _P_DATA="";
		private Wxf _Wxf = new Wxf();
		
		private string _USECURITY_CODE1 = "";
		private string _USECURITY_CODE2 = "";
		private string _USECURITY_CODE3 = "";
		private string _USECURITY_CODE4 = "";
		private string _USECURITY_CODE5 = "";
		private string _USECURITY_CODE6 = "";
		/// <summary>
		/// Starts at 50 while the six code strings start empty.
		/// </summary>
		private int _USECURITY_RIGHT = 50;
		/// <summary>
		/// The audit values are kept as plain strings, not DateTime, and no conversion is done
		/// here.
		/// </summary>
		private string _UZADD_DATE = "";
		private string _UZADD_USER="";
		private string _UZCHG_DATE="";
		private string _UZCHG_USER="";

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_NET_CODE" ) ]
		public string PN_NET_CODE
		{
			get { return _PN_NET_CODE; }
			set { _PN_NET_CODE = value; }
		}

		[ AttributeMapping( TableName="VARIABLE", ColumnName="PN_NET_NAME01" ) ]
		public string PN_NET_NAME01 
		{
			get { return _PN_NET_NAME01; }
			set { _PN_NET_NAME01 = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_WCZ_CODE" ) ]
		public string PN_WCZ_CODE
		{
			get { return _PN_WCZ_CODE; }
			set { _PN_WCZ_CODE = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_WCZ_CONTEXT" ) ]
		public string PN_WCZ_CONTEXT
		{
			get { return _PN_WCZ_CONTEXT; }
			set { _PN_WCZ_CONTEXT = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_DATA_CODE" ) ]
		public string PN_DATA_CODE
		{
			get { return _PN_DATA_CODE; }
			set { _PN_DATA_CODE = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_NET_CONTEXT" ) ]
		public string PN_NET_CONTEXT
		{
			get { return _PN_NET_CONTEXT; }
			set { _PN_NET_CONTEXT = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_START_DATE" ) ]
		public DateTime PN_START_DATE
		{
			get { return _PN_START_DATE; }
			set { _PN_START_DATE = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_FINAL_DATE" ) ]
		public DateTime PN_FINAL_DATE
		{
			get { return _PN_FINAL_DATE; }
			set { _PN_FINAL_DATE = value; }
		}
		
		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_WCZ_STATUS" )]
		public string PN_WCZ_STATUS
		{
			get { return _PN_WCZ_STATUS ; }
			set { _PN_WCZ_STATUS = value ; }
		}

		public string DATA_STATUS_CODE {
			get { return _DATA_STATUS_CODE ; }
			set { _DATA_STATUS_CODE = value; }
		}
		
		public string DATA_ATVT_CODE {
			get { return _DATA_ATVT_CODE; }
			set { _DATA_ATVT_CODE = value ; }
		}

		public string ATVT_CODE {
			get { return _ATVT_CODE; }
			set { _ATVT_CODE = value ; }
		}
	
		public string P_DATA{
			get { return _P_DATA; }
			set { _P_DATA = value ; }
		}

		public Wxf Wxf{
			get { return _Wxf; }
			set { _Wxf = value ; }
		}


		/// <summary>
		/// Read-only and computed on each read: the text "PN_WCZ_CODE=" plus the current code is
		/// Base64-encoded. For example, a code of "A1" encodes the text "PN_WCZ_CODE=A1". This is
		/// the same key=value form that the PICKUP branch in UID02212JUI splits on '=' with Base64
		/// decoding to read back PN_WCZ_CODE.
		/// </summary>
		public string PK_DATA {
			get{ 
				return ZZGeneral.Base64Encoder( "PN_WCZ_CODE=" + PN_WCZ_CODE );
			}
		}

		public string USECURITY_CODE1 { 
			get{ return _USECURITY_CODE1; }
			set{ _USECURITY_CODE1 = value; }
		}

		public string USECURITY_CODE2 { 
			get{ return _USECURITY_CODE2; }
			set{ _USECURITY_CODE2 = value; }
		}

		public string USECURITY_CODE3 { 
			get{ return _USECURITY_CODE3; }
			set{ _USECURITY_CODE3 = value; }
		}

		public string USECURITY_CODE4 { 
			get{ return _USECURITY_CODE4; }
			set{ _USECURITY_CODE4 = value; }
		}

		public string USECURITY_CODE5 { 
			get{ return _USECURITY_CODE5; }
			set{ _USECURITY_CODE5 = value; }
		}

		public string USECURITY_CODE6 { 
			get{ return _USECURITY_CODE6; }
			set{ _USECURITY_CODE6 = value; }
		}
		
		public int USECURITY_RIGHT { 
			get{ return _USECURITY_RIGHT; }
			set{ _USECURITY_RIGHT = value; }
		}

		public string UZADD_DATE {
			get { return _UZADD_DATE; }
			set { _UZADD_DATE = value; }
		}

		public string UZADD_USER {
			get { return _UZADD_USER; }
			set { _UZADD_USER = value; }
		}

		public string UZCHG_DATE {
			get { return _UZCHG_DATE; }
			set { _UZCHG_DATE = value; }
		}

		public string UZCHG_USER {
			get { return _UZCHG_USER; }
			set { _UZCHG_USER = value; }
		}	
	}
}
