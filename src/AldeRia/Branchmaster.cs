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
                        loSql = "select ' ' as addr1,";
                        loSql += "' ' as addr2,";
                        loSql += "' ' as addr3,";
                        loSql += "' ' as addressfax,";
                        loSql += "' ' as branchcode,";
                        loSql += "' ' as branchdesc,";
                        loSql += "' ' as branchmail,";
                        loSql += "' ' as branchphone,";
                        loSql += "' ' as city,";
                        loSql += "' ' as country,";
                        loSql += "' ' as pincode from dual";
                        loSql += "\n union all select addr1,addr2,addr3,addressfax,branchcode,branchdesc,branchmail,branchphone,city,country,pincode from branchmaster";
                        loSql += " where firmnumber='" + loVelmera.gcFirmnumber + "'";
                        loSql += " and branchcode != ' '" + lcBranchfilter;
                        loSql += " order by branchdesc";
                        break;

                    case 2:
                        // Table Combined with Filter formula //
                        loSql = "SELECT * FROM (";
                        loSql += " select foldername from firmmaster where firmnumber='" + loVelmera.gcFirmnumber + "'";
                        loSql += " )b";
                        loSql += " left join";
                        loSql += " (";
                        loSql += " select rtrim(addr1) as addr1,rtrim(addr2) as addr2,rtrim(addr3) as addr3,rtrim(addressfax) as addressfax,rtrim(branchcode) as branchcode,rtrim(branchdesc) as branchdesc,rtrim(branchmail) as branchmail,rtrim(branchphone) as branchphone,rtrim(city) as city,rtrim(country) as country,rtrim(pincode) as pincode";
                        loSql += " from branchmaster";
                        loSql += " where " + "firmnumber='" + loVelmera.gcFirmnumber + "'" + lcBranchfilter + " ";
                        loSql += " order by addr1";
                        loSql += " )z on 1=1";
                        loSql += " order by branchdesc";
                        break;

                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                        loSql = "select addr1,addr2,addr3,addressfax,branchcode,branchdesc,branchmail,branchphone,city,country,pincode from branchmaster where firmnumber='";
                        loSql = loSql + loVelmera.gcFirmnumber + "'" + lcBranchfilter + " order by branchdesc";
                        break;

                    case 8:
                        // Blank Row //
                        loSql = "Select 'x' as a, ' ' as addr1,' ' as addr2,' ' as addr3,' ' as addressfax,' ' as branchcode,' ' as branchdesc,' ' as branchmail,' ' as branchphone,' ' as city,' ' as country,' ' as pincode from dual";
                        loSql += "\n union all select ' ',addr1,addr2,addr3,addressfax,branchcode,branchdesc,branchmail,branchphone,city,country,pincode from branchmaster";
                        loSql += " Where firmnumber='" + loVelmera.gcFirmnumber + "' and branchcode != ' '";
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
