/*
 * Drives each job of the UID02212J page end to end through the PageHost helpers. Each test seeds
 * services and table rows, sends request fields as a GET or a POST, then checks the returned HTML,
 * the values of named fields, the bracketed entry in the listed services and the stored rows. The
 * last test calls the business class directly, setting Trans, ZZLOGON_ID and ZZLiveBlock before
 * Initialize and only then calling Search.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Dot.StreamObject;
using Ixlelin.Framework.Business;
using Ixlelin.UserPanel;
using Xunit;

namespace UID02212J.Tests
{
    /// <summary>
    /// One test a job of the page.
    /// </summary>
    public class JobTests : PageHost
    {
        [Fact]
        public void Open_ShowsCaptionsSearchToolbarAndTheNetworksServices()
        {
            Services("S1", "S2");
            // Seeds one custom field of each type code D, L and N, plus one with an empty type
            // code. The N row is the only one with 'N' in its eighth column, and it is the only
            // caption the test expects with a star.
            Sql("INSERT INTO PNCZTBM (PN_WCZ_CODE, PN_NET_CODE) VALUES ('X1', 'N02');" +
                "INSERT INTO ZZCDF VALUES ('UID02212J', 'D1', 'Due', 'D', 0, 0, '', 'Y', '', 108500), ('UID02212J', 'L1', 'Done', 'L', 0, 0, '', 'Y', '', 1), ('UID02212J', 'N1', 'Cost', 'N', 8, 2, '', 'N', '', 2), ('UID02212J', 'T1', 'Note', '', 20, 0, '', 'Y', '', 3);");

            string cHtml = Get("ZZLiveBlock=T");

            Assert.Contains("<th>Service</th>", cHtml);
            Assert.Contains("name=\"Txt_Quick_Lookup\"", cHtml);
            Assert.Contains("<button name=\"ZZEventArgs\" value=\"RETRIEVE:NEXT\">Next</button>", cHtml);
            Assert.Equal(new[] { "S1", "S2" }, Listed(cHtml));
            Assert.Contains("<th>Security code 1</th>", cHtml);
            Assert.Contains("<input type=\"date\" name=\"Txt_CDF_D1\"", cHtml);
            Assert.Contains("<input type=\"checkbox\" name=\"Txt_CDF_L1\"", cHtml);
            Assert.Contains("<th>Cost *</th><td colspan=\"1\" rowspan=\"1\"><input type=\"number\" step=\"any\" name=\"Txt_CDF_N1\"", cHtml);
            Assert.Contains("<input type=\"text\" name=\"Txt_CDF_T1\"", cHtml);
            // Only the date field's place is checked: it must fall between the start date and
            // final date inputs.
            Assert.True(cHtml.IndexOf("Txt_PNCZTBM_PN_START_DATE") < cHtml.IndexOf("Txt_CDF_D1") && cHtml.IndexOf("Txt_CDF_D1") < cHtml.IndexOf("Txt_PNCZTBM_PN_FINAL_DATE"));

            // With the SECURITY_CODE right gone, the security code caption must no longer be
            // shown.
            Sql("DELETE FROM ZZDOCSAUTH WHERE RIGHT_CODE = 'SECURITY_CODE'");
            Assert.DoesNotContain("Security code 1", Get("ZZLiveBlock=T"));

            // Buttons stored under the page's own _FUNS key and under ADVANCE are expected right
            // after Delete, with the page's own button first.
            Sql("INSERT INTO ZZBTNS VALUES ('UID02212J_FUNS', 1, 'USERDEF:SEND:', 'Send'), ('ADVANCE', 1, 'USERDEF:PRINT:', 'Print')");
            Assert.Contains("value=\"DELETE\">Delete</button><button name=\"ZZEventArgs\" value=\"USERDEF:SEND:\">Send</button><button name=\"ZZEventArgs\" value=\"USERDEF:PRINT:\">Print</button>", Get("ZZLiveBlock=T"));
        }

        [Fact]
        public void Browse_FirstNextPrevLast()
        {
            Services("S1", "S2", "S3");

            // FIRST needs no current code, and the listed services mark the shown row with
            // brackets.
            string cHtml = Post("ZZEventArgs=RETRIEVE:FIRST");
            Assert.Equal("S1", Code(cHtml));
            Assert.Equal("Net one", Value(cHtml, "Txt_VARIABLE_PN_NET_NAME01"));
            Assert.Equal(new[] { "[S1]", "S2", "S3" }, Listed(cHtml));
            // NEXT and PREV step from the code posted in Txt_PNCZTBM_PN_WCZ_CODE, not from an
            // earlier request.
            Assert.Equal("S2", Code(Post(Form("ZZEventArgs=RETRIEVE:NEXT&Txt_PNCZTBM_PN_WCZ_CODE=S1"))));
            Assert.Equal("S1", Code(Post(Form("ZZEventArgs=RETRIEVE:PREV&Txt_PNCZTBM_PN_WCZ_CODE=S2"))));
            Assert.Equal("S3", Code(Post("ZZEventArgs=RETRIEVE:LAST")));
        }

        [Fact]
        public void Retrieve_ByLinkCodeOnTheFirstRequest()
        {
            Services("S1", "S2");

            // On a GET, a lnk_ field names the row that RETRIEVE opens.
            string cHtml = Get("ZZLiveBlock=T&ZZEventArgs=RETRIEVE&lnk_PNCZTBM_PN_WCZ_CODE=S2");

            Assert.Equal("S2", Code(cHtml));
            Assert.Equal("Service S2", Value(cHtml, "Txt_PNCZTBM_PN_WCZ_CONTEXT"));
        }

        [Fact]
        public void Lookup_ShowsTheFirstMatchAndNarrowsTheList()
        {
            Services("S1", "S2", "S3");
            Sql("UPDATE PNCZTBM SET PN_DATA_CODE = 'KEEP' WHERE PN_WCZ_CODE IN ('S2', 'S3')");

            // The lookup text "keep" finds rows stored as 'KEEP', so the match must ignore case.
            // The first match, S2, is shown, and the list keeps only the matches.
            string cHtml = Post("ZZEventArgs=RETRIEVE:LOOKUP&Txt_Quick_Field=PNCZTBM.PN_DATA_CODE&Txt_Quick_Lookup=keep");

            Assert.Equal("S2", Code(cHtml));
            Assert.Equal(new[] { "[S2]", "S3" }, Listed(cHtml));
        }

        [Fact]
        public void Pickup_ShowsThePickedRow()
        {
            Services("S1", "S2");
            // PK_DATA is the Base64 of "PN_WCZ_CODE=S2", the name=value form that Spliter reads
            // back once it decodes Base64.
            string cPK_DATA = Convert.ToBase64String(Encoding.UTF8.GetBytes("PN_WCZ_CODE=S2"));
            // The page's escaped link uses lowercase hex, while Uri.EscapeDataString writes
            // uppercase, so the expected text lowers %3D.
            Assert.Contains("ZZEventOpts=" + Uri.EscapeDataString(cPK_DATA).Replace("%3D", "%3d"), Post("ZZEventArgs=RETRIEVE:FIRST"));

            string cHtml = Post("ZZEventArgs=RETRIEVE:PICKUP&ZZEventOpts=" + Uri.EscapeDataString(cPK_DATA));

            Assert.Equal("S2", Code(cHtml));
            Assert.Equal(new[] { "S1", "[S2]" }, Listed(cHtml));
        }

        [Fact]
        public void ActiveTab_RestoresTheSearchAndStageOfTheSession()
        {
            Services("S1", "S2", "S3");
            // The lookup is expected to leave its column and text in the session, and ACTIVETAB
            // must bring them back.
            Post("ZZEventArgs=RETRIEVE:LOOKUP&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Lookup=S3");
            // The stage is changed straight in ZZPANEL, so the ACTIVETAB check below shows it is
            // read from there.
            Sql("UPDATE ZZPANEL SET PANEL_VALUE = 'EDIT' WHERE PANEL_KEY = 'stage'");

            string cHtml = Post("ZZEventArgs=RETRIEVE:ACTIVETAB");

            Assert.Equal("S3", Value(cHtml, "Txt_Quick_Lookup"));
            Assert.Equal("ZZLOOKUP_ANY_COLUMN", Value(cHtml, "Txt_Quick_Field"));
            Assert.Equal("EDIT", Value(cHtml, "ZZVIEW_STAGEU_CODE"));
            Assert.Equal(new[] { "S3" }, Listed(cHtml));
        }

        [Fact]
        public void ActiveTab_AfterASearchWithNoColumn_DoesNotTakeTheSearchTextAsTheColumn()
        {
            Services("S1", "S2");
            // The column is posted empty. The check below makes sure the search text does not move
            // into the column field on restore.
            Post("ZZEventArgs=RETRIEVE:LOOKUP&Txt_Quick_Field=&Txt_Quick_Lookup=S2");

            string cHtml = Post("ZZEventArgs=RETRIEVE:ACTIVETAB");

            Assert.Equal("S2", Value(cHtml, "Txt_Quick_Lookup"));
            Assert.NotEqual("S2", Value(cHtml, "Txt_Quick_Field"));
        }

        [Fact]
        public void Default_FillsEmptyFieldsAndTheNetworksName()
        {
            Sql("INSERT INTO ZZDEFAULT VALUES ('UID02212J', 'PN_WCZ_STATUS', 'OPEN'), ('UID02212J', 'PN_DATA_CODE', 'D9'), ('UID02212J', 'PN_START_DATE', '2027-01-01')");

            // Only empty fields take the ZZDEFAULT values, so the posted MINE stays and D9 is not
            // used. N02 brings in the name "Net two".
            string cHtml = Post("ZZEventArgs=DEFAULT&Txt_PNCZTBM_PN_NET_CODE=N02&Txt_PNCZTBM_PN_DATA_CODE=MINE");

            Assert.Equal("OPEN", Value(cHtml, "Txt_PNCZTBM_PN_WCZ_STATUS"));
            Assert.Equal("MINE", Value(cHtml, "Txt_PNCZTBM_PN_DATA_CODE"));
            Assert.Equal("2027-01-01", Value(cHtml, "Txt_PNCZTBM_PN_START_DATE"));
            Assert.Equal("Net two", Value(cHtml, "Txt_VARIABLE_PN_NET_NAME01"));
        }

        [Fact]
        public void AddNew_SavesTheServiceWithItsAddDateUserAndSecurityCodes()
        {
            // The logged-on ADMIN user's security code 2 and right 7 are expected to be copied
            // onto the new row.
            Sql("UPDATE ZZUSER SET SECURITY_CODE2 = 'B', SECURITY_RIGHT = 7; UPDATE PNNCDTM SET ZSECURITY_CODE2 = 'B'");

            string cHtml = Post(Form("ZZEventArgs=ADDNEW&Txt_PNCZTBM_PN_WCZ_CODE=S9&Txt_PNCZTBM_PN_WCZ_CONTEXT=New&Txt_PNCZTBM_PN_START_DATE=2026-05-01"));

            Assert.Empty(Exceptions(cHtml));
            // No net code is posted, so the saved N01 and "Net one" show the net the page gives by
            // default.
            Assert.Equal("New|N01|ADMIN|B|7|2026-05-01", Sql("SELECT PN_WCZ_CONTEXT || '|' || PN_NET_CODE || '|' || ZADD_USER || '|' || ZSECURITY_CODE2 || '|' || ZSECURITY_RIGHT || '|' || substr(PN_START_DATE, 1, 10) FROM PNCZTBM WHERE PN_WCZ_CODE = 'S9'"));
            Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), Sql("SELECT substr(ZADD_DATE, 1, 10) FROM PNCZTBM"));
            Assert.Equal("Net one", Value(cHtml, "Txt_VARIABLE_PN_NET_NAME01"));
            Assert.Contains("<span id=\"Txt_PNCZTBM_UZADD_USER\">ADMIN</span>", cHtml);
            Assert.Equal(new[] { "[S9]" }, Listed(cHtml));
        }

        [Fact]
        public void Update_SavesTheChangesWithTheChangeDateAndUser()
        {
            Services("S1");

            string cHtml = Post(Form("ZZEventArgs=UPDATE&Txt_PNCZTBM_PN_WCZ_CODE=S1&Txt_PNCZTBM_PN_WCZ_CONTEXT=Changed&Txt_PNCZTBM_PN_WCZ_STATUS=CLOSED"));

            Assert.Empty(Exceptions(cHtml));
            Assert.Equal("Changed|CLOSED|ADMIN", Sql("SELECT PN_WCZ_CONTEXT || '|' || PN_WCZ_STATUS || '|' || ZCHG_USER FROM PNCZTBM"));
            Assert.Contains("<span id=\"Txt_PNCZTBM_UZCHG_USER\">ADMIN</span>", cHtml);
            Assert.Equal("Changed", Value(cHtml, "Txt_PNCZTBM_PN_WCZ_CONTEXT"));

            // Without PNNCDTM the next update must fail. The page should report a single message
            // that starts with the page code and names the table, and the stored text must stay
            // "Changed".
            Sql("ALTER TABLE PNNCDTM RENAME TO PNNCDTM_GONE");
            string cError = Assert.Single(Exceptions(Post(Form("ZZEventArgs=UPDATE&Txt_PNCZTBM_PN_WCZ_CODE=S1&Txt_PNCZTBM_PN_WCZ_CONTEXT=Again"))));
            Assert.StartsWith("UID02212J ", cError);
            Assert.Contains("PNNCDTM", cError);
            Assert.Equal("Changed", Sql("SELECT PN_WCZ_CONTEXT FROM PNCZTBM"));
        }

        [Fact]
        public void Delete_RemovesTheServiceAndShowsTheNext()
        {
            Services("S1", "S2", "S3");

            // After S2 is deleted, the next code, S3, is shown rather than an empty page.
            string cHtml = Post(Form("ZZEventArgs=DELETE&Txt_PNCZTBM_PN_WCZ_CODE=S2"));

            Assert.Empty(Exceptions(cHtml));
            Assert.Equal("S3", Code(cHtml));
            Assert.Equal("0", Sql("SELECT count(*) FROM PNCZTBM WHERE PN_WCZ_CODE = 'S2'"));
            Assert.Equal(new[] { "S1", "[S3]" }, Listed(cHtml));
        }

        [Fact]
        public void UserDef_ComesBackWithTheEntityUnchanged()
        {
            Services("S1");

            // A USERDEF event returns the typed values as they were but writes nothing. The stored
            // text stays "Service S1".
            string cHtml = Post(Form("ZZEventArgs=USERDEF:PRINT:S1&Txt_PNCZTBM_PN_WCZ_CODE=S1&Txt_PNCZTBM_PN_WCZ_CONTEXT=Typed"));

            Assert.Empty(Exceptions(cHtml));
            Assert.Equal("Typed", Value(cHtml, "Txt_PNCZTBM_PN_WCZ_CONTEXT"));
            Assert.Equal("Service S1", Sql("SELECT PN_WCZ_CONTEXT FROM PNCZTBM"));
        }

        [Fact]
        public void Search_FiltersTheStoredQueryIntoAWxfWithPK_DATA()
        {
            Services("S1", "S2", "S3");
            Sql("UPDATE PNCZTBM SET PN_WCZ_STATUS = 'OPEN' WHERE PN_WCZ_CODE <> 'S2'");
            UID02212JM objBusiness = new UID02212JM();
            objBusiness.Trans = new StreamContext(DB);
            objBusiness.ZZLOGON_ID = "ADMIN";
            objBusiness.ZZLiveBlock = "T";
            // Initialize comes after Trans, the logon and the live block are set.
            objBusiness.Initialize();
            XEventArgs objEventArgs = new XEventArgs();
            objEventArgs.Top = 5;
            // Each Tn/Vn pair filters one column, which may be named with or without its table.
            // "open" matching the stored 'OPEN' means the values ignore case.
            objEventArgs.Data["T1"] = "PNCZTBM.PN_NET_CODE";
            objEventArgs.Data["V1"] = "N01";
            objEventArgs.Data["T2"] = "PN_WCZ_STATUS";
            objEventArgs.Data["V2"] = "open";

            Wxf objWxf = objBusiness.Search(objEventArgs, new UID02212JE()).Wxf;

            // S2 fails the status filter, which leaves S1 and S3 in code order. Each row also
            // carries PK_DATA in the same Base64 form the pickup uses.
            Assert.Equal(2, objWxf.Rows.Count);
            Assert.Equal("S3", objWxf.Rows[1]["PN_WCZ_CODE"]);
            Assert.Equal(Convert.ToBase64String(Encoding.UTF8.GetBytes("PN_WCZ_CODE=S3")), objWxf.Rows[1]["PK_DATA"]);

            Services("S4", "S5", "S6", "S7", "S8", "S9", "S10", "S11", "S12", "S13");
            objEventArgs = new XEventArgs();
            objEventArgs.Top = 20;
            // With no filters and Top at 20, all 13 stored services come back.
            Assert.Equal(13, objBusiness.Search(objEventArgs, new UID02212JE()).Wxf.Rows.Count);
            objBusiness.Trans.Close();
        }
    }
}
