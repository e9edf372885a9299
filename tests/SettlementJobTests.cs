using System;
using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // getSettlementmaster (src/AldeRia/Settlementmaster.cs) and getExchangeparameter (src/AldeRia/Exchangeparameter.cs)
    public class SettlementJobTests
    {
        private static readonly DateTime mdDay = new DateTime(2026, 12, 11);

        // NSE's book EQ trades as market book type N; 104 is of the day before, 105 of a book type that no book maps
        private static readonly string[] maSettlements =
        {
            "INSERT INTO mbooks VALUES ('NSE', 'EQ', 'N', 'S1', '2026-12-11', '2026-12-10', 'N', 'SEG1'), ('BSE', 'EQ', 'B', 'S1', '2026-12-11', '2026-12-10', 'B', 'SEG1')",
            "INSERT INTO booksegment VALUES ('SEG1', 1)",
            "INSERT INTO tmpattbltd VALUES ('NSE', 101, 'N', '2026-12-11', '2026-12-11'), ('NSE', 104, 'N', '2026-12-10', '2026-12-10')",
            "INSERT INTO tmpattbltd_d VALUES ('NSE', 103, 'N', '2026-12-11', '2026-12-11')",
            "INSERT INTO markettrd VALUES ('NSE', 102, 'N', '2026-12-11', '2026-12-11'), ('NSE', 105, 'X', '2026-12-11', '2026-12-11')",
            "INSERT INTO smbps VALUES ('NSE', 'NSEHOSTDB', 'HOST1', 'NSESHARE')",
            "INSERT INTO hosting VALUES ('NSE', 'NSEHOSTDB', 'HDRHOST', 'HDRSHARE')",
            "INSERT INTO settlement_work VALUES ('NSEHOSTDB', 'HOST1', 'BSE', 7, 'B')",
            "INSERT INTO ismtblsettlementstatus VALUES ('BS', 'NSE', '2026-12-11 15:30', 101)",
            "INSERT INTO lad.booktype VALUES ('EQ', 'Equity'), ('FO', 'Futures')"
        };

        private static Velmera.ldclasslibrary Login(params string[] taRows)
        {
            Stand.Run(taRows);
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);
            Assert.Equal("Success", lcResult);
            return loVelmera;
        }

        [Fact]
        public void SettlementMasterListsThePendingSettlementsOfEachAngle()
        {
            foreach ((int lnAngle, string lcBooktype, int lnSettlement, int[] laExpected) in new[] {
                (1, "EQ", 0, new[] { 101, 102, 103, 104, 105 }), (2, "EQ", 0, new[] { 101, 102, 103, 104 }), (6, "EQ", 0, new[] { 101, 102, 103 }),
                (7, "ALLL", 0, new[] { 101, 102, 103 }), (5, "EQ", 102, new[] { 102 }), (509, "EQ", 0, new[] { 101, 102, 103 }),
                (98, "EQ", 0, new[] { 101, 102, 103 }), (88, "", 0, new[] { 102, 105 }), (89, "EQ", 0, new[] { 102, 105 }), (99, "EQ", 0, new[] { 102, 105 }) })
            {
                Velmera.ldclasslibrary loVelmera = Login(maSettlements);
                DataTable loTable = new AldeRia.ldclasslibrary().getSettlementmaster(0, lnAngle, "NSE", lcBooktype, lnSettlement, mdDay, loVelmera);
                Assert.True(loTable != null, lnAngle + ": " + loVelmera.gcErrormessage);
                Assert.Equal(laExpected, loTable.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["settlementno"])).Distinct().OrderBy(n => n));
                Assert.Equal("06| Records fetched in settlementmaster.total records:" + loTable.Rows.Count, loVelmera.gcErrormessage);
                if (lnAngle == 2 || lnAngle == 88)
                {
                    // 101 is settled at NSE today (foci N); BSE's work on NSE's host makes it no first firm there
                    Assert.Equal(lnAngle == 2 ? "NSESHARE|Y|Y|N" : "NSESHARE|N|Y|Y", string.Join("|", new[] { "sharedatabasename", "firstfirmcheck", "checkappsvrexist", "foci" }.Select(c => loTable.Rows.Cast<DataRow>().OrderBy(r => Convert.ToInt32(r["settlementno"])).First()[c])));
                }
            }
        }

        [Fact]
        public void SettlementMasterRefusals()
        {
            foreach ((int lnAngle, string lcExchange, string lcBooktype, string lcMessage) in new[] {
                (10, "NSE", "", "This process works on Non BOXI Firm"), (60, "", "EQ", "This process works on Non BOXI Firm"),
                (2, "NSE", "FO", "34| No records found in NSE-Futures-3#") })
            {
                Velmera.ldclasslibrary loVelmera = Login(maSettlements);
                Assert.Null(new AldeRia.ldclasslibrary().getSettlementmaster(0, lnAngle, lcExchange, lcBooktype, 3, mdDay, loVelmera));
                Assert.Equal(lcMessage, loVelmera.gcErrormessage);
            }
        }

        [Fact]
        public void ExchangeParametersOfTheFirmAndYear()
        {
            string[] laRows = {
                "INSERT INTO fmsfinistmtdtl_du (companyid, gc_fin_year, exchangecode, premarreffeenum, y4kdate) VALUES ('LDF', '2026-2027', 'NSE', 'F1', 20261211), ('LDF', '2026-2027', 'BSE', 'F2', 20261211), ('LDF', '2025-2026', 'NSE', 'F3', 20251211)",
                "INSERT INTO du_process_termstmt_all (companyid, gc_fin_year, exchangecode, terminalid) VALUES ('LDF', '2026-2027', 'NSE', 'T1'), ('LDF', '2026-2027', 'BSE', 'T2'), ('LDG', '2026-2027', 'NSE', 'T3')" };
            foreach ((int lnAngle, string lcExchange, string lcColumn, string[] laExpected) in new[] {
                (1, "", "feeref", new[] { "F1", "F2" }), (1, "NSE", "feeref", new[] { "F1" }), (1, "MCX", "feeref", new[] { "-1" }), (2, "", "terminalid", new[] { "T1", "T2" }) })
            {
                Velmera.ldclasslibrary loVelmera = Login(laRows);
                DataTable loTable = new AldeRia.ldclasslibrary().getExchangeparameter(lnAngle, 0, " ORDER BY 3", "", "", "", lcExchange, "A", loVelmera);
                Assert.True(loTable != null, loVelmera.gcErrormessage);
                Assert.Equal(laExpected, loTable.Rows.Cast<DataRow>().Select(r => r[lcColumn].ToString()).OrderBy(c => c));
                Assert.Equal("RECORDS COUNT: " + laExpected.Length, loVelmera.gcErrormessage);
            }
            Velmera.ldclasslibrary loRefused = Login(laRows);
            Assert.Null(new AldeRia.ldclasslibrary().getExchangeparameter(3, 0, "", "", "", "", "", "A", loRefused));
            Assert.StartsWith("ERROR: ", loRefused.gcErrormessage);
        }
    }
}
