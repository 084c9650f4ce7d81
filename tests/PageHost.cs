using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;

using Mono.Data.Sqlite;
using Xunit;

using Ixlelin.UserPanel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UID02212J.Tests
{
    /// <summary>
    /// Each test gets a fresh database from db/schema.sql with user ADMIN (every right) signed
    /// in as session T, networks N01 and N02, N01 chosen on the parent page, and the services
    /// it inserts; the page runs as the web host runs it, through ProcessRequest.
    /// </summary>
    public abstract class PageHost
    {
        protected static readonly string DB = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "test.db");

        static PageHost()
        {
            // Outside a web host, System.Web reads its settings only once it has an application path.
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            HttpContext.Current = new HttpContext(new HttpRequest("UID02212J.aspx", "http://localhost/UID02212J.aspx", ""), new HttpResponse(TextWriter.Null));
            NameValueCollection settings = ConfigurationManager.AppSettings;
            typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, false, null);
            settings["DbName"] = DB;
        }

        protected PageHost()
        {
            File.Delete(DB);
            Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
            Sql("INSERT INTO ZZUSER VALUES ('ADMIN', '', '', '', '', '', '', 50);" +
                "INSERT INTO ZZDOCSAUTH SELECT 'UID02212J', 'ADMIN', column1 FROM (VALUES ('ACCESS'), ('ADDNEW'), ('UPDATE'), ('DELETE'), ('SECURITY_CODE'));" +
                "INSERT INTO ZZLIVE VALUES ('T', 'ADMIN', 'EN');" +
                "INSERT INTO PNNCDTM (PN_NET_CODE, PN_NET_NAME01) VALUES ('N01', 'Net one'), ('N02', 'Net two');" +
                "INSERT INTO ZZPANEL VALUES ('T', 'UID02212A', 'XPN_NET_CODE', 'N01');");
        }

        /// <summary>
        /// Runs the statements; the first column of the first row, or "".
        /// </summary>
        protected static string Sql(string cSql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + DB))
            {
                connection.Open();
                SqliteCommand command = connection.CreateCommand();
                command.CommandText = cSql;
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    return reader.Read() ? Convert.ToString(reader.GetValue(0)) : "";
                }
            }
        }

        /// <summary>
        /// Services of network N01 with these codes, their context "Service " + code.
        /// </summary>
        protected static void Services(params string[] codes)
        {
            foreach (string cCode in codes) Sql("INSERT INTO PNCZTBM (PN_WCZ_CODE, PN_NET_CODE, PN_WCZ_CONTEXT) VALUES ('" + cCode + "', 'N01', 'Service " + cCode + "')");
        }

        /// <summary>
        /// The page's answer to a post of these fields by session T.
        /// </summary>
        protected static string Post(string cFields)
        {
            return Get("ZZLiveBlock=T&IsPostBack=Y&" + cFields);
        }

        protected static string Get(string cQuery)
        {
            StringWriter writer = new StringWriter();
            HttpContext objContext = new HttpContext(new HttpRequest("UID02212J.aspx", "http://localhost/UID02212J.aspx", cQuery), new HttpResponse(writer));
            HttpContext.Current = objContext;
            new UID02212JUI().ProcessRequest(objContext);
            return writer.ToString();
        }

        protected static string Form(string cFields)
        {
            return "Txt_PNCZTBM_PN_NET_CODE=N01&" + cFields;
        }

        /// <summary>
        /// The value of the page's field (an input or a textarea) of this name.
        /// </summary>
        protected static string Value(string cHtml, string cName)
        {
            Match match = Regex.Match(cHtml, "name=\"" + cName + "\"( value=\"([^\"]*)\"|[^>]*>([^<]*)</textarea>)");
            Assert.True(match.Success, cName + " is not on the page");
            return HttpUtility.HtmlDecode(match.Groups[2].Value + match.Groups[3].Value);
        }

        protected static string Code(string cHtml)
        {
            return Value(cHtml, "Txt_PNCZTBM_PN_WCZ_CODE");
        }

        /// <summary>
        /// The exceptions shown, each "Name Logistic Refx".
        /// </summary>
        protected static List<string> Exceptions(string cHtml)
        {
            List<string> exceptions = new List<string>();
            foreach (Match match in Regex.Matches(cHtml, "<li>([^<]*)</li>")) exceptions.Add(match.Groups[1].Value.Trim());
            return exceptions;
        }

        /// <summary>
        /// The service codes of the list's rows on the page, the marked one in brackets.
        /// </summary>
        protected static List<string> Listed(string cHtml)
        {
            List<string> codes = new List<string>();
            foreach (Match match in Regex.Matches(cHtml, "<tr( class=\"pointer\")?><td>(<button[^>]*>&gt;</button>)?</td><td>[^<]*</td><td>([^<]*)</td>"))
            {
                codes.Add(match.Groups[1].Success ? "[" + match.Groups[3].Value + "]" : match.Groups[3].Value);
            }
            return codes;
        }
    }
}
