/*
 * Reads exchange-parameter rows from an Oracle database into a DataTable, using the connection,
 * adapter and error-message fields on the Velmera object passed in. getExchangeparameter runs only
 * when the connection is open and, on a 64-bit OS, the process is also 64-bit. It then builds one
 * of two SELECT statements, chosen by tnAngleselection and filtered by the firm and financial year
 * held on that object. When selection 1 returns no rows, it adds one placeholder row of default
 * values. Every outcome writes a status or error text to gcErrormessage, and every failure path
 * returns null.
 */
using System;
using System.Data;
using System.Diagnostics;

namespace AldeRia
{
	public partial class ldclasslibrary : BLL.BllDisposable
	{
		/// <summary>
		/// Returns the filled table, or null on failure; in that case gcErrormessage carries the
		/// reason. loVelmera must already have gcConn open, and a null tcExchangecode throws at
		/// Trim and ends in the catch block.
		/// </summary>
		public DataTable getExchangeparameter(int tnAngleselection, int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend,
											  string tcDbfalias, string tcExchangecode, string tcOperation, Velmera.ldclasslibrary loVelmera)
		{
			// Declared outside the try so the catch block can log whatever query text was built
			// before the exception.
			string lcQuery = string.Empty;
			try
			{
				// The connection is not opened here; a caller that has not opened it gets null
				// with this message, and the connection is left as it was.
				if (loVelmera.gcConn.State != ConnectionState.Open)
				{
					loVelmera.gcErrormessage = "db is not connected";
					return null;
				}

				// A 32-bit process on a 64-bit OS is rejected before any query runs. Unlike the
				// check above, this path closes the connection, so the caller must reopen it
				// before calling again.
				if (Environment.Is64BitOperatingSystem)
				{
					if (!Environment.Is64BitProcess)
					{
						loVelmera.gcErrormessage = "Application needs to build a.net 64bit platform";
						if (loVelmera.gcConn.State == ConnectionState.Open)
							loVelmera.gcConn.Close();
						return null;
					}
				}
				// Fill adds columns from the query's result set, so the table has the aliased
				// column names even when no rows come back. The placeholder step below relies on
				// this.
				DataTable loDatatable = new DataTable();
				// Any value other than 1 or 2 leaves lcQuery empty when it is handed to the
				// adapter.
				switch (tnAngleselection)
				{
					case 1:
						// Renames the raw FMSFINISTMTDTL_DU columns to the names callers read, and
						// the zero literals put 0 into columns such as DATASESSIONID and NETT in
						// every row. Each item ends with a comma, and the empty concatenations
						// below add nothing to the text.
						lcQuery += "SELECT ";
						lcQuery += "0 AS DATASESSIONID,";
						lcQuery += "0 AS SALESSESSIONID,";
						lcQuery += "DEF_TRMPROPID AS TERMINALID,";
						lcQuery += "BLDGID AS PROPERTYID,";
						lcQuery += "SETTLETYPE AS SETTLETYPECODE,";
						lcQuery += "DEF_STMNTNBR AS STATEMENTNUMBER,";
						lcQuery += "DAILYREMARKS AS QUOTEREMARKS,";
						lcQuery += "Y4KDATE AS MOVEINDATE,";
						lcQuery += "Y4KDATE AS MOVEOUTDATE,";
						lcQuery += "DPERADJTYPCODE AS PERSONALADJCODE,";
						lcQuery += "DSUREADJTYPCODE AS SURCHARGEADJCODE,";
						lcQuery += "DVEHADJTYPCODE AS VEHICLEADJCODE,";
						lcQuery += "DPETADJTYPCODE AS PETADJCODE,";
						lcQuery += "DDSADJTYPCODE AS DAMAGESADJCODE,";
						lcQuery += "DMANADJTYPCODE AS MANUALADJCODE,";
						lcQuery += "TMPAMTFIELD AS CHARGE,";
						lcQuery += "TERMPAMTFIELD AS ARREARS,";
						lcQuery += "TMPBBFMLDRATE AS BROUGHTFORWARD,";
						lcQuery += "TMPCRDNOTEAMT AS CREDITNOTE,";
						lcQuery += "TMPCRDPERSAMT AS CREDITPERSONAL,";
						lcQuery += "TMPCRDSURAMT AS CREDITSURCHARGE,";
						lcQuery += "TMPDDEPAMT AS DAMAGEDEPOSIT,";
						lcQuery += "TMPEQUIPSAMT AS CHARGEEQUIPS,";
						lcQuery += "TMPFEEAMT AS FEE,";
						lcQuery += "TMPPROMOAMT AS PROMOTION,";
						lcQuery += "TMPGSTAMT AS GST,";
						lcQuery += "TMPLABLAMT AS LABOUR,";
						lcQuery += "TMPMATLAMT AS MATERIALS,";
						lcQuery += "0 AS NETT,";
						lcQuery += "0 AS NETT2,";
						lcQuery += "0 AS NETT3,";
						lcQuery += "TMPOTHRAMT AS OTHERS,";
						lcQuery += "TMPRESULT AS RESULT,";
						lcQuery += "TMPSVCEAMT AS SERVICES,";
						lcQuery += "TMPSVCSAMT AS CHARGESERVICES,";
						lcQuery += "TMPTOTAMT AS TOTAL,";
						lcQuery += "TMPTOATTAMT AS TOATTAMT,";
						lcQuery += "AMTOREARSREF as TOTALBOREARS,";
						lcQuery += "TMPWAVEAMT AS WAIVED,";
						lcQuery += "TMPWRTNFMLDRATE AS WRITTENOFF,";
						lcQuery += "FEEMEMORANDUM AS FEEEXTYPE,";
						lcQuery += "TOT_FEE AS TOT_SCRFEE,";
						lcQuery += "MGCLOCRECEIPT AS PROCREF,";
						lcQuery += "PREMARREFFEENUM AS FEEREF,";
						lcQuery += "PROM_CONTACTREF AS PROM_CONTACTREF,";
						lcQuery += "ACCOUNTNOTE AS BIZNOTEREF,";
						lcQuery += "LINECHARGECODE AS LINECHARGECODE,";
						lcQuery += "RADIOLINK AS LINKEQUIPCODE,";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						// This is the last select item and has no trailing comma, so any column
						// added after it needs a comma added to this line first.
						lcQuery += "'' AS RAPIDTOKENREF ";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";

						lcQuery += "FROM FMSFINISTMTDTL_DU ";
						// Firm number and financial year come from the shared loVelmera object,
						// not from parameters. Each value goes through EscapeSqlLiteral before it
						// is placed between quotes.
						lcQuery += "WHERE COMPANYID = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "' ";
						lcQuery += "AND GC_FIN_YEAR = '" + EscapeSqlLiteral(loVelmera.gcFinancialyear) + "' ";
						// A blank or whitespace-only exchange code drops this filter and returns
						// rows for every exchange code of the firm and year.
						if (tcExchangecode.Trim() != string.Empty)
						{
							lcQuery += "AND EXCHANGECODE = '" + EscapeSqlLiteral(tcExchangecode) + "' ";
						}
						// tcMainstring is appended as given, after the trailing space of the
						// previous fragment, so it must start with its own keyword such as AND or
						// ORDER BY.
						lcQuery += tcMainstring;
						break;


					case 2:
						// Reads already-named columns from DU_PROCESS_TERMSTMT_ALL under the alias
						// BACKEND, which qualifies SETTLETYPECODE. The same exchange-code filter
						// and tcMainstring tail as selection 1 follow.
						lcQuery += "SELECT 0 AS DATASESSIONID,";
						lcQuery += "0 AS SALESSESSIONID,";
						lcQuery += "TERMINALID,";
						lcQuery += "PROPERTYID,";
						lcQuery += "BACKEND.SETTLETYPECODE,";
						lcQuery += "STMTID AS STATEMENTNUMBER,";
						lcQuery += "QUOTEREMARKS,";
						lcQuery += "MOVEINDATE,";
						lcQuery += "MOVEOUTDATE,";
						lcQuery += "PERSONALADJCODE,";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "DEF_STMNTNBR AS STATEMENTNUMBER,";
						lcQuery += "DAILYREMARKS AS QUOTEREMARKS,";
						lcQuery += "Y4KDATE AS MOVEINDATE,";
						lcQuery += "Y4KDATE AS MOVEOUTDATE,";
						lcQuery += "TMPPROMOAMT AS PROMOTION,";
						lcQuery += "LINECHARGECODE AS LINECHARGECODE,";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "";
						lcQuery += "SURCHARGEADJCODE,";
						lcQuery += "";
						// VEHICLEADJCODE is the final select item, with no comma before FROM.
						lcQuery += "VEHICLEADJCODE ";
						lcQuery += "FROM DU_PROCESS_TERMSTMT_ALL BACKEND ";
						lcQuery += "WHERE COMPANYID = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "' ";
						lcQuery += "AND GC_FIN_YEAR = '" + EscapeSqlLiteral(loVelmera.gcFinancialyear) + "' ";
						lcQuery += "";
						lcQuery += "";
						if (tcExchangecode.Trim() != string.Empty)
						{
							lcQuery += "AND EXCHANGECODE = '" + EscapeSqlLiteral(tcExchangecode) + "' ";
						}
						lcQuery += tcMainstring;
						break;

				}

				// The adapter is stored on loVelmera and replaces any adapter it held, so other
				// code that reads moDataadapter sees this query.
				loVelmera.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcQuery, loVelmera.gcConn);
				loVelmera.moDataadapter.Fill(loDatatable);
				// Only selection 1 gets a placeholder row; selection 2 with no matches returns an
				// empty table and a count of 0.
				if (loDatatable.Rows.Count == 0 && tnAngleselection == 1)
				{
					// Default values keyed by column name, compared ignoring case. Keys the query
					// did not return, such as EXCHANGECODE and OPERATION, are skipped by the copy
					// loop below. For example, from selection 1 the placeholder row gets FEEREF
					// "-1", CHARGE 0, TOTAL 0 and an empty TERMINALID.
					System.Collections.Generic.Dictionary<string, object> loDetaildr = new System.Collections.Generic.Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
					loDetaildr["FEEREF"] = "-1";
					loDetaildr["EXCHANGECODE"] = tcExchangecode;
					loDetaildr["OPERATION"] = tcOperation;
					loDetaildr["LINEPARTCODE"] = "0";
					loDetaildr["TOB_TYPCODE"] = "ZZ";
					loDetaildr["GC_FIN_YEAR"] = loVelmera.gcFinancialyear;
					loDetaildr["DISPUTE"] = "N/A";
					loDetaildr["TERMINALID"] = "";
					loDetaildr["PROPERTYID"] = "-1";
					loDetaildr["STATEMENTNUMBER"] = "-1";
					loDetaildr["SETTLETYPECODE"] = "-1";
					loDetaildr["NETT"] = "-1";
					loDetaildr["CHARGE"] = 0;
					loDetaildr["ARREARS"] = 0;
					loDetaildr["BROUGHTFORWARD"] = 0;
					loDetaildr["ISDSTMTNBR"] = 0;
					// This second assignment to TOB_TYPCODE replaces the "ZZ" set above; for a
					// repeated key only the last assignment stays in the dictionary.
					loDetaildr["TOB_TYPCODE"] = "";
					loDetaildr["CREDITNOTE"] = 0;
					loDetaildr["CREDITSURCHARGE"] = 0;
					loDetaildr["CREDITPERSONAL"] = "-1";
					loDetaildr["MOVEOUTDATE"] = "-1";
					loDetaildr["MOVEINDATE"] = "-1";
					loDetaildr["FEE"] = "-1";
					loDetaildr["SURCHARGE"] = "-1";
					loDetaildr["PERSONAL"] = "-1";
					loDetaildr["TERMROOM"] = 0;
					loDetaildr["SETTLETYPE"] = "-1";
					loDetaildr["SADVANCE"] = "N/A";
					loDetaildr["RAPIDKEYCODE"] = "-1";
					loDetaildr["REFEEAMT"] = "-1";
					loDetaildr["RAPIDTOKENREF"] = "-1";
					loDetaildr["PUBLICOPT"] = 0;
					loDetaildr["PROMO2AMT"] = 0;
					loDetaildr["SELPRIAVAILFLAG"] = "";
					loDetaildr["SELECTEDLINECHARGECODE"] = 0;
					loDetaildr["SELECTEDLINECHARGEAMT"] = 0;
					loDetaildr["TARIFFPLANUPDATE_PROMO_DMAY"] = 0;
					loDetaildr["TEMPTERMROOMNUM"] = 0;
					loDetaildr["TOB_TOTAL"] = 0;
					loDetaildr["BROUGHTFORWARD1YR"] = 0;
					loDetaildr["BROUGHTFORWARD2YR"] = 0;
					loDetaildr["BROUGHTFORWARD3YR"] = 0;
					loDetaildr["BROUGHTFORWARD4YR"] = "-1";
					loDetaildr["BROUGHTFORWARDXYR"] = 0;
					loDetaildr["BROUGHTFORWARDRULE"] = 0;
					loDetaildr["BROUGHTFORWARDRULE1YR"] = 0;
					loDetaildr["BROUGHTFORWARDRULE2YR"] = 0;
					loDetaildr["BROUGHTFORWARDRULE3YR"] = 0;
					loDetaildr["BROUGHTFORWARDRULE4YR"] = 0;
					loDetaildr["BROUGHTFORWARDRULEXYR"] = 0;
					loDetaildr["JOBHISTORY"] = "-1";
					loDetaildr["RADIOLINK"] = "-1";
					loDetaildr["REALLINECHARGECODE"] = "-1";
					loDetaildr["PROMOFEEAMT"] = 0;
					loDetaildr["PROMOFEEFLAG"] = 0;
					loDetaildr["CUSTOMERREMARK1"] = "-1";
					loDetaildr["CUSTOMERREMARK2"] = "-1";
					loDetaildr["INTERNALREMARK"] = "-1";
					loDetaildr["CREATEDBY"] = 0;
					loDetaildr["BACKEND_SETTLETYPECODE"] = 0;
					loDetaildr["SYNC_POST"] = "-1";
					loDetaildr["RECEIPTFORINFOFWD"] = 0;
					loDetaildr["PROMO2"] = 0;
					loDetaildr["TOTAL"] = 0;
					loDetaildr["OFFERANAVAIL"] = "-1";
					loDetaildr["GRPSPEEDCODE"] = "-1";
					loDetaildr["GRPHDCODE"] = "-1";
					loDetaildr["ISPREMISES"] = 0;
					loDetaildr["GTMEQUIPCODE"] = 0;
					loDetaildr["GTMSERVICECODE"] = 0;
					loDetaildr["BROUGHTFORWARDCND"] = "-1";
					loDetaildr["BACKENDBROUGHTFORWARD"] = "-1";
					loDetaildr["CUSTOMERINFOREF"] = "-1";
					loDetaildr["CORPORATECUSTID"] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = "-1";
					loDetaildr[""] = 0;
					loDetaildr[""] = 0;
					loDetaildr[""] = "-1";
					// NewRow gives every column its default value, DBNull unless the column
					// defines another. The loop then overwrites only the columns whose names have
					// a dictionary entry, so a column the dictionary lacks, such as QUOTEREMARKS,
					// keeps that default.
					DataRow loNewrow = loDatatable.NewRow();
					foreach (DataColumn loColumn in loDatatable.Columns)
						if (loDetaildr.ContainsKey(loColumn.ColumnName))
							loNewrow[loColumn] = loDetaildr[loColumn.ColumnName];
					// After this the table holds exactly one row.
					loDatatable.Rows.Add(loNewrow);
				}
				// gcErrormessage also carries status on success: a selection 1 query with no
				// matches reports RECORDS COUNT: 1 because of the placeholder row.
				loVelmera.gcErrormessage = "RECORDS COUNT: " + loDatatable.Rows.Count.ToString();
				return loDatatable;
			}
			catch (Exception e)
			{
				int lnErrorline = 0;
				// Pulls a line number out of the stack trace. It stays 0 when the trace has no
				// ":line " marker, as happens when debug symbols are absent.
				if (System.Text.RegularExpressions.Regex.IsMatch(e.StackTrace, @"(?<=:line )(\d+)"))
				{
					if (System.Text.RegularExpressions.Regex.Match(e.StackTrace, @"(?<=:line )(\d+)").Index > 0)
					{
						// Takes all text after the first ":line " marker, which is six characters
						// long, and converts it to an integer.
						lnErrorline = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.IndexOf(":line ", 0) + 6));
					}
				}
				// GetCurrentMethod names this method, so the message reads FUNCTION/METHOD:
				// getExchangeparameter followed by the extracted line number.
				loVelmera.gcErrormessage = "ERROR: " + e.Message + System.Environment.NewLine + "FUNCTION/METHOD: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " LINE: " + lnErrorline.ToString();
				// The query built so far is logged along with the trace and firm number, so the
				// SQL that was running can be inspected.
				loVelmera.WriteToErrorLog("getExchangeparameter", e.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, "-1", lcQuery);
				// Closes the shared connection after any exception, so later calls fail the
				// open-connection check until the caller reopens it.
				if (loVelmera.gcConn.State == ConnectionState.Open)
					loVelmera.gcConn.Close();
				return null;
			}
		}
	}
}
