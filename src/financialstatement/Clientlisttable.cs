/*
 * Builds one Oracle SELECT that lists client loan records and fills a DataTable from it. It first
 * adds a branch filter and an optional family/dealer filter, both built from the login state held
 * in the ldclasslibrary object. The absolute value of tnAngleselection then picks one of several
 * query shapes. The caller's tcMainstring and tcSubstring fragments, the two filters and an ORDER
 * BY from tcOrdercriteria are joined onto that query. Outcome and errors are reported through
 * loVelmera.gcErrormessage, and the method returns null on any failure. The connection and adapter
 * on loVelmera are disposed and cleared on every exit.
 */
using System;
using System.Linq;
using System.Data;
using Oracle.ManagedDataAccess.Client;
using Velmera;
using System.Reflection;

namespace financialstatement
{
    public partial class financestmt : BLL.BllDisposable
    {



        //Getting the clients details list
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, string tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend, ldclasslibrary loVelmera)
        {
            // lcSql starts empty on purpose: cases 33 and 50 append to it rather than assign it,
            // an angle that matches no case leaves it empty, and the catch block passes whatever
            // text was built so far to the error log.
            string lcSql = string.Empty;
            DataTable loResult;
            string lcSubbranchfilter;
            string lcFamilyfilter;
            int lnLoop;

            // The finally block runs on every exit, including the early returns below. It disposes
            // loVelmera.gcConn and sets it to null, so each call needs a freshly assigned
            // connection on loVelmera.
            try
            {
                // Precondition: the caller must open the connection first. This method never opens
                // it, and if it is not open the method returns null with a message and runs no
                // query.
                if (loVelmera.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "Server connection failed. Please see your system administrator";
                    return null;
                }
                // Only a 32-bit process on a 64-bit OS is rejected here. On a 32-bit OS the check
                // is skipped and the query goes ahead.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        loVelmera.gcErrormessage = "This application requires 64bit Windows Operating System";

                        if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                        {
                            loVelmera.gcConn.Close();
                        }
                        return null;
                    }
                }



                // Both filters start empty. If no branch rule below applies, they add nothing to
                // the WHERE clause and the query is not limited by branch.
                loResult = new DataTable();
                lcSubbranchfilter = "";
                lcFamilyfilter = "";
                lnLoop = 0;

                lcSubbranchfilter = "";

