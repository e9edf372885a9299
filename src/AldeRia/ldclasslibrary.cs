/*
 * Holds the default constructor and four lookup methods of ldclasslibrary, plus a helper that
 * doubles quotes in SQL string values. Each method takes a Velmera.ldclasslibrary session object:
 * it queries that object's open gcConn, uses its firm number, user id and branch arrays to shape
 * the SQL, and stores the adapter and a status or error text in moDataadapter and gcErrormessage.
 * The shared flow rejects a closed connection or a 32-bit process on a 64-bit OS, builds Oracle
 * SQL text for the angle selection, fills a DataTable and reports its row count. On any exception
 * it logs the SQL and returns null. getActualdeliverydetails and getFirmrights dispose and null
 * the connection in a finally block; getbooktypelookup and getAccountlisttable leave it open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.VisualBasic;
using System.Diagnostics;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.Runtime.CompilerServices;
using Velmera;


namespace AldeRia
{
    // This is the base addon class for the library
    public partial class ldclasslibrary : BLL.BllDisposable
    {
        #region Constructors

        #region Default Constructor

        /// <summary>
        /// Needs no setup, because each method takes its state from the session object passed in.
        /// </summary>
        public ldclasslibrary()
        {
        }
        #endregion
        #region method for book type lookup

        /// <summary>
        /// Returns book type codes and names from lad.booktype that match tcMainstring, keyed on
        /// booktypecode, or null with a reason in Velmera.gcErrormessage. tcMainstring is placed
        /// after "where" unchanged, so it must be a complete, non-empty condition.
        /// </summary>
        public DataTable getbooktypelookup(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, string tcBackend, int tnOrder, Velmera.ldclasslibrary Velmera)
        {
            DataTable loTable = new DataTable();
            string lcSql = string.Empty;

            try
            {
                if (Velmera.gcConn.State != ConnectionState.Open)
                {
                    Velmera.gcErrormessage = "Oracle Connection Failed."; //Connection Problem
                    return null;
                }

                // Same bitness rule as the other methods: only a 32-bit process on a 64-bit OS is
                // refused, and the connection is closed before returning.
                if (Environment.Is64BitOperatingSystem & !Environment.Is64BitProcess)
                {
                    Velmera.gcErrormessage = "Pls install the 32 Bit Oracle Client."; //Connection Problem
                    if (Velmera.gcConn.State == ConnectionState.Open)
                        Velmera.gcConn.Close();
                    return null;
                }

                #region build sql

                lcSql = "";
                // The "\r" characters only break the SQL text into lines; order by 1 sorts on
                // booktypecode, the first selected column.
                lcSql = lcSql + "select b.booktypecode, b.booktypename " + "\r";
                lcSql = lcSql + "from lad.booktype b ";
                lcSql = lcSql + "where " + tcMainstring + "\r";
                lcSql = lcSql + "order by 1";

                #endregion


                Velmera.moDataadapter = new OracleDataAdapter(lcSql, Velmera.gcConn);

                Velmera.moDataadapter.Fill(loTable);

                // Setting the key enforces uniqueness, so duplicate book type codes make this
                // assignment throw and the method returns null through the catch block.
                loTable.PrimaryKey = new DataColumn[] { loTable.Columns["booktypecode"] };

                // There is no finally block, so on success the connection stays open and the
                // adapter stays in moDataadapter.
                Velmera.gcErrormessage = "No of records returned :" + loTable.Rows.Count.ToString();
                return loTable;
            }
            catch (Exception ex)
            {
                string lcLinenumber = string.Empty;

                // Extracts the digits after ":line " in the stack trace. A "line" found only at
                // index 0 is ignored and leaves the number empty.
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)   //have to check for index and <> -1 both
                    {
                        lcLinenumber = Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value;
                    }
                }
                Velmera.gcErrormessage = "Error: " + ex.Message + System.Environment.NewLine + "Method Name:" + MethodBase.GetCurrentMethod().Name + " Line:" + lcLinenumber;

                if (Velmera.gcConn.State == ConnectionState.Open)
                    Velmera.gcConn.Close();
                // Logs under the literal tag "3" with the stack trace, the message, the firm
                // number, the user id joined with the login IP address, and the SQL text.
                Velmera.WriteToErrorLog("3", ex.StackTrace, Velmera.gcErrormessage, Velmera.gcFirmnumber, Velmera.gcUserid + Velmera.gcLoginipaddress, lcSql);
                return null;
            }
        }
        #endregion
        #region Method for Account List

        /// <summary>
        /// Returns contact and address fields from cr.account for the session firm, narrowed by
        /// branch rules and then by tcMainstring and tcSubstring. Those two are appended unchanged
        /// after the branch text, so each must begin with its own connector such as " and ". A
        /// query is built only when the absolute angle selection is 17.
        /// </summary>
        public DataTable getAccountlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, Velmera.ldclasslibrary Velmera)
        {
            string lcSql = string.Empty;

            try
            {
                if (Velmera.gcConn.State != ConnectionState.Open)
                {
                    Velmera.gcErrormessage = "Oracle Connection Failed."; //Connection Problem
                    return null;
                }

                if (Environment.Is64BitOperatingSystem & !Environment.Is64BitProcess)
                {
                    Velmera.gcErrormessage = "Pls install the 32 Bit Oracle Client."; //Connection Problem
                    if (Velmera.gcConn.State == ConnectionState.Open)
                        Velmera.gcConn.Close();
                    return null;
                }

                #region build sql

                string lcbranchstring = "";

                // Branch narrowing applies only when gcBranchid starts with "A" and is not "000";
                // an empty gcBranchid makes Substring throw into the catch block.
                if (Velmera.gcBranchid.Substring(0, 1) == "A")
                {
                    if (Velmera.gcBranchid != "000")
                    {
                        if (Velmera.gnSubho == 1)
                        {
                            int y = 0;
                            lcbranchstring = " and (";

                            // Builds a bracketed OR list that stops at the first blank entry: for
                            // {"B1","B2",""} with selection 17 it gives " and (a.branchcode = 'B1'
                            // or a.branchcode = 'B2' ) ".
                            for (y = 0; y <= Velmera.gaSubbranchho.Length - 1; y++)
                            {
                                if (Math.Abs(tnAngleselection) == 17)
                                    lcbranchstring = lcbranchstring + "a.branchcode = '" + EscapeSqlLiteral(Velmera.gaSubbranchho[y]) + "'";

                                if (y + 1 <= Velmera.gaSubbranchho.Length - 1)
                                {
                                    if (Velmera.gaSubbranchho[y + 1].Trim() != string.Empty)
                                    {
                                        lcbranchstring += " or ";
                                    }
                                    else
                                    {
                                        lcbranchstring += " ) ";
                                        break;
                                    }
                                }
                            }

                            //added from here for client filter
                            if (Velmera.gnClientfilter == 1)
                            {
                                // Runs only with gnClientfilter == 1. A second bracketed OR list
                                // over gaSubbranchclient, built with the same blank-entry stop
                                // rule, is ANDed on, so an account must match both lists.
                                y = 0;
                                lcbranchstring += " and (";

                                for (y = 0; y <= Velmera.gaSubbranchclient.Length - 1; y++)
                                {
                                    if (Math.Abs(tnAngleselection) == 17)
                                        lcbranchstring = lcbranchstring + "a.branchcode = '" + EscapeSqlLiteral(Velmera.gaSubbranchclient[y]) + "'";

                                    if (y + 1 <= Velmera.gaSubbranchclient.Length - 1)
                                    {
                                        if (Velmera.gaSubbranchclient[y + 1].Trim() != string.Empty)
                                        {
                                            lcbranchstring += " or ";
                                        }
                                        else
                                        {
                                            lcbranchstring += " ) ";
                                            break;
                                        }
                                    }
                                }
                            }
                            //added to here for client filter
                        }
                        else
                        {
                            // Without sub-branch access the account must belong to the single
                            // branch in gcBranchcode.
                            if (Math.Abs(tnAngleselection) == 17)
                                lcbranchstring = " and a.branchcode = '" + EscapeSqlLiteral(Velmera.gcBranchcode) + "'";
                        }
                    }
                }

                // Only selection 17 or -17 produces SQL; for other values lcSql stays empty.
                if (Math.Abs(tnAngleselection) == 17)
                {
                    lcSql = lcSql + "select nvl(a.actno,'') as actno, ";
                    lcSql = lcSql + "nvl(a.actname,'') as actname, ";
                    lcSql = lcSql + "nvl(a.handphone,'') as handphone, ";
                    lcSql = lcSql + "nvl(a.fax,'') as fax, ";
                    lcSql = lcSql + "nvl(a.email,'') as email, ";
                    lcSql = lcSql + "nvl(a.emailalt,'') as emailalt, ";
                    lcSql = lcSql + "nvl(a.industrytypecode,'') as industrytypecode, ";
                    lcSql = lcSql + "nvl(a.addr1,'') as addr1, ";
                    lcSql = lcSql + "nvl(a.postcode,'') as postcode, ";
                    lcSql = lcSql + "nvl(a.ctrycode,'') as ctrycode, ";
                    lcSql = lcSql + "nvl(a.statecode,'') as statecode, ";
                    lcSql = lcSql + "Nvl(a.citycode,'') as CityCode, ";
                    lcSql = lcSql + "Nvl(a.branchcode,'') as branchcode ";
                    // The firm number sits between single quotes, with EscapeSqlLiteral doubling
                    // any quote inside it.
                    lcSql = lcSql + "From cr.account a where a.firmnumber = '" + EscapeSqlLiteral(Velmera.gcFirmnumber) + "'";
                    lcSql = lcSql + lcbranchstring + tcMainstring + tcSubstring;
                }

                #endregion


                // As in getbooktypelookup, nothing closes the connection on success.
                Velmera.moDataadapter = new OracleDataAdapter(lcSql, Velmera.gcConn);
                DataTable loTable = new DataTable();
                Velmera.moDataadapter.Fill(loTable);
                Velmera.gcErrormessage = "No of records returned :" + loTable.Rows.Count.ToString();
                return loTable;
            }
            catch (Exception ex)
            {
                int lnLinenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @"line"))
                {
                    if (Regex.Match(ex.StackTrace, @"line").Index > 0)   //have to check for index and <> -1 both
                    {
                        // Same extraction as the other methods, but converted to int, so the
                        // message shows 0 when the checks above skip the extraction.
                        lnLinenumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                Velmera.gcErrormessage = "Error: " + ex.Message + System.Environment.NewLine + "Method Name:" + MethodBase.GetCurrentMethod().Name + " Line:" + lnLinenumber.ToString();
                if (Velmera.gcConn.State == ConnectionState.Open)
                    Velmera.gcConn.Close();
                // Logged under the literal tag "4" with the same fields as the other methods.
                Velmera.WriteToErrorLog("4", ex.StackTrace, Velmera.gcErrormessage, Velmera.gcFirmnumber, Velmera.gcUserid + Velmera.gcLoginipaddress, lcSql);
                return null;
            }
        }
        #endregion
        #region Method for Actual delivery data

        /// <summary>
        /// Returns rows from lad.history for the session firm, narrowed by a delivery number range
        /// or by tcMainstring, and then by branch rules. Only an absolute angle selection of 1001
        /// builds a query. The connection is closed on success and disposed in the finally block on
        /// every exit.
        /// </summary>
        public DataTable getActualdeliverydetails(int tnEntireexchange, string tcExchangecode, int tnEntirebooktype, string tcBooktypecode,
                                               int tnStartvallan, int tnEndvallan, int tnAngleselection, int tnDatasessionid, string tcBackend, string tcDbfalias, string tcMainstring, Velmera.ldclasslibrary loVelmera)
        {

            string lcSql = string.Empty;

            try
            {
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "Oracle Connection Failed."; //Connection Problem
                    return null;
                }

                if (Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                {
                    loVelmera.gcErrormessage = "Pls install the 32 Bit Oracle Client."; //Connection Problem
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                        loVelmera.gcConn.Close();
                    return null;
                }

                string lcwherestring = string.Empty;
                DataTable loTable = new DataTable();

                #region handling right clicking on the browse

                lcwherestring = "";

                // Signed test: exactly 1001 uses the caller's tcMainstring as the filter, while
                // -1001 uses the delivery range. For -1001 with 5 and 5 the filter is "and
                // several3.deliveryno = 5 "; with 5 and 9 it becomes "and several3.deliveryno >= 5
                // and several3.deliveryno <= 9".
                if (!(tnAngleselection.Equals(1001)))//these are from the right click menu
                {
                    if (tnStartvallan == tnEndvallan)
                    {
                        lcwherestring = "and several3.deliveryno = " + tnStartvallan.ToString() + " ";
                    }
                    else
                    {
                        lcwherestring = "and several3.deliveryno >= " + tnStartvallan.ToString() + " and several3.deliveryno <= " + tnEndvallan.ToString();
                    }
                }
                else
                {
                    lcwherestring = tcMainstring;
                }
                #endregion

                #region branch and client code handling
                string lcbranchstring = "";

                if (loVelmera.gcBranchid.Substring(0, 1) == "A")
                {
                    if (!(loVelmera.gcBranchid == "000"))
                    {
                        if (loVelmera.gnSubho == 1)
                        {
                            int y = 0;
                            // Up to 75 codes, or any number with an individual login, are listed
                            // inline, stopping at the first blank entry: {"B1","B2",""} gives "
                            // and several3.branchcode in ( 'B1','B2' ) ".
                            if (loVelmera.gaSubbranchho.Length <= 75 || loVelmera.gnIndividuallogin == 1)
                            {
                                lcbranchstring = " and several3.branchcode in ( ";
                                for (y = 0; y <= loVelmera.gaSubbranchho.Length - 1; y++)
                                {
                                    lcbranchstring = lcbranchstring + "'" + EscapeSqlLiteral(loVelmera.gaSubbranchho[y]) + "'";

                                    if (y + 1 <= loVelmera.gaSubbranchho.Length - 1)
                                    {
                                        if (loVelmera.gaSubbranchho[y + 1].Trim() != string.Empty)
                                        {
                                            lcbranchstring += ",";
                                        }
                                        else
                                        {
                                            lcbranchstring += " ) ";
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Longer lists are replaced by a subquery over cr.clientbranch for
                                // this firm, with the session user id as the client code.
                                lcbranchstring = " and several3.branchcode in ( ";
                                lcbranchstring = lcbranchstring + " select c.branchcode from cr.clientbranch c where c.firmnumber = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "'" + " and c.clientcode = '" + EscapeSqlLiteral(loVelmera.gcUserid) + "'";
                                lcbranchstring += ")";
                            }
                        }
                        else
                        {

                            // Without sub-branch access only the single branch in gcBranchcode
                            // matches.
                            lcbranchstring = " and several3.branchcode = '" + EscapeSqlLiteral(loVelmera.gcBranchcode) + "'";
                        }
                    }
                }
                #endregion

                #region build sql

                if (Math.Abs(tnAngleselection) == 1001)
                {
                    lcSql = "select several3.acttempcode, several3.acttype, several3.actno, several3.actname, several3.earlybookingtype, ";
                    lcSql += "several3.culturecode, several3.branchcode, several3.lantempcode, several3.boxtempcode, several3.invlantempcode, ";
                    lcSql += "several3.invboxtempcode, several3.terminalcode, several3.exchgcode, several3.booktypecode, several3.deliveryno, ";
                    lcSql += "several3.invne, several3.invhd, several3.invne + several3.invhd as invno, several3.booklangcode, several3.bookformat, ";
                    lcSql += "several3.lanfooter, several3.terminaltype, several3.boxfooter, several3.shiptocode, several3.description, ";
                    lcSql += "several3.wordingcode, several3.historytempcode, several3.frompress, several3.langname, several3.boxname, ";
                    lcSql += "several3.invoicename, 'y' as selected, several3.batchdate, several3.deliverqty, several3.cdeliverqty ";
                    lcSql += "\r";
                    lcSql += "from lad.history several3 ";
                    lcSql += "\r";
                    lcSql = lcSql + "where several3.firmnumber = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "'";
                    // The range or caller filter, then the branch text, follow the firm condition,
                    // so tcMainstring must start with its own connector.
                    lcSql = lcSql + "\r" + lcwherestring + lcbranchstring;
                }

                #endregion


                loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(loTable);
                loVelmera.gcErrormessage = "No of records returned :" + loTable.Rows.Count.ToString();

                // Closed here and then also disposed in the finally block.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                    loVelmera.gcConn.Close();
                return loTable;
            }
            catch (Exception ex)
            {
                int lnLinenumber = 0;

                if (Regex.IsMatch(ex.StackTrace, @"line"))
                {
                    if (Regex.Match(ex.StackTrace, @"line").Index > 0)   //have to check for index and <> -1 both
                    {
                        // Converted to int, as in getAccountlisttable, so the message shows 0 when
                        // the extraction is skipped.
                        lnLinenumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loVelmera.gcErrormessage = "Error: " + ex.Message + System.Environment.NewLine + "Method Name:" + MethodBase.GetCurrentMethod().Name + " Line:" + lnLinenumber.ToString();

                if (loVelmera.gcConn.State == ConnectionState.Open)
                    loVelmera.gcConn.Close();

                // Logged under the literal tag "6" with the stack trace, message, firm, user id
                // joined with IP, and SQL.
                loVelmera.WriteToErrorLog("6", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, lcSql);
                return null;
            }
            finally
            {
                //Close the connection;
                if (loVelmera.moDataadapter != null)
                {
                    // Runs on every exit and leaves moDataadapter and gcConn null, so the session
                    // needs a new connection before its next query.
                    loVelmera.moDataadapter.Dispose();
                    loVelmera.moDataadapter = null;
                }

                if (loVelmera.gcConn != null)
                {
                    loVelmera.gcConn.Dispose();
                    loVelmera.gcConn = null;
                }
            }
        }
        #endregion
        #region Method for Firm Rights
        /// <summary>
        /// Returns firm rights rows under the column names firmnumber, clientcode, firmrightscode
        /// and firmname. Selection 1 returns the rights of the session user, 2 those of the user
        /// named by tcOperator, and any other value every row of cr.clientfirmrights.
        /// </summary>
        public DataTable getFirmrights(int tnAngleselection, string tcOperator, Velmera.ldclasslibrary loVelmera)
        {
            DataTable loDataTable = new DataTable();
            string lcSql = string.Empty;
            try
            {
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "Oracle Connection Failed."; //Connection Problem
                    return null;
                }

                if (Environment.Is64BitOperatingSystem & !Environment.Is64BitProcess)
                {
                    loVelmera.gcErrormessage = "Pls install the 32 Bit Oracle Client."; //Connection Problem
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                        loVelmera.gcConn.Close();
                    return null;
                }

                if (tnAngleselection == 1)
                {
                    lcSql = "";
                    // The active-status test sits in the join condition, so a right on an inactive
                    // or unknown firm is still returned, with firmname ' ' from nvl; rows are
                    // ordered by fir.nodename.
                    lcSql = lcSql + "Select fr.firmnumber,fr.clientcode,fr.firmrightscode ,nvl(fir.firmname,' ') AS firmname ";
                    lcSql = lcSql + "from cr.clientfirmrights fr ";
                    lcSql = lcSql + "LEFT OUTER JOIN cr.firm FIR ON FR.firmnumber = FIR.firmnumber ";
                    lcSql = lcSql + "AND fir.firmstatusactive=1 where fr.clientcode = '" + EscapeSqlLiteral(loVelmera.gcUserid) + "'";
                    lcSql = lcSql + "\r";
                    lcSql = lcSql + "order by fir.nodename";
                }
                else if (tnAngleselection == 2)
                {

                    // Starts from the hr.PRF_USER row whose userid is tcOperator. A user with no
                    // rights still yields one row, where decode puts the username in firmnumber
                    // and ' ' in firmrightscode, while firmname stays null. clientcode comes first
                    // here, but the column names match the other selections.
                    lcSql = "";
                    lcSql = lcSql + "select ";
                    lcSql = lcSql + "adm.username as clientcode, ";
                    lcSql = lcSql + "decode( nanm.firmnumber, NULL, adm.username, nanm.firmnumber ) as firmnumber, ";
                    lcSql = lcSql + "decode( nanm.firmrightscode, NULL, ' ', nanm.firmrightscode ) as firmrightscode, ";
                    lcSql = lcSql + "FIR.FIRMNAME as firmname ";
                    lcSql = lcSql + "from hr.PRF_USER adm ";
                    lcSql = lcSql + "left outer join cr.clientfirmrights nanm on nanm.clientcode = adm.username ";
                    lcSql = lcSql + "LEFT OUTER JOIN cr.firm FIR ON NANM.firmnumber = FIR.firmnumber ";
                    lcSql = lcSql + "where adm.userid = '" + EscapeSqlLiteral(tcOperator) + "'";
                    lcSql = lcSql + "\r";
                    lcSql = lcSql + "order by FIR.firmname";
                }
                else
                {
                    // Every rights row of every client, unfiltered and unordered, with firmname
                    // fixed at ' '.
                    lcSql = "";
                    lcSql = lcSql + "select fr.firmnumber,fr.clientcode,fr.firmrightscode ,' ' AS firmname ";
                    lcSql = lcSql + "from cr.clientfirmrights fr ";
                }
                loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);

                loVelmera.moDataadapter.Fill(loDataTable);

                loVelmera.gcErrormessage = "No of records returned :" + loDataTable.Rows.Count.ToString();

                // Closed on success here and disposed again in the finally block.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                    loVelmera.gcConn.Close();

                return loDataTable;
            }
            catch (Exception ex)
            {
                string lcLinenumber = string.Empty;

                if (Regex.IsMatch(ex.StackTrace, "line"))
                {
                    if (Regex.Match(ex.StackTrace, "line").Index > 0)   //have to check for index and <> -1 both
                    {
                        lcLinenumber = Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value;
                    }
                }
                loVelmera.gcErrormessage = "Error: " + ex.Message + System.Environment.NewLine + "Method Name:" + MethodBase.GetCurrentMethod().Name + " Line:" + lcLinenumber;
                if (loVelmera.gcConn.State == ConnectionState.Open)
                    loVelmera.gcConn.Close();

                // Logged under the literal tag "7" with the same fields as the other methods.
                loVelmera.WriteToErrorLog("7", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, lcSql);
                return null;
            }
            finally
            {
                //Close the connection;
                if (loVelmera.moDataadapter != null)
                {
                    // Runs on every exit and leaves moDataadapter and gcConn null, so a new
                    // connection is needed before the next query.
                    loVelmera.moDataadapter.Dispose();
                    loVelmera.moDataadapter = null;
                }

                if (loVelmera.gcConn != null)
                {
                    loVelmera.gcConn.Dispose();
                    loVelmera.gcConn = null;
                }
            }
        }
        #endregion
        #endregion
        #region sql literal helper

        /// <summary>
        /// Doubles each single quote so that a value can sit inside a quoted SQL literal, so ab'c
        /// becomes ab''c. A null value comes back as null, which C# concatenation turns into
        /// nothing between the quotes.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            if (tcValue == null)
                return null;
            return tcValue.Replace("'", "''");
        }

        #endregion

    } // end of main class
} // end of namespace
