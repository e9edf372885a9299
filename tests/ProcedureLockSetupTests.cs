using System;
using System.Collections;
using System.Data;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace ldclasslibrary.Tests
{
    public class ProcedureLockSetupTests
    {
        [Fact]
        public void StoredProcedureRunsInTheCallersTransactionAndHandsBackItsOutputs()
        {
            Stand.Run("CREATE OR REPLACE PROCEDURE public.ld_savebill(p_firm varchar, p_amt numeric, p_dt timestamp, INOUT p_status varchar) LANGUAGE plpgsql AS $$ BEGIN "
                    + "IF p_amt <= 0 THEN RAISE EXCEPTION 'Amount must be positive'; END IF; p_status := '01Saved'; END $$",
                "CREATE OR REPLACE PROCEDURE public.ld_billref(p_firm varchar, p_dt timestamp, INOUT p_no varchar, INOUT p_date varchar) LANGUAGE plpgsql AS $$ BEGIN "
                    + "p_no := p_firm || '/42'; p_date := to_char(p_dt, 'DD-MM-YYYY'); END $$");
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);
            OracleTransaction loTransaction = loVelmera.gcConn.BeginTransaction();
            ArrayList laBill = new ArrayList { "P_FIRM|1|VARCHAR2|LDF", "P_AMT|1|NUMBER|1500.50", "P_DT|1|DATE|2026-03-31", "P_STATUS|2" };
            ArrayList laRef = new ArrayList { "P_FIRM|1|VARCHAR2|LDF", "P_DT|1|DATE|2026-03-31", "P_NO|2", "P_DATE|2" };

            Assert.Equal("01Saved", loVelmera.LD_ExecProcedure("ld_savebill", laBill, 1, new OracleCommand(), loTransaction, loVelmera));
            Assert.Equal("LDF/42|31-03-2026", loVelmera.LD_ExecProcedure("ld_billref", laRef, 1, new OracleCommand(), loTransaction, loVelmera));
            ArrayList laFirst = new ArrayList { "P_FIRM|1|VARCHAR2|LDF", "P_DT|1|DATE|2026-03-01", "P_NO|2", "P_DATE|2" };
            Assert.Equal("LDF/42|01-03-2026", loVelmera.LD_ExecProcedure("ld_billref", laFirst, 1, new OracleCommand(), loTransaction, loVelmera));
            Assert.Equal("LDF/4231-03-2026", loVelmera.LD_ExecProcedure("ld_billref", laRef, 0, new OracleCommand(), loTransaction, loVelmera));
            Assert.Equal("LDF", loVelmera.LD_ExecProcedure("ld_billref", laRef, 2, new OracleCommand(), loTransaction, loVelmera));
            loTransaction.Commit();

            laBill[1] = "P_AMT|1|NUMBER|-5";
            string lcFailed = loVelmera.LD_ExecProcedure("ld_savebill", laBill, 1, new OracleCommand(), loVelmera.gcConn.BeginTransaction(), loVelmera);
            Assert.StartsWith("9999999999", lcFailed);
            Assert.Contains("Amount must be positive", lcFailed);
        }

        [Fact]
        public void PeriodIsOpenOrLockedByTheHistoryAndTheFinanceLock()
        {
            Stand.Run("INSERT INTO calock (firmnumber, exchangecode, booktypecode, vallan, cashlock, purchaselock) VALUES "
                + "('LDF', 'NSE', 'CASH', 5, '2026-06-30', NULL), ('XYZ', 'NSE', 'CASH', 5, NULL, '2026-06-30'), ('LDF', 'BSE', 'CASH', 5, NULL, NULL)");
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);

            Assert.Equal(0, loVelmera.checklockstatus("CASHLOCK", "NSE", "CASH", 5, "", new DateTime(2026, 12, 1), false));
            Assert.Equal("Validation failed; contravened the lock period", loVelmera.gcErrormessage);
            Assert.Equal(1, loVelmera.checklockstatus("PURCHASELOCK", "NSE", "CASH", 5, "", new DateTime(2026, 5, 1), false));
            Assert.Equal(1, loVelmera.checklockstatus("CASHLOCK", "BSE", "CASH", 5, "", new DateTime(2026, 5, 1), false));
            Assert.Equal(0, loVelmera.checklockstatus("CASHLOCK", "NSE", "CASH", 5, "", new DateTime(2026, 6, 30), true));
            Assert.Equal(1, loVelmera.checklockstatus("CASHLOCK", "NSE", "CASH", 5, "", new DateTime(2026, 7, 1), true));
            Assert.Equal("", loVelmera.gcErrormessage);
            Assert.Equal(1, loVelmera.checklockstatus("CASHLOCK", "BSE", "CASH", 5, "", new DateTime(2026, 5, 1), true));

            Assert.Equal(0, loVelmera.checklockstatus("CASHLOCK from calock --", "NSE", "CASH", 5, "", new DateTime(2026, 7, 1), true));
            Assert.Equal("Invalid field name", loVelmera.gcErrormessage);

            // a field that calock lacks fails in the database: 0 comes back with the error and the line of the trace that the log holds
            Assert.Equal(0, loVelmera.checklockstatus("BANKLOCK", "NSE", "CASH", 5, "", new DateTime(2026, 7, 1), true));
            Assert.StartsWith("Error: ORA-00904", loVelmera.gcErrormessage);
            string lcLog = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "/LOGFILES/ErrorLOG.txt");
            Assert.EndsWith("Linenumber: " + System.Text.RegularExpressions.Regex.Matches(lcLog, @"ChecklockstatusSetupparameters\.cs:line (\d+)").Last().Groups[1].Value, loVelmera.gcErrormessage);
        }

        [Fact]
        public void SetupParametersOfTheFirmAndYear()
        {
            Stand.Run("INSERT INTO smconfigsetup VALUES ('LDF', '2026-2027', 1, 1, 0, 0, 0, 0, 0), ('LDF', '2025-2026', 1, 1, 1, 1, 1, 1, 1)",
                "INSERT INTO tablcoloredit VALUES ('RED'), ('BLUE')",
                "INSERT INTO tablvatrates VALUES (18)",
                "INSERT INTO tablwithholding VALUES ('CAR')",
                "INSERT INTO setupkeyvalues VALUES ('CF_SM_RATES', 'RATE1:10;RATE2:20'), ('CF_GET_BOOKTYPEFORORDER', 'ORD')");
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);

            DataTable loSetup = loVelmera.getsetupparameters(1, 1);

            Assert.Equal("1", loVelmera.gcErrormessage);
            DataRow loRow = Assert.Single(loSetup.Rows.Cast<DataRow>());
            Assert.Equal((2m, 2m, 0m), (Convert.ToDecimal(loRow["COLOUREDITCALL"]), Convert.ToDecimal(loRow["VATPERCENTAGE"]), Convert.ToDecimal(loRow["WITHHOLDING"])));
            Assert.Equal(("RATE1:10;RATE2:20", "ORD"), (loRow["SETUPDEF_1"], loRow["SETUPDEF_13"]));
            Assert.Equal(DBNull.Value, loRow["SETUPDEF_2"]);
            Assert.Equal(DBNull.Value, loRow["SETUPDEF_7"]);

            loVelmera.gcConn.Close();
            Assert.Null(loVelmera.getsetupparameters(1, 1));
            Assert.Equal("Database not connected", loVelmera.gcErrormessage);
        }
    }
}
