/*
 * Builds one of several Oracle queries over branchmaster for the firm held in loVelmera, runs it
 * through an OracleDataAdapter into a DataTable, and reports the outcome in
 * loVelmera.gcErrormessage. tnAngleselection picks the result shape: a leading blank row, branches
 * joined to the firm's folder name, a plain branch list, or a blank row plus a marker column. The
 * caller must pass loVelmera with gcConn already open. The finally block disposes that connection
 * and the adapter and sets both to null on every path, including the early returns, so each call
 * needs a fresh connection. The method returns null on any failure.
 */
using Velmera;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using System.Security;

namespace AldeRia
{
    public partial class ldclasslibrary : BLL.BllDisposable
    {

        #region getBranchmaster
        /// <summary>
        /// branchmaster,
        /// </summary>
        /// <param name="tnAngleselection"></param>     
        /// <param name="tnDatasessionid"></param>        
        /// <param name="tcDbfalias"></param>        
        /// <param name="tcMainstring"></param>        
        /// <param name="tcSubstring"></param>        
        /// <param name="tcBackend"></param>        
        /// <param name="loVelmera"></param>        
        public DataTable getBranchmaster(int tnAngleselection
            , int tnDatasessionid
            , string tcDbfalias
            , string tcMainstring
            , string tcSubstring
            , string tcBackend
            , Velmera.ldclasslibrary loVelmera
            )
        {
            DataTable dt = new DataTable();
            string lcSql = string.Empty;

            try
            {
                // The closed-connection check runs first, so no query is built without a usable
                // connection, and the finally block still disposes the connection.
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "DB Connection should be in open state";
                    return null;
                }

                // Check For 64-bit Environment
                if (Environment.Is64BitOperatingSystem == true)
                {
                    // Return If parent project is not build in 64-bit //
                    if (Environment.Is64BitProcess == false)
                    {
                        loVelmera.gcErrormessage = "Project should be build for 64-bit";
                        if (loVelmera.gcConn.State == ConnectionState.Open)
                        {
                            loVelmera.gcConn.Close();
                        }
                        return null;
                    }
                }

                string lcBranchfilter = string.Empty;
                // The returned filter is appended straight after the other conditions in every
                // branch, so it must be empty or start with its own connective.
                lcBranchfilter = loVelmera.Loginoperatorfilter("branchmaster", "branchcode", 0, true);

                switch (tnAngleselection)
                {
                    // A blank row from dual is unioned with the firm's branches. branchcode != ' '
                    // drops stored rows whose code is a single space, so only the added row is
                    // blank.
                    case 1:
                        // Branch //
                        lcSql = "select ' ' as addr1,";
                        lcSql += "' ' as addr2,";
                        lcSql += "' ' as addr3,";
                        lcSql += "' ' as addressfax,";
                        lcSql += "' ' as branchcode,";
                        lcSql += "' ' as branchdesc,";
                        lcSql += "' ' as branchmail,";
                        lcSql += "' ' as branchphone,";
                        lcSql += "' ' as city,";
                        lcSql += "' ' as country,";
                        lcSql += "' ' as pincode from dual";
                        lcSql += "\n union all select addr1,addr2,addr3,addressfax,branchcode,branchdesc,branchmail,branchphone,city,country,pincode from branchmaster";
                        lcSql += " where firmnumber='" + loVelmera.gcFirmnumber + "'";
                        lcSql += " and branchcode != ' '" + lcBranchfilter;
                        lcSql += " order by branchdesc";
                        break;

                    // Subquery b holds the firm's foldername. The left join on 1=1 copies that
                    // value onto every branch row. If the firm has no branches, one row remains
                    // with null branch columns. If the firm is missing from firmmaster, no rows
                    // come back.
                    case 2:
                        // Table Combined with Filter formula //
                        lcSql = "SELECT * FROM (";
                        lcSql += " select foldername from firmmaster where firmnumber='" + loVelmera.gcFirmnumber + "'";
                        lcSql += " )b";
                        lcSql += " left join";
                        lcSql += " (";
                        // Trailing spaces are trimmed here only; the other cases return columns as
                        // stored.
                        lcSql += " select rtrim(addr1) as addr1,rtrim(addr2) as addr2,rtrim(addr3) as addr3,rtrim(addressfax) as addressfax,rtrim(branchcode) as branchcode,rtrim(branchdesc) as branchdesc,rtrim(branchmail) as branchmail,rtrim(branchphone) as branchphone,rtrim(city) as city,rtrim(country) as country,rtrim(pincode) as pincode";
                        lcSql += " from branchmaster";
                        lcSql += " where " + "firmnumber='" + loVelmera.gcFirmnumber + "'" + lcBranchfilter + " ";
                        lcSql += " order by addr1";
                        lcSql += " )z on 1=1";
                        // This outer order by branchdesc sets the final row order, not the inner
                        // order by addr1.
                        lcSql += " order by branchdesc";
                        break;

                    // Selections 3 to 7 share the same untrimmed list of branches sorted by
                    // description.
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        lcSql = "select addr1,addr2,addr3,addressfax,branchcode,branchdesc,branchmail,branchphone,city,country,pincode from branchmaster where firmnumber='";
                        lcSql = lcSql + loVelmera.gcFirmnumber + "'" + lcBranchfilter + " order by branchdesc";
                        break;

                    // Column a is 'x' on the added blank row and ' ' on real branch rows, so
                    // callers can tell the blank row apart.
                    case 8:
                        // Blank Row //
                        lcSql = "Select 'x' as a, ' ' as addr1,' ' as addr2,' ' as addr3,' ' as addressfax,' ' as branchcode,' ' as branchdesc,' ' as branchmail,' ' as branchphone,' ' as city,' ' as country,' ' as pincode from dual";
                        lcSql += "\n union all select ' ',addr1,addr2,addr3,addressfax,branchcode,branchdesc,branchmail,branchphone,city,country,pincode from branchmaster";
                        lcSql += " Where firmnumber='" + loVelmera.gcFirmnumber + "' and branchcode != ' '";
                        lcSql += lcBranchfilter;
                        lcSql += " ORDER BY branchdesc";
                        break;

                    // Any other selection leaves lcSql empty, so the fill gets no query text.
                    default:
                        break;
                }

                loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(dt);

                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }

