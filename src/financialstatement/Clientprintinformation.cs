/*
 * Builds and runs one Oracle query that returns a client list with address, brokerage-scheme,
 * exchange and e-confirm columns for a firm. It returns the filled DataTable, or null with
 * loVelmera.gcErrormessage set when anything fails. The method first checks the connection and
 * process bitness. It then turns loVelmera's branch, sub-branch and family settings into SQL IN
 * lists, turns the caller's client, exchange and product values into named bind parameters, and
 * picks a query shape by tnAngleselection. All state is shared through loVelmera: it supplies the
 * open connection, firm, user, financial year and filter arrays, and receives the adapter, the
 * result message and the error-log entry. On every path that returns, the finally block disposes
 * the adapter and the connection and clears both fields, so each call needs a freshly opened
 * connection on loVelmera.
 */
using System;
using System.Linq;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.Reflection;
using System.Text.RegularExpressions;

namespace financialstatement
{
    public partial class financestmt : BLL.BllDisposable
    {
        /// <summary>
        /// Returns the client rows for the period and filters, or null on failure; loVelmera.gcConn
        /// must be non-null and open on entry. tcClientFilter and tcExchangecode are
        /// comma-separated lists of quoted codes. tcMainstring is matched with LIKE against the
        /// first four uppercased characters of prod_code. Most flag arguments are compared only
        /// with 1, and tnEconfirmFlag with 0, 1 and 2. tnAngleselection must be 1, 101, 2, 3, 103
        /// or 4; any other value matches no case and leaves the statement text empty.
        /// </summary>
        public DataTable getClientprintinformation(Velmera.ldclasslibrary loVelmera, string tcClientFilter, Int32 tnSortorder,
       DateTime tdStartdate, DateTime tdEnddate, Int32 tnOnlyclients, Int32 tnAngleselection, string tcMainstring,
       int tnParticularexchange, string tcExchangecode, Int32 tnEconfirmFlag, Int32 tnPrintacctwithouttran, Int32 tnOnlyactiveclients)
        {
            // Declared outside the try so the catch block can hand the statement built so far to
            // the error log.
            string lcSql = string.Empty;
            try
            {
                // Checked before any work is done. A connection that is not open ends the call
                // with null, and the finally block still disposes it and clears gcConn.
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    // The reason is returned through loVelmera, because the method's only result
                    // is the table or null.
                    loVelmera.gcErrormessage = "Database connection has been deattached";
                    return null;
                }

                // A 32-bit process on a 64-bit operating system is refused with a message; on a
                // 32-bit operating system the check is skipped entirely.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        // The connection is closed before the refusal returns, and the finally
                        // block then disposes it.
                        loVelmera.gcErrormessage = "Launch the application in 64 bit";
                        if (loVelmera.gcConn.State == ConnectionState.Open)
                        {
                            loVelmera.gcConn.Close();
                        }
                        return null;
                    }
                }

                // These filter strings stay empty unless the branch id starts with "*". When they
                // are empty, every later ternary drops its branch or family clause, so the query
                // is then limited only by firm and the other conditions.
                string lcBranchfilter = "";
                string lcPassingbranch = "";
                string lcPassingsubbranch = "";
                string lcFamilyfilter = "";
                string lcParticularexchangefilter;

