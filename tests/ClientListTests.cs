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

        // a head-office login of firm LDF; its clients C1-C3 in branches 0001-0003, one client of the firm in case 0's place
        private static Velmera.ldclasslibrary Login()
        {
            Stand.Run("INSERT INTO ccsd_ssm.ld_firm VALUES ('LDF', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')",
                "INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)",
                "INSERT INTO ldclients VALUES ('LDF', 'C1', 'Client One', '0001', 'North', 'F1', 'I1', 'I1', 'Active', 'c1@ld.in', '91', 'PAN1', 'Pune', 2020), " +
                "('LDF', 'C2', 'Client Two', '0002', 'South', 'F1', 'I2', 'I2', 'Active', 'c2@ld.in', '92', 'PAN2', 'Pune', 2021), " +
                "('LDF', 'C3', 'Client Three', '0003', 'East', 'F2', 'I3', 'I3', 'Active', 'c3@ld.in', '93', 'PAN3', 'Pune', 2021), " +
                "('0000000000', 'C0', 'Client Zero', '0001', 'North', 'F1', 'I1', 'I1', 'Active', 'c0@ld.in', '90', 'PAN0', 'Pune', 2020)",
                "INSERT INTO branchdetails VALUES ('0001', 'North', 'F1', 'I1', 'I1', 'T1', 'R1'), ('0002', 'South', 'F1', 'I2', 'I2', 'T1', 'R1'), " +
                "('0003', 'East', 'F2', 'I3', 'I3', 'T2', 'R2')",
                "INSERT INTO ldusersecurity VALUES ('LDF', 'ldbo', '0001'), ('LDF', 'ldbo', '0002')");
            return Stand.Login(false, "", out _);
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
            Assert.Equal(97, maAngles.Length);
        }

        [Fact]
        public void SubBranchLoginListsOnlyItsBranches()
        {
            Velmera.ldclasslibrary loVelmera = Login();
            loVelmera.gcBranchid = "B0001";
            loVelmera.gnSubho = 1;
            loVelmera.gaSubbranchho = new[] { "0001", "0002", "" };

            Assert.Equal("C1,C2", Clients(1, loVelmera));
            Assert.Equal("C1,C2", Clients(26, loVelmera));
            Assert.Equal("C1,C2", Clients(8, loVelmera));
        }

        [Fact]
        public void SubBranchLoginWithClientsListsOnlyThoseClients()
        {
            Velmera.ldclasslibrary loVelmera = Login();
            loVelmera.gcBranchid = "B0001";
            loVelmera.gnSubho = 1;
            loVelmera.gaSubbranchho = new[] { "0001", "0002", "" };
            loVelmera.gnClientfilter = 1;
            loVelmera.gaSubbranchclient = new[] { "C2", "C3", "" };

            Assert.Equal("C2", Clients(1, loVelmera));
            Assert.Equal("C2", Clients(27, loVelmera));
        }

        [Fact]
        public void FamilyLoginListsItsFamilysBranchesInAngles18And23()
        {
            Velmera.ldclasslibrary loVelmera = Login();
            loVelmera.gcBranchid = "B0001";
            loVelmera.gnSubho = 1;
            loVelmera.gaSubbranchho = new[] { "0001", "0002", "" };
            loVelmera.gnFamilyfilter = 1;
            loVelmera.gaSubbranchcode = new[] { "0001", "0003", "" };

            Assert.Equal("C1", Clients(18, loVelmera));
            Assert.Equal("C1", Clients(23, loVelmera));
            loVelmera.gnFamilyfilter = 0;
            loVelmera.gnSubFamilyfilter = 1;
            loVelmera.gaSubbranchcode = new[] { "F1", "" };
            Assert.Equal("C1,C2", Clients(18, loVelmera));
        }

        [Fact]
        public void SubBranchLoginWithManyBranchesListsTheUsersBranches()
        {
            Velmera.ldclasslibrary loVelmera = Login();
            loVelmera.gcBranchid = "B0001";
            loVelmera.gnSubho = 1;
            loVelmera.gaSubbranchho = Enumerable.Range(1, 80).Select(n => n.ToString("0000")).Append("").ToArray();

            Assert.Equal("C1,C2", Clients(1, loVelmera));
            Assert.Equal("C1,C2", Clients(21, loVelmera));
        }

        [Fact]
        public void BranchLoginListsItsOwnBranch()
        {
            Velmera.ldclasslibrary loVelmera = Login();
            loVelmera.gcBranchid = "B0002";
            loVelmera.gcBranchcode = "0002";
            loVelmera.gnSubho = 0;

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
