/*
 * Collects small helpers that share the partial class's state: one finds the local host address,
 * one checks a date range, one turns a delimited list into SQL fragments, and one maps
 * operation-type letters to exchange codes. The date checker and the code lookup report problems
 * through the shared gcErrormessage field rather than by throwing. Inputstringsplitter escapes
 * quotes, splits the list on ';' and on ',', and formats each entry by a numeric selector. For
 * selectors 5, 6 and 7 it wraps the list in a fixed query; for other selectors it appends a
 * closing literal. The code lookup's error path closes the shared gcConn connection when it is
 * open and writes the failure through WriteToErrorLog.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using System.Net.Mail;
using System.Net;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Oracle.ManagedDataAccess.Types;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using Oracle.ManagedDataAccess;
using System.Xml.Serialization;
using Renci.SshNet;
using System.Reflection.Emit;
using Renci.SshNet.Messages;
using Renci.SshNet.Common;
using Renci.SshNet.Connection;
namespace Velmera
{
    public partial class ldclasslibrary
    {
        /// <summary>
        /// Gets the local host ip address
        /// </summary>
        public static IPAddress GetLocalAddress()
        {
            IPHostEntry host;
            // Resolves the machine's own host name back through DNS, so the result depends on the
            // local resolver rather than on a network interface listing.
            host = Dns.GetHostEntry(Dns.GetHostName());
            // Both guards return null instead of throwing, so callers must handle a null address
            // when nothing is resolved.
            if ((host == null) || (host.AddressList.Length == 0))
            {
                return null;
            }
            // Takes whatever address the resolver lists first; no filtering by address family is
            // done here.
            return host.AddressList[0];
        }
        /// <summary>
        /// Checks the validity of the date and the input date range 
        /// </summary>
        public Int32 datecheck(DateTime tdStartdate, DateTime tdEnddate, DateTime tdComparestartdate, DateTime tdCompareenddate)
        {
            // The bounds are inclusive, so a start date equal to either compare date passes; the
            // checks run in order, so a bad start date is reported even when the end date is also
            // bad.
            if (tdStartdate < tdComparestartdate || tdStartdate > tdCompareenddate)
            {
                gcErrormessage = "Start date is invalid  ";
                return 0;
            }
            else if (tdEnddate < tdComparestartdate || tdEnddate > tdCompareenddate)
            {
                gcErrormessage = "End date is invalid";
                return 0;
            }
            else if (tdEnddate < tdStartdate)
            {
                // Both dates can lie inside the allowed window and still fail here, e.g. start on
                // day 10 and end on day 5 of a window running from day 1 to day 30.
                gcErrormessage = "End date should be greater than or equal to Startdate";
                return 0;
            }
            // Returns 1 on success without touching gcErrormessage, so a message left by an
            // earlier failure stays in the field.
            return 1;
        }
        /// <summary>
        /// This function splits the input string in to seperate strings and returns them joined in the selected format
        /// </summary>
        /// <param name="tcInputstring">Id or date list seperated by ';'</param>
        /// <param name="tnAngleselection">Selects the output format</param>
        public string Inputstringsplitter(string tcInputstring, int tnAngleselection)
        {
            // Accumulates the formatted entries; each selector writes its own leading comma for
            // entries after the first.
            string lcAngelstring = String.Empty;
            // Stays true until the first non-blank entry is seen, and the final return also reads
            // it to decide whether the closing literal needs a leading comma.
            bool first = true;
            // Single quotes are doubled before splitting, so an entry such as O'Neil becomes
            // O''Neil and keeps the SQL string literal built around it closed; the split on ';'
            // yields one item per entry.
            foreach (string lcId in tcInputstring.Replace("'", "''").Split(';'))
            {
                // Blank or whitespace-only items, such as one left by a trailing ';', are skipped
                // and do not clear the first flag.
                if (!string.IsNullOrWhiteSpace(lcId))
                {
                    // Each entry is split again on ','; a selector that reads index 1, 2, 3 or 4
                    // throws IndexOutOfRangeException when the entry has too few parts, while any
                    // extra parts are ignored.
                    switch (tnAngleselection)
                    {
                        // Selectors 1, 9 and 10 produce the same quoted pair, e.g. entries a,b;c,d
                        // give ('a','b'),('c' , 'd').
                        case 1:
                            if (first)
                            { lcAngelstring += string.Format("('{0}','{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        case 2:
                            if (first)
                            { lcAngelstring += string.Format("({0}-{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",({0}-{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        // Selectors 3, 8 and 25 emit the same unquoted pair, so both parts are
                        // inserted into the text as they were given.
                        case 3:
                            if (first)
                            { lcAngelstring += string.Format("({0},{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",({0},{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        // Wraps only the first part of each entry in parentheses without quotes,
                        // e.g. 5;7 gives (5),(7).
                        case 4:
                            if (first)
                            { lcAngelstring += string.Format("({0})", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(",({0})", lcId.Split(',')[0]); }
                            break;
                        case 5:
                            if (first)
                            { lcAngelstring += string.Format("('{0}')", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(",('{0}')", lcId.Split(',')[0]); }
                            break;
                        // Emits the bare first part with commas between entries; the result is
                        // placed inside the IN list of the selector 6 query.
                        case 6:
                            if (first)
                            { lcAngelstring += string.Format("{0}", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(",{0}", lcId.Split(',')[0]); }
                            break;
                        // Quotes the first part of each entry; the result fills the IN list of the
                        // selector 7 query.
                        case 7:
                            if (first)
                            { lcAngelstring += string.Format(@"'{0}'", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(@",'{0}'", lcId.Split(',')[0]); }
                            break;
                        case 8:
                            if (first)
                            { lcAngelstring += string.Format("({0},{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",({0},{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        case 9:
                            if (first)
                            { lcAngelstring += string.Format("('{0}','{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        case 10:
                            if (first)
                            { lcAngelstring += string.Format("('{0}','{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        // Needs at least five comma-separated parts per entry and quotes each of
                        // them.
                        case 11:
                            if (first)
                            { lcAngelstring += string.Format("('{0}' , '{1}','{2}','{3}','{4}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2], lcId.Split(',')[3], lcId.Split(',')[4]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' , '{1}','{2}','{3}','{4}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2], lcId.Split(',')[3], lcId.Split(',')[4]); }
                            break;
                        case 12:
                            if (first)
                            { lcAngelstring += string.Format("('{0}' , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        // Produces the same quoted pair as selector 12.
                        case 20:
                            if (first)
                            { lcAngelstring += string.Format("('{0}' , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        // Needs four parts per entry and quotes each of them.
                        case 21:
                            if (first)
                            { lcAngelstring += string.Format("('{0}' , '{1}','{2}','{3}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2], lcId.Split(',')[3]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' , '{1}','{2}','{3}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2], lcId.Split(',')[3]); }
                            break;
                        // Leaves the first part unquoted and quotes the second, e.g. 3,x gives (3
                        // , 'x').
                        case 22:
                            if (first)
                            { lcAngelstring += string.Format("({0} , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",({0} , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        case 23:
                            if (first)
                            { lcAngelstring += string.Format("('{0}' ,'{1}','{2}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' ,'{1}','{2}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2]); }
                            break;
                        case 24:
                            if (first)
                            { lcAngelstring += string.Format("('{0}' ,'{1}','{2}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' ,'{1}','{2}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2]); }
                            break;
                        case 25:
                            if (first)
                            { lcAngelstring += string.Format("({0},{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",({0},{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        case 26:
                            if (first)
                            { lcAngelstring += string.Format("('{0}')", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(",('{0}')", lcId.Split(',')[0]); }
                            break;
                        case 27:
                            if (first)
                            { lcAngelstring += string.Format("('{0}' ,'{1}','{2}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2]); }
                            else
                            { lcAngelstring += string.Format(",('{0}' ,'{1}','{2}')", lcId.Split(',')[0], lcId.Split(',')[1], lcId.Split(',')[2]); }
                            break;
                        case 28:
                            if (first)
                            { lcAngelstring += string.Format("({0}, '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",({0} , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        // Unlike selector 4, this adds a space after each group and before each
                        // comma.
                        case 29:
                            if (first)
                            { lcAngelstring += string.Format("({0}) ", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(" ,({0}) ", lcId.Split(',')[0]); }
                            break;
                        case 30:
                            if (first)
                            { lcAngelstring += string.Format(@"'{0}'", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(@",'{0}'", lcId.Split(',')[0]); }
                            break;
                        case 35:
                            if (first)
                            { lcAngelstring += string.Format("('{0}')", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(",('{0}')", lcId.Split(',')[0]); }
                            break;
                        case 36:
                            if (first)
                            { lcAngelstring += string.Format(@"{0}", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(@",{0}", lcId.Split(',')[0]); }
                            break;
                        case 37:
                            if (first)
                            { lcAngelstring += string.Format("('{0}')", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(",('{0}')", lcId.Split(',')[0]); }
                            break;
                        // Selectors 38, 39 and 42 share this format: each quoted value is followed
                        // by a space.
                        case 38:
                            if (first)
                            { lcAngelstring += string.Format("'{0}' ", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(", '{0}' ", lcId.Split(',')[0]); }
                            break;
                        case 39:
                            if (first)
                            { lcAngelstring += string.Format("'{0}' ", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(", '{0}' ", lcId.Split(',')[0]); }
                            break;
                        case 40:
                            if (first)
                            { lcAngelstring += string.Format("({0},'{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",({0} , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        case 41:
                            if (first)
                            { lcAngelstring += string.Format("'{0}'", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(",'{0}'", lcId.Split(',')[0]); }
                            break;
                        case 42:
                            if (first)
                            { lcAngelstring += string.Format("'{0}' ", lcId.Split(',')[0]); }
                            else
                            { lcAngelstring += string.Format(", '{0}' ", lcId.Split(',')[0]); }
                            break;
                        // Mirrors selector 22: here the first part is quoted and the second is
                        // left unquoted.
                        case 43:
                            if (first)
                            { lcAngelstring += string.Format("('{0}' ,{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(", ('{0}' ,{1})", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        case 44:
                            if (first)
                            { lcAngelstring += string.Format("({0},'{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            else
                            { lcAngelstring += string.Format(",({0} , '{1}')", lcId.Split(',')[0], lcId.Split(',')[1]); }
                            break;
                        // Any selector not listed adds no text for the entry, yet the flag below
                        // is still cleared, so a closing literal from the final branch gets a
                        // leading comma.
                        default:
                            break;
                    }
                    // Cleared after any non-blank entry, whichever case ran.
                    first = false;
                }

            }
            // Only selectors 7, 5 and 6 return a full query; every other selector returns just the
            // joined list plus a closing literal.
            if (tnAngleselection == 7)
            {
                return string.Format(@"
            select hold_code from [@THUNDER_TEMP103] 
            group by hold_code 
            having hold_code in ({0})
            minus
            select hold_code from [@HOLD_ACCOUNTS] 
            where hold_type_p='M'
            ", lcAngelstring);
            }
            else if (tnAngleselection == 5)
            {
                // The joined list from selector 5 fills the IN condition of this query.
                return string.Format(@"
            select code from [@ACCOUNTS]
            minus
            select code from [@CASH_BANKS]
            where (code in ({0}))", lcAngelstring);
            }
            else if (tnAngleselection == 6)
            {
                // The joined list from selector 6 fills the IN condition of this query.
                return string.Format(@"
            select code from [@CASH_BANKS]
            intersect
            select code from [@ACCOUNTS]
            where code in ({0})", lcAngelstring);
            }
            else
            {
                // With no non-blank entries the result is just the literal preceded by a space;
                // e.g. selector 4 with 5;7 gives (5),(7), '--999'.
                return string.Format(first ? "{0} '--999'" : "{0}, '--999'", lcAngelstring);
            }
        }
        /// <summary>
        /// Returns stocktrade code from operationtype parameter
        /// </summary>
        public string getStockexchangecode(string tcOperationtype)
        {
            // Any exception, including the one raised by Trim when the input is null, is handled
            // by the catch below, which returns null instead of an empty string.
            try
            {
                var lcResult = string.Empty;
                // Trimming lets inputs padded with spaces match; matching is case-sensitive, so a
                // lowercase letter falls through to the default.
                switch (tcOperationtype.Trim())
                {
                    case "A":
                        lcResult = "A";
                        break;
                    case "B":
                        lcResult = "IMKB";
                        break;
                    case "C":
                        lcResult = "HZ";
                        break;
                    case "D":
                        lcResult = "09";
                        break;
                    case "E":
                        lcResult = "EQX";
                        break;
                    case "G":
                        lcResult = "GF";
                        break;
                    case "H":
                        lcResult = "1";
                        break;
                    case "I" :
                        lcResult = "ON";
                        break;
                    case "M":
                        lcResult = "06";
                        break;
                    case "N":
                        lcResult = "NSX";
                        break;
                    case "O":
                        lcResult = "O";
                        break;
                    case "P":
                        lcResult = "P";
                        break;
                    case "S":
                        lcResult = "OTC";
                        break;
                    case "U":
                        lcResult = "UKX";
                        break;
                    case "X":
                        lcResult = "DN";
                        break;
                    case "Z":
                        lcResult = "Z";
                        break;
                    // Two-letter inputs map to their own codes; BX and MX return the same codes as
                    // B and M.
                    case "BX":
                        lcResult = "IMKB";
                        break;
                    case "NZ":
                        lcResult = "NZX";
                        break;
                    case "MX":
                        lcResult = "06";
                        break;
                    // An unknown operation type gives an empty string, which callers can tell
                    // apart from the null returned on an exception.
                    default:
                        lcResult = String.Empty;
                        break;

                }
                return lcResult;
            }
            catch (Exception ex)
            {
                // Remains 0 unless the stack trace matches the pattern at a position after the
                // start of the trace.
                Int32 lnLineno = 0;
                if (Regex.IsMatch(ex.StackTrace, @" [inline: ][0-9]+[,]"))
                {
                    if (Regex.Match(ex.StackTrace, @" [inline: ][0-9]+[,]").Index > 0)
                    {
                        lnLineno = Convert.ToInt32(ex.StackTrace.Substring(ex.StackTrace.IndexOf("inline", 0) + 6));
                    }
                }
                // Builds the error text from the exception message, the current method name and
                // the extracted row number, and leaves it in the shared field for the caller to
                // read.
                gcErrormessage = "errornumber:" + ex.Message + Environment.NewLine + " --> at " + MethodInfo.GetCurrentMethod().Name + "  row : " + lnLineno.ToString();
                // The shared connection is closed only when it is open, so callers that share
                // gcConn will find it closed after a failure here.
                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }
                // Logs the failure under the class's firm number and under the user id joined with
                // the login IP address.
                WriteToErrorLog(MethodInfo.GetCurrentMethod().Name, ex.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, "");
                // Returns null to signal failure; the details are left in gcErrormessage and the
                // error log.
                return null;
            }
        }
    }
}
