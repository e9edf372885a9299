using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    public class LoginTests
    {
        private static readonly string[] maFirm =
        {
            "INSERT INTO ccsd_ssm.ld_firm VALUES ('LDF', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')",
            "INSERT INTO ccsd_ssm.sy_branch VALUES ('LDF', '0001', 1, 'NORTH', 'DELHI'), ('LDF', '0002', 1, 'NORTH', 'DELHI'), " +
            "('LDF', '0003', 0, 'DELHI', 'GURGAON'), ('LDF', '0004', 0, 'DELHI', 'NOIDA'), ('LDF', '0009', 0, 'SOUTH', 'CHENNAI')",
            "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1), ('0002', 'ldbo', 1, 1), ('0001', 'ldbo', 1, 0), " +
            "('0003', 'ldbo', 1, 0), ('0004', 'ldbo', 1, 0), ('0009', 'ldbo', 1, 0)"
        };

        private static string[] Firm(string tcUser)
        {
            return maFirm.Append(tcUser).ToArray();
        }

        [Fact]
        public void HeadOfficeLoginFillsTheSession()
        {
            Stand.Run(Firm("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)"));

            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);

            Assert.Equal("Success", lcResult);
            Assert.Equal("Success", loVelmera.gcErrormessage);
            Assert.Equal(ConnectionState.Open, loVelmera.gcConn.State);
            Assert.Equal(("LDF", "2026-2027", 2026), (loVelmera.gcFirmnumber, loVelmera.gcFinancialyear, loVelmera.gnFinancialyear));
            Assert.Equal(("X0000", "X0000"), (loVelmera.gcBranchid, loVelmera.gcBranchcode));
            Assert.Equal(("D", "Y", "N", "N", "Y", "A"), (loVelmera.gcReportorder, loVelmera.gcIgnoredecimal, loVelmera.gcRunningbalance, loVelmera.gcGlobalonMarket, loVelmera.gcGlobalosonly, loVelmera.gcFinancialsorting));
            Assert.Equal(1L, Stand.Scalar("SELECT count(*) FROM ccsd_ssm.sy_dummy WHERE firmnumber = 'LDF' AND userid = 'ldbo' AND spid = " + System.Environment.ProcessId));
        }

        // a sub-HO user of branch 0001 with a family filter over 0001 and 0002, in a region and zone of 0003 and 0004
        private static Velmera.ldclasslibrary FamilyLogin(out string tcResult)
        {
            Stand.Run(Firm("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 1, 1, 1, 0, 0, 0, 0, 0, 0, 0)")
                .Append("INSERT INTO ccsd_ssm.ld_firmreview VALUES ('LDF', 'ldbo', 1, 0, 0, 0, 0)").ToArray());
            return Stand.Login(true, "B0001", out tcResult);
        }

        [Fact]
        public void SubBranchFamilyLoginListsTheUsersBranchesAndItsFilterCloses()
        {
            Velmera.ldclasslibrary loVelmera = FamilyLogin(out string lcResult);

            Assert.Equal("Success", lcResult);
            Assert.Equal((1, 1, 1), (loVelmera.gnSubho, loVelmera.gnFamilyfilter, loVelmera.gnIndividuallogin));
            Assert.Equal(new[] { "", "0001", "0002", "X0000" }, loVelmera.gaSubbranchcode.OrderBy(c => c, System.StringComparer.Ordinal));
            Assert.Equal(new[] { "", "0001", "0002", "X0000" }, loVelmera.gaSubbranchho.OrderBy(c => c, System.StringComparer.Ordinal));
            Assert.Equal(new[] { "0001", "X0000", "" }, loVelmera.gaSubbranchclient.Distinct());
            Assert.Equal(new[] { "", "0003", "0004", "X0000" }, loVelmera.gaRegionfilter.OrderBy(c => c, System.StringComparer.Ordinal));
            Assert.Equal(new[] { "", "0003", "0004", "X0000" }, loVelmera.gaZonalfilter.OrderBy(c => c, System.StringComparer.Ordinal));
            Assert.Equal(new[] { "X0000", "" }, loVelmera.gaSubbranchho.TakeLast(2));
        }

        [Fact]
        public void LoginOperatorFilterLimitsASubBranchLoginToItsBranchesAndFamilies()
        {
            Velmera.ldclasslibrary loVelmera = FamilyLogin(out string lcResult);
            Assert.Equal("Success", lcResult);

            string lcFilter = loVelmera.Loginoperatorfilter("branchmaster", "branchcode", 1, true);

            Assert.StartsWith(" AND ( UPPER(branchmaster.branchcode) = ", lcFilter);
            Assert.Contains(" OR UPPER(branchmaster.branchcode) = 'X0000' ) AND ( ", lcFilter);
            Assert.Contains("RELATION.RELFAMILYCODE = '0002'", lcFilter);
            Assert.EndsWith(" RELATION.RELFAMILYCODE = 'X0000' )", lcFilter);
            Assert.Equal(lcFilter.Count(c => c == '('), lcFilter.Count(c => c == ')'));

            loVelmera = Stand.Login(false, "", out lcResult);
            Assert.Equal("", loVelmera.Loginoperatorfilter("branchmaster", "branchcode", 1, true));
        }

        [Fact]
        public void CrossDealerLoginListsTheDealersBranches()
        {
            Stand.Run(Firm("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 1, 1, 0, 0, 0, 0, 0, 0, 0, 1)"));

            Velmera.ldclasslibrary loVelmera = Stand.Login(true, "B0001", out string lcResult);

            Assert.Equal("Success", lcResult);
            Assert.Equal(1, loVelmera.gnCrossdealerfilter);
            Assert.Equal(new[] { "0001", "X0000", "" }, loVelmera.gaSubbranchho);
            Assert.Equal(new[] { "0001", "X0000", "" }, loVelmera.gaSubbranchclient);
        }

        [Fact]
        public void LoginRefusals()
        {
            Stand.Run(Firm("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)"));

            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult, "wrong");
            Assert.Equal(("Fail", "036: Invalid username/password"), (lcResult, loVelmera.gcErrormessage));

            loVelmera = Stand.Login(true, " ", out lcResult);
            Assert.Equal(("Fail", "BranchId cannot be null while login"), (lcResult, loVelmera.gcErrormessage));
        }
    }
}
