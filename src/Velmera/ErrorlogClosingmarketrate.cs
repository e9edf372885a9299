using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using Chilkat;

namespace Velmera
{
    /// <summary>
    /// 2020.02.19: New set of common functions to support .NETCore project. 
    /// </summary>
    public partial class ldclasslibrary
    {
        /// <summary>
        /// Overload function for printing real time errors during production to a log file. The log file is in the same path as the application. 
        /// </summary>
        /// <param name="tcMessage">Error message </param>
        /// <param name="tcStkTrace">StackTrace </param>
        /// <param name="tcTitle">General Information about which function the error happens</param>
        /// <param name="tcFirmnumber">Firm identification number</param>
        /// <param name="tcUserlogin">User who experienced the error</param>
        /// <param name="tcSqlquery">SQL statement which may have caused the failure</param>
        public void WriteToErrorLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcUserlogin, string tcSqlquery)
        {
            try
            {
                if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory.ToString() + "/LOGFILES"))
                {
                    Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory.ToString() + "/LOGFILES");
                }
                var fstream = new FileStream(AppDomain.CurrentDomain.BaseDirectory.ToString() + "/LOGFILES/ErrorLOG.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                var moStreamWriter = new StreamWriter(fstream);
                moStreamWriter.Close();
                fstream.Close();
                string machineName = Environment.MachineName;
                int procCount = Environment.ProcessorCount;
                string windowsVersion = Environment.OSVersion.ToString();
                long workingSet = Environment.WorkingSet;
                bool shutDown = Environment.HasShutdownStarted;
                string userName = Environment.UserName;
                long memoryUsage = Process.GetCurrentProcess().WorkingSet64;

                var fstreamMultiline = new FileStream(AppDomain.CurrentDomain.BaseDirectory.ToString() + "/LOGFILES/ErrorLOG.txt", FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                var moStreamWriterMultiline = new StreamWriter(fstreamMultiline);
                moStreamWriterMultiline.WriteLine("--------------------------------------------------");
                moStreamWriterMultiline.WriteLine("User Login: " + tcUserlogin);
                moStreamWriterMultiline.WriteLine("Error Title : " + tcTitle);
                moStreamWriterMultiline.WriteLine("Error Message : " + tcMessage);
                moStreamWriterMultiline.WriteLine("Stack Trace : " + tcStkTrace);
                moStreamWriterMultiline.WriteLine("Environment.MachineName  :  " + machineName);
                moStreamWriterMultiline.WriteLine("Environment.ProcessorCount  :  " + procCount.ToString());
                moStreamWriterMultiline.WriteLine("Environment.OSVersion  :  " + windowsVersion);
                moStreamWriterMultiline.WriteLine("Environment.WorkingSet  :  " + workingSet.ToString());
                moStreamWriterMultiline.WriteLine("Environment.HasShutdownStarted  :  " + ((shutDown) ? "True" : "false"));
                moStreamWriterMultiline.WriteLine("Environment.UserName  :  " + userName);
                moStreamWriterMultiline.WriteLine("SQLQuery  :  " + tcSqlquery);
                moStreamWriterMultiline.WriteLine("Memory Usage (bytes)  :  " + memoryUsage.ToString());

                RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine?.OpenSubKey("HARDWARE\\DEVICEMAP\\VIDEO");
                object videoCard = registryKey?.GetValue("Device Description");
                moStreamWriterMultiline.WriteLine("GraphicsCard Description  :  " + videoCard);

                RegistryKey registryProcessor = Microsoft.Win32.Registry.LocalMachine?.OpenSubKey("HARDWARE\\DESCRIPTION\\Hardware\\DescriptionS");
                object cpuIdentifier = registryProcessor?.GetValue("Identifier");
                moStreamWriterMultiline.WriteLine("CPU Identifier  :  " + cpuIdentifier);

                RegistryKey registryArchitecture = Microsoft.Win32.Registry.LocalMachine;
                registryArchitecture = registryArchitecture?.OpenSubKey("SYSTEM\\ControlSet001\\Control\\Session Manager\\Environment");
                if (registryArchitecture != null)
                {
                    object systemArchitecture = registryArchitecture.GetValue("PROCESSOR_ARCHITECTURE");
                    if (systemArchitecture != null)
                    {
                        moStreamWriterMultiline.WriteLine("SystemArchitecture  :  " + systemArchitecture);
                    }
                }

                RegistryKey registryPaging = Microsoft.Win32.Registry.LocalMachine;
                registryPaging = registryPaging?.OpenSubKey("SYSTEM\\ControlSet001\\Control\\Session Manager\\Memory Management");
                if (registryPaging != null)
                {
                    object systemPaging = registryPaging.GetValue("PagingFiles");
                    if (systemPaging != null)
                    {
                        moStreamWriterMultiline.WriteLine("SystemPaging  :  " + systemPaging);
                    }
                }

                RegistryKey registryHeap = Microsoft.Win32.Registry.LocalMachine;
                registryHeap = registryHeap?.OpenSubKey("SYSTEM\\ControlSet001\\Control\\Session Manager\\Memory Management");
                if (registryHeap != null)
                {
                    object heapDecommitThreshold = registryHeap.GetValue("HeapDeCommitFreeBlockThreshold");

                    if (heapDecommitThreshold != null)
                    {
                        moStreamWriterMultiline.WriteLine("HeapDeCommitFreeBlockThreshold  :  " + heapDecommitThreshold);
                    }
                }
                moStreamWriterMultiline.WriteLine("CurrentDateTime  : " + DateTime.Now.ToString());
                moStreamWriterMultiline.WriteLine("--------------------------------------------------");

                moStreamWriterMultiline.Close();
                fstreamMultiline.Close();

                moStreamWriterMultiline?.Dispose();
                fstreamMultiline?.Dispose();

                // *** Releae variables
                moStreamWriter.Dispose();
                fstream.Dispose();

                registryHeap?.Dispose();
                registryPaging?.Dispose();
                registryArchitecture?.Dispose();
                registryProcessor?.Dispose();
                registryKey?.Dispose();
            }
            catch (Exception ex)
            {
                string lcLineno = string.Empty;

                if (Regex.IsMatch(ex.StackTrace, "(?<= line )\\d+"))
                {           // the "silver bullet"
                    if (Regex.Match(ex.StackTrace, "(?<= line )\\d+").Index > 0)
                    {   // it looks for the "line" preceding the integer portion -- it won't match any integer found in the rest of the string (eg. filename)
                        lcLineno = Regex.Match(ex.StackTrace, "(?<= line )\\d+").Value;
                    }
                }

                gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Error Occurred Location:" + MethodBase.GetCurrentMethod().Name + ", Line No." + lcLineno;
            }
        }  // end function WriteToErrorLog

        // <remarks>
        // This function retrieves the market rate based on the parameters passed
        // </remarks>
        public DataTable Closingmarketrate(int tndatasessionid, bool tlDerivatives, int tnAngleselection)
        {
            string lcSql = "";

            try
            {
                if (gcConn.State != ConnectionState.Open)
                {
                    gcErrormessage = "SQL Connection Failed";
                    return null;
                }

                // 2017.10.07 Check that the current OS architecture and process are identical 
                if (Environment.Is64BitOperatingSystem)
                {               // 2012.12.18 This must have the same architecture as the current operating system architecture and the platform setting in the project settings because of Oracle x32/x64 DLL library requirements
                    if (Environment.Is64BitProcess == false)
                    {
                        gcErrormessage = "This application must have an idenitical architecture (x64/x86) as the operating system: " + Environment.NewLine + "Please see your system administrator" + Environment.NewLine;
                        if (gcConn.State == ConnectionState.Open)
                        {
                            gcConn.Close();
                        }
                        return null;
                    }
                }
                var loData = new DataTable();
                if (tnAngleselection == 1)
                {
                    if (tlDerivatives == false)
                    {
                        #region INRATE Retrieval
                        lcSql = "SELECT Inrate.FirmNumber , Inrate.IntCode  , INTFACE.IntDescA , INTFACE.QuoteBasis , INTFACE.IntBasis , Inrate.IntRate , Inrate.IntRound , "
                              +
    "\n" + " INRATE.IntAngle, INRATE.DataSessionId , INRATE.CAdddt , INRATE.LAdddt , INRATE.CAdduser , INRATE.LAdduser , INRATE.CChgdt , INRATE.LChgdt , INRATE.CChguser , INRATE.LChguser , "
                              +
    "\n" + " INFXSPOT.CurrCode , INFXSPOT.Equiv , INFXSPOT.Divl , INFXSPOT.Bid1 , INFXSPOT.Ask1 FROM Inrate Inner Join INTFACE "
                              +
    "\n" + " on Inrate.IntCode = INTFACE.IntCode "
                              +
    "\n" + " Left Join INFXSPOT ON INFXSPOT.INTCODE = Inrate.INTCODE "
                              +
    "\n" + " WHERE Inrate.IntAngle	= 1 "
                              +
    "\n" + " ORDER BY CurrCode DESC, qbordr ";
                        #endregion
                    }
                    else
                    {       // Derivatives = .T.
                        #region Derivatives INRATE Retrieval
                        lcSql = "Select DISTINCT Inrate.FirmNumber, Der.DerCode , Inrate.IntRate , Inrate.IntRound  , Der.DeriveFlag , Der.CurrCode , Der.DeriveA2 , Inrate.IntAngle  , Der.Bid1 , Der.Ask1, "
                            +
    "\n" + " INRATE.DataSessionId , INRATE.CAdddt , INRATE.LAdddt , INRATE.CAdduser , INRATE.LAdduser , INRATE.CChgdt , INRATE.LChgdt , INRATE.CChguser , INRATE.LChguser "
                            +
    "\n" + " FROM Inrate Inner Join Derive Der "
                            +
    "\n" + " on Inrate.IntCode = Der.DerCode WHERE Inrate.IntAngle	= '1' ";
                        #endregion
                    }
                }
                else
                {       // tnAngleSelection = 0
                    if (tlDerivatives == false)
                    {
                        #region INRATE Retrieval Technical
                        lcSql = "SELECT Inrate.FirmNumber , Inrate.IntCode , INTFACE.IntDescA , INTFACE.QuoteBasis, INTFACE.IntBasis, Inrate.IntRate , Inrate.IntRound , "
                              +
        "\n" + " INRATE.IntAngle, INRATE.DataSessionId , INRATE.CAdddt , INRATE.LAdddt , INRATE.CAdduser , INRATE.LAdduser , INRATE.CChgdt , INRATE.LChgdt , INRATE.CChguser , INRATE.LChguser , "
                              +
        "\n" + " INFXSPOT.CurrCode , INFXSPOT.Equiv , INFXSPOT.Divl , INFXSPOT.Bid1 FROM Inrate Inner Join INTFACE "
                              +
        "\n" + " on Inrate.IntCode = INTFACE.IntCode "
                              +
        "\n" + " Left Join INFXSPOT   ON INFXSPOT.INTCODE = Inrate.INTCODE "
                              +
        "\n" + " WHERE Inrate.IntAngle = 1 "
                              +
        "\n" + " AND Inrate.FirmNumber = :firmnumber "
                              +
        "\n" + " ORDER BY CurrCode DESC, qbordr";
                        #endregion
                    }
                    else
                    {
                        #region Derivatives INRATE Retrieval
                        lcSql = "Select DISTINCT Inrate.FirmNumber, Der.DerCode , Inrate.IntRate , Inrate.IntRound  , Der.DeriveFlag , Der.CurrCode , Der.DeriveA2 , Inrate.IntAngle  , Der.Bid1, "
                            +
    "\n" + " INRATE.DataSessionId , INRATE.CAdddt , INRATE.LAdddt , INRATE.CAdduser , INRATE.LAdduser , INRATE.CChgdt , INRATE.LChgdt , INRATE.CChguser , INRATE.LChguser "
                            +
    "\n" + " FROM Inrate Inner Join Derive Der "
                            +
    "\n" + " on Inrate.IntCode = Der.DerCode WHERE Inrate.IntAngle	= '1' AND Inrate.FirmNumber = :firmnumber ";
                        #endregion
                    }
                }

                moDataadapter = new OracleDataAdapter(lcSql, gcConn);
                if (tnAngleselection != 1)
                {
                    moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("firmnumber", (object)gcFirmnumber ?? DBNull.Value));
                }
                int retval = moDataadapter.Fill(loData);

                gcErrormessage = "Rows Retrieved: " + loData.Rows.Count.ToString();

                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }

                return loData;

            }
            catch (Exception ex)
            {

                int lnLineno = 0;

                if (Regex.IsMatch(ex.StackTrace, "(?<= line )\\d+"))
                {           // the "silver bullet"
                    if (Regex.Match(ex.StackTrace, "(?<= line )\\d+").Index > 0)
                    {   // it looks for the "line" preceding the integer portion -- it won't match any integer found in the rest of the string (eg. filename)
                        lnLineno = Convert.ToInt32(Regex.Match(ex.StackTrace, "(?<= line )\\d+").Value);
                    }
                }
                gcErrormessage = "Error : " + ex.Message + Environment.NewLine + "Error Occurred Location:" + MethodBase.GetCurrentMethod().Name + ", Line No." + lnLineno.ToString();
                WriteToErrorLog("ErrorInvoicing", ex.StackTrace, gcErrormessage, gcFirmnumber, "", lcSql);
                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }

                return null;
            }

        }  // end function Closingmarketrate
    }
}
