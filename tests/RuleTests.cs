/*
 * Checks the page's rules and error paths by posting events through PageHost and reading back the
 * exceptions shown, the displayed code, the listed rows and the database itself. Each fact starts
 * from PageHost's fresh database, so any rows and settings it inserts exist only for that test.
 * Tests run one at a time, as the assembly disables parallelization, because they share test.db
 * and HttpContext.Current. Exceptions are compared as whole lists, so an extra or missing message
 * fails the test.
 */
using System.Linq;

using Xunit;

namespace UID02212J.Tests
{
    /// <summary>
    /// The rules and error paths the jobs rest on.
    /// </summary>
    public class RuleTests : PageHost
    {
        [Fact]
        public void Browse_PastTheEnds_DataEOFAndDataBOF_OnNoServices_DataBlank()
        {
            // With no services yet, a browse to the first row reports DataBlank rather than
            // DataEOF.
            Assert.Equal(new[] { "PN_WCZ_CODE DataBlank DataBlank" }, Exceptions(Post("ZZEventArgs=RETRIEVE:FIRST")));
            Services("S1", "S2");

            // S2 is the last of two codes, so NEXT from it reports DataEOF and the page keeps
            // showing S2; PREV from S1, the first, reports DataBOF.
            string cHtml = Post(Form("ZZEventArgs=RETRIEVE:NEXT&Txt_PNCZTBM_PN_WCZ_CODE=S2"));
            Assert.Equal(new[] { "PN_WCZ_CODE DataEOF DataEOF" }, Exceptions(cHtml));
            Assert.Equal("S2", Code(cHtml));
            Assert.Equal(new[] { "PN_WCZ_CODE DataBOF DataBOF" }, Exceptions(Post(Form("ZZEventArgs=RETRIEVE:PREV&Txt_PNCZTBM_PN_WCZ_CODE=S1"))));
        }

        [Fact]
        public void AddNew_ACodeThatExists_DataExist()
        {
            Services("S1");

            // An ADDNEW of the existing S1 with a different context is refused with DataExist, and
            // the stored context stays as Services set it.
            string cHtml = Post(Form("ZZEventArgs=ADDNEW&Txt_PNCZTBM_PN_WCZ_CODE=S1&Txt_PNCZTBM_PN_WCZ_CONTEXT=Other"));

            Assert.Equal(new[] { "PN_WCZ_CODE DataExist S1" }, Exceptions(cHtml));
            Assert.Equal("Service S1", Sql("SELECT PN_WCZ_CONTEXT FROM PNCZTBM"));
        }

        [Fact]
        public void Update_AnEmptyCode_DataMiss()
        {
            // Form supplies only the network, so the code is empty and the update reports
            // DataMiss, with no value after it.
            Assert.Equal(new[] { "PN_WCZ_CODE DataMiss" }, Exceptions(Post(Form("ZZEventArgs=UPDATE"))));
        }

        [Fact]
        public void UnknownCodeOrNetwork_DataNotFd()
        {
            Services("S1");

            // S7 was never inserted, so UPDATE and DELETE both report DataNotFd on the code field.
            Assert.Equal(new[] { "PN_WCZ_CODE DataNotFd" }, Exceptions(Post(Form("ZZEventArgs=UPDATE&Txt_PNCZTBM_PN_WCZ_CODE=S7"))));
            Assert.Equal(new[] { "PN_WCZ_CODE DataNotFd" }, Exceptions(Post(Form("ZZEventArgs=DELETE&Txt_PNCZTBM_PN_WCZ_CODE=S7"))));
            // N09 is not in PNNCDTM, so ADDNEW and UPDATE fail on the network field and name the
            // value; the final check shows nothing was added and S1 stayed on N01.
            Assert.Equal(new[] { "PN_NET_CODE DataNotFd N09" }, Exceptions(Post("ZZEventArgs=ADDNEW&Txt_PNCZTBM_PN_NET_CODE=N09&Txt_PNCZTBM_PN_WCZ_CODE=S8")));
            Assert.Equal(new[] { "PN_NET_CODE DataNotFd N09" }, Exceptions(Post("ZZEventArgs=UPDATE&Txt_PNCZTBM_PN_NET_CODE=N09&Txt_PNCZTBM_PN_WCZ_CODE=S1")));
            Assert.Equal("S1|N01", Sql("SELECT group_concat(PN_WCZ_CODE || '|' || PN_NET_CODE) FROM PNCZTBM"));
        }