                // Only branch ids beginning with "G", other than exactly "G57", get a branch
                // filter. An empty gcBranchid makes Substring throw, which lands in the catch
                // block and returns null.
                if (loVelmera.gcBranchid.Substring(0, 1) == "G")
                {
                    if (loVelmera.gcBranchid != "G57")
                    {
                        // When gnSubho is 1, the filter is built from the gaSubbranchho list,
                        // optionally followed by a family/dealer filter. Otherwise only the single
                        // gcBranchcode is used.
                        if (loVelmera.gnSubho == 1)
                        {
                            lnLoop = 0;
                          

                            // With at most 75 entries, or with individual login, each code is
                            // written inline as an OR condition. Longer lists are replaced by
                            // subqueries against SSO_BankUser and sysususer.
                            if (loVelmera.gaSubbranchho.Length <= 75 || loVelmera.gnIndividuallogin == 1)
                            {
                                // The text leaves an "exists (" and a "(" open. The loop below
                                // closes both with " )) " when it reaches a blank entry.
                                lcSubbranchfilter = "  And exists (select w.* from memod_logistics_view  W , MONKYC M where W.fc_firm_code = A.fc_firm_code  and M.MO_KYCCODE(+)=W.FC_firm_code and M.MO_G11(+)='K' and (";

                                for (lnLoop = 0; lnLoop <= (loVelmera.gaSubbranchho.Length - 1); lnLoop++)
                                {
                                    // The absolute value is used, so -18 filters the same way as
                                    // 18. Angles 18, 88 and 118 match the list against the firm
                                    // code, and every other angle, 188 included, matches it
                                    // against the introducer branch.
                                    switch (Math.Abs(tnAngleselection))
                                    {
                                        case 18:
                                        case 88:
                                        case 118:
                                            {
                                                lcSubbranchfilter = lcSubbranchfilter + "   w.fc_firm_code = '" + EscapeSqlLiteral(loVelmera.gaSubbranchho[lnLoop]) + "' ";
                                                break;
                                            }
                                        default:
                                            {
                                                lcSubbranchfilter = lcSubbranchfilter + "   w.fc_introducerbranch = '" + EscapeSqlLiteral(loVelmera.gaSubbranchho[lnLoop]) + "' ";
                                                break;
                                            }
                                    }

                                    // Entries are joined with " Or " until the next entry is
                                    // blank, which closes the group and stops the loop. Example:
                                    // {"B1","B2",""} at angle 33 gives "w.fc_introducerbranch =
                                    // 'B1' Or w.fc_introducerbranch = 'B2' )) ", and any entries
                                    // after that blank are never read.
                                    if (lnLoop + 1 <= (loVelmera.gaSubbranchho.Length - 1))
                                    {
                                        if (loVelmera.gaSubbranchho[lnLoop + 1].Trim() != string.Empty)
                                        {
                                            lcSubbranchfilter += " Or ";
                                        }
                                        else
                                        {
                                            lcSubbranchfilter += " )) ";
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Large-list path: the same angle split as above, but done through
                                // subqueries instead of inline codes.
                                switch (Math.Abs(tnAngleselection))
                                {
                                    case 18:
                                    case 88:
                                    case 118:
                                        {
                                            // Angles 18, 88 and 118 keep only firm codes listed in
                                            // SSO_BankUser for the current Oracle session user
                                            // with BankType 'CL'.
                                            lcSubbranchfilter = " And exists (select fc_firm_code  from sysfirm where fc_firm_code = A.fc_firm_code and fc_firm_code in ((Select BankCode From SSO_BankUser Where BankUser = user And BankType = 'CL')))";

                                           break;
                                        }
                                  default:
                                        {
                                            lcSubbranchfilter = " And exists (select fc_firm_code  from sysfirm where fc_firm_code = A.fc_firm_code )";
                                            break;
                                        }
                                }
                                
                                // Every large-list angle also requires a sysususer row that links
                                // the record's introducer branch to gcFirmnumber and gcUserid. The
                                // ")" added next closes this exists clause.
                                lcSubbranchfilter = lcSubbranchfilter + "and exists (select user_firm,user_userid from sysususer where user_firm=A.fc_introducerbranch and fc_groupcode = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "' and user_userid='" + EscapeSqlLiteral(loVelmera.gcUserid) + "' ";
                                lcSubbranchfilter += ")";
                            }

                            // The family/dealer filter is built only on the gnSubho path, and only
                            // when at least one of these eight flags is 1. It is appended after
                            // the branch filter, so both must hold.
                            if (loVelmera.gnFamilyfilter == 1 || loVelmera.gnSubFamilyfilter == 1 || loVelmera.gnDealerfilter == 1 || loVelmera.gnTeamleaderfilter == 1 || loVelmera.gnIntroducerfilter == 1 || loVelmera.gnRelationshipfilter == 1 || loVelmera.gnCurDealerfilter == 1 || loVelmera.gnCrossdealerfilter == 1)
                            {
                                lnLoop = 0;
                                lcFamilyfilter += "  And exists (select w.* from memod_logistics_view  W , MONKYC M where W.fc_firm_code = A.fc_firm_code  and M.MO_KYCCODE(+)=W.FC_firm_code and M.MO_G11(+)='K' and (";

                                // Uses the same joining rule as the branch loop: entries joined by
                                // " Or ", with " )) " added and the loop ended at the first blank
                                // entry that follows.
                                for (lnLoop = 0; lnLoop <= (loVelmera.gaSubbranchcode.Length - 1); lnLoop++)
                                {
                                    // Only the first flag set in this chain picks the column, so
                                    // Family beats SubFamily, then Dealer, CurDealer, Crossdealer,
                                    // Teamleader and Introducer. If only gnRelationshipfilter is
                                    // 1, none of these match and the final else matches on
                                    // w.fc_firm_code.
                                    if (loVelmera.gnFamilyfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + "   w.fc_formulaforsubcat = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnLoop]) + "' ";
                                    }
                                    else if (loVelmera.gnSubFamilyfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + "   w.fc_subfamilyformula = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnLoop]) + "' ";
                                    }
                                    else if (loVelmera.gnDealerfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + "   w.fc_dealerbranch = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnLoop]) + "' ";

                                    }
                                    else if (loVelmera.gnCurDealerfilter == 1)
                                    {
                                        // Matches a record's data session against finfirm_data
                                        // rows whose FC_PREBUYERBRANCH equals the code, rather
                                        // than comparing a column of W directly.
                                        lcFamilyfilter = lcFamilyfilter + "   W.DATASESSIONID in(Select DATASESSIONID from finfirm_data where FC_PREBUYERBRANCH = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnLoop]) + "') ";

                                    }
                                    else if (loVelmera.gnCrossdealerfilter == 1)
                                    {
                                        // Keeps records handled by this dealer branch whose
                                        // introducer branch is a different branch. Both parts stay
                                        // inside one OR term.
                                        lcFamilyfilter = lcFamilyfilter + "   w.fc_dealerbranch = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnLoop]) + "' And w.fc_introducerbranch != '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnLoop]) + "' ";
                                    
                                    }
                                    else if (loVelmera.gnTeamleaderfilter == 1)
                                    {
                                        // The M columns come from MONKYC, which is outer-joined
                                        // with MO_G11 = 'K'. A record with no matching KYC row has
                                        // a null MO_TLBCODE and so fails this test.
                                        lcFamilyfilter = lcFamilyfilter + "   M.MO_TLBCODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnLoop]) + "' ";
                                    }
                                    else if (loVelmera.gnIntroducerfilter == 1)
                                    {
                                        lcFamilyfilter = lcFamilyfilter + "   M.MO_INRBCODE = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnLoop]) + "' ";
                                    }
                                    else
                                    {
                                        lcFamilyfilter = lcFamilyfilter + "   w.fc_firm_code = '" + EscapeSqlLiteral(loVelmera.gaSubbranchcode[lnLoop]) + "' ";
                                    }

                                    if (lnLoop + 1 <= (loVelmera.gaSubbranchcode.Length - 1))
                                    {
                                        if (loVelmera.gaSubbranchcode[lnLoop + 1].Trim() != string.Empty)
                                        {
                                            lcFamilyfilter += " Or ";
                                        }
                                        else
                                        {
                                            lcFamilyfilter += " )) ";
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                        else
                        {
                            // Without sub-head-office access the filter is a single exists on
                            // gcBranchcode. lcSubbranchfilter is still empty here, so appending
                            // and assigning give the same text for every angle.
                            switch (Math.Abs(tnAngleselection))
                            {
                                case 18:
                                case 88:
                                case 118:
                                    {
                                        lcSubbranchfilter = lcSubbranchfilter + "And exists (select * from memod_logistics_view_1 where fc_firm_code = A.fc_firm_code and fc_brancode = '" + EscapeSqlLiteral(loVelmera.gcBranchcode) + "') ";
                                        break;
                                    }
                                default:
                                    {
                                        lcSubbranchfilter = "And exists (select * from memod_logistics_view_1 where fc_firm_code = A.fc_firm_code and fc_brancode = '" + EscapeSqlLiteral(loVelmera.gcBranchcode) + "') ";
                                        break;
                                    }
                            }
                            
                        }
                    }
                }

                // The absolute value picks the query shape. Any angle not listed here leaves lcSql
                // empty before it reaches the adapter.
                switch (Math.Abs(tnAngleselection))
                {
                    case 18:
                    case 88:

                        {
                            // Angles 18 and 88 join memo, memmm, the brand/model tables, the
                            // logistics view, MEMOD_VIEW and Sysfirm, and also use the xmemod
                            // subquery for the model code.
                            lcSql = " Select   distinct fc_loandocumentno,MOR.FC_PRODGROUPCODE,A.fc_firmname,A.fc_nric,A.fc_firm_code,B.br_address,MOR.fc_OTRPRICE,D.fc_BrandDesc,";
                            lcSql = lcSql + " C.Fc_Modeldesc,A.fc_newic,A.FC_PLATENO,trunc(MOR.fc_deliveryorderdate) as fc_deliveryorderdate,A.datasessionid as datasessionid ";
                            lcSql = lcSql + " , nvl(MOR.fc_accountstartdate, MOR.Fc_Firstinstalment) as fc_accountstartdate , MOR.fc_firstinstalment , MOR.fc_endinstalment,nvl(br_area,' ') br_area  ";
                            lcSql = lcSql + " ,fc_taxno,XFIRM.fc_introducerbranch ";
                            lcSql = lcSql + " from memo A, memmm  B, sysbrand C , MODELGRP_VIEW D ,Memod_Logistics_VIEW_1  Mlgm , ";
                            // xmemod keeps one memod row per data session, the one with the
                            // highest rowid, so the model join gives one model per session.
                            lcSql = lcSql + "(Select DataSessionId, xmodel, xcolourcode from memod E1 ";
                            lcSql = lcSql + " where rowid = (Select Max(rowid) from memod E2 where E2.datasessionid = E1.datasessionid)) xmemod ";
                            lcSql = lcSql + " , MEMOD_VIEW MOR , Sysfirm XFIRM  where A.MEMO_FB_F3C = 0 ";
                            lcSql = lcSql + " and A.fc_firm_code = B.FC_FIRM_CODE and xmemod.xmodel = C.fc_modelcode";
                            lcSql = lcSql + " and A.fc_firm_code = Mlgm.fc_firm_code and A.datasessionid = Mlgm.datasessionid and C.FC_BRANDCODE = D.FC_BRANDCODE";
                            lcSql = lcSql + " and A.DATASESSIONID = xmemod.DATASESSIONID and xmemod.DATASESSIONID = MOR.DATASESSIONID";
                            lcSql = lcSql + " and MOR.fc_firm_code = XFIRM.fc_firm_code";
                            lcSql = lcSql + " and A.fc_groupcode = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "' ";

                            // With security enabled, only rows whose br_firm is one of the user's
                            // branches in uvi_userbranch, or is '000', are kept.
                            if (loVelmera.glEnablesecurity == true)
                            {
                                lcSql = lcSql + " and (br_firm IN (select fc_branchcode from uvi_userbranch ";
                                lcSql = lcSql + "where fc_firm_code = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "' ";
                                lcSql = lcSql + "And fc_userid = '" + EscapeSqlLiteral(loVelmera.gcUserid) + "' ";
                                lcSql = lcSql + ") or br_firm = '000')";
                            }

                            // Rows are limited to sales reps and introducers mapped to the Oracle
                            // session user. The last condition also requires that session user to
                            // equal gcUserid; if it does not, no rows come back.
                            if (loVelmera.gnAccessControl == 1)
                            {
                                lcSql = lcSql + "AND A.FC_SRATTERTIVEREP in (select HL_SRALREP from finsls_uaccess ";
                                lcSql = lcSql + "where emp_id = user) ";
                                lcSql = lcSql + "AND A.FC_INRDSA in (select HL_INTCODE from finint_uaccess where emp_id = user) ";
                                lcSql = lcSql + "AND user = '" + EscapeSqlLiteral(loVelmera.gcUserid) + "' ";
                            }
                           
                            lcSql = lcSql + " and br_groupcode = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "' ";
                           
                            // This compares the signed value, so -88 skips it. The text starts
                            // with "--", so Oracle reads it as a line comment and it filters
                            // nothing. The NewLine ends that comment so the fragments added after
                            // it still run.
                            if (tnAngleselection == 88)
                            {
                                lcSql = lcSql + "-- and memo.fc_accstatus in ('CA','CR','FC','FE','FV','PA')  " + Environment.NewLine;
                            }

                            // Fragments are joined straight after the last condition. For the
                            // statement to stay valid, each caller fragment must be empty or start
                            // with a connector such as "and".
                            lcSql = lcSql + tcMainstring + tcSubstring + lcSubbranchfilter + lcFamilyfilter;

                            lcSql = lcSql + " order by ";

                            

                            // "Account Number" sorts by loan document number. Any other text,
                            // including null or an empty string, sorts by customer name.
                            switch (tcOrdercriteria)
                            {
                                case "Customer Name":
                                    lcSql = lcSql + "   a.fc_firmname";
                                    break;
                                case "Account Number":
                                    lcSql = lcSql + "   B.fc_loandocumentno";
                                    break;
                                default:
                                    lcSql = lcSql + "   a.fc_firmname";
                                    break;
                            }

                            
                            break;
                        }

                    // Angles 118 and 188 read model, dates and price straight from MEMOD_VIEW with
                    // no xmemod subquery or logistics view. They use MODELGRP_VIEW_2 as the model
                    // group source.
                    case 118:
                    case 188:
                        {
                            lcSql = " Select   distinct fc_loandocumentno,MOR.FC_PRODGROUPCODE,A.fc_firmname,A.fc_nric,A.fc_firm_code,B.br_address,MOR.fc_OTRPRICE,D.fc_BrandDesc,";
                            lcSql = lcSql + " C.Fc_Modeldesc,A.fc_newic,A.FC_PLATENO,trunc(MOR.fc_deliveryorderdate) as fc_deliveryorderdate,A.datasessionid as datasessionid ";
                            lcSql = lcSql + " , nvl(MOR.fc_accountstartdate, MOR.Fc_Firstinstalment) as fc_accountstartdate , MOR.fc_firstinstalment , MOR.fc_endinstalment,nvl(br_area,' ') br_area  ";

                            // Only 118 selects fc_taxno and fc_introducerbranch, so a 188 result
                            // has two fewer columns.
                            if (tnAngleselection == 118)
                            {
                                lcSql = lcSql + " ,fc_taxno,XFIRM.fc_introducerbranch ";
                            }

                            lcSql = lcSql + " from memo A, memmm  B, sysbrand C , MODELGRP_VIEW_2 D , MEMOD_VIEW MOR , Sysfirm XFIRM ";
                            lcSql = lcSql + " where A.MEMO_FB_F3C = 0 and A.fc_firm_code = B.FC_FIRM_CODE and MOR.xmodel = C.fc_modelcode";
                            lcSql = lcSql + " and br_groupcode = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "'";
                            lcSql = lcSql + " and C.FC_BRANDCODE = D.FC_BRANDCODE";
                            lcSql = lcSql + " and A.fc_groupcode = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "'";
                            lcSql = lcSql + " and A.DATASESSIONID = MOR.DATASESSIONID";
                            lcSql = lcSql + " and MOR.fc_firm_code = XFIRM.fc_firm_code";

                            // Same signed comparison and line-comment behaviour as for 88, here
                            // applied to 188.
                            if (tnAngleselection == 188)
                            {
                                lcSql = lcSql + "-- and memo.fc_accstatus in ('CA','CR','FC','FE','FV','PA')  " + Environment.NewLine;
                            }

                            lcSql = lcSql + tcMainstring + tcSubstring + lcSubbranchfilter + lcFamilyfilter;

                            lcSql = lcSql + " order by ";

                            
                            switch (tcOrdercriteria)
                            {
                                case "Customer Name":
                                    lcSql = lcSql + "   a.fc_firmname";
                                    break;
                                case "Account Number":
                                    lcSql = lcSql + "   B.fc_loandocumentno";
                                    break;
                                default:
                                    lcSql = lcSql + "   a.fc_firmname";
                                    break;
                            }

                          

                            break;
                        }

                    // Angle 33 appends to the empty lcSql. Its xmemod subquery also supplies
                    // delivery, instalment, plate, price and tax columns.
                    case 33:
                        lcSql = lcSql + " Select   distinct  fc_loandocumentno,A.fc_firmname,A.fc_nric,A.fc_firm_code,B.br_address,xmemod.fc_OTRPRICE,D.fc_BrandDesc,";
                        lcSql = lcSql + " C.Fc_Modeldesc,A.fc_newic,xmemod.FC_PLATENO,trunc(xmemod.fc_deliveryorderdate) as fc_deliveryorderdate,A.datasessionid as datasessionid ";
                        lcSql = lcSql + " , nvl(xmemod.fc_accountstartdate, xmemod.Fc_Firstinstalment) as fc_accountstartdate , xmemod.fc_firstinstalment , xmemod.fc_endinstalment,nvl(br_area,' ') br_area  ";
                        lcSql = lcSql + " ,fc_taxno,XFIRM.fc_introducerbranch ";
                        lcSql = lcSql + " from memo A, memmm  B, sysbrand C , MODELGRP_VIEW D ,Memod_Logistics_VIEW_1  Mlgm , ";
                        lcSql = lcSql + "(Select DataSessionId, xmodel, xcolourcode,fc_deliveryorderdate,fc_accountstartdate,xfirstinstalment fc_firstinstalment, xendinstalment fc_endinstalment ,FC_PLATENO,fc_OTRPRICE,xtaxcode fc_taxno  ";

                        // Keeps the memod_view row with the lowest rowid per data session, so each
                        // session contributes one set of these values.
                        lcSql = lcSql + "  from memod_view where rowid=(select min(rowid) from memod_view c where memod_view.DATASESSIONID=c.DATASESSIONID) ";
                        lcSql = lcSql + ")         xmemod , ";

                        lcSql = lcSql + "  Sysfirm XFIRM  where A.DATASESSIONID = xmemod.DATASESSIONID ";
                        lcSql = lcSql + " and A.fc_firm_code = B.FC_FIRM_CODE and xmemod.xmodel = C.fc_modelcode";
                        lcSql = lcSql + " and A.fc_groupcode = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "' ";
                        lcSql = lcSql + " and A.fc_firm_code = Mlgm.fc_firm_code and A.datasessionid = Mlgm.datasessionid and C.FC_BRANDCODE = D.FC_BRANDCODE";
                        lcSql = lcSql + " and A.DATASESSIONID = xmemod.DATASESSIONID ";
                        lcSql = lcSql + " and A.fc_firm_code = XFIRM.fc_firm_code";
                        // Only tcMainstring is added for angle 33. tcSubstring and the branch and
                        // family filters built above are not applied to this query.
                        lcSql = lcSql + " and B.br_groupcode = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "' " + tcMainstring;

                        lcSql = lcSql + " order by ";

                        switch (tcOrdercriteria)
                        {
                            case "Customer Name":
                                lcSql = lcSql + "   a.fc_firmname";
                                break;
                            case "Account Number":
                                lcSql = lcSql + "   B.fc_loandocumentno";
                                break;
                            default:
                                lcSql = lcSql + "   a.fc_firmname";
                                break;
                        }

                        break;

                    // Angle 50 adds the agreement number (alias agr) and product group. It joins
                    // MEMOD_VIEW and MEMO_DATA by data session as well as xmemod.
                    case 50:
                        // Inside this case tnAngleselection is 50 (or -50, which gives ""), so a
                        // call with 50 always gets the five-row limit.
                        string lcRowlimit = tnAngleselection == 50 ? " fetch first 5 rows only" : "";
                        lcSql = lcSql + " Select   distinct  fc_loandocumentno,A.fc_firmname,A.fc_nric,A.fc_firm_code,B.br_address,xmemod.fc_OTRPRICE,D.fc_BrandDesc,";
                        lcSql = lcSql + " C.Fc_Modeldesc,A.fc_newic,xmemod.FC_PLATENO,trunc(xmemod.fc_deliveryorderdate) as fc_deliveryorderdate,A.datasessionid as datasessionid ";
                        lcSql = lcSql + " , nvl(xmemod.fc_accountstartdate, xmemod.Fc_Firstinstalment) as fc_accountstartdate , xmemod.fc_firstinstalment , xmemod.fc_endinstalment,nvl(br_area,' ') br_area  ";
                        lcSql = lcSql + " ,xmemod.fc_taxno,XFIRM.fc_introducerbranch ";
                        lcSql = lcSql + " ,HP_AGREEMENT_NO agr,MOR.FC_PRODGROUPCODE ";
                        lcSql = lcSql + " from memo A, memmm  B, sysbrand C , MODELGRP_VIEW D ,Memod_Logistics_VIEW_1  Mlgm , ";
                        lcSql = lcSql + "(Select DataSessionId, xmodel, xcolourcode,fc_deliveryorderdate,fc_accountstartdate,xfirstinstalment fc_firstinstalment, xendinstalment fc_endinstalment ,FC_PLATENO,fc_OTRPRICE,xtaxcode fc_taxno  ";
                        lcSql = lcSql + "  from memod_view where rowid=(select min(rowid) from memod_view c where memod_view.DATASESSIONID=c.DATASESSIONID) ";
                        lcSql = lcSql + ")         xmemod , ";

                        // MOR and D2 are joined one-to-one on DATASESSIONID. If a session has
                        // several MEMOD_VIEW rows, DISTINCT folds only those rows whose selected
                        // columns are all the same.
                        lcSql = lcSql + "  Sysfirm XFIRM,MEMOD_VIEW MOR , MEMO_DATA D2 where A.DATASESSIONID = xmemod.DATASESSIONID ";
                        lcSql = lcSql + " and A.fc_firm_code = B.FC_FIRM_CODE and xmemod.xmodel = C.fc_modelcode";
                        lcSql = lcSql + " and A.fc_firm_code = Mlgm.fc_firm_code and A.datasessionid = Mlgm.datasessionid and C.FC_BRANDCODE = D.FC_BRANDCODE";
                        lcSql = lcSql + " and A.DATASESSIONID = xmemod.DATASESSIONID and A.DATASESSIONID = MOR.DATASESSIONID and A.DATASESSIONID = D2.DATASESSIONID ";
                        lcSql = lcSql + " and A.fc_firm_code = XFIRM.fc_firm_code";

                        if (loVelmera.gnAccessControl == 1)
                        {
                            lcSql = lcSql + " AND A.FC_SRATTERTIVEREP in (select HL_SRALREP from finsls_uaccess ";
                            lcSql = lcSql + "where emp_id = user) ";
                            lcSql = lcSql + "AND A.FC_INRDSA in (select HL_INTCODE from finint_uaccess where emp_id = user) ";
                            lcSql = lcSql + "AND user = '" + EscapeSqlLiteral(loVelmera.gcUserid) + "' ";
                        }

                        lcSql = lcSql + " and br_groupcode = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "' ";

                        // tcSubstring is not used for this angle, and the filters follow
                        // tcMainstring directly.
                        lcSql = lcSql + tcMainstring + lcSubbranchfilter + lcFamilyfilter;

                        lcSql = lcSql + " order by ";

                        switch (tcOrdercriteria)
                        {
                            case "Customer Name":
                                lcSql = lcSql + "   a.fc_firmname";
                                break;
                            case "Account Number":
                                lcSql = lcSql + "   B.fc_loandocumentno";
                                break;
                            default:
                                lcSql = lcSql + "   a.fc_firmname";
                                break;
                        }
                        // The row limit goes after ORDER BY so the five rows kept are the first
                        // five in the chosen sort.
                        lcSql = lcSql + lcRowlimit;
                        
                        break;

                    // Angles 86 and 89 drop the logistics view and the group-code check on
                    // br_groupcode. Only A.fc_groupcode ties the rows to gcFirmnumber.
                    case 86:
                    case 89:
                        lcSql = " Select   distinct  fc_loandocumentno,A.fc_firmname,A.fc_nric,A.fc_firm_code,B.br_address,xmemod.fc_OTRPRICE,D.fc_BrandDesc,";
                        lcSql = lcSql + " C.Fc_Modeldesc,A.fc_newic,xmemod.FC_PLATENO,trunc(xmemod.fc_deliveryorderdate) as fc_deliveryorderdate,A.datasessionid as datasessionid ";
                        lcSql = lcSql + " , nvl(xmemod.fc_accountstartdate, xmemod.Fc_Firstinstalment) as fc_accountstartdate , xmemod.fc_firstinstalment , xmemod.fc_endinstalment,nvl(br_area,' ') br_area  ";
                        lcSql = lcSql + " ,fc_taxno,XFIRM.fc_introducerbranch ";
                        lcSql = lcSql + " from memo A, memmm  B, sysbrand C , MODELGRP_VIEW D , ";
                        lcSql = lcSql + "(Select DataSessionId, xmodel, xcolourcode,fc_deliveryorderdate,fc_accountstartdate,xfirstinstalment fc_firstinstalment, xendinstalment fc_endinstalment ,FC_PLATENO,fc_OTRPRICE,xtaxcode fc_taxno  ";
                        lcSql = lcSql + "  from memod_view where rowid=(select min(rowid) from memod_view c where memod_view.DATASESSIONID=c.DATASESSIONID) ";
                        lcSql = lcSql + ")         xmemod ,   Sysfirm XFIRM   where A.DATASESSIONID = xmemod.DATASESSIONID ";

                        lcSql = lcSql + " and A.fc_groupcode = '" + EscapeSqlLiteral(loVelmera.gcFirmnumber) + "'";
                        lcSql = lcSql + " and A.fc_firm_code = B.FC_FIRM_CODE and xmemod.xmodel = C.fc_modelcode";
                        lcSql = lcSql + " and A.fc_firm_code = XFIRM.fc_firm_code";
                        lcSql = lcSql + " and C.FC_BRANDCODE = D.FC_BRANDCODE";
                        // Here the branch filter comes before tcMainstring, and tcSubstring is not
                        // used. A leading space separates the filter from the last join condition.
                        lcSql = lcSql + " " + lcSubbranchfilter + tcMainstring + lcFamilyfilter;

                        lcSql = lcSql + " order by ";

                        switch (tcOrdercriteria)
                        {
                            case "Customer Name":
                                lcSql = lcSql + "   a.fc_firmname";
                                break;
                            case "Account Number":
                                lcSql = lcSql + "   B.fc_loandocumentno";
                                break;
                            default:
                                lcSql = lcSql + "   a.fc_firmname";
                                break;
                        }

                        

                        break;
                }


                // The adapter is stored on loVelmera so the finally block can dispose it. Fill
                // uses the connection as it is, already open.
                loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(loResult);


                // The connection is closed before the success message is set. The finally block
                // then disposes it and clears gcConn.
                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }

                // Example: a result of 42 rows sets "Successful. Total no of records :42". An
                // empty result still counts as success, with a count of 0.
                loVelmera.gcErrormessage = "Successful. Total no of records :" + loResult.Rows.Count;
                lcSql = null;
                return loResult;
            }
            catch (Exception ex)
            {
                // lnLine stays 0 unless the stack trace text matches both patterns below.
                Int32 lnLine = 0;
                // Only when some text after "lin" and before "column" is found past the start of
                // the trace are the digits after "line " read as the line number.
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, @"(?<=lin)(.*)(?=column)"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"(?<=lin)(.*)(?=column)").Index > 0)
                    {
                        lnLine = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace, @"(?<=line )\d+").Value);
                    }
                }

                // The message holds the exception text, this method's name and the line found
                // above, or 0.
                loVelmera.gcErrormessage = "Error Message: " + ex.Message + System.Environment.NewLine + "Function Name: " +
                    MethodBase.GetCurrentMethod().Name + ", Line No: " + lnLine.ToString();

                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }



                // The user id and login IP address are joined into one argument. lcSql carries the
                // statement text built before the failure.
                loVelmera.WriteToErrorLog("API Function:" + MethodBase.GetCurrentMethod().Name, ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, lcSql);
                return null;

            }
            finally
            {
                // Runs after both the success and the error paths, so no adapter or connection
                // stays on loVelmera once this method returns.
                if (loVelmera.moDataadapter != null)
                {
                    loVelmera.moDataadapter.Dispose();
                }
                loVelmera.moDataadapter = null;
                // gcConn is disposed and set to null here, so a later call on the same loVelmera
                // object needs a new connection assigned first.
                if (loVelmera.gcConn != null)
                {
                    loVelmera.gcConn.Dispose();
                }
                loVelmera.gcConn = null;

            }
        }
    }

}