                // Substring(0, 1) throws on an empty gcBranchid and dereferencing fails on a null
                // one; either exception is caught below and the call returns null.
                if ((loVelmera.gcBranchid.Substring(0, 1) == "*"))
                {
                    if ((loVelmera.gcBranchid != "HO"))
                    {
                        // With gnSubho set, the allowed branches come from the gaSubbranchho
                        // array; otherwise only the login's own gcBranchcode is used.
                        if ((loVelmera.gnSubho == 1))
                        {
                            int lnLoop = 0;

                            // Arrays of up to 75 entries, and any individual login, are written
                            // out as a literal list of codes. Longer arrays are replaced by a
                            // subquery on transreference for this firm and user.
                            if ((loVelmera.gaSubbranchho.Length <= 75) || loVelmera.gnIndividuallogin == 1)
                            {
                                // Each list opens with an empty literal so every code can be
                                // appended with a leading comma. The closing parenthesis is added
                                // inside the loop, not here.
                                lcBranchfilter = "''";
                                lcPassingbranch = "(''";
                                lcPassingsubbranch = "(''";
                                // The loop stops one short of the last index and closes the list
                                // when the next entry is blank. Example: gaSubbranchho = {"B1",
                                // "B2", ""} gives lcBranchfilter "'', 'B1' , 'B2') " and
                                // lcPassingbranch "('', 'B1' , 'B2') ". The query later writes the
                                // first one as "AND cmf.branch_cd in ('', 'B1' , 'B2') ".
                                for (lnLoop = 0; lnLoop <= (loVelmera.gaSubbranchho.Length - 2); lnLoop++)
                                {
                                    // Both arms append the same quoted code, so the angle value
                                    // does not change the branch list.
                                    switch (tnAngleselection)
                                    {
                                        case 3:
                                        case 103:
                                        case 4:
                                            lcBranchfilter = (lcBranchfilter + (", " + "'" + (loVelmera.gaSubbranchho[lnLoop] + "'")));
                                            break;
                                        default:
                                            lcBranchfilter = (lcBranchfilter + (", " + "'" + loVelmera.gaSubbranchho[lnLoop] + "'"));
                                            break;
                                    }

                                    // lcPassingbranch and lcPassingsubbranch carry their own
                                    // opening parenthesis because they follow IN directly.
                                    // lcBranchfilter has none, since the query writes "in (" in
                                    // front of it.
                                    lcPassingbranch = (lcPassingbranch + (", " + "'" + (loVelmera.gaSubbranchho[lnLoop] + "'")));
                                    lcPassingsubbranch = (lcPassingsubbranch + (", " + "'" + (loVelmera.gaSubbranchho[lnLoop] + "'")));
                                    // The closing ") " is written only when a blank entry follows.
                                    // While the next entry is non-blank, only a space is added,
                                    // and the next iteration supplies the comma.
                                    if (((lnLoop + 1) <= (loVelmera.gaSubbranchho.Length - 1)))
                                    {
                                        if (loVelmera.gaSubbranchho[lnLoop + 1].Trim() != string.Empty)
                                        {
                                            lcBranchfilter = (lcBranchfilter + " ");
                                            lcPassingbranch = (lcPassingbranch + " ");
                                            lcPassingsubbranch = (lcPassingsubbranch + " ");
                                        }
                                        else
                                        {
                                            lcBranchfilter = (lcBranchfilter + ") ");
                                            lcPassingbranch = (lcPassingbranch + ") ");
                                            lcPassingsubbranch = (lcPassingsubbranch + ") ");
                                            // Leaving the loop here keeps any entries after the
                                            // first blank out of all three lists.
                                            break;
                                        }

                                    }

                                }

                            }
                            else
                            {
                                // Both arms produce the same subquery. Its second closing
                                // parenthesis closes the "in (" that the query writes before
                                // lcBranchfilter, so the result reads "in ((select transroute
                                // ...))".
                                switch (tnAngleselection)
                                {
                                    case 3:
                                    case 103:
                                    case 4:
                                        lcBranchfilter = "(select transroute from transreference where firm_num='" + loVelmera.gcFirmnumber + "' and login_id='" + loVelmera.gcUserid + "'))";
                                        break;
                                    default:
                                        lcBranchfilter = "(select transroute from transreference where firm_num='" + loVelmera.gcFirmnumber + "' and login_id='" + loVelmera.gcUserid + "'))";
                                        break;
                                }

                                // The passing forms are bare parenthesised subqueries used after
                                // IN. The sub-branch form selects transroute1, the same column
                                // that angles 2 and 4 swap into lcBranchfilter for the second half
                                // of their UNION.
                                lcPassingbranch = "(select transroute from transreference where firm_num='" + loVelmera.gcFirmnumber + "' and login_id='" + loVelmera.gcUserid + "')";
                                lcPassingsubbranch = "(Select transroute1 from transreference where firm_num='" + loVelmera.gcFirmnumber + "' and login_id='" + loVelmera.gcUserid + "')";
                            }

                            // Any one of these loVelmera flags adds a sub-branch restriction built
                            // from gaSubbranchcode. It is appended straight after lcBranchfilter
                            // in the query, so it reaches the SQL only when a branch filter
                            // exists.
                            if ((((loVelmera.gnFamilyfilter == 1) || (loVelmera.gnSubFamilyfilter == 1)) || (loVelmera.gnDealerfilter == 1)) || (loVelmera.gnTeamleaderfilter == 1) ||
                                       (loVelmera.gnIntroducerfilter == 1) || (loVelmera.gnRelationshipfilter == 1) || (loVelmera.gnCurDealerfilter == 1) || (loVelmera.gnCrossdealerfilter == 1))
                            {
                                lnLoop = 0;
                                // Unlike the branch list, this one has no leading empty literal,
                                // so separators go between entries rather than before each of
                                // them.
                                lcFamilyfilter = (lcFamilyfilter + " AND cmf.sub_branch_cd IN (");
                                for (lnLoop = 0; lnLoop <= loVelmera.gaSubbranchcode.Length - 1; lnLoop++)
                                {
                                    // The first flag that is set, checked in this order, decides
                                    // the element form. gnRelationshipfilter has no arm of its own
                                    // and falls to the final else. Every arm except the
                                    // cross-dealer one appends the plain quoted code.
                                    if (loVelmera.gnFamilyfilter == 1)
                                    {
                                        lcFamilyfilter = (lcFamilyfilter + ("'" + loVelmera.gaSubbranchcode[lnLoop] + "'"));
                                    }
                                    else if (loVelmera.gnSubFamilyfilter == 1)
                                    {
                                        lcFamilyfilter = (lcFamilyfilter + ("'" + loVelmera.gaSubbranchcode[lnLoop] + "'"));
                                    }
                                    else if (loVelmera.gnDealerfilter == 1)
                                    {
                                        lcFamilyfilter = (lcFamilyfilter + ("'" + loVelmera.gaSubbranchcode[lnLoop] + "'"));
                                    }
                                    else if (loVelmera.gnCurDealerfilter == 1)
                                    {
                                        lcFamilyfilter = (lcFamilyfilter + ("'" + loVelmera.gaSubbranchcode[lnLoop] + "'"));
                                    }
                                    else if (loVelmera.gnCrossdealerfilter == 1)
                                    {
                                        // For the cross-dealer flag each element is a CASE that
                                        // yields the code only when cmf.dealer_cd equals it, and
                                        // NULL otherwise. A client therefore matches only when its
                                        // sub-branch code equals a listed code that is also its
                                        // dealer code.
                                        lcFamilyfilter = (lcFamilyfilter + ("CASE WHEN cmf.dealer_cd = '" + loVelmera.gaSubbranchcode[lnLoop] + "'"
                                                    + " THEN '" + loVelmera.gaSubbranchcode[lnLoop] + "' END"));
                                    }
                                    else if (loVelmera.gnTeamleaderfilter == 1)
                                    {
                                        lcFamilyfilter = (lcFamilyfilter + ("'" + loVelmera.gaSubbranchcode[lnLoop] + "'"));
                                    }
                                    else if (loVelmera.gnIntroducerfilter == 1)
                                    {
                                        lcFamilyfilter = (lcFamilyfilter + ("'" + loVelmera.gaSubbranchcode[lnLoop] + "'"));
                                    }
                                    else
                                    {
                                        lcFamilyfilter = (lcFamilyfilter + ("'" + loVelmera.gaSubbranchcode[lnLoop] + "'"));
                                    }

                                    // Example: gaSubbranchcode = {"S1", "S2", ""} gives " AND
                                    // cmf.sub_branch_cd IN ('S1', 'S2') ". The list is closed only
                                    // when a blank entry follows, and the loop stops there.
                                    if (((lnLoop + 1) <= (loVelmera.gaSubbranchcode.Length - 1)))
                                    {
                                        if (loVelmera.gaSubbranchcode[lnLoop + 1].Trim() != string.Empty)
                                        {
                                            lcFamilyfilter = (lcFamilyfilter + ", ");
                                        }
                                        else
                                        {
                                            lcFamilyfilter = (lcFamilyfilter + ") ");
                                            break;
                                        }

                                    }

                                }

                            }

                        }
                        else
                        {
                            // Without gnSubho only gcBranchcode is allowed. lcBranchfilter carries
                            // its own closing parenthesis, so "'B1') " becomes "in ('B1') " in the
                            // query, while both passing forms are "('B1')" for use after IN.
                            switch (tnAngleselection)
                            {
                                case 3:
                                case 103:
                                case 4:
                                    lcBranchfilter = ("'" + (loVelmera.gcBranchcode + "') "));
                                    break;
                                default:
                                    lcBranchfilter = ("'" + (loVelmera.gcBranchcode + "') "));
                                    break;
                            }

                            lcPassingsubbranch = "('" + loVelmera.gcBranchcode + "')";
                            lcPassingbranch = ("('" + (loVelmera.gcBranchcode + "')"));
                        }

                    }

                }

