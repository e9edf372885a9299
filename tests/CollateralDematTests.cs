using System;
using System.Data;
using System.Globalization;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // AldeRia: getCollateraldetails and demattransaction (issue 11)
    public class CollateralDematTests
    {
        private static readonly string[] maLogin =
        {
            "INSERT INTO ccsd_ssm.ld_firm VALUES ('LDF', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A'), ('101', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')",
            "INSERT INTO ccsd_ssm.sy_branch VALUES ('LDF', '0001', 1, 'NORTH', 'DELHI'), ('LDF', '0002', 1, 'NORTH', 'DELHI'), ('101', '0001', 0, 'NORTH', 'DELHI')",
            "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1), ('0002', 'ldbo', 1, 1)",
            "INSERT INTO ccsd_ssm.ld_firmreview VALUES ('LDF', 'ldbo', 1, 0, 0, 0, 0)"
        };

        // A1 received and released in the range (its customer without a middle name), A2 received before it, A3 of another firm; C1 a plain collateral
        private static readonly string[] maCollaterals = maLogin.Concat(new[]
        {
            "INSERT INTO customersl (agreementno, nationality, customername) VALUES ('C1', 'SA', 'OLD ONE')",
            "INSERT INTO blkl110pf VALUES ('C1')",
            "INSERT INTO nationality VALUES ('Saudi', 'SA')",
            "INSERT INTO sales_ownership_view (agreementnumber, customercode, theqacod) VALUES ('A1', 'K1', '0001'), ('A2', 'K2', '0009'), ('A3', 'K3', '0001')",
            "INSERT INTO bl11lcpf VALUES ('A1', '0', '2026-04-10', '2026-06-10'), ('A2', '0', '2026-03-01', '2026-07-15'), ('A3', '0', '2026-04-10', '2026-06-10')",
            "INSERT INTO assetactiveview (agreementnumber, qbercd, platetype) VALUES ('A1', 'TOY', 'PRV'), ('A2', 'TOY', 'PRV'), ('A3', 'TOY', 'PRV')",
            "INSERT INTO customerview (customercode, agreementnumber, nationality, firmnumber, agreementstatus, relationshipcode, introducerbranch) VALUES " +
            "('K1', 'A1', 'SA', 'LDF', 'ACTIVE', '0001', '0002'), ('K2', 'A2', 'SA', 'LDF', 'ACTIVE', '0009', '0009'), ('K3', 'A3', 'SA', 'OTH', 'ACTIVE', '0001', '0001')",
            "UPDATE customerview SET customerfirstname = 'Sita', customerlastname = 'Pawar' WHERE customercode = 'K1'",
            "INSERT INTO make VALUES ('TOY', 'CAR')",
            "INSERT INTO vehcategory VALUES ('CAR')"
        }).ToArray();

        private static string[] Agreements(DataTable toTable)
        {
            return toTable.Rows.Cast<DataRow>().Select(r => r["AGREEMENTNO"].ToString()).OrderBy(c => c).ToArray();
        }

        [Fact]
        public void CollateralDetailsForEachStatusAndAngle()
        {
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            DateTime ldStart = new DateTime(2026, 4, 1), ldEnd = new DateTime(2026, 7, 31);
            foreach (int lnAngle in new[] { 1, 2 })
            {
                foreach ((string lcStatus, int lnEntire, string[] laExpected) in new[] { ("Received", 0, new[] { "A1", "C1" }), ("Released", 0, new[] { "A1", "A2", "C1" }), ("Open", 0, new[] { "A1", "C1" }), ("Open", 1, new[] { "A1", "A2", "C1" }) })
                {
                    Stand.Run(maCollaterals.Append("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)").ToArray());
                    Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out _);
                    DataTable loTable = new AldeRia.ldclasslibrary().getCollateraldetails(lnAngle, "", "", lcStatus, lnEntire, ldStart, ldEnd, loVelmera);
                    Assert.True(loTable != null, loVelmera.gcErrormessage);
                    Assert.Equal(98, loTable.Columns.Count);
                    Assert.Equal(laExpected, Agreements(loTable));
                    Assert.Equal("Sita  Pawar", loTable.Rows.Cast<DataRow>().Single(r => r["AGREEMENTNO"].Equals("A1"))["CUSTOMERNAME"]);
                }
            }

            // under a culture whose month names differ the dates still reach the database as Oracle reads them
            Stand.Run(maCollaterals.Append("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)").ToArray());
            Velmera.ldclasslibrary loGerman = Stand.Login(false, "", out _);
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            DataTable loGermanTable = new AldeRia.ldclasslibrary().getCollateraldetails(2, "", "", "Received", 0, ldStart, ldEnd, loGerman);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Assert.True(loGermanTable != null, loGerman.gcErrormessage);
            Assert.Equal(new[] { "A1", "C1" }, Agreements(loGermanTable));

            // a sub-HO family login sees its branches' collaterals; a branch login its relationship's
            Stand.Run(maCollaterals.Append("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 1, 1, 1, 0, 0, 0, 0, 0, 0, 0)").ToArray());
            string lcResult;
            foreach (int lnAngle in new[] { 1, 2 })
            {
                Velmera.ldclasslibrary loSubho = Stand.Login(true, "H0001", out lcResult);
                Assert.Equal("Success", lcResult);
                Assert.Equal(new[] { "A1", "C1" }, Agreements(new AldeRia.ldclasslibrary().getCollateraldetails(lnAngle, "", "", "Open", 1, ldStart, ldEnd, loSubho)));
            }

            Stand.Run(maCollaterals.Append("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)").ToArray());
            Velmera.ldclasslibrary loBranch = Stand.Login(true, "H0009", out lcResult);
            Assert.Equal("Success", lcResult);
            Assert.Equal(new[] { "A2", "C1" }, Agreements(new AldeRia.ldclasslibrary().getCollateraldetails(2, "", "", "Open", 1, ldStart, ldEnd, loBranch)));
            foreach (int lnAngle in new[] { 1, 2 })
            {
                loBranch = Stand.Login(true, "H0009", out lcResult);
                DataTable loReceived = new AldeRia.ldclasslibrary().getCollateraldetails(lnAngle, "", "", "Received", 0, ldStart, ldEnd, loBranch);
                Assert.True(loReceived != null, loBranch.gcErrormessage);
                Assert.Equal(new[] { "C1" }, Agreements(loReceived));
            }

            // a session whose connection is closed is turned away
            loBranch = Stand.Login(true, "H0009", out lcResult);
            loBranch.gcConn.Close();
            Assert.Null(new AldeRia.ldclasslibrary().getCollateraldetails(2, "", "", "Open", 1, ldStart, ldEnd, loBranch));
            Assert.Equal("7.1_CON_NOT_OPE", loBranch.gcErrormessage);
        }

        // bills of firm 101: S1 with a PAN, S2 a proforma bill of an account of type 8, S3 with turnover tax; one of firm 102, one of another scrip
        private static readonly string[] maBills = maLogin.Concat(new[]
        {
            "INSERT INTO view_ftd_firm VALUES (101, '0000', 'SB1'), (102, 'D2', 'SB2')",
            "INSERT INTO view_ftd_bill (firm_number, branch_code, exchange_code, book_type_code, settlement_number, bill_date, transaction_date, scrip_code, actual_scrip_code, " +
            "bill_number, bill_edit_number, account_code, account_type_code, pan_number, sst_on_turnover, service_tax_advalorem_rate, year) VALUES " +
            "(101, 1, 'NSE', 'CM', 100, '2026-05-01', '2026-05-01', 'S1', 'S1', 10, 1, 'AC1', 1, 'PAN1', 0, 12, 2026), " +
            "(101, 2, 'NSE', 'CM', 101, '2026-05-02', '2026-05-02', 'S2', 'S2', 0, 1, 'AC2', 8, NULL, 5, 10, 2026), " +
            "(101, 1, 'BSE', 'CM', 100, '2026-05-03', '2026-05-03', 'S3', 'S3', 11, 1, 'AC3', 1, NULL, 3, 5, 2026), " +
            "(102, 1, 'NSE', 'CM', 100, '2026-05-01', '2026-05-01', 'S1', 'S1', 12, 1, 'AC1', 1, NULL, 3, 5, 2026), " +
            "(101, 1, 'NSE', 'CM', 100, '2026-05-01', '2026-05-01', 'S4', 'S5', 13, 1, 'AC1', 1, NULL, 3, 5, 2026)",
            "INSERT INTO ccsd_ssm.fd_users VALUES ('101', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)"
        }).ToArray();

        private static DataTable Demat(int tnAngle, int tnEntire, string tcCriteria, DateTime tdEnd, string tcBranchid, out Velmera.ldclasslibrary toVelmera)
        {
            toVelmera = Stand.Login(tcBranchid != "", tcBranchid, out string lcResult, null, "101");
            Assert.Equal("Success", lcResult);
            return new AldeRia.ldclasslibrary().demattransaction(tnEntire, "NSE", 0, "CM", 100, 101, 0, tnAngle, 1, "", "", "", "", new DateTime(2026, 5, 1), tdEnd, tcCriteria, 0, toVelmera);
        }

        [Fact]
        public void DematTransactionsWithTheirGroups()
        {
            Stand.Run(maBills);
            DateTime ldEnd = new DateTime(2026, 5, 31);
            foreach ((int lnAngle, string lcGroups) in new[] { (4, "3 6 1"), (5, "3 6 1"), (6, "2 2 2"), (7, "3 6 1"), (3, "2 2 2") })
            {
                DataTable loTable = Demat(lnAngle, 1, "NORMAL", ldEnd, "", out Velmera.ldclasslibrary loVelmera);
                Assert.True(loTable != null, loVelmera.gcErrormessage);
                Assert.Equal("Successfull refresh of a total of 3", loVelmera.gcErrormessage);
                Assert.Equal("S1 S2 S3", string.Join(" ", loTable.Rows.Cast<DataRow>().Select(r => r["SCRIP_CODE"])));
                Assert.Equal(lcGroups, string.Join(" ", loTable.Rows.Cast<DataRow>().Select(r => r["GROUPFIELD"])));
                Assert.All(loTable.Rows.Cast<DataRow>(), r => Assert.Equal("SB1", r["DEALER_CODE"]));
            }

            // the exchange, book type, settlement and date filters with the proforma bills; a branch login's own branch
            Assert.Equal("S2", Demat(7, 0, "PROFORMA", ldEnd, "", out _).Rows.Cast<DataRow>().Single()["SCRIP_CODE"]);
            Assert.Equal(new object[] { "S1", "S3" }, Demat(4, 1, "NORMAL", ldEnd, "90001", out _).Rows.Cast<DataRow>().Select(r => r["SCRIP_CODE"]));

            // a "9" sub-HO login sees the bills of its branches (0001, 0002 and its own 301), not those of branch 5
            Stand.Run(maBills.Select(c => c.Replace("'OL3', 0, 1", "'OL3', 1, 1")).Append("INSERT INTO view_ftd_bill (firm_number, branch_code, exchange_code, book_type_code, settlement_number, bill_date, scrip_code, actual_scrip_code, year) VALUES (101, 5, 'NSE', 'CM', 100, '2026-05-01', 'S6', 'S6', 2026)").ToArray());
            DataTable loSubho = Demat(4, 1, "NORMAL", ldEnd, "9301", out Velmera.ldclasslibrary loVelmeraSubho);
            Assert.True(loSubho != null, loVelmeraSubho.gcErrormessage);
            Assert.Equal(new object[] { "S1", "S2", "S3" }, loSubho.Rows.Cast<DataRow>().Select(r => r["SCRIP_CODE"]));

            Assert.Null(Demat(5, 1, "NORMAL", new DateTime(2026, 4, 1), "", out Velmera.ldclasslibrary loNone));
            Assert.Equal("No Data !", loNone.gcErrormessage);
        }
    }
}
