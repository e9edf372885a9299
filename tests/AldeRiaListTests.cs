using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // AldeRia lists: agents, beneficiary holding, bill summary, branch security, branch master, client bank details (issue 13)
    public class AldeRiaListTests
    {
        private static readonly AldeRia.ldclasslibrary moAldeRia = new AldeRia.ldclasslibrary();

        [Fact]
        public void AgentListsAndTheNextAgentNumber()
        {
            Stand.Run("INSERT INTO ldf.agents (cminsagent, cagentnum, cagentname, cctype, cupdatedate) VALUES " +
                "('007', '007', 'RAO', 'A', '2026-12-01'), ('012', '012', 'IYER', 'A', '2026-12-01'), ('009', '009', 'DAS', 'B', '2026-12-01')");
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);
            Assert.Equal("Success", lcResult);

            foreach (int lnAngle in new[] { 1, 3, 4, 5, 6, 7, 8, 11, 12, 13 })
            {
                DataTable loAgents = moAldeRia.getcompanylisttable(lnAngle, 0, "", "", " where cctype = 'A'", " order by cskypeloginid", loVelmera);
                Assert.True(loAgents != null, lnAngle + ": " + loVelmera.gcErrormessage);
                Assert.Equal(2, loAgents.Rows.Count);
            }
            Assert.Equal(2, moAldeRia.getcompanylisttable(10, 0, "", "", " where cctype = 'A'", "", loVelmera).Rows.Count);
            Assert.Equal("Total Api Records:2", loVelmera.gcErrormessage);

            DataTable loNext = moAldeRia.getcompanylisttable(97, 0, "", "", " and cctype = 'A'", " where res1.cctype = 'B'", loVelmera);
            Assert.True(loNext != null, loVelmera.gcErrormessage);
            Assert.Equal((13, 12, 9m, "DAS"), (System.Convert.ToInt32(loNext.Rows[0]["linenumber"]), System.Convert.ToInt32(loNext.Rows[0]["ilines"]), loNext.Rows[0]["cagentnum"], loNext.Rows[0]["cagentname"]));
            foreach (int lnAngle in new[] { 98, 99 })
            {
                DataTable loLines = moAldeRia.getcompanylisttable(lnAngle, 0, "", "", " where res1.cctype = 'A'", "", loVelmera);
                Assert.True(loLines != null, lnAngle + ": " + loVelmera.gcErrormessage);
                Assert.Equal(new[] { 13, 13 }, loLines.AsEnumerable().Select(r => System.Convert.ToInt32(r["linenumber"])));
            }

            Assert.Null(moAldeRia.getcompanylisttable(14, 0, "", "", "", "", loVelmera));
            Assert.Contains("Alderia Method Name:getcompanylisttable  Line Number", loVelmera.gcErrormessage);

            loVelmera.gcConn.Close();
            Assert.Null(moAldeRia.getcompanylisttable(1, 0, "", "", "", "", loVelmera));
            Assert.Equal("Connection is lost", loVelmera.gcErrormessage);
        }

        // the firm, its branches and one user of branch 0001 (fd_users' row: subho, crossdealer)
        private static string[] Firm(string tcFirm, int tnSubho, int tnCrossdealer, params string[] taRows)
        {
            return new[]
            {
                "INSERT INTO ccsd_ssm.ld_firm VALUES ('" + tcFirm + "', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')",
                "INSERT INTO ccsd_ssm.sy_branch VALUES ('" + tcFirm + "', '0001', 1, 'NORTH', 'DELHI'), ('" + tcFirm + "', '0002', 1, 'NORTH', 'DELHI')",
                "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1), ('0002', 'ldbo', 1, 1), ('0001', 'ldbo', 1, 0)",
                "INSERT INTO ccsd_ssm.fd_users VALUES ('" + tcFirm + "', 'ldbo', '0001', 'OL3', " + tnSubho + ", 1, 0, 0, 0, 0, 0, 0, 0, " + tnCrossdealer + ")"
            }.Concat(taRows).ToArray();
        }

        [Fact]
        public void BeneficiaryHoldingOfADateForHeadOfficeAndASubBroker()
        {
            string[] laRows =
            {
                "INSERT INTO h_benif_bank_det VALUES ('LDF', 'C1', 'C1', '111', 'SB', 1, 500, '2026-12-10', 'A', 'NSE', '0001'), " +
                "('LDF', 'C1', 'C1', '111', 'SB', 1, 200, '2026-12-10', NULL, 'NSE', '0001'), ('LDF', 'C2', 'C2', '222', 'CA', 2, 300, '2026-12-10', 'A', 'BSE', '0009'), " +
                "('LDF', 'C2', 'C2', '222', 'CA', 2, 900, '2026-12-09', 'A', 'BSE', '0002')",
                "INSERT INTO h_bankmaster VALUES (1, 'HDFC', 'HDFC BANK', 'HDFC0000001', '110240001', '0002'), (2, 'SBI', 'STATE BANK', 'SBIN0000001', '110002001', '0001')",
                "INSERT INTO h_benifbankmaster VALUES (1, 'Y', 'S1')",
                "INSERT INTO cbllist VALUES ('LDF', 'C1', '0001', 'SB1', 'DELHI', '9800000001', 'c1@x.in', 'AAAPA1111A', 'U1', 'IN300', 'A', 'Y'), " +
                "('LDF', 'C2', '0002', 'SB2', 'PUNE', '9800000002', 'c2@x.in', 'AAAPB2222B', 'U2', '1201', NULL, 'N')",
                "INSERT INTO beniftrsummary VALUES ('C1', '2026-12-09', 'NEFT')",
                "INSERT INTO h_bendpdet VALUES ('C1', 'T1', 'IN300', 'CL1', NULL, NULL, NULL)",
                "INSERT INTO h_dpm_details VALUES ('IN300', NULL, 'NSDL'), (NULL, '1201', 'CDSL')",
                "INSERT INTO h_linkmaster VALUES ('LDF', 'C1', 'RAO'), ('LDF', 'C2', 'IYER')"
            };
            System.DateTime ldDate = new System.DateTime(2026, 12, 10), ldMarket = new System.DateTime(2026, 12, 9);
            DataTable Holding(string tcBranchid, int tnEntireexchange, int tnSubho, int tnCrossdealer, out Velmera.ldclasslibrary toVelmera)
            {
                Stand.Run(Firm(Stand.Firm, tnSubho, tnCrossdealer, laRows));
                toVelmera = Stand.Login(tcBranchid != "", tcBranchid, out string lcResult);
                Assert.True("Success" == lcResult, toVelmera.gcErrormessage);
                return moAldeRia.beneficiaryholding(0, 8, "", "", ldDate, "", "", "", tnEntireexchange, "'NSE'", "", 0, "", ldMarket, ldDate, toVelmera, 0);
            }

            DataTable loHolding = Holding("", 1, 0, 0, out Velmera.ldclasslibrary loVelmera);
            Assert.True(loHolding != null, loVelmera.gcErrormessage);
            Assert.Equal("Successfully Completed..2", loVelmera.gcErrormessage);
            DataRow loRow = loHolding.Rows[0];
            Assert.Equal(("C1", "RAO", "HDFC", "IN300", "NSDL", "T1", "NEFT", "Y", 2L, 700m), (loRow["party_code"], loRow["client"], loRow["bankcode"], loRow["dpid"], loRow["dptype"], loRow["nsdltdid"], loRow["payment_type"], loRow["bankdef_ind"], System.Convert.ToInt64(loRow["slipcount"]), loRow["sliptotal"]));
            Assert.Equal(("C2", "CDSL", System.DBNull.Value), (loHolding.Rows[1]["party_code"], loHolding.Rows[1]["dptype"], loHolding.Rows[1]["payment_type"]));

            Assert.Equal(new object[] { "C1" }, Holding("", 0, 0, 0, out loVelmera).AsEnumerable().Select(r => r["party_code"]));

            // under a culture whose month names differ the dates still reach the database as Oracle reads them
            System.Globalization.CultureInfo loCulture = System.Globalization.CultureInfo.CurrentCulture;
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            loHolding = Holding("", 1, 0, 0, out loVelmera);
            System.Globalization.CultureInfo.CurrentCulture = loCulture;
            Assert.True(loHolding != null, loVelmera.gcErrormessage);
            Assert.Equal(2, loHolding.Rows.Count);
            foreach (int lnCrossdealer in new[] { 0, 1 })
            {
                loHolding = Holding("U0001", 1, 1, lnCrossdealer, out loVelmera);
                Assert.True(loHolding != null && loVelmera.gnCrossdealerfilter == lnCrossdealer, loVelmera.gcErrormessage);
                Assert.Equal(new object[] { "C1" }, loHolding.AsEnumerable().Select(r => r["party_code"]));
            }

            Assert.Null(Holding("U0002", 1, 0, 0, out loVelmera));
            Assert.Equal("No Records Found .(25672)", loVelmera.gcErrormessage);

            // the same session logged in again through CCMInitconnection (which sets no data adapter in place of the one that call
            // dropped), its connection closed, is turned away
            Assert.Equal("00:", loVelmera.CCMInitconnection(Stand.Source, Stand.User, Stand.Password, Stand.Firm, "2026-2027", "", "", 1, ldDate, "", false, "", 0));
            loVelmera.gcConn.Close();
            Assert.Null(moAldeRia.beneficiaryholding(0, 8, "", "", ldDate, "", "", "", 1, "'NSE'", "", 0, "", ldMarket, ldDate, loVelmera, 0));
            Assert.Equal("Database Connection Not Found..(25080)", loVelmera.gcErrormessage);
        }

        [Fact]
        public void BillSummaryOfANumericFirmWithItsFilters()
        {
            string[] laRows = Firm("101", 1, 0, "INSERT INTO bills_ VALUES (101, 'C1', 'R1', 'NSE', '0001', '0001', '01', '5', 'T'), (101, 'C2', 'R2', 'NSE', '0009', '0009', '01', '7', 'T'), " +
                "(101, 'C3', 'R3', 'BSE', '0001', '0001', '02', '12', 'T'), (101, 'C4', 'R4', 'NSE', '0001', '0001', '01', '6', 'F')");
            object[] Bills(string tcBranchid, int tnAngle, int tnEntire, int tnStart, int tnEnd)
            {
                Stand.Run(laRows);
                Velmera.ldclasslibrary loVelmera = Stand.Login(tcBranchid != "", tcBranchid, out string lcResult, null, "101");
                Assert.Equal("Success", lcResult);
                DataTable loBills = moAldeRia.getBillsummaryInformation(tnEntire, "NSE", tnEntire, "01", tnStart, tnEnd, tnAngle, 0, "", "", "", loVelmera, new System.DateTime(2026, 12, 1), new System.DateTime(2026, 12, 31));
                Assert.True(loBills != null, loVelmera.gcErrormessage);
                Assert.Equal("Records found in main- " + loBills.Rows.Count, loVelmera.gcErrormessage);
                Assert.All(loBills.AsEnumerable(), r => Assert.Equal(101, System.Convert.ToInt32(r["nnumberoffirms"])));
                return loBills.AsEnumerable().Select(r => r["reference"]).OrderBy(r => r).ToArray();
            }

            foreach (int lnAngle in new[] { 4, 12 })
            {
                Assert.Equal(new object[] { "R1", "R2", "R3" }, Bills("", lnAngle, 1, 0, 0));
                Assert.Equal(new object[] { "R1", "R2" }, Bills("", lnAngle, 0, 5, 7));
                Assert.Equal(new object[] { "R2" }, Bills("", lnAngle, 0, 7, 7));
                Assert.Equal(new object[] { "R1", "R3" }, Bills("S0001", lnAngle, 1, 0, 0));
            }

            Stand.Run(laRows);
            Velmera.ldclasslibrary loClosed = Stand.Login(false, "", out _, null, "101");
            loClosed.gcConn.Close();
            Assert.Null(moAldeRia.getBillsummaryInformation(1, "", 1, "", 0, 0, 4, 0, "", "", "", loClosed, System.DateTime.Today, System.DateTime.Today));
            Assert.Equal("Database connection is not open.", loClosed.gcErrormessage);
        }

        [Fact]
        public void BranchSecurityOfTheAskedFirmOnly()
        {
            Stand.Run("INSERT INTO udtb_firm (firmnumber, firmname, city) VALUES ('LDF', 'LD FINANCE', 'DELHI'), ('OTH', 'OTHER', 'PUNE')",
                "INSERT INTO udtb_clientsecurity (firmnumber, userid, udn1, udcfield1, flag01) VALUES ('LDF', 'ldbo', 1, 'A', 'Y'), ('OTH', 'ldbo', 2, 'B', 'N'), ('LDF', 'other', 3, 'C', 'N')");
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);
            Assert.Equal("Success", lcResult);

            DataTable loSecurity = moAldeRia.Branchsecurity("LDF", "ldbo", loVelmera);

            Assert.True(loSecurity != null, loVelmera.gcErrormessage);
            Assert.Equal(("Data Found: 1", "TbOtherCrmContactNameandEmails"), (loVelmera.gcErrormessage, loSecurity.TableName));
            Assert.Equal(("LD FINANCE", "DELHI", 1m, "A", "Y"), (loSecurity.Rows[0]["firmname"], loSecurity.Rows[0]["city"], loSecurity.Rows[0]["udn1"], loSecurity.Rows[0]["udcfield1"], loSecurity.Rows[0]["flag01"]));

            loVelmera = Stand.Login(false, "", out _);
            loVelmera.gcConn.Close();
            Assert.Null(moAldeRia.Branchsecurity("LDF", "ldbo", loVelmera));
            Assert.Equal("DB Connection is not Open", loVelmera.gcErrormessage);
        }

        [Fact]
        public void BranchMasterOfTheFirmForHeadOfficeAndABranchLogin()
        {
            string[] laRows = Firm(Stand.Firm, 1, 0, "INSERT INTO firmmaster VALUES ('LDF', 'LDFOLDER'), ('OTH', 'OTHFOLDER')",
                "INSERT INTO branchmaster (firmnumber, branchcode, branchdesc, addr1, city) VALUES ('LDF', '0001', 'DELHI', 'CP ', 'DELHI'), " +
                "('LDF', '0002', 'MUMBAI', 'FORT', 'MUMBAI'), ('LDF', '0009', 'CHENNAI', 'MOUNT RD', 'CHENNAI'), ('OTH', '0003', 'AGRA', 'MALL', 'AGRA')");
            DataTable Branches(string tcBranchid, int tnAngle)
            {
                Stand.Run(laRows);
                Velmera.ldclasslibrary loVelmera = Stand.Login(tcBranchid != "", tcBranchid, out string lcResult);
                Assert.Equal("Success", lcResult);
                DataTable loBranches = moAldeRia.getBranchmaster(tnAngle, 0, "", "", "", "", loVelmera);
                Assert.True(loBranches != null, loVelmera.gcErrormessage);
                Assert.Equal("Rows Affected " + loBranches.Rows.Count, loVelmera.gcErrormessage);
                return loBranches;
            }
            string[] Descs(DataTable toBranches) => toBranches.AsEnumerable().Select(r => r["branchdesc"].ToString()).ToArray();

            Assert.Equal(new[] { "CHENNAI", "DELHI", "MUMBAI" }, Descs(Branches("", 3)));
            Assert.Equal(new[] { "DELHI", "MUMBAI" }, Descs(Branches("B0001", 3)));
            foreach (int lnAngle in new[] { 1, 8 })
            {
                Assert.Equal(new[] { " ", "CHENNAI", "DELHI", "MUMBAI" }, Descs(Branches("", lnAngle)));
                Assert.Equal(new[] { " ", "DELHI", "MUMBAI" }, Descs(Branches("B0001", lnAngle)));
            }
            Assert.Equal("x", Branches("", 8).Rows[0]["a"]);
            DataTable loFolder = Branches("B0001", 2);
            Assert.Equal(new[] { "LDFOLDER|CP|DELHI", "LDFOLDER|FORT|MUMBAI" }, loFolder.AsEnumerable().Select(r => r["foldername"] + "|" + r["addr1"] + "|" + r["branchdesc"]));

            Stand.Run(laRows);
            Velmera.ldclasslibrary loClosed = Stand.Login(false, "", out _);
            loClosed.gcConn.Close();
            Assert.Null(moAldeRia.getBranchmaster(3, 0, "", "", "", "", loClosed));
            Assert.Equal("DB Connection should be in open state", loClosed.gcErrormessage);
        }

        [Fact]
        public void ClientBankDetailsForHeadOfficeAndASubBranch()
        {
            string[] laRows = { "INSERT INTO tblulkeler VALUES ('TR', 'TURKIYE'), ('DE', 'ALMANYA')",
                "INSERT INTO cari (firma_no, subho, cari_sira_no, cari_cins, cari_kod, cari_ack, cari_ulke_kod, cari_banka_hesap_no1, cari_banka_iban1) VALUES " +
                "('LDF', '0001', 1, 'M', 100, 'ACME', 'TR', 12345, 'TR01'), ('LDF', '0002', 2, 'M', 101, 'BETA', 'DE', NULL, NULL), ('LDF', '0009', 3, 'M', 102, 'GAMA', NULL, NULL, NULL), " +
                "('LDF', '0001', 4, 'S', 103, 'SUPP', 'TR', 1, 'TR02'), ('OTH', '0001', 5, 'M', 104, 'OTHER', 'TR', 1, 'TR03')" };
            DataTable Details(string tcBranchid, int tnCrossdealer, string tcMainstring, out Velmera.ldclasslibrary toVelmera)
            {
                Stand.Run(Firm(Stand.Firm, 1, tnCrossdealer, laRows));
                toVelmera = Stand.Login(tcBranchid != "", tcBranchid, out string lcResult);
                Assert.Equal("Success", lcResult);
                return moAldeRia.getClientbankdetails(1, 0, "", tcMainstring, "", toVelmera);
            }

            DataTable loDetails = Details("", 0, " and a.cari_cins = 'M'", out Velmera.ldclasslibrary loVelmera);
            Assert.True(loDetails != null, loVelmera.gcErrormessage);
            Assert.Equal("Row Count : 3", loVelmera.gcErrormessage);
            Assert.Equal(new[] { "M100|TURKIYE|12345|TR01", "M101|ALMANYA|0|", "M102||0|" },
                loDetails.AsEnumerable().Select(r => r["hesap_kodu"] + "|" + r["ulke_adi"] + "|" + r["bankavarsayilan_hesapnumarasi1"] + "|" + r["bankavarsayilan_ibanno1"]));
            // a cross-dealer login's second list holds its dealers' branch (0001)
            foreach (int lnCrossdealer in new[] { 0, 1 })
            {
                loDetails = Details("S0001", lnCrossdealer, " and a.cari_cins = 'M'", out loVelmera);
                Assert.True(loDetails != null && loVelmera.gnCrossdealerfilter == lnCrossdealer, loVelmera.gcErrormessage);
                Assert.Equal(new object[] { "M100", "M101" }.Take(2 - lnCrossdealer), loDetails.AsEnumerable().Select(r => r["hesap_kodu"]));
            }

            Assert.Null(Details("", 0, "", out loVelmera));
            Assert.Equal("Ana Cari Bilgileri Getirilemedi. (getClientbankdetails)!", loVelmera.gcErrormessage);
        }
    }
}