                // Set here so the variable has a value on every path. It stays empty unless a
                // particular exchange is requested, and it is appended only inside the subqueries
                // used when no client list is given.
                lcParticularexchangefilter = string.Empty;
                // An empty array keeps exchange parameters out of the bind list when no exchange
                // filter is requested.
                string[] laExchanges = new string[0];
                if ((tnParticularexchange == 1))
                {
                    // Doubled quotes between codes become comma separators before the split.
                    // Example: "'X1''X2'" becomes "'X1','X2'" and splits into "'X1'" and "'X2'".
                    // That gives the filter "and ex.syst_exch_cd in (:exchange0, :exchange1) and
                    // uex.cli_grp_prod='EQTY'". A null tcExchangecode throws here and the call
                    // returns null.
                    laExchanges = tcExchangecode.Replace("''", "','").Split(',');
                    lcParticularexchangefilter = ("and ex.syst_exch_cd in (" + string.Join(", ", laExchanges.Select((c, i) => ":exchange" + i)) + ") and uex.cli_grp_prod='EQTY'");
                }

                // the caller's clients, exchanges and product match go to the statement as binds
                string[] laClients = string.IsNullOrEmpty(tcClientFilter) ? new string[0] : tcClientFilter.Split(',');
                // Each client and exchange code is trimmed of spaces and then of surrounding
                // single quotes before it is bound. Example: tcClientFilter "'C1', 'C2'" splits
                // into "'C1'" and " 'C2'" and yields client0 = C1 and client1 = C2. An empty or
                // null filter produces no client binds. A null tcMainstring throws in the same
                // statement, and the call then returns null.
                OracleParameter[] laBinds = laClients.Select((c, i) => new OracleParameter("client" + i, c.Trim().Trim('\''))).Concat(laExchanges.Select((c, i) => new OracleParameter("exchange" + i, c.Trim().Trim('\''))))
                    .Append(new OracleParameter("mainstring", tcMainstring.Trim().Trim('\''))).ToArray();
                // From here on, tcClientFilter holds placeholders such as ":client0, :client1", or
                // an empty string when no clients were given. The IsNullOrEmpty tests below
                // therefore still tell the two cases apart.
                tcClientFilter = string.Join(", ", laClients.Select((c, i) => ":client" + i));
                // The product value is bound after trimming only. Because the column side is
                // uppercased, lowercase letters in the value never match, and any LIKE wildcards
                // in the value take effect.
                tcMainstring = ":mainstring";

