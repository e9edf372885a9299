/*
 * Runs an Oracle query that lists distinct client codes with their banking value, restricted by
 * per-user branch, sub-HO and family-type filters held on the Velmera object. The shared
 * connection must already be open: every path closes it, and the finally block disposes both it
 * and the data adapter and clears them. Filter fragments are built as SQL text, with quotes in
 * each value doubled by the escape helper, then appended after the caller's main string. On
 * failure the method returns null, fills gcErrormessage, and writes an error log entry that
 * includes the SQL built so far.
 */
using System;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace financialstatement
{
    public partial class financestmt : BLL.BllDisposable
    {
        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, and turns null
        /// into an empty string; for example O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeSqlLiteral(string tcValue)
        {
            return (tcValue ?? string.Empty).Replace("'", "''");
        }

        /// <summary>
        /// A caller must hand in a Velmera object whose gcConn is open, and must supply a new
        /// connection before calling again, because gcConn is null once this returns.
        /// </summary>
        public System.Data.DataTable getClientsubInformation(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcMainstring, string tcSubstring, Velmera.ldclasslibrary loVelmera)
        {
            string lcSql = string.Empty;
            try
            {
                // The method never opens the connection itself, so a closed connection ends the
                // call here with a message and a null result.
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "Firms found are not accessible. Please check data configuration";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is refused, and the connection is closed before
                // returning null.
                if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    loVelmera.gcErrormessage = "Cannot Run 32 Bit on a 64 Bit operating system";
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    return null;
                }
                var loDatatable = default(DataTable);
                string lcSubbranchfilter = "";
                string lcFamilyfilter = "";
                // Branch filters apply only when gcBranchid starts with "2" and is not the one
                // excluded id; otherwise both filter strings stay empty and add nothing to the
                // query.
                if (loVelmera.gcBranchid.Substring(0, 1) == "2")
                {
                    if (loVelmera.gcBranchid != "2290016E")
                    {
                        if (loVelmera.gnSubho == 1)
                        {
                            int i = 0;
                            // The loop joins entries with OR and stops at the first blank one; for
                            // example {"A","B",""} gives " AND ( INSTR(subho,'A')>0 OR
                            // INSTR(subho,'B')>0 )".
                            lcSubbranchfilter = " AND (";
                            for (i = 0; i <= loVelmera.gaSubbranchho.Length - 1; i++)
                            {
                                lcSubbranchfilter = lcSubbranchfilter + " INSTR(subho,'" + EscapeSqlLiteral(loVelmera.gaSubbranchho[i]) + "')>0";
                                // Looking one entry ahead decides between adding OR and closing
                                // the parenthesis, which keeps a trailing OR out of the SQL.
                                if ((i + 1) <= loVelmera.gaSubbranchho.Length - 1)
                                {
                                    if (loVelmera.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcSubbranchfilter = lcSubbranchfilter + " OR";
                                    }
                                    else
                                    {
                                        lcSubbranchfilter = lcSubbranchfilter + " )";
                                        break;
                                    }
                                }
                            }
                            // Any one flag set to 1 starts the family filter, but inside the loop
                            // only the first matching flag in the if-chain picks the column;
                            // relationship is the fallback.
                            if (loVelmera.gnFamilyfilter == 1 | loVelmera.gnSubFamilyfilter == 1 | loVelmera.gnDealerfilter == 1 | loVelmera.gnTeamleaderfilter == 1 | loVelmera.gnIntroducerfilter == 1 | loVelmera.gnRelationshipfilter == 1 | loVelmera.gnCurDealerfilter == 1 | loVelmera.gnCrossdealerfilter == 1)
                            {
                                i = 0;
                                lcFamilyfilter += " AND (";
                                for (i = 0; i <= loVelmera.gaSubbranchcode.Length - 1; i++)
                                {
                                    if (loVelmera.gnFamilyfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + " INSTR(familycode,'" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[i]) + "')>0";
                                    }
                                    else if (loVelmera.gnSubFamilyfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + " INSTR(subfamcode,'" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[i]) + "')>0";
                                    }
                                    else if (loVelmera.gnDealerfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + " INSTR(dealer,'" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[i]) + "')>0";
                                    }
                                    else if (loVelmera.gnCurDealerfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + " INSTR(branch,'" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[i]) + "')>0";
                                    }
                                    else if (loVelmera.gnCrossdealerfilter == 1)
                                    {
                                        // A cross-dealer match accepts the code in either the
                                        // dealer or the branch column.
                                        lcFamilyfilter = lcFamilyfilter + " INSTR(dealer,'" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[i]) + "')>0 or  INSTR(branch,'" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[i]) + "')>0";
                                    }
                                    else if (loVelmera.gnTeamleaderfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + " INSTR(teamleader,'" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[i]) + "')>0";
                                    }
                                    else if (loVelmera.gnIntroducerfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + " INSTR(introducer,'" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[i]) + "')>0";
                                    }
                                    else
                                    {
                                        lcFamilyfilter = lcFamilyfilter + " INSTR(RELATION,'" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[i]) + "')>0";
                                    }
                                    if ((i + 1) <= loVelmera.gaSubbranchcode.Length - 1)
                                    {
                                        if (loVelmera.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        {
                                            lcFamilyfilter = lcFamilyfilter + " OR";
                                        }
                                        else
                                        {
                                            lcFamilyfilter = lcFamilyfilter + " )";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without sub-HO access the user's own branch code is matched against
                            // either the dealer or the branch column.
                            lcSubbranchfilter = " AND ( INSTR(dealer,'" + EscapeSqlLiteral(loVelmera.gcBranchcode) + "')>0 or INSTR(branch,'" + EscapeSqlLiteral(loVelmera.gcBranchcode) + "')>0)";
                        }
                    }
                }
                loDatatable = new DataTable();
                // Only angle selection 6 adds any text to lcSql.
                if (tnAngleselection == 6)
                {
                    lcSql += " Select distinct a.cltcode,a.banking ";
                    lcSql += " FROM  STANDTBL a ";
                    lcSql += " WHERE  a_gank_nextangle in ";
                    lcSql += " (select cmf.a_gank_nextangle ";
                    lcSql = lcSql + " from " + loVelmera.gcFirmnumber + "_";
                    // nvl(trim(pan),'!')<>'!' drops rows whose PAN is null or all spaces, since
                    // Oracle treats a trimmed empty string as null.
                    lcSql += "camsipmf cmf where INSTR(upper(pan),'PAN AWAITED')=0 and nvl(trim(pan),'!')<>'!' ) ";
                    lcSql = lcSql + " And IntrylName in (select comp.isin from " + loVelmera.gcFirmnumber + "_";
                    lcSql += "camscompanymaster comp where INSTR(upper(isin),'XX')=0 and nvl(trim(comp.isin),'!')<>'!' )";
                    // The caller's main string comes first, then the sub-branch filter, then the
                    // family filter, so each fragment extends the WHERE clause above.
                    lcSql = lcSql + tcMainstring + lcSubbranchfilter + lcFamilyfilter;
                }

                // The adapter is stored on loVelmera so the finally block can dispose it whether
                // the fill succeeds or throws.
                loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(loDatatable);
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                // On success gcErrormessage holds a row count rather than an error, for example
                // "getClientsubInformation   Count3" for three rows.
                loVelmera.gcErrormessage = "getClientsubInformation" + "   Count" + loDatatable.Rows.Count.ToString();
                lcSql = null;
                return loDatatable;
            }
            catch (Exception loException)
            {
                var lcLinenumber = string.Empty;
                // The line number is the first run of digits after "line " in the stack trace, and
                // stays empty when the trace has no line information.
                if (Regex.IsMatch(loException.StackTrace, "line"))
                {
                    if (Regex.Match(loException.StackTrace, "line").Index > 0)
                    {
                        lcLinenumber = Regex.Match(loException.StackTrace, "(?<=line )\\d+").Value;
                    }
                }
                loVelmera.gcErrormessage = " Error :" + loException.Message + Environment.NewLine + "Source Name :" + MethodBase.GetCurrentMethod().Name + " Linenumber" + lcLinenumber;
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                // lcSql is passed to the log so the text that failed, or the part built before the
                // failure, can be seen.
                loVelmera.WriteToErrorLog("Error In Getting ClientInfo from SubhO" + MethodBase.GetCurrentMethod().Name, loException.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, "2", lcSql);
                return null;
            }
            finally
            {
                // This runs after the return or the catch, so the connection and adapter are
                // always disposed and set to null, even on the early returns.
                if (loVelmera.moDataadapter != null)
                {
                    loVelmera.moDataadapter.Dispose();
                }
                loVelmera.moDataadapter = null;
                if (loVelmera.gcConn != null)
                {
                    loVelmera.gcConn.Dispose();
                }
                loVelmera.gcConn = null;
            }
        }
    }
}