        [Fact]
        public void EachRightTheUserLacks_IsRefused()
        {
            Services("S1");

            // Only ACCESS is left, so browsing still works while each change event is refused with
            // a message naming the page, and the row is unchanged.
            Sql("DELETE FROM ZZDOCSAUTH WHERE RIGHT_CODE IN ('ADDNEW', 'UPDATE', 'DELETE')");
            Assert.Equal(new[] { "UID02212J NotAddnewRight" }, Exceptions(Post(Form("ZZEventArgs=ADDNEW&Txt_PNCZTBM_PN_WCZ_CODE=S2"))));
            Assert.Equal(new[] { "UID02212J NotUpdateRight" }, Exceptions(Post(Form("ZZEventArgs=UPDATE&Txt_PNCZTBM_PN_WCZ_CODE=S1&Txt_PNCZTBM_PN_WCZ_CONTEXT=X"))));
            Assert.Equal(new[] { "UID02212J NotDeleteRight" }, Exceptions(Post(Form("ZZEventArgs=DELETE&Txt_PNCZTBM_PN_WCZ_CODE=S1"))));
            Assert.Equal("S1|Service S1", Sql("SELECT group_concat(PN_WCZ_CODE || '|' || PN_WCZ_CONTEXT) FROM PNCZTBM"));

            // With no rights at all even a browse is refused and the code field is blank; a
            // session with no ZZLIVE row, NOBODY, gets the same refusal.
            Sql("DELETE FROM ZZDOCSAUTH");
            string cHtml = Post("ZZEventArgs=RETRIEVE:FIRST");
            Assert.Equal(new[] { "UID02212J NotAccessRight" }, Exceptions(cHtml));
            Assert.Equal("", Code(cHtml));
            Assert.Equal(new[] { "UID02212J NotAccessRight" }, Exceptions(Get("ZZLiveBlock=NOBODY&ZZEventArgs=RETRIEVE:FIRST")));
        }

        [Fact]
        public void AUserWithSecurityCodes_SeesAndChangesOnlyRowsStampedWithThem()
        {
            Services("S1", "S2", "S3");
            // User and networks get security code A but only S2 is stamped with it, so S1 and S3
            // act as absent: the list holds S2 alone, NEXT from S2 hits EOF, and changes to S1 or
            // S3 report DataNotFd.
            Sql("UPDATE ZZUSER SET SECURITY_CODE1 = 'A'; UPDATE PNCZTBM SET ZSECURITY_CODE1 = 'A' WHERE PN_WCZ_CODE = 'S2'; UPDATE PNNCDTM SET ZSECURITY_CODE1 = 'A'");

            string cHtml = Post("ZZEventArgs=RETRIEVE:FIRST");
            Assert.Equal("S2", Code(cHtml));
            Assert.Equal(new[] { "[S2]" }, Listed(cHtml));
            Assert.Equal(new[] { "PN_WCZ_CODE DataEOF DataEOF" }, Exceptions(Post(Form("ZZEventArgs=RETRIEVE:NEXT&Txt_PNCZTBM_PN_WCZ_CODE=S2"))));
            Assert.Equal(new[] { "PN_WCZ_CODE DataNotFd" }, Exceptions(Post(Form("ZZEventArgs=UPDATE&Txt_PNCZTBM_PN_WCZ_CODE=S1&Txt_PNCZTBM_PN_WCZ_CONTEXT=X"))));
            Assert.Equal(new[] { "PN_WCZ_CODE DataNotFd" }, Exceptions(Post(Form("ZZEventArgs=DELETE&Txt_PNCZTBM_PN_WCZ_CODE=S3"))));
            // Updating the stamped S2 succeeds without exceptions, and the ordered concatenation
            // shows that only its context changed.
            Assert.Empty(Exceptions(Post(Form("ZZEventArgs=UPDATE&Txt_PNCZTBM_PN_WCZ_CODE=S2&Txt_PNCZTBM_PN_WCZ_CONTEXT=X"))));
            Assert.Equal("S1:Service S1,S2:X,S3:Service S3", Sql("SELECT group_concat(PN_WCZ_CODE || ':' || PN_WCZ_CONTEXT) FROM (SELECT * FROM PNCZTBM ORDER BY PN_WCZ_CODE)"));
        }

        [Fact]
        public void OrderByAscSetToNo_TurnsTheBrowseOrder()
        {
            Services("S1", "S2", "S3");
            // ZZOrderByAsc set to NO runs the codes S3, S2, S1, so FIRST gives S3, NEXT from S2
            // gives S1, PREV from S2 gives S3 and LAST gives S1.
            Sql("INSERT INTO ZZSETTING VALUES ('ZZOrderByAsc', 'NO')");

            Assert.Equal("S3", Code(Post("ZZEventArgs=RETRIEVE:FIRST")));
            Assert.Equal("S1", Code(Post(Form("ZZEventArgs=RETRIEVE:NEXT&Txt_PNCZTBM_PN_WCZ_CODE=S2"))));
            Assert.Equal("S3", Code(Post(Form("ZZEventArgs=RETRIEVE:PREV&Txt_PNCZTBM_PN_WCZ_CODE=S2"))));
            Assert.Equal("S1", Code(Post("ZZEventArgs=RETRIEVE:LAST")));
        }