                // Filled by the adapter below and returned as is. In every query shape, atran,
                // ptamt_should_be, debit_amt, credit_amt and mtran come back as 0, and OBalance
                // and WhatsappNumber as constants.
                DataTable loTable = new DataTable();
                // Each case builds a complete statement. All shapes select the same columns
                // through the same joins and differ only in which accounts pass the WHERE clause.
                switch (tnAngleselection)
                {
                    case 1:
                    case 101:
                        // Angles 1 and 101 select clientmaster rows left-joined to address, state,
                        // country, city, brokerage scheme, family link, account pool,
                        // branch-exchange, exchange and subbrokerleads data. A client with none of
                        // those rows still appears, with NULL or default values.
                        lcSql = "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm,";
                        // Missing names, industry, sub-branch and dealer fall back to '' or a
                        // single space. Oracle treats '' as NULL, so NVL(cmf.first_nm, '') still
                        // yields NULL for a missing first name.
                        lcSql += "NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        lcSql += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        // c_folder and f_folder default to '06' and '01' when the client has no
                        // party values.
                        lcSql += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        lcSql += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num,cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        lcSql += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        lcSql += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        lcSql += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        // dealerfamily joins the exchange code to a label chosen by uex.exc_id,
                        // treating a missing id as '1'. For '1' the CASE gives NULL, so the result
                        // is just the exchange code followed by an underscore.
                        lcSql += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        // Add2 joins city, state, country and pin code with commas and substitutes
                        // a single space for each missing part. A client with no address therefore
                        // still gets " ,  ,  ,  ".
                        lcSql += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        lcSql += "FROM ";
                        // Only addresses with address_id '001' are joined. Each distinct row of
                        // that set yields its own output row, and the outer DISTINCT removes only
                        // exact duplicates.
                        lcSql += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        // The family link is limited to bo_link_id '1.1.X'. AccountPool is joined
                        // in every shape, but only the first select of angle 2 reads ac.first_nm.
                        lcSql += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        lcSql += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        // The inst_type condition sits in the exchange join's ON clause. An
                        // exchange that is not EQT therefore gives NULL exchange columns instead
                        // of removing the client.
                        lcSql += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        lcSql += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        // The subbrokerleads subquery keeps rows whose ls_indicator is not '-1'
                        // and whose org_exch is '1', linked to exchmaster by code. Its columns
                        // supply Add3 and the rel_state_cd tests.
                        lcSql += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        // Both branches append the same join condition, so the e-confirm flag
                        // takes effect only later in the WHERE clause. "WHERE 1 = 1" lets every
                        // optional condition below begin with AND.
                        if ((tnEconfirmFlag == 1) || (tnEconfirmFlag == 2))
                        {
                            lcSql += " ON (cmf.acct_cd = x.acct_cd ";
                            lcSql += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";
                        }
                        else
                        {
                            lcSql += " ON (cmf.acct_cd = x.acct_cd ";
                            lcSql += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";
                        }

                        // For angle 101 only clients without a matching subbrokerleads row remain,
                        // because the join is on x.acct_cd and leaves it NULL exactly for those
                        // clients.
                        if ((tnAngleselection == 101))
                        {
                            lcSql = lcSql + "AND x.acct_cd IS NULL ";
                        }

                        // Without a client list, accounts are limited to those with
                        // exchinclude_p_t rows for this firm, financial year, period and allowed
                        // branches, plus exchanges when requested. Dates are written as yyyy/MM/dd
                        // text and read back with TO_DATE in the same pattern.
                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + "AND cmf.acct_cd IN";
                            lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                            // The firm number and financial year go into the text as literals;
                            // only client, exchange and product values are bound.
                            lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            lcSql = lcSql + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            // lcPassingbranch already carries its parentheses, as a list or a
                            // subquery, so it follows IN directly. When it is empty, the branch
                            // condition is left out.
                            lcSql = lcSql + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (lcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                            // With tnPrintacctwithouttran at 0, a second set is added by UNION. It
                            // is drawn from instmaster joined to exchexclude_p_t on synonymcode
                            // and limited to EQT instruments.
                            if (tnPrintacctwithouttran == 0)
                            {
                                lcSql = lcSql + "UNION ";
                                lcSql = lcSql + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN ";
                                lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                                lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                // This select bounds ep.tran_date by the start date only; no
                                // end-date condition is written for it.
                                lcSql = lcSql + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                lcSql = lcSql + (lcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                                lcSql = lcSql + "AND im.synonymcode = ep.inst_code ";
                                lcSql = lcSql + ")";
                                lcSql = lcSql + "AND im.inst_type = 'EQT')";
                            }

                            // Closes the IN subquery opened above. Without it the AND clauses that
                            // follow would land inside the subquery.
                            lcSql = lcSql + ")";
                        }

                        // Access control restricts angle 1, but not 101, to accounts in
                        // usersscope. A second usersscope condition, limited to this firm and
                        // login, follows further down.
                        if ((loVelmera.gnAccessControl == 1) & (tnAngleselection == 1))
                        {
                            lcSql = lcSql + "AND cmf.acct_cd IN (SELECT acct_cd FROM usersscope) ";
                        }

                        lcSql = lcSql + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        lcSql = lcSql + " ";
                        // lcBranchfilter supplies the list and its closing parenthesis, and
                        // lcFamilyfilter, if any, adds the sub-branch condition after it. An empty
                        // branch filter drops both.
                        lcSql = lcSql + (lcBranchfilter == "" ? "" : "AND cmf.branch_cd in (" + lcBranchfilter + lcFamilyfilter);
                        lcSql = lcSql + " ";

                        // Flag 1 keeps clients whose e_confirm is 'Y' and whose email1 is not
                        // blank. Flag 2 keeps clients without 'Y'. Any other value leaves
                        // confirmation unfiltered.
                        if (tnEconfirmFlag == 1)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if ((tnOnlyactiveclients == 1))
                        {
                            lcSql = lcSql + "  AND acct_status = 'Y' ";
                        }

                        lcSql = lcSql + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        // The placeholders made from tcClientFilter are used here, so client codes
                        // reach the database only as bind values.
                        lcSql = lcSql + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        // Every query shape writes this LIKE into each client select, so the
                        // :mainstring bind is attached whenever a statement is built.
                        lcSql = lcSql + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        // A missing brokerage-scheme indicator counts as '3', so clients without a
                        // scheme row still pass this check.
                        if ((tnOnlyclients == 1))
                        {
                            lcSql = lcSql + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        // Without a client list only accounts with acct_status 'Y' are returned.
                        // With a list, inactive accounts are included unless tnOnlyactiveclients
                        // adds its own acct_status check.
                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + " AND cmf.acct_status = 'Y' ";
                        }

                        if ((loVelmera.gnAccessControl == 1) & (tnAngleselection == 1))
                        {
                            lcSql = lcSql + " AND cmf.acct_cd IN ";
                            lcSql = lcSql + "(SELECT acct_cd FROM usersscope WHERE firm_num = '" + loVelmera.gcFirmnumber + "' ";
                            lcSql = lcSql + ("AND login_id = '" + loVelmera.gcUserid + "')");
                        }

                        // Sort order 1 sorts by the last_nm output column, which falls back to
                        // "ACCTCD - " plus the code; any other value sorts by account code.
                        if ((tnSortorder == 1))
                        {
                            lcSql = lcSql + " ORDER BY last_nm";
                        }
                        else
                        {
                            lcSql = lcSql + " ORDER BY cmf.acct_cd";
                        }

                        break;
                    // Angle 2 returns a UNION of two selects with the same columns. The first
                    // select takes clients whose own acct_cd has transactions, restricted to four
                    // account types and to rows without a subbrokerleads state. Its first_nm falls
                    // back from AccountPool to cmf.rel_short_ref.
                    case 2:
                        lcSql = "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm,";
                        lcSql += "NVL (ac.first_nm, cmf.rel_short_ref) first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        lcSql += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        lcSql += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        lcSql += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num,cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        lcSql += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        lcSql += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        lcSql += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        lcSql += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        lcSql += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        lcSql += "FROM ";
                        lcSql += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        lcSql += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        lcSql += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        lcSql += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        lcSql += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        lcSql += " ON (cmf.acct_cd = x.acct_cd ";
                        lcSql += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        // The account set is the same as for angles 1 and 101: transaction rows
                        // for the firm, year, period, branches and exchanges, plus the
                        // exclusion-table union when tnPrintacctwithouttran is 0.
                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + "AND cmf.acct_cd IN";
                            lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                            lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            lcSql = lcSql + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            lcSql = lcSql + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (lcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                            if (tnPrintacctwithouttran == 0)
                            {
                                lcSql = lcSql + "UNION ";
                                lcSql = lcSql + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN ";
                                lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                                lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                lcSql = lcSql + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                lcSql = lcSql + (lcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                                lcSql = lcSql + "AND im.synonymcode = ep.inst_code ";
                                lcSql = lcSql + ")";
                                lcSql = lcSql + "AND im.inst_type = 'EQT')";
                            }
                            lcSql = lcSql + ")";
                        }

                        lcSql = lcSql + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        // Only these four account types pass in this half; the second half repeats
                        // the same list.
                        lcSql = lcSql + (" AND cmf.acct_type IN  " + "('XREFPA', 'XREFPF', 'XREFSB', 'XREFCM') ");
                        lcSql = lcSql + (lcBranchfilter == "" ? "" : "AND cmf.branch_cd in (" + lcBranchfilter + lcFamilyfilter);
                        lcSql = lcSql + " ";
                        // A left-join miss also leaves rel_state_cd NULL, so clients with no
                        // subbrokerleads row pass this condition.
                        lcSql = lcSql + "AND x.rel_state_cd is null ";

                        if (tnEconfirmFlag == 1)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            lcSql = lcSql + "  AND acct_status = 'Y' ";
                        }

                        lcSql = lcSql + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        lcSql = lcSql + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        lcSql = lcSql + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            lcSql = lcSql + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + " AND cmf.acct_status = 'Y' ";
                        }

                        // The second select matches transaction account codes against
                        // cmf.rel_last_nm instead of cmf.acct_cd. UNION removes rows that both
                        // halves return.
                        lcSql = lcSql + " UNION ";
                        lcSql = lcSql + "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm, NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        lcSql += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        lcSql += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        lcSql += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num,cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        lcSql += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        lcSql += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        lcSql += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        lcSql += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        lcSql += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        lcSql += "FROM ";
                        lcSql += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        lcSql += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        lcSql += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        lcSql += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        lcSql += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        lcSql += " ON (cmf.acct_cd = x.acct_cd ";
                        lcSql += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        // This subquery has no financial-year or exchange condition and uses
                        // lcPassingsubbranch as its branch list, so the exchange binds are not
                        // referenced in this half.
                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            // The subquery's acct_cd values are compared with rel_last_nm, so a
                            // clientmaster row qualifies through the account code held in that
                            // column.
                            lcSql = lcSql + "AND cmf.rel_last_nm IN";
                            lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip ";
                            lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            lcSql = lcSql + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            lcSql = lcSql + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (lcPassingsubbranch == "" ? "" : "AND ip.branch_cd IN " + lcPassingsubbranch) + ")";
                        }

