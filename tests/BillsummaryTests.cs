using System;
using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    public class BillsummaryTests
    {
        private const string mcFilter = " AND C.STATUS = 'Active'";

        // three clients of branches 0001, 0002 and 0009, their bills, ledger (one journal voucher) and the firm's remark templates
        private static void Firm(string tcUser, string tcDetail)
        {
            Stand.Run("INSERT INTO ccsd_ssm.ld_firm VALUES ('LDF', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')",
                "INSERT INTO ccsd_ssm.sy_branch VALUES ('LDF', '0001', 1, 'NORTH', 'DELHI'), ('LDF', '0002', 1, 'NORTH', 'DELHI'), ('LDF', '0009', 0, 'SOUTH', 'CHENNAI')",
                "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1), ('0002', 'ldbo', 1, 1), ('0001', 'ldbo', 1, 0), ('0009', 'ldbo', 1, 0)",
                "INSERT INTO ccsd_ssm.ld_firmreview VALUES ('LDF', 'ldbo', 1, 0, 0, 0, 0)", tcUser,
                "INSERT INTO ldcompany VALUES ('LDF', 'L&D Securities')",
                "INSERT INTO ldclients (companyid, clientcode, clientname, branchcode, familycode, installercode, curinstallercode, status, emailid, mobileno, marginamount) VALUES " +
                "('LDF', 'C001', 'ASHA RAO', '0001', 'F01', 'D01', '0001', 'Active', 'asha@ld.in', '9800000001', 5000), " +
                "('LDF', 'C002', 'BALU DAS', '0002', 'F02', '0002', 'D02', 'Active', 'balu@ld.in', '9800000002', 0), " +
                "('LDF', 'C003', 'CHITRA N', '0009', 'F03', 'D03', 'D03', 'Active', 'chitra@ld.in', '9800000003', 0)",
                "INSERT INTO ldbills VALUES ('LDF', 'C001', 'B1', '2026-12-01', 'S1', 'NSE', 1000, 0), ('LDF', 'C001', 'B2', '2026-12-05', 'S2', 'BSE', 0, 200), " +
                "('LDF', 'C002', 'B3', '2026-12-03', 'S1', 'NSE', 500, 0), ('LDF', 'C003', 'B4', '2026-12-03', 'S1', 'NSE', 100, 0)",
                "INSERT INTO ldledger VALUES ('LDF', 2026, 'C001', '0001', '2026-12-01', 'BILL', 'D', 1000, 'Y'), ('LDF', 2026, 'C001', '0001', '2026-12-06', 'JV', 'C', 300, 'Y'), " +
                "('LDF', 2026, 'C002', '0002', '2026-12-03', 'BILL', 'D', 500, 'Y'), ('LDF', 2026, 'C003', '0009', '2026-12-03', 'BILL', 'D', 100, 'N')",
                "INSERT INTO ldremarkconfig VALUES ('LDF', '2026-2027', " + tcDetail + ", 'Balance {A} - {S}', 'Dear #N: ')");
        }

        private static DataTable Billsummary(Velmera.ldclasslibrary loVelmera, int tnAngle, int tnJv, int tnClearbalance = 0, string tcFilter = mcFilter)
        {
            return new AldeRia.ldclasslibrary().Billsummary("", 0, "", tnJv, tnAngle, tcFilter, " AND L.AMOUNT > 0", new DateTime(2026, 12, 31), loVelmera, tnClearbalance, new DateTime(2026, 12, 11));
        }

        [Fact]
        public void BillsummaryAngles1And3FillEachClientsRemarks()
        {
            Firm("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)", "'#B: #A; '");
            foreach ((int lnAngle, int lnJv, string lcBalance) in new[] { (1, 0, "1000.00"), (3, 1, "700.00") })
            {
                Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out _);
                DataTable loTable = Billsummary(loVelmera, lnAngle, lnJv);

                Assert.Equal("00:4", loVelmera.gcErrormessage);
                Assert.Equal(new[] { "C001", "C001", "C002", "C003" }, loTable.Rows.Cast<DataRow>().Select(r => (string)r["CLIENTID"]));
                Assert.Equal(" ", loTable.Rows[0]["BILLREMARKS"]);
                Assert.Equal("Dear ASHA RAO:  // S1: 1000 Dr ; S2: 200 Cr ; Balance " + lcBalance + " Dr  - L&D Securities", loTable.Rows[1]["BILLREMARKS"]);
                Assert.Equal("Dear CHITRA N:  // S1: 100 Dr ; Balance 100.00 Dr - L&D Securities", loTable.Rows[3]["BILLREMARKS"]);
            }

            Firm("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)", "NULL");
            Velmera.ldclasslibrary loDefault = Stand.Login(false, "", out _);
            DataTable loRows = Billsummary(loDefault, 1, 0, 1);
            Assert.StartsWith("A/c: C001  // Last bill generated on : ", (string)loRows.Rows[0]["BILLREMARKS"]);
            Assert.EndsWith("Bill amount : 1000 Dr   // Ledger bal. : 1000 Dr   // ", (string)loRows.Rows[0]["BILLREMARKS"]);
            Assert.StartsWith("A/c: C003  // Last bill generated on : ", (string)loRows.Rows[3]["BILLREMARKS"]);
        }

        [Fact]
        public void BillsummaryAngles2And4OfASubBranchLoginKeepToItsBranches()
        {
            // client C002 without ledger rows; a family login over branches 0001 and 0002, then a cross-dealer login of branch 0001 over dealers 0001 and 0002
            foreach ((string lcFlags, int lnAngle, int lnJv, decimal lnBalance, string[] laClients) in new[] {
                ("1, 0, 0, 0, 0, 0, 0, 0", 2, 0, 1000m, new[] { "C001", "C001", "C002" }), ("1, 0, 0, 0, 0, 0, 0, 0", 4, 1, 700m, new[] { "C001", "C001", "C002" }),
                ("0, 0, 0, 0, 0, 0, 0, 1", 2, 0, 1000m, new[] { "C001", "C001" }) })
            {
                Firm("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 1, 1, " + lcFlags + ")", "'#B '");
                Stand.Scalar("DELETE FROM ldledger WHERE acno = 'C002'");
                Velmera.ldclasslibrary loVelmera = Stand.Login(true, "60001", out string lcResult);
                Assert.True(lcResult == "Success", loVelmera.gcErrormessage);
                DataTable loTable = Billsummary(loVelmera, lnAngle, lnJv, 1);

                Assert.Equal("00:" + laClients.Length, loVelmera.gcErrormessage);
                Assert.Equal(laClients, loTable.Rows.Cast<DataRow>().Select(r => (string)r["CLIENTID"]));
                Assert.Equal(lnBalance, loTable.Rows[0]["GROUPAMOUNT"]);
                Assert.All(loTable.Select("CLIENTID = 'C002'"), r => Assert.Equal(0m, r["GROUPAMOUNT"]));
            }
        }

        [Fact]
        public void BillsummaryRefusesAnEmptyBillFilter()
        {
            Firm("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)", "NULL");
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out _);

            Assert.Null(Billsummary(loVelmera, 1, 0, 0, ""));
            Assert.Equal("Billsumfilter is empty", loVelmera.gcErrormessage);

            // the same session logged in again through CCMInitconnection, which sets no data adapter in place of the one that call dropped
            Assert.Equal("00:", loVelmera.CCMInitconnection(Stand.Source, Stand.User, Stand.Password, Stand.Firm, "2026-2027", "", "", 1, new DateTime(2026, 12, 11), "", false, "", 0));
            Assert.Null(Billsummary(loVelmera, 1, 0, 0, ""));
            Assert.Equal("Billsumfilter is empty", loVelmera.gcErrormessage);
        }
    }
}
