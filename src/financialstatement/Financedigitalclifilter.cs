/*
 * Builds an Oracle SQL query over the general ledger, client and custom-code tables, runs it on
 * the caller's open connection, and turns each returned account into one row of a digital
 * statement or margin dispatch list. The caller's flags choose the query shape: angle 1 selects
 * statement balances, while any other angle selects margin balances, optionally folding secondary
 * codes into a primary client. Branch, family and exchange filters are first built as SQL
 * fragments and then spliced into every union leg. The result rows carry a PDF path built from the
 * provider, account and end date, and whether that file exists on disk. Whatever the outcome, the
 * finally block disposes the caller's adapter and connection and sets both to null, so the same
 * object needs a new connection before another call.
 */
using System;
using System.Data;
using System.Reflection;
using Oracle.ManagedDataAccess.Client;
using BLL;
using System.Data.Common;
using System.Text.RegularExpressions;
using System.IO;


namespace financialstatement
{
    public partial class financestmt : BllDisposable
    {
        /// <summary>
        /// Returns a new table of dispatch rows, or null after writing the reason into
        /// loVelmera.gcErrormessage; null comes back for a closed connection, a 32-bit process on a
        /// 64-bit OS, an empty result or any exception. tnAngleselection 1 gives statement rows and
        /// every other value gives margin rows. tnParticularexchange 1 limits ledger rows to
        /// tcExchangecode. tnPrintacctwithouttran 0 adds opening-balance legs. tnMergeclientmargin
        /// 1 merges secondary codes. tnIgnoreinactiveclient 1 drops inactive clients. tnOnlyclients
        /// 1 drops CL-type clients. tnSortorder 1 sorts by branch first.
        /// </summary>
        public DataTable Financedigitalclifilter(Velmera.ldclasslibrary loVelmera,
            string tcClientFilter,
            int tnSortorder,
            DateTime tdStartdate,
            DateTime tdEnddate,
            int tnOnlyclients,
            int tnAngleselection,
                                 string tcClientnamefilter,
             string tcDigitalprovider,
            string tcFilepath,
            AldeRia.ldclasslibrary loAldeRia,
            int tnParticularexchange,
            string tcExchangecode,

            int tnMergeclientmargin,
            int tnPrintacctwithouttran,
            int tnIgnoreinactiveclient)
        {
            // Declared outside the try so the catch block can pass whatever statement was last
            // built to the error log.
            string cStmt = string.Empty;


            try
            {
                // The caller must open gcConn before the call. Even on this early return, the
                // finally block still disposes the connection and sets it to null.
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "Standard Connection not established. Unable to proceed";
                    return null;
                }

                // Only a 32-bit process on a 64-bit OS is refused here; a 32-bit OS, or a 64-bit
                // process on a 64-bit OS, carries on.
                if (System.Environment.Is64BitOperatingSystem)
                {
                    if (System.Environment.Is64BitProcess == false)
                    {
                        loVelmera.gcErrormessage = "Cannot proceed, using Oracle 64 bit client and 32 bit windows is unsupported. To proceed, install 32 bit client";
                        if (loVelmera.gcConn.State == ConnectionState.Open)
                        {
                            loVelmera.gcConn.Close();
                        }
                        return null;
                    }
                }


                // Each fragment starts empty, so when no branch restriction applies, concatenating
                // it into the SQL adds nothing. cDpbranchfilter is used only in the dp_account leg
                // of the margin query.
                string cSubbranchfilter = "";
                string cFamilyfilter = "";
                string cDpbranchfilter = "";
                string cParticularexchange = "";
                string cAcctfilter = "";

                // Branch-level restriction applies only when the branch id starts with "0" and is
                // not exactly "0". Any other id leaves all branch and family fragments empty, so
                // the query covers every branch. An empty gcBranchid makes Substring throw, and
                // that exception ends in the catch block.
                if (loVelmera.gcBranchid.Substring(0, 1) == "0")
                {
                    if (loVelmera.gcBranchid != "0")
                    {
                        // gnSubho 1 builds OR lists over several sub-branches; otherwise a single
                        // equality on gcBranchcode is used.
                        if (loVelmera.gnSubho == 1)
                        {
                            int lnCounter = 0;

                            // Opening with "(1=2" lets every entry be appended as " or ..."
                            // without special-casing the first one; the group only becomes true
                            // when some real branch matches.
                            cSubbranchfilter = " and (1=2 ";
                            cAcctfilter = " and (1=2 ";
                            cDpbranchfilter = " and (1=2 ";

                            // The loop stops early at the first blank entry after the current one
                            // and closes the parenthesis there. For gaSubbranchho {"B1","B2",""},
                            // Length is 3, so it visits indexes 0 and 1. Index 0 adds B1 and sees
                            // "B2", so it appends " or 1=2 ". Index 1 adds B2 and sees "", so it
                            // appends " or 1=2) " and breaks.
                            for (lnCounter = 0; lnCounter < loVelmera.gaSubbranchho.Length - 1; lnCounter++)
                            {
                                cSubbranchfilter = cSubbranchfilter + " or branch_code = '" + loVelmera.gaSubbranchho[lnCounter] + "'";
                                cAcctfilter = cAcctfilter + " or branchcode = '" + loVelmera.gaSubbranchho[lnCounter] + "'";
                                cDpbranchfilter = cDpbranchfilter + " or branch_code = '" + loVelmera.gaSubbranchho[lnCounter] + "'";

                                // The bounds test comes first, so the [lnCounter + 1] lookup is
                                // only reached while that index is inside the array.
                                if (lnCounter + 1 <= loVelmera.gaSubbranchho.Length - 1 && loVelmera.gaSubbranchho[lnCounter + 1].Trim() != string.Empty)
                                {
                                    cSubbranchfilter = cSubbranchfilter + " or 1=2 ";
                                    cAcctfilter = cAcctfilter + " or 1=2 ";
                                    cDpbranchfilter = cDpbranchfilter + " or 1=2 ";
                                }
                                else
                                {
                                    cSubbranchfilter = cSubbranchfilter + " or 1=2) ";
                                    cAcctfilter = cAcctfilter + " or 1=2) ";
                                    cDpbranchfilter = cDpbranchfilter + " or 1=2) ";
                                    break;
                                }
                            }
                            // A family-style restriction over gaSubbranchcode is added only when
                            // at least one of these eight flags is 1. It is built inside the
                            // sub-branch case, so it is ANDed on top of the sub-branch list.
                            if (loVelmera.gnFamilyfilter == 1 || loVelmera.gnSubFamilyfilter == 1 || loVelmera.gnDealerfilter == 1 ||
                                 loVelmera.gnTeamleaderfilter == 1 || loVelmera.gnIntroducerfilter == 1 || loVelmera.gnRelationshipfilter == 1
                                || loVelmera.gnCurDealerfilter == 1 || loVelmera.gnCrossdealerfilter == 1)
                            {
                                lnCounter = 0;
                                // Uses the same "(1=2 or ..." pattern as the branch lists. With
                                // gaSubbranchcode {"F1",""} and gnFamilyfilter 1, the text becomes
                                // " and (1=2  or parent_code = 'F1' or 1=2)".
                                cFamilyfilter = cFamilyfilter + " and (1=2 ";

                                for (lnCounter = 0; lnCounter <= loVelmera.gaSubbranchcode.Length - 1; lnCounter++)
                                {
                                    // Only the first flag set in this chain picks the column:
                                    // family, sub-family, dealer, current dealer, cross dealer,
                                    // team leader, introducer. The final else is reached only when
                                    // none of those is 1, which under the guard above means
                                    // gnRelationshipfilter is 1. The cross-dealer case matches
                                    // either dealer_code or intro_br.
                                    if (loVelmera.gnFamilyfilter == 1)
                                    {
                                        cFamilyfilter = cFamilyfilter + " or parent_code = '" + loVelmera.gaSubbranchcode[lnCounter] + "'";
                                    }
                                    else if (loVelmera.gnSubFamilyfilter == 1)
                                    {
                                        cFamilyfilter = cFamilyfilter + " or intro_code = '" + loVelmera.gaSubbranchcode[lnCounter] + "'";
                                    }
                                    else if (loVelmera.gnDealerfilter == 1)
                                    {
                                        cFamilyfilter = cFamilyfilter + " or dealer_code = '" + loVelmera.gaSubbranchcode[lnCounter] + "'";
                                    }
                                    else if (loVelmera.gnCurDealerfilter == 1)
                                    {
                                        cFamilyfilter = cFamilyfilter + " or cura_dealer_code = '" + loVelmera.gaSubbranchcode[lnCounter] + "'";
                                    }
                                    else if (loVelmera.gnCrossdealerfilter == 1)
                                    {
                                        cFamilyfilter = cFamilyfilter + " or dealer_code = '" + loVelmera.gaSubbranchcode[lnCounter] + "' or intro_br = '" + loVelmera.gaSubbranchcode[lnCounter] + "'";
                                    }
                                    else if (loVelmera.gnTeamleaderfilter == 1)
                                    {
                                        cFamilyfilter = cFamilyfilter + " or team_lead_code = '" + loVelmera.gaSubbranchcode[lnCounter] + "'";
                                    }
                                    else if (loVelmera.gnIntroducerfilter == 1)
                                    {
                                        cFamilyfilter = cFamilyfilter + " or intro_br = '" + loVelmera.gaSubbranchcode[lnCounter] + "'";
                                    }
                                    else
                                    {
                                        cFamilyfilter = cFamilyfilter + " or sub_broker = '" + loVelmera.gaSubbranchcode[lnCounter] + "'";
                                    }
                                    // A following blank code closes the parenthesis and ends the
                                    // list. A following non-blank code keeps the group open with
                                    // another " or 1=2".
                                    if (lnCounter + 1 <= loVelmera.gaSubbranchcode.Length - 1)
                                    {
                                        if (loVelmera.gaSubbranchcode[lnCounter + 1].Trim() != string.Empty)
                                        {
                                            cFamilyfilter = cFamilyfilter + " or 1=2";
                                        }
                                        else
                                        {
                                            cFamilyfilter = cFamilyfilter + " or 1=2)";
                                            break;
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            // Without sub-branch mode, the three fragments reduce to one equality
                            // on the user's own branch code.
                            cSubbranchfilter = " and branch_code = '" + loVelmera.gcBranchcode + "' ";
                            cAcctfilter = " and branchcode = '" + loVelmera.gcBranchcode + "'";
                            cDpbranchfilter = " and branch_code = '" + loVelmera.gcBranchcode + "'";
                        }
                    }
                }

                // When enabled, doubled single quotes in tcExchangecode keep the code inside a
                // single SQL string literal. For example, a'b becomes 'a''b'.
                cParticularexchange = string.Empty;
                if (tnParticularexchange == 1)
                {
                    cParticularexchange = " and exg_sys_code = '" + tcExchangecode.Replace("'", "''") + "'";
                }

                // A null filter becomes empty, and quotes are doubled for the same reason as the
                // exchange code. It is later used as a prefix in "like '...%'", so an empty filter
                // matches every non-null account code.
                string cClientfilter = (tcClientFilter ?? string.Empty).Replace("'", "''");

                // Shared head for every main select. The four computed columns are blanked when
                // debit plus credit, rounded to 2 decimals, is 0; for example, dr 0 and cr 0 give
                // blank acctno and pdfbillnum. tran_no is '' for a zero debit and '0' otherwise,
                // and filterclicode keeps only the digits of the code. The text ends inside the
                // "report" derived table, reading gl.acct_group as the first leg. Callers must
                // append its where clause and any union legs, then close both derived tables with
                // ") report group by ... ) dr_cr_sum".
                string cSelectcolumns = @"
                                    CASE WHEN (cast(dr_amount as number(13,2)) + cast(cr_amount as number(13,2)) = 0) THEN '' else dr_cr_sum.account_code END as pdfbillnum,
                                    CASE WHEN (cast(dr_amount as number(13,2)) + cast(cr_amount as number(13,2)) = 0) THEN '' else dr_cr_sum.account_code END as acctno,
                                    CASE WHEN cast(dr_amount as number(13,2)) = 0 THEN '' ELSE '0' END as tran_no,
                                    CASE WHEN (cast(dr_amount as number(13,2)) + cast(cr_amount as number(13,2)) = 0) THEN '' ELSE REGEXP_REPLACE(dr_cr_sum.account_code, '[^0-9]') END AS filterclicode
                                    from (select account_code, sum(dr_amount) as dr_amount, sum(cr_amount) as cr_amount, br_code, acct_name, exg_sys_code from (
                                          select acct_group_code as account_code, debit_amt as dr_amount, credit_amt as cr_amount, null as br_code, acct_group_name AS acct_name, null as exg_sys_code from gl.acct_group ";

                // Receives the raw query result; its column names (account_code, ledger_name,
                // branch_code, branch_name, prim_dealer_code, acctno, acct_name, filterclicode)
                // are read by name in the row loop below.
                DataTable tbBillgendoc = new DataTable();

                // Angle 1 builds the statement query. It has a single aggregated select and no
                // merge handling.
                if (tnAngleselection == 1)
                {
                    cStmt = " select distinct ";
                    cStmt += " dr_cr_sum.* , ledger_name , billgen.branch_code , billgen.branch_name , parent_code as prim_dealer_code , ";
                    cStmt += cSelectcolumns;
                    // Group rows whose code starts with 4201 are excluded from the statement
                    // balances.
                    cStmt += " where trim(acct_group_code) not like '4201%' ";
                    // Ledger legs from gl.day_book are added only when no client filter is given.
                    // With a filter, only the gl.acct_group balances feed the result.
                    if (string.IsNullOrEmpty(tcClientFilter))
                    {
                        cStmt += " union all ";
                        cStmt += " select account_code, dr_amount, cr_amount, br_code, acct_name, exg_sys_code from gl.day_book ";
                        cStmt = cStmt + " where firm_code = '" + loVelmera.gcFirmnumber + "'";
                        cStmt = cStmt + " and trim(financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                        // Both bounds compare trunc(tran_date), so the end date is inclusive for
                        // the whole day. The C# format string and the to_date mask must stay
                        // identical for Oracle to parse the dates.
                        cStmt = cStmt + " and trunc(tran_date) >= to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                        cStmt = cStmt + " and trunc(tran_date) <= to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')" + cAcctfilter + " " + cParticularexchange;
                        // With tnPrintacctwithouttran 0, an opening-balance leg sums each
                        // account's entries before the start date. For example, dr 500 and cr 500
                        // net to 0 and are dropped by the having clause, while dr 500 and cr 200
                        // add a row with those sums.
                        if (tnPrintacctwithouttran == 0)
                        {
                            cStmt += " union all ";
                            cStmt += " select account_code, sum(dr_amount) as dr_amount, sum(cr_amount) as cr_amount, br_code, acct_name, exg_sys_code from ( ";
                            cStmt += " select account_code, dr_amount, cr_amount, br_code, acct_name, exg_sys_code from gl.day_book ";
                            cStmt = cStmt + " where firm_code = '" + loVelmera.gcFirmnumber + "'";
                            cStmt = cStmt + " and trim(financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                            cStmt = cStmt + " and trunc(tran_date) < to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                            cStmt = cStmt + " and 1=1 " + cAcctfilter + " " + cParticularexchange;
                            cStmt += " ) openbal ";
                            cStmt += " group by account_code, br_code, acct_name, exg_sys_code ";
                            cStmt += " having sum(dr_amount) - sum(cr_amount) <> 0 ";
                        }
                        cStmt += " ";
                    }
                    // Closes the union (report) and its grouping (dr_cr_sum), so each
                    // account/branch/name/exchange combination gets one summed debit and credit.
                    // Then it joins gl.acct accounts whose trimmed code is 10 characters long,
                    // restricted by the branch and family fragments. Because this is a left join,
                    // those fragments blank branch columns rather than remove rows.
                    cStmt = cStmt + @" ) report group by account_code, br_code, acct_name, exg_sys_code ) dr_cr_sum
                                    left join ( select account_code, branch_code, branch_name, parent_code from gl.acct where firm_code = '" + loVelmera.gcFirmnumber + "'";
                    cStmt += " and length(trim(account_code)) = 10 ";
                    cStmt = cStmt + " and 1=1 " + cSubbranchfilter + cFamilyfilter;
                    cStmt += " ) billgen on billgen.account_code = dr_cr_sum.account_code ";
                    // Picks one ledger_name per account: row_number over trandate descending keeps
                    // the row with the latest trandate from gl.logdet.
                    cStmt += @" left join (select account_code, ledger_name from (select account_code, ledger_name, row_number() over (partition by account_code order by trandate desc) as somerow from gl.logdet) where somerow = 1) bankname on bankname.account_code = dr_cr_sum.account_code ";
                    cStmt += " left join sett.client on client.client_code = dr_cr_sum.account_code ";
                    // Only accounts that exist in sett.client for the current firm survive,
                    // because the left join is turned into an inner match by this where clause.
                    cStmt += " where client.client_code is not null ";
                    cStmt = cStmt + " and client.firm_code = '" + loVelmera.gcFirmnumber + "'";
                    // The filter is applied as a prefix match; the closing "%'" is appended on the
                    // next line.
                    cStmt = cStmt + " and client.client_code like '" + cClientfilter;
                    cStmt = cStmt + "%'";
                    if (tnIgnoreinactiveclient == 1)
                    {
                        cStmt += " and nvl(client.inactive,0) = 0 ";
                    }
                    if (tnOnlyclients == 1)
                    {
                        cStmt += " and client.CLIENT_TYPE_1 not in ('CL') ";
                    }
                    // Without a client filter, accounts whose summed debit and credit are both
                    // zero are removed. With a filter, they are kept so the requested client still
                    // gets a row.
                    if (string.IsNullOrEmpty(tcClientFilter))
                    {
                        cStmt += " and (nvl(dr_cr_sum.dr_amount,0) <> 0 or nvl(dr_cr_sum.cr_amount,0) <> 0) ";
                    }
                    // Sorts on the output aliases: branch, then ledger name, then acctno.
                    // Otherwise it sorts by ledger name and acctno only.
                    if (tnSortorder == 1)
                    {
                        cStmt += " order by billgen.branch_code, ledger_name, acctno ";
                    }
                    else
                    {
                        cStmt += " order by ledger_name, acctno ";
                    }
                }
                else if (tnAngleselection == 2)
                {
                    cStmt = string.Empty;
                    // When merging, a leading select adds one placeholder row for the primary code
                    // equal to the client filter, with zero amounts. Its branch columns come from
                    // the gl.acct row whose code is the first 4 characters of a secondary code.
                    // Its 16 columns must stay in the same order and count as the main select it
                    // is unioned with. The plain "union" also removes duplicate rows.
                    if ((tnMergeclientmargin == 1))
                    {
                        cStmt = @" select custom_prim_code as account_code, 0 as dr_amount, 0 as cr_amount, null as br_code, null as acct_name, null as exg_sys_code, null as ledger_name, branch_code, branch_name, null as prim_dealer_code, null as MAINCLIENT, null as MAINCLIENTBRANCH, null as pdfbillnum, null as acctno, null as tran_no, null as filterclicode from ( ";
                        cStmt = cStmt + @" select mrgclient.primary_code as branch_code,mrgclient.prim_branch_name as branch_name,custmap.custom_prim_code from ( ";
                        cStmt = cStmt + @" SELECT distinct custom_prim_code,custom_sec_code from sett.custom_code ";
                        cStmt = cStmt + @" where firm_code = '" + loVelmera.gcFirmnumber + "'";
                        cStmt = cStmt + @" and nvl(custom_sec_code,' ') <> ' ' ";
                        cStmt = cStmt + @"  and custom_prim_code = '" + cClientfilter;
                        // Secondary codes are matched to gl.acct, and each account is paired with
                        // the account whose code equals substr(account_code,1,4) to supply the
                        // primary branch code and name.
                        cStmt = cStmt + @"' )custmap left join (select distinct acct.account_code, priacct.account_code as primary_code, priacct.branch_name as prim_branch_name from gl.acct acct join gl.acct priacct on priacct.account_code = substr(acct.account_code,1,4)) ";
                        cStmt = cStmt + @" mrgclient on mrgclient.account_code = custmap.custom_sec_code ) mergehead union ";
                    }
                    // Main margin select; besides the statement columns it adds MAINCLIENT and
                    // MAINCLIENTBRANCH from the custom-code mapping, which are null for accounts
                    // that are not secondary codes.
                    cStmt += " select distinct ";
                    cStmt += " dr_cr_sum.* , ledger_name , billgen.branch_code , billgen.branch_name , parent_code as prim_dealer_code , mrgclient.primary_code as MAINCLIENT, mrgclient.prim_branch_name as MAINCLIENTBRANCH , ";
                    cStmt += cSelectcolumns;
                    cStmt += " where trim(acct_group_code) not like '4201%' ";
                    // In merge mode, group rows whose code is a secondary code in sett.custom_code
                    // are kept even when they start with 4201.
                    cStmt += tnMergeclientmargin == 1 ? " or trim(acct_group_code) in (select custom_sec_code from sett.custom_code where custom_sec_code is not null) " : "";
                    // As in the statement query, ledger legs are added only without a client
                    // filter; margin adds two more legs keyed on carry_ac.
                    if (string.IsNullOrEmpty(tcClientFilter))
                    {
                        cStmt += " union all ";
                        cStmt += " select account_code, dr_amount, cr_amount, br_code, acct_name, exg_sys_code from gl.day_book ";
                        cStmt = cStmt + " where day_book.firm_code = '" + loVelmera.gcFirmnumber + "'";
                        cStmt = cStmt + " and trim(day_book.financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                        cStmt = cStmt + " and trunc(day_book.tran_date) >= to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                        cStmt = cStmt + " and trunc(day_book.tran_date) <= to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')" + cAcctfilter + " " + cParticularexchange;
                        if (tnPrintacctwithouttran == 0)
                        {
                            cStmt += " union all ";
                            cStmt += " select account_code, sum(dr_amount) as dr_amount, sum(cr_amount) as cr_amount, br_code, acct_name, exg_sys_code from ( ";
                            cStmt += " select account_code, dr_amount, cr_amount, br_code, acct_name, exg_sys_code from gl.day_book ";
                            cStmt = cStmt + " where firm_code = '" + loVelmera.gcFirmnumber + "'";
                            cStmt = cStmt + " and trim(financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                            cStmt = cStmt + " and trunc(tran_date) < to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                            cStmt = cStmt + " and 1=1 " + cAcctfilter + " " + cParticularexchange;
                            cStmt += " ) openbal ";
                            cStmt += " group by account_code, br_code, acct_name, exg_sys_code ";
                            cStmt += " having sum(dr_amount) - sum(cr_amount) <> 0 ";
                        }
                        // Re-attributes day-book entries to their carry_ac account, for sources K
                        // and C only, over the same period and filters as the direct leg. A single
                        // entry can therefore count toward both its own account_code and its
                        // carry_ac.
                        cStmt += " union all ";
                        cStmt += " select carry_ac as account_code, dr_amount, cr_amount, br_code, acct_name, exg_sys_code ";
                        cStmt += " from gl.day_book ";
                        cStmt = cStmt + " where firm_code = '" + loVelmera.gcFirmnumber + "'";
                        cStmt = cStmt + " and trim(financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                        cStmt = cStmt + " and trunc(tran_date) >= to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                        cStmt = cStmt + " and trunc(tran_date) <= to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')" + cAcctfilter + " " + cParticularexchange;
                        cStmt += " and carry_ac is not null ";
                        cStmt += " and x_source in ('K','C') ";
                        if (tnPrintacctwithouttran == 0)
                        {
                            cStmt += " union all ";
                            cStmt += " select carry_ac as account_code, sum(dr_amount) as dr_amount, sum(cr_amount) as cr_amount, br_code, acct_name, exg_sys_code ";
                            cStmt += " from gl.day_book ";
                            cStmt = cStmt + " where firm_code = '" + loVelmera.gcFirmnumber + "'";
                            cStmt = cStmt + " and trim(financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                            cStmt = cStmt + " and trunc(tran_date) < to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                            cStmt = cStmt + " and 1=1 " + cAcctfilter + " " + cParticularexchange;
                            cStmt += " and carry_ac is not null ";
                            cStmt += " and x_source in ('K','C') ";
                            // In this opening leg, entries whose debit equals credit are dropped
                            // before grouping. The having clause then drops carry accounts whose
                            // totals net to zero.
                            cStmt += " and dr_amount - cr_amount <> 0 ";
                            cStmt += " group by carry_ac, br_code, acct_name, exg_sys_code ";
                            cStmt += " having sum(dr_amount) - sum(cr_amount) <> 0 ";
                        }
                        cStmt += " ";
                    }
                    // Same closing as the statement query, except that gl.acct codes of 10 or 11
                    // characters are accepted.
                    cStmt = cStmt + @" ) report group by account_code, br_code, acct_name, exg_sys_code ) dr_cr_sum
                                    left join ( select account_code, branch_code, branch_name, parent_code from gl.acct where firm_code = '" + loVelmera.gcFirmnumber + "'";
                    cStmt += " and length(trim(account_code)) in (10, 11) ";
                    cStmt = cStmt + " and acct.account_code is not null " + cSubbranchfilter + cFamilyfilter;
                    cStmt += " ) billgen on billgen.account_code = dr_cr_sum.account_code ";
                    cStmt += @" left join (select account_code, ledger_name from (select account_code, ledger_name, row_number() over (partition by account_code order by trandate desc) as somerow from gl.logdet) where somerow = 1) bankname on bankname.account_code = dr_cr_sum.account_code ";
                    // mrgclient maps a secondary code to its primary. primary_code and
                    // prim_branch_name both carry custom_prim_code, so MAINCLIENTBRANCH holds the
                    // primary code itself.
                    cStmt += @" left join sett.client on client.client_code = dr_cr_sum.account_code
                                    left join (select distinct custom_prim_code as primary_code, custom_sec_code, custom_prim_code as prim_branch_name from sett.custom_code) mrgclient on mrgclient.custom_sec_code = dr_cr_sum.account_code ";
                    // A row survives if the account is a client or a secondary code. The firm test
                    // lets non-client secondary codes through because client_code is null for
                    // them.
                    cStmt += " where (client.client_code is not null or mrgclient.primary_code is not null) ";
                    cStmt = cStmt + " and (client.firm_code = '" + loVelmera.gcFirmnumber + "' or client.client_code is null)";
                    cStmt = cStmt + " and dr_cr_sum.account_code like '" + cClientfilter;
                    cStmt = cStmt + "%'";
                    if (tnIgnoreinactiveclient == 1)
                    {
                        cStmt += " and nvl(client.inactive,0) = 0 ";
                    }
                    // In merge mode, secondary codes are kept only when they map to themselves as
                    // primary. Other secondary codes are removed, and their balances are not added
                    // to the primary row here.
                    if (tnMergeclientmargin == 1)
                    {
                        cStmt += " and (mrgclient.primary_code is null ";
                        cStmt += " or mrgclient.primary_code = dr_cr_sum.account_code) ";
                    }
                    if (tnOnlyclients == 1)
                    {
                        // Client-type filtering is waived for mapped secondary codes, so a CL-type
                        // account with a mapping still appears.
                        cStmt += " and (client.CLIENT_TYPE_1 not in ('CL') or mrgclient.primary_code is not null) ";
                    }
                    if (string.IsNullOrEmpty(tcClientFilter))
                    {
                        cStmt += " and (nvl(dr_cr_sum.dr_amount,0) <> 0 or nvl(dr_cr_sum.cr_amount,0) <> 0) ";
                    }
                    // Second half of the margin query: it covers only group rows starting with
                    // 4201, plus, without a client filter, day-book entries keyed by dp_account.
                    // "union" removes rows identical to the first half.
                    cStmt += " union ";
                    cStmt += " select distinct dr_cr_sum.* , ledger_name , billgen.branch_code , billgen.branch_name , parent_code as prim_dealer_code , null as MAINCLIENT, null as MAINCLIENTBRANCH , ";
                    cStmt += cSelectcolumns;
                    cStmt += " where trim(acct_group_code) like '4201%' ";
                    if (string.IsNullOrEmpty(tcClientFilter))
                    {
                        // Rebuilt with the inar alias for the dp_account leg below. This
                        // overwrites the earlier fragment, which is not used again after this
                        // point.
                        if (tnParticularexchange == 1)
                        {
                            cParticularexchange = " and inar.exg_sys_code = '" + tcExchangecode.Replace("'", "''") + "'";
                        }
                        cStmt += " union all ";
                        // The dp_account leg reads the period only; it has no financial-year test
                        // and no opening-balance leg. It uses the DP branch fragment instead of
                        // the account branch fragment.
                        cStmt += " select inar.dp_account as account_code, inar.dr_amount, inar.cr_amount, inar.br_code, inar.acct_name, inar.exg_sys_code from gl.day_book inar ";
                        cStmt = cStmt + " where inar.firm_code = '" + loVelmera.gcFirmnumber + "'";
                        cStmt = cStmt + " and trunc(inar.tran_date) >= to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                        cStmt = cStmt + " and trunc(inar.tran_date) <= to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')" + cDpbranchfilter + " " + cParticularexchange + " and inar.dp_account is not null ";
                    }
                    cStmt = cStmt + @" ) report group by account_code, br_code, acct_name, exg_sys_code ) dr_cr_sum
                                    left join ( select account_code, branch_code, branch_name, parent_code from gl.acct where firm_code = '" + loVelmera.gcFirmnumber + "'";
                    cStmt += " and length(trim(account_code)) in (10, 11) ";
                    // Only the sub-branch fragment is rewritten so that branch_code refers to
                    // acct.branch_code; the family fragment is added unchanged.
                    cStmt = cStmt + " and acct.account_code is not null " + cSubbranchfilter.Replace("branch_code", "acct.branch_code") + cFamilyfilter;
                    cStmt += " ) billgen on billgen.account_code = dr_cr_sum.account_code ";
                    cStmt += @" left join (select account_code, ledger_name from (select account_code, ledger_name, row_number() over (partition by account_code order by trandate desc) as somerow from gl.logdet) where somerow = 1) bankname on bankname.account_code = dr_cr_sum.account_code ";
                    cStmt += @" left join sett.client on client.client_code = dr_cr_sum.account_code
                                    left join (select distinct custom_prim_code as primary_code, custom_sec_code, custom_prim_code as prim_branch_name from sett.custom_code) mrgclient on mrgclient.custom_sec_code = dr_cr_sum.account_code ";
                    cStmt += " where (client.client_code is not null or mrgclient.primary_code is not null) ";
                    cStmt = cStmt + " and (client.firm_code = '" + loVelmera.gcFirmnumber + "' or client.client_code is null)";
                    cStmt = cStmt + " and dr_cr_sum.account_code like '" + cClientfilter;
                    cStmt = cStmt + "%'";
                    if (tnOnlyclients == 1)
                    {
                        cStmt += " and (client.CLIENT_TYPE_1 not in ('CL') or mrgclient.primary_code is not null) ";
                    }
                    if (tnIgnoreinactiveclient == 1)
                    {
                        cStmt += " and nvl(client.inactive,0) = 0 ";
                    }
                    if (string.IsNullOrEmpty(tcClientFilter))
                    {
                        cStmt += " and (nvl(dr_cr_sum.dr_amount,0) <> 0 or nvl(dr_cr_sum.cr_amount,0) <> 0) ";
                    }
                    // This order by applies to the whole union, so branch_code and account_code
                    // here are the output column names shared by every branch of the union.
                    if (tnSortorder == 1)
                    {
                        cStmt += " order by branch_code, account_code ";
                    }
                    else
                    {
                        cStmt += " order by account_code ";
                    }
                }
                else
                {
                    // Any angle other than 1 or 2 runs the first half of the margin query only. It
                    // has the same merge head, ledger and carry legs, and client conditions, but
                    // no 4201 or dp_account part.
                    cStmt = string.Empty;
                    if ((tnMergeclientmargin == 1))
                    {
                        cStmt = @" select custom_prim_code as account_code, 0 as dr_amount, 0 as cr_amount, null as br_code, null as acct_name, null as exg_sys_code, null as ledger_name, branch_code, branch_name, null as prim_dealer_code, null as MAINCLIENT, null as MAINCLIENTBRANCH, null as pdfbillnum, null as acctno, null as tran_no, null as filterclicode from ( ";
                        cStmt = cStmt + @" select mrgclient.primary_code as branch_code,mrgclient.prim_branch_name as branch_name,custmap.custom_prim_code from ( ";
                        cStmt = cStmt + @" SELECT distinct custom_prim_code,custom_sec_code from sett.custom_code ";
                        cStmt = cStmt + @" where firm_code = '" + loVelmera.gcFirmnumber + "'";
                        cStmt = cStmt + @" and nvl(custom_sec_code,' ') <> ' ' ";
                        cStmt = cStmt + @"  and custom_prim_code = '" + cClientfilter;
                        cStmt = cStmt + @"' )custmap left join (select distinct acct.account_code, priacct.account_code as primary_code, priacct.branch_name as prim_branch_name from gl.acct acct join gl.acct priacct on priacct.account_code = substr(acct.account_code,1,4)) ";
                        cStmt = cStmt + @" mrgclient on mrgclient.account_code = custmap.custom_sec_code ) mergehead union ";
                    }
                    cStmt += " select distinct ";
                    cStmt += " dr_cr_sum.* , ledger_name , billgen.branch_code , billgen.branch_name , parent_code as prim_dealer_code , mrgclient.primary_code as MAINCLIENT, mrgclient.prim_branch_name as MAINCLIENTBRANCH , ";
                    cStmt += cSelectcolumns;
                    cStmt += " where trim(acct_group_code) not like '4201%' ";
                    cStmt += tnMergeclientmargin == 1 ? " or trim(acct_group_code) in (select custom_sec_code from sett.custom_code where custom_sec_code is not null) " : "";
                    if (string.IsNullOrEmpty(tcClientFilter))
                    {
                        cStmt += " union all ";
                        cStmt += " select account_code, dr_amount, cr_amount, br_code, acct_name, exg_sys_code from gl.day_book ";
                        cStmt = cStmt + " where day_book.firm_code = '" + loVelmera.gcFirmnumber + "'";
                        cStmt = cStmt + " and trim(day_book.financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                        cStmt = cStmt + " and trunc(day_book.tran_date) >= to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                        cStmt = cStmt + " and trunc(day_book.tran_date) <= to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')" + cAcctfilter + " " + cParticularexchange;
                        if (tnPrintacctwithouttran == 0)
                        {
                            cStmt += " union all ";
                            cStmt += " select account_code, sum(dr_amount) as dr_amount, sum(cr_amount) as cr_amount, br_code, acct_name, exg_sys_code from ( ";
                            cStmt += " select account_code, dr_amount, cr_amount, br_code, acct_name, exg_sys_code from gl.day_book ";
                            cStmt = cStmt + " where firm_code = '" + loVelmera.gcFirmnumber + "'";
                            cStmt = cStmt + " and trim(financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                            cStmt = cStmt + " and trunc(tran_date) < to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                            cStmt = cStmt + " and 1=1 " + cAcctfilter + " " + cParticularexchange;
                            cStmt += " ) openbal ";
                            cStmt += " group by account_code, br_code, acct_name, exg_sys_code ";
                            cStmt += " having sum(dr_amount) - sum(cr_amount) <> 0 ";
                        }
                        cStmt += " union all ";
                        cStmt += " select carry_ac as account_code, dr_amount, cr_amount, br_code, acct_name, exg_sys_code ";
                        cStmt += " from gl.day_book ";
                        cStmt = cStmt + " where firm_code = '" + loVelmera.gcFirmnumber + "'";
                        cStmt = cStmt + " and trim(financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                        cStmt = cStmt + " and trunc(tran_date) >= to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                        cStmt = cStmt + " and trunc(tran_date) <= to_date('" + tdEnddate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')" + cAcctfilter + " " + cParticularexchange;
                        cStmt += " and carry_ac is not null ";
                        cStmt += " and x_source in ('K','C') ";
                        if (tnPrintacctwithouttran == 0)
                        {
                            cStmt += " union all ";
                            cStmt += " select carry_ac as account_code, sum(dr_amount) as dr_amount, sum(cr_amount) as cr_amount, br_code, acct_name, exg_sys_code ";
                            cStmt += " from gl.day_book ";
                            cStmt = cStmt + " where firm_code = '" + loVelmera.gcFirmnumber + "'";
                            cStmt = cStmt + " and trim(financial_yr) = " + loVelmera.gnFinancialyear.ToString() + " ";
                            cStmt = cStmt + " and trunc(tran_date) < to_date('" + tdStartdate.ToString("dd/MM/yyyy") + "','dd/MM/yyyy')";
                            cStmt = cStmt + " and 1=1 " + cAcctfilter + " " + cParticularexchange;
                            cStmt += " and carry_ac is not null ";
                            cStmt += " and x_source in ('K','C') ";
                            cStmt += " and dr_amount - cr_amount <> 0 ";
                            cStmt += " group by carry_ac, br_code, acct_name, exg_sys_code ";
                            cStmt += " having sum(dr_amount) - sum(cr_amount) <> 0 ";
                        }
                        cStmt += " ";
                    }
                    cStmt = cStmt + @" ) report group by account_code, br_code, acct_name, exg_sys_code ) dr_cr_sum
                                    left join ( select account_code, branch_code, branch_name, parent_code from gl.acct where firm_code = '" + loVelmera.gcFirmnumber + "'";
                    cStmt += " and length(trim(account_code)) in (10, 11) ";
                    cStmt = cStmt + " and acct.account_code is not null " + cSubbranchfilter + cFamilyfilter;
                    cStmt += " ) billgen on billgen.account_code = dr_cr_sum.account_code ";
                    cStmt += @" left join (select account_code, ledger_name from (select account_code, ledger_name, row_number() over (partition by account_code order by trandate desc) as somerow from gl.logdet) where somerow = 1) bankname on bankname.account_code = dr_cr_sum.account_code ";
                    cStmt += @" left join sett.client on client.client_code = dr_cr_sum.account_code
                                    left join (select distinct custom_prim_code as primary_code, custom_sec_code, custom_prim_code as prim_branch_name from sett.custom_code) mrgclient on mrgclient.custom_sec_code = dr_cr_sum.account_code ";
                    cStmt += " where (client.client_code is not null or mrgclient.primary_code is not null) ";
                    cStmt = cStmt + " and (client.firm_code = '" + loVelmera.gcFirmnumber + "' or client.client_code is null)";
                    cStmt = cStmt + " and dr_cr_sum.account_code like '" + cClientfilter;
                    cStmt = cStmt + "%'";
                    if (tnMergeclientmargin == 1)
                    {
                        cStmt += " and (mrgclient.primary_code is null ";
                        cStmt += " or mrgclient.primary_code = dr_cr_sum.account_code) ";
                    }
                    if (tnIgnoreinactiveclient == 1)
                    {
                        cStmt += " and nvl(client.inactive,0) = 0 ";
                    }
                    if (tnOnlyclients == 1)
                    {
                        cStmt += " and (client.CLIENT_TYPE_1 not in ('CL') or mrgclient.primary_code is not null) ";
                    }
                    if (string.IsNullOrEmpty(tcClientFilter))
                    {
                        cStmt += " and (nvl(dr_cr_sum.dr_amount,0) <> 0 or nvl(dr_cr_sum.cr_amount,0) <> 0) ";
                    }
                    if (tnSortorder == 1)
                    {
                        cStmt += " order by branch_code, account_code ";
                    }
                    else
                    {
                        cStmt += " order by account_code ";
                    }
                }
                // The adapter is stored on loVelmera, so the finally block can dispose it even
                // when Fill throws.
                loVelmera.moDataadapter = new OracleDataAdapter(cStmt, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(tbBillgendoc);
                // An empty result is reported as "No Data Found" and returns null rather than an
                // empty table.
                if (tbBillgendoc.Rows.Count == 0)
                {
                    loVelmera.gcErrormessage = "No Data Found";
                    if (loVelmera.gcConn.State == ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }

                    // Only the local table is released here; the adapter and connection are left
                    // to the finally block.
                    tbBillgendoc?.Dispose();
                    return null;
                }

                DataTable Digitalclient = new DataTable();

                // The "where 1=2" query returns no rows but defines the output columns. Their
                // types come from the literal expressions: text for the '' columns, a date for
                // billdate and numbers for mailstatus and smsstatus.
                cStmt = @" select '' as firmnumber, '' as financialyr, '' as billnumber, '' as clientname, '' as billtype,
                                  sysdate as billdate, '' as emailid, '' as mobileno, 0 as mailstatus, '' as filepath,
                                  '' as mailsenton, '' as mailremarks, '' as branch_code, '' as branchname, '' as prim_dealer_code,
                                  0 as smsstatus, '' as acctno, '' as acct_name, '' as filterclicode, '' as filestatus
                             from dual where 1=2";

                loVelmera.moDataadapter = new OracleDataAdapter(cStmt, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(Digitalclient);

                // Exactly one output row is added per query row, in the query's order, so the CDSL
                // sequence number below follows the sort chosen above.
                for (int lnRow = 0; lnRow <= tbBillgendoc.Rows.Count - 1; lnRow++)
                {
                    string cFilename = string.Empty;
                    string cAcctcode = Convert.ToString(tbBillgendoc.Rows[lnRow]["account_code"]).Trim();

                    // File names depend on the angle and on tcDigitalprovider. tcFilepath is
                    // joined with no separator, so it must already end with one. The provider
                    // codes are compared after trimming and are case-sensitive; any other value
                    // uses the default pattern.
                    if (tnAngleselection == 1)
                    {
                        switch (tcDigitalprovider.Trim())
                        {
                            case "NSDL":
                                // The NSDL statement name puts the account code both before and
                                // after the end date.
                                cFilename = tcFilepath + "Digitalclient_" + cAcctcode + "_" + tdEnddate.ToString("ddMMyyyy") + "_" + cAcctcode + ".pdf";
                                break;
                            case "CDSL":
                                // CDSL names carry the 1-based row position; for example, account
                                // A1 at row index 4 gets "A1_Digitalclient_5_" followed by the end
                                // date in ddMMyyyy and ".pdf".
                                cFilename = tcFilepath + cAcctcode + "_Digitalclient_" + Convert.ToString(lnRow + 1).Trim() + "_" + tdEnddate.ToString("ddMMyyyy") + ".pdf";
                                break;
                            default:
                                cFilename = tcFilepath + "Digitalstatement" + tdEnddate.ToString("ddMMyyyy") + cAcctcode + ".pdf";
                                break;
                        }
                    }
                    else
                    {
                        // Reached for every angle except 1, so margin naming also covers the
                        // fallback angle.
                        switch (tcDigitalprovider.Trim())
                        {
                            case "NSDL":
                                cFilename = tcFilepath + "Digitalmargin_" + cAcctcode + "_" + tdEnddate.ToString("ddMMyyyy") + ".pdf";
                                break;
                            case "CDSL":
                                cFilename = tcFilepath + cAcctcode + "_Digitalmargin_" + Convert.ToString(lnRow + 1).Trim() + "_" + tdEnddate.ToString("ddMMyyyy") + ".pdf";
                                break;
                            default:
                                cFilename = tcFilepath + "Digitalmarginstatement" + tdEnddate.ToString("ddMMyyyy") + cAcctcode + ".pdf";
                                break;
                        }
                    }

                    DataRow drNewrow = Digitalclient.NewRow();
                    drNewrow["firmnumber"] = loVelmera.gcFirmnumber;
                    // The financial year column takes gcFinancialyear, while the query filtered on
                    // gnFinancialyear.
                    drNewrow["financialyr"] = loVelmera.gcFinancialyear;
                    drNewrow["billnumber"] = tbBillgendoc.Rows[lnRow]["account_code"];
                    drNewrow["clientname"] = tbBillgendoc.Rows[lnRow]["ledger_name"];
                    // billtype follows the same split as the file names: "Digitalstatement" for
                    // angle 1, "Digitalmargin" for all other angles.
                    if (tnAngleselection == 1)
                    {
                        drNewrow["billtype"] = "Digitalstatement";
                    }
                    else
                    {
                        drNewrow["billtype"] = "Digitalmargin";
                    }
                    drNewrow["billdate"] = tdEnddate;
                    drNewrow["emailid"] = "";
                    drNewrow["mobileno"] = "";
                    drNewrow["mailstatus"] = 0;
                    drNewrow["filepath"] = cFilename;
                    drNewrow["mailsenton"] = "";
                    drNewrow["mailremarks"] = "";
                    drNewrow["branch_code"] = tbBillgendoc.Rows[lnRow]["branch_code"];
                    drNewrow["branchname"] = tbBillgendoc.Rows[lnRow]["branch_name"];
                    drNewrow["prim_dealer_code"] = tbBillgendoc.Rows[lnRow]["prim_dealer_code"];
                    drNewrow["smsstatus"] = 0;
                    drNewrow["acctno"] = tbBillgendoc.Rows[lnRow]["acctno"];
                    drNewrow["acct_name"] = tbBillgendoc.Rows[lnRow]["acct_name"];
                    drNewrow["filterclicode"] = tbBillgendoc.Rows[lnRow]["filterclicode"];
                    // The status only records whether the PDF already exists at the built path;
                    // nothing is created or read here.
                    if (File.Exists(cFilename))
                    {
                        drNewrow["filestatus"] = "File Exists";
                    }
                    else
                    {
                        drNewrow["filestatus"] = "File Not Found";
                    }
                    Digitalclient.Rows.Add(drNewrow);
                }

                // The connection is closed here, and the finally block then disposes it and sets
                // it to null as well.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                cStmt = null;
                tbBillgendoc?.Dispose();
                tbBillgendoc = null;
                // DefaultView has no sort or filter set, so ToTable returns a new table with the
                // same rows and column order.
                return Digitalclient.DefaultView.ToTable();
            }
            catch (Exception ex)
            {
                string cErrorline = string.Empty;

                // The line number is taken from the first "line N" in the stack trace, when one is
                // present and not at position 0. Otherwise cErrorline stays empty.
                if (Regex.IsMatch(ex.StackTrace, @"line \d+"))
                {
                    if (Regex.Match(ex.StackTrace, @"line \d+").Index > 0)
                    {
                        cErrorline = Regex.Match(ex.StackTrace, @"(?<=line )\d+").Value;
                    }
                }
                // The message gives the exception text, the name of the current method and the
                // extracted line number. It replaces any earlier message in gcErrormessage.
                loVelmera.gcErrormessage = "\nError Description    : " + ex.Message + Environment.NewLine +
                     "Error Source        : " + MethodBase.GetCurrentMethod().Name +
                                           "\nError Line number    : " + cErrorline;
                // cStmt holds the last statement assigned before the failure. That may be the
                // report query, the empty-template query, or a partly built string.
                loVelmera.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, ex.StackTrace, loVelmera.gcErrormessage,
                "", "0", cStmt);
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                return null;
            }
            finally
            {
                // Runs after every return path, including the early ones, so the adapter is
                // disposed and cleared whatever the outcome.
                loVelmera.moDataadapter?.Dispose();
                loVelmera.moDataadapter = null;
                // The caller's connection object is disposed and set to null on every path, so
                // loVelmera needs a new gcConn before another call.
                loVelmera.gcConn.Dispose();
                loVelmera.gcConn = null;
            }
        }
    }
}
