/*
 * Runs an Oracle stored procedure through a caller-supplied command and transaction on the shared
 * connection held by the library object, binding parameters described as pipe-delimited strings.
 * After execution, the calling-mode flag decides how output values become a single result string:
 * joined directly, joined with pipes, or taken from the first parameter. An unknown mode or any
 * exception closes the shared connection and returns a value beginning with ten nines, and
 * exceptions are also written to the error log.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Chilkat;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;
using Renci.SshNet;
using Oracle.ManagedDataAccess.Client;

using File = System.IO.File;

namespace Velmera
{
    public partial class ldclasslibrary
    {
        /// <summary>
        /// Each entry of p_Parameter is read as "name|direction|type|value". Direction "2" makes an
        /// output parameter and skips the rest, while any other entry needs all four parts or
        /// indexing throws and falls into the catch block. The method doesn't open gcConn or commit
        /// the transaction; both are left to the caller.
        /// </summary>
        public String LD_ExecProcedure(String tcStoredProcedurename, ArrayList p_Parameter, Int64 tnCallingprocedure, OracleCommand toOraclecommand, OracleTransaction toOracleTransaction, Velmera.ldclasslibrary loVelmera)
        {
            // Holds loop positions of output entries, which match positions in Parameters only if
            // the command arrives with an empty parameter collection.
            int[] laIntOut = null;
            var lcExecProcedure = String.Empty;
            String[] laParamparts;

            try
            {
                toOraclecommand.Connection = loVelmera.gcConn;
                toOraclecommand.Transaction = toOracleTransaction;
                toOraclecommand.CommandText = tcStoredProcedurename;
                toOraclecommand.CommandType = CommandType.StoredProcedure;

                for (int i = 0, loopTo = p_Parameter.Count - 1; i <= loopTo; i++)
                {
                    laParamparts = p_Parameter[i].ToString().Split(new[] { "|" }, System.StringSplitOptions.None);

                    // Output parameters are bound as Char with room for 5000 characters, whatever
                    // type the entry names.
                    if (laParamparts[1] == "2")
                    {
                        if (laIntOut == null)
                        {
                            // The array grows by one per output, so for entries "A|1|NUMBER|5" and
                            // "B|2" it ends as [1].
                            Array.Resize(ref laIntOut, 1);
                        }
                        else
                        {
                            Array.Resize(ref laIntOut, laIntOut.Length + 1);
                        }

                        laIntOut[laIntOut.Length - 1] = i;
                        toOraclecommand.Parameters.Add(laParamparts[0], OracleDbType.Char, 5000).Direction = 
                            ParameterDirection.Output;
                    }
                    else if (laParamparts[2] == "NUMBER")
                    {
                        // The value stays a string here, so the provider does the numeric
                        // conversion when the command executes.
                        toOraclecommand.Parameters.Add(laParamparts[0], OracleDbType.Decimal).Value = laParamparts[3];
                    }
                    else if (laParamparts[2] == "DATE")
                    {
                        // Convert.ToDateTime uses the current culture, so the date text must be in
                        // a format that culture can parse.
                        toOraclecommand.Parameters.Add(laParamparts[0], OracleDbType.Date).Value = Convert.ToDateTime(laParamparts[3]);
                    }
                    else
                    {
                        toOraclecommand.Parameters.Add(laParamparts[0], OracleDbType.Char).Value = laParamparts[3];
                    }
                }

                // Output values can be read only after this call; the result handling below
                // depends on it.
                toOraclecommand.ExecuteNonQuery();

                if((tnCallingprocedure == 0))
                {
                    //Normal Execute Process
                    if (laIntOut == null)
                    {
                        // With no outputs, "1" signals that the procedure ran.
                        lcExecProcedure = "1";
                    }
                    else
                    {
                        var lcOutputParam = string.Empty;
                        for (int liParctr = 0; liParctr <= laIntOut.Length - 1; liParctr++)
                        {
                            // Values are concatenated with no separator: outputs "AB" and "CD"
                            // give "ABCD".
                            lcOutputParam += toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString();
                        }

                        lcExecProcedure = lcOutputParam;
                    }
                }
                else if(tnCallingprocedure == 1)
                {
                    //Checking Process
                    if(laIntOut.Length==1)
                    {
                    // Whatever the prefix, the single output value is returned unchanged. Reading
                    // the two-character prefix throws for shorter values, and the "99" test needs
                    // at least seven characters; such a throw is handled by the catch block.
                    if (toOraclecommand.Parameters[laIntOut[0]] != null)
                    {
                            if ((toOraclecommand.Parameters[laIntOut[0]].Value.ToString().Substring(0, 2) == "01") | (toOraclecommand.Parameters[laIntOut[0]].Value.ToString().Substring(0, 2) == "02") | (toOraclecommand.Parameters[laIntOut[0]].Value.ToString().Substring(0, 2) == "03") | (toOraclecommand.Parameters[laIntOut[0]].Value.ToString().Substring(0, 2) == "04"))
                            {
                                lcExecProcedure = toOraclecommand.Parameters[laIntOut[0]].Value.ToString();
                            }
                            else if ((toOraclecommand.Parameters[(laIntOut[0])]).Value.ToString().Substring(0, 2) == "99")
                            {
                                if (toOraclecommand.Parameters[laIntOut[0]].Value.ToString().Substring(2, 5) == "00000")
                                {
                                    lcExecProcedure = toOraclecommand.Parameters[laIntOut[0]].Value.ToString();
                                }
                                else
                                {
                                    lcExecProcedure = toOraclecommand.Parameters[laIntOut[0]].Value.ToString();
                                }
                            }
                            else
                                lcExecProcedure = toOraclecommand.Parameters[laIntOut[0]].Value.ToString();
                        }
                        else
                            lcExecProcedure = toOraclecommand.Parameters[laIntOut[0]].Value.ToString();
                    }
                    else
                    {
                        // With several outputs, values are joined with "|" and only values without
                        // a recognised prefix are trimmed: "01ABC" and "XY " give "01ABC|XY".
                        var lcOutputParam = string.Empty;
                        bool llOutputadded = false;
                        for (int liParctr = 0; liParctr <= laIntOut.Length - 1; liParctr++)
                        {
                            if ((toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString().Substring(0, 2) == "01") | (toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString().Substring(0, 2) == "02") | (toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString().Substring(0, 2) == "03") | (toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString().Substring(0, 2) == "04"))
                            {
                                if (llOutputadded == false)
                                {
                                    llOutputadded = true;
                                }

                                lcOutputParam += toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString() + "|";
                            }
                            else if ((toOraclecommand.Parameters[(laIntOut[liParctr])]).Value.ToString().Substring(0, 2) == "99")
                            {
                                if (toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString().Substring(2, 5) == "00000")
                                {
                                    if (llOutputadded == false)
                                    {
                                        llOutputadded = true;
                                    }

                                    lcOutputParam += toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString() + "|";
                                }
                                else
                                {
                                    if (llOutputadded == false)
                                    {
                                        llOutputadded = true;
                                    }

                                    lcOutputParam += toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString() + "|";
                                }
                            }
                            else
                            {
                                if (llOutputadded == false)
                                {
                                    llOutputadded = true;
                                }

                                lcOutputParam = lcOutputParam + toOraclecommand.Parameters[laIntOut[liParctr]].Value.ToString().Trim() + "|";
                            }
                        }

                        if (lcOutputParam.Length > 0)
                        {
                            // Drops the trailing pipe added after the last value; an empty string
                            // is left as it is.
                            lcOutputParam = lcOutputParam.Substring(0, lcOutputParam.Length - 1);
                        }
                        lcExecProcedure = lcOutputParam;
                    }

                }
                else if(tnCallingprocedure == 2)
                {
                    // Reads parameter 0 regardless of its direction, so the procedure's first
                    // declared parameter must carry the status text.
                    var llStatusok = toOraclecommand.Parameters[0].Value.ToString().Substring(0, 2).ToUpper() == "OK";
                    lcExecProcedure = toOraclecommand.Parameters[0].Value.ToString();
                }
                else
                {
                    // An unrecognised mode is treated as a failure: the shared connection is
                    // closed so later work has to reopen it.
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    // Ten nines is the failure marker, shared with the exception path.
                    lcExecProcedure = "9999999999";
                }
            }
            catch (Exception ex)
            {
                String lcStrLineNo = string.Empty;
                if (Regex.IsMatch(ex.StackTrace, "[:]line[ ][0-9]+"))
                {
                    if (Regex.Match(ex.StackTrace, "[:]line[ ][0-9]+").Index > 0) lcStrLineNo = Regex.Match(ex.StackTrace, "[:]line[ ]([0-9]+)").Groups[1].Value;
                }

                loVelmera.gcErrormessage = "Error Message: " + ex.Message + Environment.NewLine + "Referenced Function: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " " + lcStrLineNo;
                // The log entry records the connection state before this handler closes it.
                loVelmera.WriteToErrorLog("LIB0000", ex.StackTrace, loVelmera.gcErrormessage, "", "ConnectionState : " + loVelmera.gcConn.State.ToString(), "");
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }

                // The exception message is appended directly after the ten nines, so callers can
                // test the prefix to detect failure.
                lcExecProcedure = "9999999999" + ex.Message;
            }
            return lcExecProcedure;
        }
    }
}