                // On success the message holds the row count. For example, seven filled rows give
                // "Rows Affected 7".
                loVelmera.gcErrormessage = "Rows Affected " + dt.Rows.Count.ToString();
                return dt;
            }
            catch (Exception loEx)
            {
                string lcMethodName = string.Empty;
                // A method suffix is taken only when "at AldeRia" appears after the first
                // character of the trace. It is the trace from six characters past that match to
                // the end. For example, a match at index 12 gives the text from index 18 onward.
                if (Regex.IsMatch(loEx.StackTrace, "at AldeRia"))
                {
                    if (Regex.Match(loEx.StackTrace, "at AldeRia").Index > 0)
                    {
                        lcMethodName = loEx.StackTrace.Substring(loEx.StackTrace.IndexOf("at AldeRia", 0) + 6);
                    }
                }
                loVelmera.gcErrormessage = "Error Message: " + loEx.Message + Environment.NewLine + "Method Name: " + MethodBase.GetCurrentMethod().Name + " " + lcMethodName;
                // The log receives the SQL built so far, which is empty if the failure came before
                // a case ran.
                loVelmera.WriteToErrorLog("getBranchmaster", loEx.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, "", lcSql);

                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                return null;
            }
            finally
            {
                if (loVelmera.moDataadapter != null)
                {
                    loVelmera.moDataadapter.Dispose();
                }
                // The field is reset to null even when it was already null, so loVelmera never
                // keeps a disposed adapter.
                loVelmera.moDataadapter = null;
                if (loVelmera.gcConn != null)
                {
                    loVelmera.gcConn.Dispose();
                }
                // gcConn is left null after every call, so the next call must be given a new open
                // connection.
                loVelmera.gcConn = null;
            }
        }
        #endregion
    }
}
