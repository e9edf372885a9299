/*
 * Builds and runs one Oracle query that lists, for one transaction date, each client's bank
 * account with its slip count and slip total, plus client, bank and depository details, and
 * returns the rows as a DataTable. The shared loVelmera object supplies the open connection, firm
 * number, branch and filter settings, and receives the status text in gcErrormessage.
 * Branch-dependent sub-broker and exchange filters are assembled first and spliced into the SQL
 * text. On every exit path the connection is closed, and the finally block disposes both adapter
 * and connection and sets them to null, so each call needs a freshly opened gcConn.
 */
using System;
using BLL;
using System.Data;
using System.Diagnostics;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data.SqlClient;
using System.Data.OleDb;
using Microsoft.VisualBasic;
using Velmera;
#region Beneficiary
namespace AldeRia
{
	public partial class ldclasslibrary : BllDisposable
    {
		/// <summary>
		/// Returns null whenever it stops early, finds no rows or fails; callers must read
		/// loVelmera.gcErrormessage to learn why.
		/// </summary>
		public DataTable beneficiaryholding(int tnDatasessionid,int tnAngleselection, string tcDbfalias, string tcBackend,
			  DateTime tdUptodate, string tcOperation, string tcDpcode, string tcDpid,int tnEntireexchange,string tcExchangecode,string tcMainstring,int tnHaircut,
			  string tcClispecfilter,DateTime tdMarketdate, DateTime tdIllstartdate,Velmera.ldclasslibrary loVelmera, int tnEconfirmFlag)
		{
			var lcSqlcmd=string.Empty;
			try
			{
				// A 32-bit process on a 64-bit OS is rejected before any query runs, and the
				// connection is closed first.
				if (Environment.Is64BitOperatingSystem)
				{
					if (!Environment.Is64BitProcess)
					{
						loVelmera.gcErrormessage = "Please use 64 bit backoffice exe because OS is 64 bit(25280)";
						if (loVelmera.gcConn.State==ConnectionState.Open)
						{
							loVelmera.gcConn.Close();
						}

						return null;
					}
				}
				if(loVelmera.gcConn.State!=ConnectionState.Open)
				{
					loVelmera.gcErrormessage="Database Connection Not Found..(25080)";
					return null;
				}
				var loDatatable=new DataTable();
				// Stays empty when gcBranchid does not start with "U" or equals "UHO", so no
				// sub-broker restriction is added.
				string lcSubcodefilter=string.Empty;
				if(loVelmera.gcBranchid.Substring(0,1)=="U")
				{
					if(loVelmera.gcBranchid!="UHO")
					{
						if(loVelmera.gnSubho==1)
						{
							int k=0;
							lcSubcodefilter=" AND A.SUBBROKERHO IN (";
							k=0;
							// Each entry is quoted and followed by a comma while the next entry is
							// non-blank; the first blank next entry closes the list. For
							// {"A","B",""} this gives " AND A.SUBBROKERHO IN ('A','B')".
							for(k=0;k<=(loVelmera.gaSubbranchho.Length-1);k++)
							{
								lcSubcodefilter=lcSubcodefilter+"'"+loVelmera.gaSubbranchho[k]+"'";
								if((k+1)<=(loVelmera.gaSubbranchho.Length-1))
								{
									if(loVelmera.gaSubbranchho[k+1].Trim()!=string.Empty)
									{
										lcSubcodefilter=lcSubcodefilter+",";
									}
									else
									{
										lcSubcodefilter=lcSubcodefilter+")";
										break;
									}
								}
							}
							// When any of these flags is 1, a second IN clause on the same column
							// is appended to the first, built from gaSubbranchcode.
							if(loVelmera.gnFamilyfilter==1|| loVelmera.gnSubFamilyfilter==1 || loVelmera.gnDealerfilter==1 ||loVelmera.gnTeamleaderfilter==1 ||
								loVelmera.gnIntroducerfilter==1 || loVelmera.gnRelationshipfilter==1 || loVelmera.gnCurDealerfilter==1 || loVelmera.gnCrossdealerfilter==1)
							{
								k=0;
								lcSubcodefilter=lcSubcodefilter+" AND A.SUBBROKERHO IN (";
								k=0;
								for(k=0;k<=(loVelmera.gaSubbranchcode.Length-1);k++)
								{
									if (loVelmera.gnFamilyfilter==1)
									{
										lcSubcodefilter=lcSubcodefilter+"'"+loVelmera.gaSubbranchcode[k]+"'";
									}
									else if (loVelmera.gnSubFamilyfilter==1)
									{
										lcSubcodefilter=lcSubcodefilter+"'"+loVelmera.gaSubbranchcode[k]+"'";
									}
									else if (loVelmera.gnDealerfilter==1)
									{
										lcSubcodefilter=lcSubcodefilter+"'"+loVelmera.gaSubbranchcode[k]+"'";
									}
									else if (loVelmera.gnCurDealerfilter == 1)
									{
										lcSubcodefilter=lcSubcodefilter+"'"+loVelmera.gaSubbranchcode[k]+"'";
									}
									else if (loVelmera.gnCrossdealerfilter == 1)
									{
										// With the cross-dealer flag, each list item is a DECODE
										// expression on B.CROSSDEALER rather than a quoted
										// literal.
										lcSubcodefilter=lcSubcodefilter+"DECODE(B.CROSSDEALER,'"+loVelmera.gaSubbranchcode[k]+ "',A.SUBBROKERHO,'" + loVelmera.gaSubbranchcode[k] + "')";
									}
									else if (loVelmera.gnTeamleaderfilter==1)
									{
										lcSubcodefilter=lcSubcodefilter+"'"+loVelmera.gaSubbranchcode[k]+"'";
									}
									else if (loVelmera.gnIntroducerfilter==1)
									{
										lcSubcodefilter=lcSubcodefilter+"'"+loVelmera.gaSubbranchcode[k]+"'";
									}
										else
									{
										lcSubcodefilter=lcSubcodefilter+"'"+loVelmera.gaSubbranchcode[k]+"'";
									}
									if((k+1)<=(loVelmera.gaSubbranchcode.Length-1))
									{
										if(loVelmera.gaSubbranchcode[k+1].Trim()!=string.Empty)
										{
											lcSubcodefilter=lcSubcodefilter+",";
										}
										else
										{
											lcSubcodefilter=lcSubcodefilter+")";
											break;
										}
									}
								}
							}
						}
						else
						{
							// Without the sub-HO setting, the filter is a single equality on the
							// user's own branch code.
							lcSubcodefilter=" AND A.SUBBROKERHO='"+loVelmera.gcBranchcode+ "'";
						}
					}
				}
				string lcExchangefilter="";
				if (tnEntireexchange == 1)
				{
					lcExchangefilter="";
				}
				else
				{
					// tcExchangecode is inserted as the body of an IN list, so it must already be
					// a comma-separated list of quoted codes; every "M" in it is replaced by "N"
					// first.
					lcExchangefilter = " AND A.EXCHANGE IN (" + tcExchangecode.Replace("M", "N") + ")";
				}
				// Only selection 8 or -8 builds SQL; for any other value lcSqlcmd stays empty and
				// is still handed to the adapter.
				if(Math.Abs(tnAngleselection)==8)
				{
					string lcCommon2=string.Empty;
					{
						lcSqlcmd=lcSqlcmd+" SELECT "+lcCommon2+" ";
					}
					lcSqlcmd=lcSqlcmd+" A.PARTY_CODE,E.CLI_NAME CLIENT, ";
					lcSqlcmd=lcSqlcmd+" CL.BRANCH_CD BRANCHCODE, ";
					lcSqlcmd=lcSqlcmd+" CL.SUB_BROKER SUBBROKER, ";
					lcSqlcmd=lcSqlcmd+" CL.CITY CITY, ";
					lcSqlcmd=lcSqlcmd+" CL.MOBILE MOBILE, ";
					lcSqlcmd=lcSqlcmd+" CL.EMAIL, ";
					lcSqlcmd=lcSqlcmd+" CL.PAN_GIR_NO PAN, ";
					lcSqlcmd=lcSqlcmd+" CL.UCC_CODE CODE_2, ";
					lcSqlcmd=lcSqlcmd+" B.BANK_CODE BANKCODE, ";
					lcSqlcmd=lcSqlcmd+" B.BANK_NAME BANKNAME, ";
					lcSqlcmd=lcSqlcmd+" B.BANKMASTER_IFSCODE IFSC, ";
					lcSqlcmd=lcSqlcmd+" B.BANKMASTER_MICRCODE BANK_MICR, ";
					lcSqlcmd=lcSqlcmd+" A.BANKACNO ACCT_NO, ";
					lcSqlcmd=lcSqlcmd+" A.ACTYPE ACTYPE, ";
					// Grouping is by client, bank and account, so the DP, slip and payment columns
					// are collapsed with MAX, which picks one value from the outer-joined detail
					// rows.
					lcSqlcmd=lcSqlcmd+" MAX(NVL(C.DEFAULTIND,'')) BANKDEF_IND, ";
					lcSqlcmd=lcSqlcmd+" MAX(C.SLIPNO) DEFAULTSLIPNUMBER, ";
					lcSqlcmd=lcSqlcmd+" MAX(NVL(CD.NSDLTDID,'')) NSDLTDID, ";
					lcSqlcmd=lcSqlcmd+" MAX(NVL(CD.NSDLDPID,'')) NSDLDPID, ";
					lcSqlcmd=lcSqlcmd+" MAX(NVL(CD.NSDLCLID,'')) NSDLCLID, ";
					lcSqlcmd=lcSqlcmd+" MAX(NVL(CD.CDSLTDID,'')) CDSLTDID, ";
					lcSqlcmd=lcSqlcmd+" MAX(NVL(CD.CDSLDPID,'')) CDSLDPID, ";
					lcSqlcmd=lcSqlcmd+" MAX(NVL(CD.CDSLCLID,'')) CDSLCLID, ";
					lcSqlcmd=lcSqlcmd+" MAX(NVL(TRIM(D1.NSDLDPID),TRIM(D2.CDSLDPID))) DPID, ";
					lcSqlcmd=lcSqlcmd+" MAX(NVL(TRIM(D1.SHORTTYPE),TRIM(D2.SHORTTYPE))) DPTYPE, ";
					lcSqlcmd=lcSqlcmd+" MAX(M.INTERESTTYPE) PAYMENT_TYPE, ";
					// COUNT counts the joined rows in each client-bank-account group, and SUM adds
					// their slip totals with nulls treated as 0.
					lcSqlcmd=lcSqlcmd+" COUNT(A.BANKID) SLIPCOUNT, ";
					lcSqlcmd=lcSqlcmd+" SUM(NVL(A.SLIPTOTAL,0)) SLIPTOTAL ";
					lcSqlcmd=lcSqlcmd+" FROM H_BENIF_BANK_DET A, H_BANKMASTER B, H_BENIFBANKMASTER C, CBLLIST CL, BENIFTRSUMMARY M, H_BENDPDET CD, H_DPM_DETAILS D1, H_DPM_DETAILS D2, H_LINKMASTER E WHERE A.FIRMNUMBER='"+loVelmera.gcFirmnumber+"'";
					// Rows from BENIFTRSUMMARY are kept only for tdMarketdate; the (+) outer join
					// keeps clients that have no summary row.
					lcSqlcmd=lcSqlcmd+" AND M.MARKETDATE(+)=TO_DATE('"+tdMarketdate.ToString("dd/MMM/yyyy", System.Globalization.CultureInfo.InvariantCulture)+"','DD/MM/YYYY') AND A.BENFCODE=M.DPID(+) ";
					lcSqlcmd=lcSqlcmd+" AND A.BANKID=B.ID ";
					lcSqlcmd=lcSqlcmd+" AND CL.FIRMNUMBER='"+loVelmera.gcFirmnumber+"'"+lcExchangefilter;
					// tcMainstring is appended verbatim, so it must be empty or begin with its own
					// AND.
					lcSqlcmd=lcSqlcmd+" "+tcMainstring+" AND E.FIRMNUMBER='"+loVelmera.gcFirmnumber+"'";
					lcSqlcmd=lcSqlcmd+" AND A.BENFCODE=E.CL_CODE "+lcSubcodefilter+" ";
					// Only entries whose slip total is greater than 1 are reported.
					lcSqlcmd=lcSqlcmd+" AND A.SLIPTOTAL>1 ";
					lcSqlcmd=lcSqlcmd+" AND A.BENFCODE=CL.PARTY_CODE ";
					lcSqlcmd=lcSqlcmd+" AND A.BENFCODE=CD.DPID(+) ";
					lcSqlcmd=lcSqlcmd+" AND A.TRANSDATE=TO_DATE('"+tdUptodate.ToString("dd/MMM/yyyy", System.Globalization.CultureInfo.InvariantCulture)+"','DD/MM/YYYY') ";
					lcSqlcmd=lcSqlcmd+" AND A.BANKID=C.BANKID(+) ";
					// Two outer joins to H_DPM_DETAILS match the client's DPID as either an NSDL
					// or a CDSL id; NVL in the select prefers the NSDL match.
					lcSqlcmd=lcSqlcmd+" AND CL.DPID=D1.NSDLDPID(+) ";
					lcSqlcmd=lcSqlcmd+" AND CL.DPID=D2.CDSLDPID(+) ";
					lcSqlcmd=lcSqlcmd+" AND NVL(A.BANKACNO,' ')<>' ' ";
					lcSqlcmd=lcSqlcmd+" AND NVL(CL.ACTIVITY_TYPE,'A')='A' ";
					lcSqlcmd=lcSqlcmd+" AND NVL(A.STATUS,'A')<>'D' ";
					// 1 keeps only clients with ECN_FLAG 'Y', 2 keeps only the rest, and any other
					// value applies no e-confirmation filter.
					if (tnEconfirmFlag == 1)
					{
						lcSqlcmd=lcSqlcmd+" AND NVL(CL.ECN_FLAG,'N')='Y' ";
					}
					else if (tnEconfirmFlag == 2)
					{
						lcSqlcmd=lcSqlcmd+" AND NVL(CL.ECN_FLAG,'N')<>'Y' ";
					}
					lcSqlcmd=lcSqlcmd+" GROUP BY ";
					lcSqlcmd=lcSqlcmd+" A.PARTY_CODE, ";
					lcSqlcmd=lcSqlcmd+" E.CLI_NAME, ";
					lcSqlcmd=lcSqlcmd+" CL.UCC_CODE, ";
					lcSqlcmd=lcSqlcmd+" CL.BRANCH_CD, ";
					lcSqlcmd=lcSqlcmd+" CL.CITY, ";
					lcSqlcmd=lcSqlcmd+" CL.MOBILE, ";
					lcSqlcmd=lcSqlcmd+" CL.SUB_BROKER, ";
					lcSqlcmd=lcSqlcmd+" CL.EMAIL, ";
					lcSqlcmd=lcSqlcmd+" CL.PAN_GIR_NO, ";
					lcSqlcmd=lcSqlcmd+" B.BANK_CODE, ";
					lcSqlcmd=lcSqlcmd+" B.BANK_NAME, ";
					lcSqlcmd=lcSqlcmd+" B.BANKMASTER_IFSCODE, ";
					lcSqlcmd=lcSqlcmd+" B.BANKMASTER_MICRCODE, ";
					lcSqlcmd=lcSqlcmd+" A.BANKACNO, ";
					lcSqlcmd=lcSqlcmd+" A.ACTYPE ";
					// Rows come out grouped by branch, then sub-broker, client and bank code.
					lcSqlcmd=lcSqlcmd+" ORDER BY ";
					lcSqlcmd=lcSqlcmd+" CL.BRANCH_CD, ";
					lcSqlcmd=lcSqlcmd+" CL.SUB_BROKER, ";
					lcSqlcmd=lcSqlcmd+" A.PARTY_CODE, ";
					lcSqlcmd=lcSqlcmd+" B.BANK_CODE ";
				}
				loVelmera.moDataadapter=new OracleDataAdapter(lcSqlcmd,loVelmera.gcConn);
				loVelmera.moDataadapter.Fill(loDatatable);
				// An empty result is treated as a failure: the table is disposed and null is
				// returned with a "No Records Found" message.
				if(loDatatable.Rows.Count==0)
				{
					loVelmera.gcErrormessage="No Records Found .(25672)";
					if(loVelmera.gcConn.State==ConnectionState.Open)
					{
						loVelmera.gcConn.Close();
					}
					loDatatable?.Dispose();
					loDatatable=null;
					return null;
				}
				// The row count is appended to the success text, for example "Successfully
				// Completed..12" for 12 rows.
				loVelmera.gcErrormessage="Successfully Completed.."+loDatatable.Rows.Count.ToString();
				if(loVelmera.gcConn.State==ConnectionState.Open)
				{
					loVelmera.gcConn.Close();
				}
				return loDatatable;
			}
			catch(Exception e)
			{
				// The line number is the digits after the first " line " in the stack trace, and
				// stays 0 when no such text is found.
				int lnLinenumber=0;
				if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, " line "))
				{
					if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, " line ").Index > 0)
					{
						lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(e.StackTrace, "(?<= line )\\d+").Value);
					}
				}
				loVelmera.gcErrormessage="Error While executing the query..("+e.Message+System.Environment.NewLine+"Method "+System.Reflection.MethodBase.GetCurrentMethod().Name+" Line "+lnLinenumber.ToString();
				if(loVelmera.gcConn.State==ConnectionState.Open)
				{
					loVelmera.gcConn.Close();
				}
				// The log entry gets the stack trace, message, firm number, user id joined with
				// login IP, and the SQL text built so far.
				loVelmera.WriteToErrorLog("25272",e.StackTrace,loVelmera.gcErrormessage,loVelmera.gcFirmnumber,loVelmera.gcUserid+loVelmera.gcLoginipaddress,lcSqlcmd);
				return null;
			}
			finally
			{
				// Runs after every return and exception, so loVelmera holds no adapter or
				// connection once the method ends.
				loVelmera.moDataadapter?.Dispose();
				loVelmera.moDataadapter=null;
				loVelmera.gcConn?.Dispose();
				loVelmera.gcConn=null;
			}
		}
    }
}
#endregion
