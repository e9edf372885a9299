/*
 * Builds one Oracle SELECT over the BILLS_ table, runs it and returns the rows as a DataTable, or
 * returns null with the reason left in gcErrormessage. The parameters become SQL filter fragments
 * for head office or branch, exchange, station and dial-number range. These fragments are appended
 * after "where 1=1" together with the caller's tcMainstring. The absolute value of
 * tnAngleselection picks the query shape, and most report columns come back as NULL placeholders.
 * Shared state lives on loVelmera: its connection is used, then disposed and cleared in the
 * finally block, so a fresh connection must be assigned before each call.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Xml.Serialization;

namespace AldeRia
{
	public partial class ldclasslibrary : BLL.BllDisposable
	   {
		/// <summary>
		/// The outcome text always lands in loVelmera.gcErrormessage, so read it whenever null
		/// comes back. The sign of tnAngleselection is ignored except in the branch-filter tests
		/// for 9 and 12, so -12 reaches the 12 query but filters on branch instead of ho.
		/// </summary>
		public DataTable  getBillsummaryInformation ( int  tnEntireexchange, string  tcExchangecode, int  tnEntirebooktype, string  tcBooktypecode, int  tnStartvallan, int  tnEndvallan, int  tnAngleselection, int  tnDatasessionid, string  tcBackend, string  tcDbfalias, string  tcMainstring, Velmera.ldclasslibrary loVelmera, DateTime tdStartdate, DateTime tdEnddate )
		{
			// Declared outside the try so the catch block can log the SQL text that was being run
			// when the error occurred.
			string lcSql = string.Empty;


			try
			{


			// On a 64-bit operating system a 32-bit process is refused before any query work; on a
			// 32-bit system the check is skipped.
			if (Environment.Is64BitOperatingSystem) 
				{
				if (!Environment.Is64BitProcess) 
					{
					loVelmera.gcErrormessage = "Post an error message or send your auto dialer program installation setup to your vendor and review the installation." ;

					// Closes the connection before returning; the finally block then disposes it.
					if (loVelmera.gcConn.State == ConnectionState.Open) loVelmera.gcConn.Close();
		          return (null);
					}
				}

			// A closed connection is reported rather than opened here, so the caller must open
			// gcConn first.
			if (loVelmera.gcConn.State != ConnectionState.Open)
			     {
			     loVelmera.gcErrormessage = "Database connection is not open." ;
			     return (null);
			     }
			string lcExchangefilter ;
			string lcDialnumberfilter ;
			string lcStationfilter ;
			DataTable loDatatable = new DataTable();
			string lcBranchfilter ;

			 // Stays empty unless gcBranchid starts with "S"; then rows are limited by either the
			 // ho column or the branch column.
			 lcBranchfilter = "" ;
			if (  loVelmera.gcBranchid.Substring(0,1) == "S"  &&  loVelmera.gcBranchid != "0000-Allfirms" ) 
				{
				// Angle selections 1, 4, 6 and 7 of either sign, and exactly 9 or 12, filter on
				// ho; every other selection filters on branch.
				if ( Math.Abs(tnAngleselection) == 1  ||  Math.Abs(tnAngleselection) == 4  ||  tnAngleselection == 9  ||  Math.Abs(tnAngleselection) == 6  ||  Math.Abs(tnAngleselection) == 7  ||  tnAngleselection == 12 )
					{
					// With gnSubho equal to 1 the codes in gaSubbranchho are OR-ed together;
					// otherwise only gcBranchcode is matched.
					if (loVelmera.gnSubho == 1) 
						{
						lcBranchfilter = " and (ho=" ;
						// Each code is quoted through EscapeSqlLiteral, and the loop looks one
						// entry ahead, closing the parenthesis at the first blank entry. Example:
						// {"A","B",""} yields " and (ho='A' or ho='B') ", because after 'B' the
						// next entry is blank and the loop breaks.
						for (int  i = 0; i < loVelmera.gaSubbranchho.Length; i++)
							{
							lcBranchfilter = lcBranchfilter + "'"+EscapeSqlLiteral(loVelmera.gaSubbranchho[i])+"'";
						   if ((i +1 ) <=  loVelmera.gaSubbranchho.Length - 1)
						       {
						       if (loVelmera.gaSubbranchho[i+1].Trim() != String.Empty)
						           lcBranchfilter = lcBranchfilter + " or ho=" ;
						       else
						           {
						           lcBranchfilter = lcBranchfilter + ") ";
						           break;
						           }
						       }
							}
						}
					else
						{
						lcBranchfilter = " and ho='" + EscapeSqlLiteral(loVelmera.gcBranchcode) + "'" ;
						}

					}
				else
					{
					if (loVelmera.gnSubho == 1) 
						{
						lcBranchfilter = " and (branch=" ;
						// Same look-ahead loop as the ho case, building the OR list on the branch
						// column.
						for (int  i = 0; i < loVelmera.gaSubbranchho.Length; i++)
							{
							lcBranchfilter = lcBranchfilter + "'"+EscapeSqlLiteral(loVelmera.gaSubbranchho[i])+"'";
						   if ((i +1 ) <=  loVelmera.gaSubbranchho.Length - 1)
						       {
						       if (loVelmera.gaSubbranchho[i+1].Trim() != String.Empty)
						           lcBranchfilter = lcBranchfilter + " or branch=" ;
						       else
						           {
						           lcBranchfilter = lcBranchfilter + ") ";
						           break;
						           }
						       }
							}
						}
					else
						{
				                                    lcBranchfilter = " and branch='" + EscapeSqlLiteral(loVelmera.gcBranchcode) + "'" ;                    
						}
					}
				}
			// Only a specific exchange (tnEntireexchange 0) adds an exchange condition; any other
			// value leaves all exchanges in.
			lcExchangefilter = tnEntireexchange == 0 ? " and exchange=" +"'" + EscapeSqlLiteral(tcExchangecode) + "'" : "" ;
			
			// The station condition applies when both "entire" flags are 0, or always for angle 7;
			// otherwise there is no station restriction.
			lcStationfilter = ((tnEntireexchange != 0  ||  tnEntirebooktype != 0)  &&  Math.Abs(tnAngleselection) != 7) ? "" : " and station=" +"'" + EscapeSqlLiteral(tcBooktypecode) + "'";

			// For angle 6 with either entire flag equal to 1, the station condition is replaced by
			// a fixed station value.
			if (Math.Abs(tnAngleselection) == 6 )
				{
				if ((tnEntireexchange == 1  || tnEntirebooktype == 1)) 
    					lcStationfilter = " station='99'";
				}

			// A dial-number condition is added for a single exchange with both bounds non-zero, or
			// always for angle 7. TO_NUMBER makes the comparison numeric, and the integer bounds
			// are written in unquoted.
			lcDialnumberfilter = "" ;
			if ((tnEntireexchange == 0  &&  (tnStartvallan != 0  &&  tnEndvallan != 0))  ||  Math.Abs(tnAngleselection) == 7 ) 
				{
				// Equal bounds give an equality test; otherwise BETWEEN is inclusive, e.g. 100 and
				// 250 gives " and TO_NUMBER(dial_number) between 100 and 250".
				if (tnStartvallan == tnEndvallan)
				    lcDialnumberfilter =  " and TO_NUMBER(dial_number)= " + tnStartvallan.ToString() + "";
				else
				    lcDialnumberfilter =  " and TO_NUMBER(dial_number) between " + tnStartvallan.ToString() + " and " + tnEndvallan.ToString() + "";
				}
			// Only absolute values 4 and 12 build a query; both select the same placeholder
			// columns and differ in security columns and column order.
			switch (Math.Abs(tnAngleselection))
			{
			case 4 :
				 lcSql = "SELECT a.firm_number as Firm,a.bill_cycle_code, NULL as image_id,a.reference  as Reference, ";
				 lcSql += "NULL AS ivra_ivr,";
				 lcSql += "NULL AS ivra_access_number,";
				 lcSql += "NULL AS ivra_channel_NUMBER,";
				 lcSql += "NULL AS ivra_trunk_line_NUMBER,";
				 lcSql += "NULL AS UNIT_ACCOUNT_key,";
				 lcSql += "NULL AS ADDRESS,";
				 lcSql += "NULL AS city,";
				 lcSql += "NULL AS STATE,";
				 lcSql += "NULL AS zip,";
				 lcSql += "NULL AS CONTACT,";
				 lcSql += "NULL AS COSt ,";
				 lcSql += "NULL AS telnum,";
				 lcSql += "NULL AS dealer_number,";
				 lcSql += "NULL AS dealer_branch,";
				 lcSql += "NULL AS rep_number,";
				 lcSql += "NULL AS dnis_service_number,";
				 lcSql += "NULL AS printing,";
				 lcSql += "NULL AS \"SIZE\",";
				 lcSql += "NULL AS ftpfee,";
				 lcSql += "NULL AS ftpfee_serial,";
				 lcSql += "NULL AS keys_areacodes,";
				 lcSql += "NULL AS keys_attndance,";
				 lcSql += "NULL AS keys_equipment,";
				 lcSql += "NULL AS keys_acceswords,";
				 lcSql += "NULL AS Calling_clock,";
				 lcSql += "NULL AS Callin_clock,";
				 lcSql += "NULL AS minavail,";
				 lcSql += "NULL AS peak_chnnels,";
				 lcSql += "NULL AS oof_chnnels,";
				 lcSql += "NULL AS repair_charg,";
				 lcSql += "NULL AS partial_mns,";
				 lcSql += "NULL AS full_mns,";
				 lcSql += "NULL AS bermins,";
				 lcSql += "NULL AS dish ,";
				 lcSql += "NULL AS userepairsrequired,";
				 lcSql += "NULL AS lookout,";
				 lcSql += "NULL  as modem_type,";
				 lcSql += "NULL as size_of_modem_pool,";
				 lcSql += "NULL as comm_method ";
				 // Apart from a.exchange these are constants repeated on every row, tagging each
				 // row with cDoctype '4-Bills'.
				 lcSql = lcSql + " , a.exchange as exchange ";
				 lcSql = lcSql + " , '01' as station ";
				 lcSql = lcSql + " , '4-Bills' as cDoctype ";
				 lcSql = lcSql + " , 8 as dialnumber";
// The extra columns appear only when glEnablesecurity is set, so the result's column set varies
// with that flag and consumers binding by position must allow for it.
if ( loVelmera.glEnablesecurity) 
{
				 lcSql += ",NULL as aereconsidered1";
				 // gcFirmnumber is inserted without quotes, so it must hold numeric SQL text; the
				 // user id is quoted and escaped.
				 lcSql = lcSql + ", " + loVelmera.gcFirmnumber + " as nbilllog_id";
				 lcSql = lcSql + ", " + "'" +EscapeSqlLiteral(loVelmera.gcUserid) + "' as cfilter_entered_by";
				 lcSql += ",NULL as mfilter_entered_dt";
}
				 lcSql = lcSql + " ," + loVelmera.gcFirmnumber + " as nnumberoffirms";
				 // The dates become string literals, not DATE values. In the "MM/dd/yy" format the
				 // "/" is replaced by the current culture's date separator, so the text can differ
				 // with machine locale.
				 lcSql = lcSql + " , " + "'" +tdStartdate.ToString("MM/dd/yy") + "'" + " as start_date";
				 lcSql = lcSql + " , " + "'" +tdEnddate.ToString("MM/dd/yy") + "'" + " as end_date";
if ( loVelmera.glEnablesecurity) 
{
				 lcSql += " , NULL as comeback1 ";
}
				 lcSql += " FROM BILLS_";
				 lcSql += " a ";
				 // "where 1=1" lets every filter fragment begin with " and " whichever ones are
				 // empty.
				 lcSql = lcSql + " where 1=1" + lcBranchfilter;
				 // tcMainstring is appended verbatim between the built filters and the useroom
				 // test, so it must be empty or a complete fragment starting with a connective
				 // such as " and".
				 lcSql = lcSql + lcExchangefilter + lcStationfilter + lcDialnumberfilter + tcMainstring + "  and useroom = 'T'  ";
				break;
			// Same columns as case 4 without the security-dependent ones, and with nnumberoffirms
			// placed before exchange.
			case 12 :
				 lcSql = "SELECT a.firm_number as Firm,a.bill_cycle_code, NULL as image_id,a.reference  as Reference, ";
				 lcSql += "NULL AS ivra_ivr,";
				 lcSql += "NULL AS ivra_access_number,";
				 lcSql += "NULL AS ivra_channel_NUMBER,";
				 lcSql += "NULL AS ivra_trunk_line_NUMBER,";
				 lcSql += "NULL AS UNIT_ACCOUNT_key,";
				 lcSql += "NULL AS ADDRESS,";
				 lcSql += "NULL AS city,";
				 lcSql += "NULL AS STATE,";
				 lcSql += "NULL AS zip,";
				 lcSql += "NULL AS CONTACT,";
				 lcSql += "NULL AS COSt ,";
				 lcSql += "NULL AS telnum,";
				 lcSql += "NULL AS dealer_number,";
				 lcSql += "NULL AS dealer_branch,";
				 lcSql += "NULL AS rep_number,";
				 lcSql += "NULL AS dnis_service_number,";
				 lcSql += "NULL AS printing,";
				 lcSql += "NULL AS \"SIZE\",";
				 lcSql += "NULL AS ftpfee,";
				 lcSql += "NULL AS ftpfee_serial,";
				 lcSql += "NULL AS keys_areacodes,";
				 lcSql += "NULL AS keys_attndance,";
				 lcSql += "NULL AS keys_equipment,";
				 lcSql += "NULL AS keys_acceswords,";
				 lcSql += "NULL AS Calling_clock,";
				 lcSql += "NULL AS Callin_clock,";
				 lcSql += "NULL AS minavail,";
				 lcSql += "NULL AS peak_chnnels,";
				 lcSql += "NULL AS oof_chnnels,";
				 lcSql += "NULL AS repair_charg,";
				 lcSql += "NULL AS partial_mns,";
				 lcSql += "NULL AS full_mns,";
				 lcSql += "NULL AS bermins,";
				 lcSql += "NULL AS dish ,";
				 lcSql += "NULL AS userepairsrequired,";
				 lcSql += "NULL AS lookout,";
				 lcSql += "NULL  as modem_type,";
				 lcSql += "NULL as size_of_modem_pool,";
				 lcSql += "NULL as comm_method ";
				 lcSql = lcSql + " ," + loVelmera.gcFirmnumber + " as nnumberoffirms";
				 lcSql = lcSql + " , a.exchange as exchange ";
				 lcSql = lcSql + " , '01' as station ";
				 lcSql = lcSql + " , '4-Bills' as cDoctype ";
				 lcSql = lcSql + " , 8 as dialnumber";
				 lcSql = lcSql + " , " + "'" +tdStartdate.ToString("MM/dd/yy") + "'" + " as start_date";
				 lcSql = lcSql + " , " + "'" +tdEnddate.ToString("MM/dd/yy") + "'" + " as end_date";
				 lcSql += " FROM BILLS_";
				 lcSql += " a ";
				 lcSql = lcSql + " where 1=1" + lcBranchfilter;
				 lcSql = lcSql + lcExchangefilter + lcStationfilter + lcDialnumberfilter + tcMainstring + "  and useroom = 'T'  ";
				break;
			}
					
			// The adapter is stored on loVelmera so the finally block can dispose it even when
			// Fill throws.
			loVelmera.moDataadapter = new OracleDataAdapter( lcSql, loVelmera.gcConn);     
			loVelmera.moDataadapter.Fill( loDatatable  );  

			// On success gcErrormessage carries the row count rather than an error, e.g. "Records
			// found in main- 3".
			loVelmera.gcErrormessage = "Records found in main- " + loDatatable.Rows.Count.ToString();      
			if (loVelmera.gcConn.State == ConnectionState.Open) loVelmera.gcConn.Close();
		       return (loDatatable);  
			}
			catch (Exception e)
			{
				// Recovers the line number from the stack trace when it ends in ":line N"; it
				// stays 0 when the trace carries no line information.
				int lnErrorline = 0;
				if (Regex.IsMatch(e.StackTrace,@":line (\d+)$"))
			            {
			             if (Regex.Match(e.StackTrace, @":line (\d+)$").Index > 0)
			                 lnErrorline = System.Convert.ToInt32(Regex.Match(e.StackTrace, @":line (\d+)$").Groups[1].Value);
			            }
				 // The message names the failing method via reflection, and the log entry also
				 // records the user id joined with the login address and the SQL that was built.
				 loVelmera.gcErrormessage = "Error: " + e.Message + Environment.NewLine + "Error in " + MethodBase.GetCurrentMethod().Name + " on " + lnErrorline.ToString();
				if (loVelmera.gcConn.State == ConnectionState.Open) loVelmera.gcConn.Close();
			       loVelmera.WriteToErrorLog("UNEXPECTED PROBLEM",e.StackTrace,loVelmera.gcErrormessage , loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress,lcSql);
			       return (null);  
			}

			finally 
			{
			   // Runs on every exit path, including the early returns; disposing and nulling
			   // gcConn leaves loVelmera with no connection afterwards.
			   if ( null != loVelmera.moDataadapter ) 
				{
               loVelmera.moDataadapter.Dispose();           
               loVelmera.moDataadapter = null;               
				}
			   if ( null != loVelmera.gcConn ) 
				{
               loVelmera.gcConn.Dispose();           
               loVelmera.gcConn = null;               
				}
			   } 
			} 
}
}
