/*
 * Reads one firm's row, joined with that firm's client-security row for a given user, from an
 * Oracle database and returns it as a DataTable, or null when it cannot. It works through the
 * passed Velmera.ldclasslibrary object: it uses that object's open connection and keeps the data
 * adapter on it while the query runs. Status and error text go to the object's gcErrormessage
 * field. Its finally block disposes both the connection and the adapter and sets them to null, so
 * the caller must attach a new open connection before each call.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using System.Text.RegularExpressions;
using BLL;
namespace AldeRia
{
    public partial class ldclasslibrary:BllDisposable
    {
        /// <summary>
        /// Returns null in three cases: the connection is not open, a 32-bit process is running on
        /// a 64-bit OS, or an exception is caught. Otherwise it returns a table built from the
        /// filled rows. A null firm number or user id is bound as DBNull.
        /// </summary>
        public DataTable Branchsecurity(string tcfirmnumber, string tcUserId,Velmera.ldclasslibrary loVelmera)
        {
            string lcSqlStatement = null;
            try
            {
                // The early return still passes through the finally block, so even this path
                // disposes gcConn and leaves it null.
                if (!(loVelmera.gcConn.State == ConnectionState.Open))
                {
                    loVelmera.gcErrormessage = "DB Connection is not Open";
                    return null;
                }

                // The check fails only when a 32-bit process runs on a 64-bit OS. A 32-bit process
                // on a 32-bit OS passes, as does a 64-bit process.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loVelmera.gcErrormessage = "This Function needs to run in a 64Bit Ldcustom.Dll COM Object, but is currently running in 32Bit.";
                        if (loVelmera.gcConn.State == ConnectionState.Open)
                        {
                            loVelmera.gcConn.Close();
                        }
                        return null;
                    }
                }
                // The SQL text is assigned here, before any database work, so the catch block can
                // log whatever text was built by the time of the failure. If the failure happens
                // before this point, null is logged.
                lcSqlStatement = string.Empty;

                // The statement is put together only from constant pieces, and both caller values
                // go in through bind parameters further down. The columns are firm contact and
                // copy-permission fields followed by the user-defined security fields.
                lcSqlStatement = "select FIRM.FIRMNUMBER,";
                lcSqlStatement += " FIRM.FIRMNAME,";
                lcSqlStatement += " FIRM.MBTEMAIL,";
                lcSqlStatement += " FIRM.SALUTATION,";
                lcSqlStatement += " FIRM.ADDRESS1,";
                lcSqlStatement += " FIRM.ADDRESS2,";
                lcSqlStatement += " FIRM.ADDRESS3,";
                lcSqlStatement += " FIRM.ADDRESS4, ";
                lcSqlStatement += " FIRM.ADDRESS5, ";
                lcSqlStatement += " FIRM.ADDRESS6, ";
                lcSqlStatement += " FIRM.CITY, ";
                lcSqlStatement += " FIRM.STATE, ";
                lcSqlStatement += " FIRM.ZIPCODE, ";
                lcSqlStatement += " FIRM.ISPRIMARYCONTACT, ";

                lcSqlStatement += " FIRM.COPYISREADONLY, ";
                lcSqlStatement += " FIRM.COPYISREADWRITE, ";
                lcSqlStatement += " FIRM.COPYISBESPOKECONFIG, ";
                lcSqlStatement += " FIRM.COPYISADMIN, ";
                lcSqlStatement += " FIRM.ISBESPOKECONFIG,";
                lcSqlStatement += " FIRM.CONSULTNUMB, ";

                lcSqlStatement += " UD.USERID, ";
                lcSqlStatement += " UD.UDN1, ";
                lcSqlStatement += " UD.UDN2, ";
                lcSqlStatement += " UD.UDN3, ";
                lcSqlStatement += " UD.UDN4, ";
                lcSqlStatement += " UD.UDN5, ";
                lcSqlStatement += " UD.UDN6, ";
                lcSqlStatement += " UD.UDN7, ";
                lcSqlStatement += " UD.UDN8, ";
                lcSqlStatement += " UD.UDN9, ";
                lcSqlStatement += " UD.UDT1, ";
                lcSqlStatement += " UD.UDT2, ";
                lcSqlStatement += " UD.UDT3, ";
                lcSqlStatement += " UD.UDT4, ";
                lcSqlStatement += " UD.UDT5, ";
                lcSqlStatement += " UD.UDT6, ";
                lcSqlStatement += " UD.UDT7, ";
                lcSqlStatement += " UD.UDT8, ";
                lcSqlStatement += " UD.UDT9, ";

                lcSqlStatement += " UD.UDCFIELD1, ";
                lcSqlStatement += " UD.UDCFIELD2, ";
                lcSqlStatement += " UD.UDCFIELD3, ";
                lcSqlStatement += " UD.UDCFIELD4, ";
                lcSqlStatement += " UD.UDCFIELD5, ";
                lcSqlStatement += " UD.UDCFIELD6, ";
                lcSqlStatement += " UD.UDCFIELD7, ";
                lcSqlStatement += " UD.UDCFIELD8, ";
                lcSqlStatement += " UD.UDCFIELD9, ";
                lcSqlStatement += " UD.UDCFIELD10, ";
                lcSqlStatement += " UD.UDCFIELD11, ";
                lcSqlStatement += " UD.UDCFIELD12, ";
                lcSqlStatement += " UD.UDCFIELD13, ";
                lcSqlStatement += " UD.UDCFIELD14, ";
                lcSqlStatement += " UD.UDCFIELD15, ";
                lcSqlStatement += " UD.UDCFIELD16, ";
                lcSqlStatement += " UD.UDCFIELD17, ";
                lcSqlStatement += " UD.UDCFIELD18, ";
                lcSqlStatement += " UD.UDCFIELD19, ";
                lcSqlStatement += " UD.UDCFIELD20,";
                lcSqlStatement += " UD.UDMFIELD1, ";
                lcSqlStatement += " UD.UDMFIELD2, ";
                lcSqlStatement += " UD.UDMFIELD3, ";
                lcSqlStatement += " UD.UDMFIELD4, ";
                lcSqlStatement += " UD.UDMFIELD5, ";

                lcSqlStatement += " UD.UDMFIELD6, ";
                lcSqlStatement += " UD.UDMFIELD7, ";
                lcSqlStatement += " UD.UDMFIELD8, ";
                lcSqlStatement += " UD.UDMFIELD9, ";
                lcSqlStatement += " UD.UDMFIELD10, ";
                lcSqlStatement += " UD.UDMFIELD11, ";
                lcSqlStatement += " UD.UDMFIELD12, ";
                lcSqlStatement += " UD.UDMFIELD13, ";
                lcSqlStatement += " UD.UDMFIELD14, ";
                lcSqlStatement += " UD.UDMFIELD15, ";
                lcSqlStatement += " UD.UDMFIELD16, ";
                lcSqlStatement += " UD.UDMFIELD17, ";
                lcSqlStatement += " UD.UDMFIELD18, ";
                lcSqlStatement += " UD.UDMFIELD19, ";
                lcSqlStatement += " UD.UDMFIELD20,";
                lcSqlStatement += " UD.UDDATEFIELD1, ";
                lcSqlStatement += " UD.UDDATEFIELD2, ";
                lcSqlStatement += " UD.UDDATEFIELD3, ";
                lcSqlStatement += " UD.UDDATEFIELD4, ";
                lcSqlStatement += " UD.UDDATEFIELD5, ";
                lcSqlStatement += " UD.UDDATEFIELD6, ";
                lcSqlStatement += " UD.UDDATEFIELD7, ";
                lcSqlStatement += " UD.UDDATEFIELD8, ";
                lcSqlStatement += " UD.UDDATEFIELD9, ";
                lcSqlStatement += " UD.UDDATEFIELD10, ";
                lcSqlStatement += " UD.UDDATEFIELD11, ";
                lcSqlStatement += " UD.UDDATEFIELD12, ";
                lcSqlStatement += " UD.UDDATEFIELD13, ";
                lcSqlStatement += " UD.UDDATEFIELD14, ";
                lcSqlStatement += " UD.UDDATEFIELD15, ";
                lcSqlStatement += " UD.UDDATEFIELD16, ";
                lcSqlStatement += " UD.UDDATEFIELD17, ";
                lcSqlStatement += " UD.UDDATEFIELD18, ";
                lcSqlStatement += " UD.UDDATEFIELD19, ";
                lcSqlStatement += " UD.UDDATEFIELD20,";
                lcSqlStatement += " UD.FLAG01, ";
                lcSqlStatement += " UD.FLAG02, ";
                lcSqlStatement += " UD.FLAG03, ";
                lcSqlStatement += " UD.FLAG04, ";
                lcSqlStatement += " UD.FLAG05, ";
                lcSqlStatement += " UD.FLAG06, ";
                lcSqlStatement += " UD.FLAG07, ";
                lcSqlStatement += " UD.FLAG08, ";
                lcSqlStatement += " UD.FLAG09, ";
                lcSqlStatement += " UD.FLAG10, ";
                lcSqlStatement += " UD.FLAG11, ";
                lcSqlStatement += " UD.FLAG12, ";
                lcSqlStatement += " UD.FLAG13, ";
                lcSqlStatement += " UD.FLAG14, ";
                lcSqlStatement += " UD.FLAG15, ";
                lcSqlStatement += " UD.FLAG16, ";
                lcSqlStatement += " UD.FLAG17, ";
                lcSqlStatement += " UD.FLAG18, ";
                lcSqlStatement += " UD.FLAG19, ";
                lcSqlStatement += " UD.FLAG20 ";
                lcSqlStatement += " from UDTB_FIRM FIRM"
                + " LEFT OUTER JOIN UDTB_CLIENTSECURITY UD ON UD.FIRMNUMBER = FIRM.FIRMNUMBER";
                // The WHERE clause tests UD.userid, so a firm with no matching security row gives
                // no row at all, despite the outer join. A null user id likewise gives zero rows,
                // because comparing with NULL is never true.
                lcSqlStatement += " WHERE FIRM.FIRMNUMBER = :firmNumber AND UD.userid = :userId";

                loVelmera.moDataadapter = new OracleDataAdapter(lcSqlStatement, loVelmera.gcConn);
                // ODP.NET binds parameters by position by default. Binding by name ties each value
                // to its :name placeholder, whatever order the parameters are added in.
                loVelmera.moDataadapter.SelectCommand.BindByName = true;
                loVelmera.moDataadapter.SelectCommand.Parameters.Add("firmNumber", (object)tcfirmnumber ?? DBNull.Value);
                loVelmera.moDataadapter.SelectCommand.Parameters.Add("userId", (object)tcUserId ?? DBNull.Value);
                DataTable dt = new DataTable();
                // Fill adds one row per match. For example, one firm with one security row for the
                // user gives a single row.
                loVelmera.moDataadapter.Fill(dt);
                dt.TableName = "TbOtherCrmContactNameandEmails";
                // gcErrormessage also carries success status, so a caller reads "Data Found: 0"
                // when nothing matched instead of getting an empty message.
                loVelmera.gcErrormessage = "Data Found: " + dt.Rows.Count.ToString();
                // The connection is closed before the return. The finally block then disposes it
                // as well.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                lcSqlStatement = null;
                // The result is a new table built from the default view, not the filled table
                // itself.
                return dt.DefaultView.ToTable();
            }

            catch (Exception ex)
            {

                string lcLinenumber = string.Empty;

                // Looks for the first "line" in the stack trace and keeps the text after it as the
                // line reference. A match at position 0 is ignored, and a trace without "line"
                // leaves the reference empty.
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {
                        lcLinenumber = ex.StackTrace.Substring(ex.StackTrace.IndexOf("line", 0) + 6);
                    }
                }
                // GetCurrentMethod().Name yields "Branchsecurity", so the message names this
                // method without a hard-coded string.
                loVelmera.gcErrormessage = "Error Found: " + ex.Message + Environment.NewLine + "Error in :" + MethodBase.GetCurrentMethod().Name + "Error on: " + lcLinenumber;
                // The SQL text is passed to the log as well, so the failing statement can be seen
                // alongside the stack trace.
                loVelmera.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loVelmera.gcErrormessage, "", "Line", lcSqlStatement);
                // The catch path closes the connection before returning null, matching the success
                // path.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                return null;
            }
            finally
            {
                // This block runs after every return in the try and catch blocks, including the
                // early null returns for the connection and bitness checks. The adapter is stored
                // on loVelmera only while the query runs.
                if (loVelmera.moDataadapter != null)
                {
                    loVelmera.moDataadapter.Dispose();
                }
                loVelmera.moDataadapter = null;
                // After this, loVelmera.gcConn is null, so a second call on the same object fails
                // unless a new open connection is assigned first.
                loVelmera.gcConn.Dispose();
                loVelmera.gcConn = null;
            }



        }
    }
}
