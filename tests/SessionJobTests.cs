using System;
using System.Data;
using System.IO;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // the session's own jobs: Ld_Datatable, Createdirectory, ClientSecurity, Closingmarketrate, CompanyForExchange_Booktype
    public class SessionJobTests
    {
        private static Velmera.ldclasslibrary Login(string tcFirm = Stand.Firm)
        {
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult, null, tcFirm);
            Assert.Equal("Success", lcResult);
            return loVelmera;
        }

        private static string Column(DataTable toRows, string tcColumn)
        {
            return string.Join(",", toRows.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[tcColumn])).OrderBy(c => c, StringComparer.Ordinal));
        }

        [Fact]
        public void LdDatatableReturnsTheRowsOfTheQueryAndNeedsAnOpenConnection()
        {
            Stand.Run("INSERT INTO public.intface (intcode, intdesca) VALUES ('USD', 'Dollar'), ('EUR', 'Euro')");
            Velmera.ldclasslibrary loVelmera = Login();

            DataTable loRows = loVelmera.Ld_Datatable("SELECT intcode, intdesca FROM intface ORDER BY intcode");

            Assert.Equal("EUR,USD", Column(loRows, "INTCODE"));
            Assert.Equal("Total Records in the Table: 2", loVelmera.gcErrormessage);
            Assert.Null(loVelmera.Ld_Datatable("SELECT intcode FROM intface"));
            Assert.Equal("Failed to establish a connection.", loVelmera.gcErrormessage);
        }

        [Fact]
        public void CreatedirectoryMakesOrFindsTheDirectoryAndRefusesOneUnderAFile()
        {
            Stand.Run();
            Velmera.ldclasslibrary loVelmera = Login();
            string lcRoot = Path.Combine(Path.GetTempPath(), "ld_i8_" + Guid.NewGuid().ToString("N"));
            string lcNested = Path.Combine(lcRoot, "EXPORT", "2026");
            try
            {
                Assert.True(loVelmera.Createdirectory(lcNested));
                Assert.True(Directory.Exists(lcNested));
                Assert.True(loVelmera.Createdirectory(" " + lcNested + " "));
                Assert.True(loVelmera.Createdirectory(""));

                File.WriteAllText(Path.Combine(lcRoot, "plain.txt"), "x");
                string lcUnderFile = Path.Combine(lcRoot, "plain.txt", "sub");
                Assert.False(loVelmera.Createdirectory(lcUnderFile));
                Assert.Equal("Create Directory Failed  " + lcUnderFile + " failed. Verify authority or fieldname ", loVelmera.gcErrormessage);
            }
            finally
            {
                Directory.Delete(lcRoot, true);
            }
        }

        [Fact]
        public void ClientSecurityListsTheRestrictedFieldsOfEachLevelAndAppliesThem()
        {
            Stand.Run("INSERT INTO hr.payrollcategory VALUES ('1', 'PV', 'Vehicles'), ('2', 'PT', 'Tools'), ('3', 'PC', 'Daily subcontractors (cash)'), " +
                      "('4', 'PCC', 'Daily subcontractors (confirm cash)'), ('5', 'PO', 'Office')",
                "INSERT INTO hr.employee VALUES ('EV', 'PV'), ('ET', 'PT'), ('EC', 'PC'), ('ECC', 'PCC'), ('EO', 'PO')",
                "INSERT INTO master.auth VALUES ('emp', 'f_v', 'LDF', 'ldbo', 'EV', null), ('emp', 'f_t', 'LDF', 'ldbo', 'ET', null), " +
                "('emp', 'f_c', 'LDF', 'ldbo', 'EC', null), ('emp', 'f_cc', 'LDF', 'ldbo', 'ECC', null), ('emp', 'f_o', 'LDF', 'ldbo', 'EO', null), " +
                "('emp', 'f_etr', 'LDF', 'ldbo', 'ETR1', null), ('emp', 'salary', 'LDF', 'ldbo', null, null), ('emp', 'hr_pay', 'LDF', 'ldbo', null, null), " +
                "('emp', 'etr_x', 'LDF', 'ldbo', null, null), ('emp', 'f_other', 'LDF', 'other', null, null), ('emp', 'f_firm', 'OTH', 'ldbo', null, null)",
                "INSERT INTO public.intface (intcode, intdesca) VALUES ('USD', 'Dollar'), ('EUR', 'Euro')");
            string[] laExpected =
            {
                "f_etr", "f_o,f_t,hr_pay,salary", "f_t,f_v,hr_pay,salary", "f_c,f_cc,hr_pay,salary",
                "f_cc,hr_pay,salary", "f_v,hr_pay,salary", "f_t,f_v,hr_pay,salary", "f_c,f_cc,f_o,f_t,f_v,salary"
            };
            Velmera.ldclasslibrary loVelmera = Login();
            for (int lnLevel = 1; lnLevel <= 8; lnLevel++)
            {
                DataTable loFields = loVelmera.ClientSecurity(new DataTable(), 0, 1, "", 0, "salary", false, lnLevel, "");
                Assert.True(loFields != null, "level " + lnLevel + ": " + loVelmera.gcErrormessage);
                Assert.Equal(laExpected[lnLevel - 1], Column(loFields, "AUTHFIELDS"));
            }

            // masking hides the restricted field in every row and leaves the other columns
            DataTable loMasked = new DataTable();
            loMasked.Columns.Add("name", typeof(string));
            loMasked.Columns.Add("SALARY", typeof(string));
            loMasked.Rows.Add("Ravi", "50000");
            loMasked.Rows.Add("", "42000");
            Assert.NotNull(loVelmera.ClientSecurity(loMasked, 0, 2, "", 0, "salary", false, 2, ""));
            Assert.Equal(new object[] { "Ravi", "~~~~~", "", "~~~~~" }, loMasked.Rows.Cast<DataRow>().SelectMany(r => r.ItemArray));

            // rows read from the database are deleted for a restricted field and kept for another
            DataTable loRows = new DataTable();
            new Oracle.ManagedDataAccess.Client.OracleDataAdapter("SELECT intcode FROM intface", loVelmera.gcConn).Fill(loRows);
            loVelmera.ClientSecurity(loRows, 0, 1, "", 0, "f_v", false, 2, "");
            Assert.Equal("Total Records in the Table: 4", loVelmera.gcErrormessage);
            Assert.Equal(2, loRows.Rows.Count);
            loVelmera.ClientSecurity(loRows, 0, 1, "", 0, "salary", false, 2, "");
            Assert.All(loRows.Rows.Cast<DataRow>(), r => Assert.Equal(DataRowState.Deleted, r.RowState));
        }

        [Fact]
        public void ClosingmarketrateGivesInterestAndDerivativeRatesOfAllFirmsOrTheSessionsFirm()
        {
            Stand.Run("INSERT INTO public.inrate (firmnumber, intcode, intrate, intround, intangle) VALUES ('LDF', 'USD', 1.25, 2, 1), " +
                      "('LDF', 'EUR', 1.5, 2, 1), ('LDF', 'GBP', 2, 2, 2), ('OTH', 'USD', 1.3, 2, 1)",
                "INSERT INTO public.intface VALUES ('USD', 'Dollar', 'D', 'A', 1), ('EUR', 'Euro', 'D', 'A', 2), ('GBP', 'Pound', 'D', 'A', 3)",
                "INSERT INTO public.infxspot VALUES ('USD', 'USD', 1, 1, 83.1, 83.2)",
                "INSERT INTO public.derive VALUES ('USD', 'Y', 'USD', 'Dollar future', 83.3, 83.4), ('EUR', 'Y', 'EUR', 'Euro future', 90.1, 90.2)");
            foreach ((bool tlDerivatives, int tnAngle, string tcFirms, string tcCodes) in new[] {
                (false, 1, "LDF,LDF,OTH", "EUR,USD,USD"), (false, 0, "LDF,LDF", "EUR,USD"), (true, 1, "LDF,LDF,OTH", "EUR,USD,USD"), (true, 0, "LDF,LDF", "EUR,USD") })
            {
                Velmera.ldclasslibrary loVelmera = Login();
                DataTable loRates = loVelmera.Closingmarketrate(0, tlDerivatives, tnAngle);

                Assert.True(loRates != null, loVelmera.gcErrormessage);
                Assert.Equal("Rows Retrieved: " + tcFirms.Split(',').Length, loVelmera.gcErrormessage);
                Assert.Equal(tcFirms, Column(loRates, "FIRMNUMBER"));
                Assert.Equal(tcCodes, Column(loRates, tlDerivatives ? "DERCODE" : "INTCODE"));
                Assert.Equal(tnAngle == 1, loRates.Columns.Contains("ASK1"));
                if (!tlDerivatives)
                {
                    Assert.Equal(DBNull.Value, loRates.Rows[0]["CURRCODE"]);
                }
            }
            Velmera.ldclasslibrary loClosed = Login();
            loClosed.gcConn.Close();
            Assert.Null(loClosed.Closingmarketrate(0, false, 1));
            Assert.Equal("SQL Connection Failed", loClosed.gcErrormessage);
        }

        [Fact]
        public void CompanyForExchangeBooktypeGivesTheFirmsStockRowsOfEachCase()
        {
            Stand.Run("INSERT INTO public.vw_fullstk (sys_comp_code, exchange_code, to_exchange, book_type, uom_code, calctype, stockcode, libcode, liccode, booksize, titlecode) VALUES " +
                      "(31001, 'EX1', 'EX1', 'G', 'PCS', 'N', 'S1', 'L1', 'L1', '10', 'T1'), (31001, 'EX1', 'EX1', 'G', 'PCS', 'N', 'S2', 'L2', 'L2', '10', 'T2'), " +
                      "(31001, 'EX2', 'EX2', 'O', 'BOX', 'N', 'S3', 'L3', 'L3', '20', 'T3'), (31002, 'EX1', 'EX1', 'G', 'PCS', 'N', 'S9', 'L9', 'L9', '10', 'T9')",
                "INSERT INTO public.vw_bkkey (sys_comp_code, exchange_code, book_type, calctype, stockcode) VALUES (31001, 'EX1', 'G', 'N', 'K1')",
                "INSERT INTO public.vw_noexhyn VALUES (31001, 'EX1', 'G', 'S1', 'L1', '7'), (31001, 'EX1', 'G', 'S2', 'L2', '8'), (31002, 'EX1', 'G', 'S9', 'L9', '9')",
                "INSERT INTO public.vw_seltype VALUES ('EX1', 'G', '10')",
                "INSERT INTO public.tmp_tran VALUES (31001, 'EX1', 'G')");
            Velmera.ldclasslibrary loVelmera = Login("031001");
            foreach ((int tnAngle, string tcExchange, string tcBook, int tnFullstk, string tcMain, string tcColumn, string tcValues) in new[] {
                (1, "", "", 0, "", "EXCHANGE_ANGLE", "EX2$O$BOX"), (1, "EX%", "%", 0, " and 1=1", "STOCKCODE", "S1,S2,S3"), (1, "EX1", "G", 0, "", "STOCKCODE", "S1,S2"),
                (1, "EX1", "G", 1, "", "STOCKCODE", "K1"), (5, "EX1", "G", 0, "", "TITLECODE", "T1,T2"), (6, "", "", 0, "", "EXCHANGE_ANGLE", "EX1$G$PCS,EX1$G$PCS,EX2$O$BOX"),
                (7, "EX1", "%", 0, "", "STOCKCODE", "S1,S2"), (8, "EX1", "G", 0, "'T1%'", "TITLECODE", "T1"), (9, "EX%", "%", 0, "vw_fullstk.libcode <> 'L2'", "LIBCODE", "L1,L3"),
                (10, "EX1", "G", 0, "", "STOCKCODE", "S1,S2"), (11, "EX2", "", 0, "", "LIBCODE", "L3"), (12, "EX1", "G", 0, "", "LICCODE", "L1,L2"),
                (13, "", "", 0, "", "TITLECODE", "T1,T2,T3"), (14, "EX1", "G", 0, "", "LIBCODE", "L1,L2"), (15, "", "", 0, " and vw_fullstk.book_type = 'O'", "TITLECODE", "T3"),
                (16, "EX1", "", 0, "", "STOCKCODE", "S1,S2"), (17, "EX1", "G", 0, "", "STOCKCODE", "S1,S2"), (18, "EX1", "G", 0, "vw_noexhyn.libcode = 'L1'", "LIBCODE", "L1"),
                (19, "EX1", "", 0, "", "STOCKCODE", "S1,S2"), (20, "", "", 0, "", "STKLIBCODE", "L1$7,L2$8") })
            {
                DataTable loRows = loVelmera.CompanyForExchange_Booktype(tcExchange, tcBook, tnFullstk, "", 0, 0, tcMain, tnAngle);

                Assert.True(loRows != null, "case " + tnAngle + ": " + loVelmera.gcErrormessage);
                Assert.Equal("Records Fetched : " + loRows.Rows.Count, loVelmera.gcErrormessage);
                Assert.Equal(tcValues, Column(loRows, tcColumn));
            }
            Assert.Equal(13, loVelmera.CompanyForExchange_Booktype("EX1", "B", 0, "", 0, 0, "", 1).Columns.Count);
            Assert.Equal(26, loVelmera.CompanyForExchange_Booktype("EX1", "A", 0, "", 0, 0, "", 1).Columns.Count);

            loVelmera.gcConn.Close();
            Assert.Null(loVelmera.CompanyForExchange_Booktype("EX1", "G", 0, "", 0, 0, "", 5));
            Assert.Equal("Connection is not open.", loVelmera.gcErrormessage);
        }
    }
}
