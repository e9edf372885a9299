/*
 * Reads the firm's staging rows and rewrites four of their text columns through a position-based
 * character substitution. It then writes the results into the matching rows of the financial
 * year's general-ledger header table. The public method runs the query and calls TranslateName
 * once per column per row, buffering the values in parallel lists indexed by row, then sends a
 * single array-bound update inside a transaction. Both methods report failure through loVelmera's
 * error message and error log instead of throwing. The shared connection held by loVelmera is
 * disposed and set to null on every exit from the public method, so a fresh connection is needed
 * before calling it again.
 */
using BLL;
using Velmera;
using Microsoft.VisualBasic;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace financialstatement
{
    public partial class financestmt :BllDisposable
    {
        /// <summary>
        /// The first character of tcValue chooses a rotation of the key alphabet. Each later
        /// character is uppercased, looked up in the plain alphabet and replaced by the rotated
        /// key's character at the same position, and characters not in the plain alphabet pass
        /// through unchanged. For example, if the first character sits at key position 3, a later
        /// 'B' (plain position 2) becomes the window's second character, which is the key's fourth.
        /// </summary>
        private string TranslateName(string tcValue, int tnDatasessionid, Velmera.ldclasslibrary loVelmera)
        {
            try
            {
                string result = null;
                string keyAlphabet = null;
                string plainAlphabet = null;
                int keyPosition = 0;
                int lastIndex = 0;
                int index = 0;
                string character = null;
                int position = 0;
                string translated = null;
                keyAlphabet = "cfowxyabdegijklptvhqsrmnux0123456789JMVSOGFLCEWNQKUDHXPBZIRTAY";
                plainAlphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ1234567890";
                // InStr is 1-based and case-sensitive here; it returns 0 when the first character
                // is not in the key, and then the key is used unrotated.
                keyPosition = Strings.InStr(keyAlphabet, Strings.Left(tcValue, 1), CompareMethod.Binary);
                // Doubling the key lets the 59-character window taken from any starting position
                // run past the end of the original key and wrap to its beginning.
                keyAlphabet += keyAlphabet;
                if (keyPosition > 0)
                {
                    keyAlphabet = keyAlphabet.Substring(keyPosition - 1, 59);
                }
                result = "";
                lastIndex = (Strings.Len(tcValue) - 1);
                // The loop starts at zero-based index 1, so the first character only selects the
                // rotation and is never emitted; a one-character input yields an empty result.
                for (index = 1; index <= lastIndex; index++)
                {
                    // Uppercasing first makes lowercase letters map the same as capitals, because
                    // the plain alphabet holds only capitals and digits.
                    character = Strings.UCase(tcValue.Substring(index, 1));
                    position = Strings.InStr(plainAlphabet, character, CompareMethod.Binary);
                    if (position != 0)
                    {
                        // InStr positions are 1-based, hence the -1 before Substring.
                        translated =keyAlphabet.Substring(position - 1,1);
                    }
                    else
                    {
                        translated = character;
                    }
                    result += translated;
                }
                // Lowering everything first makes ToTitleCase leave only each word's first letter
                // capitalized, following the current culture's casing rules.
                result = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(result.ToLower());
                return result;
            }
            catch (Exception ex)
            {
                // The line number comes from the first ":line N" in the stack trace and stays 0
                // when the trace carries no line information.
                int ErrorLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line \d{1,}"))
                {
                    if(System.Text.RegularExpressions.Regex.Match(ex.StackTrace,@":line \d{1,}").Index>0)
                    {
                        ErrorLine = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d{1,})").Groups[1].Value);
                    }
                    
                }
                loVelmera.gcErrormessage = "" + ex.Message + Environment.NewLine + "" + System.Reflection.MethodBase.GetCurrentMethod().Name + "" + ErrorLine.ToString();
                // The shared connection is closed here as well, so a failed translation leaves it
                // closed; the caller receives null as the row's value.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog("" + System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, "");
                
                return null;
            }
        }
        /// <summary>
        /// Returns true once the update is committed. It returns false, with gcErrormessage set,
        /// when there is no open connection, when the process architecture is wrong, when no
        /// staging rows exist, or when any exception occurs.
        /// </summary>
        public bool Financialstatementnonencrypt(Velmera.ldclasslibrary loVelmera, int tnDatasessionid)
        {
            string sql = string.Empty;
            DataTable loDs = new DataTable();
            OracleCommand OraCmd = loVelmera.gcConn.CreateCommand();
            OracleTransaction transaction = null;
            List<string> dataencryptionid = new List<string>();
            List<string> folderpath = new List<string>();
            List<string> destfolder = new List<string>();
            List<string> newslnofoldername = new List<string>();
            List<string> slnonew = new List<string>();
            List<string> slnoold = new List<string>();
            List<string> stmtp = new List<string>();

            try
            {
              

                // These early returns still pass through the finally block, which disposes
                // loVelmera.gcConn and sets it to null.
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "No Connection";
                    return false;
                }
                // A 32-bit process on 64-bit Windows is rejected before any query runs; the
                // non-short-circuit & gives the same result as && here.
                if (Environment.Is64BitOperatingSystem & !Environment.Is64BitProcess)
                {
                    loVelmera.gcErrormessage = "Wrong Architecture: Please Install 64-bit Version of Oracle Data Access Components. For more details Contact Expert: ";
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    return false;
                }


                sql = "";
                sql += "select a.rowid,a.lcdatapath,a.lcdecpath,a.lcdataency,a.lcsessionid,nvl(a.lcslnooldfoldername,'') as lcslnooldfoldername,nvl(a.lcslnonewfoldername,'') as lcslnonewfoldername,nvl(b.lcstmtid,'') as lcstmtid ";
                // Schema and table names come from the firm number and financial year, so they are
                // concatenated rather than bound. The left join keeps staging rows that have no
                // header match, and for those rows lcstmtid is null.
                sql = sql + "from live" + loVelmera.gcFirmnumber + ".";
                sql += "lctemdata a ";
                sql = sql + "left join glheader" + loVelmera.gnFinancialyear + " b on b.lcyearstatementdata=a.lcdataency ";

                loVelmera.moDataadapter = new OracleDataAdapter(sql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(loDs);

                if (loDs.Rows.Count == 0)
                {
                    loVelmera.gcErrormessage = "No data found";
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    if ((loDs != null))
                    {
                        loDs.Dispose();
                    }
                    return false;
                }

                // Every list receives exactly one entry per row, so index i in each list refers to
                // row i of loDs.
                for (int rw = 0; rw <= loDs.Rows.Count - 1; rw++)
                {
                    //encrypt the values
                    var encdataency = TranslateName(loDs.Rows[rw]["lcdataency"].ToString(), tnDatasessionid, loVelmera);
                    var encdatapath = TranslateName(loDs.Rows[rw]["lcdatapath"].ToString(), tnDatasessionid, loVelmera);
                    var encdecpath = TranslateName(loDs.Rows[rw]["lcdecpath"].ToString(), tnDatasessionid, loVelmera);
                    var encsessionid = TranslateName(loDs.Rows[rw]["lcsessionid"].ToString(), tnDatasessionid, loVelmera);

                    //add the encrypt the values in the list
                    dataencryptionid.Add(encdataency);
                    folderpath.Add(encdatapath);
                    destfolder.Add(encdecpath);
                    newslnofoldername.Add(encsessionid);
                    slnonew.Add(Convert.ToString(loDs.Rows[rw]["lcslnonewfoldername"]));
                    slnoold.Add(Convert.ToString(loDs.Rows[rw]["lcslnooldfoldername"]));
                    stmtp.Add(Convert.ToString(loDs.Rows[rw]["lcstmtid"]));
                }

                // The update runs inside this transaction so that the catch block can roll back
                // every row if it fails.
                transaction = loVelmera.gcConn.BeginTransaction();
                OraCmd.Transaction = transaction;
                // Rows exist at this point and each row added one entry, so this condition holds
                // whenever execution reaches it.
                if (Enumerable.Count(slnoold) != 0)
                {
                    OracleParameter name = new OracleParameter("name", OracleDbType.Char);
                    OracleParameter oldfoldername = new OracleParameter("slnooldfoldername", OracleDbType.Char);
                    OracleParameter eltfilename = new OracleParameter("eltfilename", OracleDbType.Char);
                    OracleParameter newfoldername = new OracleParameter("slnonewfoldername", OracleDbType.Char);
                    OracleParameter excelname = new OracleParameter("excelname", OracleDbType.Char);
                    OracleParameter datacol = new OracleParameter("datacol", OracleDbType.Char);
                    OracleParameter stmtstage = new OracleParameter("stmtstage", OracleDbType.Char);

                    sql = string.Empty;

                    // Each matched header row gets the following values: the old folder name is
                    // set from the translated data path, the new folder name from the translated
                    // session id, the file name from the translated decryption path, and the
                    // statement id from the joined value, which is unchanged. Rows are matched on
                    // the untranslated lcdataency.
                    sql = sql + "update live" + loVelmera.gcFirmnumber + ".glheader" + loVelmera.gnFinancialyear + " set lcslnooldfoldername = :slnooldfoldername,lcslnonewfoldername = :slnonewfoldername,lceltfilename = :eltfilename, ";
                    sql += "lcstmtid =:stmtstage where lcyearstatementdata =:datacol ";

                    OraCmd.CommandText = sql;
                    OraCmd.CommandType = CommandType.Text;
                    // Binding by name matches parameters to placeholders by name, so the order in
                    // which they are added below does not matter.
                    OraCmd.BindByName = true;
                    // Setting ArrayBindCount to the row count makes one ExecuteNonQuery run the
                    // update once per array element. Element i of each parameter array supplies
                    // row i, so every bound array must hold at least this many elements.
                    OraCmd.ArrayBindCount = Enumerable.Count(slnoold);

                    name.Value = dataencryptionid.ToArray();
                    oldfoldername.Value = folderpath.ToArray();
                    eltfilename.Value = destfolder.ToArray();
                    newfoldername.Value = newslnofoldername.ToArray();
                    excelname.Value = slnoold.ToArray();
                    // The match key is read straight from the table rows, not from the translated
                    // lists, so it equals the stored header value.
                    datacol.Value = loDs.Rows.Cast<DataRow>().Select(r => r["lcdataency"].ToString()).ToArray();
                    stmtstage.Value = stmtp.ToArray();
                    OraCmd.Parameters.Clear();
                    OraCmd.Parameters.Add(oldfoldername);
                    OraCmd.Parameters.Add(eltfilename);
                    OraCmd.Parameters.Add(newfoldername);
                    OraCmd.Parameters.Add(datacol);
                    OraCmd.Parameters.Add(stmtstage);



                    // An exception from the execute or from the commit reaches the catch block,
                    // which rolls back the transaction before logging.
                    int result = OraCmd.ExecuteNonQuery();
                    transaction.Commit();

                    OraCmd.Parameters.Clear();

                    sql = null;
                    name?.Dispose();
                    oldfoldername?.Dispose();
                    eltfilename?.Dispose();
                    newfoldername?.Dispose();
                    excelname?.Dispose();
                    datacol?.Dispose();
                    stmtstage?.Dispose();
                    name = null;
                    oldfoldername = null;
                    eltfilename = null;
                    newfoldername = null;
                    excelname = null;
                    datacol = null;
                    stmtstage = null;

                }

                // On success the connection is closed here, before the finally block disposes it.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                dataencryptionid?.Clear();
                folderpath?.Clear();
                destfolder?.Clear();
                newslnofoldername?.Clear();
                slnoold?.Clear();
                slnonew?.Clear();
                stmtp?.Clear();
                OraCmd?.Dispose();
                OraCmd = null;
                transaction?.Dispose();
                transaction = null;
                loDs?.Dispose();
                loDs = null;

                return true;
            }
            catch (Exception ex)
            {
                int ErrorLine = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @":line \d{1,}"))
                {
                    if(System.Text.RegularExpressions.Regex.Match(ex.StackTrace,@":line \d{1,}").Index>0)
                    {
                        ErrorLine = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @":line (\d{1,})").Groups[1].Value);
                    }
                    
                }
                loVelmera.gcErrormessage = "" + ex.Message + Environment.NewLine + "" + System.Reflection.MethodBase.GetCurrentMethod().Name + "" + ErrorLine.ToString();
                // The transaction is non-null only after BeginTransaction has succeeded, so
                // failures before that point skip the rollback.
                if ((transaction != null))
                {
                    transaction.Rollback();
                }
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                // The last SQL text is logged with the error, which shows whether the select or
                // the update was running.
                loVelmera.WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, sql);
                return false;
            }
            finally
            {
                // The finally block runs after every return above, so loVelmera.moDataadapter and
                // loVelmera.gcConn are always null when the method exits.
                OraCmd?.Dispose();
                loVelmera.moDataadapter?.Dispose();
                loVelmera.moDataadapter = null;
                loVelmera.gcConn.Dispose();
                loVelmera.gcConn = null;
            }
        }
    }//-class
}
