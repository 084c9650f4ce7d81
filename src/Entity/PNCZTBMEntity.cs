/*
 * Holds one row of the PNCZTBM table as a plain object. Every public property reads and writes one
 * private field, and its AttributeMapping attribute names the table and the column of the same
 * name, so code that reads the attribute can pair each property with its column. No property
 * checks or converts what it is given, so each value is stored and returned unchanged, and the
 * class keeps no rule between its fields.
 */
using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// A service of a network: a PNCZTBM row, keyed by PN_WCZ_CODE.
	/// </summary>
	public class PNCZTBMEntity : EntityObject
	{
		/// <summary>
		/// String fields start as the empty string, so a new entity reads "" rather than null for
		/// any column not yet set; a setter given null still stores null.
		/// </summary>
		private string			_PN_WCZ_CODE = "";
		private string			_PN_NET_CODE = "";
		private string			_PN_WCZ_CONTEXT = "";
		private string			_PN_DATA_CODE = "";
		private string			_PN_NET_CONTEXT = "";
		/// <summary>
		/// DateTime fields have no initializer and so start at DateTime.MinValue, the default of
		/// the type; a date that was never set can be told from a real one only by that value.
		/// </summary>
		private DateTime			_PN_START_DATE;
		private DateTime			_PN_FINAL_DATE;
		private string			_PN_WCZ_STATUS = "";
		private DateTime			_ZADD_DATE;
		private string			_ZADD_USER = "";
		private DateTime			_ZCHG_DATE;
		private string			_ZCHG_USER = "";
		private string			_ZSECURITY_CODE1 = "";
		private string			_ZSECURITY_CODE2 = "";
		private string			_ZSECURITY_CODE3 = "";
		private string			_ZSECURITY_CODE4 = "";
		private string			_ZSECURITY_CODE5 = "";
		private string			_ZSECURITY_CODE6 = "";
		/// <summary>
		/// Starts at 0, the default of int, until a value is set.
		/// </summary>
		private int			_ZSECURITY_RIGHT;

		/// <summary>
		/// PN_WCZ_CODE is the row's key, per the class summary; nothing in this class stops two
		/// entities from holding the same code.
		/// </summary>
		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_WCZ_CODE" ) ]
		public string PN_WCZ_CODE
		{
			get { return _PN_WCZ_CODE; }
			set { _PN_WCZ_CODE = value; }
		}

		/// <summary>
		/// Holds the PN_NET_CODE of the network this service belongs to, the same column name that
		/// keys PNNCDTMEntity.
		/// </summary>
		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_NET_CODE" ) ]
		public string PN_NET_CODE
		{
			get { return _PN_NET_CODE; }
			set { _PN_NET_CODE = value; }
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

		/// <summary>
		/// The start and final dates are independent: no setter compares them, so a final date
		/// earlier than the start date is stored as given.
		/// </summary>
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

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="PN_WCZ_STATUS" ) ]
		public string PN_WCZ_STATUS
		{
			get { return _PN_WCZ_STATUS; }
			set { _PN_WCZ_STATUS = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZADD_DATE" ) ]
		public DateTime ZADD_DATE
		{
			get { return _ZADD_DATE; }
			set { _ZADD_DATE = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZADD_USER" ) ]
		public string ZADD_USER
		{
			get { return _ZADD_USER; }
			set { _ZADD_USER = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZCHG_DATE" ) ]
		public DateTime ZCHG_DATE
		{
			get { return _ZCHG_DATE; }
			set { _ZCHG_DATE = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZCHG_USER" ) ]
		public string ZCHG_USER
		{
			get { return _ZCHG_USER; }
			set { _ZCHG_USER = value; }
		}

		/// <summary>
		/// The six ZSECURITY_CODE properties share one pattern, each mapped to its own numbered
		/// column and starting empty.
		/// </summary>
		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZSECURITY_CODE1" ) ]
		public string ZSECURITY_CODE1
		{
			get { return _ZSECURITY_CODE1; }
			set { _ZSECURITY_CODE1 = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZSECURITY_CODE2" ) ]
		public string ZSECURITY_CODE2
		{
			get { return _ZSECURITY_CODE2; }
			set { _ZSECURITY_CODE2 = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZSECURITY_CODE3" ) ]
		public string ZSECURITY_CODE3
		{
			get { return _ZSECURITY_CODE3; }
			set { _ZSECURITY_CODE3 = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZSECURITY_CODE4" ) ]
		public string ZSECURITY_CODE4
		{
			get { return _ZSECURITY_CODE4; }
			set { _ZSECURITY_CODE4 = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZSECURITY_CODE5" ) ]
		public string ZSECURITY_CODE5
		{
			get { return _ZSECURITY_CODE5; }
			set { _ZSECURITY_CODE5 = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZSECURITY_CODE6" ) ]
		public string ZSECURITY_CODE6
		{
			get { return _ZSECURITY_CODE6; }
			set { _ZSECURITY_CODE6 = value; }
		}

		[ AttributeMapping( TableName="PNCZTBM", ColumnName="ZSECURITY_RIGHT" ) ]
		public int ZSECURITY_RIGHT
		{
			get { return _ZSECURITY_RIGHT; }
			set { _ZSECURITY_RIGHT = value; }
		}
	}
}
