/*
 * Moves files between local disk and a remote server whose connection details come from the
 * carrier row in Oracle, looked up by loVelmera.gcFirmnumber. Serverfileupload and
 * Serverfiledownload read that row and, for firm numbers starting 031, 025 or 029, may take the
 * address from saldconstants instead. They then pick a transport by port: 22, 999, 23 and 998 go
 * to an SFTP helper, and any other port goes to FtpWebRequest. Every method is void and reports
 * through loVelmera.gcErrormessage, which is "OK" on success and a message otherwise. The entry
 * points check that field after each SFTP helper returns. Caught exceptions are logged through
 * WriteToErrorLog and close the shared gcConn if it is open.
 */
using System;
using System.IO;
using System.Net;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Renci.SshNet;
using System.Reflection;

namespace ftpservertransfer
{
    /// <summary>
    /// Has only static methods and no fields, so all state travels in the loVelmera argument: its
    /// connection, its data adapter, the firm and user identity, and the gcErrormessage result.
    /// </summary>
    public class WebRequestput
    {
        /// <summary>
        /// Uploads tcSourcefile as tcOutputlocation/tcFilename to the firm's server. For the three
        /// prefixed firms, when saldconstants supplies second-server credentials, the same file is
        /// then uploaded to that second server. A failed first upload returns early, so the second
        /// one runs only after the first reported "OK".
        /// </summary>
        public static void Serverfileupload(string tcOutputlocation, string tcSourcefile, string tcFilename, Velmera.ldclasslibrary loVelmera)
        {
            try
            {
                string lcServer = string.Empty;
                DataTable loFtpdetails = new DataTable();
                string lcSqlcommand = string.Empty;

                // The firm number is bound as the :cfirmno parameter. Only Rows[0] is read below,
                // so a firm with no carrier row makes Rows[0] throw, and the catch turns that into
                // a "Catch Error" message.
                lcSqlcommand = "Select";
                lcSqlcommand = lcSqlcommand + " tcFtpaddress ";
                lcSqlcommand = lcSqlcommand + ",tcFtpusername ";
                lcSqlcommand = lcSqlcommand + ",tcFtppassword ";
                lcSqlcommand = lcSqlcommand + ",tnPort ";
                lcSqlcommand = lcSqlcommand + " from carrier ";
                lcSqlcommand = lcSqlcommand + " where cfirmno = :cfirmno";
                // Replaces the adapter stored on loVelmera, so the caller's moDataadapter points
                // at this query after the call.
                loVelmera.moDataadapter = new OracleDataAdapter(lcSqlcommand, loVelmera.gcConn);
                loVelmera.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("cfirmno", loVelmera.gcFirmnumber));
                loVelmera.moDataadapter.Fill(loFtpdetails);
                // Substring(0, 3) needs a firm number of at least three characters, or it throws
                // into the catch. For these prefixes the address can still come from
                // saldconstants, so this check requires only the user name, the password and a
                // non-zero port.
                if ((loVelmera.gcFirmnumber.Substring(0, 3) == "031") || (loVelmera.gcFirmnumber.Substring(0, 3) == "025") || (loVelmera.gcFirmnumber.Substring(0, 3) == "029"))
                {
                    // An empty branch on success lets control fall through past the if chain.
                    // Failing the test ends the call with the no-server message.
                    if (!((string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["tcFtpusername"])))) && !((string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["tcFtppassword"])))) && !(0.0.Equals(Convert.ToDouble(loFtpdetails.Rows[0]["tnPort"]))))
                    {

                    }
                    else
                    {
                        loVelmera.gcErrormessage = "No server , based on this firmnumber";
                        loFtpdetails.Dispose();
                        loFtpdetails = null;
                        return;
                    }
                }
                else if (string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["tcFtpaddress"])) || (string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["tcFtpusername"]))) || (string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["tcFtppassword"]))) || (0.0.Equals(Convert.ToDouble(loFtpdetails.Rows[0]["tnPort"]))))
                {
                    // All other firms need all four values, including the address, because no
                    // later lookup supplies one. For example, a row with a port of 0 fails this
                    // check even when every other field is filled.
                    loVelmera.gcErrormessage = "No server , based on this firmnumber";
                    loFtpdetails.Dispose();
                    loFtpdetails = null;
                    return;
                }
                // Only the user name and the password are trimmed here. The address is trimmed
                // later, when the URL or the SFTP client is built.
                lcServer = Convert.ToString(loFtpdetails.Rows[0]["tcFtpaddress"]);
                string lcUsername = Convert.ToString(loFtpdetails.Rows[0]["tcFtpusername"]).Trim();
                string lcPassword = Convert.ToString(loFtpdetails.Rows[0]["tcFtppassword"]).Trim();
                int lnPortnumber = Convert.ToInt32(loFtpdetails.Rows[0]["tnPort"]);

                if (loVelmera.gcFirmnumber.Substring(0, 3) == "031" || loVelmera.gcFirmnumber.Substring(0, 3) == "025" || loVelmera.gcFirmnumber.Substring(0, 3) == "029")
                {
                    // Clear removes the carrier rows but keeps the table's four columns. Fill with
                    // select * then adds the saldconstants columns to the same table. From here on
                    // the table holds saldconstants data, which is why the cfrdnoftptcp check
                    // further down can pass only for these prefixes.
                    loFtpdetails.Clear();
                    lcSqlcommand = "select * from saldconstants ";
                    loVelmera.moDataadapter = new OracleDataAdapter(lcSqlcommand, loVelmera.gcConn);
                    loVelmera.moDataadapter.Fill(loFtpdetails);
                    if (loFtpdetails.Rows.Count != 0)
                    {
                        // A saldconstants address of "0" (after trimming) keeps the carrier
                        // address, and any other value replaces it untrimmed. If saldconstants has
                        // no rows, the carrier address stays.
                        if ((Convert.ToString(loFtpdetails.Rows[0]["tcFtpaddress"])).Trim() != "0")
                        {
                            lcServer = Convert.ToString(loFtpdetails.Rows[0]["tcFtpaddress"]);
                        }
                    }

                }
                // Ports 22 and 999 and ports 23 and 998 both call the SSH.NET helper with the same
                // arguments. Every other port falls through to plain FTP.
                if ((lnPortnumber == 22) || (lnPortnumber == 999))
                {
                    WebRequestput.CopyFileusingSFTPClient(tcOutputlocation, tcSourcefile, tcFilename, lnPortnumber, lcServer, lcUsername, lcPassword, loVelmera);
                    // The helper sets "OK" on success. Any other result is replaced by the generic
                    // message, and the call ends before a second-server upload can run.
                    if (loVelmera.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        loVelmera.gcErrormessage = "Not Retrived Properly";
                        loFtpdetails.Dispose();
                        loFtpdetails = null;
                        return;
                    }
                }
                else if ((lnPortnumber == 23) || (lnPortnumber == 998))
                {
                    WebRequestput.CopyFileusingSFTPClient(tcOutputlocation, tcSourcefile, tcFilename, lnPortnumber, lcServer, lcUsername, lcPassword, loVelmera);
                    if (loVelmera.gcErrormessage.Substring(0, 2) != "OK")
                    {
                        loVelmera.gcErrormessage = "Not Retrived Properly";
                        loFtpdetails.Dispose();
                        loFtpdetails = null;
                        return;
                    }

                }
                else
                {
                    FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + lcServer.Trim() + ":" + (lnPortnumber).ToString() + tcOutputlocation.Trim() + "/" + tcFilename);
                    request.Method = WebRequestMethods.Ftp.UploadFile;
                    // 600000 ms gives the request ten minutes to obtain its stream and its
                    // response.
                    request.Timeout = 600000;
                    request.Credentials = new NetworkCredential(lcUsername, lcPassword);
                    using (BinaryReader sourceStream = new BinaryReader(new FileStream(@tcSourcefile, FileMode.Open, FileAccess.Read)))
                    {
                        // The buffer holds 1024000 bytes. The loop stops when Read returns 0 and
                        // writes only bytesRead bytes, so the final short chunk is sent without
                        // padding.
                        byte[] buffer = new byte[1024000];
                        int bytesRead;
                        System.IO.Stream requestStream = null;
                        // ContentLength must be set from the file size before GetRequestStream is
                        // called. Closing the request stream ends the upload, and GetResponse then
                        // waits for the server's reply. A failed transfer raises a WebException,
                        // which the catch records.
                        request.ContentLength = new FileInfo(@tcSourcefile).Length;
                        requestStream = request.GetRequestStream();
                        while ((bytesRead = sourceStream.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            requestStream.Write(buffer, 0, bytesRead);
                        }

                        requestStream.Close();
                        using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                        {
                            response.Close();
                        }
                        requestStream.Dispose();
                    }
                    // Reached only when GetResponse returned without throwing.
                    loVelmera.gcErrormessage = "OK";
                }

                // The table has a cfrdnoftptcp column only after the saldconstants refill above,
                // which means only for the three prefixes. The check also needs at least one row
                // and a non-empty user name and password. These columns give the address,
                // credentials and port of a second upload target.
                if (loFtpdetails.Columns.Contains("cfrdnoftptcp") && loFtpdetails.Rows.Count != 0 && (!(string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["cfrdnoftptcp"])))) && (!(string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["cfrdnoftppwd"])))))
                {
                    lcServer = Convert.ToString(loFtpdetails.Rows[0]["cfrdnoftpaddress"]);
                    lcUsername = Convert.ToString(loFtpdetails.Rows[0]["cfrdnoftptcp"]).Trim();
                    lcPassword = Convert.ToString(loFtpdetails.Rows[0]["cfrdnoftppwd"]).Trim();
                    // The second port picks the transport by the same rules as the first upload.
                    lnPortnumber = Convert.ToInt32(loFtpdetails.Rows[0]["nfrdnoftpporttp"]);
                    if (loVelmera.gcFirmnumber.Substring(0, 3) == "031" || loVelmera.gcFirmnumber.Substring(0, 3) == "025" || loVelmera.gcFirmnumber.Substring(0, 3) == "029")
                    {
                        // Refills from saldconstants a second time. When the fresh row's
                        // tcFtpaddress is not "0", the server becomes that row's cfrdnoftpaddress,
                        // so the test and the assigned value read different columns.
                        loFtpdetails.Clear();
                        lcSqlcommand = "select * from saldconstants ";
                        loVelmera.moDataadapter = new OracleDataAdapter(lcSqlcommand, loVelmera.gcConn);
                        loVelmera.moDataadapter.Fill(loFtpdetails);
                        if (loFtpdetails.Rows.Count != 0)
                        {
                            if ((Convert.ToString(loFtpdetails.Rows[0]["tcFtpaddress"])).Trim() != "0")
                            {
                                lcServer = Convert.ToString(loFtpdetails.Rows[0]["cfrdnoftpaddress"]);
                            }
                        }

                    }
                    // Same port routing as the first upload, and again a non-"OK" result from the
                    // helper ends the call with the generic message.
                    if ((lnPortnumber == 22) || (lnPortnumber == 999))
                    {
                        WebRequestput.CopyFileusingSFTPClient(tcOutputlocation, tcSourcefile, tcFilename, lnPortnumber, lcServer, lcUsername, lcPassword, loVelmera);
                        if (loVelmera.gcErrormessage.Substring(0, 2) != "OK")
                        {
                            loVelmera.gcErrormessage = "Not Retrived Properly";
                            loFtpdetails.Dispose();
                            loFtpdetails = null;
                            return;
                        }
                    }
                    else if ((lnPortnumber == 23) || (lnPortnumber == 998))
                    {
                        WebRequestput.CopyFileusingSFTPClient(tcOutputlocation, tcSourcefile, tcFilename, lnPortnumber, lcServer, lcUsername, lcPassword, loVelmera);
                        if (loVelmera.gcErrormessage.Substring(0, 2) != "OK")
                        {
                            loVelmera.gcErrormessage = "Not Retrived Properly";
                            loFtpdetails.Dispose();
                            loFtpdetails = null;
                            return;
                        }

                    }
                    else
                    {
                        // Same URL shape, ten-minute timeout and buffered streaming as the first
                        // FTP upload, using the second server's address, port and credentials.
                        FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + lcServer.Trim() + ":" + (lnPortnumber).ToString() + tcOutputlocation.Trim() + "/" + tcFilename);
                        request.Method = WebRequestMethods.Ftp.UploadFile;
                        request.Timeout = 600000;
                        request.Credentials = new NetworkCredential(lcUsername, lcPassword);
                        using (BinaryReader sourceStream = new BinaryReader(new FileStream(@tcSourcefile, FileMode.Open, FileAccess.Read)))
                        {
                            byte[] buffer = new byte[1024000];
                            int bytesRead;
                            System.IO.Stream requestStream = null;
                            request.ContentLength = new FileInfo(@tcSourcefile).Length;
                            requestStream = request.GetRequestStream();
                            while ((bytesRead = sourceStream.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                requestStream.Write(buffer, 0, bytesRead);
                            }

                            requestStream.Close();
                            using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                            {
                                response.Close();
                            }
                            requestStream.Dispose();
                        }

                        // Set only after the second server's GetResponse returned without an
                        // exception.
                        loVelmera.gcErrormessage = "OK";
                    }
                    loFtpdetails.Dispose();
                    loFtpdetails = null;
                }
            }
            catch (Exception ex)
            {
                // A line number is taken only if the whole trace ends with ":line N"; without the
                // Multiline option, $ matches at the end of the text. The third match has no $, so
                // it takes the first ":line N" in the trace, which belongs to the innermost frame.
                // When the trace carries no line information, the number stays 0.
                int lnLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                        lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                }
                // The message joins the exception text, the method name from reflection and that
                // line number. The shared connection is closed if open, and the log entry receives
                // the firm number and the user id joined to the login address.
                loVelmera.gcErrormessage = "Catch Error :" + ex.Message + System.Environment.NewLine + "Error In :" + MethodBase.GetCurrentMethod().Name + "Line Number :" + lnLinenumber.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog("Newly Added", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
            }
        }

        /// <summary>
        /// Downloads tcRemotefilename to the local path tcWritefilename through Chilkat SFtp;
        /// within this class only Serverfiledownload calls it. The steps run in a fixed order:
        /// unlock, connect, password authentication, SFTP initialisation and download. The first
        /// step that returns false copies LastErrorText into gcErrormessage and returns. The
        /// finally block disposes the client on every early return and exception.
        /// </summary>
        private static void Copyusingsftpclientdownload(string tcRemotefilename, string tcWritefilename, string tcFtpaddress, int tnFtpport, string tcUsername, string tcPassword, Velmera.ldclasslibrary loVelmera)
        {
            Chilkat.SFtp loSftp = new Chilkat.SFtp();
            try
            {

                bool success;

                success = loSftp.UnlockComponent("");
                if (success != true)
                {
                    loVelmera.gcErrormessage = "Error on connecting to FTP: " + loSftp.LastErrorText;
                    return;
                }

                //  Set some timeouts, in milliseconds:
                loSftp.ConnectTimeoutMs = 500000;
                // 500000 ms allows about 8.3 minutes to connect, and the 1000000 ms idle timeout
                // about 16.7 minutes.
                loSftp.IdleTimeoutMs = 1000000;

                // Checked after unlocking but before Connect, so a null or empty address never
                // reaches the server call.
                if (string.IsNullOrEmpty(tcFtpaddress))
                {
                    loVelmera.gcErrormessage = "Improper Address for SFTP";
                    return;
                }

                success = loSftp.Connect(tcFtpaddress, tnFtpport);
                if (success != true)
                {
                    loVelmera.gcErrormessage = "Error on connecting to FTP: " + loSftp.LastErrorText;
                    return;
                }

                //  Authenticate with the SSH server.
                success = loSftp.AuthenticatePw(tcUsername, tcPassword);

                if (success != true)
                {
                    loVelmera.gcErrormessage = "Error on connecting to FTP: " + loSftp.LastErrorText;
                    return;
                }

                //  After authenticating, the SFTP subsystem must be initialized:
                success = loSftp.InitializeSftp();

                if (success != true)
                {
                    loVelmera.gcErrormessage = "Error on connecting to FTP: " + loSftp.LastErrorText;
                    return;
                }
                // Runs only once connecting, authentication and SFTP initialisation have all
                // succeeded.
                success = loSftp.DownloadFileByName(tcRemotefilename, tcWritefilename);
                if (success != true)
                {
                    loVelmera.gcErrormessage = "Error on connecting to FTP: " + loSftp.LastErrorText;
                    return;
                }
                // Disposes here and then sets loSftp to null, so the finally block skips a second
                // Dispose.
                loVelmera.gcErrormessage = "OK";
                loSftp.Dispose();
                loSftp = null;
            }
            catch (Exception ex)
            {
                int lnLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                        lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                }
                loVelmera.gcErrormessage = "Catch Error :" + ex.Message + System.Environment.NewLine + "Error In :" + MethodBase.GetCurrentMethod().Name + "Line Number :" + lnLinenumber.ToString();
                // Closes the shared connection even though this method runs no query.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog("Newly Added", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
            }
            finally
            {
                // Catches the paths where loSftp is still set: every early return and any
                // exception.
                if (loSftp != null)
                    loSftp.Dispose();
            }
        }


        /// <summary>
        /// Downloads tcFilename from the firm's server to tcWritefilename. Unlike the upload, every
        /// firm's carrier row must have all four values. The saldconstants address lookup runs only
        /// when the carrier address is blank, or when the firm has one of the three prefixes and an
        /// SFTP port. That branch uses the Chilkat helper; the others use the SSH.NET helper or
        /// FtpWebRequest.
        /// </summary>
        public static void Serverfiledownload(string tcSourcefile, string tcFilename, string tcFilepath, string tcWritefilename, Velmera.ldclasslibrary loVelmera)
        {
            try
            {
                string lcServer = string.Empty;
                DataTable loFtpdetails = new DataTable();
                string lcSqlcommand = string.Empty;

                lcSqlcommand = "Select";
                lcSqlcommand = lcSqlcommand + " tcFtpaddress ";
                lcSqlcommand = lcSqlcommand + ",tcFtpusername ";
                lcSqlcommand = lcSqlcommand + ",tcFtppassword ";
                lcSqlcommand = lcSqlcommand + ",tnPort ";
                lcSqlcommand = lcSqlcommand + " from carrier ";
                lcSqlcommand = lcSqlcommand + " where cfirmno = :cfirmno";
                loVelmera.moDataadapter = new OracleDataAdapter(lcSqlcommand, loVelmera.gcConn);
                loVelmera.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("cfirmno", loVelmera.gcFirmnumber));
                loVelmera.moDataadapter.Fill(loFtpdetails);
                // IsNullOrEmpty lets an address made only of spaces pass this test. That case is
                // caught by the IsNullOrWhiteSpace check below, which sends it to the
                // saldconstants lookup.
                if ((string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["tcFtpaddress"]))) || (string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["tcFtpusername"]))) || (string.IsNullOrEmpty(Convert.ToString(loFtpdetails.Rows[0]["tcFtppassword"]))) || (0.0.Equals(Convert.ToDouble(loFtpdetails.Rows[0]["tnPort"]))))
                {
                    loVelmera.gcErrormessage = "No server , based on this firmnumber";
                    loFtpdetails.Dispose();
                    loFtpdetails = null;
                    return;
                }

                lcServer = Convert.ToString(loFtpdetails.Rows[0]["tcFtpaddress"]);
                string lcUsername = Convert.ToString(loFtpdetails.Rows[0]["tcFtpusername"]).Trim();
                string lcPassword = Convert.ToString(loFtpdetails.Rows[0]["tcFtppassword"]).Trim();
                int lnPortnumber = Convert.ToInt32(loFtpdetails.Rows[0]["tnPort"]);

                // For example, a firm starting "029" with port 22 takes this branch, while the
                // same firm with port 21 uses plain FTP with the carrier address. Any firm with a
                // whitespace-only address also takes this branch, whatever its port.
                if (string.IsNullOrWhiteSpace(lcServer) || ((loVelmera.gcFirmnumber.Substring(0, 3) == "031" || loVelmera.gcFirmnumber.Substring(0, 3) == "025" || loVelmera.gcFirmnumber.Substring(0, 3) == "029") && (lnPortnumber == 22 || lnPortnumber == 999 || lnPortnumber == 23 || lnPortnumber == 998)))
                {
                    loFtpdetails.Clear();
                    lcSqlcommand = "select * from saldconstants ";
                    loVelmera.moDataadapter = new OracleDataAdapter(lcSqlcommand, loVelmera.gcConn);
                    loVelmera.moDataadapter.Fill(loFtpdetails);
                    if (loFtpdetails.Rows.Count != 0)
                    {
                        if ((Convert.ToString(loFtpdetails.Rows[0]["tcFtpaddress"])).Trim() != "0")
                        {
                            lcServer = Convert.ToString(loFtpdetails.Rows[0]["tcFtpaddress"]);
                        }
                    }
                    // The carrier port and credentials stay in use even when the address comes
                    // from saldconstants. The message this helper sets is left as the result, with
                    // no "OK" check here.
                    Copyusingsftpclientdownload(tcFilename, tcWritefilename, lcServer, lnPortnumber, lcUsername, lcPassword, loVelmera);
                }
                else
                {
                    // Firms outside that branch with an SFTP port use the SSH.NET helper, and a
                    // non-"OK" result from it becomes the generic message.
                    if ((lnPortnumber == 22) || (lnPortnumber == 999))
                    {
                        WebRequestput.CopyFileusingSFTPClientDownload(tcFilename, tcWritefilename, lcServer, lnPortnumber, lcUsername, lcPassword, loVelmera);
                        if (loVelmera.gcErrormessage.Substring(0, 2) != "OK")
                        {
                            loVelmera.gcErrormessage = "Not Retrived Properly";
                            loFtpdetails.Dispose();
                            loFtpdetails = null;
                            return;
                        }
                    }
                    else if ((lnPortnumber == 23) || (lnPortnumber == 998))
                    {
                        WebRequestput.CopyFileusingSFTPClientDownload(tcFilename, tcWritefilename, lcServer, lnPortnumber, lcUsername, lcPassword, loVelmera);
                        if (loVelmera.gcErrormessage.Substring(0, 2) != "OK")
                        {
                            loVelmera.gcErrormessage = "Not Retrived Properly";
                            loFtpdetails.Dispose();
                            loFtpdetails = null;
                            return;
                        }

                    }
                    else
                    {
                        FtpWebRequest request = (FtpWebRequest)WebRequest.Create("ftp://" + lcServer.Trim() + ":" + (lnPortnumber).ToString() + "/" + tcFilename);
                        request.Method = WebRequestMethods.Ftp.DownloadFile;
                        System.IO.StreamWriter writer = null;
                        request.Credentials = new NetworkCredential(lcUsername, lcPassword);
                        request.UseBinary = true;
                        using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                        {
                            System.IO.Stream responseStream = response.GetResponseStream();
                            // A non-blank tcWritefilename is used as the full local path.
                            // Otherwise the path is tcWritefilename + tcFilename; for example, ""
                            // and "a.txt" give the path "a.txt" in the working directory.
                            if (!string.IsNullOrWhiteSpace(tcWritefilename))
                            {
                                writer = new StreamWriter(tcWritefilename);
                            }
                            else
                            {
                                writer = new StreamWriter(tcWritefilename + tcFilename);
                            }
                            // Copies the raw response bytes into the writer's BaseStream,
                            // bypassing its text encoding. The using statement disposes the writer
                            // when the copy ends.
                            using (writer) responseStream.CopyTo(writer.BaseStream);
                            writer.Close();
                            // Set only after the whole response stream has been copied to the
                            // local file.
                            loVelmera.gcErrormessage = "OK";
                            response.Close();
                            writer.Dispose();
                            writer = null;
                            if (!(responseStream == null))
                                responseStream.Dispose();
                        }
                    }
                }
                loFtpdetails.Dispose();
                loFtpdetails = null;

            }
            catch (Exception ex)
            {
                int lnLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                        lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                }
                loVelmera.gcErrormessage = "Catch Error :" + ex.Message + System.Environment.NewLine + "Error In :" + MethodBase.GetCurrentMethod().Name + "Line Number :" + lnLinenumber.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog("Newly Added", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
            }
        }

        /// <summary>
        /// Uploads tcSourceFile to tcTargetFile through Chilkat SFtp. The remote file is opened
        /// writeOnly with createTruncate, so an existing file is overwritten. Each failing step
        /// writes LastErrorText to the error log, sets a short message, disposes the client and
        /// returns. "OK" is set only after the handle has closed.
        /// </summary>
        public static void CopyFileusingSFTP(string tcOutputlocation, string tcSourceFile, string tcTargetFile, int tnPortnumber, string tcServeripaddress, string tcUsername, string tcPassword, Velmera.ldclasslibrary loVelmera)
        {
            Chilkat.SFtp loSftp = new Chilkat.SFtp();
            try
            {

                bool success;

                success = loSftp.UnlockComponent("");
                if (success != true)
                {
                    loVelmera.WriteToErrorLog("0", loSftp.LastErrorText, loSftp.LastErrorText, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                    loVelmera.gcErrormessage = "could connect to SFTP";
                    loSftp.Dispose();
                    loSftp = null;
                    return;
                }

                //  Set some timeouts, in milliseconds:
                loSftp.ConnectTimeoutMs = 500000;
                // Same timeouts as the download helper: about 8.3 minutes to connect and about
                // 16.7 minutes idle.
                loSftp.IdleTimeoutMs = 1000000;

                if (string.IsNullOrEmpty(tcServeripaddress))
                {
                    loVelmera.gcErrormessage = "No Address";
                    loSftp.Dispose();
                    loSftp = null;
                    return;
                }

                //  Connect to the SSH server.
                success = loSftp.Connect(tcServeripaddress, tnPortnumber);
                if (success != true)
                {
                    loVelmera.WriteToErrorLog("0", loSftp.LastErrorText, loSftp.LastErrorText, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                    loVelmera.gcErrormessage = "could connect to SFTP";
                    loSftp.Dispose();
                    loSftp = null;
                    return;
                }

                //  Authenticate with the SSH server.
                success = loSftp.AuthenticatePw(tcUsername, tcPassword);

                if (success != true)
                {
                    loVelmera.WriteToErrorLog("0", loSftp.LastErrorText, loSftp.LastErrorText, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                    loVelmera.gcErrormessage = "could connect to SFTP";
                    loSftp.Dispose();
                    loSftp = null;
                    return;
                }

                //  After authenticating, the SFTP subsystem must be initialized:
                success = loSftp.InitializeSftp();

                if (success != true)
                {
                    loVelmera.WriteToErrorLog("0", loSftp.LastErrorText, loSftp.LastErrorText, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                    loVelmera.gcErrormessage = "could connect to SFTP";
                    loSftp.Dispose();
                    loSftp = null;
                    return;
                }

                //  Open a file on the server for writing.
                string handle = loSftp.OpenFile(tcTargetFile, "writeOnly", "createTruncate");
                // OpenFile signals failure by returning null rather than by throwing, so this null
                // check is the only guard before UploadFile uses the handle.
                if (handle == null)
                {
                    loVelmera.WriteToErrorLog("0", loSftp.LastErrorText, loSftp.LastErrorText, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                    loVelmera.gcErrormessage = "Could not Open File";
                    loSftp.Dispose();
                    loSftp = null;
                    return;
                }

                //  Upload from the local file to the SSH server.
                success = loSftp.UploadFile(handle, tcSourceFile);
                // UploadFile writes the whole local file through the open handle.
                if (success != true)
                {
                    loVelmera.WriteToErrorLog("0", loSftp.LastErrorText, loSftp.LastErrorText, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                    loVelmera.gcErrormessage = "Could not put file";
                    loSftp.Dispose();
                    loSftp = null;
                    return;
                }

                // Closing the handle completes the remote write. A failed close gets its own
                // message, separate from a failed upload.
                success = loSftp.CloseHandle(handle);

                if (success != true)
                {
                    loVelmera.WriteToErrorLog("0", loSftp.LastErrorText, loSftp.LastErrorText, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                    loVelmera.gcErrormessage = "Could not close file";
                    loSftp.Dispose();
                    loSftp = null;
                    return;
                }
                loSftp.Dispose();
                loSftp = null;
                loVelmera.gcErrormessage = "OK";
            }
            catch (Exception ex)
            {
                int lnLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                        lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                }
                // Same line-number extraction, message format, connection close and logging as the
                // other catch blocks.
                loVelmera.gcErrormessage = "Catch Error :" + ex.Message + System.Environment.NewLine + "Error In :" + MethodBase.GetCurrentMethod().Name + "Line Number :" + lnLinenumber.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog("Newly Added", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
            }
        }
        /// <summary>
        /// Uploads lcSourceFile with SSH.NET into the remote directory tcOutputlocation, under the
        /// file-name part of lcTargetFile. The client uses password authentication, and the using
        /// block disconnects and disposes it before "OK" is set.
        /// </summary>
        public static void CopyFileusingSFTPClient(string tcOutputlocation, string lcSourceFile, string lcTargetFile, int tnPortnumber, string tcServeripaddress, string tcUsername, string tcPassword, Velmera.ldclasslibrary loVelmera)
        {
            string lcPath = "sftp://" + tcServeripaddress.Trim() + ":" + (tnPortnumber).ToString() + tcOutputlocation.Trim() + "/";
            try
            {
                if (string.IsNullOrEmpty(tcServeripaddress))
                {
                    loVelmera.gcErrormessage = "No Address";
                    return;
                }
                // Only the address is trimmed. The port and the credentials go to the client
                // unchanged.
                using (Renci.SshNet.SftpClient objSFTP = new Renci.SshNet.SftpClient(tcServeripaddress.Trim(), tnPortnumber, tcUsername, tcPassword))
                {
                    objSFTP.Connect();
                    objSFTP.ErrorOccurred += (sender, e) =>
                    {
                        loVelmera.gcErrormessage = "Exception: " + e.Exception.Message;
                        loVelmera.WriteToErrorLog("Newly Added", "", loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                    };
                    // TimeSpan(500000) counts 100-nanosecond ticks, so keep-alive messages go out
                    // every 50 ms.
                    objSFTP.KeepAliveInterval = new System.TimeSpan(500000);
                    if (objSFTP.IsConnected)
                    {
                        // FileMode.Open makes a missing local file throw FileNotFoundException,
                        // which the catch records.
                        using (var fileStream = new FileStream(lcSourceFile, FileMode.Open))
                        {
                            // Sets 1024 bytes as the buffer size the client uses for upload
                            // chunks.
                            objSFTP.BufferSize = 1024;
                            // The remote path is the trimmed location + "/" + the file name, with
                            // leading slashes removed. For example, " /in " and "reports/a.txt"
                            // give "in/a.txt", and an empty location gives "a.txt". Without a
                            // leading slash the path resolves against the session's working
                            // directory.
                            objSFTP.UploadFile(fileStream, (tcOutputlocation.Trim() + "/" + System.IO.Path.GetFileName(lcTargetFile)).TrimStart('/'));
                        }
                    }
                    else
                    {
                        loVelmera.gcErrormessage = "Could not connect to SFTP";
                        return;
                    }
                }
                // Reached after the using block has closed the local file and disposed the client.
                loVelmera.gcErrormessage = "OK";
            }
            catch (Exception ex)
            {
                int lnLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                        lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                }
                loVelmera.gcErrormessage = "Catch Error :" + ex.Message + System.Environment.NewLine + "Error In :" + MethodBase.GetCurrentMethod().Name + "Line Number :" + lnLinenumber.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog("Newly Added", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
            }
        }



        /// <summary>
        /// Downloads tcRemoteFilePath with SSH.NET into tcLocalFilePath, using password credentials
        /// and the same 50 ms keep-alive as the upload helper. It sets "OK" after the client is
        /// disposed, or a message on a blank address, a failed connection or an exception.
        /// </summary>
        public static void CopyFileusingSFTPClientDownload(string tcRemoteFilePath, string tcLocalFilePath, string tcIpAddress, int tnPortNumber, string tcUserName, string tcPassWord, Velmera.ldclasslibrary loVelmera)
        {
            try
            {
                if (string.IsNullOrEmpty(tcIpAddress))
                {
                    loVelmera.gcErrormessage = "No Address";
                    return;
                }
                using (Renci.SshNet.SftpClient objSFTP = new Renci.SshNet.SftpClient(tcIpAddress.Trim(), tnPortNumber, tcUserName, tcPassWord))
                {
                    objSFTP.Connect();
                    objSFTP.ErrorOccurred += (sender, e) =>
                    {
                        loVelmera.gcErrormessage = "Exception: " + e.Exception.Message;
                        loVelmera.WriteToErrorLog("Newly Added", "", loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                    };
                    objSFTP.KeepAliveInterval = new System.TimeSpan(500000);
                    if (objSFTP.IsConnected)
                    {
                        // File.Create creates or truncates the local file before the transfer
                        // starts, so a failed download can leave an empty or partial file behind.
                        using (var fileStream = System.IO.File.Create(tcLocalFilePath))
                        {
                            objSFTP.DownloadFile(tcRemoteFilePath, fileStream);
                        }
                    }
                    else
                    {
                        loVelmera.gcErrormessage = "Could not connect to SFTP";
                        return;
                    }
                }
                // Set only after DownloadFile returned and the using blocks had closed both the
                // file and the client.
                loVelmera.gcErrormessage = "OK";
            }
            catch (Exception ex)
            {
                int lnLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line (\d+)$"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)$").Index > 0)
                        lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                }
                // MethodBase.GetCurrentMethod inside the catch puts this method's own name into
                // the message, next to the line number taken from the trace.
                loVelmera.gcErrormessage = "Catch Error :" + ex.Message + System.Environment.NewLine + "Error In :" + MethodBase.GetCurrentMethod().Name + "Line Number :" + lnLinenumber.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog("Newly Added", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
            }
        }
    }
}
