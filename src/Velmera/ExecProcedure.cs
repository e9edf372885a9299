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
        public String LD_ExecProcedure(String tcStoredProcedurename, ArrayList p_Parameter, Int64 tnCallingprocedure, OracleCommand toOraclecommand, OracleTransaction toOracleTransaction, Velmera.ldclasslibrary loVelmera)
        {
            int[] laIntOut = null;
            var lcExecProcedure = String.Empty;
            String[] loLstring;

            try
            {
                OracleCommand ObjCmd = toOraclecommand;
                ObjCmd.Connection = loVelmera.gcConn;
                ObjCmd.Transaction = toOracleTransaction;
                ObjCmd.CommandText = tcStoredProcedurename;
                ObjCmd.CommandType = CommandType.StoredProcedure;

                for (int i = 0, loopTo = p_Parameter.Count - 1; i <= loopTo; i++)
                {
                    loLstring = null;
                    loLstring = p_Parameter[i].ToString().Split(new[] { "|" }, System.StringSplitOptions.None);

                    if (loLstring[1] == "2")
                    {
                        if (laIntOut == null)
                        {
                            Array.Resize(ref laIntOut, 1);
                        }
                        else
                        {
                            Array.Resize(ref laIntOut, laIntOut.Length + 1);
                        }

                        laIntOut[laIntOut.Length - 1] = i;
                        ObjCmd.Parameters.Add(loLstring[0], OracleDbType.Char, 5000).Direction = 
                            ParameterDirection.Output;
                    }
                    else if (loLstring[2].ToString() == "NUMBER")
                    {
                        ObjCmd.Parameters.Add(loLstring[0], OracleDbType.Decimal).Value = loLstring[3];
                    }
                    else if (loLstring[2].ToString() == "DATE")
                    {
                        ObjCmd.Parameters.Add(loLstring[0], OracleDbType.Date).Value = Convert.ToDateTime(loLstring[3]);
                    }
                    else
                    {
                        ObjCmd.Parameters.Add(loLstring[0], OracleDbType.Char).Value = loLstring[3];
                    }
                }

                int lnRowsAffected = ObjCmd.ExecuteNonQuery();

                if((tnCallingprocedure == 0))
                {
                    //Normal Execute Process
                    if (laIntOut == null)
                    {
                        lcExecProcedure = "1";
                    }
                    else
                    {
                        var lcOutputParam = string.Empty;
                        for (int liParctr = 0; liParctr <= laIntOut.Length - 1; liParctr++)
                        {
                            lcOutputParam += ObjCmd.Parameters[laIntOut[liParctr]].Value.ToString();
                        }

                        lcExecProcedure = lcOutputParam;
                    }
                }
                else if(tnCallingprocedure == 1)
                {
                    //Checking Process
                    if(laIntOut.Length==1)
                    {
                    if (ObjCmd.Parameters[laIntOut[0]] != null)
                    {
                            if ((((OracleParameter)ObjCmd.Parameters[(laIntOut[0])]).Value.ToString().Substring(0, 2) == "01") | (((OracleParameter)ObjCmd.Parameters[(laIntOut[0])]).Value.ToString().Substring(0, 2) == "02") | (((OracleParameter)ObjCmd.Parameters[(laIntOut[0])]).Value.ToString().Substring(0, 2) == "03") | (((OracleParameter)ObjCmd.Parameters[(laIntOut[0])]).Value.ToString().Substring(0, 2) == "04"))
                            {
                                lcExecProcedure = ObjCmd.Parameters[laIntOut[0]].Value.ToString();
                            }
                            else if ((ObjCmd.Parameters[(laIntOut[0])]).Value.ToString().Substring(0, 2) == "99")
                            {
                                if (ObjCmd.Parameters[laIntOut[0]].Value.ToString().Substring(2, 5) == "00000")
                                {
                                    lcExecProcedure = ObjCmd.Parameters[laIntOut[0]].Value.ToString();
                                }
                                else
                                {
                                    lcExecProcedure = ObjCmd.Parameters[laIntOut[0]].Value.ToString();
                                }
                            }
                            else
                                lcExecProcedure = ObjCmd.Parameters[laIntOut[0]].Value.ToString();
                        }
                        else
                            lcExecProcedure = ObjCmd.Parameters[laIntOut[0]].Value.ToString();
                    }
                    else
                    {
                        var lcOutputParam = string.Empty;
                        bool Param = false;
                        for (int liParctr = 0; liParctr <= laIntOut.Length - 1; liParctr++)
                        {
                            if ((((OracleParameter)ObjCmd.Parameters[(laIntOut[liParctr])]).Value.ToString().Substring(0, 2) == "01") | (((OracleParameter)ObjCmd.Parameters[(laIntOut[liParctr])]).Value.ToString().Substring(0, 2) == "02") | (((OracleParameter)ObjCmd.Parameters[(laIntOut[liParctr])]).Value.ToString().Substring(0, 2) == "03") | (((OracleParameter)ObjCmd.Parameters[(laIntOut[liParctr])]).Value.ToString().Substring(0, 2) == "04"))
                            {
                                if (Param == false)
                                {
                                    Param = true;
                                }

                                lcOutputParam += ObjCmd.Parameters[laIntOut[liParctr]].Value.ToString() + "|";
                            }
                            else if ((ObjCmd.Parameters[(laIntOut[liParctr])]).Value.ToString().Substring(0, 2) == "99")
                            {
                                if (ObjCmd.Parameters[laIntOut[liParctr]].Value.ToString().Substring(2, 5) == "00000")
                                {
                                    if (Param == false)
                                    {
                                        Param = true;
                                    }

                                    lcOutputParam += ObjCmd.Parameters[laIntOut[liParctr]].Value.ToString() + "|";
                                }
                                else
                                {
                                    if (Param == false)
                                    {
                                        Param = true;
                                    }

                                    lcOutputParam += ObjCmd.Parameters[laIntOut[liParctr]].Value.ToString() + "|";
                                }
                            }
                            else
                            {
                                if (Param == false)
                                {
                                    Param = true;
                                }

                                lcOutputParam = lcOutputParam + ObjCmd.Parameters[laIntOut[liParctr]].Value.ToString().Trim() + "|";
                            }
                        }

                        if (lcOutputParam.Length > 0)
                        {
                            lcOutputParam = lcOutputParam.Substring(0, lcOutputParam.Length - 1);
                        }
                        lcExecProcedure = lcOutputParam;
                    }

                }
                else if(tnCallingprocedure == 2)
                {
                    var llTruOff = ((OracleParameter)ObjCmd.Parameters[(0)]).Value.ToString().Substring(0, 2).ToUpper() == "OK";
                    lcExecProcedure = ObjCmd.Parameters[0].Value.ToString();
                }
                else
                {
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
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
                loVelmera.WriteToErrorLog("LIB0000", ex.StackTrace, loVelmera.gcErrormessage, "", "ConnectionState : " + loVelmera.gcConn.State.ToString(), "");
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }

                lcExecProcedure = "9999999999" + ex.Message;
            }
            return lcExecProcedure;
        }
    }
}
