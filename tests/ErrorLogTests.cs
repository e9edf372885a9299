using System;
using System.IO;
using Xunit;

namespace ldclasslibrary.Tests
{
    public class ErrorLogTests
    {
        [Fact]
        public void FailedQueryLeavesOneWholeEntryAndKeepsItsOwnMessage()
        {
            string lcLog = AppDomain.CurrentDomain.BaseDirectory + "/LOGFILES/ErrorLOG.txt";
            if (File.Exists(lcLog)) File.Delete(lcLog);
            Stand.Run();
            Velmera.ldclasslibrary loVelmera = Stand.Login(false, "", out string lcResult);
            Assert.Equal("Success", lcResult);

            Assert.Null(loVelmera.Ld_Datatable("SELECT nosuchcolumn FROM CCSD_SSM.ld_firm"));

            Assert.StartsWith("Source_Line:ORA-00904: invalid identifier", loVelmera.gcErrormessage);
            string lcEntry = File.ReadAllText(lcLog);
            Assert.Equal(2, lcEntry.Split("--------------------------------------------------").Length - 1);
            Assert.Contains("CurrentDateTime  : ", lcEntry);
            Assert.Contains("Error Title : " + loVelmera.gcErrormessage, lcEntry);
            Assert.Contains("Error Message : LD_DATATABLE", lcEntry);
            Assert.Contains("Stack Trace :    at ", lcEntry);
            Assert.Contains("SQLQuery  :  SELECT nosuchcolumn FROM CCSD_SSM.ld_firm", lcEntry);
            Assert.Contains("Environment.MachineName  :  " + Environment.MachineName, lcEntry);
            Assert.Contains("Memory Usage (bytes)  :  ", lcEntry);
            Assert.Contains("CPU Identifier  :  ", lcEntry);
        }

        [Fact]
        public void SqlLogEntryHoldsTheMessageAndTheStatement()
        {
            string lcLog = AppDomain.CurrentDomain.BaseDirectory + "/ERRORLOG/SQLERRORLOG.txt";
            if (File.Exists(lcLog)) File.Delete(lcLog);
            Velmera.ldclasslibrary loVelmera = new Velmera.ldclasslibrary();
            loVelmera.gcErrormessage = "unchanged";

            loVelmera.WriteToSqlLog("ORA-00942 ", "   at Caller()", "Billsummary", "LDF", "ldbo127.0.0.1", "SELECT * FROM nosuchtable");

            string lcEntry = File.ReadAllText(lcLog);
            Assert.Equal("unchanged", loVelmera.gcErrormessage);
            Assert.Contains("Firm Number :LDF" + Environment.NewLine + "User Login :- ldbo127.0.0.1" + Environment.NewLine + "Title :Billsummary", lcEntry);
            Assert.Contains("Error Message : ORA-00942 SELECT * FROM nosuchtable", lcEntry);
            Assert.Contains("StackTrace :-   at Caller()", lcEntry);
            Assert.Contains("SQL Query: SELECT * FROM nosuchtable", lcEntry);
            Assert.Contains("Current Date Local: ", lcEntry);
        }
    }
}
