using System;
using System.Data;
using System.Linq;
using Xunit;

namespace ldclasslibrary.Tests
{
    // AldeRia: getServicetaxPayable, statements T and S (issue 12)
    public class ServicetaxPayableTests
    {
        // F1 branch B1: three approved contracts (two of party P1/PA), one rejected, one out of the range; F2 branch B2: one; F3 not asked for
        private static readonly string[] maContracts =
        {
            "INSERT INTO firmcontract VALUES ('F1', 'PERFORM', 'P1', 'X', 'PA', 'T', 'B1', 'APPROVED', '2026-05-10', 1000), ('F1', 'PERFORM', 'P1', 'X', 'PA', 'T', 'B1', 'APPROVED', '2026-05-15', 300), " +
            "('F1', 'CLIENT', 'Z', 'P2', 'PB', 'T', 'B1', 'APPROVED', '2026-05-11 10:30', 500), ('F1', 'ADMIN', 'P3', 'X', 'PC', 'T', 'B1', 'REJECTED', '2026-05-12', 700), " +
            "('F1', 'ADMIN', 'P5', 'X', 'PE', 'T', 'B1', 'APPROVED', '2026-07-01', 900), ('F2', 'ADMIN', 'P4', 'X', 'PD', 'T', 'B2', 'APPROVED', '2026-05-12', 200), " +
            "('F3', 'ADMIN', 'P6', 'X', 'PF', 'T', 'B3', 'APPROVED', '2026-05-12', 300)",
            "INSERT INTO app_tsc_contract_data VALUES ('F1', 12, 1), ('F2', 10, 1), ('F3', 10, 1)",
            "INSERT INTO sbdlfinmak1_rights VALUES ('LDDB', 'FY2026')",
            "INSERT INTO exchangerate VALUES ('F1', '2026-2027', 'INR', 'TTBUY', '2026-01-01', 2), ('F1', '2026-2027', 'INR', 'TTSELL', '2026-01-01', 3)",
            "INSERT INTO wc_chargecode VALUES ('DPC', 'DP CHARGES'), ('BRK', 'BROKERAGE'), ('STT', 'STT')",
            "INSERT INTO wc_servicetax VALUES ('BRK', 10), ('STT', 14), ('SEBI', 12), ('DPC', 4), ('STAMP', 100)"
        };

        private static DataTable Payable(string tcScripcharges, string tcMultiFirm, out Velmera.ldclasslibrary toVelmera)
        {
            Stand.Run(maContracts);
            toVelmera = Stand.Login(false, "", out string lcResult);
            Assert.Equal("Success", lcResult);
            return new AldeRia.ldclasslibrary().getServicetaxPayable(new DateTime(2026, 5, 1), new DateTime(2026, 5, 31), tcScripcharges, "BRK|STT|", "SEBI", tcMultiFirm, "2026-2027", toVelmera);
        }

        private static string Rows(DataTable toTable, params string[] taColumns)
        {
            return string.Join("; ", toTable.Rows.Cast<DataRow>().Select(r => string.Join(" ", taColumns.Select(c => Convert.ToString(r[c] is decimal d ? (double)d : r[c], System.Globalization.CultureInfo.InvariantCulture))))
                .OrderBy(c => c, StringComparer.Ordinal));
        }

        [Fact]
        public void ServiceTaxOfTheFirmsContractsAtTheFirmsRate()
        {
            DataTable loTable = Payable("TSP", "F1|F2|", out Velmera.ldclasslibrary loVelmera);

            Assert.True(loTable != null, loVelmera.gcErrormessage);
            Assert.Equal("Data found in DataTable :4", loVelmera.gcErrormessage);
            Assert.Equal(17, loTable.Columns.Count);
            Assert.Equal("LDDB F1 B1 SERVICE TAX PAYABLE CR 3600 2026-2027 12 FY2026 1; LDDB F1 B1 SERVICE TAX RECEIVABLE DR 3600 2026-2027 12 FY2026 1; " +
                "LDDB F2 B2 SERVICE TAX PAYABLE CR 200 2026-2027 10 FY2026 1; LDDB F2 B2 SERVICE TAX RECEIVABLE DR 200 2026-2027 10 FY2026 1",
                Rows(loTable, "DBNAME", "TMPFIRM", "BRANCHCODE", "ACCOUNTNAME", "DRCR", "AMOUNT", "FYEAR", "TSCPERC", "FYEARNAME", "SERVICETAX"));
        }

        [Fact]
        public void ServiceTaxOfTheFirmsContractsAtTheChargesRate()
        {
            DataTable loTable = Payable("DPC", "F1|F2|", out Velmera.ldclasslibrary loVelmera);

            Assert.True(loTable != null, loVelmera.gcErrormessage);
            Assert.Equal(13, loTable.Columns.Count);
            Assert.Equal("F1 B1 SERVICE TAX PAYABLE CR 1800 10 F1; F1 B1 SERVICE TAX RECEIVABLE DR 1800 10 F1; F2 B2 SERVICE TAX PAYABLE CR 200 10 F2; F2 B2 SERVICE TAX RECEIVABLE DR 200 10 F2",
                Rows(loTable, "TMPFIRM", "BRANCHCODE", "ACCOUNTNAME", "DRCR", "AMOUNT", "TSCPERC", "FYEARNAME"));

            // no firm asked for
            Assert.Null(Payable("DPC", "", out loVelmera));
            Assert.StartsWith("Error Trace :", loVelmera.gcErrormessage);
        }
    }
}
