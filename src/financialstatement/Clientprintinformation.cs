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
        public DataTable getClientprintinformation(Velmera.ldclasslibrary loVelmera, string tcClientFilter, Int32 tnSortorder,
       DateTime tdStartdate, DateTime tdEnddate, Int32 tnOnlyclients, Int32 tnAngleselection, string tcMainstring,
       int tnParticularexchange, string tcExchangecode, Int32 tnEconfirmFlag, Int32 tnPrintacctwithouttran, Int32 tnOnlyactiveclients)
        {
            string tcsqlstring = string.Empty;
            try
            {
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "Database connection has been deattached";
                    return null;
                }

                if (Environment.Is64BitOperatingSystem)
                {
                    if (!Environment.Is64BitProcess)
                    {
                        loVelmera.gcErrormessage = "Launch the application in 64 bit";
                        if (loVelmera.gcConn.State == ConnectionState.Open)
                        {
                            loVelmera.gcConn.Close();
                        }
                        return null;
                    }
                }

                string tcFilter = "";
                string tcPassingbranch = "";
                string tcPassingsubbranch = "";
                string tcPassingexchange = "";
                string tcParticularexchangefilter;

                if ((loVelmera.gcBranchid.Substring(0, 1) == "*"))
                {
                    if ((loVelmera.gcBranchid != "HO"))
                    {
                        if ((loVelmera.gnSubho == 1))
                        {
                            int tnSubho_idx = 0;

                            if ((loVelmera.gaSubbranchho.Length <= 75) || loVelmera.gnIndividuallogin == 1)
                            {
                                tcFilter = "''";
                                tcPassingbranch = "(''";
                                tcPassingsubbranch = "(''";
                                for (tnSubho_idx = 0; tnSubho_idx <= (loVelmera.gaSubbranchho.Length - 2); tnSubho_idx++)
                                {
                                    switch (tnAngleselection)
                                    {
                                        case 3:
                                        case 103:
                                        case 4:
                                            tcFilter = (tcFilter + (", " + "'" + (loVelmera.gaSubbranchho[tnSubho_idx] + "'")));
                                            break;
                                        default:
                                            tcFilter = (tcFilter + (", " + "'" + loVelmera.gaSubbranchho[tnSubho_idx] + "'"));
                                            break;
                                    }

                                    tcPassingbranch = (tcPassingbranch + (", " + "'" + (loVelmera.gaSubbranchho[tnSubho_idx] + "'")));
                                    tcPassingsubbranch = (tcPassingsubbranch + (", " + "'" + (loVelmera.gaSubbranchho[tnSubho_idx] + "'")));
                                    if (((tnSubho_idx + 1) <= (loVelmera.gaSubbranchho.Length - 1)))
                                    {
                                        if (loVelmera.gaSubbranchho[tnSubho_idx + 1].Trim() != string.Empty)
                                        {
                                            tcFilter = (tcFilter + " ");
                                            tcPassingbranch = (tcPassingbranch + " ");
                                            tcPassingsubbranch = (tcPassingsubbranch + " ");
                                        }
                                        else
                                        {
                                            tcFilter = (tcFilter + ") ");
                                            tcPassingbranch = (tcPassingbranch + ") ");
                                            tcPassingsubbranch = (tcPassingsubbranch + ") ");
                                            break;
                                        }

                                    }

                                }

                            }
                            else
                            {
                                switch (tnAngleselection)
                                {
                                    case 3:
                                    case 103:
                                    case 4:
                                        tcFilter = "(select transroute from transreference where firm_num='" + loVelmera.gcFirmnumber + "' and login_id='" + loVelmera.gcUserid + "'))";
                                        break;
                                    default:
                                        tcFilter = "(select transroute from transreference where firm_num='" + loVelmera.gcFirmnumber + "' and login_id='" + loVelmera.gcUserid + "'))";
                                        break;
                                }

                                tcPassingbranch = "(select transroute from transreference where firm_num='" + loVelmera.gcFirmnumber + "' and login_id='" + loVelmera.gcUserid + "')";
                                tcPassingsubbranch = "(Select transroute1 from transreference where firm_num='" + loVelmera.gcFirmnumber + "' and login_id='" + loVelmera.gcUserid + "')";
                            }

                            if ((((loVelmera.gnFamilyfilter == 1) || (loVelmera.gnSubFamilyfilter == 1)) || (loVelmera.gnDealerfilter == 1)) || (loVelmera.gnTeamleaderfilter == 1) ||
                                       (loVelmera.gnIntroducerfilter == 1) || (loVelmera.gnRelationshipfilter == 1) || (loVelmera.gnCurDealerfilter == 1) || (loVelmera.gnCrossdealerfilter == 1))
                            {
                                tnSubho_idx = 0;
                                tcPassingexchange = (tcPassingexchange + " AND cmf.sub_branch_cd IN (");
                                for (tnSubho_idx = 0; tnSubho_idx <= loVelmera.gaSubbranchcode.Length - 1; tnSubho_idx++)
                                {
                                    if (loVelmera.gnFamilyfilter == 1)
                                    {
                                        tcPassingexchange = (tcPassingexchange + ("'" + loVelmera.gaSubbranchcode[tnSubho_idx] + "'"));
                                    }
                                    else if (loVelmera.gnSubFamilyfilter == 1)
                                    {
                                        tcPassingexchange = (tcPassingexchange + ("'" + loVelmera.gaSubbranchcode[tnSubho_idx] + "'"));
                                    }
                                    else if (loVelmera.gnDealerfilter == 1)
                                    {
                                        tcPassingexchange = (tcPassingexchange + ("'" + loVelmera.gaSubbranchcode[tnSubho_idx] + "'"));
                                    }
                                    else if (loVelmera.gnCurDealerfilter == 1)
                                    {
                                        tcPassingexchange = (tcPassingexchange + ("'" + loVelmera.gaSubbranchcode[tnSubho_idx] + "'"));
                                    }
                                    else if (loVelmera.gnCrossdealerfilter == 1)
                                    {
                                        tcPassingexchange = (tcPassingexchange + ("CASE WHEN cmf.dealer_cd = '" + loVelmera.gaSubbranchcode[tnSubho_idx] + "'"
                                                    + " THEN '" + loVelmera.gaSubbranchcode[tnSubho_idx] + "' END"));
                                    }
                                    else if (loVelmera.gnTeamleaderfilter == 1)
                                    {
                                        tcPassingexchange = (tcPassingexchange + ("'" + loVelmera.gaSubbranchcode[tnSubho_idx] + "'"));
                                    }
                                    else if (loVelmera.gnIntroducerfilter == 1)
                                    {
                                        tcPassingexchange = (tcPassingexchange + ("'" + loVelmera.gaSubbranchcode[tnSubho_idx] + "'"));
                                    }
                                    else
                                    {
                                        tcPassingexchange = (tcPassingexchange + ("'" + loVelmera.gaSubbranchcode[tnSubho_idx] + "'"));
                                    }

                                    if (((tnSubho_idx + 1) <= (loVelmera.gaSubbranchcode.Length - 1)))
                                    {
                                        if (loVelmera.gaSubbranchcode[tnSubho_idx + 1].Trim() != string.Empty)
                                        {
                                            tcPassingexchange = (tcPassingexchange + ", ");
                                        }
                                        else
                                        {
                                            tcPassingexchange = (tcPassingexchange + ") ");
                                            break;
                                        }

                                    }

                                }

                            }

                        }
                        else
                        {
                            switch (tnAngleselection)
                            {
                                case 3:
                                case 103:
                                case 4:
                                    tcFilter = ("'" + (loVelmera.gcBranchcode + "') "));
                                    break;
                                default:
                                    tcFilter = ("'" + (loVelmera.gcBranchcode + "') "));
                                    break;
                            }

                            tcPassingsubbranch = "('" + loVelmera.gcBranchcode + "')";
                            tcPassingbranch = ("('" + (loVelmera.gcBranchcode + "')"));
                        }

                    }

                }

                tcParticularexchangefilter = string.Empty;
                string[] laExchanges = new string[0];
                if ((tnParticularexchange == 1))
                {
                    laExchanges = tcExchangecode.Replace("''", "','").Split(',');
                    tcParticularexchangefilter = ("and ex.syst_exch_cd in (" + string.Join(", ", laExchanges.Select((c, i) => ":exchange" + i)) + ") and uex.cli_grp_prod='EQTY'");
                }

                // the caller's clients, exchanges and product match go to the statement as binds
                string[] laClients = string.IsNullOrEmpty(tcClientFilter) ? new string[0] : tcClientFilter.Split(',');
                OracleParameter[] laBinds = laClients.Select((c, i) => new OracleParameter("client" + i, c.Trim().Trim('\''))).Concat(laExchanges.Select((c, i) => new OracleParameter("exchange" + i, c.Trim().Trim('\''))))
                    .Append(new OracleParameter("mainstring", tcMainstring.Trim().Trim('\''))).ToArray();
                tcClientFilter = string.Join(", ", laClients.Select((c, i) => ":client" + i));
                tcMainstring = ":mainstring";

                DataTable loTable = new DataTable();
                switch (tnAngleselection)
                {
                    case 1:
                    case 101:
                        tcsqlstring = "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm,";
                        tcsqlstring += "NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        tcsqlstring += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        tcsqlstring += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        tcsqlstring += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num,cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        tcsqlstring += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        tcsqlstring += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        tcsqlstring += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        tcsqlstring += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        tcsqlstring += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        tcsqlstring += "FROM ";
                        tcsqlstring += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        tcsqlstring += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        tcsqlstring += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        tcsqlstring += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        tcsqlstring += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        if ((tnEconfirmFlag == 1) || (tnEconfirmFlag == 2))
                        {
                            tcsqlstring += " ON (cmf.acct_cd = x.acct_cd ";
                            tcsqlstring += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";
                        }
                        else
                        {
                            tcsqlstring += " ON (cmf.acct_cd = x.acct_cd ";
                            tcsqlstring += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";
                        }

                        if ((tnAngleselection == 101))
                        {
                            tcsqlstring = tcsqlstring + "AND x.acct_cd IS NULL ";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + "AND cmf.acct_cd IN";
                            tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                            tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (tcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                            if (tnPrintacctwithouttran == 0)
                            {
                                tcsqlstring = tcsqlstring + "UNION ";
                                tcsqlstring = tcsqlstring + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN ";
                                tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                                tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                tcsqlstring = tcsqlstring + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                tcsqlstring = tcsqlstring + (tcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                                tcsqlstring = tcsqlstring + "AND im.synonymcode = ep.inst_code ";
                                tcsqlstring = tcsqlstring + ")";
                                tcsqlstring = tcsqlstring + "AND im.inst_type = 'EQT')";
                            }

                            tcsqlstring = tcsqlstring + ")";
                        }

                        if ((loVelmera.gnAccessControl == 1) & (tnAngleselection == 1))
                        {
                            tcsqlstring = tcsqlstring + "AND cmf.acct_cd IN (SELECT acct_cd FROM usersscope) ";
                        }

                        tcsqlstring = tcsqlstring + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + " ";
                        tcsqlstring = tcsqlstring + (tcFilter == "" ? "" : "AND cmf.branch_cd in (" + tcFilter + tcPassingexchange);
                        tcsqlstring = tcsqlstring + " ";

                        if (tnEconfirmFlag == 1)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if ((tnOnlyactiveclients == 1))
                        {
                            tcsqlstring = tcsqlstring + "  AND acct_status = 'Y' ";
                        }

                        tcsqlstring = tcsqlstring + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        tcsqlstring = tcsqlstring + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            tcsqlstring = tcsqlstring + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + " AND cmf.acct_status = 'Y' ";
                        }

                        if ((loVelmera.gnAccessControl == 1) & (tnAngleselection == 1))
                        {
                            tcsqlstring = tcsqlstring + " AND cmf.acct_cd IN ";
                            tcsqlstring = tcsqlstring + "(SELECT acct_cd FROM usersscope WHERE firm_num = '" + loVelmera.gcFirmnumber + "' ";
                            tcsqlstring = tcsqlstring + ("AND login_id = '" + loVelmera.gcUserid + "')");
                        }

                        if ((tnSortorder == 1))
                        {
                            tcsqlstring = tcsqlstring + " ORDER BY last_nm";
                        }
                        else
                        {
                            tcsqlstring = tcsqlstring + " ORDER BY cmf.acct_cd";
                        }

                        break;
                    case 2:
                        tcsqlstring = "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm,";
                        tcsqlstring += "NVL (ac.first_nm, cmf.rel_short_ref) first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        tcsqlstring += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        tcsqlstring += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        tcsqlstring += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num,cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        tcsqlstring += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        tcsqlstring += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        tcsqlstring += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        tcsqlstring += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        tcsqlstring += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        tcsqlstring += "FROM ";
                        tcsqlstring += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        tcsqlstring += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        tcsqlstring += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        tcsqlstring += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        tcsqlstring += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        tcsqlstring += " ON (cmf.acct_cd = x.acct_cd ";
                        tcsqlstring += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + "AND cmf.acct_cd IN";
                            tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                            tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (tcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                            if (tnPrintacctwithouttran == 0)
                            {
                                tcsqlstring = tcsqlstring + "UNION ";
                                tcsqlstring = tcsqlstring + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN ";
                                tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                                tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                tcsqlstring = tcsqlstring + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                tcsqlstring = tcsqlstring + (tcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                                tcsqlstring = tcsqlstring + "AND im.synonymcode = ep.inst_code ";
                                tcsqlstring = tcsqlstring + ")";
                                tcsqlstring = tcsqlstring + "AND im.inst_type = 'EQT')";
                            }
                            tcsqlstring = tcsqlstring + ")";
                        }

                        tcsqlstring = tcsqlstring + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + (" AND cmf.acct_type IN  " + "('XREFPA', 'XREFPF', 'XREFSB', 'XREFCM') ");
                        tcsqlstring = tcsqlstring + (tcFilter == "" ? "" : "AND cmf.branch_cd in (" + tcFilter + tcPassingexchange);
                        tcsqlstring = tcsqlstring + " ";
                        tcsqlstring = tcsqlstring + "AND x.rel_state_cd is null ";

                        if (tnEconfirmFlag == 1)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            tcsqlstring = tcsqlstring + "  AND acct_status = 'Y' ";
                        }

                        tcsqlstring = tcsqlstring + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        tcsqlstring = tcsqlstring + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            tcsqlstring = tcsqlstring + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + " AND cmf.acct_status = 'Y' ";
                        }

                        tcsqlstring = tcsqlstring + " UNION ";
                        tcsqlstring = tcsqlstring + "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm, NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        tcsqlstring += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        tcsqlstring += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        tcsqlstring += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num,cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        tcsqlstring += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        tcsqlstring += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        tcsqlstring += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        tcsqlstring += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        tcsqlstring += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        tcsqlstring += "FROM ";
                        tcsqlstring += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        tcsqlstring += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        tcsqlstring += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        tcsqlstring += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        tcsqlstring += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        tcsqlstring += " ON (cmf.acct_cd = x.acct_cd ";
                        tcsqlstring += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + "AND cmf.rel_last_nm IN";
                            tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip ";
                            tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (tcPassingsubbranch == "" ? "" : "AND ip.branch_cd IN " + tcPassingsubbranch) + ")";
                        }

                        tcsqlstring = tcsqlstring + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + (" AND cmf.acct_type IN  " + "('XREFPA', 'XREFPF', 'XREFSB', 'XREFCM') ");
                        tcsqlstring = tcsqlstring + (tcFilter == "" ? "" : "AND cmf.branch_cd in (" + tcFilter.Replace("transroute ", "transroute1 ") + tcPassingexchange);
                        tcsqlstring = tcsqlstring + " ";
                        tcsqlstring = tcsqlstring + "AND x.rel_state_cd is null ";

                        if (tnEconfirmFlag == 1)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            tcsqlstring = tcsqlstring + "  AND acct_status = 'Y' ";
                        }

                        tcsqlstring = tcsqlstring + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.rel_last_nm in (" + tcClientFilter + ")");
                        tcsqlstring = tcsqlstring + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            tcsqlstring = tcsqlstring + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + " AND cmf.acct_status = 'Y' ";
                        }

                        if ((tnSortorder == 1))
                        {
                            tcsqlstring = tcsqlstring + " ORDER BY last_nm";
                        }
                        else
                        {
                            tcsqlstring = tcsqlstring + " ORDER BY acct_cd";
                        }

                        break;
                    case 3:
                    case 103:
                        tcsqlstring = "WITH xyz AS (";
                        tcsqlstring += "SELECT cmf.acct_cd ";
                        tcsqlstring += "FROM clientmaster cmf ";
                        tcsqlstring = tcsqlstring + "WHERE cmf.firm_num = '" + loVelmera.gcFirmnumber + "'";
                        tcsqlstring += " ";
                        tcsqlstring = tcsqlstring + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        tcsqlstring += ") ";
                        tcsqlstring += "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm,";
                        tcsqlstring += "NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        tcsqlstring += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        tcsqlstring += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        tcsqlstring += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num,cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        tcsqlstring += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        tcsqlstring += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        tcsqlstring += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        tcsqlstring += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        tcsqlstring += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        tcsqlstring += "FROM ";
                        tcsqlstring += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        tcsqlstring += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        tcsqlstring += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        tcsqlstring += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        tcsqlstring += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        tcsqlstring += " ON (cmf.acct_cd = x.acct_cd ";
                        tcsqlstring += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        if (tnAngleselection == 103)
                        {
                            tcsqlstring = tcsqlstring + "AND x.acct_cd IS NULL ";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + "AND cmf.acct_cd IN";
                            tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                            tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (tcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                            if (tnPrintacctwithouttran == 0)
                            {
                                tcsqlstring = tcsqlstring + "UNION ";
                                tcsqlstring = tcsqlstring + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN ";
                                tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                                tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                tcsqlstring = tcsqlstring + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                tcsqlstring = tcsqlstring + (tcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                                tcsqlstring = tcsqlstring + "AND im.synonymcode = ep.inst_code ";
                                tcsqlstring = tcsqlstring + ")";
                                tcsqlstring = tcsqlstring + "AND im.inst_type = 'EQT')";
                            }

                            tcsqlstring = tcsqlstring + "UNION ";
                            tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip ";
                            tcsqlstring = tcsqlstring + " ";
                            tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (tcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                            tcsqlstring = tcsqlstring + " ";
                            tcsqlstring = tcsqlstring + ")";
                            if (tnPrintacctwithouttran == 0)
                            {
                                tcsqlstring = tcsqlstring + "UNION ";
                                tcsqlstring = tcsqlstring + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN (SELECT distinct ip.acct_cd FROM exchinclude_p_t ip ";
                                tcsqlstring = tcsqlstring + " ";
                                tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                tcsqlstring = tcsqlstring + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                tcsqlstring = tcsqlstring + (tcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                                tcsqlstring = tcsqlstring + " ";
                                tcsqlstring = tcsqlstring + ")";
                                tcsqlstring = tcsqlstring + " ";
                                tcsqlstring = tcsqlstring + " ";
                                tcsqlstring = tcsqlstring + "AND im.inst_type = 'EQT')";
                            }

                            tcsqlstring = tcsqlstring + ")";
                        }

                        tcsqlstring = tcsqlstring + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + " ";
                        tcsqlstring = tcsqlstring + (tcFilter == "" ? "" : "AND cmf.branch_cd in (" + tcFilter + tcPassingexchange);
                        tcsqlstring = tcsqlstring + " ";

                        if (tnEconfirmFlag == 0)
                        {
                            tcsqlstring = tcsqlstring + "AND x.rel_state_cd is not null ";
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') <> '*' ";
                        }
                        else
                        {
                            tcsqlstring = tcsqlstring + "AND x.rel_state_cd is null ";
                        }

                        if (tnEconfirmFlag == 1)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            tcsqlstring = tcsqlstring + "  AND acct_status = 'Y' ";
                        }

                        tcsqlstring = tcsqlstring + " ";
                        tcsqlstring = tcsqlstring + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        tcsqlstring = tcsqlstring + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            tcsqlstring = tcsqlstring + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + " AND cmf.acct_status = 'Y' ";
                        }

                        if (tnSortorder == 1)
                        {
                            tcsqlstring = tcsqlstring + " ORDER BY last_nm";
                        }
                        else
                        {
                            tcsqlstring = tcsqlstring + " ORDER BY cmf.acct_cd";
                        }

                        break;
                    case 4:
                        tcsqlstring = "WITH xyz AS (";
                        tcsqlstring += "SELECT cmf.acct_cd ";
                        tcsqlstring += "FROM clientmaster cmf ";
                        tcsqlstring = tcsqlstring + "WHERE cmf.firm_num = '" + loVelmera.gcFirmnumber + "'";
                        tcsqlstring += " ";
                        tcsqlstring = tcsqlstring + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        tcsqlstring += ") ";
                        tcsqlstring += "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm,";
                        tcsqlstring += "NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        tcsqlstring += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        tcsqlstring += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        tcsqlstring += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num, cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        tcsqlstring += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        tcsqlstring += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        tcsqlstring += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        tcsqlstring += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        tcsqlstring += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        tcsqlstring += "FROM ";
                        tcsqlstring += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        tcsqlstring += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        tcsqlstring += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        tcsqlstring += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        tcsqlstring += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        tcsqlstring += " ON (cmf.acct_cd = x.acct_cd ";
                        tcsqlstring += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + "AND cmf.acct_cd IN";
                            tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                            tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (tcPassingbranch == "" ? "" : "AND ip.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                            if (tnPrintacctwithouttran == 0)
                            {
                                tcsqlstring = tcsqlstring + "UNION ";
                                tcsqlstring = tcsqlstring + "(SELECT im.acct_cd FROM instmaster im, exchexclude_p_t ep WHERE im.acct_cd IN ";
                                tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip, instmaster im ";
                                tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                                tcsqlstring = tcsqlstring + "AND ip.FY_code = " + loVelmera.gnFinancialyear + " ";
                                tcsqlstring = tcsqlstring + "AND ep.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                                tcsqlstring = tcsqlstring + (tcPassingbranch == "" ? "" : "AND ep.branch_cd IN " + tcPassingbranch) + " " + tcParticularexchangefilter;
                                tcsqlstring = tcsqlstring + "AND im.synonymcode = ep.inst_code ";
                                tcsqlstring = tcsqlstring + ")";
                                tcsqlstring = tcsqlstring + "AND im.inst_type = 'EQT')";
                            }

                            tcsqlstring = tcsqlstring + ")";
                        }

                        tcsqlstring = tcsqlstring + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + " ";
                        tcsqlstring = tcsqlstring + (tcFilter == "" ? "" : "AND cmf.branch_cd in (" + tcFilter + tcPassingexchange);
                        tcsqlstring = tcsqlstring + " ";
                        tcsqlstring = tcsqlstring + " ";
                        tcsqlstring = tcsqlstring + "AND x.rel_state_cd is null ";

                        if (tnEconfirmFlag == 1)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            tcsqlstring = tcsqlstring + "  AND acct_status = 'Y' ";
                        }

                        tcsqlstring = tcsqlstring + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.acct_cd in (" + tcClientFilter + ")");
                        tcsqlstring = tcsqlstring + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            tcsqlstring = tcsqlstring + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + " AND cmf.acct_status = 'Y' ";
                        }

                        tcsqlstring = tcsqlstring + " UNION ";
                        tcsqlstring = tcsqlstring + "SELECT distinct cmf.acct_cd, NVL (cmf.last_nm, 'ACCTCD - ' || cmf.acct_cd) last_nm, NVL (cmf.first_nm, '') first_nm, NVL (cmf.short_name, '') short_name, cmf.cli_grp_capital, cmf.agreemt_date,";
                        tcsqlstring += "NVL (cmf.industry, ' ') industry, cmf.residential_status, NVL (fl.bo_id, ' ') family_code, cmf.branch_cd,";
                        tcsqlstring += "NVL (cmf.sub_branch_cd, ' ') sub_branch_cd, NVL (cmf.dealer_cd, ' ') dealer_cd, NVL (cmf.party_value, '06') c_folder,";
                        tcsqlstring += "NVL (cmf.party_value_1, '01') f_folder, 'Y' cli_active, cmf.cli_grp_pan_num, cmf.passport_num, cmf.cert_nr, cmf.org_name, cmf.org_lastupdated, cmf.org_lastby,";
                        tcsqlstring += "NVL (cmf.org_entrydt, cmf.crt_dt) org_entrydt, NVL (brk.closed, 'N') closed, brk.group_code cli_grp_cd,";
                        tcsqlstring += "cmf.brkg_scheme_cd, brk.lmtchk_1 brk_lmtchk_1, brk.lmtchk_2 brk_lmtchk_2, brk.lmtchk_3 brk_lmtchk_3, brk.lmtchk_4 brk_lmtchk_4, brk.lmtchk_5 brk_lmtchk_5,";
                        tcsqlstring += "NVL (e_confirm, 'N') e_confirm, cmf.acct_type, cmf.key_acct, 0 atran, 0 ptamt_should_be, 0 debit_amt, 0 credit_amt, 0 mtran,";
                        tcsqlstring += "uex.exc_id excid, ex.syst_exch_cd,CONCAT(cmf.email1, cmf.email2) email,UPPER(ex.syst_exch_cd || '_' || CASE WHEN NVL (uex.exc_id, '1') = '2' THEN 'DEALER'WHEN NVL (uex.exc_id, '1') = '3' THEN 'FAMILY' WHEN NVL (uex.exc_id, '1') = '4' THEN 'SUBFAMILY' END) dealerfamily,";
                        tcsqlstring += "ex.exch_desc,cmf.vbranch_cd,NVL (ad.addrc1, ' ') || ',' || NVL(ad.addrc2,' ') Add1,NVL(city.citycode,' ') || ', ' || NVL(st.state_cd,' ') || ', ' || NVL(ctry.ctrycode,' ') || ', ' || NVL (ad.pincode, ' ') Add2,x.rel_add3 Add3, '' OBalance, '' WhatsappNumber ";
                        tcsqlstring += "FROM ";
                        tcsqlstring += "clientmaster cmf LEFT OUTER JOIN (Select Distinct t.city, t.acct_cd as auto_acct_cd, t.addrc1, t.addrc2, t.pincode, t.state, t.country from addressmaster t where t.address_id = '001') ad ON (ad.auto_acct_cd = cmf.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN state st ON (st.state_cd = ad.state) LEFT OUTER JOIN ctry ON (ctry.ctry_cd = ad.country) LEFT OUTER JOIN city ON (city.city_cd = ad.city) LEFT OUTER JOIN tb_mobileno_wa WA ON (cmf.acct_cd = WA.acct_cd) ";
                        tcsqlstring += "LEFT OUTER JOIN clientbrkgscheme brk ON (cmf.brkg_scheme_cd = brk.brkg_scheme_cd) LEFT OUTER JOIN clientfamilylink fl ON (cmf.acct_cd = fl.acct_cd AND fl.bo_link_id = '1.1.X') LEFT OUTER JOIN AccountPool ac ON (cmf.acct_cd = ac.acct_cd) LEFT OUTER JOIN ";
                        tcsqlstring += "usersbranchexchange uex ON (cmf.acct_cd = uex.acct_cd AND cmf.branch_cd = uex.branch_cd AND cmf.sub_branch_cd = uex.sub_branch_cd) LEFT OUTER JOIN exchmaster ex ON (ex.master_exch_cd = uex.exch_cd) ";
                        tcsqlstring += "AND ex.inst_type = 'EQT' LEFT OUTER JOIN (SELECT ex1.syst_exch_cd, sle.acct_cd, sle.branch_cd, sle.sub_branch_cd, sle.rel_last_nm, sle.rel_add1, sle.rel_add2,";
                        tcsqlstring += "sle.rel_add3, sle.rel_add4, sle.rel_cntry_cd, sle.rel_pin_code, sle.rel_city_cd, sle.rel_state_cd, sle.rel_contact_pers, sle.rel_phone_off, sle.rel_phone_res, sle.rel_phone_onmob, sle.rel_phone_usmob, sle.rel_email_user, sle.rel_email_domain, sle.org_unq_id_l ";
                        tcsqlstring += "FROM subbrokerleads sle, exchmaster ex1 WHERE sle.ls_indicator <> '-1' AND sle.org_exch = '1' AND sle.org_unq_id_l = ex1.master_exch_cd) x";
                        tcsqlstring += " ON (cmf.acct_cd = x.acct_cd ";
                        tcsqlstring += "AND cmf.branch_cd = x.branch_cd AND cmf.sub_branch_cd = x.sub_branch_cd) WHERE 1 = 1 ";

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + "AND cmf.rel_last_nm IN";
                            tcsqlstring = tcsqlstring + "(SELECT distinct ip.acct_cd FROM exchinclude_p_t ip ";
                            tcsqlstring = tcsqlstring + "WHERE ip.firm_num = '" + loVelmera.gcFirmnumber + "'    ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date >= TO_DATE('" + tdStartdate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') ";
                            tcsqlstring = tcsqlstring + "AND ip.tran_date <= TO_DATE('" + tdEnddate.ToString("yyyy/MM/dd") + "', 'YYYY/MM/DD') " + (tcPassingsubbranch == "" ? "" : "AND ip.branch_cd IN " + tcPassingsubbranch) + ")";
                        }

                        tcsqlstring = tcsqlstring + ("AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + (" AND cmf.acct_type IN  " + "('XREFPA', 'XREFPF', 'XREFSB', 'XREFCM') ");
                        tcsqlstring = tcsqlstring + (tcFilter == "" ? "" : "AND cmf.branch_cd in (" + tcFilter.Replace("transroute ", "transroute1 ") + tcPassingexchange);
                        tcsqlstring = tcsqlstring + " ";
                        tcsqlstring = tcsqlstring + "AND x.rel_state_cd is null ";

                        if (tnEconfirmFlag == 1)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') = 'Y' and nvl(cmf.email1,' ') <> ' ' ";
                        else if (tnEconfirmFlag == 2)
                            tcsqlstring = tcsqlstring + "AND nvl(cmf.e_confirm,'N') <> 'Y' ";

                        if (tnOnlyactiveclients == 1)
                        {
                            tcsqlstring = tcsqlstring + "  AND acct_status = 'Y' ";
                        }

                        tcsqlstring = tcsqlstring + (" AND cmf.firm_num = '" + loVelmera.gcFirmnumber + "'");
                        tcsqlstring = tcsqlstring + (string.IsNullOrEmpty(tcClientFilter) ? "" : " AND cmf.rel_last_nm in (" + tcClientFilter + ")");
                        tcsqlstring = tcsqlstring + (" and substr(upper(prod_code),1,4) LIKE " + tcMainstring);
                        if ((tnOnlyclients == 1))
                        {
                            tcsqlstring = tcsqlstring + " and nvl(brk.cli_grp_ind,'3') = '3'";
                        }

                        if (string.IsNullOrEmpty(tcClientFilter))
                        {
                            tcsqlstring = tcsqlstring + " AND cmf.acct_status = 'Y' ";
                        }

                        if ((tnSortorder == 1))
                        {
                            tcsqlstring = tcsqlstring + " ORDER BY last_nm";
                        }
                        else
                        {
                            tcsqlstring = tcsqlstring + " ORDER BY acct_cd";
                        }

                        break;
                }

                loVelmera.moDataadapter = new OracleDataAdapter(tcsqlstring, loVelmera.gcConn);
                loVelmera.moDataadapter.SelectCommand.BindByName = true;
                loVelmera.moDataadapter.SelectCommand.Parameters.AddRange(laBinds.Where(p => tcsqlstring.Contains(":" + p.ParameterName)).ToArray());
                int getRow = loVelmera.moDataadapter.Fill(loTable);
                loVelmera.gcErrormessage = "No of rows in fund flow For latest EOD is " + loTable.Rows.Count.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                tcsqlstring = null;
                return loTable;
            }
            catch (Exception lcerrorhandler)
            {
                int lnErrorline = 0;

                if ((Regex.IsMatch(lcerrorhandler.StackTrace, "line")) == true)
                {
                    if (Microsoft.VisualBasic.Conversion.Val(Regex.Match(lcerrorhandler.StackTrace, "line").Index) > 0)
                    {
                        lnErrorline = (Convert.ToInt32(Regex.Match(lcerrorhandler.StackTrace, @":line (\d+)").Groups[1].Value));
                    }

                }

                loVelmera.gcErrormessage = ("Database Error : " + lcerrorhandler.Message + Environment.NewLine + ", Function = " + MethodInfo.GetCurrentMethod().Name) + ", Line = " + lnErrorline.ToString();
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                loVelmera.WriteToErrorLog("financialstatement_" + MethodInfo.GetCurrentMethod().Name, lcerrorhandler.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, tcsqlstring);
                return null;
            }
            finally
            {
                if (loVelmera.moDataadapter != null)
                {
                    loVelmera.moDataadapter.Dispose();
                }
                loVelmera.moDataadapter = null;
                loVelmera.gcConn.Dispose();
                loVelmera.gcConn = null;
            }

        }

    }

}
