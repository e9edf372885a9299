using System;
using System.Data;
using System.Net;
using Xunit;

namespace ldclasslibrary.Tests
{
    public class UtilityTests
    {
        private readonly Velmera.ldclasslibrary moVelmera = new Velmera.ldclasslibrary();

        [Fact]
        public void DatecheckAcceptsARangeInsideTheAllowedOneAndNamesEachFault()
        {
            DateTime ldFrom = new DateTime(2026, 4, 1), ldTo = new DateTime(2027, 3, 31);

            Assert.Equal(1, moVelmera.datecheck(new DateTime(2026, 4, 1), new DateTime(2026, 6, 30), ldFrom, ldTo));
            Assert.Equal(0, moVelmera.datecheck(new DateTime(2026, 3, 31), new DateTime(2026, 6, 30), ldFrom, ldTo));
            Assert.Equal("Start date is invalid  ", moVelmera.gcErrormessage);
            Assert.Equal(0, moVelmera.datecheck(new DateTime(2026, 6, 30), new DateTime(2027, 4, 1), ldFrom, ldTo));
            Assert.Equal("End date is invalid", moVelmera.gcErrormessage);
            Assert.Equal(0, moVelmera.datecheck(new DateTime(2026, 6, 30), new DateTime(2026, 5, 1), ldFrom, ldTo));
            Assert.Equal("End date should be greater than or equal to Startdate", moVelmera.gcErrormessage);
        }

        [Fact]
        public void QuantityAndTradingUnitsConvertBothWays()
        {
            Assert.Equal(50, moVelmera.Qtytounitconversion(5000, "B", "B", 10, "N"));
            Assert.Equal(5000, moVelmera.UnittoQtyconversion(50, "B", "B", 10, "N"));
            Assert.Equal(209, moVelmera.Qtytounitconversion(100, "S", "EV_DIABAN", 0, "N"));
            Assert.Equal(100, moVelmera.UnittoQtyconversion(209, "S", "EV_DIABAN", 0, "N"));
            Assert.Equal(21, moVelmera.Qtytounitconversion(7, "KG", "KG", 3, "N"));
            Assert.Equal(7, moVelmera.UnittoQtyconversion(21, "KG", "KG", 3, "N"));
            Assert.Equal(7, moVelmera.Qtytounitconversion(7, "KG", "KG", 0.5, "N"));
            Assert.Equal(0, moVelmera.Qtytounitconversion(10, "B", "KG", 5, "N"));
            Assert.Equal(0, moVelmera.UnittoQtyconversion(10, "QTL", "B", 5, "N"));

            // a missing unit is an error: 0 comes back with the message
            Assert.Equal(0, moVelmera.Qtytounitconversion(10, null, "B", 5, "N"));
            Assert.StartsWith("ERROR - Object reference not set", moVelmera.gcErrormessage);
            Assert.Equal(0, moVelmera.UnittoQtyconversion(10, "B", null, 5, "N"));
            Assert.StartsWith("ERROR - Object reference not set", moVelmera.gcErrormessage);
        }

        [Fact]
        public void StockExchangeCodeOfAnOperationType()
        {
            Assert.Equal("IMKB", moVelmera.getStockexchangecode("B"));
            Assert.Equal("06", moVelmera.getStockexchangecode(" MX "));
            Assert.Equal("", moVelmera.getStockexchangecode("F"));
            Assert.Null(moVelmera.getStockexchangecode(null));
            Assert.StartsWith("errornumber:Object reference not set", moVelmera.gcErrormessage);
        }

        [Fact]
        public void InputListsBecomeSqlListsOfTheChosenForm()
        {
            Assert.Equal("('A1','B1'),('A2' , 'B2'), '--999'", moVelmera.Inputstringsplitter("A1,B1;A2,B2", 1));
            Assert.Equal("(10),(20),(30), '--999'", moVelmera.Inputstringsplitter("10; ;20;;30", 4));
            Assert.Equal(" '--999'", moVelmera.Inputstringsplitter("", 4));
            Assert.Equal("('A' , 'B','C','D','E'),('F' , 'G','H','I','J'), '--999'", moVelmera.Inputstringsplitter("A,B,C,D,E;F,G,H,I,J", 11));
            Assert.Equal("('A' , 'B','C','D'),('E' , 'F','G','H'), '--999'", moVelmera.Inputstringsplitter("A,B,C,D;E,F,G,H", 21));
            Assert.Equal("('A' ,'B','C'),('D' ,'E','F'), '--999'", moVelmera.Inputstringsplitter("A,B,C;D,E,F", 23));
            Assert.Equal("(1, 'A'),(2 , 'B'), '--999'", moVelmera.Inputstringsplitter("1,A;2,B", 28));
            Assert.Equal("(1,'A'),(2 , 'B'), '--999'", moVelmera.Inputstringsplitter("1,A;2,B", 40));
            Assert.Contains("where code in (10,20)", moVelmera.Inputstringsplitter("10;20", 6));
            Assert.Contains("where (code in (('O''NEIL'),('D''SOUZA')))", moVelmera.Inputstringsplitter("O'NEIL;D'SOUZA", 5));
            Assert.Contains("having hold_code in ('A1','A2')", moVelmera.Inputstringsplitter("A1;A2", 7));

            Stand.Run();
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);
            Assert.Equal("Success", lcResult);
            DataTable loRows = loVelmera.Ld_Datatable("SELECT 'x' AS hit FROM dual WHERE 'A2' IN (" + moVelmera.Inputstringsplitter("A1;A2", 41) + ")");
            Assert.Single(loRows.Rows);
        }

        [Fact]
        public void LocalAddressIsOneOfThisMachinesAddresses()
        {
            IPAddress loAddress = Velmera.ldclasslibrary.GetLocalAddress();

            Assert.Contains(loAddress, Dns.GetHostAddresses(Dns.GetHostName()));
        }
    }
}
