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
            string loSql = string.Empty;

            try
            {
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
                lcBranchfilter = loVelmera.Loginoperatorfilter("branchmaster", "branchcode", 0, true);

                switch (tnAngleselection)
                {
                    case 1:
                        // Branch //
                        loSql = "select ''' ''::text as addr1,";
                        loSql += "''' ''::text as addr2,";
                        loSql += "''' ''::text as addr3,";
                        loSql += "'' '  '::text as addressfax,";
                        loSql += "'' '  '::text as branchcode,";
                        loSql += "'' '  '::text as branchdesc,";
                        loSql += "'' '  '::text as branchmail,";
                        loSql += "'' '  '::text as branchphone,";
                        loSql += "'' '  '::text as city,";
                        loSql += "'' '  '::text as country,";
                        loSql += "'' '  '::text as pincode";
                        loSql += "\n union all select * from dblink(";
                        loSql += " 'select foldername from firmmaster where firmnumber=" + loVelmera.gcFirmnumber + "')";
                        loSql += " limit 1)";
                        loSql += " )b";
                        loSql += " on 1=1";
                        loSql += " where branchcode != ''''" + lcBranchfilter;
                        loSql += " order by branchdesc";
                        break;

                    case 2:
                        // Table Combined with Filter formula //
                        loSql = "SELECT * FROM (";
                        loSql += " 'select foldername from firmmaster where firmnumber=" + loVelmera.gcFirmnumber + "')";
                        loSql += " limit 1)";
                        loSql += " left join";
                        loSql += " (";
                        loSql += " select rtrim(addr1)::text as addr1,rtrim(addr2)::text as addr2,rtrim(addr3)::text as addr3,rtrim(addressfax)::text as addressfax,rtrim(branchcode)::text as branchcode,rtrim(branchdesc)::text as branchdesc,rtrim(branchmail)::text as branchmail,rtrim(branchphone)::text as branchphone,rtrim(city)::text as city,rtrim(country)::text as country,rtrim(pincode)::text as pincode";
                        loSql += "select '' ''::text as a";
                        loSql += "''' ''::text as addr1,";
                        loSql += "''' ''::text as addr2,";
                        loSql += "''' ''::text as addr3,";
                        loSql += "'' '  '::text as addressfax,";
                        loSql += "'' '  '::text as branchcode,";
                        loSql += "'' '  '::text as branchdesc,";
                        loSql += "'' '  '::text as branchmail,";
                        loSql += "'' '  '::text as branchphone,";
                        loSql += "'' '  '::text as city,";
                        loSql += "'' '  '::text as country,";
                        loSql += "'' '  '::text as pincode";
                        loSql += " where " + "1=1" + lcBranchfilter + " ";
                        loSql += " order by addr1";
                        loSql += "'";
                        loSql += " )z";
                        loSql += " order by branchdesc";
                        break;

                    case 3:
                        loSql = "";
                        loSql = loSql + loVelmera.gcFirmnumber + lcBranchfilter;
                        break;

                    case 4:
                        loSql = "";
                        loSql = loSql + loVelmera.gcFirmnumber + lcBranchfilter;
                        break;

                    case 5:
                        loSql = "";
                        loSql = loSql + loVelmera.gcFirmnumber + lcBranchfilter;
                        break;

                    case 6:
                        loSql = "";
                        loSql = loSql + loVelmera.gcFirmnumber + lcBranchfilter;
                        break;

                    case 7:
                        loSql = "";
                        loSql = loSql + loVelmera.gcFirmnumber + lcBranchfilter;
                        break;

                    case 8:
                        // Blank Row //
                        loSql = "Select 'x'::text as a, ''''::text as addr1,''''::text as addr2,''''::text as addr3,''''::text as addressfax,''''::text as branchcode,''''::text as branchdesc,''''::text as branchmail,''''::text as branchphone,''''::text as city,''''::text as country,''''::text as pincode";
                        loSql += "\n union all select * from dblink(";
                        loSql += " 'select foldername from firmmaster where firmnumber=" + loVelmera.gcFirmnumber + "')";
                        loSql += " limit 1)";
                        loSql += " )b";
                        loSql += " on 1=1";
                        loSql += " Where branchcode != ''' '";
                        loSql += lcBranchfilter;
                        loSql += " ORDER BY branchdesc";
                        break;

                    default:
                        break;
                }

                loVelmera.moDataadapter = new OracleDataAdapter(loSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(dt);

                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }

                loVelmera.gcErrormessage = "Rows Affected " + dt.Rows.Count.ToString();
                return dt;
            }
            catch (Exception loEx)
            {
                string lcMethodName = string.Empty;
                if (Regex.IsMatch(loEx.StackTrace, "at AldeRia"))
                {
                    if (Regex.Match(loEx.StackTrace, "at AldeRia").Index > 0)
                    {
                        lcMethodName = Convert.ToString(loEx.StackTrace.Substring(loEx.StackTrace.IndexOf("at AldeRia", 0) + 6));
                    }
                }
                loVelmera.gcErrormessage = "Error Message: " + loEx.Message + Environment.NewLine + "Method Name: " + MethodBase.GetCurrentMethod().Name + " " + lcMethodName;
                loVelmera.WriteToErrorLog("getBranchmaster", loEx.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, "", loSql);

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
                loVelmera.moDataadapter = null;
                if (loVelmera.gcConn != null)
                {
                    loVelmera.gcConn.Dispose();
                }
                loVelmera.gcConn = null;
            }
        }
        #endregion
    }
}
