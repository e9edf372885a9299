/*
 * Writes SQL error records to a text log, makes sure a directory exists, hides or drops data for
 * fields the current user is restricted from, and runs raw query text into a DataTable.
 * ClientSecurity and Ld_Datatable both need gcConn already open. They fill through the shared
 * moDataadapter field and report through gcErrormessage, which holds a row count on success or an
 * error text on failure. Ld_Datatable closes the connection on success, but ClientSecurity closes
 * it only on its failure paths, so a caller may need to reopen it between calls. WriteToSqlLog
 * keeps its own failures in gcErrormessage, while the other methods also pass theirs to
 * WriteToErrorLog.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Oracle.ManagedDataAccess.Client;

namespace Velmera
{
    public partial class ldclasslibrary
    {
        /// <summary>
        /// Appends one record to ERRORLOG/SQLERRORLOG.txt under the application base directory. The
        /// record holds a timestamp, firm, user, title, message, an optional stack trace, machine
        /// and process figures, and OS details read from the registry, followed by two blank lines
        /// that separate it from the next record. Any exception is caught and ends up only in
        /// gcErrormessage, so nothing is thrown to the caller.
        /// </summary>
        public void WriteToSqlLog(string tcMessage, string tcStkTrace, string tcTitle, string tcFirmnumber, string tcUserlogin, string tcSqlquery)
        {

            try
            {

                if (!Directory.Exists(AppDomain.CurrentDomain.BaseDirectory.ToString() + "/ERRORLOG"))
                {
                    DirectoryInfo di = Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory.ToString() + "/ERRORLOG");
                }

                // OpenOrCreate creates the log file if it is missing and leaves an existing file's
                // contents untouched; the handle is closed straight away before the append below.
                FileStream tempFileStream = new FileStream(AppDomain.CurrentDomain.BaseDirectory.ToString() + "/ERRORLOG/SQLERRORLOG.txt", FileMode.OpenOrCreate, FileAccess.ReadWrite);
                StreamWriter tempWriter = new StreamWriter(tempFileStream);

                tempWriter.Close();
                tempFileStream.Close();

                // Environment.WorkingSet and Process.WorkingSet64 both report the working set of
                // this process in bytes, each read at this moment.
                string systemName = Environment.MachineName;
                int processorCount = Environment.ProcessorCount;
                string osVersion = Environment.OSVersion.ToString();
                long workingSetMemory = Environment.WorkingSet;
                bool hasSystemShutdownInitiated = Environment.HasShutdownStarted;
                string loggedInUser = Environment.UserName;
                long memoryConsumed = Process.GetCurrentProcess().WorkingSet64;

                FileStream msgFileStream;
                StreamWriter msgWriter;

                msgFileStream = null; msgWriter = null;

                // FileShare.ReadWrite lets other handles read or write the file while this record
                // is being appended.
                msgFileStream = new FileStream(AppDomain.CurrentDomain.BaseDirectory.ToString() + "/ERRORLOG/SQLERRORLOG.txt", FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                msgWriter = new StreamWriter(msgFileStream);

                msgWriter.WriteLine("Error TimeStamp :- " + DateTime.Now);
                msgWriter.WriteLine("Firm Number :" + tcFirmnumber);
                msgWriter.WriteLine("User Login :- " + tcUserlogin);
                msgWriter.WriteLine("Title :" + tcTitle);
                // The query text follows the message with no separator, and it is written again on
                // its own "SQL Query" line further down.
                msgWriter.WriteLine("Error Message : " + tcMessage + tcSqlquery);

                // IsNullOrWhiteSpace already covers null and empty, so the stack trace line is
                // written only when the trace has at least one non-whitespace character.
                if (!string.IsNullOrEmpty(tcStkTrace) && !(string.IsNullOrWhiteSpace(tcStkTrace)))
                {
                    msgWriter.WriteLine("StackTrace :-" + tcStkTrace);
                }

                msgWriter.WriteLine("System Name: " + systemName);
                msgWriter.WriteLine("Processor Count: " + processorCount.ToString());
                msgWriter.WriteLine("OS Version: " + osVersion);
                msgWriter.WriteLine("Working Set Memory: " + workingSetMemory.ToString());
                msgWriter.WriteLine("Has System Shutdown Initiated: " + (hasSystemShutdownInitiated ? "YES" : "NO"));
                msgWriter.WriteLine("Logged In User: " + loggedInUser);
                msgWriter.WriteLine("SQL Query: " + tcSqlquery);
                msgWriter.WriteLine("Memory Consumed by the current process: " + memoryConsumed.ToString());

                // If the subkey cannot be opened, versionKey is null, the ?. skips GetValue, and
                // concatenating the null value leaves the line as just "CurrentBuild ".
                RegistryKey versionKey = Registry.LocalMachine?.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion");


                object currentBuild = versionKey?.GetValue("CurrentBuild");

                msgWriter.WriteLine(@"CurrentBuild " + currentBuild);


                string keyPathedition2 = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
                string valueNameedition2 = "EditionID";

                // Each using block opens the same CurrentVersion subkey again for one value and
                // disposes it at the end of the block.
                using (RegistryKey key = Registry.LocalMachine?.OpenSubKey(keyPathedition2))
                {
                    object value3 = key?.GetValue(valueNameedition2);
                    // No space is placed between the label and the value, so an edition read from
                    // the registry runs straight into "OS Edition".
                    msgWriter.WriteLine(@"OS Edition" + value3);
                }

                string keyPathedition = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
                string valueNameedition = "ProductName";

                using (RegistryKey key = Registry.LocalMachine?.OpenSubKey(keyPathedition))
                {
                    object value2 = key?.GetValue(valueNameedition);
                    msgWriter.WriteLine(@"OS Name " + value2);
                }

                string keyPath2 = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
                string valueName2 = "CSDVersion";

                // @keyPath2 is the verbatim-identifier form of keyPath2 and names the same
                // variable.
                using (RegistryKey key = Registry.LocalMachine?.OpenSubKey(@keyPath2))
                {
                    object value = key?.GetValue(valueName2);
                    // If CSDVersion is absent, GetValue returns null and the line ends right after
                    // the label.
                    msgWriter.WriteLine(@"Service Pack Version " + value);
                }

                msgWriter.WriteLine("Current Date Local: " + DateTime.Now.ToString());
                msgWriter.WriteLine("");
                msgWriter.WriteLine("");

                // Closing the writer flushes its buffered text to the file. The later Close and
                // Dispose calls act on objects that are already closed, which has no further
                // effect.
                msgWriter.Close();
                tempWriter.Close();
                msgFileStream.Close();
                tempWriter.Close();

                if (!(msgWriter == null))
                {
                    msgWriter.Dispose();
                }
                if (!(tempWriter == null))
                {
                    tempWriter.Dispose();
                }

                if (msgFileStream != null)
                {
                    msgFileStream.Dispose();
                }

                if (tempFileStream != null)
                {
                    tempFileStream.Dispose();
                }

                // versionKey was opened outside any using block, so it is released here by hand.
                if (versionKey != null)
                {
                    versionKey.Dispose();
                }

            }

            catch (Exception loError)
            {
                // If the trace contains the marker after position 0, the text is taken from six
                // characters past the marker's start. For "...SOURCE_LINE 42" the text starts at
                // "_LINE 42", because "SOURCE" is six characters long.
                string lcSourceLine = string.Empty;
                if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace, "SOURCE_LINE"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace, "SOURCE_LINE").Index > 0)
                    {
                        lcSourceLine = loError.StackTrace.Substring(loError.StackTrace.IndexOf("SOURCE_LINE", 0) + 6);
                    }
                }
                // GetCurrentMethod inside the catch names the enclosing method, so this reads
                // "Source Method :WriteToSqlLog" followed by any marker text.
                gcErrormessage = "Source_Line:" + loError.Message + System.Environment.NewLine +
                                    "Source Method :" + System.Reflection.MethodBase.GetCurrentMethod().Name + lcSourceLine;
            }
        }

        /// <summary>
        /// Makes sure a directory exists and returns true when it already existed or was created.
        /// On failure it closes gcConn, logs the error and returns false. A null path throws from
        /// Trim, which runs before the try block, so that exception reaches the caller.
        /// </summary>
        public bool Createdirectory(string tcFilepath)
        {
            string lcfilepath;



            // A path made only of blanks trims to "", so "   " falls back to the system temp path.
            if (tcFilepath.Trim() == "")
            {
                lcfilepath = Path.GetTempPath();
            }
            else
            {
                lcfilepath = tcFilepath.Trim();
            }

            if (!Directory.Exists(lcfilepath))
            {
                try
                {
                    DirectoryInfo di = Directory.CreateDirectory(lcfilepath);
                }

                catch (Exception loError)
                {
                    string lcSourceLine = string.Empty;
                    if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace, "SOURCE_LINE"))
                    {
                        if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace, "SOURCE_LINE").Index > 0)
                        {
                            lcSourceLine = loError.StackTrace.Substring(System.Text.RegularExpressions.Regex.Match(loError.StackTrace, "SOURCE_LINE").Index + 6);
                        }
                    }
                    // The log entry uses the method tag, the trace, this message, the firm, and
                    // the user id joined directly with the login IP; the query argument is left
                    // empty.
                    gcErrormessage = "Create Directory Failed  " + lcfilepath + " failed. Verify authority or fieldname ";
                    if (gcConn.State == ConnectionState.Open)
                    {
                        gcConn.Close();
                    }
                    WriteToErrorLog("CREATEDIRECTORY", loError.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, "");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Loads the field names the current firm and user are restricted to, narrowed by
        /// tnSeclevel. It then acts on tcCurdbfalias in place: when tcfieldname is in that list,
        /// operation type 1 deletes each row, and any other type overwrites that column with
        /// tildes. It returns the restricted-field table, or null if the connection is closed, the
        /// process bitness does not match, or an error occurs.
        /// </summary>
        public DataTable ClientSecurity(DataTable tcCurdbfalias, int tnDatasessionid, int tnOperationtype, string tcCallingprogram, int tnAngleselection, string tcfieldname, bool tlJustdownload, int tnSeclevel, string tcAdditionalfilter)
        {

            string lcSqlstring = string.Empty;
            string lcEmpfilter;
            string lcAuth;
            string lcfield;

            DataTable loDatatable;
            DataTable loDatatable2 = new DataTable();




            try
            {


                // The method never opens the connection itself; the caller must already have
                // gcConn open.
                if (gcConn.State != ConnectionState.Open)
                {
                    gcErrormessage = "Failed to establish a connection.";
                    return null;
                }


                // Only a 32-bit process on a 64-bit OS is rejected. A 32-bit OS passes, and so
                // does a 64-bit process.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess != true)
                    {
                        gcErrormessage = "Your system is running on 64bit OS and this application is targeted for 32bit OS.\nTo resolve this problem open properties of this application select \"Your Application\"-> build, Then Under Platform target select \"x86\" and change it. To Aviod this problem in future while creating new project. While creating new project select Platform : x86 and Target Framework : .NetFramework4.";

                        if (gcConn.State == ConnectionState.Open)
                        {
                            gcConn.Close();
                        }
                        return null;
                    }
                }


                lcEmpfilter = "";
                lcAuth = "";
                lcfield = "";

                loDatatable = new DataTable();

                // Levels 1 to 7 share one auth query that drops fields starting with "etr" in
                // lowercase. Any level outside 1 to 8 leaves both strings empty, so the
                // parentheses built below contain no SELECT, and the database error is handled in
                // the catch.
                switch (tnSeclevel)
                {
                    // Level 1 keeps rows whose employee code or payroll category starts with ETR.
                    case 1:
                        lcEmpfilter = @" and (t_emp_col like 'ETR%' or t_payrollcat_col like 'ETR%')";
                        lcAuth = @"SELECT t_auth_table as tablename,t_auth_field as fieldname from master.auth  where lower(t_auth_field) not like 'etr%'";
                        break;

                    // Level 2 keeps non-ETR employees outside the vehicles category and outside
                    // both daily subcontractor cash categories, plus rows with no employee.
                    case 2:
                        lcEmpfilter = @" and (t_emp_col in ( select t_emp_col from hr.employee 
                        where t_payrollcat_col not like 'ETR%' AND
                        not exists (
                        select f_payrollcat_col from hr.payrollcategory where 
                          hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category)='vehicles')" +
                        @" and not exists (select f_payrollcat_col from hr.payrollcategory where hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category)='daily subcontractors (cash)')
                    and not exists (select f_payrollcat_col from hr.payrollcategory where hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category)='daily subcontractors (confirm cash)'))
                        OR t_emp_col is null)";
                        lcAuth = @"SELECT t_auth_table as tablename,t_auth_field as fieldname from master.auth  where lower(t_auth_field) not like 'etr%'";
                        break;

                    // Level 3 keeps non-ETR employees in the vehicles or tools category, plus rows
                    // with no employee.
                    case 3:
                        lcEmpfilter = @" and (t_emp_col in ( select t_emp_col from hr.employee 
                        where t_payrollcat_col not like 'ETR%'  AND exists
                        ( select f_payrollcat_col from hr.payrollcategory where hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category) in ( 'vehicles', 'tools')))  OR t_emp_col is null)";
                        lcAuth = @"SELECT t_auth_table as tablename,t_auth_field as fieldname from master.auth  where lower(t_auth_field) not like 'etr%'";
                        break;
                    // Because AND binds tighter than OR, an employee matches either when non-ETR
                    // and in the cash category, or when in the confirm-cash category whatever the
                    // ETR test gives.
                    case 4:
                        lcEmpfilter = @" and (t_emp_col in ( select t_emp_col from hr.employee 
                        where t_payrollcat_col not like 'ETR%' AND
                          exists
                        ( select f_payrollcat_col from hr.payrollcategory where hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category)='daily subcontractors (cash)')
                        or 
exists
                        ( select f_payrollcat_col from hr.payrollcategory where hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category)='daily subcontractors (confirm cash)') " +
    @"                         )  OR t_emp_col is null)";
                        lcAuth = @"SELECT t_auth_table as tablename,t_auth_field as fieldname from master.auth  where lower(t_auth_field) not like 'etr%'";
                        break;
                    // Level 5 keeps non-ETR employees in the daily subcontractors (confirm cash)
                    // category, plus rows with no employee.
                    case 5:
                        lcEmpfilter = @" and (t_emp_col in ( select t_emp_col from hr.employee 
                        where t_payrollcat_col not like 'ETR%' AND
exists
                        ( select f_payrollcat_col from hr.payrollcategory where hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category)='daily subcontractors (confirm cash)'))  OR t_emp_col is null)";
                        lcAuth = @"SELECT t_auth_table as tablename,t_auth_field as fieldname from master.auth  where lower(t_auth_field) not like 'etr%'";
                        break;
                    // Level 6 keeps non-ETR employees in the vehicles category only, plus rows
                    // with no employee.
                    case 6:
                        lcEmpfilter = @" and (t_emp_col in ( select t_emp_col from hr.employee 
                        where t_payrollcat_col not like 'ETR%'AND
exists
                        ( select f_payrollcat_col from hr.payrollcategory where hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category) in ( 'vehicles') ))   OR t_emp_col is null)";
                        lcAuth = @"SELECT t_auth_table as tablename,t_auth_field as fieldname from master.auth  where lower(t_auth_field) not like 'etr%'";
                        break;

                    // Level 7 uses the same category set as level 3, tools and vehicles.
                    case 7:
                        lcEmpfilter = @" and (t_emp_col in ( select t_emp_col from hr.employee 
                        where t_payrollcat_col not like 'ETR%'AND
exists
                        ( select f_payrollcat_col from hr.payrollcategory where hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category) in ( 'tools','vehicles') ))   OR t_emp_col is null)";
                        lcAuth = @"SELECT t_auth_table as tablename,t_auth_field as fieldname from master.auth  where lower(t_auth_field) not like 'etr%'";
                        break;

                    case 8:
                        lcEmpfilter = @" and (t_emp_col in ( select t_emp_col from hr.employee 
                        where t_payrollcat_col not like 'ETR%'/* AND
exists
                        ( select f_payrollcat_col from hr.payrollcategory where hr.employee.t_payrollcat_col=hr.payrollcategory.t_payrollcat_col and lower(payrollcat_category) in ( 'tools','vehicles') )*/ )   OR t_emp_col is null)";
                        lcAuth = @"SELECT t_auth_table as tablename,t_auth_field as fieldname from master.auth  where lower(t_auth_field) not like 'etr%' and lower(t_auth_field) NOT LIKE 'hr_%'";
                        break;
                }

                // The filters go inside the parentheses after the auth query's WHERE clause, so
                // they are ANDed onto it. tcAdditionalfilter is inserted as given and therefore
                // has to begin with its own connective, such as " and ...".
                lcSqlstring = "SELECT DISTINCT fieldname AS authfields FROM (" + lcAuth + " ";
                lcSqlstring = lcSqlstring + " and s_firm_number = :firmnumber";
                lcSqlstring = lcSqlstring + "  and s_user_id = :userid" + lcEmpfilter + tcAdditionalfilter + " ";
                lcSqlstring += ")";

                // moDataadapter is a shared field replaced on every call. BindByName matches
                // :firmnumber and :userid by name rather than by position.
                moDataadapter = new OracleDataAdapter(lcSqlstring, gcConn);
                moDataadapter.SelectCommand.BindByName = true;
                // A null firm number or user id is sent as DBNull instead of failing the Add call.
                moDataadapter.SelectCommand.Parameters.Add("firmnumber", (object)gcFirmnumber ?? DBNull.Value);
                moDataadapter.SelectCommand.Parameters.Add("userid", (object)gcUserid ?? DBNull.Value);

                moDataadapter.Fill(loDatatable);
                // DISTINCT leaves one row per field name, which lets authfields serve as the key.
                loDatatable.PrimaryKey = new DataColumn[] { loDatatable.Columns["authfields"] };

                int lnlistcount = loDatatable.Rows.Count;


                bool columnExists = tcCurdbfalias.Columns.Contains(tcfieldname);

                lcfield = tcfieldname;


                // The Select test uses the requested field name, not anything from the current
                // row, so it gives the same answer on every pass: either every row is affected or
                // none is.
                for (int lnR = 0; lnR <= tcCurdbfalias.Rows.Count - 1; lnR = lnR + 1)
                {


                    if (loDatatable.Select(@"authfields= '" + lcfield + "'").Length > 0)
                    {
                        if (tnOperationtype == 1)
                        {
                            // The row is changed in the caller's own table; nothing is copied.
                            tcCurdbfalias.Rows[lnR].Delete();
                        }
                        else
                        {
                            for (int lnC = 0; lnC <= tcCurdbfalias.Columns.Count - 1; lnC = lnC + 1)
                            {
                                // IndexOf returns -1 for a column that is not present, so in that
                                // case no column matches and nothing is masked.
                                if (tcCurdbfalias.Columns.IndexOf(lcfield) == lnC)
                                {
                                    string mask = null;
                                    // The mask length is the larger of the column's MaxLength (-1
                                    // when unlimited) and the current text length. With MaxLength
                                    // 10 and "ABC" the mask is 10 tildes. With -1 and "Jones" it
                                    // is 5 tildes. A DBNull value converts to "", which with -1
                                    // gives an empty mask.
                                    mask = new string('~', Math.Max(tcCurdbfalias.Columns[lnC].MaxLength, Convert.ToString(tcCurdbfalias.Rows[lnR][lnC]).Length));
                                    tcCurdbfalias.Rows[lnR][lnC] = mask;
                                }
                            }
                        }
                    }
                }


                // The count reported is the number of restricted fields found, not the number of
                // rows in the caller's table.
                gcErrormessage = "Total Records in the Table: " + Convert.ToString(loDatatable.Rows.Count);
                // The restricted-field list is what the method returns; the masked or trimmed data
                // stays in tcCurdbfalias.
                loDatatable2 = loDatatable;


            }

            catch (Exception loError)
            {
                // On error the message names the method, the connection is closed, and the entry
                // is logged together with the built SQL text before null is returned.
                int lnerr = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace, "SOURCE_LINE"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace, "SOURCE_LINE").Index > 0)
                    {
                        lnerr = Convert.ToInt32(loError.StackTrace.Substring(loError.StackTrace.IndexOf("SOURCE_LINE", 0) + 6));
                    }
                }
                gcErrormessage = "Source_Line:" + loError.Message + System.Environment.NewLine +
                                    "Source Method :" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Source_Line" + lnerr.ToString();
                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }
                WriteToErrorLog("CLIENTSECURITY", loError.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, lcSqlstring);
                loDatatable2 = null;
            }

            return loDatatable2;
        }

        /// <summary>
        /// Runs tcSqlstring exactly as given, with no parameters. It returns the rows as a new
        /// table, or null when the connection is closed or the query fails, and it closes the
        /// connection on both the success and the error path.
        /// </summary>
        public DataTable Ld_Datatable(string tcSqlstring)
        {
            int lnerr;

            try
            {
                if (gcConn.State != ConnectionState.Open)
                {
                    gcErrormessage = "Failed to establish a connection.";
                    return null;
                }

                DataTable loDatatable;
                loDatatable = new DataTable();

                moDataadapter = new OracleDataAdapter(tcSqlstring, gcConn);
                moDataadapter.Fill(loDatatable);
                gcErrormessage = "Total Records in the Table: " + loDatatable.Rows.Count.ToString();

                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }
                // With no filter or sort on the default view, ToTable returns a separate table
                // holding the same rows and columns as the one just filled.
                return loDatatable.DefaultView.ToTable();
            }

            catch (Exception loError)
            {
                lnerr = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(loError.StackTrace, "SOURCE_LINE"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(loError.StackTrace, "SOURCE_LINE").Index > 0)
                    {
                        lnerr = Convert.ToInt32(loError.StackTrace.Substring(loError.StackTrace.IndexOf("SOURCE_LINE", 0) + 6));
                    }
                }
                gcErrormessage = "Source_Line:" + loError.Message + System.Environment.NewLine +
                                    "Source Method :" + System.Reflection.MethodBase.GetCurrentMethod().Name + "Source_Line" + lnerr.ToString();
                // The firm and user arguments are passed as empty strings, so this log entry
                // carries only the tag, trace, message and query.
                WriteToErrorLog("LD_DATATABLE", loError.StackTrace, gcErrormessage, "", "", tcSqlstring);

                if (gcConn.State == ConnectionState.Open)
                {
                    gcConn.Close();
                }
                return null;
            }
        }
    }
}
