/*
 * Builds one Oracle query and runs it to list settlement numbers with their share and master
 * database names, keeping only source rows that have no matching row in Settlement_work. It
 * returns the rows as a DataTable, or null. First it rejects a 32-bit process on a 64-bit OS. It
 * then turns the exchange and book type codes into an Mbooks condition, and the selection value
 * into a date or settlement-number filter, and pastes both into the query text. A switch on the
 * absolute selection value picks the query shape, and an adapter stored on the passed Velmera
 * object fills a new table over that object's connection. Every outcome is reported through
 * gcErrormessage, and most null-returning paths close the connection if it is open.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.Linq;
using System.Reflection;



namespace AldeRia
{
    public partial class ldclasslibrary : BLL.BllDisposable
    {
        /// <summary>
        /// tnAngleselection chooses both the filter and the query shape. tnSettlement is used only
        /// by selection 5 and in one not-found message. tdTransactiondate feeds the date filters,
        /// the Ismtblsettlementstatus checks and the messages. tnDatasessionid is passed on only to
        /// the book type lookup after an empty result. loVelmera supplies gcConn, gcFirmnumber and
        /// gcFinancialyear, and receives gcErrormessage and moDataadapter. The caller gets the
        /// filled table, or null with the reason usually left in gcErrormessage.
        /// </summary>
        public DataTable getSettlementmaster (int tnDatasessionid, int tnAngleselection, string tcExchangecode,
string tcBooktypecode, int tnSettlement, DateTime tdTransactiondate, Velmera.ldclasslibrary loVelmera)
        {
            // Only a 64-bit OS running this code as a 32-bit process is stopped here. A 32-bit OS,
            // or a 64-bit process, falls through. This check sits before the try, so nothing is
            // logged and the connection is not touched.
            if (Environment.Is64BitOperatingSystem == true)
            {
                if (Environment.Is64BitProcess == false)
                {
                    // The caller can only tell this null apart from the other null returns by
                    // reading gcErrormessage, because every failure returns the same null.
                    loVelmera.gcErrormessage = "2002| This process requires 64-Bit OS in 64-Bit mode. Connect us to update your software.";
                    return null;
                }
            }

            // The query text starts empty and the switch appends to it. A selection with no
            // matching case reaches the adapter with an empty string. It is declared outside the
            // try so the catch can log whatever text was built before the failure.
            String lcQuery = String.Empty;
            string lcExchBookCond;
            string lcSettlementfilter;
            DataTable loTranstable;

            try
            {

                // This string collects extra Mbooks predicates, each starting with "And". That
                // lets it be appended after an existing Where clause in every subquery that reads
                // Mbooks, in all query shapes except 88, 89 and 99.
                lcExchBookCond = String.Empty;

                // An empty exchange code adds no exchange predicate. A null code is not equal to
                // string.Empty, so it passes this test, and the ?? below turns it into an empty
                // literal.
                if (tcExchangecode != string.Empty)
                {
                    // Single quotes are doubled so the code stays inside one SQL literal. For
                    // example, exchange NSE yields "And Mbooks.Exchange = 'NSE' ", and a code O'X
                    // becomes 'O''X'.
                    lcExchBookCond = "And Mbooks.Exchange = '" + (tcExchangecode ?? string.Empty).Replace("'", "''") + "' ";
                }

                // The book type condition is appended after any exchange condition. Both codes
                // given yields two predicates in one string, for example "And Mbooks.Exchange =
                // 'NSE' And Mbooks.Booktypecode = 'EQ' ".
                if (tcBooktypecode != string.Empty)
                {
                    // Selection 7 with the code ALLL switches from an equality test to a Not In
                    // list. Book types in that list, ALLL included, are then excluded rather than
                    // matched.
                    if (tnAngleselection == 7 && tcBooktypecode == "ALLL")
                    {
                        // The code is inserted here without quote doubling. That holds only
                        // because the test above guarantees it is the literal ALLL at this point.
                        lcExchBookCond = lcExchBookCond + "And Mbooks.Booktypecode Not in('" + tcBooktypecode + "','SLBMS','SLILTC','SLITTS','SLITPO','SLIT','SLLT','SLSTBT','SLACLI','SLACLC','SLACLM','SLACTR','SLACLO','SLACLP','SLTYPE','SLACLIS','SLBACK','SLSPO','SLSO','DOSLS','DSLS','SLS','SLLTS','SLTS','SLTPO','SLLTS','SLTS','SLTPO') ";
                    }
                    else
                    {
                        // Every other non-empty book type code becomes one equality predicate on
                        // Booktypecode, with its quotes doubled as for the exchange.
                        lcExchBookCond = lcExchBookCond + "And Mbooks.Booktypecode = '" + (tcBooktypecode ?? string.Empty).Replace("'", "''") + "' ";
                    }
                }

                // Selection 10 needs both codes and stops here if either is empty. With both codes
                // set, 10 is not in the filter list below and has no case in the switch, so it
                // arrives there with an empty query.
                if (tcExchangecode == string.Empty || tcBooktypecode == string.Empty)
                {
                    if (tnAngleselection == 10)
                    {
                        // This is the same message as the later check for selections 5, 6 and 60
                        // when a code is missing.
                        loVelmera.gcErrormessage = "This process works on Non BOXI Firm";
                        // Null-returning paths close the shared connection when it is open. The
                        // one exception is the failed book type lookup, which closes it before the
                        // lookup result is checked. The success path at the end leaves the
                        // connection in whatever state the fill left it.
                        if (loVelmera.gcConn.State == ConnectionState.Open)
                        {
                            loVelmera.gcConn.Close();
                        }
                        return null;
                    }
                }

                // This string holds predicates on the union source tables: Transactiondate,
                // Settlementdate or Settlementno. It stays empty for any selection outside the
                // list below, so those queries are not limited by date or settlement.
                lcSettlementfilter = String.Empty;

                // This test uses the raw selection value, while the switch uses its absolute
                // value. So a negative value such as -6 skips this whole block, including its
                // empty-code check, yet still runs case 6.
                if (tnAngleselection == 5 || tnAngleselection == 6 || tnAngleselection == 7 || tnAngleselection == 8 || tnAngleselection == 9 || tnAngleselection == 99 || tnAngleselection == 11 || tnAngleselection == 60 || tnAngleselection == 88 || tnAngleselection == 89 || tnAngleselection == 98 || tnAngleselection == 509 || tnAngleselection == 61)
                {
                    // Selection 5 filters by settlement number. Every other value in the list
                    // filters by dates.
                    if (tnAngleselection != 5)
                    {
                        // Date ranges are added here only when both codes are given. With either
                        // code empty, only the branches below for 61, for 7 and for the final else
                        // can add a date filter.
                        if (tcExchangecode != string.Empty && tcBooktypecode != string.Empty)
                        {
                            // The lower and upper bounds are the same day, formatted as a
                            // dd-MMM-yyyy literal. Rows are kept only when the database reads
                            // Transactiondate as falling within that one-day range.
                            lcSettlementfilter = lcSettlementfilter + "   And Transactiondate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Transactiondate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                            lcSettlementfilter = lcSettlementfilter + "   And Transactiondate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Transactiondate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                        }

                        // Apart from 61, these values add nothing further. For 9, 99, 11, 88, 89,
                        // 98 and 509 the only date filter is the one added above when both codes
                        // are set, and for 88, 89 and 99 the query text never uses this filter at
                        // all.
                        if (tnAngleselection == 9 || tnAngleselection == 99 || tnAngleselection == 11 || tnAngleselection == 88 || tnAngleselection == 89 || tnAngleselection == 98 || tnAngleselection == 509 || tnAngleselection == 61)
                        {
                            if (tnAngleselection == 61)
                            {
                                // Selection 61 adds this transaction-date range on top of any
                                // added above. With either code empty, it is the only date filter
                                // 61 gets.
                                lcSettlementfilter = lcSettlementfilter + "   And Transactiondate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Transactiondate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                                lcSettlementfilter = lcSettlementfilter + "   And Transactiondate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Transactiondate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                            }
                        }
                        else if (tnAngleselection == 7)
                        {
                            // Selection 7 bounds Settlementdate to the same single day, then adds
                            // the transaction-date range, whether or not the codes were given.
                            lcSettlementfilter = lcSettlementfilter + "    And Settlementdate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Settlementdate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                            lcSettlementfilter = lcSettlementfilter + "   And Transactiondate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Transactiondate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                            lcSettlementfilter = lcSettlementfilter + "   And Transactiondate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Transactiondate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                        }
                        else
                        {
                            // This branch is reached by 6, 8 and 60. They get the same
                            // settlement-date and transaction-date bounds as selection 7.
                            lcSettlementfilter = lcSettlementfilter + "   And Settlementdate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Settlementdate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                            lcSettlementfilter = lcSettlementfilter + "   And Transactiondate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Transactiondate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                            lcSettlementfilter = lcSettlementfilter + "   And Transactiondate>= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Transactiondate<= '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' ";
                        }
                    }
                    else
                    {
                        // The settlement number is added only when both codes are given. With
                        // either code empty, no filter is added, and the check below then returns
                        // null for selection 5.
                        if (tcExchangecode != string.Empty && tcBooktypecode != string.Empty)
                        {
                            // tnSettlement goes in as a bare integer with no quotes. For example,
                            // 123 yields " And Settlementno = 123 ".
                            lcSettlementfilter = lcSettlementfilter + " And Settlementno = " + tnSettlement.ToString() + " ";
                        }
                    }

                    // Within this list, an empty code is tolerated only for 7, 8, 9, 99, 11, 88,
                    // 89, 98, 509 and 61. For 5, 6 and 60 the method stops here with the message
                    // used for selection 10.
                    if (tcExchangecode == string.Empty || tcBooktypecode == string.Empty)
                    {
                        if (tnAngleselection != 7 && tnAngleselection != 8 && tnAngleselection != 9 && tnAngleselection != 99 && tnAngleselection != 11 && tnAngleselection != 88 && tnAngleselection != 89 && tnAngleselection != 98 && tnAngleselection != 509 && tnAngleselection != 61)
                        {
                            loVelmera.gcErrormessage = "This process works on Non BOXI Firm";
                            if (loVelmera.gcConn.State == ConnectionState.Open)
                            {
                                loVelmera.gcConn.Close();
                            }
                            return null;
                        }
                    }
                }

                // Math.Abs maps a negative selection onto the case of its positive value. Values
                // with no case, such as 0 or 10, append nothing, and the empty text is still
                // handed to the adapter.
                switch (Math.Abs(tnAngleselection))
                {
                    // Case 1 joins two Select statements with Union, which drops rows repeated
                    // between them. The first reads Smbps and keeps source rows whose exchange and
                    // book type have no match in Mbooks. The second reads the Hosting row whose
                    // Hosting is HDRHOST, keeps source rows that do match Mbooks, and leaves out
                    // exchange CSE.
                    case 1:
                        // Firstfirmcheck is 'Y' when Settlement_work has no row for the same
                        // master database and hosting. CheckAppSvrExist is 'Y' when no row for
                        // that hosting has a master database outside the four listed names. foci
                        // uses Oracle DECODE on Masterdbname: 'Y' for CSEHOSTDB; for the other
                        // three names, 'N' when Ismtblsettlementstatus has a row for this
                        // settlement on the transaction date and 'Y' otherwise; 'N' for any other
                        // name.
                        lcQuery = lcQuery + "Select sett.Settlementno,Sbps.Sharedatabasename,Sbps.Masterdbname," +
                            " Case When Not Exists (Select * From Settlement_work  Where RowNum<=5 and Masterdbname = Sbps.Masterdbname And Hosting=Sbps.Hosting) Then 'Y' Else 'N' End As Firstfirmcheck," +
                          " Case When Not Exists (Select * From Settlement_work  Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB') And Hosting = SBPs.Hosting) Then 'Y' Else 'N' End As CheckAppSvrExist," +
                         "decode(SBPs.masterdbname,'CSEHOSTDB','Y','BSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE'  And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END,'NSEHOSTDB', Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END,'MSEHOSTDB', Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END,'N') AS foci " +
                            " From (Select Distinct Mbooks.Exchange From Mbooks Where Not exists(Select Mbooks.Exchange From Settlement_work  Where RowNum<=5 and Exchange = Mbooks.Exchange)" + lcExchBookCond + ")  Exchng, " +
                            " (Select Distinct exchange,settlementno From(";
                        // The three sources tmpattbltd, tmpattbltd_d and Markettrd are combined
                        // with Union All. The enclosing Select Distinct then removes duplicates
                        // and drops null exchanges. Each Settlement_work subquery carries
                        // RowNum<=5, which Oracle applies after the other predicates, so an Exists
                        // test answers the same as without it.
                        lcQuery = lcQuery + "Select Exchange, Settlementno From tmpattbltd  Where Not Exists(Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd.Exchange) And Not exists( select * from mbooks where tmpattbltd.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +
                            " Union All Select Exchange, Settlementno From tmpattbltd_d  Where Not Exists(Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange) And Not exists( select * from mbooks where tmpattbltd_d.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd_d.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +
                            " Union All Select Exchange, Settlementno From Markettrd  Where Not Exists(Select Exchange From Settlement_work Where RowNum<=5 and Exchange = Markettrd.Exchange) And Not exists( select * from mbooks where markettrd.exchange  in (MBOOKS.EXCHANGE) and markettrd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + ") Where Exchange Is Not Null Order By Exchange," +
                            " Settlementno) sett, (Select Exchng.Exchange,Max(Mbooks.Settlementdate),Max(Mbooks.Tradedate) from (Select Distinct Mbooks.Exchange From Mbooks Where Not exists(Select Mbooks.Exchange From Settlement_work  Where RowNum<=5 and Exchange = Mbooks.Exchange)" + lcExchBookCond + ") Exchng,Mbooks Where Not Exists(Select Mbooks.Exchange From Settlement_work  Where RowNum<=5 and Exchange = Mbooks.Exchange)" + lcExchBookCond + " And  Exchng.Exchange = Mbooks.Exchange Group By Exchng.Exchange ) SettFirm," +
                            " Smbps Sbps Where Exchng.Exchange = Sett.Exchange And Sett.Exchange = SettFirm.Exchange And  Sbps.Exchange = Exchng.Exchange" +

                        " Union Select Distinct Sett.Settlementno,Hdr.Sharedatabasename,Hdr.Masterdbname," +
                            " Case When Not Exists (Select * From Settlement_work Where RowNum<=5 and Exchange = Exchng.Exchange And Settlementno = Sett.Settlementno And Booktype = Mbooks.Booktype) Then 'Y' Else 'N' End As Firstfirmcheck," +
                          " Case When Not Exists (Select * From Settlement_work  Where RowNum<=5 and Exchange = Exchng.Exchange And Booktype = Mbooks.Booktype)  And  Not Exists (Select * From Settlement_work Where RowNum<=5 and Exchange = Exchng.Exchange And Settlementno = Sett.Settlementno) Then 'Y' Else 'N' End As CheckAppSvrExist," +
                         "decode(Exchng.exchange,'CSE','Y',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = Exchng.exchange And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END) AS foci " +
                                    " From (Select Distinct Mbooks.Exchange,Mbooks.Setup From Mbooks Where Not Exists(Select Mbooks.Exchange From Settlement_work Where RowNum<=5 and Exchange = Mbooks.Exchange And Booktype = Mbooks.Booktype) " + lcExchBookCond + ")  Exchng, " +
                            "(Select Distinct exchange,settlementno From(";
                        // In this half, a source row is dropped if Settlement_work already holds
                        // its exchange with the same settlement number, or its exchange with the
                        // same book type. Mbooks is joined to the Exchng set on both exchange and
                        // Setup.
                        lcQuery = lcQuery + "Select Exchange, Settlementno From tmpattbltd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd.Exchange And  Settlementno = tmpattbltd.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = tmpattbltd.Exchange And Booktype = tmpattbltd.Booktype) And exists ( select * from mbooks where tmpattbltd.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd.bookType  in (marketbooktype)" + lcExchBookCond + ")AND tmpattbltd.Exchange NOT IN ('CSE')" + lcSettlementfilter + "" +
                            " Union All  Select Exchange, Settlementno From tmpattbltd_d  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And  Settlementno = tmpattbltd_d.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And Booktype = tmpattbltd_d.Booktype) And exists ( select * from mbooks where tmpattbltd_d.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd_d.bookType  in (marketbooktype)" + lcExchBookCond + ")AND tmpattbltd_d.Exchange NOT IN ('CSE')" + lcSettlementfilter + "" +

                            " Union All Select Exchange, Settlementno From Markettrd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = Markettrd.Exchange And  Settlementno = Markettrd.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = Markettrd.Exchange And Booktype = Markettrd.Booktype) And exists ( select * from mbooks where markettrd.exchange  in (MBOOKS.EXCHANGE) and markettrd.bookType  in (marketbooktype)" + lcExchBookCond + ")AND Markettrd.Exchange NOT IN ('CSE')" + lcSettlementfilter + ") Where Exchange Is Not Null Order BY Exchange," +
                            " Settlementno) sett, Mbooks ,hosting Hdr Where Exchng.Exchange = Sett.Exchange ANd Mbooks.Exchange = Exchng.Exchange And Exchng.Setup = Mbooks.Setup and Hosting = 'HDRHOST' ";
                        break;

                    // Selections 2 through 9, 11, 60 and 61 share one query shape, and only the
                    // filter built above differs between them. Selections 2, 3 and 4 skip the
                    // filter block entirely, so they run with no date or settlement filter and
                    // with no empty-code check.
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 11:
                    case 60:
                    case 61:                 
                            // Firm number and financial year from loVelmera are inserted as
                            // constant columns FirmEAP and Finyear. The booktypes set lists
                            // distinct Mbooks exchange and book type pairs not yet in
                            // Settlement_work, limited to book segments whose BookSegment row has
                            // bourseNo above zero, numbered by rownum as sno. Firstfirmcheck here
                            // matches Settlement_work on master database, exchange, settlement,
                            // book type and hosting together.
                            lcQuery = lcQuery + "Select distinct sett.Settlementno,Sbps.Sharedatabasename,Sbps.Masterdbname, '" + loVelmera.gcFirmnumber + "' AS FirmEAP, '" + loVelmera.gcFinancialyear + "' as Finyear," +
                                              " Case When Not Exists (Select Exchange,settlementno,booktype  From Settlement_work Where RowNum<=5 and Masterdbname = Sbps.Masterdbname And exchange = Sbps.exchange And settlementno = sett.settlementno And booktype = booktypes.Booktype And Hosting = Sbps.Hosting) Then 'Y' Else 'N' End As Firstfirmcheck," +
                                              " Case When Not Exists (Select Exchange,settlementno,booktype  From Settlement_work  Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB') And exchange =Sbps.exchange And booktype = booktypes.Booktype And Hosting = SBPs.Hosting)  And  Not Exists (Select Exchange,settlementno,booktype  From Settlement_work  Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB')  And exchange = Sbps.exchange And settlementno = sett.settlementno And Hosting = SBPs.Hosting) Then 'Y' Else 'N' End As CheckAppSvrExist," +
                                            " decode(SBPs.masterdbname,'CSEHOSTDB','Y','BSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END,'NSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END,'MSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END,'N') AS foci " +
                                              " From (Select rownum as sno,exchange,booktype From(Select Distinct mbooks.Exchange,'" + loVelmera.gcFirmnumber + "' AS FirmEAP, '" + loVelmera.gcFinancialyear + "' as Finyear,Mbooks.booktype From Mbooks Where Not Exists(Select Mbooks.Exchange From Settlement_work Where RowNum<=5 and Exchange = Mbooks.Exchange And Booktype = Mbooks.Booktype) " + lcExchBookCond + " And Mbooks.Booksegmentcode In (Select BookSegmentCode From BookSegment Where bourseNo>0)))  booktypes, " +

                                            " (Select Distinct exchange,settlementno From(";

                            // The final Where repeats the three-source union inside an Exists tied
                            // to booktypes and Mbooks by exchange and book type. Mbooks is then
                            // joined to Smbps on exchange. Both lcExchBookCond and
                            // lcSettlementfilter appear in all six copies of the source
                            // subqueries.
                            lcQuery = lcQuery + "Select Exchange, Settlementno From tmpattbltd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd.Exchange And  Settlementno = tmpattbltd.settlementno) And Not Exists(Select Settlementno From Settlement_work   Where RowNum<=5 and Exchange = tmpattbltd.Exchange And Booktype = tmpattbltd.Booktype) And Exists (select * from mbooks where tmpattbltd.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                            " Union All  Select Exchange, Settlementno From tmpattbltd_d  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And  Settlementno = tmpattbltd_d.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And Booktype = tmpattbltd_d.Booktype) And Exists (select * from mbooks where tmpattbltd_d.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd_d.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                            " Union All Select Exchange, Settlementno From Markettrd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = Markettrd.Exchange And  Settlementno = Markettrd.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = Markettrd.Exchange And Booktype = Markettrd.Booktype) And Exists (select * from mbooks where markettrd.exchange  in (MBOOKS.EXCHANGE) and markettrd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + ") Where Exchange Is Not Null Order BY Exchange," +
                            " Settlementno) sett,Mbooks,Smbps Sbps Where exists(Select Distinct exchange,'" + loVelmera.gcFirmnumber + "' AS FirmEAP,'" + loVelmera.gcFinancialyear + "' as Finyear,Settlementno From(" + " Select Exchange, Settlementno From tmpattbltd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd.Exchange And  Settlementno = tmpattbltd.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = tmpattbltd.Exchange And Booktype = tmpattbltd.Booktype) And Exists (select * from mbooks where tmpattbltd.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                            " Union All  Select Exchange, Settlementno From tmpattbltd_d  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And  Settlementno = tmpattbltd_d.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And Booktype = tmpattbltd_d.Booktype) And Exists (select * from mbooks where tmpattbltd_d.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd_d.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                            " Union All Select Exchange, Settlementno From Markettrd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = Markettrd.Exchange And  Settlementno = Markettrd.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = Markettrd.Exchange And Booktype = Markettrd.Booktype) And Exists (select * from mbooks where markettrd.exchange  in (MBOOKS.EXCHANGE) and markettrd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + ") Where booktypes.Exchange = Mbooks.Exchange And booktypes.Booktype = Mbooks.booktype) And Mbooks.Exchange=Sbps.Exchange";
                        break;

                    // Selection 509 uses the same booktypes and sett sets as the shared shape, but
                    // has no Finyear column. It takes Sharedatabasename and Masterdbname from the
                    // Hosting table, joined to booktypes by exchange, with no Mbooks join and no
                    // outer Exists.
                    case 509:
                        lcQuery = lcQuery + "Select distinct sett.Settlementno,Sbps.Sharedatabasename,Sbps.Masterdbname, '" + loVelmera.gcFirmnumber + "' AS FirmEAP," +
                                              " Case When Not Exists (Select Exchange,settlementno,booktype  From Settlement_work Where RowNum<=5 and Masterdbname = Sbps.Masterdbname And exchange = Sbps.exchange And settlementno = sett.settlementno And booktype = booktypes.Booktype And Hosting = Sbps.Hosting) Then 'Y' Else 'N' End As Firstfirmcheck," +
                                              " Case When Not Exists (Select Exchange,settlementno,booktype  From Settlement_work  Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB') And exchange =Sbps.exchange And booktype = booktypes.Booktype And Hosting = SBPs.Hosting)  And  Not Exists (Select Exchange,settlementno,booktype  From Settlement_work  Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB')  And exchange = Sbps.exchange And settlementno = sett.settlementno And Hosting = SBPs.Hosting) Then 'Y' Else 'N' End As CheckAppSvrExist," +
                                            " decode(SBPs.masterdbname,'CSEHOSTDB','Y','BSEHOSTDB'," +
                                            " Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'NSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'MSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'N') AS foci " +
                                              " From (Select rownum as sno,exchange,booktype From(Select Distinct mbooks.Exchange,'" + loVelmera.gcFirmnumber + "' AS FirmEAP,Mbooks.booktype From Mbooks Where Not Exists(Select Mbooks.Exchange From Settlement_work Where RowNum<=5 and Exchange = Mbooks.Exchange And Booktype = Mbooks.Booktype) " + lcExchBookCond + " And Mbooks.Booksegmentcode In (Select BookSegmentCode From BookSegment Where bourseNo>0)))  booktypes, " +

                                            " (Select Distinct exchange,settlementno From(";

                        lcQuery = lcQuery + "Select Exchange, Settlementno From tmpattbltd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd.Exchange And  Settlementno = tmpattbltd.settlementno) And Not Exists(Select Settlementno From Settlement_work   Where RowNum<=5 and Exchange = tmpattbltd.Exchange And Booktype = tmpattbltd.Booktype) And Exists (select * from mbooks where tmpattbltd.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                            " Union All  Select Exchange, Settlementno From tmpattbltd_d  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And  Settlementno = tmpattbltd_d.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And Booktype = tmpattbltd_d.Booktype) And Exists (select * from mbooks where tmpattbltd_d.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd_d.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                          " Union All Select Exchange, Settlementno From Markettrd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = Markettrd.Exchange And  Settlementno = Markettrd.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = Markettrd.Exchange And Booktype = Markettrd.Booktype) And Exists (select * from mbooks where markettrd.exchange  in (MBOOKS.EXCHANGE) and markettrd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + ") Where Exchange Is Not Null Order BY Exchange," +
                            " Settlementno) sett,Hosting Sbps Where booktypes.Exchange = Sbps.Exchange";
                        break;

                    // Selection 98 follows the shared shape, with Finyear added to both the select
                    // list and the booktypes subquery. Its outer Exists also lists sett, booktypes
                    // and Sbps columns. Only that Exists' Where clause decides whether a row is
                    // kept, since Exists ignores its select list.
                    case 98:

                        lcQuery = lcQuery + "Select distinct sett.Settlementno,Sbps.Sharedatabasename,Sbps.Masterdbname, '" + loVelmera.gcFirmnumber + "' AS FirmEAP," + " '" + loVelmera.gcFinancialyear + "' AS finyear," +
                                              " Case When Not Exists (Select Exchange,settlementno,booktype  From Settlement_work Where RowNum<=5 and Masterdbname = Sbps.Masterdbname And exchange = Sbps.exchange And settlementno = sett.settlementno And booktype = booktypes.Booktype And Hosting = Sbps.Hosting) Then 'Y' Else 'N' End As Firstfirmcheck," +
                                              " Case When Not Exists (Select Exchange,settlementno,booktype  From Settlement_work  Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB') And exchange =Sbps.exchange And booktype = booktypes.Booktype And Hosting = SBPs.Hosting)  And  Not Exists (Select Exchange,settlementno,booktype  From Settlement_work  Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB')  And exchange = Sbps.exchange And settlementno = sett.settlementno And Hosting = SBPs.Hosting) Then 'Y' Else 'N' End As CheckAppSvrExist," +
                                            " decode(SBPs.masterdbname,'CSEHOSTDB','Y','BSEHOSTDB'," +
                                            " Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'NSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'MSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'N') AS foci " +
                                              " From (Select rownum as sno,exchange,booktype From(Select Distinct mbooks.Exchange,'" + loVelmera.gcFirmnumber + "' AS FirmEAP," + " '" + loVelmera.gcFinancialyear + "' AS finyear, Mbooks.booktype From Mbooks Where Not Exists(Select Mbooks.Exchange From Settlement_work Where RowNum<=5 and Exchange = Mbooks.Exchange And Booktype = Mbooks.Booktype) " + lcExchBookCond + " And Mbooks.Booksegmentcode In (Select BookSegmentCode From BookSegment Where bourseNo>0)))  booktypes, " +

                                            " (Select Distinct exchange,settlementno From(";

                        lcQuery = lcQuery + "Select Exchange, Settlementno From tmpattbltd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd.Exchange And  Settlementno = tmpattbltd.settlementno) And Not Exists(Select Settlementno From Settlement_work   Where RowNum<=5 and Exchange = tmpattbltd.Exchange And Booktype = tmpattbltd.Booktype) And Exists (select * from mbooks where tmpattbltd.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                            " Union All  Select Exchange, Settlementno From tmpattbltd_d  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And  Settlementno = tmpattbltd_d.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And Booktype = tmpattbltd_d.Booktype) And Exists (select * from mbooks where tmpattbltd_d.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd_d.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                           " Union All Select Exchange, Settlementno From Markettrd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = Markettrd.Exchange And  Settlementno = Markettrd.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = Markettrd.Exchange And Booktype = Markettrd.Booktype) And Exists (select * from mbooks where markettrd.exchange  in (MBOOKS.EXCHANGE) and markettrd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + ") Where Exchange Is Not Null Order BY Exchange," +
                            " Settlementno) sett, Mbooks ,Smbps Sbps Where exists(Select Distinct exchange,sett.Settlementno,booktypes.Booktype,'" + loVelmera.gcFirmnumber + "' AS FirmEAP ," + "'" + loVelmera.gcFinancialyear + "' AS Finyear,Sbps.masterdbname From(" + " Select Exchange, Settlementno From tmpattbltd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd.Exchange And  Settlementno = tmpattbltd.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = tmpattbltd.Exchange And Booktype = tmpattbltd.Booktype) And Exists (select * from mbooks where tmpattbltd.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                            " Union All  Select Exchange, Settlementno From tmpattbltd_d  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And  Settlementno = tmpattbltd_d.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = tmpattbltd_d.Exchange And Booktype = tmpattbltd_d.Booktype) And Exists (select * from mbooks where tmpattbltd_d.exchange  in (MBOOKS.EXCHANGE) and tmpattbltd_d.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + "" +

                            " Union All Select Exchange, Settlementno From Markettrd  Where Not Exists (Select Exchange From Settlement_work Where RowNum<=5 and Exchange = Markettrd.Exchange And  Settlementno = Markettrd.settlementno) And Not Exists(Select Settlementno From Settlement_work  Where RowNum<=5 and Exchange = Markettrd.Exchange And Booktype = Markettrd.Booktype) And Exists (select * from mbooks where markettrd.exchange  in (MBOOKS.EXCHANGE) and markettrd.bookType  in (marketbooktype)" + lcExchBookCond + ")" + lcSettlementfilter + ") Where booktypes.Exchange = Mbooks.Exchange And booktypes.Booktype = Mbooks.booktype) And Mbooks.Exchange=Sbps.Exchange";
                        break;

                    // Selections 88 and 89 return a fixed column set. FirmEAP, Finyear and
                    // FirmFolder come from loVelmera, Applicationfolder is 'Forcecalc', and the
                    // other named columns are empty strings, followed by settlement and database
                    // names. Settlement numbers come only from Markettrd, for exchanges with no
                    // Settlement_work row. Neither lcExchBookCond nor lcSettlementfilter is used.
                    case 88:
                        lcQuery = lcQuery + "Select '" + loVelmera.gcFirmnumber + "' As FirmEAP," + "'" + loVelmera.gcFinancialyear + "' As Finyear,'' As FocApp,'' As Procapp,'Forcecalc' As Applicationfolder,'" + loVelmera.gcFirmnumber + "' As FirmFolder,'' As Controlpath,'' As Acceptanceuno," +
                                              "'' As NotPermittedbooktype,Settlementno,Sharedatabasename,Masterdbname," +
                                              " Case When Not Exists (Select * From Settlement_work Where RowNum<=5 and Masterdbname = Sbps.Masterdbname And Hosting = Sbps.Hosting) Then 'Y' Else 'N' End As Firstfirmcheck," +
                                              " Case When Not Exists (Select * From Settlement_work  Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB') And Hosting = SBPs.Hosting) Then 'Y' Else 'N' End As CheckAppSvrExist," +
                                            " decode(SBPs.masterdbname,'CSEHOSTDB','Y','BSEHOSTDB'," +
                                            " Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'NSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'MSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'N') AS foci " +
                            " From (" + "Select Distinct Exchange,Settlementno From Markettrd Where Not Exists(Select Exchange,Settlementno From Settlement_work Where RowNum<=5 And Exchange = Markettrd.Exchange)) Sett,SMbps Sbps Where Sett.Exchange = Sbps.Exchange";
                        break;

                    // This builds the same column list, source and join as selection 88. The rest
                    // of the method also treats 88 and 89 alike, including the business-day
                    // message on an empty result.
                    case 89:
                        lcQuery = lcQuery + "Select '" + loVelmera.gcFirmnumber + "' As FirmEAP," + "'" + loVelmera.gcFinancialyear + "' As Finyear,'' As FocApp,'' As Procapp,'Forcecalc' As Applicationfolder,'" + loVelmera.gcFirmnumber + "' As FirmFolder,'' As Controlpath,'' As Acceptanceuno," +
                                              "'' As NotPermittedbooktype,Settlementno,Sharedatabasename,Masterdbname," +
                                              " Case When Not Exists (Select * From Settlement_work Where RowNum<=5 and Masterdbname = Sbps.Masterdbname And Hosting = Sbps.Hosting) Then 'Y' Else 'N' End As Firstfirmcheck," +
                                              " Case When Not Exists (Select * From Settlement_work  Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB') And Hosting = SBPs.Hosting) Then 'Y' Else 'N' End As CheckAppSvrExist," +
                                              "decode(SBPs.masterdbname,'CSEHOSTDB','Y','BSEHOSTDB'," +
                                            " Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'NSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'MSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'N') AS foci " +
                            " From (" + "Select Distinct Exchange,Settlementno From Markettrd Where Not Exists(Select Exchange,Settlementno From Settlement_work Where RowNum<=5 And Exchange = Markettrd.Exchange)) Sett,SMbps Sbps Where Sett.Exchange = Sbps.Exchange";

                        break;

                    // Selection 99 keeps Booktype in its Markettrd set. So its Firstfirmcheck and
                    // CheckAppSvrExist test Settlement_work per exchange, settlement and book
                    // type, rather than per master database and hosting as 88 and 89 do.
                    case 99:
                        lcQuery = lcQuery + "Select '" + loVelmera.gcFirmnumber + "' As FirmEAP," + "'" + loVelmera.gcFinancialyear + "' As Finyear,'' As FocApp,'' As Procapp,'Forcecalc' As Applicationfolder,'" + loVelmera.gcFirmnumber + "' As FirmFolder,'' As Controlpath,'' As Acceptanceuno,'' As NotPermittedbooktype,Settlementno,Sharedatabasename,Masterdbname," +
                                              " Case When Not Exists (Select Exchange,Settlementno,Booktype From Settlement_work Where RowNum<=5 and Masterdbname = Sbps.Masterdbname And Exchange = Sett.Exchange And Settlementno = Sett.Settlementno and Booktype = Sett.Booktype And Hosting = Sbps.Hosting) Then 'Y' Else 'N' End As Firstfirmcheck," +
                                              " Case When Not Exists (Select Exchange,Settlementno,Booktype  From Settlement_work Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB') And Exchange = Sett.Exchange And Booktype = Sett.Booktype And Hosting = SBPs.Hosting)  And  Not Exists (Select Exchange,Settlementno,Booktype  From Settlement_work Where RowNum<=5 and Masterdbname Not in('CSEHOSTDB','BSEHOSTDB','NSEHOSTDB','MSEHOSTDB') And  Exchange = Sett.Exchange And Settlementno = Sett.Settlementno And Hosting = SBPs.Hosting) Then 'Y' Else 'N' End As CheckAppSvrExist," +
                                            " decode(SBPs.masterdbname,'CSEHOSTDB','Y','BSEHOSTDB'," +
                                            " Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'NSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'MSEHOSTDB',Case When Exists(Select Stt_Setno From Ismtblsettlementstatus Where Ismtblsettlementstatus.STT_EX = 'BS' And Ismtblsettlementstatus.Stt_Co = 'NSE' And TRUNC(Ismtblsettlementstatus.Stt_Settdt) = '" + tdTransactiondate.ToString("dd-MMM-yyyy") + "' And Ismtblsettlementstatus.Stt_Setno = SETT.SETTLEMENTNO) Then 'N' Else 'Y' END," +
                                            " 'N') AS foci " +
                            " From (" + "Select Distinct Exchange,Settlementno,Booktype From Markettrd Where Not Exists(Select Exchange,Settlementno,Booktype From Settlement_work Where RowNum<=5 And Exchange = Markettrd.Exchange And Booktype = Markettrd.Booktype)) Sett,SMbps Sbps Where Sett.Exchange = Sbps.Exchange";
                        break;
                }

                // The adapter is stored on loVelmera, replacing any earlier one, so it stays
                // reachable after this call returns. It runs lcQuery exactly as built over gcConn.
                // A statement Oracle rejects surfaces as an exception from Fill and goes to the
                // catch.
                loVelmera.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcQuery, loVelmera.gcConn);

                // A fresh table is created on every call. On success the caller owns it; on the
                // null paths it is left for collection.
                loTranstable = new DataTable();

               // DbDataAdapter.Fill opens gcConn if it is closed and closes it again afterwards.
               // If the caller left it open, it stays open.
               loVelmera.moDataadapter.Fill(loTranstable);

                // Selection 60 is exempt from this branch. An empty result for 60 returns an empty
                // table with the "06|" message instead of null, so callers using 60 must check
                // Rows.Count themselves.
                if (loTranstable.Rows.Count == 0 && tnAngleselection != 60)
                {
                    // Only when both codes are given does the message name the exchange and the
                    // book type's name. Otherwise control drops to the generic messages further
                    // down.
                    if (tcExchangecode != string.Empty)
                    {
                        if ( tcBooktypecode != string.Empty)
                        {
                            // The lookup uses a Booktypecode filter quoted the same way as above.
                            // The first row's booktypename column, trimmed, goes into the message.
                            DataTable dtbooktypes = getbooktypelookup(1, tnDatasessionid, "Booktype", "Booktypecode ='" + (tcBooktypecode ?? string.Empty).Replace("'", "''") +
                            "'", "", "", 1,loVelmera);
                            // If the lookup returns null or no rows, this path closes the
                            // connection and returns null without setting gcErrormessage. The
                            // caller then sees whatever message was last set on loVelmera.
                            if (dtbooktypes == null || dtbooktypes.Rows.Count == 0)
                            {
                                if (loVelmera.gcConn.State == ConnectionState.Open)
                                {
                                    loVelmera.gcConn.Close();
                                }
                                // dtbooktypes may be null here, so the null-conditional Dispose
                                // avoids a second exception inside the try.
                                dtbooktypes?.Dispose();
                                return null;
                            }

                            // Selection 6 or -6 names the transaction date in the default DateTime
                            // format. Every other selection names tnSettlement; for example,
                            // exchange NSE, book name Equity and settlement 123 give "34| No
                            // records found in NSE-Equity-123#".
                            if (Math.Abs(tnAngleselection)== 6)
                            {
                                loVelmera.gcErrormessage = "34| No records found in " + tcExchangecode +
                                    "-" + Convert.ToString(dtbooktypes.Rows[0]["booktypename"]).Trim() +
                                    "-" + tdTransactiondate.ToString() + '#' + "";
                                
                            }
                            else
                            {
                                loVelmera.gcErrormessage = "34| No records found in " + tcExchangecode +
                                    "-" + Convert.ToString(dtbooktypes.Rows[0]["booktypename"]).Trim() +
                                    "-" + tnSettlement.ToString() + '#' + "";
                            }
                            // The lookup table is disposed here because only its name was needed.
                            // On this path the connection is left as the fill and the lookup left
                            // it.
                            dtbooktypes?.Dispose();
                            return null;
                        }
                    }

                    // This point is reached when at least one code is empty, since the both-codes
                    // case has already returned above.
                    if (tnAngleselection == 9 || tnAngleselection == 88 || tnAngleselection == 89)
                    {
                        // Selections 9, 88 and 89 get a message naming the transaction date in
                        // dd-MMM-yyyy form. All other selections get the generic RTM message.
                        loVelmera.gcErrormessage = "No records found in Business day mapping for transaction date :" + tdTransactiondate.ToString("dd-MMM-yyyy");

                    }
                    else
                    {
                        loVelmera.gcErrormessage = "No related records found in RTM files";
                    }

                    // The connection is closed before the null return, as on the other failure
                    // paths.
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }

                    return null;
                }
                else
                {
                    // On success the message carries the row count; for example, 12 rows give "06|
                    // Records fetched in settlementmaster.total records:12". The connection is not
                    // closed on this path.
                    loVelmera.gcErrormessage = "06| Records fetched in settlementmaster.total records:" + loTranstable.Rows.Count.ToString();
                    return loTranstable;
                }
            }

            catch (Exception ex)
            {
                // The catch reads a position from the stack trace to add to the message. The value
                // stays 0 when the trace has no ":line" text, as happens when line information is
                // not available.
                int lnLinenumber = 0;
                if (Regex.IsMatch(ex.StackTrace, @":line \d"))
                {
                    // A match at index 0 is ignored, so the number is read only when ":line"
                    // follows other trace text.
                    if (Regex.Match(ex.StackTrace, @":line \d").Index > 0)
                    {
                        // The second pattern captures all digits of the first ":line" occurrence,
                        // not just the single digit the first pattern required.
                        lnLinenumber = Convert.ToInt32(Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value);
                    }
                }

                // The message joins the "1001|-S Q L" prefix, the exception text, a new line, and
                // the method name from reflection with the extracted number. It replaces any
                // earlier gcErrormessage.
                loVelmera.gcErrormessage = "1001|-S Q L" + ex.Message + Environment.NewLine + " (" + MethodBase.GetCurrentMethod().Name + " " + lnLinenumber;
                // The log receives the stack trace, the new message, the firm number and the query
                // text built so far. That text is empty or partial if the exception came before
                // the switch finished.
                loVelmera.WriteToErrorLog("MACHINE", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, "-", lcQuery);

                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                // Every exception ends here as a null return with the connection closed if it was
                // open. Nothing is rethrown to the caller.
                return null;
            }
        }
    }
}
