/*
 * Builds and runs an Oracle query that totals contract amounts per firm and branch into
 * service-tax receivable (DR) and payable (CR) rows, and returns them as a DataTable.
 * getServicetaxPayable checks the connection held on loVelmera and binds the firm list and
 * financial year through BindList and named parameters. It then builds one of two SQL shapes,
 * depending on whether tcScripcharges is "TSP". Failures are written to loVelmera.gcErrormessage
 * and the error log, and null is returned. The finally block disposes and nulls loVelmera.gcConn
 * and moDataadapter after every call, so each call needs a freshly assigned open connection.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using System.Reflection;
using System.Diagnostics;
namespace AldeRia
{
    public  partial class ldclasslibrary : BLL.BllDisposable
    {
		/// <summary>
		/// Returns null when the connection is not open, when a 32-bit process runs on a 64-bit OS,
		/// or when anything throws; gcErrormessage then holds the reason. tcMultiFirm and
		/// tcTrxcharge are pipe-separated lists that BindList expands into bind parameters.
		/// </summary>
		public DataTable getServicetaxPayable(DateTime tdFromdate, DateTime tdTodate, string tcScripcharges,string tcTrxcharge,string tcSebiFees, string tcMultiFirm, string tcFinancialyear, Velmera.ldclasslibrary loVelmera)
        {
            // Declared outside the try so the catch block can log whatever SQL had been built
            // before the failure.
            String lcSQLStr = String.Empty;
            try
            {
                // Precondition: the caller opens the connection. This early return is inside the
                // try, so the finally block still disposes the connection.
                if (loVelmera.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "Connection is not open...";
                    return null;
                }
                // A 32-bit process on a 64-bit OS is rejected, and the connection is closed before
                // the null return.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    if(System.Environment.Is64BitProcess == false)
                    { 
                        loVelmera.gcErrormessage = "x86 platform detected on x64 machine...";

                        if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                            loVelmera.gcConn.Close();

                        return null;
                    }
                }
				

                using OracleCommand loCommand = new OracleCommand();
                loCommand.Connection = loVelmera.gcConn;
                // Binding by name is required because :fyear appears several times in the SQL, and
                // parameters are added in an order unrelated to where their placeholders appear;
                // positional binding would pair them wrongly.
                loCommand.BindByName = true;

                // Adds firm0, firm1, … as parameters and returns their placeholder text, which is
                // spliced into both IN clauses below. For example, "F1|F2|" binds two values and
                // yields ":firm0,:firm1".
                string lcFirmList = BindList(loCommand, "firm", tcMultiFirm);
                // In the TSP query :fyear feeds the exchange-rate function and the fyear column;
                // in the other query it also fills dbname.
                loCommand.Parameters.Add("fyear", OracleDbType.Varchar2, tcFinancialyear, ParameterDirection.Input);


                DataTable loDatatable = new DataTable();

                // The TSP query converts amounts with an exchange rate, takes tscperc from the
                // contract data and joins the rights table over a database link; the other query
                // uses a fixed rate and derives tscperc from wc_serviceTax.
                if (tcScripcharges == "TSP")
                {
                    lcSQLStr = "";

                    // firmcontracts takes fcpartycd as the party code for PERFORM and ADMIN party
                    // types and fctmpband for every other type. It keeps only REJECTED or APPROVED
                    // contracts of the listed firms whose truncated effective date falls
                    // inclusively within the range.
                    lcSQLStr += " WITH firmcontracts as( SELECT CASE ";
                    lcSQLStr += " WHEN tb.fcpartyty IN ('PERFORM', 'ADMIN') ";
                    lcSQLStr += " THEN tb.fcpartycd ";
                    lcSQLStr += "ELSE tb.fctmpband ";
                    lcSQLStr += " END AS partycd, ";
                    lcSQLStr += "tb.tpfirmcd AS tmpfirm, ";
                    lcSQLStr += "tb.fcparty AS party, ";
                    lcSQLStr += "tb.fpstype AS fpstype, ";
                    lcSQLStr += "tb.tmpbranchcd, ";
                    lcSQLStr += "tb.fcverified AS verified, tb.fcamount AS amount ";
                    lcSQLStr += "FROM firmcontract tb ";
                    lcSQLStr += " WHERE tb.fcverified IN ('REJECTED','APPROVED') ";
                    lcSQLStr += " AND tb.tpfirmcd IN (" + lcFirmList + ") ";
                    // Dates are embedded as day-first literals and read back with the dd/mm/yyyy
                    // mask, so only the calendar day of each bound matters.
                    lcSQLStr += " AND Trunc(tb.fceffectfrdt) BETWEEN  TO_DATE('" + tdFromdate.ToString("dd/MM/yyyy") + "', 'dd/mm/yyyy') AND  TO_DATE('" + tdTodate.ToString("dd/MM/yyyy") + "', 'dd/mm/yyyy')),";                 
                    // firmcontractvoucher pairs contract data with firmcontracts on firm, party
                    // code and party. tscperc defaults to 0, and exchrate is today's INR TTBUY
                    // rate for the firm and year, falling back to 1 when the function returns
                    // null.
                    lcSQLStr += " firmcontractvoucher as (  ";
                    lcSQLStr += "select partycd as partycd,";
                    lcSQLStr += "tmpfirm as tmpfirm,";
                    lcSQLStr += "party as party,";
                    lcSQLStr += "fpstype as fpstype,";
                    lcSQLStr += "tmpbranchcd as branchcode, NVL(app_tsc_contract_data.tscperc,0) AS tscperc,";
                    lcSQLStr += "verified as verified, amount, servicetax, NVL(geteffexchangerate(trunc(sysdate),:fyear,tpfirmcd,'INR','TTBUY'),1) AS exchrate";
                    lcSQLStr += " from app_tsc_contract_data,firmcontracts" ;
                    lcSQLStr += " WHERE tpfirmcd = firmcontracts.tmpfirm ";
                    lcSQLStr += " and firmcontracts.partycd = partycd ";
                    lcSQLStr += " and firmcontracts.party = party ";                    
                    lcSQLStr += " AND app_tsc_contract_data.tpfirmcd IN (" + lcFirmList + ")),";                   
                    // Every voucher row is tagged 'DOM'; FirmList below sums only rows with that
                    // tag.
                    lcSQLStr += " account  as (SELECT  tmpfirm ,partycd,party,fpstype,branchcode, tscperc, 'DOM' AS accountname, exchrate, servicetax, amount, verified FROM firmcontractvoucher)," ;

                    // Scrip rows carry zero amount and servicetax and the name SCRIPCHARGES, so
                    // the DOM filter in FirmList leaves them out of the totals.
                    lcSQLStr += "scripcharges AS (SELECT  tmpfirm,  partycd,party, fpstype, branchcode, 'SCRIPCHARGES'  AS accountname ,0 as servicetax , 0 as amount, '0' as tscperc, 1 as exchrate FROM firmcontractvoucher where '150' = 150  ),";
                    lcSQLStr += "tradedata        AS (SELECT tmpfirm,branchcode,tscperc,partycd,party,accountname,exchrate,servicetax,amount,verified FROM account ),";
					lcSQLStr += " tradedata1 as ( SELECT tmpfirm,branchcode,tscperc,partycd,party,accountname,exchrate,servicetax,amount,verified FROM tradedata ),";
					lcSQLStr += " scripchaardss as ( SELECT tmpfirm,branchcode,tscperc,partycd,party,accountname,exchrate,servicetax,amount FROM scripcharges) ,";

                    // Stacks the DOM rows with the scrip rows. The scrip rows are joined back to
                    // firmcontractvoucher on firm, branch, party code and party to pick up
                    // verified and tscperc.
                    lcSQLStr += " PayableReceivable as (SELECT tradedata1.verified, tradedata1.tmpfirm,tradedata1.branchcode, tradedata1.tscperc,";
					lcSQLStr += " tradedata1.partycd ,tradedata1.party  , tradedata1.accountname  , tradedata1.exchrate   , tradedata1.servicetax  , tradedata1.amount ";
                    lcSQLStr += " FROM tradedata1 ";                    
                    lcSQLStr += " UNION ALL ";
                    lcSQLStr += " SELECT firmcontractvoucher.verified,scripchaardss.tmpfirm,scripchaardss.branchcode , firmcontractvoucher.tscperc,";
					lcSQLStr += " scripchaardss.partycd , scripchaardss.party , scripchaardss.accountname ,scripchaardss.exchrate   , scripchaardss.servicetax  , scripchaardss.amount";
                    lcSQLStr += " FROM scripchaardss ,firmcontractvoucher WHERE scripchaardss.tmpfirm=firmcontractvoucher.tmpfirm and ";
                    lcSQLStr += " scripchaardss.branchcode=firmcontractvoucher.branchcode and firmcontractvoucher.partycd=scripchaardss.partycd and firmcontractvoucher.party=scripchaardss.party ),";

                    // Groups non-rejected DOM rows by firm, branch, tscperc, servicetax and the
                    // rights columns. payamt is the sum of amount × exchrate, and a null exchrate
                    // contributes 0, so amounts 100 and 50 at rate 1 give 150. The same groups are
                    // emitted twice, once labelled PAYABLE and once RECEIVABLE, with identical
                    // sums.
                    lcSQLStr += " FirmList  as ( SELECT  RightDetails.lsdbname as lsdbname, Right.tmpfirm AS tmpfirm,Right.branchcode, Right.servicetax, "; 
                    lcSQLStr += "count(distinct nvl(partycd,party)) as uparty ,Right.tscperc,RightDetails.fyeardata,";
                    lcSQLStr += " sum(CASE WHEN(exchrate) IS NULL THEN 0 ";
					lcSQLStr += " ELSE nvl(amount,0)*exchrate END) AS payamt , 'SERVICE TAX PAYABLE' AS accountname,count(nvl(partycd,party)) as cnt FROM ";
                    lcSQLStr += " PayableReceivable  Right, sbdlfinmak1_rights@SBDL RightDetails  WHERE partycd||party = ";
                    lcSQLStr += "Right.partycd || Right.party  AND Right.accountname = 'DOM'and Right.verified!='REJECTED'   GROUP BY  Right.tmpfirm,Right.branchcode,RightDetails.lsdbname, Right.tscperc ,Right.servicetax,RightDetails.fyeardata";  
                    lcSQLStr += " UNION ALL ";
                    lcSQLStr += " SELECT RightDetails.lsdbname as lsdbname, Right.tmpfirm AS tmpfirm,Right.branchcode, Right.servicetax, count(distinct nvl(partycd,party)) as uparty,Right.tscperc,RightDetails.fyeardata,sum(CASE WHEN(exchrate) IS NULL THEN 0 ELSE nvl(amount,0)*exchrate END), ";
                    lcSQLStr += "'SERVICE TAX RECEIVABLE' AS accountname,count(nvl(partycd,party)) as cnt FROM  PayableReceivable  Right,sbdlfinmak1_rights@SBDL RightDetails WHERE partycd||party =";
                    lcSQLStr += "Right.partycd || Right.party  AND Right.accountname = 'DOM' and Right.verified!='REJECTED'  ";
                    lcSQLStr += " GROUP BY  Right.tmpfirm,Right.branchcode,RightDetails.lsdbname  ,Right.tscperc ,Right.servicetax,RightDetails.fyeardata),";

                    // Receivable rows are debits with amount = abs(SUM(payamt)), so a total of
                    // -150 becomes 150. Groups with zero servicetax or non-positive tscperc are
                    // dropped. The columns must match payable in count and order for the final
                    // UNION ALL of SELECT *.
                    lcSQLStr += " receivable       AS ";
                    lcSQLStr += " (SELECT  b.lsdbname as dbname ,b.tmpfirm AS tmpfirm ,'' AS partycd,'' AS party, Coalesce(b.branchcode,'') AS branchcode  , b.accountname AS accountname  , null      AS transactionreference, 'DR' AS drcr,  abs(nvl(SUM(b.payamt),0)) AS amount,:fyear AS fyear,'' AS valueprovided ,'' AS taxprovided, b.tscperc AS tscperc,  b.fyeardata as fyearname ,b.servicetax as servicetax, '' AS party_or_receivable, '' AS phoneno";
                    lcSQLStr += " FROM   FirmList b ";

                    lcSQLStr += " WHERE b.servicetax != 0 AND b.tscperc>0 AND b.accountname ='SERVICE TAX RECEIVABLE'  GROUP BY b.lsdbname, b.tmpfirm ,b.branchcode ,b.accountname,b.tscperc,b.servicetax,b.fyeardata),";

                    // Mirror of receivable for the PAYABLE groups, marked CR.
                    lcSQLStr += " payable          AS ";
                    lcSQLStr += " (SELECT  b.lsdbname as dbname ,b.tmpfirm AS tmpfirm,'' AS partycd,'' AS party, Coalesce(b.branchcode,'') AS branchcode  , b.accountname AS accountname   ,NULL AS transactionreference, 'CR' AS drcr, abs(nvl(SUM(b.payamt),0)) AS amount,:fyear AS fyear,'' AS valueprovided  ,'' AS taxprovided , b.tscperc AS tscperc, b.fyeardata as fyearname ,b.servicetax as servicetax,'' AS party_or_receivable, '' AS phoneno ";
                    lcSQLStr += " FROM   FirmList b ";

                    lcSQLStr += " WHERE b.servicetax != 0 AND b.tscperc>0 AND b.accountname ='SERVICE TAX PAYABLE'GROUP BY b.lsdbname,b.tmpfirm ,b.branchcode ,b.accountname,b.tscperc,b.servicetax,b.fyeardata) ";

                    // Both sets are combined without removing duplicates, so each qualifying group
                    // normally yields one DR and one CR row of equal amount.
                    lcSQLStr += "SELECT * FROM receivable ";
                    lcSQLStr += "UNION ALL ";
                    lcSQLStr += "SELECT * FROM payable ";

                }
                else
                {
                    // Non-TSP query: DOM rows use a fixed rate of 1, and tscperc is derived from
                    // wc_serviceTax instead of the contract data.
                    lcSQLStr = "";

                    // The trx, scrip and SEBI-fee parameters are added only here because only this
                    // query references them; trxlist0, trxlist1, … fill three IN clauses.
                    string lcTrxList = BindList(loCommand, "trxlist", tcTrxcharge);
                    loCommand.Parameters.Add("scrip", OracleDbType.Varchar2, tcScripcharges, ParameterDirection.Input);
                    loCommand.Parameters.Add("sebifee", OracleDbType.Varchar2, tcSebiFees, ParameterDirection.Input);

                    // Same contract filter as the TSP branch: party code by party type, verified
                    // status, firm list and an inclusive effective-date range.
                    lcSQLStr += " WITH firmcontracts as( SELECT CASE ";
                    lcSQLStr += " WHEN tb.fcpartyty IN ('PERFORM', 'ADMIN') ";
                    lcSQLStr += " THEN tb.fcpartycd ";
                    lcSQLStr += "ELSE tb.fctmpband ";
                    lcSQLStr += " END AS partycd, ";
                    lcSQLStr += "tb.tpfirmcd AS tmpfirm, ";
                    lcSQLStr += "tb.fcparty AS party, ";
                    lcSQLStr += "tb.fpstype AS fpstype, ";
                    lcSQLStr += "tb.tmpbranchcd, ";
                    lcSQLStr += "tb.fcverified AS verified, tb.fcamount AS amount ";
                    lcSQLStr += "FROM firmcontract tb ";
                    lcSQLStr += " WHERE tb.fcverified IN ('REJECTED','APPROVED') ";
                    lcSQLStr += " AND tb.tpfirmcd IN (" + lcFirmList + ") ";
                    lcSQLStr += " AND Trunc(tb.fceffectfrdt) BETWEEN  TO_DATE('" + tdFromdate.ToString("dd/MM/yyyy") + "', 'dd/mm/yyyy') AND  TO_DATE('" + tdTodate.ToString("dd/MM/yyyy") + "', 'dd/mm/yyyy')),";
                    // Unlike firmcontractvoucher, tradecharges carries no tscperc or exchange
                    // rate.
                    lcSQLStr += " tradecharges as (  ";
                    lcSQLStr += "select partycd as partycd,";
                    lcSQLStr += "tmpfirm as tmpfirm,";
                    lcSQLStr += "party as party,";
                    lcSQLStr += "fpstype as fpstype,";
                    lcSQLStr += "tmpbranchcd as branchcode, ";
                    lcSQLStr += "verified as verified, amount, servicetax";
                    lcSQLStr += " from app_tsc_contract_data,firmcontracts";
                    lcSQLStr += " WHERE tpfirmcd = firmcontracts.tmpfirm ";
                    lcSQLStr += " and firmcontracts.partycd = partycd ";
                    lcSQLStr += " and firmcontracts.party = party ";
                    lcSQLStr += " AND app_tsc_contract_data.tpfirmcd IN (" + lcFirmList + ")),";
                    lcSQLStr += " account  as (SELECT  tmpfirm ,partycd,party,fpstype,branchcode,  'DOM' AS accountname, verified, amount, servicetax  FROM tradecharges),";
                   
                    lcSQLStr += "scripcharges AS (SELECT  tmpfirm,  partycd,party, fpstype, branchcode, accountname,0 as servicetax,0 as amount from ";
                    // Each tradecharges row is crossed with the charge codes of type :scrip and
                    // then matched by type to take that code's chargename as accountname. Two
                    // codes of that type would therefore multiply the rows.
                    lcSQLStr += " (SELECT wc_chargecode.chargetype as type, tmpfirm,partycd,party, fpstype, branchcode FROM tradecharges,wc_chargecode WHERE  wc_chargecode.chargetype=:scrip) scripcharges,"; 
                    lcSQLStr += " (SELECT wc_chargecode.chargename as accountname,wc_chargecode.chargetype as type from WC_CHARGECODE WHERE wc_chargecode.chargetype= :scrip )Y where scripcharges.type =y.type),";
                   
                    // Same construction for every charge type in the trx list; these rows also
                    // carry zero amount and servicetax.
                    lcSQLStr += "trxcharges AS (SELECT  tmpfirm,  partycd,party, fpstype, branchcode, accountname,0 as servicetax,0 as amount from";
                    lcSQLStr += " (SELECT wc_chargecode.chargetype as type, tmpfirm,partycd,party, fpstype, branchcode FROM tradecharges,wc_chargecode WHERE  wc_chargecode.chargetype IN (" + lcTrxList + ")) trxcharges,";
                    lcSQLStr += " (SELECT wc_chargecode.chargename as accountname,wc_chargecode.chargetype as type from WC_CHARGECODE WHERE wc_chargecode.chargetype IN (" + lcTrxList + ") )Z where trxcharges.type =Z.type),";
                   
                    lcSQLStr += "tradedata        AS (SELECT tmpfirm,branchcode,partycd,party,accountname,verified,amount,servicetax FROM account ),";
					lcSQLStr += " tradedata1 as ( SELECT tmpfirm,branchcode,partycd,party,accountname,verified,amount,servicetax from tradedata),";
					lcSQLStr += " scripcharges1 as ( SELECT tmpfirm,branchcode,partycd,party,accountname from scripcharges)," ;
					lcSQLStr += " trxcharges1 as ( SELECT tmpfirm,branchcode,partycd,party,accountname from trxcharges),";

                    // DOM rows get rate 1. Scrip and trx rows get amount 0 and rate 0, and their
                    // accountname is a charge name rather than 'DOM', so FirmList does not count
                    // them.
                    lcSQLStr += " PayableReceivable as (SELECT tradedata1.verified, tradedata1.tmpfirm,tradedata1.branchcode,1 as exchangerate,";
					lcSQLStr += " tradedata1.partycd ,tradedata1.party  , tradedata1.accountname ,tradedata1.amount, 1 as rate , tradedata1.servicetax";
                    lcSQLStr += " FROM tradedata1 ";
                    lcSQLStr += " UNION ALL ";
                    lcSQLStr += " SELECT tradecharges.verified,scripcharges1.tmpfirm,scripcharges1.branchcode ,1 as exchangerate,";
					lcSQLStr += " scripcharges1.partycd , scripcharges1.party , scripcharges1.accountname , 0 as amount, 0 as rate,0 as servicetax";
                    lcSQLStr += " FROM scripcharges1 ,tradecharges WHERE scripcharges1.tmpfirm=tradecharges.tmpfirm and ";
                    lcSQLStr += " scripcharges1.branchcode=tradecharges.branchcode and tradecharges.partycd=scripcharges1.partycd and tradecharges.party=scripcharges1.party ";
                    lcSQLStr += " UNION ALL ";
                    lcSQLStr += " SELECT tradecharges.verified,trxcharges1.tmpfirm,trxcharges1.branchcode  ,1 as exchangerate,";
					lcSQLStr += " trxcharges1.partycd ,trxcharges1.party , trxcharges1.accountname ,0 as amount, 0 as rate,0 as servicetax";
                    lcSQLStr += " FROM trxcharges1 ,tradecharges WHERE trxcharges1.tmpfirm=tradecharges.tmpfirm and ";
                    lcSQLStr += " trxcharges1.branchcode=tradecharges.branchcode and tradecharges.partycd=trxcharges1.partycd and tradecharges.party=trxcharges1.party ),";

                    // Groups non-rejected DOM rows by firm, branch and servicetax. With rate 1,
                    // payamt is the plain sum of amounts, so 200 and -30 give 170. As in the TSP
                    // query, each group appears once as PAYABLE and once as RECEIVABLE.
                    lcSQLStr += " FirmList  as ( SELECT Right.tmpfirm  AS tmpfirm,Right.branchcode, Right.servicetax,count(distinct nvl(partycd,party)) as uparty, ";
                    lcSQLStr += " sum(CASE WHEN(rate) IS NULL THEN 0 ";
					lcSQLStr += " ELSE nvl(amount,0)*rate END) AS payamt , 'SERVICE TAX PAYABLE' AS accountname,count(nvl(partycd,party)) as cnt FROM ";
                    lcSQLStr += " PayableReceivable  Right  WHERE Right.partycd || Right.party = ";
                    lcSQLStr += "Right.partycd || Right.party  AND Right.accountname = 'DOM'and Right.verified!='REJECTED'  GROUP BY  Right.tmpfirm,Right.branchcode ,Right.servicetax";
                    lcSQLStr += " UNION ALL ";
                    lcSQLStr += " SELECT  Right.tmpfirm AS tmpfirm,Right.branchcode, Right.servicetax, count(distinct nvl(partycd,party)) as uparty,sum(CASE WHEN(rate) IS NULL THEN 0 ELSE nvl(amount,0)*rate END), ";
                    lcSQLStr += "'SERVICE TAX RECEIVABLE' AS accountname,count(nvl(partycd,party)) as cnt FROM  PayableReceivable  Right  WHERE Right.partycd || Right.party =";
                    lcSQLStr += "Right.partycd || Right.party  AND Right.accountname = 'DOM' and Right.verified!='REJECTED'  ";
                    lcSQLStr += " GROUP BY  Right.tmpfirm,Right.branchcode ,Right.servicetax),";
                   
                    lcSQLStr += " receivable       AS ";
                    // dbname and fyear both take :fyear, and fyearname takes the firm code.
                    // tscperc is servicetax times the average amount of the wc_serviceTax rows
                    // whose servname is in the trx list, the SEBI fee or the scrip charge. For
                    // example, servicetax 2 with amounts 10 and 20 gives 2 × 15 = 30.
                    lcSQLStr += " (SELECT :fyear AS dbname ,b.tmpfirm AS tmpfirm , Coalesce(b.branchcode,'') AS branchcode  , b.accountname AS accountname  , null      AS transactionreference, 'DR' AS drcr,  abs(nvl(SUM(b.payamt),0)) AS amount,:fyear AS fyear,'' AS valueprovided ,'' AS taxprovided, servicetax * (select sum(amount)/COUNT(amount) from wc_serviceTax where servname in (" + lcTrxList + ",:sebifee,:scrip)) AS tscperc,  tmpfirm as fyearname ,b.servicetax as servicetax ";
                    lcSQLStr += " FROM   FirmList b ";
                   
                    // Only groups with non-zero servicetax are kept; there is no tscperc filter
                    // here, unlike the TSP query.
                    lcSQLStr += " WHERE b.servicetax != 0 AND b.accountname ='SERVICE TAX RECEIVABLE'  GROUP BY b.tmpfirm ,b.branchcode ,b.accountname,b.servicetax),";

                    lcSQLStr += " payable          AS ";
                    // Credit-side mirror of receivable with the same column list, so the union
                    // below lines up.
                    lcSQLStr += " (SELECT :fyear AS dbname ,b.tmpfirm AS tmpfirm,Coalesce(b.branchcode,'') AS branchcode  , b.accountname AS accountname   ,NULL AS transactionreference, 'CR' AS drcr, abs(nvl(SUM(b.payamt),0)) AS amount,:fyear AS fyear,'' AS valueprovided  ,'' AS taxprovided , servicetax * (select sum(amount)/COUNT(amount) from wc_serviceTax where servname in (" + lcTrxList + ",:sebifee,:scrip)) AS tscperc, tmpfirm as fyearname ,b.servicetax as servicetax ";
                    lcSQLStr += " FROM   FirmList b ";

                    lcSQLStr += " WHERE b.servicetax != 0 AND b.accountname ='SERVICE TAX PAYABLE'GROUP BY  b.tmpfirm ,b.branchcode ,b.accountname,b.servicetax) ";

                    lcSQLStr += "SELECT * FROM receivable ";
                    lcSQLStr += "UNION ALL ";
                    lcSQLStr += "SELECT * FROM payable ";

                }
                // Fill runs on a connection that is already open, and the adapter leaves it open
                // afterwards, hence the explicit close below.
                loCommand.CommandText = lcSQLStr;
                loVelmera.moDataadapter = new OracleDataAdapter(loCommand);
                loVelmera.moDataadapter.Fill(loDatatable);
                // On success gcErrormessage is also set, here to the row count, for example "Data
                // found in DataTable :3". Callers cannot treat a non-empty message as an error.
                loVelmera.gcErrormessage = "Data found in DataTable :" + (loDatatable.Rows.Count).ToString();

                // Closing here is followed by disposal in the finally block; the connection cannot
                // be reopened through loVelmera afterwards.
                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                    loVelmera.gcConn.Close();

                lcSQLStr = null;
                // ToTable copies the default view into a new table; no filter or sort is set, so
                // the rows are the filled rows.
                return loDatatable.DefaultView.ToTable();
            }
            catch (Exception ex)
            {
                // The line number is found only when the stack trace contains ":line N" text;
                // otherwise lcLinenumber stays empty. The first regex accepts any "line" word, and
                // the second extracts the digits.
                string lcLinenumber = string.Empty;
                if (Regex.IsMatch(ex.StackTrace, @"line\s*\d*"))
                {
                    int lnIndex = Regex.Match(ex.StackTrace, @"line\s*\d*").Index;
                    if (lnIndex > 0)
                        lcLinenumber = Regex.Match(ex.StackTrace, @":line (\d+)").Groups[1].Value;
                }
                loVelmera.gcErrormessage = "Error Trace :" + ex.Message + Environment.NewLine + "Method Name :" + MethodBase.GetCurrentMethod().Name + "Line Number : " + lcLinenumber;
                // The log entry receives the method name, stack trace, composed message, firm list
                // and the SQL built so far, which may be partial or empty.
                loVelmera.WriteToErrorLog("getServicetaxPayable", ex.StackTrace, loVelmera.gcErrormessage, tcMultiFirm, "false", lcSQLStr);

                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                    loVelmera.gcConn.Close();

                return null;
            }
            finally
            {
                // This block runs after every return above, including the early ones. It disposes
                // and nulls the shared adapter and connection, so the caller must assign a new
                // open gcConn before calling again.
                if (loVelmera.moDataadapter != null)
                    loVelmera.moDataadapter.Dispose();
                loVelmera.moDataadapter = null;
                if (loVelmera.gcConn != null)
                    loVelmera.gcConn.Dispose();
                loVelmera.gcConn = null;
            }
        }

        /// <summary>
        /// Trims trailing whitespace, drops one trailing pipe and splits on '|'. Each item is bound
        /// as a Varchar2 named prefix plus index, and the method returns the placeholders joined by
        /// commas. "A|B|" binds A and B and returns ":firm0,:firm1" for prefix firm. Empty or
        /// whitespace-only input binds nothing and returns "". Items are not trimmed, so "A| B"
        /// binds " B". tcList must not be null.
        /// </summary>
        private static string BindList(OracleCommand loCommand, string tcPrefix, string tcList)
        {
            string lcList = tcList.TrimEnd();
            if (lcList.EndsWith("|"))
                lcList = lcList.Substring(0, lcList.Length - 1);
            string[] laItems = lcList.Length == 0 ? new string[0] : lcList.Split('|');
            string[] laNames = new string[laItems.Length];
            for (int i = 0; i < laItems.Length; i++)
            {
                laNames[i] = ":" + tcPrefix + i;
                loCommand.Parameters.Add(tcPrefix + i, OracleDbType.Varchar2, laItems[i], ParameterDirection.Input);
            }
            return string.Join(",", laNames);
        }
    }
}