                        lcSql = lcSql + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        lcSql = lcSql + (" AND cmf.acct_type IN  " + "('XREFPA', 'XREFPF', 'XREFSB', 'XREFCM') ");
                        // Replacing "transroute " with "transroute1 " changes only the subquery
                        // form of lcBranchfilter, pointing it at the transroute1 column. A literal
                        // branch list contains no such text and is used unchanged.
                        lcSql = lcSql + (lcBranchfilter == "" ? "" : "AND cmf.branch_cd in (" + lcBranchfilter.Replace("transroute ", "transroute1 ") + lcFamilyfilter);
                        lcSql = lcSql + " ";
                        // This condition also applies to the second half, so rel_last_nm matches
                        // that have a subbrokerleads state are excluded.
                        lcSql = lcSql + "AND x.rel_state_cd is null ";

                        if (tnEconfirmFlag == 1)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            lcSql = lcSql + "  AND acct_status = 'Y' ";
                        }

                        lcSql = lcSql + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        // The client placeholders are compared with rel_last_nm here. A client
                        // list therefore selects rows through acct_cd in the first half or through
                        // rel_last_nm in this one.
                        lcSql = lcSql + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.rel_last_nm in (" + tcClientFilter + ")");
                        lcSql = lcSql + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            lcSql = lcSql + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + " AND cmf.acct_status = 'Y' ";
                        }

                        // This ORDER BY follows the whole UNION, so it names output columns
                        // (last_nm, acct_cd) without a table alias.
                        if ((tnSortorder == 1))
                        {
                            lcSql = lcSql + " ORDER BY last_nm";
                        }
                        else
                        {
                            lcSql = lcSql + " ORDER BY acct_cd";
                        }

                        break;
                    // Angles 3 and 103 start with a WITH clause over clientmaster for the firm and
                    // clients. The client placeholders can therefore occur twice, and with
                    // BindByName one parameter per name serves every occurrence.
                    case 3:
                    case 103:
                        lcSql = "WITH xyz AS (";
                        lcSql += "SELECT cmf.acct_cd ";
                        lcSql += "FROM clientmaster cmf ";
                        lcSql = lcSql + "WHERE cmf.firm_num = '" + loVelmera.gcFirmnumber + "'";
                        lcSql += " ";
                        // An empty client list leaves the WITH clause with only the firm
                        // condition.
                        lcSql = lcSql + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        lcSql += ") ";
                        lcSql += "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm,";
                        lcSql += "NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        lcSql += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        lcSql += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        lcSql += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num,cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        lcSql += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        lcSql += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        lcSql += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        lcSql += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        lcSql += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        lcSql += "FROM ";
                        lcSql += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        lcSql += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        lcSql += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        lcSql += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        lcSql += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        lcSql += " ON (cmf.acct_cd = x.acct_cd ";
                        lcSql += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        // For angle 103 only clients without a matching subbrokerleads row remain.
                        if (tnAngleselection == 103)
                        {
                            lcSql = lcSql + "AND x.acct_cd IS NULL ";
                        }

                        // Without a client list, the account set is the union of up to four
                        // selects: transaction rows with and without the instmaster join, each
                        // followed by an exclusion-table variant when tnPrintacctwithouttran is 0.
                        // The exchange filter text is repeated in each select, all using the same
                        // :exchangeN names.
                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + "AND cmf.acct_cd IN";
                            lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                            lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            lcSql = lcSql + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            lcSql = lcSql + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (lcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                            if (tnPrintacctwithouttran == 0)
                            {
                                lcSql = lcSql + "UNION ";
                                lcSql = lcSql + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN ";
                                lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                                lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                lcSql = lcSql + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                lcSql = lcSql + (lcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                                lcSql = lcSql + "AND im.synonymcode = ep.inst_code ";
                                lcSql = lcSql + ")";
                                lcSql = lcSql + "AND im.inst_type = 'EQT')";
                            }

                            // This UNION reads exchinclude_p_t alone, with the same firm, year,
                            // period, branch and exchange conditions as the first select.
                            lcSql = lcSql + "UNION ";
                            lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip ";
                            lcSql = lcSql + " ";
                            lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            lcSql = lcSql + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            lcSql = lcSql + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (lcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                            lcSql = lcSql + " ";
                            lcSql = lcSql + ")";
                            if (tnPrintacctwithouttran == 0)
                            {
                                // This exclusion variant has no synonymcode join to
                                // exchexclude_p_t, but is still limited to EQT instruments.
                                lcSql = lcSql + "UNION ";
                                lcSql = lcSql + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN (SELECT distinct ip.acct_cd FROM exchinclude_p_t ip ";
                                lcSql = lcSql + " ";
                                lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                lcSql = lcSql + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                lcSql = lcSql + (lcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                                lcSql = lcSql + " ";
                                lcSql = lcSql + ")";
                                lcSql = lcSql + " ";
                                lcSql = lcSql + " ";
                                lcSql = lcSql + "AND im.inst_type = 'EQT')";
                            }

                            // Closes the IN subquery that began with "AND cmf.acct_cd IN".
                            lcSql = lcSql + ")";
                        }

                        lcSql = lcSql + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        lcSql = lcSql + " ";
                        lcSql = lcSql + (lcBranchfilter == "" ? "" : "AND cmf.branch_cd in (" + lcBranchfilter + lcFamilyfilter);
                        lcSql = lcSql + " ";

                        // With tnEconfirmFlag 0, a client must have a subbrokerleads row with a
                        // state and an e_confirm other than '*'. For any other value the rule
                        // flips to requiring no state, and the checks below add the confirmation
                        // filter for 1 and 2.
                        if (tnEconfirmFlag == 0)
                        {
                            lcSql = lcSql + "AND x.rel_state_cd is not null ";
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') <> '*' ";
                        }
                        else
                        {
                            lcSql = lcSql + "AND x.rel_state_cd is null ";
                        }

                        if (tnEconfirmFlag == 1)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            lcSql = lcSql + "  AND acct_status = 'Y' ";
                        }

                        lcSql = lcSql + " ";
                        lcSql = lcSql + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        // The client placeholders appear here a second time, after their use in
                        // the WITH clause.
                        lcSql = lcSql + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        lcSql = lcSql + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            lcSql = lcSql + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + " AND cmf.acct_status = 'Y' ";
                        }

                        // Same sort choice as for angle 1, using the aliased column because this
                        // shape has no UNION.
                        if (tnSortorder == 1)
                        {
                            lcSql = lcSql + " ORDER BY last_nm";
                        }
                        else
                        {
                            lcSql = lcSql + " ORDER BY cmf.acct_cd";
                        }

                        break;
                    // Angle 4 combines the WITH clause of angle 3 with the two-part UNION of angle
                    // 2. Its first select has no account-type restriction; only the rel_last_nm
                    // half keeps the four listed types.
                    case 4:
                        lcSql = "WITH xyz AS (";
                        lcSql += "SELECT cmf.acct_cd ";
                        lcSql += "FROM clientmaster cmf ";
                        lcSql = lcSql + "WHERE cmf.firm_num = '" + loVelmera.gcFirmnumber + "'";
                        lcSql += " ";
                        lcSql = lcSql + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        lcSql += ") ";
                        lcSql += "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm,";
                        lcSql += "NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        lcSql += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        lcSql += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        lcSql += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num, cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        lcSql += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        lcSql += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        lcSql += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        lcSql += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        lcSql += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        lcSql += "FROM ";
                        lcSql += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        lcSql += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        lcSql += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        lcSql += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        lcSql += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        lcSql += " ON (cmf.acct_cd = x.acct_cd ";
                        lcSql += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        // The account set for the first select is the same as for angles 1 and 2.
                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + "AND cmf.acct_cd IN";
                            lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                            lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            lcSql = lcSql + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            lcSql = lcSql + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (lcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                            if (tnPrintacctwithouttran == 0)
                            {
                                lcSql = lcSql + "UNION ";
                                lcSql = lcSql + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN ";
                                lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                                lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                lcSql = lcSql + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                lcSql = lcSql + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                lcSql = lcSql + (lcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + lcPassingbranch) + " " + lcParticularexchangefilter;
                                lcSql = lcSql + "AND im.synonymcode = ep.inst_code ";
                                lcSql = lcSql + ")";
                                lcSql = lcSql + "AND im.inst_type = 'EQT')";
                            }

                            lcSql = lcSql + ")";
                        }

                        lcSql = lcSql + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        lcSql = lcSql + " ";
                        lcSql = lcSql + (lcBranchfilter == "" ? "" : "AND cmf.branch_cd in (" + lcBranchfilter + lcFamilyfilter);
                        lcSql = lcSql + " ";
                        lcSql = lcSql + " ";
                        // Clients with a subbrokerleads state are left out of both halves, as in
                        // angle 2.
                        lcSql = lcSql + "AND x.rel_state_cd is null ";

                        if (tnEconfirmFlag == 1)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            lcSql = lcSql + "  AND acct_status = 'Y' ";
                        }

                        lcSql = lcSql + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        lcSql = lcSql + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        lcSql = lcSql + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            lcSql = lcSql + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            // Ends the first half of the UNION without an ORDER BY; the single
                            // sort at the end covers both halves.
                            lcSql = lcSql + " AND cmf.acct_status = 'Y' ";
                        }

                        // The second half matches clients through cmf.rel_last_nm, as in angle 2.
                        lcSql = lcSql + " UNION ";
                        lcSql = lcSql + "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm, NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        lcSql += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        lcSql += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        lcSql += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num, cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        lcSql += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        lcSql += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        lcSql += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        lcSql += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        lcSql += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        lcSql += "FROM ";
                        lcSql += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        lcSql += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        lcSql += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        lcSql += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        lcSql += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        lcSql += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        lcSql += " ON (cmf.acct_cd = x.acct_cd ";
                        lcSql += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        // As in angle 2, this subquery omits the financial-year and exchange
                        // conditions and uses the sub-branch passing list.
                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + "AND cmf.rel_last_nm IN";
                            lcSql = lcSql + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip ";
                            lcSql = lcSql + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            lcSql = lcSql + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            lcSql = lcSql + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (lcPassingsubbranch == "" ? "" : "AND ip.branch_cd IN " + lcPassingsubbranch) + ")";
                        }

                        lcSql = lcSql + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        lcSql = lcSql + (" AND cmf.acct_type IN  " + "('XREFPA', 'XREFPF', 'XREFSB', 'XREFCM') ");
                        // The subquery form switches to transroute1 here as well; a literal list
                        // passes through unchanged.
                        lcSql = lcSql + (lcBranchfilter == "" ? "" : "AND cmf.branch_cd in (" + lcBranchfilter.Replace("transroute ", "transroute1 ") + lcFamilyfilter);
                        lcSql = lcSql + " ";
                        lcSql = lcSql + "AND x.rel_state_cd is null ";

                        if (tnEconfirmFlag == 1)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            lcSql = lcSql + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            lcSql = lcSql + "  AND acct_status = 'Y' ";
                        }

                        lcSql = lcSql + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        // The client placeholders are compared against rel_last_nm, as in the
                        // second half of angle 2.
                        lcSql = lcSql + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.rel_last_nm in (" + tcClientFilter + ")");
                        lcSql = lcSql + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            lcSql = lcSql + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            lcSql = lcSql + " AND cmf.acct_status = 'Y' ";
                        }

                        // The sort applies to the whole UNION, so it uses unqualified output
                        // column names.
                        if ((tnSortorder == 1))
                        {
                            lcSql = lcSql + " ORDER BY last_nm";
                        }
                        else
                        {
                            lcSql = lcSql + " ORDER BY acct_cd";
                        }

                        break;
                }

                // The adapter is stored on loVelmera and disposed in the finally block. It runs on
                // the connection checked at the top.
                loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);
                // Binding by name lets every occurrence of a placeholder take its value from the
                // parameter with that name, whatever the order.
                loVelmera.moDataadapter.SelectCommand.BindByName = true;
                // Only binds whose placeholder text occurs in the final statement are attached.
                // For example, with a client list the exchange filter is never written, so
                // exchange0 and exchange1 are dropped even when tnParticularexchange is 1.
                loVelmera.moDataadapter.SelectCommand.Parameters.AddRange(laBinds.Where(p => lcSql.Contains(":" + p.ParameterName)).ToArray());
                // Fill runs the statement. Any database or statement error surfaces as an
                // exception and is handled by the catch block.
                loVelmera.moDataadapter.Fill(loTable);
                // On success gcErrormessage holds a row-count message rather than staying empty,
                // so callers must judge failure by the null return.
                loVelmera.gcErrormessage = "No of rows in fund flow For latest EOD is " + loTable.Rows.Count.ToString();
                // The connection is closed as soon as the table is filled; the finally block then
                // disposes it.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                lcSql = null;
                return loTable;
            }
            catch (Exception loException)
            {
                // Stays 0 when the stack trace carries no line information, for example when no
                // symbol files are present.
                int lnErrorline = 0;

                // Parsing is attempted only when "line" occurs in the trace at a position after
                // its start.
                if ((Regex.IsMatch(loException.StackTrace, "line")) == true)
                {
                    if (Regex.Match(loException.StackTrace, "line").Index > 0)
                    {
                        // Takes the number from the first ":line N" occurrence in the trace.
                        lnErrorline = (Convert.ToInt32(Regex.Match(loException.StackTrace, @":line (\d+)").Groups[1].Value));
                    }

                }

                // The message combines the exception text, this method's name and the parsed line
                // number. It replaces any earlier message on loVelmera.
                loVelmera.gcErrormessage = ("Database Error : " + loException.Message + Environment.NewLine + ", Function = " + MethodInfo.GetCurrentMethod().Name) + ", Line = " + lnErrorline.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    // Closed here as well so the error path leaves no open connection before the
                    // finally block disposes it.
                    loVelmera.gcConn.Close();
                }
                // The log entry receives the statement as far as it was built, with placeholders
                // rather than bound values, together with the firm, the user and the login
                // address.
                loVelmera.WriteToErrorLog("financialstatement_" + MethodInfo.GetCurrentMethod().Name, loException.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, lcSql);
                // Failure is reported only through the null return and gcErrormessage; the
                // exception is not rethrown.
                return null;
            }
            finally
            {
                // Runs on every exit, including the early returns at the top. The adapter and
                // connection are disposed and both fields cleared, so loVelmera holds no
                // connection after this call.
                if (loVelmera.moDataadapter != null)
                {
                    loVelmera.moDataadapter.Dispose();
                }
                loVelmera.moDataadapter = null;
                // Dispose follows any Close above, which ADO.NET connections allow. This line
                // needs gcConn to be non-null on entry.
                loVelmera.gcConn.Dispose();
                // After this, loVelmera.gcConn is null, and the next call needs a newly assigned
                // and opened connection.
                loVelmera.gcConn = null;
            }

        }

    }

}
