using System;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Reflection;
using Oracle.ManagedDataAccess;
using Oracle.ManagedDataAccess.Client;
using Microsoft.VisualBasic;
using System.Text.RegularExpressions;


namespace AldeRia
{
    public partial class ldclasslibrary:BLL.BllDisposable
    {
        public DataTable getcompanylisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring,Velmera.ldclasslibrary loVelmera)
        {
            if (loVelmera.gcConn.State != ConnectionState.Open)
            {
                loVelmera.gcErrormessage = "Connection is lost";
                return null;
            }
            if (System.Environment.Is64BitOperatingSystem)
            {
                #if LINUX_PLATFORM
#else
                if (System.Environment.Is64BitProcess == false)
                {
                    loVelmera.gcErrormessage = "Alias Selection. This Application is x86 (32-bit) and This OS is x64 (64-bit)";
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    return null;
                }
                #endif
                
            }
            string lcSql = string.Empty;
            DataTable loDatatable = new DataTable();
            try
            {
               
                int lnLanguagetype = Math.Abs(tnAngleselection);
                switch (lnLanguagetype)
                {
                    #region English
                    case 1:
                    case 2:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid";
                        lcSql += ",cagentname";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region Spanish-Mixed Firm
                    case 3:
                    case 9:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;

                    #endregion
                    #region Spanish- Mixed Db
                    case 4:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid,cagentname";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region LDS English
                    case 5:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid";
                        lcSql += ",cagentname";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region 6-LD Spanish
                    case 6:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid,cagentname";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;

                    #endregion
                    #region LDS English LDAcord
                    case 7:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid";
                        lcSql += ",cagentname,cctype";
                        lcSql += ",cstafflname,cstaffmname";
                        lcSql += ",cstaffcode,delexcl";
                        lcSql += ",delinclude";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;

                    #endregion
                    #region LD Spanish LDAcord
                    case 8:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid";
                        lcSql += ",cagentname";
                        lcSql += ",ccompany,caddress1";
                        lcSql += ",caddress2";
                        lcSql += ",ccity";
                        lcSql += ",czipcity";
                        lcSql += ",cctype";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region PI English
                    case 10:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid";
                        lcSql += ",cagentname";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region PI English LDAcord
                    case 11:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid";
                        lcSql += ",cagentname,nagentpct,ninspct";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region PI Spanish LDAcord
                    case 12:
                        lcSql = "select cminsagent as agent_number";
                        lcSql += ",cskypeloginid";
                        lcSql += ",cagentname,nagentpct,ninsPct";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region Agent History-English
                    case 13:
                        lcSql = "select 0 as angle";
                        lcSql = lcSql + ",cagentnum";
                        lcSql = lcSql + ",cskypeloginid";
                        lcSql = lcSql + ",ccompfirmname";
                        lcSql = lcSql + ",cagccounty";
                        lcSql = lcSql + ",cagcontact";
                        lcSql = lcSql + ",cagphone";
                        lcSql = lcSql + ",cagext";
                        lcSql = lcSql + ",cagfax";
                        lcSql = lcSql + ",cagemail";
                        lcSql = lcSql + ",caginsureto";
                        lcSql = lcSql + ",cagagfirmname";
                        lcSql = lcSql + ",cagnotes";
                        lcSql = lcSql + ",cupdateuser";
                        lcSql = lcSql + ",dupdatedate as cupdatedate";
                        lcSql = lcSql + ",cupdatetime";
                        lcSql = lcSql + ",cactionverified,cdatasign,0 as iflag,0 as ihdrlines,0 as ilines,0 as ifooterlines,0 as ipaglength,ccompanynm,cidtype";
                        lcSql = lcSql + " from " + loVelmera.gcFirmnumber + ".agents " + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region Agent History Spanish
                    case 97:
                        lcSql = "select 0 as angle";
                        lcSql = lcSql + ",res.linenumber,cminsagent as cagentnum,cskypeloginid,'DEFAULT FIRM' as ccompfirmname,cagccounty";
                        lcSql = lcSql + ",cagcontact,cagphone,cagext";
                        lcSql = lcSql + ",' ' as cagfax,' ' as cagemail,' ' as caginsureto,' ' as cagagfirmname,' ' as cagnotes,'DEFAULT.USR' as cupdateuser";
                        lcSql = lcSql + ",DATE '1900-01-01' as cupdatedate,'11:59:59 AM'  as cupdatetime,' ' as cactionverified,' ' as cdatasign,0 as iflag,0 as ihdrlines,res.ilines,0 as ifooterlines,0 as ipaglength,cagentname,cidtype";
                        lcSql = lcSql + " from (select (cast(ltrim(max(cminsagent), '0') as integer ) +1) as linenumber,cast(ltrim(max(cminsagent), '0') as integer ) as ilines from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + " where cminsagent<>0 " + tcMainstring;
                        lcSql = lcSql + ")";
                        lcSql = lcSql + " res";
                        lcSql = lcSql + "," + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + " res1";
                        lcSql = lcSql + " " + tcSubstring;
                        break;
                    #endregion
                    #region Agent History-Spanish
                    case 98:
                        lcSql = "select 0 as angle";
                        lcSql = lcSql + ",cagentnum";
                        lcSql = lcSql + ",cskypeloginid";
                        lcSql = lcSql + ",ccompfirmname,cagccounty";
                        lcSql = lcSql + ",cagcontact,cagphone,cagext";
                        lcSql = lcSql + ",cagfax,cagemail,caginsureto,cagagfirmname,cagnotes";
                        lcSql = lcSql + ",cupdateuser,DATE '1900-01-01' as cupdatedate,cupdatetime";
                        lcSql = lcSql + ",cactionverified,cdatasign,0 as iflag,0 as ihdrlines,res.linenumber,0 as ifooterlines,0 as ipaglength,ccompanynm,cidtype";
                        lcSql = lcSql + " from (select max(cast((cast(cast(ltrim(cminsagent, '0') as char(11)) as character(11) )+1) as integer)  ) as linenumber from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + " ";
                        lcSql = lcSql + "where cminsagent<>0";
                        lcSql = lcSql + ") res";
                        lcSql = lcSql + "," + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + " res1 ";
                        lcSql = lcSql + " " + tcMainstring + " " + tcSubstring;
                        break;
                    #endregion
                    #region Agent History-English
                    case 99:
                        lcSql = "select 0 as angle";
                        lcSql = lcSql + ",cagentnum";
                        lcSql = lcSql + ",cskypeloginid";
                        lcSql = lcSql + ",ccompfirmname,cagccounty";
                        lcSql = lcSql + ",cagcontact,cagphone,cagext";
                        lcSql = lcSql + ",cagfax,cagemail,caginsureto,cagagfirmname,cagnotes";
                        lcSql = lcSql + ",cupdateuser,cupdatedate,'11:59:59 AM' as cupdatetime";
                        lcSql = lcSql + ",cactionverified,cdatasign,0 as iflag,0 as ihdrlines,res.linenumber,0 as ifooterlines,0 as ipaglength,ccompanynm,cidtype";
                        lcSql = lcSql + " from (select max((cast(cast(ltrim(cminsagent, '0') as char(11)) as integer )+1)  ) as linenumber from " + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + " where";
                        lcSql = lcSql + " cminsagent<>0";
                        lcSql = lcSql + " ";
                        lcSql = lcSql + ")";
                        lcSql = lcSql + " res";
                        lcSql = lcSql + "," + loVelmera.gcFirmnumber + ".agents";
                        lcSql = lcSql + " res1";
                        lcSql = lcSql + " " + tcMainstring + " " + tcSubstring;
                        break;
                    #endregion
                }
                loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(loDatatable);
                loVelmera.gcErrormessage = "Total Api Records:" + loDatatable.Rows.Count.ToString();
                lcSql = null;
                return loDatatable;
            } 
            catch (Exception ex)
            {
                Int32 lnLinenumber=0;
                if (Regex.IsMatch(ex.StackTrace, "Companylisttable*"))
                {
                    if (Regex.Match(ex.StackTrace, "Companylisttable*").Index > 0)
                    {
                        lnLinenumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loVelmera.gcErrormessage = "Error" + ex.Message + Environment.NewLine + "Alderia Method Name:" + MethodBase.GetCurrentMethod().Name + "  Line Number" + lnLinenumber.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid+loVelmera.gcLoginipaddress, lcSql);
                return null;
            }
        }
    }
}
