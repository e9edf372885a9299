using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // issue 19: financestmt's client sub information, statement file names and digital client statement list
    public class FinancestmtFileTests
    {
        // the firm's branches; a sub-HO user of 0001 with a family filter over 0001 and 0002 (tnSubho 1), else a user of branch 0009
        private static void Firm(int tnSubho, params string[] taRows)
        {
            Stand.Run(new[]
            {
                "INSERT INTO ccsd_ssm.ld_firm VALUES ('LDF', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')",
                "INSERT INTO ccsd_ssm.sy_branch VALUES ('LDF', '0001', 1, 'NORTH', 'DELHI'), ('LDF', '0002', 1, 'NORTH', 'DELHI'), ('LDF', '0009', 0, 'SOUTH', 'CHENNAI')",
                "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1), ('0002', 'ldbo', 1, 1), ('0009', 'ldbo', 1, 0)",
                "INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '" + (tnSubho == 1 ? "0001" : "0009") + "', 'OL3', " + tnSubho + ", 1, " + tnSubho + ", 0, 0, 0, 0, 0, 0, 0)",
                "INSERT INTO ccsd_ssm.ld_firmreview VALUES ('LDF', 'ldbo', 1, 0, 0, 0, 0)"
            }.Concat(taRows).ToArray());
        }

        private static Velmera.ldclasslibrary Login(string tcBranchid)
        {
            Velmera.ldclasslibrary loVelmera = Stand.Login(tcBranchid != "", tcBranchid, out string lcResult);
            Assert.Equal("Success", lcResult);
            return loVelmera;
        }

        [Fact]
        public void ClientSubInformationListsTheClientsWithAPanAndAnIsin()
        {
            string[] laRows =
            {
                "INSERT INTO standtbl (cltcode, banking, a_gank_nextangle, intrylname, subho, familycode, dealer, branch) VALUES " +
                "('K1', 'BANK1', 'A1', 'ISIN1', '0001', '0001', 'D1', '0001'), ('K2', 'BANK2', 'A2', 'ISIN1', '0002', '0002', 'D2', '0002'), " +
                "('K3', 'BANK3', 'A3', 'ISIN1', '0009', '0009', 'D9', '0009'), ('K4', 'BANK4', 'A4', 'ISIN1', '0001', '0001', 'D1', '0001'), ('K5', 'BANK5', 'A1', 'XXBAD', '0001', '0001', 'D1', '0001')",
                "INSERT INTO ldf_camsipmf VALUES ('A1', 'ABCDE1234F'), ('A2', 'PQRST1234Z'), ('A3', 'LMNOP1234Q'), ('A4', 'PAN AWAITED')",
                "INSERT INTO ldf_camscompanymaster VALUES ('ISIN1'), ('XXBAD')"
            };
            string[] Call(string tcBranchid, string tcMainstring = "")
            {
                Velmera.ldclasslibrary loVelmera = Login(tcBranchid);
                DataTable loTable = new financialstatement.financestmt().getClientsubInformation(6, 1, "", tcMainstring, "", loVelmera);
                Assert.True(loTable != null, loVelmera.gcErrormessage);
                Assert.Equal("getClientsubInformation   Count" + loTable.Rows.Count, loVelmera.gcErrormessage);
                return loTable.Rows.Cast<DataRow>().Select(r => r["cltcode"] + "/" + r["banking"]).OrderBy(c => c).ToArray();
            }

            Firm(1, laRows);
            Assert.Equal(new[] { "K1/BANK1", "K2/BANK2", "K3/BANK3" }, Call(""));
            Assert.Equal(new[] { "K1/BANK1", "K3/BANK3" }, Call("", " and a.banking <> 'BANK2'"));
            Assert.Equal(new[] { "K1/BANK1", "K2/BANK2" }, Call("20001"));
            Firm(0, laRows);
            Assert.Equal(new[] { "K3/BANK3" }, Call("20009"));

            Velmera.ldclasslibrary loLogin = Login("");
            Assert.Null(new financialstatement.financestmt().getClientsubInformation(5, 1, "", "", "", loLogin));
            Assert.StartsWith(" Error :", loLogin.gcErrormessage);
        }

        [Fact]
        public void StatementFileNamesAreWrittenToTheYearsHeader()
        {
            Firm(0, "INSERT INTO liveldf.lctemdata VALUES ('ENC1', 'C:\\DATA\\X1', 'D:\\OUT\\Y1', 'S1', 'OLD1', 'NEW1'), ('ENC2', 'C:\\DATA\\X2', 'D:\\OUT\\Y2', 'S2', NULL, NULL)",
                "INSERT INTO liveldf.glheader2026 (lcyearstatementdata, lcstmtid) VALUES ('ENC1', 'ST1'), ('ENC2', NULL), ('ENC3', 'ST3')");

            Velmera.ldclasslibrary loVelmera = Login("");
            Assert.True(new financialstatement.financestmt().Financialstatementnonencrypt(loVelmera, 1), loVelmera.gcErrormessage);

            Assert.Equal(@":\Ncfc\Yd|:\Wed\Kp|W|ST1", Stand.Scalar("SELECT lcslnooldfoldername || '|' || lceltfilename || '|' || lcslnonewfoldername || '|' || lcstmtid FROM liveldf.glheader2026 WHERE lcyearstatementdata = 'ENC1'"));
            Assert.Equal(@":\Ncfc\Ye", Stand.Scalar("SELECT lcslnooldfoldername FROM liveldf.glheader2026 WHERE lcyearstatementdata = 'ENC2'"));
            Assert.Equal(1L, Stand.Scalar("SELECT count(*) FROM liveldf.glheader2026 WHERE lcyearstatementdata = 'ENC3' AND lcslnooldfoldername IS NULL AND lcstmtid = 'ST3'"));

            Stand.Run("DELETE FROM liveldf.lctemdata");
            loVelmera = Login("");
            Assert.False(new financialstatement.financestmt().Financialstatementnonencrypt(loVelmera, 1));
            Assert.Equal("No data found", loVelmera.gcErrormessage);

            // a firm without the statement tables: false, with the line of the failure in the message
            Stand.Run("INSERT INTO ccsd_ssm.ld_firm VALUES ('LDG', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')", "INSERT INTO ccsd_ssm.fd_users VALUES ('LDG', 'ldbo', '0009', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)");
            loVelmera = Stand.Login(false, "", out _, tcFirm: "LDG");
            Assert.False(new financialstatement.financestmt().Financialstatementnonencrypt(loVelmera, 1));
            Assert.Matches(@"\nFinancialstatementnonencrypt[1-9]\d*$", loVelmera.gcErrormessage);
        }

        [Fact]
        public void DigitalClientListGivesEachAccountItsStatementFile()
        {
            string[] laRows =
            {
                "INSERT INTO sett.client VALUES ('LDF', 'A000000001', 'CL', 0), ('LDF', 'A000000002', 'CL', 0), ('LDF', 'A000000009', 'CL', 0)",
                "INSERT INTO gl.acct (firm_code, account_code, branch_code, branch_name, parent_code) VALUES ('LDF', 'A000000001', '0001', 'ONE', '0001'), ('LDF', 'A000000002', '0002', 'TWO', '0002'), ('LDF', 'A000000009', '0009', 'NINE', '0009')",
                "INSERT INTO gl.logdet VALUES ('A000000001', 'ZED', '2026-05-01'), ('A000000002', 'ALPHA', '2026-05-01'), ('A000000009', 'MID', '2026-05-01')",
                "INSERT INTO gl.acct_group VALUES ('A000000002', 'TWO', 50, 0)",
                "INSERT INTO sett.custom_code VALUES ('LDF', 'A000000002', 'A000000001'), ('LDF', 'A000000002', 'A000000003')",
                "INSERT INTO gl.day_book (firm_code, financial_yr, tran_date, account_code, carry_ac, dp_account, x_source, dr_amount, cr_amount, br_code, branchcode, branch_code, acct_name, exg_sys_code) VALUES " +
                "('LDF', '2026', '2026-05-01', 'A000000001', NULL, NULL, 'B', 100, 0, '0001', '0001', '0001', 'ONE', 'NSE'), ('LDF', '2026', '2026-05-02', 'A000000002', NULL, NULL, 'B', 0, 70, NULL, '0002', '0002', 'TWO', NULL), " +
                "('LDF', '2026', '2026-05-03', 'A000000009', NULL, 'A000000009', 'B', 20, 0, '0009', '0009', '0009', 'NINE', 'BSE'), ('LDF', '2026', '2026-03-01', 'X', 'A000000001', NULL, 'K', 30, 0, '0001', '0001', '0001', 'ONE', 'NSE'), " +
                "('LDF', '2026', '2026-05-04', 'A000000003', NULL, NULL, 'B', 40, 0, '0001', '0001', '0001', 'THREE', NULL)"
            };
            string lcPath = System.IO.Path.GetTempPath() + "ldi19" + System.Environment.ProcessId + "/";
            System.IO.Directory.CreateDirectory(lcPath);
            System.IO.File.WriteAllText(lcPath + "Digitalclient_A000000001_31032027_A000000001.pdf", "");
            DataTable Call(string tcBranchid, int tnAngle, string tcProvider, string tcClient = "", int tnMerge = 0, int tnWithouttran = 1, int tnExchange = 0)
            {
                Velmera.ldclasslibrary loVelmera = Login(tcBranchid);
                DataTable loTable = new financialstatement.financestmt().Financedigitalclifilter(loVelmera, tcClient, 0, new System.DateTime(2026, 4, 1), new System.DateTime(2027, 3, 31), 0, tnAngle, "", tcProvider, lcPath, null, tnExchange, "NSE", tnMerge, tnWithouttran, 1);
                Assert.True(loTable != null, loVelmera.gcErrormessage);
                return loTable;
            }
            string[] Files(DataTable toTable) => toTable.Rows.Cast<DataRow>().Select(r => r["filepath"].ToString().Replace(lcPath, "") + "|" + r["filestatus"]).ToArray();

            Firm(1, laRows);
            DataTable loTable = Call("", 1, "NSDL");
            Assert.Equal(new[] { "Digitalclient_A000000002_31032027_A000000002.pdf|File Not Found", "Digitalclient_A000000009_31032027_A000000009.pdf|File Not Found",
                "Digitalclient_A000000001_31032027_A000000001.pdf|File Exists" }, Files(loTable));
            Assert.Equal(("LDF", "2026-2027", "Digitalstatement", "ALPHA", "TWO", "000000002"), (loTable.Rows[0]["firmnumber"], loTable.Rows[0]["financialyr"], loTable.Rows[0]["billtype"], loTable.Rows[0]["clientname"], loTable.Rows[0]["branchname"], loTable.Rows[0]["filterclicode"]));
            Assert.Equal(new[] { "A000000002_Digitalclient_1_31032027.pdf|File Not Found" }, Files(Call("", 1, "CDSL", "A000000002")));
            Assert.Equal(new[] { "A000000002_Digitalclient_1_31032027.pdf|File Not Found", "A000000001_Digitalclient_2_31032027.pdf|File Not Found" }, Files(Call("00001", 1, "CDSL", tnWithouttran: 0)));
            Assert.Equal(new[] { "Digitalmarginstatement31032027A000000001.pdf|File Not Found", "Digitalmarginstatement31032027A000000002.pdf|File Not Found" }, Files(Call("", 2, "", tnWithouttran: 0, tnExchange: 1)));
            Assert.Equal(new[] { "Digitalmargin_A000000002_31032027.pdf|File Not Found", "Digitalmargin_A000000002_31032027.pdf|File Not Found" }, Files(Call("00001", 3, "NSDL", "A000000002", 1)));
            Assert.Equal("Digitalmargin", Call("", 2, "NSDL", "A000000002", 1).Rows[0]["billtype"]);
            // A000000003, merged into A000000002, has no client row of its own
            Assert.Equal(new[] { "A000000001", "A000000002", "A000000003", "A000000009" }, Call("", 3, "NSDL").Rows.Cast<DataRow>().Select(r => r["billnumber"].ToString()));

            Velmera.ldclasslibrary loLogin = Login("");
            Assert.Null(new financialstatement.financestmt().Financedigitalclifilter(loLogin, "Z", 0, new System.DateTime(2026, 4, 1), new System.DateTime(2027, 3, 31), 0, 1, "", "NSDL", lcPath, null, 0, "", 0, 1, 0));
            Assert.Equal("No Data Found", loLogin.gcErrormessage);
            // the same session logged in again, with a wrong password
            Assert.Equal("Fail", loLogin.Initconnection(Stand.Source, Stand.User, "wrong", Stand.Firm, "2026-2027", "", "", 1, new System.DateTime(2026, 12, 11), "", false, "", 0));
            Assert.Null(new financialstatement.financestmt().Financedigitalclifilter(loLogin, "", 0, new System.DateTime(2026, 4, 1), new System.DateTime(2027, 3, 31), 0, 1, "", "NSDL", lcPath, null, 0, "", 0, 1, 0));
            Assert.Equal("Standard Connection not established. Unable to proceed", loLogin.gcErrormessage);
            System.IO.Directory.Delete(lcPath, true);
        }
    }
}
