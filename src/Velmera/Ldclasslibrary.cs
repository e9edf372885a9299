/*
 * Opens an Oracle session from the caller's server, user and password, then keeps the login
 * context (firm, financial year, branch, user, login date) in public fields that the rest of the
 * partial class can read. Everything here goes through CCMInitconnection: it builds the connection
 * string, opens gcConn, copies the arguments into the fields and reports the result in two ways.
 * The return value is a fixed table string, gcErrormessage or null, and gcErrormessage always
 * holds the matching detail. Callers must run it before using gcConn.
 */
using System;

using System.Data;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Runtime;

namespace Velmera
{
    public partial class ldclasslibrary
    {
        #region Variable Declaration


        /// <summary>
        /// Every exit of CCMInitconnection writes this field: on success, on the branch check, on a
        /// broken connection, on an Oracle error and on any other exception.
        /// </summary>
        public string gcErrormessage;

        /// <summary>
        /// gcBranchcode is gcBranchid without its first character, or both get the same table
        /// default when no branch id is given.
        /// </summary>
        public string gcBranchid;
        public int gnCloudcomputing;
        public string gcBranchcode;
        public string gcFirmnumber;
        /// <summary>
        /// Built from the first four characters of gcFinancialyear, so "20232024" gives 2023.
        /// </summary>
        public int gnFinancialyear;
        
        public string[] gaSubbranchho;
        public string[] gaSubbranchclient;
        public string[] gaSubbranchcode;


        public string[] gaRegionfilter;
        public string[] gaZonalfilter;
        public string gcOracledmpdir;
        
        public string gcRegioncode = String.Empty;
        public string gcZonalcode = String.Empty;

        public string gcFinancialyear;
        public int gnHaspidnumber;

        public bool glTerminalServices;

        /// <summary>
        /// Only filled once the connection has opened, from the user and password passed to
        /// CCMInitconnection.
        /// </summary>
        public string gcUserid;
        public string gcPassword;

        public string gcSqlsource;
        
        private int codeIndex;

        public int gnSubho;
        public int gnClientfilter;
        public int gnFamilyfilter;
        public int gnSubFamilyfilter;
        public int gnDealerfilter;
        
        public int gnTeamleaderfilter;
        public int gnIntroducerfilter;
        public int gnRelationshipfilter;
        public int gnCurDealerfilter;
        public int gnCrossdealerfilter;
        public int gnIndividuallogin;
        public int gnRelationfilter;

        public int gnNationalheadfilter;
        public int gnRegionalheadfilter;
        public int gnRegionalmanagerfilter;
        public int gnAreamanagerfilter;
        public int gnBranchmanagerfilter;
        public int gnClustermanagerfilter;
        public int gnTeammanagerfilter;

        public int gnAccessControl;

        public string gcChilkatkey = Literals.StringTable.Get(78138);

        public System.DateTime gdlogindate;

        public string gcGlobalonMarket;

        public string gcLoginipaddress;

        public double gnTotalrecords;
        public double gnRecordsover;
        public double gnErrorrecords;
        public string gcWarningmessage = String.Empty;

        public bool glOleclass;

        /// <summary>
        /// Starts as an unopened connection, and CCMInitconnection replaces it with a new one for
        /// each call.
        /// </summary>
        public Oracle.ManagedDataAccess.Client.OracleConnection gcConn = new Oracle.ManagedDataAccess.Client.OracleConnection();
        public Oracle.ManagedDataAccess.Client.OracleDataAdapter moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter();
        public DataSet moDataset = new DataSet();

        public string gcReportorder = String.Empty;
        public string gcIgnoredecimal = String.Empty;
        public string gcRunningbalance = String.Empty;
        public string gcGlobalosonly = String.Empty;
        public string gcFinancialsorting = String.Empty;

        public string gcEncrkey = String.Empty;
        public string gcEncrdata = String.Empty;
        public bool glEnablesecurity;

        public bool glRestrictAuditlogofLDBO;

        #endregion

        #region Initconnection     

