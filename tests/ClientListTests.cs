using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // AldeRia getClientlisttable: its statements are texts of the string pool
    public class ClientListTests
    {
        private static readonly int[] maAngles =
        {
            0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33,
            34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 64, 65, 66, 67,
            68, 69, 70, 71, 72, 73, 74, 75, 76, 77, 78, 79, 80, 81, 82, 83, 84, 85, 86, 87, 88, 89, 90, 99, 101, 103, 106, 117, 123,
            300, 500, 501
        };

        // firm LDF: clients C1-C3 in branches 0001-0003 (C0 in case 0's place); sub-branches 0001 (sub-HO) and 0002 set up for ldbo,
        // who may see both in ldusersecurity
        private static readonly string[] maFirm =
        {
            "INSERT INTO ccsd_ssm.ld_firm VALUES ('LDF', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')",
            "INSERT INTO ccsd_ssm.sy_branch VALUES ('LDF', '0001', 1, 'NORTH', 'DELHI'), ('LDF', '0002', 0, 'NORTH', 'DELHI'), ('LDF', '0003', 0, 'SOUTH', 'CHENNAI')",
            "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1), ('0002', 'ldbo', 1, 1)",
            "INSERT INTO ldclients VALUES ('LDF', 'C1', 'Client One', '0001', 'North', 'F1', 'I1', 'I1', 'Active', 'c1@ld.in', '91', 'PAN1', 'Pune', 2020), " +
            "('LDF', 'C2', 'Client Two', '0002', 'South', 'F1', 'I2', 'I2', 'Active', 'c2@ld.in', '92', 'PAN2', 'Pune', 2021), " +
            "('LDF', 'C3', 'Client Three', '0003', 'East', 'F2', 'I3', 'I3', 'Active', 'c3@ld.in', '93', 'PAN3', 'Pune', 2021), " +
            "('0000000000', 'C0', 'Client Zero', '0001', 'North', 'F1', 'I1', 'I1', 'Active', 'c0@ld.in', '90', 'PAN0', 'Pune', 2020)",
            "INSERT INTO branchdetails VALUES ('0001', 'North', 'F1', 'I1', 'I1', 'T1', 'R1'), ('0002', 'South', 'F1', 'I2', 'I2', 'T1', 'R1'), " +
            "('0003', 'East', 'F2', 'I3', 'I3', 'T2', 'R2')",
            "INSERT INTO ldusersecurity VALUES ('LDF', 'ldbo', '0001'), ('LDF', 'ldbo', '0002')"
        };

        // user ldbo of branch tcBranch: sub-HO tnSubho, flags family1 and subleader1 as tcFlags
        private static string User(string tcBranch, int tnSubho, string tcFlags = "0, 0")
        {
            return "INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '" + tcBranch + "', 'OL3', " + tnSubho + ", 1, " + tcFlags + ", 0, 0, 0, 0, 0, 0)";
        }

        // logs in through Initconnection (head office when tcBranchid is blank) over the firm's rows and the test's own
        private static Velmera.ldclasslibrary Login(string tcBranchid, params string[] taRows)
        {
            Stand.Run(maFirm.Concat(taRows).ToArray());
            Velmera.ldclasslibrary loVelmera = Stand.Login(tcBranchid != "", tcBranchid, out string lcResult);
            Assert.Equal("Success", lcResult);
            return loVelmera;
        }

        private static Velmera.ldclasslibrary Login()
        {
            return Login("", User("0001", 0));
        }

        private static string Clients(int tnAngle, Velmera.ldclasslibrary toVelmera)
        {
            DataTable ldtList = new AldeRia.ldclasslibrary().getClientlisttable(tnAngle, 0, "", "", "", "", "", toVelmera);
            Assert.True(ldtList != null, tnAngle + ": " + toVelmera.gcErrormessage);
            return string.Join(",", ldtList.Rows.Cast<DataRow>().Select(r => r["clientcode"]).Distinct().OrderBy(c => c));
        }

        [Fact]
        public void EveryAngleListsTheFirmsClientsForTheHeadOffice()
        {
            Velmera.ldclasslibrary loVelmera = Login();

            foreach (int lnAngle in maAngles)
            {
                DataTable ldtList = new AldeRia.ldclasslibrary().getClientlisttable(lnAngle, 0, "", "", "", "", "", loVelmera);

                Assert.True(ldtList != null, lnAngle + ": " + loVelmera.gcErrormessage);
                int lnRows = lnAngle switch { 0 => 1, 12 or 13 or 66 => 6, 69 or 75 => 4, 99 => 21, _ => 3 };
                Assert.Equal((lnAngle, "No. of records Fetched : " + lnRows), (lnAngle, loVelmera.gcErrormessage));
            }

            // a negative angle keeps its own case's filters; case 90 takes a missing order criteria as the other cases do
            DataTable ldtNegative = new AldeRia.ldclasslibrary().getClientlisttable(-3, 0, "", "", "", " AND A.BRANCHCODE = '0001'", "", loVelmera);
            Assert.Equal(new object[] { "C1" }, ldtNegative.Rows.Cast<DataRow>().Select(r => r["clientcode"]));
            Assert.Equal(3, new AldeRia.ldclasslibrary().getClientlisttable(90, 0, "", null, "", "", "", loVelmera).Rows.Count);
        }

        [Fact]
        public void SubBranchLoginListsOnlyItsBranches()
        {
            Velmera.ldclasslibrary loVelmera = Login("B0001", User("0001", 1));

            Assert.Equal(1, loVelmera.gnSubho);
            foreach (int lnAngle in new[] { 1, 8, 26 })
            {
                Assert.Equal("C1,C2", Clients(lnAngle, loVelmera));
            }

            // angle 17 keeps to the branches that ldusersecurity grants the user, asked as -17 too
            Stand.Scalar("DELETE FROM ldusersecurity WHERE branchcode = '0002'");
            Assert.Equal(("C1", "C1"), (Clients(17, loVelmera), Clients(-17, loVelmera)));

            // more than 75 branches: the user's own branches of ldusersecurity
            loVelmera = Login("B0001", User("0001", 1), "DELETE FROM ldusersecurity WHERE branchcode = '0002'",
                "INSERT INTO ccsd_ssm.sy_branch SELECT 'LDF', lpad(n::text, 4, '0'), 0, 'NORTH', 'DELHI' FROM generate_series(4, 80) n",
                "INSERT INTO ccsd_ssm.ld_branchsetup SELECT lpad(n::text, 4, '0'), 'ldbo', 1, 0 FROM generate_series(4, 80) n");
            Assert.True(loVelmera.gaSubbranchho.Length > 75);
            Assert.Equal("C1", Clients(1, loVelmera));
            Assert.Equal("C1", Clients(21, loVelmera));
        }

        // family (family1) and sub-family (subleader1) logins: their reviewers' codes C1 and C2 filter the clients (C4 drops),
        // and cases 18 and 23 keep the family's branches: 0001 itself, or those of family code 0001
        [Fact]
        public void FamilyLoginsFilterTheirClientsAndFamilies()
        {
            foreach ((string lcFlags, string lcFamily) in new[] { ("1, 0", "C1"), ("0, 1", "C2") })
            {
                Velmera.ldclasslibrary loVelmera = Login("B0001", User("0001", 1, lcFlags),
                    "INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'rv1', 'C1', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0), ('LDF', 'rv2', 'C2', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)",
                    "INSERT INTO ccsd_ssm.ld_firmreview VALUES ('LDF', 'ldbo', 1, 1, 0, 0, 0), ('LDF', 'rv1', 1, 1, 0, 0, 0), ('LDF', 'rv2', 1, 1, 0, 0, 0)",
                    "INSERT INTO ldclients VALUES ('LDF', 'C4', 'Client Four', '0002', 'South', 'F1', 'I2', 'I2', 'Active', 'c4@ld.in', '94', 'PAN4', 'Pune', 2021)",
                    "UPDATE branchdetails SET familycode = '0001' WHERE branchcode = '0002'");

                Assert.Equal(1, loVelmera.gnClientfilter);
                Assert.Equal("C1,C2", Clients(1, loVelmera));
                Assert.Equal("C1,C2", Clients(27, loVelmera));
                Assert.Equal(lcFamily, Clients(18, loVelmera));
                Assert.Equal(lcFamily, Clients(23, loVelmera));
            }
        }

        [Fact]
        public void BranchLoginListsItsOwnBranch()
        {
            Velmera.ldclasslibrary loVelmera = Login("B0002", User("0002", 0));

            Assert.Equal((0, "0002"), (loVelmera.gnSubho, loVelmera.gcBranchcode));
            foreach (int lnAngle in new[] { 1, 8, 26, 27 })
            {
                Assert.Equal("C2", Clients(lnAngle, loVelmera));
            }
        }

        [Fact]
        public void UnlistedAngleGivesNullWithItsMessage()
        {
            Velmera.ldclasslibrary loVelmera = Login();

            Assert.Null(new AldeRia.ldclasslibrary().getClientlisttable(48, 0, "", "", "", "", "", loVelmera));
            Assert.StartsWith("Error Stack: ", loVelmera.gcErrormessage);
            Assert.Contains("ORA-00900", loVelmera.gcErrormessage);
            Assert.Contains("Method Name: getClientlisttable" + System.Environment.NewLine + "Line Number: ", loVelmera.gcErrormessage);
        }
    }
}
