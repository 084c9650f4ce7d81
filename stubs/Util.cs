// Stands in for the framework's Ixlelin.Framework.Util, which is not here: name-value sets,
// tracing, request and setting helpers, converters and the key splitter.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Text;
using System.Web;

using Dot.StreamObject;

namespace Ixlelin.Framework.Util
{
    /// <summary>
    /// Names to texts; a missing name reads "".
    /// </summary>
    public class VContexts : Dictionary<string, string>
    {
        public new string this[string cName]
        {
            get
            {
                string cValue;
                return TryGetValue(cName, out cValue) && cValue != null ? cValue : "";
            }
            set { base[cName] = value; }
        }

        public string getValue(string cName)
        {
            return this[cName];
        }

        public int getInteger(string cName)
        {
            int iValue;
            return int.TryParse(this[cName], out iValue) ? iValue : 0;
        }

        public bool getBoolean(string cName)
        {
            return IsTrue(this[cName]);
        }

        /// <summary>
        /// YES, Y, TRUE and 1, whatever their case, are true.
        /// </summary>
        internal static bool IsTrue(string cValue)
        {
            cValue = (cValue ?? "").Trim().ToUpperInvariant();
            return cValue == "YES" || cValue == "Y" || cValue == "TRUE" || cValue == "1";
        }
    }

    public class ZZTrace
    {
        private static bool _IXLELIN_DEBUG_LOG = false;

        /// <summary>
        /// Debug lines are written only while this is on.
        /// </summary>
        public static bool IXLELIN_DEBUG_LOG
        {
            get { return _IXLELIN_DEBUG_LOG; }
            set { _IXLELIN_DEBUG_LOG = value; }
        }

        public static void Debug(string cFileName, string cMessage, params object[] oArgs)
        {
            if (_IXLELIN_DEBUG_LOG) Write("DEBUG", cFileName, cMessage, oArgs);
        }

        public static void Error(string cFileName, Exception xx)
        {
            Write("ERROR", cFileName, xx.ToString(), new object[0]);
        }

        public static void Error(string cFileName, string cMessage, params object[] oArgs)
        {
            Write("ERROR", cFileName, cMessage, oArgs);
        }

        private static void Write(string cLevel, string cFileName, string cMessage, object[] oArgs)
        {
            if (oArgs.Length > 0) cMessage = string.Format(cMessage, oArgs);
            Console.Error.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + cLevel + " " + cFileName + ": " + cMessage);
        }
    }

    public class ZZGeneral
    {
        public static string Base64Encoder(string cText)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(cText));
        }

        /// <summary>
        /// The current request's posted or query field, or "".
        /// </summary>
        public static string XRequest(string cName)
        {
            HttpContext objContext = HttpContext.Current;
            return objContext == null ? "" : Field(objContext.Request, cName);
        }

        /// <summary>
        /// A request's posted field, else its query field, else "".
        /// </summary>
        internal static string Field(HttpRequest objRequest, string cName)
        {
            return objRequest.Form[cName] ?? objRequest.QueryString[cName] ?? "";
        }

        /// <summary>
        /// The appSetting DbName; a relative path is taken from the application's folder.
        /// </summary>
        public static string DbName()
        {
            string cDbName = ConfigurationManager.AppSettings["DbName"] ?? "";
            return cDbName == "" ? "" : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, cDbName);
        }
    }

    /// <summary>
    /// Dates as yyyy-MM-dd, date-times as yyyy-MM-dd HH:mm:ss; DateTime.MinValue and "" stand
    /// for each other.
    /// </summary>
    public class XConvert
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

        public string ToString(string cValue)
        {
            return cValue ?? "";
        }

        public string ToString(DateTime dValue)
        {
            return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An empty or unreadable text gives DateTime.MinValue.
        /// </summary>
        public DateTime ToDateTime(string cValue)
        {
            DateTime dValue;
            return DateTime.TryParse(cValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out dValue) ? dValue : DateTime.MinValue;
        }

        public string ToDateTimeString(DateTime dValue)
        {
            return dValue == DateTime.MinValue ? "" : dValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Splits a text into pieces at Separator, Base64-decodes each when asked, and splits each
    /// into name and value at the first Separatorb.
    /// </summary>
    public class Spliter
    {
        private string _Text = "";
        private char _Separator = '|';
        private char _Separatorb = '=';
        private bool _DecodeBase64 = false;
        private VContexts _Pieces = new VContexts();

        public Spliter(string cText)
        {
            _Text = cText ?? "";
        }

        public char Separator
        {
            get { return _Separator; }
            set { _Separator = value; }
        }

        public char Separatorb
        {
            get { return _Separatorb; }
            set { _Separatorb = value; }
        }

        public bool DecodeBase64
        {
            get { return _DecodeBase64; }
            set { _DecodeBase64 = value; }
        }

        public void Split()
        {
            _Pieces.Clear();
            foreach (string cPiece in _Text.Split(_Separator))
            {
                string cPair = cPiece;
                if (cPair == "") continue;
                if (_DecodeBase64) cPair = Encoding.UTF8.GetString(Convert.FromBase64String(cPair));
                int i = cPair.IndexOf(_Separatorb);
                if (i < 0) _Pieces[cPair] = "";
                else _Pieces[cPair.Substring(0, i)] = cPair.Substring(i + 1);
            }
        }

        public string this[string cName]
        {
            get { return _Pieces[cName]; }
        }
    }
}