        /// <summary>
        /// tcExtension, tcDatadirectory, tndatasessionid and tcIpaddress are not read here. The
        /// rest fill the session fields, and tlOleclass makes a branch id mandatory.
        /// </summary>
        public string CCMInitconnection(string tcSqlsource, string tcSqluser, string tcSQlpassword, string tcFirmnumber, string tcFinancialyear, string tcExtension, string tcDatadirectory, Int32 tndatasessionid, DateTime tdlogindate, string tcBranchid, bool tlOleclass, string tcIpaddress, Int32 tnCloudcomputing)
        {
                try
                {
                    string lcConnstring;

                    // The source, user and password are put between fixed fragments from the
                    // string table, in that order.
                    lcConnstring = Literals.StringTable.Get(1) + tcSqlsource + Literals.StringTable.Get(26) + tcSqluser + Literals.StringTable.Get(45) + tcSQlpassword + Literals.StringTable.Get(66);


                    gcConn = new Oracle.ManagedDataAccess.Client.OracleConnection(lcConnstring);

                    // Open runs before any field is set. If it throws, the catch blocks run and
                    // none of the session fields below are changed.
                    gcConn.Open();

                    gcSqlsource = tcSqlsource;
                   
                    gcPassword = tcSQlpassword;

                    gcFirmnumber = tcFirmnumber;
                    gcFinancialyear = tcFinancialyear;

                    // A financial year shorter than four characters or not numeric throws here.
                    // The general catch then returns null, with the connection closed.
                    gnFinancialyear = Convert.ToInt32(tcFinancialyear.Substring(0, 4));

                    gdlogindate = tdlogindate;

                    gcUserid = tcSqluser;

                    // Three cases. OLE mode with a blank branch fails and closes the connection. A
                    // non-blank branch is stored. A blank branch outside OLE mode gets a default.
                    if (tlOleclass == true && String.IsNullOrWhiteSpace(tcBranchid) == true)
                    {
                        gcErrormessage = Literals.StringTable.Get(167);
                        if (gcConn.State == System.Data.ConnectionState.Open) gcConn.Close();
                        return Literals.StringTable.Get(250);
                    }
                    else if (String.IsNullOrWhiteSpace(tcBranchid) == false)
                    {
                        gcBranchid = tcBranchid;
                        // For example, "B012" gives the code "012". The case above has already
                        // ruled out blank ids, so this line sees no empty string.
                        gcBranchcode = tcBranchid.Substring(1);
                    }
                    else
                    {
                        gcBranchid = Literals.StringTable.Get(327);
                        gcBranchcode = Literals.StringTable.Get(327);
                    }

                    gnCloudcomputing = tnCloudcomputing;

                    gcGlobalonMarket = Literals.StringTable.Get(330);

                    glOleclass = tlOleclass;


                    // The state is checked after all fields are set. A Broken connection returns
                    // the table value and leaves gcConn as it is.
                    if (gcConn.State == System.Data.ConnectionState.Broken)
                    {
                        gcErrormessage = Literals.StringTable.Get(333);

                        return Literals.StringTable.Get(460);
                    }
                    else
                    {
                        // On success the success message goes both into gcErrormessage and out as
                        // the return value.
                        gcErrormessage = Literals.StringTable.Get(581);
                        return gcErrormessage;
                    }
                }
                catch (Oracle.ManagedDataAccess.Client.OracleException oe)
                {
                    // The message is cleared and then appended to. Each known Oracle error number
                    // gets its own message, and any other number adds a prefix and the exception
                    // text.
                    gcErrormessage = string.Empty;
                    if (oe.Number == 19)
                        gcErrormessage += Literals.StringTable.Get(588);
                    else if (oe.Number == 1005)
                        gcErrormessage += Literals.StringTable.Get(681);
                    else if (oe.Number == 1014 || oe.Number == 1090)
                        gcErrormessage += Literals.StringTable.Get(746);
                    else if (oe.Number == 1017)
                        gcErrormessage += Literals.StringTable.Get(855);
                    else if (oe.Number == 1033)
                        gcErrormessage += Literals.StringTable.Get(912);
                    else if (oe.Number == 1045)
                        gcErrormessage += Literals.StringTable.Get(1007);
                    else if (oe.Number == 1925)
                        gcErrormessage += Literals.StringTable.Get(1074);
                    else if (oe.Number == 12154)
                        gcErrormessage += Literals.StringTable.Get(1210);
                    else if (oe.Number == 12203)
                        gcErrormessage += Literals.StringTable.Get(1289);
                    else if (oe.Number == 28000)
                        gcErrormessage += Literals.StringTable.Get(1396);
                    else if (oe.Number == 28001)
                        gcErrormessage += Literals.StringTable.Get(1469);
                    else if (oe.Number == 28002)
                        gcErrormessage += Literals.StringTable.Get(1554);
                    else
                        gcErrormessage = gcErrormessage + Literals.StringTable.Get(1633) + oe.Message;
                    // The connection is closed only if it is open, since the error may have come
                    // from Open itself.
                    if (gcConn.State == System.Data.ConnectionState.Open) gcConn.Close();
                    return Literals.StringTable.Get(1640);

                }

                catch (Exception ex)
                {
                    // lnLinno stays 0 unless the first pattern matches the stack trace past
                    // position zero. Then the digits captured after the second pattern become the
                    // reported line number.
                    Int32 lnLinno = 0;
                    if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, Literals.StringTable.Get(1796)))
                    {
                        if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, Literals.StringTable.Get(1796)).Index > 0)
                            lnLinno = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, Literals.StringTable.Get(1807) + "(\\d+)").Groups[1].Value);
                    }

                    // The message joins the exception text, the name of this method and the line
                    // number taken from the stack trace.
                    gcErrormessage = Literals.StringTable.Get(1820) + ex.Message + Environment.NewLine + Literals.StringTable.Get(1867) + System.Reflection.MethodBase.GetCurrentMethod().Name + Literals.StringTable.Get(1886) + lnLinno.ToString();
                    if (gcConn.State == System.Data.ConnectionState.Open) gcConn.Close();
                    // Null, unlike the string returned on the other failures, marks an unexpected
                    // exception. The details are only in gcErrormessage.
                    return null;
                }
        }

        #endregion

    }
}
