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
            string tcSql = string.Empty;
            DataTable loDatatable = new DataTable();
            try
            {
               
                int tnlcLanguagetype = Math.Abs(tnAngleselection);
                switch (tnlcLanguagetype)
                {
                    #region English
                    case 1:
                    case 2:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid";
                        tcSql += ",cagentname";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region Spanish-Mixed Firm
                    case 3:
                    case 9:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;

                    #endregion
                    #region Spanish- Mixed Db
                    case 4:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid,cagentname";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region LDS English
                    case 5:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid";
                        tcSql += ",cagentname";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region 6-LD Spanish
                    case 6:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid,cagentname";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;

                    #endregion
                    #region LDS English LDAcord
                    case 7:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid";
                        tcSql += ",cagentname,cctype";
                        tcSql += ",cstafflname,cstaffmname";
                        tcSql += ",cstaffcode,delexcl";
                        tcSql += ",delinclude";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;

                    #endregion
                    #region LD Spanish LDAcord
                    case 8:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid";
                        tcSql += ",cagentname";
                        tcSql += ",ccompany,caddress1";
                        tcSql += ",caddress2";
                        tcSql += ",ccity";
                        tcSql += ",czipcity";
                        tcSql += ",cctype";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region PI English
                    case 10:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid";
                        tcSql += ",cagentname";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region PI English LDAcord
                    case 11:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid";
                        tcSql += ",cagentname,nagentpct,ninspct";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region PI Spanish LDAcord
                    case 12:
                        tcSql = "select cminsagent as agent_number";
                        tcSql += ",cskypeloginid";
                        tcSql += ",cagentname,nagentpct,ninsPct";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region Agent History-English
                    case 13:
                        tcSql = "select 0 as angle";
                        tcSql = tcSql + ",cagentnum";
                        tcSql = tcSql + ",cskypeloginid";
                        tcSql = tcSql + ",ccompfirmname";
                        tcSql = tcSql + ",cagccounty";
                        tcSql = tcSql + ",cagcontact";
                        tcSql = tcSql + ",cagphone";
                        tcSql = tcSql + ",cagext";
                        tcSql = tcSql + ",cagfax";
                        tcSql = tcSql + ",cagemail";
                        tcSql = tcSql + ",caginsureto";
                        tcSql = tcSql + ",cagagfirmname";
                        tcSql = tcSql + ",cagnotes";
                        tcSql = tcSql + ",cupdateuser";
                        tcSql = tcSql + ",dupdatedate as cupdatedate";
                        tcSql = tcSql + ",cupdatetime";
                        tcSql = tcSql + ",cactionverified,cdatasign,0 as iflag,0 as ihdrlines,0 as ilines,0 as ifooterlines,0 as ipaglength,ccompanynm,cidtype";
                        tcSql = tcSql + " from " + loVelmera.gcFirmnumber + ".agents " + tcMainstring + tcSubstring;
                        break;
                    #endregion
                    #region Agent History Spanish
                    case 97:
                        tcSql = "select 0 as angle";
                        tcSql = tcSql + ",res.linenumber,cminsagent as cagentnum,cskypeloginid,'DEFAULT FIRM' as ccompfirmname,cagccounty";
                        tcSql = tcSql + ",cagcontact,cagphone,cagext";
                        tcSql = tcSql + ",' ' as cagfax,' ' as cagemail,' ' as caginsureto,' ' as cagagfirmname,' ' as cagnotes,'DEFAULT.USR' as cupdateuser";
                        tcSql = tcSql + ",DATE '1900-01-01' as cupdatedate,'11:59:59 AM'  as cupdatetime,' ' as cactionverified,' ' as cdatasign,0 as iflag,0 as ihdrlines,res.ilines,0 as ifooterlines,0 as ipaglength,cagentname,cidtype";
                        tcSql = tcSql + " from (select (cast(ltrim(max(cminsagent), '0') as integer ) +1) as linenumber,cast(ltrim(max(cminsagent), '0') as integer ) as ilines from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + " where cminsagent<>0 " + tcMainstring;
                        tcSql = tcSql + ")";
                        tcSql = tcSql + " res";
                        tcSql = tcSql + "," + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + " res1";
                        tcSql = tcSql + " " + tcSubstring;
                        break;
                    #endregion
                    #region Agent History-Spanish
                    case 98:
                        tcSql = "select 0 as angle";
                        tcSql = tcSql + ",cagentnum";
                        tcSql = tcSql + ",cskypeloginid";
                        tcSql = tcSql + ",ccompfirmname,cagccounty";
                        tcSql = tcSql + ",cagcontact,cagphone,cagext";
                        tcSql = tcSql + ",cagfax,cagemail,caginsureto,cagagfirmname,cagnotes";
                        tcSql = tcSql + ",cupdateuser,DATE '1900-01-01' as cupdatedate,cupdatetime";
                        tcSql = tcSql + ",cactionverified,cdatasign,0 as iflag,0 as ihdrlines,res.linenumber,0 as ifooterlines,0 as ipaglength,ccompanynm,cidtype";
                        tcSql = tcSql + " from (select max(cast((cast(cast(ltrim(cminsagent, '0') as char(11)) as character(11) )+1) as integer)  ) as linenumber from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + " ";
                        tcSql = tcSql + "where cminsagent<>0";
                        tcSql = tcSql + ") res";
                        tcSql = tcSql + "," + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + " res1 ";
                        tcSql = tcSql + " " + tcMainstring + " " + tcSubstring;
                        break;
                    #endregion
                    #region Agent History-English
                    case 99:
                        tcSql = "select 0 as angle";
                        tcSql = tcSql + ",cagentnum";
                        tcSql = tcSql + ",cskypeloginid";
                        tcSql = tcSql + ",ccompfirmname,cagccounty";
                        tcSql = tcSql + ",cagcontact,cagphone,cagext";
                        tcSql = tcSql + ",cagfax,cagemail,caginsureto,cagagfirmname,cagnotes";
                        tcSql = tcSql + ",cupdateuser,cupdatedate,'11:59:59 AM' as cupdatetime";
                        tcSql = tcSql + ",cactionverified,cdatasign,0 as iflag,0 as ihdrlines,res.linenumber,0 as ifooterlines,0 as ipaglength,ccompanynm,cidtype";
                        tcSql = tcSql + " from (select max((cast(cast(ltrim(cminsagent, '0') as char(11)) as integer )+1)  ) as linenumber from " + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + " where";
                        tcSql = tcSql + " cminsagent<>0";
                        tcSql = tcSql + " ";
                        tcSql = tcSql + ")";
                        tcSql = tcSql + " res";
                        tcSql = tcSql + "," + loVelmera.gcFirmnumber + ".agents";
                        tcSql = tcSql + " res1";
                        tcSql = tcSql + " " + tcMainstring + " " + tcSubstring;
                        break;
                    #endregion
                }
                loVelmera.moDataadapter = new OracleDataAdapter(tcSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(loDatatable);
                loVelmera.gcErrormessage = "Total Api Records:" + loDatatable.Rows.Count.ToString();
                tcSql = null;
                return loDatatable;
            } 
            catch (Exception ex)
            {
                Int32 lnStartcount=0;
                if (Regex.IsMatch(ex.StackTrace, "alderia*"))
                {
                    if (Conversion.Val(Regex.Match(ex.StackTrace, "alderia*").Index) > 0)
                    {
                        lnStartcount = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }
                loVelmera.gcErrormessage = "Error" + ex.Message + Environment.NewLine + "Alderia Method Name:" + MethodBase.GetCurrentMethod().Name + "  Line Number" + lnStartcount.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid+loVelmera.gcLoginipaddress, tcSql);
                return null;
            }
        }
    }
}
