global using Literals = EmbeddedAssemblies;
using System.Collections.Generic;

namespace EmbeddedAssemblies
{
    // The library's string pool: an id is the entry's byte offset; Get of an id the pool lacks throws
    public static class StringTable
    {
        private static readonly Dictionary<int, string> moTexts = new Dictionary<int, string>
        {
            { 1, "Data Source=" },
            { 26, ";USER ID=" },
            { 45, ";Password=" },
            { 66, ";Connection Timeout=2;Pooling=true;Min Pool Size=1" },
            { 167, "BranchId cannot be blank while OLE login." },
            { 250, "Fail: BranchId is required while login" },
            { 327, " " },
            { 330, "Y" },
            { 333, "002: Connection Failed, Please check your Oracle configuration." },
            { 460, "Fail: Connection Failed, Please check your SQL configuration" },
            { 581, "00:" },
            { 588, "SSM Service Not Running. Please Contact L&D IT" },
            { 681, "Password is Null. Enter Password" },
            { 746, "Please shutdown the console other administrator first." },
            { 855, "Invalid username or password" },
            { 912, "All instances are unavailable. Technical Glitch" },
            { 1007, "User does not have CREATE SESSION" },
            { 1074, "Username Exceeding the limit of 30characters. Please contact L&D IT" },
            { 1210, "Unable to connect, Check the DataSource" },
            { 1289, "Connection Limit was reached for the database server." },
            { 1396, "This user's account has been locked." },
            { 1469, "This user's password has expired. Renew it" },
            { 1554, "This user's password is expiring. Renew" },
            { 1633, "054" },
            { 1640, "Fail: Oracle refused the login. Please check Oracle Section in Settings menu." },
            { 1796, ":line" },
            { 1807, ":line " },
            { 1820, "Error Occurred Message:" },
            { 1867, " Module: " },
            { 1886, ", Line NO: " },
            { 78138, "" }
        };

        public static string Get(int tnId)
        {
            return moTexts[tnId];
        }
    }
}
