using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // AldeRia's BLL jobs (src/AldeRia/ldclasslibrary.cs): book types, account list, actual deliveries, firm rights
    public class BllJobTests
    {
        private const string Firm = "INSERT INTO ccsd_ssm.ld_firm VALUES ('LDF', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')";
        private const string Branches = "INSERT INTO ccsd_ssm.sy_branch VALUES ('LDF', '0001', 1, 'NORTH', 'DELHI'), ('LDF', '0002', 1, 'NORTH', 'DELHI'), ('LDF', '0009', 0, 'SOUTH', 'CHENNAI')";
        private const string Setup = "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1), ('0002', 'ldbo', 1, 1), ('0001', 'ldbo', 1, 0)";

        // "" head office; "subho" a sub-HO user of 0001; "family" the same with a family filter (client filter); "branch" a branch user of 0001
        private static Velmera.ldclasslibrary Login(string tcKind, params string[] taRows)
        {
            string lcUser = "INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', " + (tcKind == "branch" ? "0" : "1") + ", 1, " + (tcKind == "family" ? "1" : "0") + ", 0, 0, 0, 0, 0, 0, 0)";
            Stand.Run(new[] { Firm, Branches, Setup, lcUser, "INSERT INTO ccsd_ssm.ld_firmreview VALUES ('LDF', 'ldbo', 1, 0, 0, 0, 0)" }.Concat(taRows).ToArray());
            Velmera.ldclasslibrary loVelmera = Stand.Login(tcKind != "", tcKind == "" ? "" : "A0001", out string lcResult);
            Assert.Equal("Success", lcResult);
            return loVelmera;
        }

        private static string[] Column(DataTable toTable, string tcColumn)
        {
            Assert.NotNull(toTable);
            return toTable.Rows.Cast<DataRow>().Select(r => r[tcColumn].ToString()).ToArray();
        }

        [Fact]
        public void BooktypeLookupListsTheCallersBooktypes()
        {
            Velmera.ldclasslibrary loVelmera = Login("", "INSERT INTO lad.booktype VALUES ('FO', 'Futures'), ('EQ', 'Equity'), ('CM', 'Commodity')");

            DataTable loTable = new AldeRia.ldclasslibrary().getbooktypelookup(1, 0, "", "booktypecode in ('EQ', 'FO')", "", "", 1, loVelmera);

            Assert.Equal(new[] { "Equity", "Futures" }, Column(loTable, "booktypename"));
            Assert.Equal("No of records returned :2", loVelmera.gcErrormessage);
        }

        [Fact]
        public void AccountListFollowsTheLoginsBranches()
        {
            string lcAccounts = "INSERT INTO cr.account (firmnumber, actno, actname, branchcode) VALUES ('LDF', 'C1', 'One', '0001'), ('LDF', 'C2', 'Two', '0002'), ('LDF', 'C9', 'Nine', '0009'), ('LDG', 'C5', 'Other', '0001')";
            foreach ((string lcKind, string[] laExpected) in new[] { ("", new[] { "C1", "C2", "C9" }), ("subho", new[] { "C1", "C2" }), ("family", new[] { "C1" }), ("branch", new[] { "C1" }) })
            {
                Velmera.ldclasslibrary loVelmera = Login(lcKind, lcAccounts);
                DataTable loTable = new AldeRia.ldclasslibrary().getAccountlisttable(17, 0, "", "", " and a.actno like 'C%'", " order by a.actno", loVelmera);
                Assert.Equal(laExpected, Column(loTable, "actno"));
                Assert.Equal("No of records returned :" + laExpected.Length, loVelmera.gcErrormessage);
            }
        }

        [Fact]
        public void ActualDeliveriesByConditionOrDeliveryNumberForEachLogin()
        {
            string lcHistory = "INSERT INTO lad.history (firmnumber, actno, branchcode, deliveryno, invne, invhd) VALUES ('LDF', 'C1', '0001', 1, 100, 5), ('LDF', 'C2', '0002', 2, 200, 6), ('LDF', 'C9', '0009', 3, 300, 7), ('LDG', 'C5', '0001', 1, 400, 8)";
            foreach ((string lcKind, int lnAngle, int lnStart, int lnEnd, string lcCondition, string[] laExpected) in new[] {
                ("", 1001, 0, 0, " and several3.deliveryno <= 2", new[] { "C1", "C2" }), ("", -1001, 3, 3, "", new[] { "C9" }), ("", -1001, 1, 2, "", new[] { "C1", "C2" }),
                ("family", 1001, 0, 0, "", new[] { "C1", "C2" }), ("branch", -1001, 1, 3, "", new[] { "C1" }) })
            {
                Velmera.ldclasslibrary loVelmera = Login(lcKind, lcHistory);
                DataTable loTable = new AldeRia.ldclasslibrary().getActualdeliverydetails(1, "", 1, "", lnStart, lnEnd, lnAngle, 0, "", "", lcCondition, loVelmera);
                Assert.Equal(laExpected, Column(loTable, "actno").OrderBy(c => c));
                Assert.Equal("No of records returned :" + laExpected.Length, loVelmera.gcErrormessage);
            }
            DataTable loFirst = new AldeRia.ldclasslibrary().getActualdeliverydetails(1, "", 1, "", 0, 0, 1001, 0, "", "", " and several3.deliveryno = 1", Login("", lcHistory));
            Assert.Equal(105m, loFirst.Rows[0]["invno"]);
        }

        [Fact]
        public void FirmRightsOfTheUserAnOperatorOrAll()
        {
            string[] laRows = {
                "INSERT INTO cr.clientfirmrights VALUES ('LDF', 'ldbo', 'R1'), ('LDG', 'ldbo', 'R2'), ('LDF', 'other', 'R3')",
                "INSERT INTO cr.firm VALUES ('LDF', 'Ld Firm', 1, 'B'), ('LDG', 'Gee Firm', 0, 'A')",
                "INSERT INTO hr.prf_user VALUES ('OP1', 'ldbo'), ('OP2', 'other')" };

            DataTable loTable = new AldeRia.ldclasslibrary().getFirmrights(1, "", Login("", laRows));
            Assert.Equal(new[] { "LDF|Ld Firm", "LDG| " }, loTable.Rows.Cast<DataRow>().Select(r => r["firmnumber"] + "|" + r["firmname"]));

            Velmera.ldclasslibrary loVelmera = Login("", laRows);
            loTable = new AldeRia.ldclasslibrary().getFirmrights(2, "OP1", loVelmera);
            Assert.Equal(new[] { "LDG|R2|Gee Firm", "LDF|R1|Ld Firm" }, loTable.Rows.Cast<DataRow>().Select(r => r["firmnumber"] + "|" + r["firmrightscode"] + "|" + r["firmname"]));
            Assert.Equal("No of records returned :2", loVelmera.gcErrormessage);

            loTable = new AldeRia.ldclasslibrary().getFirmrights(0, "", Login("", laRows));
            Assert.Equal(new[] { "ldbo", "ldbo", "other" }, Column(loTable, "clientcode").OrderBy(c => c));
        }

        [Fact]
        public void AnAngleWithoutAStatementIsRefused()
        {
            Velmera.ldclasslibrary loVelmera = Login("");
            Assert.Null(new AldeRia.ldclasslibrary().getAccountlisttable(5, 0, "", "", "", "", loVelmera));
            Assert.StartsWith("Error: ", loVelmera.gcErrormessage);
            Stand.AssertLoggedLine(loVelmera.gcErrormessage);

            loVelmera = Login("");
            Assert.Null(new AldeRia.ldclasslibrary().getActualdeliverydetails(1, "", 1, "", 0, 0, 5, 0, "", "", "", loVelmera));
            Assert.StartsWith("Error: ", loVelmera.gcErrormessage);
            Stand.AssertLoggedLine(loVelmera.gcErrormessage);
        }
    }
}
