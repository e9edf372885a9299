/*
 * Two lookups in the partial library class read Oracle data through the shared connection gcConn
 * and adapter field moDataadapter, and report their outcome through gcErrormessage.
 * checklockstatus decides whether a posting may go ahead against the calock table, returning 1 to
 * allow it and 0 to refuse it, while getsetupparameters returns one table of configuration counts
 * and database-function results for the current firm and financial year. Both need gcConn to be
 * open already and stop early in a 32-bit process on a 64-bit system. Both close gcConn when they
 * fail that check or throw an exception, so callers must reopen it before calling either method
 * again.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Renci.SshNet;
using Renci.SshNet.Common;
using Oracle.ManagedDataAccess.Client;
using System.Net.Mail;
using Microsoft.VisualBasic;

namespace Velmera
{
    public partial class ldclasslibrary
    {
        /// <summary>
        /// Returns 1 when no lock applies and 0 when the check fails or an error occurs, with
        /// gcErrormessage holding the reason. In history mode (tlFinance false), any matching row
        /// whose lock column is non-null means the period is locked. In finance mode, the date is
        /// compared with the lock date in the first matching row, but only for CASHLOCK,
        /// PURCHASELOCK and SALESLOCK. Any other valid column name passes the switch and returns 1.
        /// </summary>
        public int checklockstatus(string tcFieldname, string tcExchange, string tcBooktypecode, int tnVallan, string tcDbfalias, DateTime tdFinancedate, bool tlFinance)
        {
            string lcQry = string.Empty;
            DataTable loDatatable;
            try
            {
                //check for the database connection state
                if (gcConn.State != ConnectionState.Open)
                {
                    // The connection is left as it is, and the 0 result plus this message is the
                    // only signal to the caller.
                    gcErrormessage = "Database not connected";
                    return 0;
                }

                //check operating system
                if (Environment.Is64BitOperatingSystem)
                {
                    //check whether current process is 64 bit or not
                    if (!Environment.Is64BitProcess)
                    {
                        // Unlike the disconnected case, this path also closes gcConn, so every
                        // later call returns "Database not connected" until the caller reopens it.
                        gcErrormessage = "The application should be built as 64 bit application";
                        //close the database connection
                        if (gcConn.State == ConnectionState.Open)
                        {
                            gcConn.Close();
                        }
                        return 0;
                    }
                }

                //the field name goes into the query as a column name, so only a plain identifier is accepted
                if (string.IsNullOrEmpty(tcFieldname) || !Regex.IsMatch(tcFieldname, "^[A-Za-z_][A-Za-z0-9_]*$"))
                {
                    // For example, CASHLOCK passes, while CASHLOCK; or 1LOCK is rejected before
                    // any SQL is built.
                    gcErrormessage = "Invalid field name";
                    return 0;
                }

                loDatatable = new DataTable();
                // The history query filters out null lock values in SQL, so the mere presence of a
                // row means the period is locked.
                if (!(tlFinance))
                {
                    //for history lock check
                    lcQry = " Select " + tcFieldname + " from calock ";
                    lcQry = lcQry + " where firmnumber = :firmnumber";
                    // An int renders as digits with an optional minus sign, so splicing it into
                    // the text adds no quotes or keywords.
                    lcQry = lcQry + " and exchangecode = :exchangecode" + " and vallan =" + tnVallan.ToString() + " ";
                    lcQry = lcQry + " and booktypecode = :booktypecode" + " and " + tcFieldname + " is not null";
                }
                else
                {
                    //For finance lock check
                    lcQry = " Select " + tcFieldname + " from calock ";
                    lcQry = lcQry + " where firmnumber = :firmnumber";
                    lcQry = lcQry + " and exchangecode = :exchangecode" + " and vallan =" + tnVallan.ToString() + " ";
                    // Rows with a null lock date are kept here, and the switch below treats a null
                    // as no lock.
                    lcQry = lcQry + " and booktypecode = :booktypecode";
                }

                moDataadapter = new OracleDataAdapter(lcQry, gcConn);
                // With BindByName, the three parameters are matched to :firmnumber, :exchangecode
                // and :booktypecode by name rather than by the order they were added.
                moDataadapter.SelectCommand.BindByName = true;
                // A null argument is sent as DBNull, and an equality test against NULL matches no
                // rows, so a null firm, exchange or book type gives an empty result and an allowed
                // posting.
                moDataadapter.SelectCommand.Parameters.Add("firmnumber", (object)gcFirmnumber ?? DBNull.Value);
                moDataadapter.SelectCommand.Parameters.Add("exchangecode", (object)tcExchange ?? DBNull.Value);
                moDataadapter.SelectCommand.Parameters.Add("booktypecode", (object)tcBooktypecode ?? DBNull.Value);
                moDataadapter.Fill(loDatatable);
                // No calock row for this firm, exchange, vallan and book type means no lock is
                // configured, so the posting is allowed.
                if (loDatatable.Rows.Count == 0)
                {
                    if (loDatatable != null)
                    {
                        loDatatable.Dispose();
                        loDatatable = null;
                    }
                    return 1;
                }

                if (!(tlFinance))
                {
                    if (loDatatable.Rows.Count > 0)
                    {
                        gcErrormessage = "Validation failed; contravened the lock period";
                        if (loDatatable != null)
                        {
                            loDatatable.Dispose();
                            loDatatable = null;
                        }
                        return 0;
                    }
                }
                else
                {
                    // Only the first row is inspected when several rows match. The upper-cased
                    // name picks the case, and the column is then read by that same upper-case
                    // name.
                    switch (tcFieldname.ToUpper().Trim())
                    {
                        case "CASHLOCK":
                            if (!(Convert.IsDBNull(loDatatable.Rows[0]["CASHLOCK"])))
                            {
                                // A date on or before the lock date is refused. With CASHLOCK at
                                // 31 Mar, a 31 Mar entry returns 0 and a 1 Apr entry reaches the
                                // success path.
                                if ((tdFinancedate <= Convert.ToDateTime(loDatatable.Rows[0]["CASHLOCK"])))
                                {
                                    gcErrormessage = "Validation failed; contravened the lock period";
                                    if (loDatatable != null)
                                    {
                                        loDatatable.Dispose();
                                        loDatatable = null;
                                    }
                                    return 0;
                                }
                            }
                            // A null lock date falls through to the success path below.
                            break;
                        case "PURCHASELOCK":
                            if (!(Convert.IsDBNull(loDatatable.Rows[0]["PURCHASELOCK"])))
                            {
                                if ((tdFinancedate <= Convert.ToDateTime(loDatatable.Rows[0]["PURCHASELOCK"])))
                                {
                                    gcErrormessage = "Validation failed; contravened the lock period";
                                    if (loDatatable != null)
                                    {
                                        loDatatable.Dispose();
                                        loDatatable = null;
                                    }
                                    return 0;
                                }
                            }
                            break;
                        case "SALESLOCK":
                            if (!(Convert.IsDBNull(loDatatable.Rows[0]["SALESLOCK"])))
                            {
                                if (tdFinancedate <= Convert.ToDateTime(loDatatable.Rows[0]["SALESLOCK"]))
                                {
                                    gcErrormessage = "Validation failed; contravened the lock period";
                                    if (loDatatable != null)
                                    {
                                        loDatatable.Dispose();
                                        loDatatable = null;
                                    }
                                    return 0;
                                }
                            }
                            break;
                    }
                }

                // The message is cleared on success so that a message left by an earlier failed
                // call is not mistaken for this call's result.
                gcErrormessage = "";
                if (loDatatable != null)
                {
                    loDatatable.Dispose();
                    loDatatable = null;
                }
                return 1;
            }
            catch (Exception ex)
            {
                // The line number is taken from the first "line N" text in the stack trace and
                // stays 0 when the trace has no such text or it appears at position 0.
                int linenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, "line [0-9]+"))
                {
                    if (Regex.Match(ex.StackTrace, "line [0-9]+").Index > 0)
                    {
                        linenumber = Convert.ToInt32(Regex.Match(ex.StackTrace, "line ([0-9]+)").Groups[1].Value);
                    }
                }
                gcErrormessage = ("Error: " + ex.Message) + System.Environment.NewLine + "Method: " + MethodBase.GetCurrentMethod().Name + System.Environment.NewLine + "Linenumber: " + (linenumber.ToString());
                // Closing here, before logging, means the caller must reopen gcConn after any
                // exception.
                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }
                // The user id and login IP are joined into one field, and the query text is logged
                // so the failing SQL can be seen.
                WriteToErrorLog("Checklockstatus.", ex.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, lcQry);
                return 0;
            }
        }


        /// <summary>
        /// Returns the filled table, or null when gcConn is not open, when running as a 32-bit
        /// process on a 64-bit system, or when an exception occurs. gcErrormessage reports which
        /// case applied.
        /// </summary>
        public DataTable getsetupparameters(int tnDatasessionid, int tnAngleselection)
        {
            string lcQry = string.Empty;
            try
            {
                //check for the database connection state
                if (gcConn.State != ConnectionState.Open)
                {
                    gcErrormessage = "Database not connected";
                    return null;
                }

                //check operating system
                if (Environment.Is64BitOperatingSystem)
                {
                    //check whether current process is 64 bit or not
                    if (!Environment.Is64BitProcess)
                    {
                        gcErrormessage = "The application should be built as 64 bit application";
                        //close the database connection
                        if (gcConn.State == ConnectionState.Open)
                        {
                            gcConn.Close();
                        }
                        return null;
                    }
                }
				

                DataTable loDatatable = new DataTable();

                lcQry = string.Empty;
                // Each join condition below tests only a flag in SMCONFIGSETUP and not the joined
                // table, so when the flag is 1 every row of that table joins, and when it is 0 the
                // joined columns are null. A nonzero count therefore shows the flag is set and the
                // table has rows, while zero means the flag is off or the table is empty.
                lcQry +=" SELECT COUNT(TBLCOLOREDIT.COLORTYPECODE) AS COLOUREDITCALL";
                lcQry +=" ,COUNT(TBLVATRATES.VATPERCENTAGE) VATPERCENTAGE";
                lcQry +=" ,COUNT(TBLWITHHOLDING.WHVEHICLECODE) WITHHOLDING";
                lcQry +=" ,COUNT(TBLHPINSTALLMENT.INSCODE) INSTALLMENTFLAG";
                lcQry +=" ,COUNT(TBLSTOCKSTATUS.STCSTATUSCODE) STOCKSTATUS";
                lcQry +=" ,COUNT(TBLCOLOURMASTER.COLORCODE) COLORMASTER";
                lcQry +=" ,COUNT(TBLCOLOURASSIGN.COLPAYCATEG)COLORASSIGN";
                lcQry +=" ,(";
                // Each SETUPDEF column is a scalar subquery that calls a database function on
                // DUAL. It holds that function's result, or null when the function returns null
                // and the WHERE clause leaves no row.
                lcQry +=" SELECT COMBO_STR AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry +=" SELECT NVL(CF_SM_RATES(),NULL) AS COMBO_STR FROM DUAL) WHERE COMBO_STR IS NOT NULL";
                lcQry +=" ) SETUPDEF_1";
                lcQry +=" ,(";
                lcQry +=" SELECT COMBOPAY_STR AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry +=" SELECT NVL(CF_PAYCAT(),NULL) AS COMBOPAY_STR FROM DUAL) WHERE COMBOPAY_STR IS NOT NULL";
                lcQry +=" ) SETUPDEF_2";
                lcQry +=" ,(";
                lcQry +=" SELECT COMBOFIN_STR AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry +=" SELECT NVL(CF_FINANCER(),NULL) AS COMBOFIN_STR FROM DUAL) WHERE COMBOFIN_STR IS NOT NULL";
                lcQry +=" ) SETUPDEF_3";
                lcQry +=" ,(";
                lcQry +=" SELECT LOGIN AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry +=" SELECT NVL(CF_CHECK_LOGINLIMIT(),NULL) AS LOGIN FROM DUAL) WHERE LOGIN IS NOT NULL";
                lcQry +=" ) SETUPDEF_4";
                lcQry +=" ,(";
                lcQry +=" SELECT COMBO_STR AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry +=" SELECT NVL(CF_AIRSTACK(),NULL) AS COMBO_STR FROM DUAL) WHERE COMBO_STR IS NOT NULL";
                lcQry +=" ) SETUPDEF_5";
                lcQry +=" ,(";
                lcQry +=" SELECT SAVINGSACCRESULT AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry +=" SELECT NVL(CF_SAVINGSACC_PARAM(),NULL) AS SAVINGSACCRESULT FROM DUAL) WHERE SAVINGSACCRESULT IS NOT NULL";
                lcQry +=" ) SETUPDEF_6";
                lcQry +=" ,(SELECT KEY AS KEY_VALUE_PAIRS FROM (SELECT NVL('', NULL)AS KEY FROM DUAL) WHERE KEY IS NOT NULL) SETUPDEF_7";
                lcQry +=" ,(SELECT KEY AS KEY_VALUE_PAIRS FROM (SELECT NVL('', NULL)AS KEY FROM DUAL) WHERE KEY IS NOT NULL) SETUPDEF_8";
                lcQry +=" ,(SELECT KEY AS KEY_VALUE_PAIRS FROM (SELECT NVL('', NULL)AS KEY FROM DUAL) WHERE KEY IS NOT NULL) SETUPDEF_9";
                lcQry +=" ,(";
                lcQry +=" SELECT OCSVT_STR AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry +=" SELECT NVL(CF_OCSVEHICLETYPE(),NULL) AS OCSVT_STR FROM DUAL) WHERE OCSVT_STR IS NOT NULL";
                lcQry +=" ) SETUPDEF_10";
                lcQry +=" ,(";
                lcQry +=" SELECT VTRADE_STR AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry +=" SELECT NVL(CF_VEH_TRADE_RATES(),NULL) AS VTRADE_STR FROM DUAL) WHERE VTRADE_STR IS NOT NULL";
                lcQry +=" ) SETUPDEF_11";
                lcQry +=" ,(";
                lcQry +=" SELECT BOOKINGSTATUSCODE AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry += " SELECT DISTINCT NVL(CF_BOOKINGSTATUS(),NULL)  AS BOOKINGSTATUSCODE FROM DUAL) WHERE BOOKINGSTATUSCODE IS NOT NULL";
                lcQry +=" ) SETUPDEF_12";
                lcQry +=" ,(";
                lcQry +=" SELECT ALTEORDERDOCTYPECODE AS KEY_VALUE_PAIRS FROM";
                lcQry +=" (";
                lcQry += " SELECT NVL(CF_GET_BOOKTYPEFORORDER(),NULL) AS ALTEORDERDOCTYPECODE FROM DUAL)";
                lcQry +=" WHERE ALTEORDERDOCTYPECODE IS NOT NULL";
                lcQry +=" ) SETUPDEF_13  FROM SMCONFIGSETUP TABSMCS";
                // These are left outer joins, so a setup row still appears when a flag is off or a
                // joined table is empty; only the counts above change.
                lcQry +=" LEFT OUTER JOIN TABLCOLOREDIT TBLCOLOREDIT ON TABSMCS.COLOREDITPRICECALLCHOICE = 1";
                lcQry +=" LEFT OUTER JOIN TABLVATRATES TBLVATRATES ON TABSMCS.CONFIGSETUPYNSALEPURCHASEEXC = 1";
                lcQry +=" LEFT OUTER JOIN TABLWITHHOLDING TBLWITHHOLDING ON TABSMCS.CONFIGSETUPYNWITHHOLDING = 1";
                lcQry +=" LEFT OUTER JOIN TABLHPINSTALLMENT TBLHPINSTALLMENT ON TABSMCS.CONFIGSETUPYNHPMULTINSTALLMENTS = 1";
                lcQry +=" LEFT OUTER JOIN TABLSTOCKSTATUS TBLSTOCKSTATUS ON TABSMCS.CONFIGSETUPYNSTKMODSMGR = 1";
                lcQry +=" LEFT OUTER JOIN TABLCOLOURMASTER TBLCOLOURMASTER ON TABSMCS.CONFIGSETUPYNCMMODSMGR = 1";
                lcQry +=" LEFT OUTER JOIN TABLCOLOURASSIGN TBLCOLOURASSIGN ON TABSMCS.CONFIGSETUPYNCMMODASGN = 1";
                // The firm and year come from the shared gcFirmnumber and gcFinancialyear fields,
                // bound by name as in checklockstatus, so those fields must be set before this
                // call.
                lcQry = lcQry + " WHERE FIRMNUMBER = :firmnumber";
                lcQry = lcQry + " AND FINANCIALYEAR = :financialyear";

                moDataadapter = new OracleDataAdapter(lcQry, gcConn);
                moDataadapter.SelectCommand.BindByName = true;
                moDataadapter.SelectCommand.Parameters.Add("firmnumber", (object)gcFirmnumber ?? DBNull.Value);
                moDataadapter.SelectCommand.Parameters.Add("financialyear", (object)gcFinancialyear ?? DBNull.Value);
                // Fill adds rows to the newly created table, so the result holds only this query's
                // rows.
                moDataadapter.Fill(loDatatable);
                if (loDatatable.Rows.Count == 0)
                {
                    gcErrormessage = "Setup parameters missing";
                }
                else
                {
                    // On success gcErrormessage is not emptied but holds the row count as text,
                    // for example "1", so callers must not treat a non-empty message here as an
                    // error.
                    gcErrormessage = "" + loDatatable.Rows.Count.ToString();
                }
                return loDatatable;
            }
            catch (Exception ex)
            {
                // The line number is found the same way as in checklockstatus: digits from the
                // first "line N" in the stack trace, otherwise 0.
                int linenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, "line [0-9]+"))
                {
                    if (Regex.Match(ex.StackTrace, "line [0-9]+").Index > 0)
                    {
                        linenumber = Convert.ToInt32(Regex.Match(ex.StackTrace, "line ([0-9]+)").Groups[1].Value);
                    }
                }
                gcErrormessage = ("Error: " + ex.Message) + System.Environment.NewLine + "Method: " + MethodBase.GetCurrentMethod().Name + System.Environment.NewLine + "Linenumber: " + (linenumber.ToString());
                // Unlike checklockstatus, the user field is logged as a single space, and the log
                // is written before the connection is closed.
                WriteToErrorLog( "getsetupparameters.", ex.StackTrace, gcErrormessage, gcFirmnumber, " ", lcQry);
                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }
                // A null return with a message starting "Error:" distinguishes an exception from
                // the earlier null returns for a closed connection or a 32-bit process.
                return null;
            }
        }
    }
}
