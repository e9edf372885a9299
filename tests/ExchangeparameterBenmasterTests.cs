using System;
using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    public class ExchangeparameterBenmasterTests
    {
        private static Velmera.ldclasslibrary Login(params string[] taRows)
        {
            Stand.Run(new[] { "INSERT INTO ccsd_ssm.ld_firm VALUES ('LDF', 'ldbo', 'D', 'Y', 'N', 'N', 'Y', 'A')",
                "INSERT INTO ccsd_ssm.sy_branch VALUES ('LDF', '0001', 1, 'NORTH', 'DELHI')", "INSERT INTO ccsd_ssm.ld_branchsetup VALUES ('0001', 'ldbo', 1, 1)",
                "INSERT INTO ccsd_ssm.fd_users VALUES ('LDF', 'ldbo', '0001', 'OL3', 0, 1, 0, 0, 0, 0, 0, 0, 0, 0)" }.Concat(taRows).ToArray());
            return Stand.Login(false, "", out _);
        }

        // NSE with two approved rows, BSE with a row the checker has not approved, two currencies of the type 'local currency'
        private static readonly string[] maParameters =
        {
            "INSERT INTO parametermaster VALUES ('NSE', 'EXCHANGE', 'National Stock Exchange'), ('BSE', 'EXCHANGE', 'Bombay Stock Exchange'), " +
            "('INR', 'local currency', 'Indian Rupee'), ('USD', 'local currency', 'US Dollar')",
            "INSERT INTO xparametermaster (xparameter_code, parameter_code, firm_code, year_code, exchcode, operation, checkerstate, sttrate) VALUES " +
            "(1, 'NSE', 'LDF', '2026-2027', 'NSE', 'CASH', 'APPROVED', 0.1), (2, 'NSE', 'LDF', '2026-2027', 'NSE', 'FO', 'APPROVED', 0.0125), " +
            "(3, 'BSE', 'LDF', '2026-2027', 'BSE', 'CASH', 'PEND', 0.1), (4, 'INR', 'LDF', '2026-2027', 'INR', 'CASH', 'APPROVED', 0), (5, 'USD', 'LDF', '2026-2027', 'USD', 'CASH', 'APPROVED', 0)"
        };

        private static DataTable Chkmkr(int tnAngle, string tcExchangecode, Velmera.ldclasslibrary loVelmera)
        {
            return new AldeRia.ldclasslibrary().getExchangeparameterchkmkr(tnAngle, 0, "", "", "", "", tcExchangecode, "CASH", loVelmera);
        }

        [Fact]
        public void ExchangeparameterchkmkrCase1FoundGivesTheApprovedRowsOrTheDefaultRow()
        {
            Velmera.ldclasslibrary loVelmera = Login(maParameters);
            DataTable loTable = Chkmkr(1, "NSE", loVelmera);

            Assert.Equal("Number of records returned by getExchangeparameterchkmkr function : 2", loVelmera.gcErrormessage);
            Assert.Equal(new[] { "CASH", "FO" }, loTable.Rows.Cast<DataRow>().Select(r => (string)r["OPERATION"]).OrderBy(c => c));
            Assert.Equal("National Stock Exchange", loTable.Rows[0]["PARAMETER_NAME"]);

            loVelmera = Stand.Login(false, "", out _);
            loTable = Chkmkr(1, "BSE", loVelmera);

            Assert.Equal("Number of records returned by getExchangeparameterchkmkr function : 1", loVelmera.gcErrormessage);
            DataRow loRow = loTable.Rows[0];
            Assert.Equal(("BSE", "CASH", "OPEN", "PEND", "2026-2027", "Y"), (loRow["EXCHCODE"], loRow["OPERATION"], loRow["ENTRYSTATE"], loRow["CHECKERSTATE"], loRow["YEARCD"], loRow["ACTIVE"]));
            Assert.Equal(0m, loRow["STTRATE"]);
        }

        [Fact]
        public void ExchangeparameterchkmkrCase1NotFoundListsTheParametersOfThatType()
        {
            Velmera.ldclasslibrary loVelmera = Login(maParameters);
            DataTable loTable = Chkmkr(1, "local currency", loVelmera);

            Assert.Equal("Number of records returned by getExchangeparameterchkmkr function : 2", loVelmera.gcErrormessage);
            Assert.Equal(new[] { "INR", "USD" }, loTable.Rows.Cast<DataRow>().Select(r => (string)r["FROM_EXCHANGE_MASTER_CODE"]).OrderBy(c => c));
            Assert.Equal("CUR local currency", loTable.Rows[0]["EXCHANGE_CODE_LINKED_WITH"]);
        }

        [Fact]
        public void ExchangeparameterchkmkrCase2GivesTheFirmsRowsAndRefusesWhenThereAreNone()
        {
            Velmera.ldclasslibrary loVelmera = Login(maParameters);
            DataTable loTable = Chkmkr(2, "", loVelmera);

            Assert.Equal("Number of records returned by getExchangeparameterchkmkr function : 5", loVelmera.gcErrormessage);
            Assert.Equal(new[] { "BSE", "INR", "NSE", "NSE", "USD" }, loTable.Rows.Cast<DataRow>().Select(r => (string)r["PARAMETER_CODE"]).OrderBy(c => c));

            loVelmera = Login();
            Assert.Null(Chkmkr(2, "", loVelmera));
            Assert.Equal(" Exchange code not found", loVelmera.gcErrormessage);
        }

        [Fact]
        public void BenmasterCasesGiveTheFirmsAccountsKeyedByClientAndAccount()
        {
            foreach ((int lnAngle, string lcCondition, string[] laAccounts) in new[] { (1, "", new[] { "1201", "1202", "1301" }),
                (2, " AND B.DPID = 'IN300'", new[] { "1201", "1202" }), (3, " AND B.POAFLAG = 'Y'", new[] { "1201", "1301", "1401" }) })
            {
                Velmera.ldclasslibrary loVelmera = Login("INSERT INTO benmaster (companyid, clientcode, benaccountno, dpid, benname, poaflag, status) VALUES " +
                    "('LDF', 'C001', '1201', 'IN300', 'ASHA RAO', 'Y', 'Active'), ('LDF', 'C001', '1202', 'IN300', 'ASHA RAO', 'N', 'Active'), " +
                    "('LDF', 'C002', '1301', 'IN301', 'BALU DAS', 'Y', 'Active'), ('LDF', 'C003', '1401', 'IN301', 'CHITRA N', 'Y', 'Closed'), " +
                    "('LDG', 'C001', '1501', 'IN300', 'OTHER FIRM', 'Y', 'Active')");
                DataTable loTable = new AldeRia.ldclasslibrary().getBenmaster(lnAngle, 0, "", lcCondition, "", "", loVelmera);

                Assert.Equal("getBenmaster line 97 : " + laAccounts.Length, loVelmera.gcErrormessage);
                Assert.Equal(new[] { "CLIENTCODE", "BENACCOUNTNO" }, loTable.PrimaryKey.Select(c => c.ColumnName.ToUpper()));
                Assert.Equal(laAccounts, loTable.Rows.Cast<DataRow>().Select(r => (string)r["BENACCOUNTNO"]).OrderBy(c => c));
            }

            Velmera.ldclasslibrary loFailed = Login();
            Assert.Null(new AldeRia.ldclasslibrary().getBenmaster(2, 0, "", " AND B.NOSUCHCOLUMN = 1", "", "", loFailed));
            Stand.AssertLoggedLine(loFailed.gcErrormessage);
        }

        [Fact]
        public void ScripchgexceptionGivesTheFirmsActiveExceptionsInOrder()
        {
            Velmera.ldclasslibrary loVelmera = Login("INSERT INTO scripchgexception VALUES ('LDF', 'INFY', 'INFOSYS', 'C002', 'DEL', 0.2, 10, '2026-04-01', '2027-03-31', 'Y'), " +
                "('LDF', 'INFY', 'INFOSYS', 'C001', 'DEL', 0.1, 5, '2026-04-01', '2027-03-31', 'Y'), ('LDF', 'ACC', 'ACC LTD', 'C001', 'DEL', 0.3, 5, '2026-04-01', '2027-03-31', 'Y'), " +
                "('LDF', 'TCS', 'TCS LTD', 'C001', 'DEL', 0.3, 5, '2026-04-01', '2027-03-31', 'N'), ('LDF', 'WIPRO', 'WIPRO LTD', 'C001', 'INTRA', 0.3, 5, '2026-04-01', '2027-03-31', 'Y')");
            DataTable loTable = new AldeRia.ldclasslibrary().getScripchgexception(0, 0, "", " AND E.CHARGETYPE = 'DEL'", " AND E.MINIMUMCHARGE > 0", loVelmera);

            Assert.Equal("getBenmaster line 97 : 3", loVelmera.gcErrormessage);
            Assert.Equal(new[] { "ACC/C001", "INFY/C001", "INFY/C002" }, loTable.Rows.Cast<DataRow>().Select(r => r["SCRIPCODE"] + "/" + r["CLIENTCODE"]));

            loVelmera = Login();
            Assert.Null(new AldeRia.ldclasslibrary().getScripchgexception(0, 0, "", " AND E.NOSUCHCOLUMN = 1", "", loVelmera));
            Stand.AssertLoggedLine(loVelmera.gcErrormessage);
        }
    }
}