        [Fact]
        public void LookupOverAnyColumn_MatchesEachColumnWhateverItsCase()
        {
            Services("S1", "S2", "S3", "S4");
            Sql("UPDATE PNCZTBM SET PN_DATA_CODE = 'xfindx' WHERE PN_WCZ_CODE = 'S2'; UPDATE PNCZTBM SET PN_WCZ_STATUS = 'FIND' WHERE PN_WCZ_CODE = 'S4'");
            // With no ZZLOOKUP_ANY_COLUMN setting, the quick field is a hidden input fixed to
            // any-column lookup.
            Assert.Contains("<input type=\"hidden\" name=\"Txt_Quick_Field\" value=\"ZZLOOKUP_ANY_COLUMN\">", Get("ZZLiveBlock=T"));

            // "Find" matches S2's data code 'xfindx' and S4's status 'FIND' despite their case;
            // S2, the first match, is shown and marked, with S4 listed after it.
            string cHtml = Post("ZZEventArgs=RETRIEVE:LOOKUP&Txt_Quick_Field=ZZLOOKUP_ANY_COLUMN&Txt_Quick_Lookup=Find");

            Assert.Equal("S2", Code(cHtml));
            Assert.Equal(new[] { "[S2]", "S4" }, Listed(cHtml));

            // Setting ZZLOOKUP_ANY_COLUMN to NO brings back a select of columns, starting with
            // Network.
            Sql("INSERT INTO ZZSETTING VALUES ('ZZLOOKUP_ANY_COLUMN', 'NO')");
            Assert.Contains("<select name=\"Txt_Quick_Field\"><option value=\"PNCZTBM.PN_NET_CODE\">Network</option>", Get("ZZLiveBlock=T"));
        }

        [Fact]
        public void TheList_KeepsToTheParentsNetworkAndPages()
        {
            // Range(10, 17) gives S10 through S26, 17 codes on N01, plus X1 on N02.
            Services(Enumerable.Range(10, 17).Select(i => "S" + i).ToArray());
            Sql("INSERT INTO PNCZTBM (PN_WCZ_CODE, PN_NET_CODE) VALUES ('X1', 'N02')");

            string cHtml = Get("ZZLiveBlock=T");
            // The first page lists 15 of the 17 N01 rows and offers a page button with value 1 and
            // label 2; posting that page shows the remaining S25 and S26.
            Assert.Equal(15, Listed(cHtml).Count);
            Assert.Contains("<button name=\"Wxf_Page\" value=\"1\">2</button>", cHtml);
            Assert.Equal(new[] { "S25", "S26" }, Listed(Post("Wxf_Page=1")));

            // Switching the parent panel's network to N02 limits the list to X1.
            Sql("UPDATE ZZPANEL SET PANEL_VALUE = 'N02' WHERE UID_CODE = 'UID02212A'");
            Assert.Equal(new[] { "X1" }, Listed(Get("ZZLiveBlock=T")));
        }

        [Fact]
        public void AnEmptyDate_IsSavedAndShownEmpty()
        {
            // The empty final date is stored as NULL while the start date is stored; after the add
            // and again after a RETRIEVE the final date field shows empty and the start date comes
            // back as posted.
            string cHtml = Post(Form("ZZEventArgs=ADDNEW&Txt_PNCZTBM_PN_WCZ_CODE=S1&Txt_PNCZTBM_PN_START_DATE=2026-03-04&Txt_PNCZTBM_PN_FINAL_DATE="));

            Assert.Equal("1", Sql("SELECT count(*) FROM PNCZTBM WHERE PN_FINAL_DATE IS NULL AND PN_START_DATE IS NOT NULL"));
            Assert.Equal("", Value(cHtml, "Txt_PNCZTBM_PN_FINAL_DATE"));
            cHtml = Post(Form("ZZEventArgs=RETRIEVE&Txt_PNCZTBM_PN_WCZ_CODE=S1"));
            Assert.Equal("", Value(cHtml, "Txt_PNCZTBM_PN_FINAL_DATE"));
            Assert.Equal("2026-03-04", Value(cHtml, "Txt_PNCZTBM_PN_START_DATE"));
        }
    }
}
