// The LD class library's example: log in on the stand-in database as head office, then run one query through Ld_Datatable.
// Settings from the environment, with the stand-in's local defaults: LD_DB_PORT, LD_DB_NAME, LD_DB_USER, LD_DB_PASSWORD, LD_FIRM.
using System;
using System.Data;

string lcPort = Environment.GetEnvironmentVariable("LD_DB_PORT") ?? "5432";
string lcDatabase = Environment.GetEnvironmentVariable("LD_DB_NAME") ?? "ldtest";
string lcUser = Environment.GetEnvironmentVariable("LD_DB_USER") ?? "ldbo";
string lcPassword = Environment.GetEnvironmentVariable("LD_DB_PASSWORD") ?? "ldbo";
string lcFirm = Environment.GetEnvironmentVariable("LD_FIRM") ?? "LDF";

var loVelmera = new Velmera.ldclasslibrary();
string lcResult = loVelmera.Initconnection("localhost:" + lcPort + "/" + lcDatabase, lcUser, lcPassword, lcFirm, "2026-2027", "", "", 1, DateTime.Today, "", false, "", 0);
Console.WriteLine("Initconnection: " + lcResult + " (" + loVelmera.gcErrormessage + "), from " + loVelmera.gcLoginipaddress);
if (lcResult != "Success")
{
    return 1;
}

DataTable loLogins = loVelmera.Ld_Datatable("SELECT spid, firmnumber, userid FROM CCSD_SSM.sy_dummy");
foreach (DataRow loRow in loLogins?.Rows ?? new DataTable().Rows)
{
    Console.WriteLine("login record: spid " + loRow["spid"] + ", firm " + loRow["firmnumber"] + ", user " + loRow["userid"]);
}
Console.WriteLine("Ld_Datatable: " + loVelmera.gcErrormessage);
return loLogins == null ? 1 : 0;
