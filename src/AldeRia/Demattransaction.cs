/*
 * Builds and runs a filtered Oracle query over VIEW_FTD_BILL and returns the matching bill rows as
 * a DataTable, or null when nothing matches or an error occurs. Filter fragments for exchange,
 * book type, settlement, date, branch, party and data criteria are assembled first, then
 * concatenated into one of two near-identical SELECTs chosen by the absolute value of
 * tnAngleSelection. After the fill, some modes re-rank GROUPFIELD per row, and the table is
 * re-sorted in memory. Status and error text go to loVelmera.gcErrormessage. The finally block
 * disposes both the adapter and loVelmera.gcConn, so every call consumes the connection the caller
 * set up.
 */
using System;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using System.Reflection;

namespace AldeRia
{
    public partial class ldclasslibrary : BLL.BllDisposable
    {

        /// <summary>
        /// Selection modes are compared by absolute value, so a negative tnAngleSelection behaves
        /// like its positive counterpart; modes 3 to 8 build a query, and callers must set a fresh
        /// loVelmera.gcConn before each call because the finally block disposes it and sets it to
        /// null.
        /// </summary>
        public DataTable demattransaction(int tnEntireexchange, string tcExchangecode,
                                          int tnEntireBooktype, string tcBooktypecode, int tnStartSettlement,
                                          int tnEndsettlement, int tnIgnoreFirmnumber, int tnAngleSelection,
                                          Int32 tnDatasessionid,
                                          string tcBackend, string tcDbfalias, string tcMainString, string tcSubString,
                                          System.DateTime tdStartDate, System.DateTime tdEnddate,
                                          string tcDatacriteria, int tnIncludebendetails, Velmera.ldclasslibrary loVelmera)
        {
            // Declared outside the try so the catch block can pass the SQL text, or whatever part
            // was built before the failure, to the error log.
            string lcSql = string.Empty;
            try
            {
                // Each filter starts empty, so a filter whose condition is not met adds nothing
                // when the pieces are concatenated later.
                string lcExchangefilter = ""; string lcBooktypefilter = ""; string lcSettlementfilter = ""; string lcDatefilter = ""; string lcExcludytypefilter = ""; string lcDataselectioncriteria = "";
                // The exchange and book type filters apply only when tnEntireexchange is 0; the
                // book type filter also needs tnEntireBooktype to be 0. LIKE is used, so SQL
                // wildcards in the escaped code are honoured.
                lcExchangefilter = tnEntireexchange == 0 ? " AND EXCHANGE_CODE like '" + EscapeSqlLiteral(tcExchangecode) + "' " : "";
                lcBooktypefilter = tnEntireexchange == 0 ? tnEntireBooktype == 0 ? " AND BOOK_TYPE_CODE like '" + EscapeSqlLiteral(tcBooktypecode) + "' " : "" : "";
                lcSettlementfilter = "";
                // Settlement filtering also depends on tnEntireexchange being 0, and it is skipped
                // when either bound is 0.
                if (tnEntireexchange == 0)
                {
                    if (tnStartSettlement != 0  && tnEndsettlement != 0)
                    {
                        // Equal bounds give an equality test; for example 101 and 105 give
                        // "SETTLEMENT_NUMBER between 101 and 105", while 101 and 101 give
                        // "SETTLEMENT_NUMBER = 101".
                        if (tnStartSettlement == tnEndsettlement)
                        {
                            lcSettlementfilter = " AND SETTLEMENT_NUMBER =  " + tnStartSettlement.ToString() + "";
                        }
                        else
                        {
                            lcSettlementfilter = " AND SETTLEMENT_NUMBER between " + tnStartSettlement.ToString() + " and " + tnEndsettlement.ToString() + "";
                        }
                    }
                }
                // Modes 3, 4, 7 and 8 filter on BILL_DATE. The .NET pattern yyyyMMdd and the
                // Oracle mask yyyymmdd produce and read the same eight-digit text, so only the
                // date part is compared.
                if ((Math.Abs(tnAngleSelection) == 4) || (Math.Abs(tnAngleSelection) == 3) || (Math.Abs(tnAngleSelection) == 7) || (Math.Abs(tnAngleSelection) == 8))
                {
                    if (tdStartDate == tdEnddate)
                    {
                        lcDatefilter = " AND BILL_DATE =  to_date('" + tdStartDate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                    }
                    else
                    {
                        lcDatefilter = " AND BILL_DATE BETWEEN  to_date('" + tdStartDate.ToString("yyyyMMdd") + "','yyyymmdd') and to_date('" + tdEnddate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                    }
                }
                // Modes 5 and 6 filter on transaction_date instead. The two mode sets do not
                // overlap, so at most one date filter is set.
                if ((Math.Abs(tnAngleSelection) == 5) || (Math.Abs(tnAngleSelection) == 6))
                {
                    if (tdStartDate == tdEnddate)
                    {
                        lcDatefilter = " AND transaction_date =  to_date('" + tdStartDate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                    }
                    else
                    {
                        lcDatefilter = " AND transaction_date BETWEEN  to_date('" + tdStartDate.ToString("yyyyMMdd") + "','yyyymmdd') and to_date('" + tdEnddate.ToString("yyyyMMdd") + "','yyyymmdd') ";
                    }
                }
                string lcBranchfilter = "";
                string lcPartyfilter="";
                // Branch and party restriction applies only when the logged-in branch id starts
                // with "9" and is not "99999999"; any other branch id leaves both filters empty.
                if (loVelmera.gcBranchid.Substring(0, 1) == "9")
                {
                    if (loVelmera.gcBranchid != "99999999")
                    {
                        // With gnSubho set to 1, an OR list is built from gaSubbranchho. The list
                        // is closed when the next element is blank or "X0000". For example,
                        // ["11","12",""] gives " AND ( BRANCH_CODE = 11 OR BRANCH_CODE = 12 ) ".
                        // Branch codes are inserted unquoted, so they must be numeric text.
                        if (loVelmera.gnSubho == 1)
                        {
                            int lnNo;
                            lcBranchfilter = " AND (";
                            for (lnNo = 0; lnNo <= loVelmera.gaSubbranchho.Length - 1; lnNo++)
                            {
                                lcBranchfilter = lcBranchfilter + " BRANCH_CODE = " + loVelmera.gaSubbranchho[lnNo] + " ";
                                if (lnNo + 1 <= loVelmera.gaSubbranchho.Length - 1)
                                {
                                    if (loVelmera.gaSubbranchho[lnNo + 1].Trim() != string.Empty && loVelmera.gaSubbranchho[lnNo + 1] != "X0000")
                                    {
                                        lcBranchfilter += " OR ";
                                    }
                                    else
                                    {
                                        lcBranchfilter += " ) ";
                                        break;
                                    }
                                }
                            }

                            // The party filter is built only in the sub-branch case and only when
                            // at least one party flag is set. The values in gaSubbranchcode are
                            // matched against one column chosen by the flag precedence below.
                            if (loVelmera.gnFamilyfilter == 1 || loVelmera.gnSubFamilyfilter == 1 || loVelmera.gnDealerfilter == 1 || loVelmera.gnTeamleaderfilter == 1 || loVelmera.gnIntroducerfilter == 1 || loVelmera.gnRelationshipfilter == 1 || loVelmera.gnCurDealerfilter == 1 || loVelmera.gnCrossdealerfilter == 1)
                            {
                                lnNo = 0;
                                lcPartyfilter = lcPartyfilter + " AND (";
                                for (lnNo = 0; lnNo <= loVelmera.gaSubbranchcode.Length - 1; lnNo++)
                                {
                                    // Precedence is family, sub family, dealer, current dealer
                                    // (ORG_DEALER_CODE), cross dealer (either dealer column), team
                                    // leader, then introducer. If gnRelationshipfilter is the only
                                    // flag set, the code falls through to ACCOUNT_CODE.
                                    if (loVelmera.gnFamilyfilter == 1)
                                    {
                                        lcPartyfilter = lcPartyfilter + " FAMILY_CODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnNo]) + "' ";
                                    }
                                    else if (loVelmera.gnSubFamilyfilter == 1)
                                    {
                                        lcPartyfilter = lcPartyfilter + " SUB_FAMILY_CODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnNo]) + "' ";
                                    }
                                    else if (loVelmera.gnDealerfilter == 1)
                                    {
                                        lcPartyfilter = lcPartyfilter + " DEALER_CODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnNo]) + "' ";
                                    }
                                    else if (loVelmera.gnCurDealerfilter == 1)
                                    {
                                        lcPartyfilter = lcPartyfilter + " ORG_DEALER_CODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnNo]) + "' ";
                                    }
                                    else if (loVelmera.gnCrossdealerfilter == 1)
                                    {
                                        lcPartyfilter = lcPartyfilter + " DEALER_CODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnNo]) + "' or ORG_DEALER_CODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnNo]) + "' ";
                                    }
                                    else if (loVelmera.gnTeamleaderfilter == 1)
                                    {
                                        lcPartyfilter = lcPartyfilter + " TM_GROUP_CODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnNo]) + "' ";
                                    }
                                    else if (loVelmera.gnIntroducerfilter == 1)
                                    {
                                        lcPartyfilter = lcPartyfilter + " INTRODUCER_CODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnNo]) + "' ";
                                    }
                                    else
                                    {
                                        lcPartyfilter = lcPartyfilter + " ACCOUNT_CODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnNo]) + "' ";
                                    }
                                    // A blank next element closes the parenthesis and stops the
                                    // loop, so trailing blank slots in gaSubbranchcode are
                                    // ignored.
                                    if (lnNo + 1 <= loVelmera.gaSubbranchcode.Length - 1)
                                    {
                                        if (loVelmera.gaSubbranchcode[lnNo + 1].Trim() != string.Empty)
                                        {
                                            lcPartyfilter += " OR ";
                                        }
                                        else
                                        {
                                            lcPartyfilter += " ) ";
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            lcBranchfilter = " AND (BRANCH_CODE = " + loVelmera.gcBranchcode + ") ";
                        }
                    }
                }

                // NORMAL adds a condition that is always true. PROFORMA keeps only rows whose
                // BILL_NUMBER is 0.
                if (tcDatacriteria == "NORMAL")
                {
                    lcDataselectioncriteria = " (1 = 1)  ";
                }
                else if (tcDatacriteria == "PROFORMA")
                {
                    lcDataselectioncriteria = " (  BILL_NUMBER=0  ) ";
                }

                // Modes 7 and 8 differ from modes 3 to 6 only in reading UCC_CODE and aliasing it
                // as UCC_REF_NUMBER. The rest of the column list, the filters and the ORDER BY are
                // the same.
                if ((Math.Abs(tnAngleSelection) == 7) || (Math.Abs(tnAngleSelection) == 8))
                {
                    lcSql = "";
                    // Both DECODE results are 2, so every fetched row starts with Groupfield 2
                    // before any in-memory regrouping.
                    lcSql = lcSql + "SELECT   DECODE(DEBIT_OR_CREDIT,'C',2,2) Groupfield,EXCHANGE_CODE, SETTLEMENT_NUMBER, BILL_DATE,";
                    lcSql = lcSql + "SCRIP_CODE, BILL_NUMBER, BILL_EDIT_NUMBER,BOOK_TYPE_CODE,";
                    lcSql = lcSql + "ACCOUNT_CODE,DEBIT_OR_CREDIT, SERVICE_TAX_AMOUNT,";
                    lcSql = lcSql + "CMBP_ID ,UCC_CODE UCC_REF_NUMBER,TO_NUMBER(TO_CHAR(BILL_DATE,'yyyyMM')) YEARMONTH,TO_CHAR(BILL_DATE,'yyyy') YEARVALUE, TO_CHAR(ACCESS_TIME,'HH24:MI:SS') ACCESS_TIME,TO_CHAR(LAST_EDITED_ON,'HH24:MI:SS') LAST_EDITED_ON, ";
                    lcSql = lcSql + "DP_TYPE_CODE , ";
                    lcSql = lcSql + "BUYER_SELLER , ";
                    lcSql = lcSql + "ORG_CP_ID , ";
                    lcSql = lcSql + "CONTRACT_NUMBER,EXCHANGE_ORDER_NUMBER,EXCHANGE_TRADE_NUMBER,PROJECT_CODE,";
                    // The scalar subquery takes the firm's DEALER_CODE, or SUB_BROKER_CODE when
                    // the dealer code is '0000', and gives that same value to every row.
                    lcSql = lcSql + "(SELECT DECODE(DEALER_CODE,'0000',SUB_BROKER_CODE,DEALER_CODE) Dealer_code FROM VIEW_FTD_FIRM X WHERE  FIRM_NUMBER_=" + loVelmera.gcFirmnumber + " ) DEALER_CODE,";
                    lcSql = lcSql + " DEALER_NAME,PAN_NUMBER,ACCOUNT_TYPE_CODE,SST_ON_TURNOVER,SERVICE_TAX_ADVALOREM_RATE ";
                    lcSql = lcSql + "FROM ( SELECT * FROM VIEW_FTD_BILL ";
                    // All filters are ANDed onto the always-true "(1 = 1)" inside the inner
                    // SELECT. Because tcMainString and tcSubString are appended as given, they
                    // must be empty or start with a connective such as AND.
                    lcSql = lcSql + " where (1 = 1) " + lcExchangefilter + lcBooktypefilter + lcSettlementfilter + lcDatefilter;
                    lcSql = lcSql + tcMainString + tcSubString + lcBranchfilter + lcPartyfilter + "       AND " + lcDataselectioncriteria + "";
                    lcSql = lcSql + "       AND SCRIP_CODE = ACTUAL_SCRIP_CODE " + lcExcludytypefilter + "";
                    // Firm restriction uses gcFirmnumber unquoted, both here and in the dealer
                    // subquery.
                    lcSql = lcSql + "       AND (FIRM_NUMBER = " + loVelmera.gcFirmnumber + ") ";
                    lcSql = lcSql + "       AND (1 = 1) ";
                    lcSql = lcSql + ")";
                    lcSql = lcSql + " ORDER BY DEALER_CODE,SCRIP_CODE, YEARMONTH, YEAR,BILL_DATE,ACCOUNT_CODE,SUB_ACCOUNT_CODE,BILL_NUMBER, ACCESS_TIME, LAST_EDITED_ON, Groupfield,Buyer_seller,ACCOUNT_TYPE_CODE";

                }
                else if ((Math.Abs(tnAngleSelection) == 3) || (Math.Abs(tnAngleSelection) == 4) || (Math.Abs(tnAngleSelection) == 5) || (Math.Abs(tnAngleSelection) == 6))
                {
                    lcSql = "";
                    lcSql = lcSql + "SELECT   DECODE(DEBIT_OR_CREDIT,'C',2,2) Groupfield,EXCHANGE_CODE, SETTLEMENT_NUMBER, BILL_DATE,";
                    lcSql = lcSql + "SCRIP_CODE, BILL_NUMBER, BILL_EDIT_NUMBER,BOOK_TYPE_CODE,";
                    lcSql = lcSql + "ACCOUNT_CODE,DEBIT_OR_CREDIT, SERVICE_TAX_AMOUNT,";
                    lcSql = lcSql + "CMBP_ID ,UCC_REF_NUMBER,TO_NUMBER(TO_CHAR(BILL_DATE,'yyyyMM')) YEARMONTH,TO_CHAR(BILL_DATE,'yyyy') YEARVALUE,TO_CHAR(ACCESS_TIME,'HH24:MI:SS') ACCESS_TIME,TO_CHAR(LAST_EDITED_ON,'HH24:MI:SS') LAST_EDITED_ON,";
                    lcSql = lcSql + "DP_TYPE_CODE , ";
                    lcSql = lcSql + "BUYER_SELLER , ";
                    lcSql = lcSql + "ORG_CP_ID , ";
                    lcSql = lcSql + "CONTRACT_NUMBER,EXCHANGE_ORDER_NUMBER,EXCHANGE_TRADE_NUMBER,PROJECT_CODE,";
                    lcSql = lcSql + "(SELECT DECODE(DEALER_CODE,'0000',SUB_BROKER_CODE,DEALER_CODE) Dealer_code FROM VIEW_FTD_FIRM X WHERE  FIRM_NUMBER_=" + loVelmera.gcFirmnumber + " ) DEALER_CODE,";
                    lcSql = lcSql + " DEALER_NAME,PAN_NUMBER,ACCOUNT_TYPE_CODE,SST_ON_TURNOVER,SERVICE_TAX_ADVALOREM_RATE ";
                    lcSql = lcSql + "FROM ( SELECT * FROM VIEW_FTD_BILL ";
                    lcSql = lcSql + " where (1 = 1) " + lcExchangefilter + lcBooktypefilter + lcSettlementfilter + lcDatefilter;
                    lcSql = lcSql + tcMainString + tcSubString + lcBranchfilter + lcPartyfilter + "       AND " + lcDataselectioncriteria + "";
                    lcSql = lcSql + "       AND SCRIP_CODE = ACTUAL_SCRIP_CODE " + lcExcludytypefilter + "";
                    lcSql = lcSql + "       AND (FIRM_NUMBER = " + loVelmera.gcFirmnumber + ") ";
                    lcSql = lcSql + "       AND (1 = 1) ";
                    lcSql = lcSql + ")";
                    lcSql = lcSql + " ORDER BY DEALER_CODE,SCRIP_CODE, YEARMONTH, YEAR,BILL_DATE,ACCOUNT_CODE,SUB_ACCOUNT_CODE,BILL_NUMBER, ACCESS_TIME, LAST_EDITED_ON, Groupfield,Buyer_seller,ACCOUNT_TYPE_CODE";
                }

                // The adapter is stored on loVelmera so the finally block can dispose it however
                // the method exits.
                loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);
                DataTable dtbl;
                dtbl = new DataTable();
                loVelmera.moDataadapter.Fill(dtbl);

                // An empty result is reported only through gcErrormessage and a null return, so
                // callers cannot tell it from a failure by the return value alone.
                if (dtbl.Rows.Count == 0)
                {
                    loVelmera.gcErrormessage = "No Data !";
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    dtbl?.Dispose();
                    dtbl = null;
                    return null;
                }

                // Modes 4, 5, 7 and 8 re-rank GROUPFIELD row by row. Later assignments override
                // earlier ones, so the last matching rule sets the final group.
                if ((Math.Abs(tnAngleSelection) == 4) || (Math.Abs(tnAngleSelection) == 5) || (Math.Abs(tnAngleSelection) == 7) || (Math.Abs(tnAngleSelection) == 8))
                {
                    for (int lnrow = 0; lnrow <= dtbl.Rows.Count - 1; lnrow++)
                    {
                        DataRow dr = null;
                        if (Convert.ToString(dtbl.Rows[lnrow]["Groupfield"]) == "C" || (Convert.ToString(dtbl.Rows[lnrow]["Groupfield"]) == "C") && (Convert.ToInt32(dtbl.Rows[lnrow]["SERVICE_TAX_ADVALO"]) != 0))
                        {
                            dtbl.Rows[lnrow]["GROUPFIELD"] = 2;
                        }
                        // Any row with a non-null PAN_NUMBER gets group 3. Because ||
                        // short-circuits, the right-hand condition is evaluated only when
                        // PAN_NUMBER is null.
                        if (dtbl.Rows[lnrow]["PAN_NUMBER"] != DBNull.Value || Convert.ToString(dtbl.Rows[lnrow]["Groupfield"]) == "C" && (Convert.ToInt32(dtbl.Rows[lnrow]["SERVICE_TAX_ADVALO"]) != 0 && dtbl.Rows[lnrow]["SERVICE_TAX_NUMBER"] != DBNull.Value && dtbl.Rows[lnrow]["SERVICE_TAX_RATE"] != DBNull.Value && dtbl.Rows[lnrow]["PAN_NUMBER"] == DBNull.Value))
                        {
                            dtbl.Rows[lnrow]["GROUPFIELD"] = 3;
                        }
                        // An account type code of 8 or -8 sets group 6, overriding groups 2 or 3
                        // set above.
                        if (System.Math.Abs(Convert.ToInt32(dtbl.Rows[lnrow]["ACCOUNT_TYPE_CODE"])) == 8)
                        {
                            dtbl.Rows[lnrow]["GROUPFIELD"] = 6;
                        }
                        else
                            if ((dr != null))
                        {
                            if (tnIncludebendetails == 0)
                            {
                                dtbl.Rows[lnrow].Delete();
                            }
                            else
                                if (Convert.ToDouble(dtbl.Rows[lnrow]["BILLED_COVER_AMT"]) > 0)
                            {
                                dtbl.Rows[lnrow]["GROUPFIELD"] = 4;
                            }
                            else
                            {
                                dtbl.Rows[lnrow]["GROUPFIELD"] = 5;
                            }
                        }
                        else if (Convert.ToDouble(dtbl.Rows[lnrow]["SST_ON_TURNOVER"]) > 0)
                        {
                            // Otherwise a positive SST_ON_TURNOVER sets group 1, overriding any
                            // earlier group for that row.
                            dtbl.Rows[lnrow]["GROUPFIELD"] = 1;
                        }
                    }
                }

                // Modes 4, 7 and 8 sort by the computed GROUPFIELD within each scrip and bill edit
                // number; modes 3, 5 and 6 use the service tax ad valorem rate instead. ToTable
                // copies only the rows the view shows, and by default those exclude rows marked
                // Deleted, so deleted rows disappear here.
                if ((Math.Abs(tnAngleSelection) == 4) || (Math.Abs(tnAngleSelection) == 7) || (Math.Abs(tnAngleSelection) == 8))
                {
                    dtbl.DefaultView.Sort = " SCRIP_CODE,BILL_EDIT_NUMBER,GROUPFIELD ";
                    dtbl = dtbl.DefaultView.ToTable();
                }
                else
                {
                    dtbl.DefaultView.Sort = " SCRIP_CODE,BILL_EDIT_NUMBER,SERVICE_TAX_ADVALOREM_RATE ";
                    dtbl = dtbl.DefaultView.ToTable();
                }
                // Success is reported with the row count after sorting, so it counts only the rows
                // actually returned.
                loVelmera.gcErrormessage = "Successfull refresh of a total of " + dtbl.Rows.Count;
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                lcSql = null;
                return dtbl;
            }
            catch (Exception excep)
            {
                int lnerrorlineno=0;
                // The line number is taken from the first ":line N" in the stack trace, which
                // appears only when line information is available. Otherwise it stays 0.
                if (Regex.IsMatch(excep.StackTrace, @":line (\d+)"))
                {
                    if ((Regex.Match(excep.StackTrace, @":line (\d+)").Index > 0))
                    {
                        lnerrorlineno = Convert.ToInt32(Regex.Match(excep.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }

                // The current method's name is read through reflection, so the message names the
                // method in which the exception was caught.
                loVelmera.gcErrormessage = " Error : " + excep.Message + System.Environment.NewLine + " Error Method Name :" + System.Reflection.MethodBase.GetCurrentMethod().Name + " Error Lineno: " + lnerrorlineno.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                // The log entry gets the firm number, the user id joined directly to the login IP
                // address, and the SQL text built so far.
                loVelmera.WriteToErrorLog("AldeRia", excep.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, lcSql);
                return null;
            }
            finally
            {
                // These run on every exit path, including both null returns, so loVelmera keeps no
                // adapter or connection after any call.
                loVelmera.moDataadapter?.Dispose();
                loVelmera.moDataadapter = null;
                loVelmera.gcConn?.Dispose();
                loVelmera.gcConn = null;
            }
        }
    }
}
