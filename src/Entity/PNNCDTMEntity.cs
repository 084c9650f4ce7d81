/*
 * Holds one row of the PNNCDTM table: two string properties, each mapped by its attribute to the
 * column of the same name and starting as an empty string.
 */
using System;

using Dot.StreamObject;

namespace Ixlelin.Entity
{
	/// <summary>
	/// A network: a PNNCDTM row, keyed by PN_NET_CODE.
	/// </summary>
	public class PNNCDTMEntity : EntityObject
	{
		private string			_PN_NET_CODE = "";
		private string			_PN_NET_NAME01 = "";

		[ AttributeMapping( TableName="PNNCDTM", ColumnName="PN_NET_CODE" ) ]
		public string PN_NET_CODE
		{
			get { return _PN_NET_CODE; }
			set { _PN_NET_CODE = value; }
		}

		[ AttributeMapping( TableName="PNNCDTM", ColumnName="PN_NET_NAME01" ) ]
		public string PN_NET_NAME01
		{
			get { return _PN_NET_NAME01; }
			set { _PN_NET_NAME01 = value; }
		}
	}
}
