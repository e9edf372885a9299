/*
 * Logs a user into an Oracle database and prepares the shared state that the rest of this partial
 * class reads. It opens gcConn with the given credentials, copies the login values into g-prefixed
 * fields and checks the firm number, user and branch id. It then reads the session address, the
 * Data Pump directory and the firm settings. When tlOleclass is true it also loads the user's
 * branch row and uses the subho flag and the role flags to fill the branch-code arrays. It ends by
 * writing a committed sy_dummy row and returning "Success" with gcConn left open; failures return
 * "Fail" or null, with gcErrormessage holding the reason.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;

namespace Velmera
{
    public partial class ldclasslibrary
    {
        /// <summary>
        /// The method has three kinds of result, so callers must test for all of them and read
        /// gcErrormessage for the text. "Success" means a complete login. "Fail" comes from the
        /// up-front checks, a Broken connection or any OracleException. null comes from missing
        /// session, path, profile or branch data, and from any other exception. tcFirmnumber,
        /// tcFinancialyear and tcBranchid are used without null checks, so a null in any of them
        /// ends in the general handler with a null result.
        /// </summary>
        public string Initconnection(string tcSqlsource, string tcSqluser, string tcSQlpassword, string tcFirmnumber, string tcFinancialyear, string tcExtension, string tcDatadirectory, int tndatasessionid, DateTime tdlogindate, string tcBranchid, bool tlOleclass, string tcIpaddress, int tnCloudcomputing)
        {
            // Declared outside the try so that the general handler can pass the last SQL text it
            // built to WriteToErrorLog. It stays null if the failure happens before the first
            // query is composed.
            string lcSql2 = null;

            // Both handlers close gcConn when it is open, so a failing query below does not leave
            // the connection open. OracleException is caught first, so Oracle errors get the coded
            // messages and every other exception falls to the general handler.
            try
            {
                // The server, user and password go straight into the connection string, and the
                // timeout setting is two seconds. A bad source or bad credentials throw at Open
                // below rather than at construction.
                string lcConnstring = "Data Source=" + tcSqlsource + ";USER ID=" + tcSqluser + ";Password=" + tcSQlpassword + ";Connection Timeout=2";
                // gcConn is shared class state. Every query in this method runs on it, and on
                // success later callers of the class use the same open connection, which is why
                // the success path does not close it.
                gcConn = new OracleConnection(lcConnstring);
                // Errors such as an unreachable server, a wrong password or a locked account
                // surface here as OracleException. Its Number selects the coded message in the
                // first handler.
                gcConn.Open();
                // These shared fields are filled before the checks below. A login that is then
                // rejected still leaves gcSqlsource, gcPassword, gcFirmnumber, gcFinancialyear,
                // gcUserid and the login date holding the rejected values.
                gcSqlsource = tcSqlsource;
                gcPassword = tcSQlpassword;
                gcFirmnumber = tcFirmnumber;
                gcFinancialyear = tcFinancialyear;
                // Takes the first four characters as the numeric year, so "12345678" gives 1234. A
                // string shorter than four characters, or one with a non-digit in those four,
                // throws here, and the general handler returns null.
                gnFinancialyear = Convert.ToInt32(tcFinancialyear.Substring(0, 4));
                gdlogindate = tdlogindate;
                gcUserid = tcSqluser;

                // Only the tlOleclass login requires a branch id. The plain login accepts a blank
                // id and falls through to the "X0000" default further down.
                if (tlOleclass == true)
                {
                    if (string.IsNullOrEmpty(tcBranchid.Trim()) == true)
                    {
                        gcErrormessage = "BranchId cannot be null while login";
                        // gcConn was opened above and the method stops here, so it is closed
                        // before the caller gets "Fail" and this message.
                        if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                        return "Fail";
                    }

                }

                // Firm numbers longer than ten characters are rejected with code 920001 followed
                // by the value itself. An eleven-character firm number therefore reports "920001:
                // " plus those eleven characters.
                if (tcFirmnumber.Length > 10)
                {
                    gcErrormessage = "920001: " + tcFirmnumber;
                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                    return "Fail";
                }

                // The later queries paste tcSqluser and gcFirmnumber between single quotes, so an
                // apostrophe in either would end that SQL literal early. This check returns "Fail"
                // before any of that text is built. A null user passes this test, while the firm
                // number has already been used by the length check above.
                if ((tcSqluser != null && tcSqluser.Contains("'")) || tcFirmnumber.Contains("'"))
                {
                    gcErrormessage = "Invalid user or firm number";
                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                    return "Fail";
                }

                // A non-blank id is stored whole in gcBranchid and without its first character in
                // gcBranchcode. A blank or whitespace id sets both to "X0000", the same value the
                // branch arrays use as their end entry.
                if (string.IsNullOrEmpty(tcBranchid.Trim()) == false)
                {
                    gcBranchid = tcBranchid;
                    // Drops exactly one leading character: "X1234" gives gcBranchcode "1234", and
                    // a one-character id gives an empty code. The first character itself is never
                    // checked.
                    gcBranchcode = tcBranchid.Substring(1);
                }
                else
                {
                    gcBranchid = "X0000";
                    gcBranchcode = "X0000";
                }

                // gcGlobalonMarket starts as "Y" and is replaced only if the firm settings query
                // below returns at least one row.
                gnCloudcomputing = tnCloudcomputing;
                gcGlobalonMarket = "Y";
                glOleclass = tlOleclass;

                // This runs after Open succeeded. A connection in the Broken state at this point
                // ends the login with "Fail" and code 002.
                if (gcConn.State == ConnectionState.Broken)
                {
                    gcErrormessage = "002: Connection Failed, Please check your SQL configuration in Settings menu. ";
                    return "Fail";
                }

                // lnProcessid is concatenated into the session query as a literal, so that half of
                // the union reads "process=-1".
                int lnProcessid = -1;
                // These five tables, plus dtpath created below, are made up front so that every
                // exit can dispose the whole set. Each early return disposes and nulls them all,
                // whether or not they were filled.
                DataTable dt = new DataTable();
                DataTable dt1 = new DataTable();
                DataTable dt2 = new DataTable();
                DataTable dt3 = new DataTable();
                DataTable dt4 = new DataTable();

                lcSql2 = "";
                // The first half of the union returns the client address that Oracle sees for this
                // session, taken from SYS_CONTEXT on DUAL.
                lcSql2 = lcSql2 + "SELECT SYS_CONTEXT('USERENV', 'IP_ADDRESS') as ipaddress from DUAL";
                lcSql2 = lcSql2 + " UNION ";
                // The second half builds an "osuser/terminal -- AUD No: sid" string from the
                // session view in the application schema. It matches rows on this session's AUDSID
                // and on the process value above, so it needs read access to that view.
                lcSql2 = lcSql2 + "SELECT rtrim(osusername)||'/'||rtrim(terminal) || ' -- AUD No: ' || rtrim(sid) as ipaddress from ccsd_ssm.v_$session where audsid=SYS_CONTEXT('USERENV','SESSIONID') and process=" + lnProcessid;
                // moDataadapter is a shared field reused for every query: each query gets a new
                // adapter over gcConn that replaces the previous one. Because gcConn is already
                // open, Fill leaves it open after each call.
                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                // Fill returns the number of rows added, which is discarded; the code tests
                // dt.Rows.Count instead.
                _ = moDataadapter.Fill(dt);

                // No row from either half means the session could not be identified. This exit
                // returns null rather than "Fail", so callers must handle both values.
                if (dt.Rows.Count == 0)
                {
                    gcErrormessage = "996: Oracle Session Login. Please try again";
                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                    // The tables are disposed and nulled before this early return. dtpath has not
                    // been declared yet at this point, so only the other five appear here.
                    if (dt4 != null) dt4.Dispose(); if (dt != null) dt.Dispose(); if (dt2 != null) dt2.Dispose(); if (dt1 != null) dt1.Dispose(); if (dt3 != null) dt3.Dispose();
                    dt4 = null; dt = null; dt2 = null; dt1 = null; dt3 = null;
                    return null;
                }


                // The ipaddress value of the first returned row becomes gcLoginipaddress. The
                // general handler later appends it to gcUserid when it writes the error log.
                gcLoginipaddress = dt.Rows[0]["ipaddress"].ToString();

                lcSql2 = "";
                // Looks up the container name of the database's default permanent tablespace into
                // dt1. Any Oracle error raised by this query ends in the OracleException handler
                // with "Fail".
                lcSql2 = lcSql2 + "SELECT container_name FROM dba_tablespaces WHERE tablespace_name IN ( ";
                lcSql2 = lcSql2 + "    SELECT property_value FROM DATABASE_PROPERTIES WHERE property_name = 'DEFAULT_PERMANENT_TABLESPACE' ";
                lcSql2 = lcSql2 + ") ";
                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                _ = moDataadapter.Fill(dt1);


                DataTable dtpath = new DataTable();
                lcSql2 = "";
                // Reads the DATA_PUMP_DIR entry of DATABASE_PROPERTIES. Its value becomes
                // gcOracledmpdir once it passes the check below.
                lcSql2 = "select property_value from DATABASE_PROPERTIES where property_name = 'DATA_PUMP_DIR'";
                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                _ = moDataadapter.Fill(dtpath);

                // An empty result and a row whose value is null or empty both fail with code 444
                // and null. Convert.ToString turns DBNull into an empty string, so the single
                // IsNullOrEmpty test covers both value cases.
                if (dtpath.Rows.Count == 0 || string.IsNullOrEmpty(Convert.ToString(dtpath.Rows[0]["PROPERTY_VALUE"])))
                {
                    gcErrormessage = "444: Oracle path. Please try again";
                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }

                    if (dt4 != null) dt4.Dispose();
                    if (dt != null) dt.Dispose();
                    if (dtpath != null) dtpath.Dispose();
                    if (dt2 != null) dt2.Dispose();
                    if (dt1 != null) dt1.Dispose();
                    if (dt3 != null) dt3.Dispose();

                    dt4 = null;
                    dt = null;
                    dtpath = null;
                    dt2 = null;
                    dt1 = null;
                    dt3 = null;

                    return null;
                }

                gcOracledmpdir = Convert.ToString(dtpath.Rows[0]["PROPERTY_VALUE"]);


                lcSql2 = "";
                // The first half of this UNION ALL returns the ld_firm rows with the lowest firm
                // number. The second half returns the login firm's row, but only when its
                // fd_userid equals the login user.
                lcSql2 = "SELECT * FROM CCSD_SSM.ld_firm A ";
                lcSql2 = lcSql2 + "WHERE (A.firmnumber IN (SELECT MIN(firmnumber) AS firmnumber ";
                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_firm)) ";
                lcSql2 = lcSql2 + "UNION ALL ";
                lcSql2 = lcSql2 + "SELECT * FROM CCSD_SSM.ld_firm B ";
                // gcFirmnumber and tcSqluser are placed inside quotes here, which is what the
                // apostrophe check above protects.
                lcSql2 = lcSql2 + "WHERE (B.firmnumber = '" + gcFirmnumber + "') ";
                lcSql2 = lcSql2 + "and fd_userid = '" + tcSqluser + "'";
                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                _ = moDataadapter.Fill(dt3);

                // The settings below are read from Rows[0] of the combined result. With no rows
                // the six fields keep their earlier values, and gcGlobalonMarket keeps the "Y" set
                // above.
                if (dt3.Rows.Count > 0)
                {
                    // Only reportorder is trimmed. The other five values are stored in their raw
                    // string form, and a DBNull column becomes an empty string through ToString.
                    gcReportorder = dt3.Rows[0]["reportorder"].ToString().Trim();
                    gcIgnoredecimal = dt3.Rows[0]["ignoredecimal"].ToString();
                    gcRunningbalance = dt3.Rows[0]["runningbalance"].ToString();
                    gcGlobalonMarket = dt3.Rows[0]["globalonmarket"].ToString();
                    gcGlobalosonly = dt3.Rows[0]["globalosonly"].ToString();
                    gcFinancialsorting = dt3.Rows[0]["financialsorting"].ToString();
                }

                // Only these two firm numbers set gcEncrdata and gcEncrkey here; for any other
                // firm both fields keep whatever they held. The same two firm numbers also relax
                // the empty-list checks in the dealer1 and curdealer1 branches further down.
                if (gcFirmnumber == "BIPL" || gcFirmnumber == "BMSPL")
                {
                    gcEncrdata = "201919191920";
                    gcEncrkey = "<ENCRYPTION_KEY>";
                }

                int lnSpid = 0;
                // The operating-system id of this client process is what gets written to sy_dummy
                // at the end, together with the firm number and the user.
                lnSpid = Process.GetCurrentProcess().Id;
                // Declared here and assigned only when the final insert begins its transaction.
                OracleTransaction objTran;

                // Everything in this block runs only for the tlOleclass login: it loads the user's
                // branch row and builds the branch-code arrays. The plain login skips straight to
                // the sy_dummy insert.
                if (tlOleclass == true)
                {
                    lcSql2 = "";
                    // The CASE reduces B.userright to 1 for the nine listed codes and to 0 for any
                    // other value, including null. The result is what gnAccessControl receives.
                    lcSql2 = "SELECT CASE  B.userright ";
                    lcSql2 = lcSql2 + "WHEN 'OL3' THEN 1 ";
                    lcSql2 = lcSql2 + "WHEN 'OL4' THEN 1 ";
                    lcSql2 = lcSql2 + "WHEN 'OL5' THEN 1 ";
                    lcSql2 = lcSql2 + "WHEN 'OL6' THEN 1 ";
                    lcSql2 = lcSql2 + "WHEN 'IL7' THEN 1 ";
                    lcSql2 = lcSql2 + "WHEN 'IL8' THEN 1 ";
                    lcSql2 = lcSql2 + "WHEN 'OLX' THEN 1 ";
                    lcSql2 = lcSql2 + "WHEN 'ILX' THEN 1 ";
                    lcSql2 = lcSql2 + "WHEN 'IL1' THEN 1 ";
                    lcSql2 = lcSql2 + "ELSE 0 ";
                    lcSql2 = lcSql2 + "END AS userright, ";
                    // Alongside the rights value, the query returns the subho separation flag, the
                    // branch code and the eight role flags that decide which branch lists are
                    // built.
                    lcSql2 = lcSql2 + "B.subhoseperation, A.branchcode, ";
                    lcSql2 = lcSql2 + "B.family1, B.subleader1, B.dealer1, B.teamleader1, B.introducer1, B.relationshipmanager1, B.curdealer1, B.crossdealer1 ";
                    lcSql2 = lcSql2 + "FROM CCSD_SSM.sy_branch A, ";
                    lcSql2 = lcSql2 + "(SELECT * ";
                    lcSql2 = lcSql2 + "        FROM CCSD_SSM.fd_users) B ";
                    // The user row is joined to its branch on both branchcode and firmnumber. A
                    // user whose branch is listed under a different firm therefore gets no row and
                    // fails the check below.
                    lcSql2 = lcSql2 + "WHERE A.branchcode = B.branchcode AND A.firmnumber = B.firmnumber ";
                    lcSql2 = lcSql2 + "AND A.firmnumber = '" + gcFirmnumber + "'";
                    lcSql2 = lcSql2 + " AND B.useriD = '" + tcSqluser + "'";
                    moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                    _ = moDataadapter.Fill(dt4);

                    // No row means the user has no usable profile and branch for this firm. This
                    // exit returns null with code 004.
                    if (dt4.Rows.Count == 0)
                    {
                        gcErrormessage = "004: Your profile or branchid doesnt match with our financial year. Please check.";
                        if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                        if (dt4 != null) dt4.Dispose(); if (dt != null) dt.Dispose(); if (dtpath != null) dtpath.Dispose(); if (dt2 != null) dt2.Dispose(); if (dt1 != null) dt1.Dispose(); if (dt3 != null) dt3.Dispose();
                        dt4 = null; dt = null; dtpath = null; dt2 = null; dt1 = null; dt3 = null;
                        return null;
                    }

                    if (dt4.Rows.Count > 0)
                    {
                        if (dt4.Rows[0]["branchcode"].ToString() != string.Empty)
                        {
                            if (tcBranchid.Trim() == string.Empty)
                            {
                                gcBranchid = "X" + dt4.Rows[0]["branchcode"].ToString();
                                gcBranchcode = dt4.Rows[0]["branchcode"].ToString();
                            }
                        }

                        // Convert.ToInt16 throws on DBNull or on a value outside -32768 to 32767.
                        // A null subhoseperation or userright therefore ends in the general
                        // handler with a null result.
                        gnSubho = Convert.ToInt16(dt4.Rows[0]["subhoseperation"]);
                        // gnAccessControl receives the 1 or 0 computed by the CASE in the query.
                        gnAccessControl = Convert.ToInt16(dt4.Rows[0]["userright"]);

                        // With separation 0, any role flag equal to 1 rejects the login with null.
                        // A user with separation 0 and no such flag continues and reaches the
                        // final else block of the separation test.
                        if (gnSubho == 0)
                        {
                            // Each flag is compared with 1, so a value such as 2 or -1 counts as
                            // not set. The || chain stops at the first 1, so only the flags read
                            // before that point can throw on a null.
                            if (Convert.ToInt16(dt4.Rows[0]["family1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["subleader1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["dealer1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["teamleader1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["introducer1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["relationshipmanager1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["curdealer1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["crossdealer1"]) == 1)
                            {
                                gcErrormessage = "This software is no longer available for branch authorisation. Please install the new software and use in subho mode";
                                if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                                if (dt4 != null) dt4.Dispose(); if (dt != null) dt.Dispose(); if (dtpath != null) dtpath.Dispose(); if (dt2 != null) dt2.Dispose(); if (dt1 != null) dt1.Dispose(); if (dt3 != null) dt3.Dispose();
                                dt4 = null; dt = null; dtpath = null; dt2 = null; dt1 = null; dt3 = null;
                                return null;
                            }
                        }


                        // Separation 1 is the only value that builds the role-based branch lists
                        // and appends the blank end entries. Any other value that survives the
                        // check above goes to the else block that follows this if.
                        if (gnSubho == 1)
                        {
                            // If any of the eight flags is 1, the user is marked as an individual
                            // login and gaSubbranchcode is loaded. With no flag set,
                            // gnIndividuallogin and gaSubbranchcode keep whatever values they held
                            // before this call.
                            if (Convert.ToInt16(dt4.Rows[0]["family1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["subleader1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["dealer1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["teamleader1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["introducer1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["relationshipmanager1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["curdealer1"]) == 1 ||
                                Convert.ToInt16(dt4.Rows[0]["crossdealer1"]) == 1
                                )
                            {
                                gnIndividuallogin = 1;

                                // Fetches the active operationmode-1 branches set up for this user
                                // in this firm whose sy_branch row has subhoseperation 1.
                                lcSql2 = "";
                                lcSql2 = lcSql2 + "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "AND B.operationmode = 1 AND B.fd_userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + "AND A.subhoseperation = 1";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                // An empty result stops the login with code 006 and null, because
                                // separation is on but no separated branch exists for the user.
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "006: We cannot find subho operation mode!!! Please get in touch with L&D Team.";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                                    if (dt4 != null) dt4.Dispose(); if (dt != null) dt.Dispose(); if (dtpath != null) dtpath.Dispose(); if (dt2 != null) dt2.Dispose(); if (dt1 != null) dt1.Dispose(); if (dt3 != null) dt3.Dispose();
                                    dt4 = null; dt = null; dtpath = null; dt2 = null; dt1 = null; dt3 = null;
                                    return null;
                                }

                                // Every list is sized one larger than its row count to hold the
                                // "X0000" end entry. Three rows give a four-element array, with
                                // codes at indexes 0 to 2.
                                gaSubbranchcode = new string[dt2.Rows.Count + 1];
                                // codeIndex is a class member, not a local, so every loop in this
                                // method writes to the same member and its last value outlives the
                                // call. After the loop it equals Rows.Count, which is exactly the
                                // slot the end entry takes.
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchcode[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                // This uses the codeIndex left by the loop: with three rows it is
                                // 3, the last index of the four-element array.
                                gaSubbranchcode[codeIndex] = "X0000";
                                // Clear removes the rows but keeps the branchcode column, so the
                                // next Fill into dt2 starts empty. Without it, the rows from this
                                // query would also be copied into the next array.
                                dt2.Clear();
                            }


                            // The role branches are tested in a fixed order: family1, introducer1,
                            // relationshipmanager1, teamleader1, dealer1, curdealer1,
                            // crossdealer1, subleader1. Only the first flag equal to 1 is used, so
                            // a user with both family1 and dealer1 gets only the family lists.
                            if (Convert.ToInt16(dt4.Rows[0]["family1"]) == 1)
                            {

                                // Stores the family1 value, which is 1 here, as gnFamilyfilter.
                                // Each other role branch sets its own filter field in the same way
                                // and leaves the rest untouched.
                                gnFamilyfilter = Convert.ToInt16(dt4.Rows[0]["family1"]);

                                // gaSubbranchho: the user's active operationmode-1 branches in
                                // this firm, kept only when the user also appears in ld_firmreview
                                // for this firm with family1 = 1.
                                lcSql2 = "SELECT B.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND family1 = 1 ";
                                lcSql2 = lcSql2 + "                                       ) p1, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "AND B.operationmode = 1 AND B.fd_userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND B.fd_userid = p1.fd_userid";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                // An empty list ends the login with code 008 and null.
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "008: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }

                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }

                                // gaSubbranchho is rebuilt from scratch, so a list left by an
                                // earlier login on this object is replaced. Zero rows cannot reach
                                // this point because of the check above.
                                gaSubbranchho = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchho[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchho[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = "";
                                // gaSubbranchclient: the branch of each fd_users row in this firm
                                // whose userid is the login user or any ld_firmreview user with
                                // family1 = 1. The login user's row is matched once for every row
                                // of p1, so the list can repeat codes.
                                lcSql2 = "SELECT    a.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND family1 = 1 ";
                                lcSql2 = lcSql2 + "                                                                            ) p1, CCSD_SSM.fd_users a ";
                                lcSql2 = lcSql2 + "WHERE a.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "                              AND (a.userid = p1.fd_userid OR a.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                // An empty client list ends the login with code 010 and null.
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "010: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }


                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }

                                gaSubbranchclient = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchclient[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchclient[codeIndex] = "X0000";
                                // gnClientfilter is set to 1 after the client list is built. Each
                                // role branch sets it this way, while the final else branch of the
                                // role chain leaves it unchanged.
                                gnClientfilter = 1;
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                // gaRegionfilter: the firm's active operationmode-0 branches whose
                                // familylocation equals the district of the login user's branch,
                                // provided that branch also belongs to some fd_users row with
                                // family1 = 1.
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND B.operationmode = 0 ";
                                // The district subquery is compared with =, so it must yield at
                                // most one row. No row gives a list holding only the end entry;
                                // more than one district makes Oracle raise an error, which the
                                // OracleException handler reports with code 054.
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where family1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")) ";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                // The region and zonal queries have no emptiness check. A user
                                // with no matching branches gets arrays holding only "X0000",
                                // before the blank end entry is appended after the role chain.
                                gaRegionfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaRegionfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaRegionfilter[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                // gaZonalfilter: active operationmode-0 branches whose
                                // familylocation is among the familylocation values of firm
                                // branches whose own familylocation equals the same district
                                // subquery's result.
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation  IN ( select    familylocation ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "         and branchcode in ( select A.branchcode from CCSD_SSM.sy_branch A where 1 = 1 ";
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where family1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")))) ";


                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaZonalfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaZonalfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                // dt2 is not cleared after this last query of the branch; it is
                                // disposed when the method finishes.
                                gaZonalfilter[codeIndex] = "X0000";
                            }

                            else if (Convert.ToInt16(dt4.Rows[0]["introducer1"]) == 1)
                            {

                                // Builds the same four lists as the family1 branch, with
                                // introducer1 in place of family1 in every ld_firmreview and
                                // fd_users filter. The empty checks report codes 012 and 014, and
                                // gnIntroducerfilter records the flag.
                                gnIntroducerfilter = Convert.ToInt16(dt4.Rows[0]["introducer1"]);
                                lcSql2 = "SELECT B.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND introducer1 = 1 ";
                                lcSql2 = lcSql2 + "                                       ) p1, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "AND B.operationmode = 1 AND B.fd_userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND B.fd_userid = p1.fd_userid";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {

                                    gcErrormessage = "012: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }

                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchho = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchho[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchho[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = "";
                                lcSql2 = lcSql2 + "SELECT    a.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND introducer1 = 1 ";
                                lcSql2 = lcSql2 + "                                                                            ) p1, CCSD_SSM.fd_users a ";
                                lcSql2 = lcSql2 + "WHERE a.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "                              AND (a.userid = p1.fd_userid OR a.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "014: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }



                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchclient = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchclient[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchclient[codeIndex] = "X0000";
                                gnClientfilter = 1;
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where introducer1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")) ";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaRegionfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaRegionfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaRegionfilter[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation  IN ( select    familylocation ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "         and branchcode in ( select A.branchcode from CCSD_SSM.sy_branch A where 1 = 1 ";
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where introducer1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")))) ";


                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaZonalfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaZonalfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaZonalfilter[codeIndex] = "X0000";
                            }

                            else if (Convert.ToInt16(dt4.Rows[0]["relationshipmanager1"]) == 1)
                            {

                                // Builds the same four lists as the family1 branch, with
                                // relationshipmanager1 as the filter flag. The empty checks report
                                // codes 016 and 018, and gnRelationshipfilter records the flag.
                                gnRelationshipfilter = Convert.ToInt16(dt4.Rows[0]["relationshipmanager1"]);
                                lcSql2 = "SELECT B.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND relationshipmanager1 = 1 ";
                                lcSql2 = lcSql2 + "                                       ) p1, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "AND B.operationmode = 1 AND B.fd_userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND B.fd_userid = p1.fd_userid";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "016: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }

                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchho = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchho[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchho[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = "";
                                lcSql2 = lcSql2 + "SELECT    a.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND relationshipmanager1 = 1 ";
                                lcSql2 = lcSql2 + "                                                                            ) p1, CCSD_SSM.fd_users a ";
                                lcSql2 = lcSql2 + "WHERE a.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "                              AND (a.userid = p1.fd_userid OR a.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "018: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }


                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchclient = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchclient[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchclient[codeIndex] = "X0000";
                                gnClientfilter = 1;
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where relationshipmanager1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")) ";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaRegionfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaRegionfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaRegionfilter[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation  IN ( select    familylocation ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "         and branchcode in ( select A.branchcode from CCSD_SSM.sy_branch A where 1 = 1 ";
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where relationshipmanager1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")))) ";


                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaZonalfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaZonalfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaZonalfilter[codeIndex] = "X0000";
                            }

                            else if (Convert.ToInt16(dt4.Rows[0]["teamleader1"]) == 1)
                            {

                                // Builds the same four lists as the family1 branch, with
                                // teamleader1 as the filter flag. Both empty checks report code
                                // 020, and gnTeamleaderfilter records the flag.
                                gnTeamleaderfilter = Convert.ToInt16(dt4.Rows[0]["teamleader1"]);
                                lcSql2 = "SELECT B.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND teamleader1 = 1 ";
                                lcSql2 = lcSql2 + "                                       ) p1, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "AND B.operationmode = 1 AND B.fd_userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND B.fd_userid = p1.fd_userid";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "020: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }

                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchho = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchho[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchho[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = "";
                                lcSql2 = lcSql2 + "SELECT    a.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND teamleader1 = 1 ";
                                lcSql2 = lcSql2 + "                                                                            ) p1, CCSD_SSM.fd_users a ";
                                lcSql2 = lcSql2 + "WHERE a.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "                              AND (a.userid = p1.fd_userid OR a.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "020: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchclient = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchclient[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchclient[codeIndex] = "X0000";
                                gnClientfilter = 1;
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where teamleader1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")) ";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaRegionfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaRegionfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaRegionfilter[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation  IN ( select    familylocation ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "         and branchcode in ( select A.branchcode from CCSD_SSM.sy_branch A where 1 = 1 ";
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where teamleader1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")))) ";


                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaZonalfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaZonalfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaZonalfilter[codeIndex] = "X0000";
                            }


                            else if (Convert.ToInt16(dt4.Rows[0]["dealer1"]) == 1)
                            {

                                // Dealer lists come from the user's own active fd_users row with
                                // dealer1 = 1, not from ld_firmreview. gaSubbranchho takes its
                                // active operationmode-1 branches and gaSubbranchclient its
                                // operationmode-0 branches.
                                gnDealerfilter = Convert.ToInt16(dt4.Rows[0]["dealer1"]);
                                lcSql2 = "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.dealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                // An empty result fails with code 022 for every firm except the
                                // two listed ones. Those two continue and receive the fixed
                                // fallback list below.
                                if (dt2.Rows.Count == 0)
                                {
                                    if (gcFirmnumber != "BIPL" && gcFirmnumber != "BMSPL")
                                    {
                                        gcErrormessage = "022: Your profile details arent configured properly. Please get in touch with L&D Team";
                                        if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                                        if (dt4 != null) dt4.Dispose();
                                        if (dt != null) dt.Dispose();
                                        if (dtpath != null) dtpath.Dispose();
                                        if (dt2 != null) dt2.Dispose();
                                        if (dt1 != null) dt1.Dispose();
                                        if (dt3 != null) dt3.Dispose();

                                        dt4 = null;
                                        dt = null;
                                        dtpath = null;
                                        dt2 = null;
                                        dt1 = null;
                                        dt3 = null;

                                        return null;
                                    }
                                }


                                if (dt2.Rows.Count == 0 && (gcFirmnumber == "BIPL" || gcFirmnumber == "BMSPL"))
                                {
                                    // For those two firms an empty result gives a fixed
                                    // two-element list, with the literal branch code at index 0
                                    // and "X0000" at index 1. Rows.Count is 0 here, so the size
                                    // expression evaluates to 2.
                                    gaSubbranchho = new string[dt2.Rows.Count + 2];
                                    gaSubbranchho[0] = "41000";
                                    gaSubbranchho[1] = "X0000";
                                }
                                else
                                {
                                    // Every other case copies the rows as the other branches do,
                                    // including those two firms when rows do come back.
                                    gaSubbranchho = new string[dt2.Rows.Count + 1];
                                    for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                    {
                                        gaSubbranchho[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                    }
                                    gaSubbranchho[codeIndex] = "X0000";
                                }

                                dt2.Clear();

                                lcSql2 = "";
                                lcSql2 = "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND    u.dealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                // The same two-firm exemption applies to the client list. For
                                // those firms an empty result leaves gaSubbranchclient holding
                                // only "X0000", because the loop body never runs.
                                if (dt2.Rows.Count == 0)
                                {
                                    if (gcFirmnumber != "BIPL" && gcFirmnumber != "BMSPL")
                                    {
                                        gcErrormessage = "024: Your profile details arent configured properly. Please get in touch with L&D Team";
                                        if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                                        if (dt4 != null) dt4.Dispose();
                                        if (dt != null) dt.Dispose();
                                        if (dtpath != null) dtpath.Dispose();
                                        if (dt2 != null) dt2.Dispose();
                                        if (dt1 != null) dt1.Dispose();
                                        if (dt3 != null) dt3.Dispose();

                                        dt4 = null;
                                        dt = null;
                                        dtpath = null;
                                        dt2 = null;
                                        dt1 = null;
                                        dt3 = null;

                                        return null;
                                    }
                                }
                                gaSubbranchclient = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchclient[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchclient[codeIndex] = "X0000";
                                gnClientfilter = 1;
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                // gaRegionfilter unions the user's operationmode-1 dealer branches
                                // with every active firm branch whose familylocation equals the
                                // district of some branch of the same firm. The second half is not
                                // limited to the user, and UNION returns each code once.
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.dealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                // The ANSI JOIN binds to sy_branch A only, while ld_branchsetup B
                                // is tied to A through the WHERE clause. S can repeat a branch
                                // several times, and UNION then collapses the repeats.
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.district = A.familylocation ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaRegionfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaRegionfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaRegionfilter[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                // gaZonalfilter adds two more halves: branches whose
                                // familylocation matches some firm branch's familylocation, and
                                // branches whose district matches some firm branch's district.
                                // Every branch matches its own row in S, so any active firm branch
                                // with a non-null familylocation or district qualifies.
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.dealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.familylocation = A.familylocation ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.district = A.district ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";


                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaZonalfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaZonalfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaZonalfilter[codeIndex] = "X0000";
                            }

                            else if (Convert.ToInt16(dt4.Rows[0]["curdealer1"]) == 1)
                            {

                                // Same structure as the dealer1 branch, with curdealer1 in place
                                // of dealer1. It has the same two-firm exemption, reports empty
                                // lists with codes 022 and 024, and records the flag in
                                // gnCurDealerfilter.
                                gnCurDealerfilter = Convert.ToInt16(dt4.Rows[0]["curdealer1"]);
                                lcSql2 = "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.curdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    if (gcFirmnumber != "BIPL" && gcFirmnumber != "BMSPL")
                                    {

                                        gcErrormessage = "022: Your profile details arent configured properly. Please get in touch with L&D Team";
                                        if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }

                                        if (dt4 != null) dt4.Dispose();
                                        if (dt != null) dt.Dispose();
                                        if (dtpath != null) dtpath.Dispose();
                                        if (dt2 != null) dt2.Dispose();
                                        if (dt1 != null) dt1.Dispose();
                                        if (dt3 != null) dt3.Dispose();

                                        dt4 = null;
                                        dt = null;
                                        dtpath = null;
                                        dt2 = null;
                                        dt1 = null;
                                        dt3 = null;

                                        return null;
                                    }
                                }

                                // Gives the same fixed two-element fallback as the dealer1 branch
                                // when one of the two exempt firms has no operationmode-1
                                // curdealer1 branch for the user.
                                if (dt2.Rows.Count == 0 && (gcFirmnumber == "BIPL" || gcFirmnumber == "BMSPL"))
                                {
                                    gaSubbranchho = new string[dt2.Rows.Count + 2];
                                    gaSubbranchho[0] = "41000";
                                    gaSubbranchho[1] = "X0000";
                                }
                                else
                                {
                                    gaSubbranchho = new string[dt2.Rows.Count + 1];
                                    for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                    {
                                        gaSubbranchho[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                    }
                                    gaSubbranchho[codeIndex] = "X0000";
                                }

                                dt2.Clear();

                                lcSql2 = "";
                                lcSql2 = "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND    u.curdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    if (gcFirmnumber != "BIPL" && gcFirmnumber != "BMSPL")
                                    {
                                        gcErrormessage = "024: Your profile details arent configured properly. Please get in touch with L&D Team";
                                        if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                                        if (dt4 != null) dt4.Dispose();
                                        if (dt != null) dt.Dispose();
                                        if (dtpath != null) dtpath.Dispose();
                                        if (dt2 != null) dt2.Dispose();
                                        if (dt1 != null) dt1.Dispose();
                                        if (dt3 != null) dt3.Dispose();

                                        dt4 = null;
                                        dt = null;
                                        dtpath = null;
                                        dt2 = null;
                                        dt1 = null;
                                        dt3 = null;

                                        return null;
                                    }
                                }
                                gaSubbranchclient = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchclient[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchclient[codeIndex] = "X0000";
                                gnClientfilter = 1;
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.curdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.district = A.familylocation ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaRegionfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaRegionfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaRegionfilter[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.curdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.familylocation = A.familylocation ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.district = A.district ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";


                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaZonalfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaZonalfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaZonalfilter[codeIndex] = "X0000";
                            }


                            else if (Convert.ToInt16(dt4.Rows[0]["crossdealer1"]) == 1)
                            {

                                // Uses crossdealer1 in place of dealer1, and gnCrossdealerfilter
                                // records the flag. Unlike the dealer1 and curdealer1 branches
                                // there is no firm exemption, so an empty list fails with 022 and
                                // then 024.
                                gnCrossdealerfilter = Convert.ToInt16(dt4.Rows[0]["crossdealer1"]);
                                lcSql2 = "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.crossdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.crossdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {

                                    gcErrormessage = "022: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }

                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchho = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchho[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchho[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = "";
                                lcSql2 = "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND    u.crossdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND    u.crossdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "024: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }

                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchclient = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchclient[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchclient[codeIndex] = "X0000";
                                gnClientfilter = 1;
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                // The region list unions the user's operationmode-1 crossdealer1
                                // branches with firm branches matched on S.district =
                                // A.familylocation and on S.familylocation = A.district.
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.crossdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.crossdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.district = A.familylocation ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.familylocation = A.district ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaRegionfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaRegionfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaRegionfilter[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                // The zonal list unions the user's branches with firm branches
                                // matched four ways: familylocation to familylocation,
                                // familylocation to district, district to district and district to
                                // familylocation.
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.crossdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.familylocation = A.familylocation ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM   CCSD_SSM.fd_users u, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup b ";
                                lcSql2 = lcSql2 + "WHERE  u.branchcode = b.branchcode ";
                                lcSql2 = lcSql2 + "AND    b.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.active = 1 ";
                                lcSql2 = lcSql2 + "AND    u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND   b.operationmode = 1 ";
                                lcSql2 = lcSql2 + "AND    u.crossdealer1 = 1 ";
                                lcSql2 = lcSql2 + "AND    u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.familylocation = A.district ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.district = A.district ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT b.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "JOIN CCSD_SSM.sy_branch S ON S.district = A.familylocation ";
                                lcSql2 = lcSql2 + "AND S.firmnumber = A.firmnumber ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";


                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaZonalfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaZonalfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaZonalfilter[codeIndex] = "X0000";
                            }

                            else if (Convert.ToInt16(dt4.Rows[0]["subleader1"]) == 1)
                            {

                                // Builds the same four lists as the family1 branch, with
                                // subleader1 as the filter flag. The empty checks report codes 008
                                // and 010, and gnSubFamilyfilter records the flag.
                                gnSubFamilyfilter = Convert.ToInt16(dt4.Rows[0]["subleader1"]);
                                lcSql2 = "SELECT B.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND subleader1 = 1 ";
                                lcSql2 = lcSql2 + "                                       ) p1, ";
                                lcSql2 = lcSql2 + "CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "AND B.operationmode = 1 AND B.fd_userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND B.fd_userid = p1.fd_userid";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "008: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }

                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchho = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchho[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchho[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = "";
                                lcSql2 = lcSql2 + "SELECT    a.branchcode FROM (SELECT fd_userid FROM CCSD_SSM.ld_firmreview ";
                                lcSql2 = lcSql2 + "WHERE firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND subleader1 = 1 ";
                                lcSql2 = lcSql2 + "                                                                            ) p1, CCSD_SSM.fd_users a ";
                                lcSql2 = lcSql2 + "WHERE a.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "                              AND (a.userid = p1.fd_userid OR a.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "010: Your profile details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                                    if (dt4 != null) dt4.Dispose();
                                    if (dt != null) dt.Dispose();
                                    if (dtpath != null) dtpath.Dispose();
                                    if (dt2 != null) dt2.Dispose();
                                    if (dt1 != null) dt1.Dispose();
                                    if (dt3 != null) dt3.Dispose();

                                    dt4 = null;
                                    dt = null;
                                    dtpath = null;
                                    dt2 = null;
                                    dt1 = null;
                                    dt3 = null;

                                    return null;
                                }
                                gaSubbranchclient = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchclient[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchclient[codeIndex] = "X0000";
                                gnClientfilter = 1;
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where subleader1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")) ";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaRegionfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaRegionfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaRegionfilter[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode and A.firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation  IN ( select    familylocation ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "         and branchcode in ( select A.branchcode from CCSD_SSM.sy_branch A where 1 = 1 ";
                                lcSql2 = lcSql2 + "AND A.familylocation = ( select    district ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch where firmnumber= '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + "         and branchcode in ( select branchcode from CCSD_SSM.fd_users where subleader1 = 1 ) ";
                                lcSql2 = lcSql2 + "        and branchcode in ( ";
                                lcSql2 = lcSql2 + "        select   branchcode from CCSD_SSM.fd_users ";
                                lcSql2 = lcSql2 + "       where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "and useriD = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + ")))) ";


                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaZonalfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaZonalfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaZonalfilter[codeIndex] = "X0000";
                            }
                            else
                            {
                                // Reached when separation is 1 but none of the eight flags is 1.
                                // The first half returns the user's active operationmode-1
                                // branches linked through fd_userid.
                                lcSql2 = "SELECT    b.branchcode ";
                                lcSql2 = lcSql2 + "FROM      CCSD_SSM.ld_branchsetup b, CCSD_SSM.fd_users u WHERE b.fd_userid = u.userid ";
                                lcSql2 = lcSql2 + "AND       u.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND       u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND       b.active = 1 AND b.operationmode = 1 ";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT    b.branchcode ";
                                // The second half ties c to u by firm alone and filters only on u,
                                // so it returns every active branch whose sy_branch row is in the
                                // user's firm.
                                lcSql2 = lcSql2 + "FROM      CCSD_SSM.ld_branchsetup b, CCSD_SSM.fd_users u, CCSD_SSM.sy_branch c WHERE B.branchcode = c.branchcode AND c.firmnumber = u.firmnumber AND b.active=1 ";
                                lcSql2 = lcSql2 + "AND       u.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND       u.userid = '" + tcSqluser + "'";
                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);
                                // An empty result means the firm has no active branch setup at
                                // all. It ends with null and a message that carries no numeric
                                // code.
                                if (dt2.Rows.Count == 0)
                                {
                                    gcErrormessage = "Your branch details arent configured properly. Please get in touch with L&D Team";
                                    if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                                    if (dt4 != null) dt4.Dispose(); if (dt != null) dt.Dispose(); if (dtpath != null) dtpath.Dispose(); if (dt2 != null) dt2.Dispose(); if (dt1 != null) dt1.Dispose(); if (dt3 != null) dt3.Dispose();
                                    dt4 = null; dt = null; dtpath = null; dt2 = null; dt1 = null; dt3 = null;
                                    return null;
                                }

                                // If the login branch code is missing from the list, it is added
                                // as an extra row, so gaSubbranchho contains gcBranchcode. For
                                // example, gcBranchcode "1234" with rows "1001" and "1002" gives
                                // 1001, 1002, 1234, X0000.
                                if (dt2.Select("branchcode = '" + gcBranchcode + "'").Length == 0)
                                {
                                    // NewRow takes its columns from the schema that Fill created,
                                    // so the added row has the same branchcode column as the
                                    // fetched rows.
                                    DataRow dr = dt2.NewRow();
                                    dr["branchcode"] = gcBranchcode;
                                    dt2.Rows.Add(dr);
                                }

                                gaSubbranchho = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaSubbranchho[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaSubbranchho[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                // gaRegionfilter: active operationmode-0 firm branches whose
                                // district is among the districts of the branches found above. It
                                // repeats the first query's union as a subquery.
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode AND A.firmnumber = '" + gcFirmnumber + "' AND B.operationmode = 0 AND A.district IN ( ";
                                lcSql2 = lcSql2 + "SELECT district FROM CCSD_SSM.sy_branch WHERE branchcode IN ( ";
                                lcSql2 = lcSql2 + "SELECT    b.branchcode FROM CCSD_SSM.ld_branchsetup b, CCSD_SSM.fd_users u WHERE b.fd_userid = u.userid ";
                                lcSql2 = lcSql2 + "AND       u.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND       u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND       b.active = 1 AND b.operationmode = 1 ";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT    b.branchcode ";
                                lcSql2 = lcSql2 + "FROM      CCSD_SSM.ld_branchsetup b, CCSD_SSM.fd_users u, CCSD_SSM.sy_branch c WHERE B.branchcode = c.branchcode AND c.firmnumber = u.firmnumber AND b.active=1 ";
                                lcSql2 = lcSql2 + "AND       u.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND       u.userid = '" + tcSqluser + "'))";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaRegionfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaRegionfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaRegionfilter[codeIndex] = "X0000";
                                dt2.Clear();

                                lcSql2 = string.Empty;
                                // gaZonalfilter: active operationmode-0 firm branches whose
                                // familylocation is among the familylocation values of firm
                                // branches lying in those same districts.
                                lcSql2 = "SELECT B.branchcode ";
                                lcSql2 = lcSql2 + "FROM CCSD_SSM.ld_branchsetup B, CCSD_SSM.sy_branch A ";
                                lcSql2 = lcSql2 + "WHERE B.active = 1 AND A.branchcode = B.branchcode AND A.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND B.operationmode = 0 ";
                                lcSql2 = lcSql2 + "AND A.familylocation  IN ( select    familylocation ";
                                lcSql2 = lcSql2 + "         from    CCSD_SSM.sy_branch ";
                                lcSql2 = lcSql2 + "         where firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "         and district IN ( ";
                                lcSql2 = lcSql2 + "SELECT district FROM CCSD_SSM.sy_branch WHERE branchcode IN ( ";
                                lcSql2 = lcSql2 + "SELECT    b.branchcode FROM CCSD_SSM.ld_branchsetup b, CCSD_SSM.fd_users u WHERE b.fd_userid = u.userid ";
                                lcSql2 = lcSql2 + "AND       u.firmnumber = '" + gcFirmnumber + "'";
                                lcSql2 = lcSql2 + " AND       u.userid = '" + tcSqluser + "'";
                                lcSql2 = lcSql2 + " AND       b.active = 1 AND b.operationmode = 1 ";
                                lcSql2 = lcSql2 + " UNION ";
                                lcSql2 = lcSql2 + "SELECT    b.branchcode ";
                                lcSql2 = lcSql2 + "FROM      CCSD_SSM.ld_branchsetup b, CCSD_SSM.fd_users u, CCSD_SSM.sy_branch c WHERE B.branchcode = c.branchcode AND c.firmnumber = u.firmnumber AND b.active=1 ";
                                lcSql2 = lcSql2 + "AND       u.firmnumber = '" + gcFirmnumber + "' ";
                                lcSql2 = lcSql2 + "AND       u.userid = '" + tcSqluser + "')))";

                                moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                                _ = moDataadapter.Fill(dt2);

                                gaZonalfilter = new string[dt2.Rows.Count + 1];
                                for (codeIndex = 0; codeIndex <= dt2.Rows.Count - 1; codeIndex++)
                                {
                                    gaZonalfilter[codeIndex] = dt2.Rows[codeIndex]["branchcode"].ToString();
                                }
                                gaZonalfilter[codeIndex] = "X0000";
                            }

                            // the methods that build SQL from a list close its "(" at a blank element: each list ends with one
                            gaSubbranchcode = gaSubbranchcode?.Append(string.Empty).ToArray();
                            // The blank comes after the "X0000" entry, so three fetched codes end
                            // as code, code, code, X0000, blank, five elements in all. The ?.
                            // leaves a list that was never assigned as null instead of throwing.
                            gaSubbranchho = gaSubbranchho?.Append(string.Empty).ToArray();
                            gaSubbranchclient = gaSubbranchclient?.Append(string.Empty).ToArray();
                            gaRegionfilter = gaRegionfilter?.Append(string.Empty).ToArray();
                            gaZonalfilter = gaZonalfilter?.Append(string.Empty).ToArray();
                        }
                        else
                        {
                            // Runs when separation is not 1, including separation 0 with no role
                            // flag. It fills dt2 with the firm's active branches and adds the
                            // login branch, but it assigns no shared array, so the g-arrays keep
                            // their earlier contents.
                            lcSql2 = "";
                            lcSql2 = lcSql2 + "SELECT    b.branchcode ";
                            lcSql2 = lcSql2 + "FROM      CCSD_SSM.ld_branchsetup b, CCSD_SSM.fd_users u, CCSD_SSM.sy_branch c WHERE B.branchcode = c.branchcode AND c.firmnumber = u.firmnumber AND b.active=1 ";
                            lcSql2 = lcSql2 + "AND       u.firmnumber = '" + gcFirmnumber + "' ";
                            lcSql2 = lcSql2 + "AND       u.userid = '" + tcSqluser + "'";
                            moDataadapter = new OracleDataAdapter(lcSql2, gcConn);
                            _ = moDataadapter.Fill(dt2);
                            DataRow dr = dt2.NewRow();
                            dr["branchcode"] = gcBranchcode;
                            dt2.Rows.Add(dr);

                        }
                    }
                }

                // The sy_dummy insert runs for every login that gets this far, whether tlOleclass
                // or not, and it is the last step before "Success".
                OracleCommand loCommand = gcConn.CreateCommand();
                loCommand.CommandType = CommandType.Text;
                // The insert runs in its own transaction, which is committed straight after, so
                // the row is visible to other sessions before the method returns.
                objTran = gcConn.BeginTransaction();
                loCommand.Transaction = objTran;
                loCommand.CommandText = "INSERT INTO CCSD_SSM.sy_dummy(spid,firmnumber,useriD) ";
                // The three values are passed through bind placeholders rather than being pasted
                // into the text like the queries above.
                loCommand.CommandText = loCommand.CommandText + "SELECT " + ":1002, " + ":1003, " + ":1004 FROM dual";
                // ODP.NET binds by position unless BindByName is set, so the order of these Add
                // calls must match the placeholder order. lnSpid, the firm number and the user
                // fill the first, second and third slots.
                loCommand.Parameters.Add(":1002", lnSpid);
                loCommand.Parameters.Add(":1003", gcFirmnumber);
                loCommand.Parameters.Add(":1004", tcSqluser);
                // An Oracle error from this insert is thrown before Commit, so the row is not
                // committed and the OracleException handler returns "Fail".
                _ = loCommand.ExecuteNonQuery();
                objTran.Commit();
                loCommand.Parameters.Clear();

                // Only the command, the transaction and the tables are released; gcConn stays open
                // for the rest of the class to use after login.
                if (loCommand != null) loCommand.Dispose(); if (objTran != null) objTran.Dispose(); objTran = null;
                if (dt4 != null) dt4.Dispose(); if (dt != null) dt.Dispose(); if (dtpath != null) dtpath.Dispose(); if (dt2 != null) dt2.Dispose(); if (dt1 != null) dt1.Dispose(); if (dt3 != null) dt3.Dispose();
                dt4 = null; dt = null; dtpath = null; dt2 = null; dt1 = null; dt3 = null;

                // gcErrormessage doubles as the success text: the method returns the same
                // "Success" string that it stores.
                gcErrormessage = "Success";
                return gcErrormessage;
            }


            catch (OracleException e)
            {
                {
                    // gcErrormessage is reset and then given one coded message chosen by e.Number.
                    // For example, Number 1017 produces the 036 text about the user name and
                    // password.
                    gcErrormessage = "";
                    if (e.Number == 19)
                    {
                        gcErrormessage = gcErrormessage + "030: SSM Service Not Running. Please Contact L&D IT";
                    }
                    else if (e.Number == 1005)
                    {
                        gcErrormessage = gcErrormessage + "032: Password is Null. Please re-enter Password";
                    }
                    else if (e.Number == 1014 || e.Number == 1090)
                    {
                        gcErrormessage = gcErrormessage + "034: Please shutdown the console other administrator. Please contact L&D IT";
                    }
                    else if (e.Number == 1017)
                    {
                        gcErrormessage = gcErrormessage + "036: Invalid username/password";
                    }
                    else if (e.Number == 1033)
                    {
                        gcErrormessage = gcErrormessage + "038: All instances are not available. Technical Glitch";
                    }
                    else if (e.Number == 1045)
                    {
                        gcErrormessage = gcErrormessage + "040: This user does not have CREATE SESSION privilege";
                    }
                    else if (e.Number == 1925)
                    {
                        gcErrormessage = gcErrormessage + "042: Username Exceeding the limit of 30characters";
                    }
                    else if (e.Number == 12154)
                    {
                        gcErrormessage = gcErrormessage + "044: Unable to connect, Check your Network Connectivity";
                    }
                    else if (e.Number == 12203)
                    {
                        gcErrormessage = gcErrormessage + "046: Connection Limit is reached to the database server";
                    }
                    else if (e.Number == 28000)
                    {
                        gcErrormessage = gcErrormessage + "048: This user's account has been locked";
                    }
                    else if (e.Number == 28001)
                    {
                        gcErrormessage = gcErrormessage + "050: This users's password has been expired. Please change your oracle password";
                    }
                    else if (e.Number == 28002)
                    {
                        gcErrormessage = gcErrormessage + "052: This users's password is expiring. Change your password now";
                    }
                    else
                    {
                        // Any error number not listed above ends up here, and only this message
                        // appends Oracle's own text.
                        gcErrormessage = gcErrormessage + "054: Please check the Oracle Section in Settings menu. " + e.Message;
                    }
                }
                // The connection is closed before "Fail" is returned, so a retry must call this
                // method again to reopen gcConn.
                if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                return "Fail";
            }


            catch (Exception ex)
            {
                // Stays 0 when the stack trace carries no line information.
                int lnErrorLineNumber = 0;

                // Stack traces contain "file:line N" only when line information is available for
                // their frames. This first test only looks for the word "line" anywhere in the
                // trace.
                if (Regex.IsMatch(ex.StackTrace, "line"))
                {

                    if (Regex.Match(ex.StackTrace, "line").Index > 0)
                    {

                        lnErrorLineNumber = Convert.ToInt32(Regex.Match(ex.StackTrace, ":line (\\d+)").Groups[1].Value);
                    }
                }

                // The message joins the exception text, the name of the running method obtained
                // through reflection and the parsed line number. GetCurrentMethod called here
                // returns Initconnection itself.
                gcErrormessage = "An Error Occurred Message: '" + ex.Message + Environment.NewLine + "' Module: '" + System.Reflection.MethodBase.GetCurrentMethod().Name + "', Line NO2: " + lnErrorLineNumber.ToString();
                // Logs a fixed module path, the stack trace, the message, the firm, the user id
                // followed directly by the login address, and the last SQL built. This is why
                // lcSql2 is declared outside the try.
                WriteToErrorLog("SCRIPTS\\Storefront\\lib.cs", ex.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, lcSql2);
                if (gcConn.State == ConnectionState.Open) { gcConn.Close(); }
                // Unexpected exceptions return null, not "Fail", which matches the missing-data
                // exits in the body.
                return null;
            }
        }
    }
}
