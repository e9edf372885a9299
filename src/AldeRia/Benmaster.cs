/*
 * Builds Oracle query text from pieces fetched from StringTable plus the caller's firm number and
 * filter strings, runs it through an OracleDataAdapter on the connection held by the Velmera
 * object, and returns the filled DataTable. Both methods use Velmera.gcConn, gcErrormessage and
 * moDataadapter as shared state, so the caller must open gcConn before calling and read
 * gcErrormessage afterwards. On every failure path they set gcErrormessage and return null, and on
 * the bitness and exception paths they also close gcConn, so later calls fail until the caller
 * reopens it.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;

using System.Reflection;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;

using System.Security.Cryptography;
using System.Net.Mail;

using EmbeddedAssemblies;

namespace AldeRia
{
    public partial class ldclasslibrary : BLL.BllDisposable
    {
        /// <summary>
        /// Returns a DataTable for one of three query shapes chosen by tnAngleselection, filtered
        /// by firm number and tcMainstring, or null on any failure.
        /// </summary>
        public DataTable getBenmaster(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, Velmera.ldclasslibrary Velmera)
        {
            DataTable dt = new DataTable();
            string lcQuery = string.Empty;

            try
            {
                // A 32-bit process on a 64-bit OS is refused with message 26021 and the open
                // connection is closed; on a 32-bit OS this check is skipped entirely.
                if (Environment.Is64BitOperatingSystem)
                {
                    switch (Environment.Is64BitProcess)
                    {
                        case true: break;
                        case false:
                            Velmera.gcErrormessage = "Execution failure message 26021";
                            if (Velmera.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                Velmera.gcConn.Close();
                            }
                            return null;
                    }
                }

                // The connection is not opened here; a closed gcConn gives message 25817 and null
                // without touching the connection.
                if (Velmera.gcConn.State != System.Data.ConnectionState.Open)
                {
                    Velmera.gcErrormessage = "Execution failure message 25817";
                    return null;
                }

                // Cases 1 and 3 share their first seven pieces and differ in the last two; case 2
                // shares only the first and last piece with case 1. Any other value matches no
                // case, so lcQuery stays empty and that empty text goes to the adapter.
                switch (tnAngleselection)
                {
                    case 1:

                        lcQuery = StringTable.Get(101182) +
                                  StringTable.Get(101275) +
                                  StringTable.Get(101356) +
                                  StringTable.Get(101455) +
                                  StringTable.Get(101595) +
                                  StringTable.Get(101676) +
                                  StringTable.Get(101775) +
                                  StringTable.Get(101902) +
                                  StringTable.Get(101991);

                        // The firm number and tcMainstring are appended as text, unchanged, so
                        // tcMainstring must already be in a form the query text accepts.
                        lcQuery = lcQuery + StringTable.Get(102054) + Velmera.gcFirmnumber + StringTable.Get(3899) + tcMainstring;

                        break;


                    case 2:

                        lcQuery = StringTable.Get(101182) +
                                  StringTable.Get(102129) +
                                  StringTable.Get(102214) +
                                  StringTable.Get(102315) +
                                  StringTable.Get(102457) +
                                  StringTable.Get(102542) +
                                  StringTable.Get(102643) +
                                  StringTable.Get(102773) +
                                  StringTable.Get(101991);

                        lcQuery = lcQuery + StringTable.Get(102054) + Velmera.gcFirmnumber + StringTable.Get(3899) + tcMainstring;

                        break;


                    case 3:

                        lcQuery = StringTable.Get(101182) +
                                  StringTable.Get(101275) +
                                  StringTable.Get(101356) +
                                  StringTable.Get(101455) +
                                  StringTable.Get(101595) +
                                  StringTable.Get(101676) +
                                  StringTable.Get(101775) +
                                  StringTable.Get(102840) +
                                  StringTable.Get(102931);

                        lcQuery = lcQuery + StringTable.Get(102054) + Velmera.gcFirmnumber + StringTable.Get(3899) + tcMainstring;

                        // Only case 3 adds trailing pieces after the filter.
                        lcQuery = lcQuery + StringTable.Get(103042);
                        lcQuery = lcQuery + StringTable.Get(103163);

                        break;
                }

                // The adapter is stored on Velmera, replacing any earlier one; since gcConn is
                // already open, Fill leaves it open.
                Velmera.moDataadapter = new OracleDataAdapter(lcQuery, Velmera.gcConn);
                // After Fill a two-column primary key is set; if the result holds duplicate values
                // in those columns, the assignment throws and the catch returns null.
                Velmera.moDataadapter.Fill(dt);

                // Set a DataColumn array for the PrimaryKey.
                dt.PrimaryKey = new DataColumn[] { dt.Columns[StringTable.Get(103270)], dt.Columns[StringTable.Get(103291)] };

                // On success gcErrormessage is not cleared but holds the row count, e.g. 12 rows
                // gives a message ending in 12.
                Velmera.gcErrormessage = "getBenmaster line 97 : " + dt.Rows.Count.ToString();

                return dt;
            }
            catch (Exception exc)
            {
                int lnLineNumber = 0;

                if (Regex.IsMatch(exc.StackTrace, @":line (\d+)"))
                {
                    if (Regex.Match(exc.StackTrace, @":line (\d+)").Index > 0)
                        lnLineNumber = Convert.ToInt32(Regex.Match(exc.StackTrace, @":line (\d+)").Groups[1].Value);
                }

                Velmera.gcErrormessage = "Exception: " + exc.Message + Environment.NewLine + "I/p Param: " + MethodBase.GetCurrentMethod().Name + "@ Line number : " + lnLineNumber.ToString();

                // Closing here means the next call to either method returns null with message
                // 25817 until the caller reopens gcConn.
                if (Velmera.gcConn.State == System.Data.ConnectionState.Open)
                {
                    Velmera.gcConn.Close();
                }

                // The failing query text is logged along with the user id and IP joined into one
                // field.
                Velmera.WriteToErrorLog( "getBenmaster-dnf",  exc.StackTrace, Velmera.gcErrormessage, Velmera.gcFirmnumber, Velmera.gcUserid + Velmera.gcLoginipaddress, lcQuery);

                return null;
            }
        }   //  getBenmaster Method

        /// <summary>
        /// Builds one fixed query filtered by firm number, tcMainstring and tcSubstring, and
        /// returns the result or null on failure.
        /// </summary>
        public DataTable getScripchgexception(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, Velmera.ldclasslibrary Velmera)
        {
            string lcQuery = string.Empty;

            try
            {
                // Unlike getBenmaster, the connection check runs before the bitness check, so a
                // closed connection wins even on a 32-bit process.
                if (Velmera.gcConn.State != System.Data.ConnectionState.Open)
                {
                    Velmera.gcErrormessage = "Execution failure message 25817";
                    return null;
                }

                if (Environment.Is64BitOperatingSystem)
                {
                    switch (Environment.Is64BitProcess)
                    {
                        case true: break;
                        case false:
                            Velmera.gcErrormessage = "Execution failure message 26021";
                            if (Velmera.gcConn.State == System.Data.ConnectionState.Open)
                            {
                                Velmera.gcConn.Close();
                            }
                            return null;
                    }
                }

                DataTable dt = new DataTable();

                lcQuery = StringTable.Get(103333) +
                           StringTable.Get(103432) +
                           StringTable.Get(103533) +
                           StringTable.Get(103636) +
                           StringTable.Get(103729) +
                           StringTable.Get(103810) +
                           StringTable.Get(103915) +
                           StringTable.Get(104012) +
                           StringTable.Get(104111);

                lcQuery = lcQuery + StringTable.Get(104226) + Velmera.gcFirmnumber + StringTable.Get(3899);

                lcQuery = lcQuery + StringTable.Get(104311) +
                                      StringTable.Get(104432);

                // tcMainstring and tcSubstring go into the text unchanged, with piece 327 between
                // them.
                lcQuery = lcQuery + tcMainstring + StringTable.Get(327) + tcSubstring;

                lcQuery = lcQuery + StringTable.Get(27650) +
                                      StringTable.Get(104547) +
                                      StringTable.Get(104618);

                // No primary key is set here, so rows with repeated values are kept as returned.
                Velmera.moDataadapter = new OracleDataAdapter(lcQuery, Velmera.gcConn);

                Velmera.moDataadapter.Fill(dt);

                // The success message reuses the same text as getBenmaster, followed by this
                // method's row count.
                Velmera.gcErrormessage = "getBenmaster line 97 : " + dt.Rows.Count.ToString();

                return dt;
            }

            catch (System.Exception exc)
            {
                int lnLineNumber = 0;

                if (Regex.IsMatch(exc.StackTrace, @":line (\d+)"))
                {
                    if (Regex.Match(exc.StackTrace, @":line (\d+)").Index > 0)
                        lnLineNumber = Convert.ToInt32(Regex.Match(exc.StackTrace, @":line (\d+)").Groups[1].Value);
                }

                Velmera.gcErrormessage = "Exception: " + exc.Message + Environment.NewLine + "I/p Param: " + MethodBase.GetCurrentMethod().Name + "@ Line number : " + lnLineNumber.ToString();

                if (Velmera.gcConn.State == System.Data.ConnectionState.Open)
                {
                    Velmera.gcConn.Close();
                }

                Velmera.WriteToErrorLog("getScripchgexception", exc.StackTrace, Velmera.gcErrormessage, Velmera.gcFirmnumber, Velmera.gcUserid + Velmera.gcLoginipaddress, lcQuery);

                return null;
            }
        }   //  getScripchgexception Method
    }
}
