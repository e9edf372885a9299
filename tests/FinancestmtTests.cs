using System;
using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // issue 18: financestmt's client print information and loan client list
    public class FinancestmtTests
    {
        // a sub-HO user of branch 0001 with a family filter over 0001 and 0002 (see LoginTests)
        private static readonly string[] maLogin =
        {
            "INSERT INTO ccsd_ssm.ld_firm VALUES ('LDF', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')",
            "INSERT INTO ccsd_ssm.sy_branch VALUES ('LDF', '0001', 1, 'NORTH', 'DELHI'), ('LDF', '0002', 1, 'NORTH', 'DELHI'), ('LDF', '0009', 0, 'SOUTH', 'CHENNAI')",
            "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1), ('0002', 'ldbo', 1, 1), ('0009', 'ldbo', 1, 0)",
            "INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 1, 1, 1, 0, 0, 0, 0, 0, 0, 0)",
            "INSERT INTO ccsd_ssm.ld_firmreview VALUES ('LDF', 'ldbo', 1, 0, 0, 0, 0)"
        };

        private static string[] Accounts(DataTable toTable)
        {
            return toTable.Rows.Cast<DataRow>().Select(r => r["acct_cd"].ToString()).ToArray();
        }

        [Fact]
        public void ClientPrintInformationListsTheClientsOfEachAngle()
        {
            string[] laRows =
            {
                "INSERT INTO clientmaster (firm_num, acct_cd, last_nm, branch_cd, sub_branch_cd, e_confirm, email1, acct_type, rel_last_nm, acct_status, prod_code) VALUES " +
                "('LDF', 'C1', 'ZETA', '0001', '0001', 'Y', 'z@x.in', 'XREFPA', NULL, 'Y', 'EQTY'), ('LDF', 'C2', 'ALPHA', '0002', '0002', 'N', NULL, 'CLI', NULL, 'Y', 'EQTY'), " +
                "('LDF', 'C3', 'MIKE', '0009', '0009', 'N', NULL, 'CLI', NULL, 'Y', 'EQTY'), ('LDF', 'C4', 'BETA', '0001', '0001', 'N', NULL, 'XREFSB', 'C3', 'Y', 'EQTY')",
                "INSERT INTO addressmaster VALUES ('C1', '001', 'LANE 1', 'SECTOR 2', 'DL1', 'DL', 'IN', '110001')",
                "INSERT INTO city VALUES ('DL1', 'DELHI')", "INSERT INTO state VALUES ('DL')", "INSERT INTO ctry VALUES ('IN', 'INDIA')",
                "INSERT INTO exchmaster VALUES ('1', 'NSE', 'NATIONAL', 'EQT')",
                "INSERT INTO usersbranchexchange VALUES ('C1', '0001', '0001', '1', '3', 'EQTY'), ('C2', '0002', '0002', '1', '1', 'EQTY')",
                "INSERT INTO subbrokerleads (acct_cd, branch_cd, sub_branch_cd, rel_add3, rel_state_cd, org_unq_id_l, ls_indicator, org_exch) VALUES ('C2', '0002', '0002', 'NEAR PARK', 'DL', '1', '0', '1')",
                "INSERT INTO instmaster VALUES ('C1', 'INE1', 'EQT')", "INSERT INTO usersscope VALUES ('LDF', 'ldbo', 'C1'), ('LDF', 'ldbo', 'C2'), ('LDF', 'ldbo', 'C4')",
                "INSERT INTO exchinclude_p_t VALUES ('LDF', 2026, 'C1', '0001', '2026-05-01'), ('LDF', 2026, 'C2', '0002', '2026-06-01'), ('LDF', 2026, 'C3', '0009', '2026-06-01'), ('LDF', 2025, 'C4', '0001', '2025-06-01')"
            };
            Stand.Run(maLogin.Concat(laRows).ToArray());
            DateTime ldStart = new DateTime(2026, 4, 1), ldEnd = new DateTime(2027, 3, 31);
            DataTable Call(string tcBranchid, int tnAngle, string tcClients, int tnEconfirm = 0, int tnExchange = 0, int tnSort = 1, int tnWithouttran = 1)
            {
                Velmera.ldclasslibrary loVelmera = Stand.Login(tcBranchid != "", tcBranchid, out string lcResult);
                Assert.Equal("Success", lcResult);
                DataTable loTable = new financialstatement.financestmt().getClientprintinformation(loVelmera, tcClients, tnSort, ldStart, ldEnd, 0, tnAngle, "'EQTY%'", tnExchange, "'NSE'", tnEconfirm, tnWithouttran, 1);
                Assert.True(loTable != null, loVelmera.gcErrormessage);
                Assert.Equal("No of rows in fund flow For latest EOD is " + loTable.Rows.Count, loVelmera.gcErrormessage);
                return loTable;
            }

            DataTable loTable = Call("", 1, "");
            Assert.Equal(new[] { "C2", "C3", "C1" }, Accounts(loTable));
            DataRow loRow = loTable.Rows[2];
            Assert.Equal(("LANE 1,SECTOR 2", "DELHI, DL, INDIA, 110001", "NSE_FAMILY"), (loRow["add1"].ToString(), loRow["add2"].ToString(), loRow["dealerfamily"].ToString()));
            Assert.Equal("NEAR PARK", loTable.Rows[0]["add3"]);
            Assert.Equal(new[] { "C1", "C2" }, Accounts(Call("*0001", 1, "", tnSort: 0, tnWithouttran: 0)));
            Assert.Equal(new[] { "C1", "C3" }, Accounts(Call("", 101, "'C1','C3'", tnSort: 0)));
            Assert.Equal(new[] { "C1", "C2" }, Accounts(Call("", 1, "", tnExchange: 1, tnSort: 0)));
            Assert.Equal(new[] { "C1" }, Accounts(Call("", 1, "", tnEconfirm: 1)));
            Assert.Equal(new[] { "C4", "C1" }, Accounts(Call("", 2, "")));
            Assert.Equal(new[] { "C1" }, Accounts(Call("*0001", 4, "")));
            Assert.Equal(new[] { "C2" }, Accounts(Call("*0001", 3, "", tnWithouttran: 0)));
            Assert.Equal(new[] { "C1" }, Accounts(Call("", 103, "'C1','C2'", tnEconfirm: 1)));

            // a cross-dealer login of branch 0001 over 0001 and 0002: the clients of those sub-branches whose dealer is the same
            Stand.Run(maLogin.Take(2).Concat(laRows).Concat(new[] { "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1), ('0002', 'ldbo', 1, 1), ('0001', 'ldbo', 1, 0)",
                "INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 1, 1, 0, 0, 0, 0, 0, 0, 0, 1)", "UPDATE clientmaster SET dealer_cd = sub_branch_cd WHERE acct_cd = 'C1'" }).ToArray());
            Assert.Equal(new[] { "C1" }, Accounts(Call("*0001", 1, "")));

            Velmera.ldclasslibrary loLogin = Stand.Login(false, "", out _);
            Assert.Null(new financialstatement.financestmt().getClientprintinformation(loLogin, "", 1, ldStart, ldEnd, 0, 7, "'EQTY%'", 0, "", 0, 1, 1));
            Assert.StartsWith("Database Error : ", loLogin.gcErrormessage);
        }

        private static readonly string[] maLoans =
        {
            "INSERT INTO memo VALUES (1, 'F1', 'LDF', 0, 'ZED MOTORS', 'N1', 'I1', 'P1', '0001', 'S1', 'D1'), (2, 'F2', 'LDF', 0, 'ACE CARS', 'N2', 'I2', 'P2', '0002', 'S1', 'D1')",
            "INSERT INTO memmm VALUES ('F1', 'L001', 'ROAD 1', 'AREA1', '000', 'LDF'), ('F2', 'L002', 'ROAD 2', NULL, '000', 'LDF')",
            "INSERT INTO sysbrand VALUES ('M1', 'B1', 'MODEL ONE')", "INSERT INTO modelgrp_view VALUES ('B1', 'BRAND')", "INSERT INTO modelgrp_view_2 VALUES ('B1', 'BRAND')",
            "INSERT INTO memod VALUES (1, 'M1', 'RED'), (2, 'M1', 'BLUE'), (2, 'M1', 'GREY')",
            "INSERT INTO memod_view VALUES (1, 'F1', 'PG1', 'M1', 'RED', 100, 'P1', '2026-05-01', NULL, '2026-06-01', '2027-05-01', '2026-06-01', '2027-05-01', 'T1', 'T1'), " +
            "(2, 'F2', 'PG2', 'M1', 'BLUE', 200, 'P2', '2026-05-02', '2026-05-02', '2026-06-02', '2027-05-02', '2026-06-02', '2027-05-02', 'T2', 'T2')",
            "INSERT INTO sysfirm VALUES ('F1', '0001'), ('F2', '0002')", "INSERT INTO memo_data VALUES (1, 'AG1'), (2, 'AG2')",
            "INSERT INTO memod_logistics_view_1 VALUES ('F1', 1, '0001'), ('F2', 2, '0002')",
            "INSERT INTO finsls_uaccess VALUES ('ldbo', 'S1')", "INSERT INTO finint_uaccess VALUES ('ldbo', 'D1')"
        };

        [Fact]
        public void ClientListTableListsTheLoansOfEachAngle()
        {
            Stand.Run(maLogin.Take(3).Append("INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)").Concat(maLoans).ToArray());
            DataTable Call(string tcBranchid, int tnAngle, string tcOrder = "Customer Name", string tcMainstring = "")
            {
                Velmera.ldclasslibrary loVelmera = Stand.Login(tcBranchid != "", tcBranchid, out string lcResult);
                Assert.Equal("Success", lcResult);
                DataTable loTable = new financialstatement.financestmt().getClientlisttable(tnAngle, 1, "", tcOrder, tcMainstring, "", "", loVelmera);
                Assert.True(loTable != null, loVelmera.gcErrormessage);
                Assert.Equal("Successful. Total no of records :" + loTable.Rows.Count, loVelmera.gcErrormessage);
                return loTable;
            }
            string[] Loans(DataTable toTable) => toTable.Rows.Cast<DataRow>().Select(r => r["fc_loandocumentno"].ToString()).ToArray();

            DataTable loTable = Call("", 18);
            Assert.Equal(new[] { "L002", "L001" }, Loans(loTable));
            Assert.Equal(("ZED MOTORS", "T1", "0001", "AREA1"), (loTable.Rows[1]["fc_firmname"], loTable.Rows[1]["fc_taxno"], loTable.Rows[1]["fc_introducerbranch"], loTable.Rows[1]["br_area"]));
            Assert.Equal(new DateTime(2026, 6, 1), loTable.Rows[1]["fc_accountstartdate"]);
            foreach (int lnAngle in new[] { 88, -88, 118, 188, 33, 50, -50, 86 })
            {
                Assert.Equal(new[] { "L001", "L002" }, Loans(Call("", lnAngle, "Account Number")));
                Assert.Equal(new[] { "L001" }, Loans(Call("", lnAngle, "", " and A.fc_firm_code = 'F1'")));
            }
            Assert.Equal(("T2", "AG2"), (Call("", 50).Rows[0]["fc_taxno"], Call("", 50).Rows[0]["agr"]));
            Assert.False(Call("", -118).Columns.Contains("fc_taxno"));
            Assert.Equal(new[] { "L001" }, Loans(Call("G0001", 18)));
            Assert.Equal(new[] { "L001" }, Loans(Call("G0001", 86)));
            Stand.Run(maLogin.Concat(maLoans).Append("INSERT INTO memod_logistics_view VALUES ('F1', 1, '0001', '0001', NULL, NULL), ('F2', 2, '0009', '0009', NULL, NULL)").ToArray());
            Assert.Equal(new[] { "L001" }, Loans(Call("G0001", 86)));

            Velmera.ldclasslibrary loLogin = Stand.Login(false, "", out _);
            Assert.Null(new financialstatement.financestmt().getClientlisttable(7, 1, "", "", "", "", "", loLogin));
            Assert.StartsWith("Error Message: ", loLogin.gcErrormessage);
        }
    }
}
