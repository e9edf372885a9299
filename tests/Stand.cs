using System;
using Npgsql;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ldclasslibrary.Tests
{
    // The stand-in database (stubs/oracle-server): its settings, and the rows that each test puts in
    internal static class Stand
    {
        internal static readonly string Port = Environment.GetEnvironmentVariable("LD_DB_PORT") ?? "5432";
        internal static readonly string Name = Environment.GetEnvironmentVariable("LD_DB_NAME") ?? "ldtest";
        internal static readonly string User = Environment.GetEnvironmentVariable("LD_DB_USER") ?? "ldbo";
        internal static readonly string Password = Environment.GetEnvironmentVariable("LD_DB_PASSWORD") ?? "ldbo";
        internal static readonly string Source = "localhost:" + Port + "/" + Name;
        internal const string Firm = "LDF";

        // empties every table of the login's schemas, then runs the test's own statements
        internal static void Run(params string[] taSql)
        {
            using NpgsqlConnection loConn = new NpgsqlConnection("Host=localhost;Port=" + Port + ";Database=" + Name + ";Username=" + User + ";Password=" + Password);
            loConn.Open();
            new NpgsqlCommand("DO $$ DECLARE r record; BEGIN FOR r IN SELECT schemaname, tablename FROM pg_tables WHERE tableowner = current_user LOOP EXECUTE format('TRUNCATE %I.%I', r.schemaname, r.tablename); END LOOP; END $$", loConn).ExecuteNonQuery();
            foreach (string lcSql in taSql)
            {
                new NpgsqlCommand(lcSql, loConn).ExecuteNonQuery();
            }
        }

        internal static object Scalar(string tcSql)
        {
            using NpgsqlConnection loConn = new NpgsqlConnection("Host=localhost;Port=" + Port + ";Database=" + Name + ";Username=" + User + ";Password=" + Password);
            loConn.Open();
            return new NpgsqlCommand(tcSql, loConn).ExecuteScalar();
        }

        // a failed job's message names the line of its error log entry's stack trace
        internal static void AssertLoggedLine(string tcMessage)
        {
            string lcLog = System.IO.File.ReadAllText(AppDomain.CurrentDomain.BaseDirectory + "/LOGFILES/ErrorLOG.txt");
            Assert.Contains(":line " + System.Text.RegularExpressions.Regex.Match(tcMessage, @"\d+$").Value + Environment.NewLine, lcLog.Substring(lcLog.LastIndexOf("Stack Trace : ")));
        }

        internal static Velmera.ldclasslibrary Login(bool tlOleclass, string tcBranchid, out string tcResult, string tcPassword = null, string tcFirm = Firm)
        {
            Velmera.ldclasslibrary loVelmera = new Velmera.ldclasslibrary();
            tcResult = loVelmera.Initconnection(Source, User, tcPassword ?? Password, tcFirm, "2026-2027", "", "", 1, new DateTime(2026, 12, 11), tcBranchid, tlOleclass, "", 0);
            return loVelmera;
        }
    }
}
