/*
 * Builds one Oracle SQL query chosen by the absolute value of tnAngleselection, runs it through an
 * OracleDataAdapter on the caller's already open connection, and returns the rows as a DataTable.
 * It returns null when the connection check fails, when the process bitness check fails, or when
 * any exception is thrown. The query text is assembled from StringTable fragments, many of them
 * concatenated by JoinLiterals, with the firm number, user id and the caller's tcMainstring and
 * tcSubstring fragments spliced in. Before the main switch, branch, family and client filter
 * fragments are built from arrays on loVelmera into lcValuestring and lcValuestring1, and
 * individual cases append them. loVelmera carries the connection, the adapter, the error message,
 * the error log writer and every session setting read here, so it must be fully populated before
 * the call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BLL;
using Oracle.ManagedDataAccess.Client;
using EmbeddedAssemblies;
using Velmera;

namespace AldeRia
{
    public partial class ldclasslibrary : BllDisposable
    {
        /// <summary>
        /// Concatenates the StringTable text for each id in the order given and returns the result.
        /// Calls with no ids return an empty string. Most cases of the main switch use it to glue
        /// together runs of consecutive fragments, so the order of ids in each call is the order of
        /// the SQL text.
        /// </summary>
        private static string JoinLiterals(params int[] tnIds)
        {
            // A single StringBuilder gathers all pieces, which matters for the longer calls: case
            // 99 passes up to 21 ids in one call.
            StringBuilder loParts = new StringBuilder();
            foreach (int lnId in tnIds)
            {
                // No separator is inserted between fragments. Each stored fragment must therefore
                // carry its own leading or trailing spaces, or adjacent keywords will run together
                // in the final SQL.
                loParts.Append(StringTable.Get(lnId));
            }
            return loParts.ToString();
        }

        /// <summary>
        /// Only the absolute value of tnAngleselection is ever used, so a negative selection
        /// produces the same query as the positive one. tcMainstring and tcSubstring are pasted
        /// verbatim into the SQL, usually right after a WHERE fragment, so they must start with
        /// their own connector such as AND. tcOrdercriteria selects an ordering suffix after the
        /// switch, and a few cases also use it to decide whether to add their own default ordering.
        /// On success, loVelmera.gcErrormessage holds a row count message. On failure it holds an
        /// error text, and null is returned.
        /// </summary>
        public DataTable getClientlisttable(int tnAngleselection, int tnDatasessionid, string tcDbfalias, String tcOrdercriteria, string tcMainstring, string tcSubstring, string tcBackend, Velmera.ldclasslibrary loVelmera)

        {

            // lcSql is declared outside the try block so that the catch block can pass whatever
            // SQL had been built so far to WriteToErrorLog. When a failure occurs partway through
            // assembly, the log then shows the partial query.
            string lcSql = String.Empty;

            try
            {

                // The caller must open gcConn before calling. When it is not open, the method sets
                // the message from StringTable and returns null straight away, without touching
                // the connection.
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {

                    loVelmera.gcErrormessage = StringTable.Get(25817);
                    return null;


                }


                // The bitness test only runs on a 64-bit operating system. A 32-bit process there
                // is rejected. On a 32-bit operating system this block is skipped entirely.
                if (Environment.Is64BitOperatingSystem)
                {
                    if (Environment.Is64BitProcess == false)
                    {
                        // Unlike the closed-connection path above, this rejection closes the
                        // connection before returning null. The caller therefore gets back a
                        // closed connection and must reopen it before retrying.
                        loVelmera.gcErrormessage = StringTable.Get(26021);
                        if (loVelmera.gcConn.State == ConnectionState.Open)
                        {
                            loVelmera.gcConn.Close();
                        }
                        return null;
                    }

                }

                // dt stays empty until Fill at the end of the try block. An exception before that
                // point means it is never returned.
                DataTable dt = new DataTable();
                string lcValuestring = "";
                string lcValuestring1 = "";
                int i = 0;
                // lcPmwhere is only set by case 49, and lcVmwhere only by case 50. Cases 51, 52,
                // 55, 58, 59, 61, 69 and 75 leave them or set them empty, so they contribute
                // nothing to the SQL there.
                string lcPmwhere = "";
                string lcVmwhere = "";
                // lnOption is only read by case 68, where it is set to 1 and written into the SQL
                // as its text form.
                int lnOption = 0;
                // lcExcludedstatus is only filled and used by case 69.
                string lcExcludedstatus = "";

                lcValuestring = "";

                // The whole filter block runs only when the first character of gcBranchid matches
                // the StringTable text. Otherwise lcValuestring and lcValuestring1 stay empty, and
                // appending them in the switch adds nothing. An empty gcBranchid makes
                // Substring(0, 1) throw ArgumentOutOfRangeException, which the catch block turns
                // into an error message and a null result.
                if (loVelmera.gcBranchid.Substring(0, 1) == StringTable.Get(5809))
                {

                    // The comparison with "All" is exact and case-sensitive. Only that exact value
                    // skips both filter builders while still passing the first-character test.
                    if (loVelmera.gcBranchid != "All")
                    {
                        // When gnSubho is 1, the filter is built from the sub-branch arrays. Any
                        // other value takes the single-branch path below, which matches only
                        // gcBranchcode.
                        if (loVelmera.gnSubho == 1)
                        {

                            i = 0;
                            // Lists of up to 75 entries are written inline as OR predicates.
                            // Longer lists take the else branch instead, unless gnIndividuallogin
                            // is 1, which forces the inline list at any size. For example, 120
                            // entries with gnIndividuallogin 0 use the else branch, while the same
                            // 120 entries with gnIndividuallogin 1 produce 120 OR terms.
                            if (loVelmera.gaSubbranchho.Length <= 75 || loVelmera.gnIndividuallogin == 1)
                            {
                                // The 41835 fragment opens the predicate. Each loop pass then
                                // appends one column comparison that is closed by a single quote
                                // after the sub-branch value.
                                lcValuestring = StringTable.Get(41835);
                                for (i = 0; i <= loVelmera.gaSubbranchho.Length - 1; i++)
                                {
                                    // The prefix that names the compared column depends on the
                                    // selection group. Case 26, case 27, cases 8 and 18 to 21, and
                                    // every other selection each get their own prefix. The same
                                    // four-way grouping is repeated in the large-list branch and
                                    // in the single-branch branch further down.
                                    switch (Math.Abs(tnAngleselection))
                                    {
                                        case 26:
                                            lcValuestring = lcValuestring + StringTable.Get(104706) + loVelmera.gaSubbranchho[i] + "'";
                                            break;
                                        case 27:
                                            lcValuestring = lcValuestring + StringTable.Get(104737) + loVelmera.gaSubbranchho[i] + "'";
                                            break;
                                        case 8:
                                        case 18:
                                        case 19:
                                        case 20:
                                        case 21:
                                            lcValuestring = lcValuestring + StringTable.Get(104772) + loVelmera.gaSubbranchho[i] + "'";
                                            break;
                                        default:
                                            lcValuestring = lcValuestring + StringTable.Get(80980) + loVelmera.gaSubbranchho[i] + "'";
                                            break;
                                    }

                                    // The separator is decided by looking ahead at the next entry.
                                    // For {"A", "B", ""}, the result is opening + prefix+"A'" + "
                                    // OR " + prefix+"B'" + " )", after which the loop stops. When
                                    // the last array entry is reached there is no next entry, so
                                    // this loop appends neither " OR " nor " )".
                                    if (i + 1 <= loVelmera.gaSubbranchho.Length - 1)
                                    {
                                        if (loVelmera.gaSubbranchho[i + 1].Trim() != "")
                                        {
                                            lcValuestring += " OR ";
                                        }
                                        else
                                        {
                                            lcValuestring += " )";
                                            // Breaking at the first blank entry means any values
                                            // after it are ignored. Trailing blank slots in
                                            // gaSubbranchho act as an end marker for the list.
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // With more than 75 sub-branches and no individual login, the
                                // individual codes are not listed. A group-specific fragment is
                                // used instead, filtered by firm number and by Userid equal to
                                // gcUserid.
                                switch (Math.Abs(tnAngleselection))
                                {
                                    case 26:
                                        lcValuestring = StringTable.Get(104825);
                                        break;
                                    case 27:
                                        lcValuestring = StringTable.Get(104997);
                                        break;
                                    case 8:
                                    case 18:
                                    case 19:
                                    case 20:
                                    case 21:
                                        lcValuestring = StringTable.Get(105173);
                                        break;
                                    default:
                                        lcValuestring = StringTable.Get(105367);
                                        break;
                                }
                                // gcFirmnumber and gcUserid are embedded between quote characters
                                // here. The closing 83014 fragment follows on the next line, so
                                // the two appends must stay in this order.
                                lcValuestring = lcValuestring + StringTable.Get(42039) + loVelmera.gcFirmnumber + "' and Userid='" + loVelmera.gcUserid + "'";
                                lcValuestring += StringTable.Get(83014);
                            }

                            // Any one of these eight flags switches on the branch-detail filter.
                            // Which column it actually matches is decided inside the loop by a
                            // separate priority chain.
                            if (loVelmera.gnFamilyfilter == 1 || loVelmera.gnSubFamilyfilter == 1 || loVelmera.gnDealerfilter == 1 || loVelmera.gnTeamleaderfilter == 1 || loVelmera.gnIntroducerfilter == 1 || loVelmera.gnRelationshipfilter == 1 || loVelmera.gnCurDealerfilter == 1 || loVelmera.gnCrossdealerfilter == 1)
                            {
                                i = 0;
                                // The branch-detail filter is built into lcValuestring1, not
                                // lcValuestring. Only cases 18 and 23 of the main switch append
                                // it, so for every other selection these flags have no effect on
                                // the query.
                                lcValuestring1 += " AND (BRANCHNAME, BRANCHCODE) IN (";
                                i = 0;

                                for (i = 0; i <= loVelmera.gaSubbranchcode.Length - 1; i++)
                                {

                                    // The chain checks family, sub-family, dealer, current dealer,
                                    // cross dealer, team leader and introducer in that order, and
                                    // the first flag set to 1 wins. If only gnRelationshipfilter
                                    // is 1, none of these match and the final else compares
                                    // BRANCHCODE. For example, gnDealerfilter 1 together with
                                    // gnTeamleaderfilter 1 matches on INSTALLERCODE only.
                                    if (loVelmera.gnFamilyfilter == 1)
                                    {
                                        lcValuestring1 = lcValuestring1 + "SELECT BRANCHNAME ,BRANCHCODE FROM BRANCHDETAILS WHERE BRANCHCODE='" + loVelmera.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loVelmera.gnSubFamilyfilter == 1)
                                    {
                                        lcValuestring1 = lcValuestring1 + "SELECT BRANCHNAME,BRANCHCODE FROM BRANCHDETAILS WHERE FAMILYCODE='" + loVelmera.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loVelmera.gnDealerfilter == 1)
                                    {
                                        lcValuestring1 = lcValuestring1 + "SELECT BRANCHNAME,BRANCHCODE FROM BRANCHDETAILS WHERE INSTALLERCODE='" + loVelmera.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loVelmera.gnCurDealerfilter == 1)
                                    {
                                        lcValuestring1 = lcValuestring1 + "SELECT BRANCHNAME,BRANCHCODE  FROM BRANCHDETAILS WHERE CURINSTALLERCODE='" + loVelmera.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loVelmera.gnCrossdealerfilter == 1)
                                    {
                                        // The cross-dealer test requires the same code in both
                                        // INSTALLERCODE and CURINSTALLERCODE, so a branch matches
                                        // only when its original and current installer are that
                                        // code.
                                        lcValuestring1 = lcValuestring1 + "SELECT BRANCHNAME,BRANCHCODE FROM BRANCHDETAILS WHERE INSTALLERCODE='" + loVelmera.gaSubbranchcode[i] + "' AND CURINSTALLERCODE='" + loVelmera.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loVelmera.gnTeamleaderfilter == 1)
                                    {
                                        lcValuestring1 = lcValuestring1 + "SELECT BRANCHNAME,BRANCHCODE FROM BRANCHDETAILS WHERE TEAMLEADER='" + loVelmera.gaSubbranchcode[i] + "'";
                                    }
                                    else if (loVelmera.gnIntroducerfilter == 1)
                                    {
                                        lcValuestring1 = lcValuestring1 + "SELECT BRANCHNAME,BRANCHCODE FROM BRANCHDETAILS WHERE INTRODUCERCODE='" + loVelmera.gaSubbranchcode[i] + "'";
                                    }

                                    else
                                    {
                                        lcValuestring1 = lcValuestring1 + "SELECT BRANCHNAME,BRANCHCODE FROM BRANCHDETAILS WHERE BRANCHCODE='" + loVelmera.gaSubbranchcode[i] + "'";
                                    }

                                    // This uses the same look-ahead rule as the sub-branch list,
                                    // but joins the SELECTs with UNION. A blank next entry closes
                                    // the IN list with " )" and ends the loop, and the last array
                                    // entry gets no closing from this loop.
                                    if (i + 1 <= loVelmera.gaSubbranchcode.Length - 1)
                                    {
                                        if (loVelmera.gaSubbranchcode[i + 1].Trim() != "")
                                        {
                                            lcValuestring1 += " UNION ";
                                        }
                                        else
                                        {
                                            lcValuestring1 += " )";
                                            break;
                                        }
                                    }
                                }
                            }

                            // The client filter is appended to lcValuestring after the sub-branch
                            // predicate, so it reaches every case that uses lcValuestring. It only
                            // runs when gnSubho is 1, because it sits inside that branch.
                            if (loVelmera.gnClientfilter == 1)
                            {
                                i = 0;
                                lcValuestring += " AND (CLIENTNAME, CLIENTCODE) IN (";
                                i = 0;
                                for (i = 0; i <= loVelmera.gaSubbranchclient.Length - 1; i++)
                                {
                                    // All four branches produce the same SELECT on active
                                    // ldclients rows by CLIENTCODE, apart from whitespace. The
                                    // selection value does not change this part of the filter.
                                    if (Math.Abs(tnAngleselection) == 26)
                                    {
                                        lcValuestring += "Select Clientname ,clientcode from ldclients where status='Active' and  CLIENTCODE='" + loVelmera.gaSubbranchclient[i] + "'";
                                    }


                                    else if (Math.Abs(tnAngleselection) == 27)
                                    {
                                        lcValuestring += "Select Clientname ,clientcode from ldclients where status='Active' and CLIENTCODE='" + loVelmera.gaSubbranchclient[i] + "'";
                                    }
                                    else if (Math.Abs(tnAngleselection) == 8 || Math.Abs(tnAngleselection) == 18 || Math.Abs(tnAngleselection) == 19 || Math.Abs(tnAngleselection) == 20 || Math.Abs(tnAngleselection) == 21)
                                    {
                                        lcValuestring += "Select Clientname ,clientcode from ldclients where status='Active' and CLIENTCODE='" + loVelmera.gaSubbranchclient[i] + "'";
                                    }
                                    else
                                    {

                                        lcValuestring += "Select Clientname,clientcode from ldclients where status='Active' and CLIENTCODE='" + loVelmera.gaSubbranchclient[i] + "'";
                                    }


                                    // The look-ahead rule matches the loops above: " UNION "
                                    // before each non-blank next client, and " )" plus a stop at
                                    // the first blank one.
                                    if (i + 1 <= loVelmera.gaSubbranchclient.Length - 1)
                                    {
                                        if (loVelmera.gaSubbranchclient[i + 1].Trim() != "")
                                        {
                                            lcValuestring += " UNION ";
                                        }
                                        else
                                        {
                                            lcValuestring += " )";
                                            break;
                                        }

                                    }
                                }
                            }

                        }
                        else
                        {
                            // When the single-branch path is used, one predicate on gcBranchcode
                            // is built. Cases 26, 27 and the default close it with the 41562
                            // fragment, while cases 8 and 18 to 21 close it with a bare quote.
                            // Cases 8 and 18 to 21 append to lcValuestring rather than assign it,
                            // which gives the same result because lcValuestring is still empty at
                            // this point.
                            switch (Math.Abs(tnAngleselection))
                            {
                                case 26:
                                    lcValuestring = StringTable.Get(105717) + loVelmera.gcBranchcode + StringTable.Get(41562);
                                    break;
                                case 27:
                                    lcValuestring = StringTable.Get(105756) + loVelmera.gcBranchcode + StringTable.Get(41562);
                                    break;
                                case 8:
                                case 18:
                                case 19:
                                case 20:
                                case 21:
                                    lcValuestring = lcValuestring + StringTable.Get(105799) + loVelmera.gcBranchcode + "'";
                                    break;
                                default:
                                    lcValuestring = StringTable.Get(81050) + loVelmera.gcBranchcode + StringTable.Get(41562);
                                    break;
                            }
                        }


                    }

                }


                // Each case fills lcSql from the fragments for one report or list. A value with no
                // case, for example 48 or 62, leaves lcSql empty, so only the ordering fragment
                // from the block after the switch reaches the adapter. Math.Abs(int.MinValue)
                // throws OverflowException, which ends up in the catch block and yields null.
                switch (Math.Abs(tnAngleselection))
                {
                    case 0:
                        // Case 0 splices a separate StringTable value into the middle of the query
                        // instead of the firm number, and then appends the branch filter.
                        string lcSelectinvalue = StringTable.Get(105860);
                        lcSql = StringTable.Get(105881);
                        lcSql += StringTable.Get(106011);
                        lcSql = lcSql + StringTable.Get(106120) + lcSelectinvalue + StringTable.Get(106209) + lcValuestring;
                        break;
                    case 1:
                    case 17:
                        // Selections 1 and 17 share a template. Selection 17 omits the 106436
                        // fragment, uses 106893 where 1 uses 106572, and can add an access-control
                        // join. Both end with tcMainstring followed by the branch filter.
                        if (System.Math.Abs(tnAngleselection) == 1)
                        {
                            lcSql = StringTable.Get(106280);
                            lcSql += JoinLiterals(106353, 106436, 106509, 87744, 106572, 106651, 106712);
                            lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'";
                            lcSql = lcSql + StringTable.Get(106812) + tcMainstring + lcValuestring;
                        }
                        else
                        {
                            lcSql = StringTable.Get(106280);
                            lcSql += JoinLiterals(106353, 106509, 87744, 106893, 106651, 106712);
                            // Inside this else branch the selection is always 17, so only
                            // gnAccessControl decides whether the extra fragment is added. The
                            // same test is repeated a few lines below to append the matching user
                            // condition.
                            if (loVelmera.gnAccessControl == 1 && System.Math.Abs(tnAngleselection) == 17)
                            {
                                lcSql += StringTable.Get(106948);
                            }
                            lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'";
                            if (loVelmera.gnAccessControl == 1 && System.Math.Abs(tnAngleselection) == 17)
                            {
                                // With access control on, the query also compares a user column
                                // against gcUserid. That condition is placed after the firm number
                                // test and before tcMainstring.
                                lcSql += JoinLiterals(107047, 107168);
                                lcSql = lcSql + StringTable.Get(107285) + loVelmera.gcUserid + "'";
                            }
                            lcSql = lcSql + StringTable.Get(106812) + tcMainstring + lcValuestring;
                        }
                        break;
                    case 2:
                        // Case 2 appends tcMainstring directly after the firm fragment and never
                        // appends lcValuestring or lcValuestring1, so the branch and client
                        // filters do not apply to it.
                        lcSql = StringTable.Get(105881);
                        lcSql += StringTable.Get(107368);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(107518) + tcMainstring;
                        break;
                    case 3:
                    case 6:
                        // Selection 3 appends both tcMainstring and tcSubstring. Selection 6 uses
                        // the 107662 fragment and appends only tcMainstring, so any tcSubstring
                        // passed with selection 6 is ignored.
                        if (System.Math.Abs(tnAngleselection) == 3)
                        {
                            lcSql = StringTable.Get(105881);
                            lcSql += StringTable.Get(106011);
                            lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(107591);
                            lcSql = lcSql + tcMainstring + tcSubstring;
                        }
                        else
                        {
                            lcSql = StringTable.Get(105881);
                            lcSql += StringTable.Get(107662);
                            lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(107591) + tcMainstring;
                        }
                        break;
                    case 300:
                        // Case 300 uses the same opening as cases 1 and 17 with a different column
                        // list, then appends tcMainstring and tcSubstring but not the branch
                        // filter.
                        lcSql = StringTable.Get(106280);
                        lcSql += JoinLiterals(107828, 106509, 87744, 107899, 106712, 107990, 108057, 108160);
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'";
                        lcSql += StringTable.Get(108255);
                        lcSql = lcSql + tcMainstring + tcSubstring;
                        break;
                    case 4:
                        // Case 4 embeds gcFirmnumber three times, once per firm-scoped fragment.
                        // It appends tcMainstring, tcSubstring and the branch filter before the
                        // closing 108788 fragment.
                        lcSql = StringTable.Get(105881);
                        lcSql = lcSql + StringTable.Get(108336) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(108534) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(108666) + loVelmera.gcFirmnumber + StringTable.Get(108713) + tcMainstring + tcSubstring + lcValuestring + StringTable.Get(108788);
                        break;
                    case 5:
                        // Case 5 builds three SELECT blocks joined by the 14311 fragment. The
                        // first is filtered by tcMainstring. The second and third are filtered by
                        // tcSubstring. Each block embeds the firm number, appends lcValuestring
                        // and ends with the 327 fragment, so the filter must be valid in all
                        // three.
                        lcSql = StringTable.Get(11108);
                        lcSql += JoinLiterals(108793, 107828, 106509, 87744, 106572, 108864, 87965, 88048, 88147, 108927, 109046, 109161, 109276);
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(109403, 109512, 109613);
                        lcSql = lcSql + StringTable.Get(109712) + tcMainstring + lcValuestring + StringTable.Get(327);
                        lcSql += StringTable.Get(14311);
                        lcSql += JoinLiterals(11108, 108793, 107828, 106509, 87744, 106572, 108864, 87965, 88048, 88147, 108927, 109046, 109161, 109801);
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(109403, 109512, 109979);
                        lcSql = lcSql + StringTable.Get(110104) + tcSubstring + lcValuestring + StringTable.Get(327);
                        lcSql += StringTable.Get(14311);
                        lcSql += JoinLiterals(11108, 108793, 107828, 106509, 87744, 106572, 108864, 87965, 88048, 88147, 108927, 109046, 109161, 110223);
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(109403, 109512, 110417);
                        // In the third block, tcSubstring is not used as given: every occurrence
                        // of the 110678 text is replaced by the 110717 text first. This lets one
                        // caller fragment serve two blocks that need different text.
                        lcSql = lcSql + StringTable.Get(110551) + tcSubstring.Replace(StringTable.Get(110678), StringTable.Get(110717)) + lcValuestring + StringTable.Get(327);
                        break;
                    case 500:
                        // Case 500 is a single block with the same column list as the first block
                        // of case 5, but ending in 110764. It appends tcMainstring, tcSubstring
                        // and the branch filter together.
                        lcSql = StringTable.Get(11108);
                        lcSql += JoinLiterals(108793, 107828, 106509, 87744, 106572, 108864, 87965, 88048, 88147, 108927, 109046, 109161, 110764);
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(109403, 109512);
                        lcSql = lcSql + StringTable.Get(110932) + tcMainstring + tcSubstring + lcValuestring + StringTable.Get(327);
                        break;
                    case 501:
                        // Case 501 has its own column list. After the 327 fragment it appends
                        // 111972, so the ordering suffix added after the switch follows that text.
                        lcSql = StringTable.Get(111047);
                        lcSql += JoinLiterals(111138, 111223, 111288, 111365, 111422, 111485, 111526, 111579, 111666);
                        lcSql = lcSql + StringTable.Get(111761) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(111818, 111899);
                        lcSql = lcSql + tcMainstring + tcSubstring + lcValuestring + StringTable.Get(327);
                        lcSql += StringTable.Get(111972);
                        break;
                    case 7:
                        // Case 7 embeds the firm number in two fragments, then appends
                        // tcMainstring, tcSubstring and the branch filter, in that order.
                        lcSql = StringTable.Get(112037);
                        lcSql += StringTable.Get(106011);
                        lcSql = lcSql + StringTable.Get(112185) + loVelmera.gcFirmnumber + StringTable.Get(112298);
                        lcSql = lcSql + StringTable.Get(112379) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring + lcValuestring;
                        break;
                    case 8:
                        lcSql = StringTable.Get(112037);
                        lcSql += JoinLiterals(112424, 112592, 112760, 112879, 113059, 113128);
                        // With access control on, case 8 adds a join fragment before the WHERE
                        // part and a comparison against gcUserid after the branch filter. The two
                        // checks must stay paired, or the join and its condition would fall out of
                        // step.
                        if (loVelmera.gnAccessControl == 1)
                        {
                            lcSql += StringTable.Get(106948);
                        }
                        lcSql = lcSql + StringTable.Get(113215) + loVelmera.gcFirmnumber + StringTable.Get(3815);
                        lcSql = lcSql + StringTable.Get(113268) + loVelmera.gcFirmnumber + StringTable.Get(113319) + tcMainstring + lcValuestring;
                        if (loVelmera.gnAccessControl == 1)
                        {
                            lcSql += JoinLiterals(107047, 107168);
                            lcSql = lcSql + StringTable.Get(107285) + loVelmera.gcUserid + "'";
                        }
                        break;
                    case 9:
                        lcSql = StringTable.Get(105881);
                        lcSql += StringTable.Get(113412);
                        // Case 9 places lcValuestring before tcMainstring, the reverse of most
                        // cases, so tcMainstring follows the branch filter directly.
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(107518) + lcValuestring + tcMainstring;
                        break;
                    case 10:
                    case 34:
                    case 37:
                        // Selections 10, 34 and 37 produce identical SQL.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(113618, 113830);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(107518) + tcMainstring + lcValuestring;
                        break;
                    case 11:
                        // lcSql is still empty here, so the += behaves as a plain assignment. The
                        // same holds for every later case that begins with +=.
                        lcSql += StringTable.Get(113996);
                        lcSql = lcSql + StringTable.Get(114123) + loVelmera.gcFirmnumber + StringTable.Get(107518) + lcValuestring;
                        break;
                    case 12:
                        // Case 12 unions two blocks joined by the 14311 fragment, each embedding
                        // the firm number twice. tcMainstring filters the first block and
                        // tcSubstring the second, and both blocks also get lcValuestring.
                        lcSql = StringTable.Get(105881);
                        lcSql += StringTable.Get(114214);
                        lcSql = lcSql + StringTable.Get(114418) + loVelmera.gcFirmnumber + StringTable.Get(114493);
                        lcSql = lcSql + StringTable.Get(114568) + loVelmera.gcFirmnumber + "'" + tcMainstring + lcValuestring + StringTable.Get(114613);
                        lcSql += JoinLiterals(14311, 114620, 114830);
                        lcSql = lcSql + StringTable.Get(114990) + loVelmera.gcFirmnumber + StringTable.Get(112298);
                        lcSql = lcSql + StringTable.Get(112379) + loVelmera.gcFirmnumber + "'" + tcSubstring + lcValuestring + StringTable.Get(114613);
                        break;
                    case 13:
                        // Case 13 has the same two-block shape as case 12 with different firm
                        // fragments, but appends no branch filter to either block.
                        lcSql = StringTable.Get(105881);
                        lcSql += StringTable.Get(114214);
                        lcSql = lcSql + StringTable.Get(115029) + loVelmera.gcFirmnumber + StringTable.Get(115112);
                        lcSql = lcSql + StringTable.Get(115191) + loVelmera.gcFirmnumber + "'" + tcMainstring + StringTable.Get(114613);
                        lcSql += JoinLiterals(14311, 115240, 115418);
                        lcSql = lcSql + StringTable.Get(115574) + loVelmera.gcFirmnumber + StringTable.Get(112298);
                        lcSql = lcSql + StringTable.Get(112379) + loVelmera.gcFirmnumber + "'" + tcSubstring + StringTable.Get(114613);
                        break;
                    case 14:
                        // Cases 14 and 15 differ only in their three firm-related fragments. Both
                        // end with tcMainstring and tcSubstring and take no branch filter.
                        lcSql = StringTable.Get(112037);
                        lcSql += StringTable.Get(107368);
                        lcSql = lcSql + StringTable.Get(115649) + loVelmera.gcFirmnumber + StringTable.Get(114493);
                        lcSql = lcSql + StringTable.Get(114568) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring;
                        break;
                    case 15:
                        lcSql = StringTable.Get(112037);
                        lcSql += StringTable.Get(107368);
                        lcSql = lcSql + StringTable.Get(115762) + loVelmera.gcFirmnumber + StringTable.Get(115112);
                        lcSql = lcSql + StringTable.Get(115191) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring;
                        break;
                    case 16:
                        // Case 16 repeats nearly the same block twice, joined by 14311. The blocks
                        // differ only in the 116008 and 116138 fragments, and tcMainstring and
                        // tcSubstring are applied to both.
                        lcSql = StringTable.Get(112037);
                        lcSql += StringTable.Get(106011);
                        lcSql = lcSql + StringTable.Get(115883) + loVelmera.gcFirmnumber + StringTable.Get(116008);
                        lcSql = lcSql + StringTable.Get(116087) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring;
                        lcSql += JoinLiterals(14311, 112037, 106011);
                        lcSql = lcSql + StringTable.Get(115883) + loVelmera.gcFirmnumber + StringTable.Get(116138);
                        lcSql = lcSql + StringTable.Get(116087) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring;
                        break;
                    case 18:
                        // Case 18 is the only one of the 18 to 20 group that appends
                        // lcValuestring1, the branch-detail IN list built from the family, dealer
                        // and similar flags.
                        lcSql = StringTable.Get(116219);
                        lcSql = lcSql + StringTable.Get(116365) + loVelmera.gcFirmnumber + StringTable.Get(113319);
                        lcSql = lcSql + StringTable.Get(116503) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring + lcValuestring + lcValuestring1;
                        break;
                    case 19:
                        // Cases 19 and 20 share case 18's opening and differ from each other only
                        // in the fragment after the second firm number: 107591 for 19 and 116562
                        // for 20.
                        lcSql = StringTable.Get(116219);
                        lcSql = lcSql + StringTable.Get(116365) + loVelmera.gcFirmnumber + StringTable.Get(113319);
                        lcSql = lcSql + StringTable.Get(116503) + loVelmera.gcFirmnumber + StringTable.Get(107591) + tcMainstring + tcSubstring + lcValuestring;
                        break;
                    case 20:
                        lcSql = StringTable.Get(116219);
                        lcSql = lcSql + StringTable.Get(116365) + loVelmera.gcFirmnumber + StringTable.Get(113319);
                        lcSql = lcSql + StringTable.Get(116503) + loVelmera.gcFirmnumber + StringTable.Get(116562) + tcMainstring + tcSubstring + lcValuestring;
                        break;
                    case 21:
                        // When tcOrdercriteria is blank, case 21 adds its own ordering text. The
                        // block after the switch then appends 327 as well, because a blank value
                        // matches neither special ordering fragment.
                        lcSql = StringTable.Get(11108);
                        lcSql += JoinLiterals(108793, 107828, 106893, 116633, 116704, 116787, 116866);
                        lcSql = lcSql + StringTable.Get(117090) + loVelmera.gcFirmnumber + "'";
                        lcSql += StringTable.Get(117153);
                        lcSql = lcSql + StringTable.Get(117258) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(117333, 117458, 117575, 117682);
                        lcSql = lcSql + StringTable.Get(117781) + tcMainstring + tcSubstring + lcValuestring;
                        if (String.IsNullOrWhiteSpace(tcOrdercriteria))
                        {
                            lcSql += JoinLiterals(27650, 117870);
                        }
                        break;
                    case 22:
                        // Case 22 matches case 20 except for its opening 117915 fragment.
                        lcSql = StringTable.Get(117915);
                        lcSql = lcSql + StringTable.Get(116365) + loVelmera.gcFirmnumber + StringTable.Get(113319);
                        lcSql = lcSql + StringTable.Get(116503) + loVelmera.gcFirmnumber + StringTable.Get(116562) + tcMainstring + tcSubstring + lcValuestring;
                        break;
                    case 23:
                        lcSql = StringTable.Get(106280);
                        lcSql += JoinLiterals(107828, 106509, 108864, 118101, 118168, 87744, 118243, 106893, 118288, 106712);
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'";
                        // Case 23 appends the branch-detail filter lcValuestring1 before
                        // lcValuestring. When tcOrdercriteria is blank, a default ordering is
                        // added, followed by the common suffix after the switch.
                        lcSql = lcSql + StringTable.Get(118365) + tcMainstring + lcValuestring1 + lcValuestring;
                        if (String.IsNullOrWhiteSpace(tcOrdercriteria))
                        {
                            lcSql += JoinLiterals(118446, 118469);
                        }
                        break;
                    case 24:
                        // Cases 24, 42 and 46 share one shape and differ only in the fragment
                        // before the second firm number: 118948 or 123921. tcSubstring comes last,
                        // after the 119144 fragment.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(118948) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + StringTable.Get(119144) + tcSubstring;
                        break;
                    case 25:
                        // Case 25 chains four blocks with 14311. The first three each end with
                        // tcMainstring and 108788, and only the last block takes tcSubstring,
                        // directly after the 3815 fragment.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(119155) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + StringTable.Get(108788);
                        lcSql += JoinLiterals(14311, 105881, 118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(119365) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(119575) + tcMainstring + StringTable.Get(108788);
                        lcSql += JoinLiterals(14311, 105881, 118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(119608) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(119575) + tcMainstring + StringTable.Get(108788);
                        lcSql += JoinLiterals(14311, 105881, 118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(3815) + tcSubstring;
                        break;
                    case 26:
                        // Cases 26, 27, 40, 64 and 65 use the same frame of 327, caller fragments,
                        // then 108788. They differ in the firm fragment and in whether tcSubstring
                        // or lcValuestring sits inside that frame.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(119818) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + lcValuestring + StringTable.Get(108788);
                        break;
                    case 27:
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(119155) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + tcSubstring + lcValuestring + StringTable.Get(108788);
                        break;
                    case 28:
                        lcSql += JoinLiterals(105881, 118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(116562) + tcMainstring;
                        break;
                    case 29:
                        lcSql += JoinLiterals(112037, 113618);
                        lcSql = lcSql + StringTable.Get(120012) + loVelmera.gcFirmnumber + StringTable.Get(3815);
                        lcSql = lcSql + StringTable.Get(120274) + loVelmera.gcFirmnumber + StringTable.Get(113319) + tcMainstring + lcValuestring;
                        break;
                    case 30:
                        lcSql += JoinLiterals(105881, 113618);
                        lcSql = lcSql + StringTable.Get(120325) + loVelmera.gcFirmnumber + "'" + tcMainstring + lcValuestring;
                        break;
                    case 31:
                    case 33:
                    case 36:
                        // Selections 31, 33 and 36 share one query. With access control on, the
                        // user-scoped join and the gcUserid comparison come before the firm
                        // conditions.
                        lcSql += JoinLiterals(105881, 120479, 120691, 106712);
                        if (loVelmera.gnAccessControl == 1)
                        {
                            lcSql += JoinLiterals(120816, 120933, 107168);
                            lcSql = lcSql + StringTable.Get(107285) + loVelmera.gcUserid + "'";
                        }
                        lcSql = lcSql + StringTable.Get(113215) + loVelmera.gcFirmnumber + StringTable.Get(121054);
                        lcSql = lcSql + StringTable.Get(121105) + loVelmera.gcFirmnumber + StringTable.Get(16823) + tcMainstring;
                        break;
                    case 32:
                        // Case 32 embeds the firm number twice and ends with tcMainstring. It
                        // appends no branch filter and no tcSubstring.
                        lcSql += JoinLiterals(121327, 121475);
                        lcSql = lcSql + StringTable.Get(121685) + loVelmera.gcFirmnumber + StringTable.Get(3815);
                        lcSql = lcSql + StringTable.Get(121843) + loVelmera.gcFirmnumber + StringTable.Get(121904) + tcMainstring;
                        break;
                    case 35:
                    case 39:
                        // Selections 35 and 39 share a long column list, but only 39 adds the
                        // access-control join. Their ordering is chosen here from gcReportorder,
                        // and the block after the switch skips them, so tcOrdercriteria never
                        // affects these two.
                        lcSql += JoinLiterals(106280, 122007, 111223, 111288, 122080, 111365, 122153, 122218, 122287, 122364, 122441, 106712, 107990, 108057, 108160);
                        if (System.Math.Abs(tnAngleselection) != 35 && loVelmera.gnAccessControl == 1)
                        {
                            lcSql += JoinLiterals(120816, 120933, 107168);
                            lcSql = lcSql + StringTable.Get(107285) + loVelmera.gcUserid + "'";
                        }
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring;
                        lcSql += StringTable.Get(122560);
                        // Ordering for 35 and 39: a null or blank gcReportorder gives the 117870
                        // fragment. A value equal to the 122581 text after trimming gives 122598.
                        // Any other value gives 122635.
                        if (String.IsNullOrWhiteSpace(loVelmera.gcReportorder))
                        {
                            lcSql += StringTable.Get(117870);
                        }
                        else if (loVelmera.gcReportorder.Trim() == StringTable.Get(122581))
                        {
                            lcSql += StringTable.Get(122598);
                        }
                        else
                        {
                            lcSql += StringTable.Get(122635);
                        }
                        break;
                    case 38:
                        lcSql += JoinLiterals(105881, 113618, 113830);
                        lcSql = lcSql + StringTable.Get(122672) + loVelmera.gcFirmnumber + StringTable.Get(122797);
                        lcSql = lcSql + StringTable.Get(122878) + loVelmera.gcFirmnumber + StringTable.Get(122921);
                        lcSql = lcSql + StringTable.Get(123053) + tcMainstring + lcValuestring;
                        break;
                    case 40:
                        lcSql += JoinLiterals(105881, 118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(123158) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + StringTable.Get(108788);
                        break;
                    case 41:
                        // Case 41 adds its default ordering pair only when tcOrdercriteria is
                        // blank. A non-blank value is handled only by the block after the switch.
                        lcSql += JoinLiterals(105881, 123392, 123604);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(123736) + lcValuestring + tcMainstring;
                        if (String.IsNullOrWhiteSpace(tcOrdercriteria))
                        {
                            lcSql += JoinLiterals(122560, 123874);
                        }
                        break;
                    case 42:
                    case 46:
                        lcSql += JoinLiterals(105881, 118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(123921) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + StringTable.Get(119144) + tcSubstring;
                        break;
                    case 43:
                        // Cases 43, 44, 45 and 47 are single-block firm-scoped lists ending in
                        // tcMainstring. Case 43 also puts lcValuestring before it.
                        lcSql += JoinLiterals(105881, 113412);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(116562) + lcValuestring + tcMainstring;
                        break;
                    case 44:
                        lcSql += JoinLiterals(105881, 123392, 123604);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(116562) + tcMainstring;
                        break;
                    case 45:
                        lcSql += JoinLiterals(124133, 124254);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(116562) + tcMainstring;
                        break;
                    case 47:
                        lcSql += StringTable.Get(124363);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'" + tcMainstring;
                        break;
                    case 49:
                    case 51:
                        // Only selection 49 adds the 124474 condition. Selection 51 gets an empty
                        // lcPmwhere and otherwise shares 49's text.
                        lcPmwhere = System.Math.Abs(tnAngleselection) == 49 ? StringTable.Get(124474) : "";
                        lcSql += JoinLiterals(105881, 123392, 124543);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'" + lcPmwhere + tcMainstring;
                        break;
                    case 50:
                    case 52:
                    case 55:
                    case 58:
                        // Only selection 50 adds the 124761 condition. Selections 52, 55 and 58
                        // share the same query without it, and all four close with the 327
                        // fragment after tcMainstring.
                        lcVmwhere = System.Math.Abs(tnAngleselection) == 50 ? StringTable.Get(124761) : "";
                        lcSql += JoinLiterals(105881, 123392, 124792, 125012, 125178);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'" + lcVmwhere + lcValuestring + tcMainstring + StringTable.Get(327);
                        break;
                    case 53:
                        // Nine separate StringTable values are spliced in as grouped clauses. The
                        // first stands alone, then values 2, 3 and 5, then 4, 6 and 7, then 8 and
                        // 9, with the 125699 fragment between members and 125653 closing the first
                        // three groups.
                        string lcValue1 = StringTable.Get(23949);
                        string lcValue2 = StringTable.Get(23970);
                        string lcValue3 = StringTable.Get(24285);
                        string lcValue4 = StringTable.Get(24243);
                        string lcValue5 = StringTable.Get(24348);
                        string lcValue6 = StringTable.Get(24075);
                        string lcValue7 = StringTable.Get(24390);
                        string lcValue8 = StringTable.Get(24306);
                        string lcValue9 = StringTable.Get(24096);
                        lcSql += JoinLiterals(105881, 123392, 125356);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(125604) + lcValue1 + StringTable.Get(125653);
                        lcSql = lcSql + StringTable.Get(125664) + lcValue2 + StringTable.Get(125699) + lcValue3 + StringTable.Get(125699) + lcValue5 + StringTable.Get(125653);
                        lcSql = lcSql + StringTable.Get(125664) + lcValue4 + StringTable.Get(125699) + lcValue6 + StringTable.Get(125699) + lcValue7 + StringTable.Get(125653);
                        lcSql = lcSql + StringTable.Get(125664) + lcValue8 + StringTable.Get(125699) + lcValue9 + StringTable.Get(16823) + tcMainstring;
                        break;
                    case 54:
                        lcSql += JoinLiterals(112037, 106011);
                        // Case 54 embeds the firm number in two fragments and then appends only
                        // tcMainstring.
                        lcSql = lcSql + StringTable.Get(125744) + loVelmera.gcFirmnumber + StringTable.Get(3815);
                        lcSql = lcSql + StringTable.Get(125874) + loVelmera.gcFirmnumber + StringTable.Get(125919) + tcMainstring;
                        break;
                    case 56:
                        lcSql += JoinLiterals(105881, 123392, 123604);
                        // Case 56 follows the firm fragment with 126002 and 126081 before
                        // tcMainstring, and takes no branch filter.
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(126002);
                        lcSql = lcSql + StringTable.Get(126081) + tcMainstring;
                        break;
                    case 57:
                        // Case 57 reuses the second block of case 12 on its own, with tcMainstring
                        // and tcSubstring instead of tcSubstring and lcValuestring.
                        lcSql += JoinLiterals(114620, 114830);
                        lcSql = lcSql + StringTable.Get(114990) + loVelmera.gcFirmnumber + StringTable.Get(112298);
                        lcSql = lcSql + StringTable.Get(112379) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring + StringTable.Get(114613);
                        break;
                    case 59:
                        // Cases 59 and 61 clear lcVmwhere, so the lcVmwhere append adds nothing.
                        // They differ only in their last column fragment, 126204 or 127080.
                        lcVmwhere = "";
                        lcSql += JoinLiterals(105881, 123392, 124792, 126204);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(107591) + lcVmwhere + tcMainstring;
                        break;
                    case 60:
                        // Case 60 uses the firm number three times, twice on one line. It wraps
                        // tcMainstring and the branch filter between 127009 and 108788.
                        lcSql += JoinLiterals(105881, 106011, 126392);
                        lcSql = lcSql + StringTable.Get(126604) + loVelmera.gcFirmnumber + StringTable.Get(126653) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(126708) + loVelmera.gcFirmnumber + "'";
                        lcSql += StringTable.Get(126769);
                        lcSql = lcSql + StringTable.Get(127009) + tcMainstring + lcValuestring + StringTable.Get(108788);
                        break;
                    case 61:
                        lcVmwhere = "";
                        lcSql += JoinLiterals(105881, 123392, 124792, 127080);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(107591) + lcVmwhere + tcMainstring;
                        break;
                    case 64:
                        // Case 64 starts with += on the empty lcSql. It then follows the firm, 327
                        // and 108788 frame with tcMainstring and tcSubstring inside.
                        lcSql += StringTable.Get(105881);
                        lcSql = lcSql + StringTable.Get(108336) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(119818) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + tcSubstring + StringTable.Get(108788);
                        break;
                    case 65:
                        lcSql = StringTable.Get(105881);
                        lcSql += StringTable.Get(127262);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(119155) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + tcSubstring + StringTable.Get(108788);
                        break;
                    case 66:
                        // Case 66 joins two blocks with the 15996 fragment, where most multi-block
                        // cases use 14311. tcMainstring goes in the first block and tcSubstring in
                        // the second.
                        lcSql = StringTable.Get(105881);
                        lcSql = lcSql + StringTable.Get(108336) + loVelmera.gcFirmnumber + "'";
                        lcSql += StringTable.Get(127436);
                        lcSql = lcSql + StringTable.Get(127559) + loVelmera.gcFirmnumber + "'" + tcMainstring + StringTable.Get(114613);
                        lcSql += JoinLiterals(15996, 114620);
                        lcSql = lcSql + StringTable.Get(127632) + loVelmera.gcFirmnumber + StringTable.Get(127747);
                        lcSql = lcSql + StringTable.Get(127800) + loVelmera.gcFirmnumber + "'" + tcSubstring + StringTable.Get(114613);
                        break;
                    case 67:
                        // Case 67 matches the second block of case 66, except that 121054 replaces
                        // 127747, and it takes tcMainstring and tcSubstring together.
                        lcSql = StringTable.Get(114620);
                        lcSql = lcSql + StringTable.Get(127632) + loVelmera.gcFirmnumber + StringTable.Get(121054);
                        lcSql = lcSql + StringTable.Get(127800) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring + StringTable.Get(114613);
                        break;
                    case 68:
                        // lnOption is fixed at 1 and written into the SQL with ToString, so the
                        // text "1" follows the 128358 fragment.
                        lnOption = 1;
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(123392, 123604, 127956);
                        lcSql = lcSql + StringTable.Get(128088) + loVelmera.gcFirmnumber + StringTable.Get(126653) + loVelmera.gcFirmnumber + "'";
                        lcSql += StringTable.Get(128139);
                        lcSql = lcSql + StringTable.Get(128305) + loVelmera.gcFirmnumber + StringTable.Get(128358) + lnOption.ToString();
                        lcSql = lcSql + StringTable.Get(128435) + tcMainstring;
                        break;
                    case 101:
                    case 117:
                        // Selections 101 and 117 share one query that ends with 128522 and
                        // tcMainstring.
                        lcSql = StringTable.Get(105881);
                        lcSql += StringTable.Get(107368);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(128522) + tcMainstring;
                        break;
                    case 103:
                    case 106:
                        // Selections 103 and 106 build exactly the same text as selections 3 and 6
                        // respectively.
                        if (System.Math.Abs(tnAngleselection) == 103)
                        {
                            lcSql = StringTable.Get(105881);
                            lcSql += StringTable.Get(106011);
                            lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(107591);
                            lcSql = lcSql + tcMainstring + tcSubstring;
                        }
                        else
                        {
                            lcSql = StringTable.Get(105881);
                            lcSql += StringTable.Get(107662);
                            lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(107591) + tcMainstring;
                        }
                        break;
                    case 123:
                        // Case 123 ends like case 44, with the firm number, the 116562 fragment
                        // and tcMainstring.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(123392, 123604);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(116562) + tcMainstring;
                        break;
                    case 69:
                        lcPmwhere = "";
                        // Case 69 never embeds gcFirmnumber. Its only value is lcExcludedstatus,
                        // quoted after the 128693 fragment, followed by the empty lcPmwhere and
                        // tcMainstring.
                        lcExcludedstatus = StringTable.Get(128672);
                        lcSql += JoinLiterals(105881, 123392, 124543);
                        lcSql = lcSql + StringTable.Get(128693) + lcExcludedstatus + "'" + lcPmwhere + tcMainstring;
                        break;
                    case 70:
                        // Case 70 embeds the firm number twice on one line, then adds 128784 and
                        // tcMainstring.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(123392, 123604);
                        lcSql = lcSql + StringTable.Get(122672) + loVelmera.gcFirmnumber + StringTable.Get(126653) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(128784) + tcMainstring;
                        break;
                    case 71:
                        // Case 71 uses the firm number in three places and tcMainstring twice. The
                        // second use is followed by lcValuestring and the closing 108788.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(118518, 118726);
                        lcSql = lcSql + StringTable.Get(122672) + loVelmera.gcFirmnumber + StringTable.Get(129016);
                        lcSql += StringTable.Get(129105);
                        lcSql = lcSql + StringTable.Get(129469) + loVelmera.gcFirmnumber + StringTable.Get(129544);
                        lcSql = lcSql + StringTable.Get(129621) + tcMainstring + StringTable.Get(129755);
                        lcSql += StringTable.Get(129770);
                        lcSql = lcSql + StringTable.Get(129958) + loVelmera.gcFirmnumber + StringTable.Get(130021) + tcMainstring + lcValuestring + StringTable.Get(108788);
                        break;
                    case 72:
                        // Case 72 joins two firm-scoped blocks with the 14311 fragment at the end
                        // of the first, and both blocks are filtered by tcMainstring.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(123392, 130090);
                        lcSql = lcSql + StringTable.Get(130270) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(130444) + loVelmera.gcFirmnumber + StringTable.Get(130519);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + StringTable.Get(14311);
                        lcSql += JoinLiterals(105881, 123392, 123604);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + StringTable.Get(130624) + tcMainstring;
                        break;
                    case 73:
                    case 74:
                        lcSql = StringTable.Get(105881);
                        // Selections 73 and 74 differ only in one fragment, picked by the ternary:
                        // 131116 for 73 and 131270 for 74.
                        lcSql += JoinLiterals(118518, 130693, 130917);
                        lcSql = lcSql + StringTable.Get(130270) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(130998) + loVelmera.gcFirmnumber + StringTable.Get(130519);
                        lcSql += StringTable.Get(131073);
                        lcSql = lcSql + StringTable.Get(Math.Abs(tnAngleselection) == 73 ? 131116 : 131270) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + lcValuestring + StringTable.Get(108788);
                        break;
                    case 75:
                        lcVmwhere = "";
                        // Case 75 embeds neither gcFirmnumber nor any branch filter. Only
                        // tcMainstring narrows the result.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(123392, 124792, 131440);
                        lcSql = lcSql + StringTable.Get(106712) + lcVmwhere + tcMainstring;
                        break;
                    case 76:
                        // Cases 76 and 77 mirror cases 14 and 15, with their own column fragments
                        // and the 132046 and 132212 pieces before tcMainstring and tcSubstring.
                        lcSql = StringTable.Get(112037);
                        lcSql += JoinLiterals(131688, 118726);
                        lcSql = lcSql + StringTable.Get(131896) + loVelmera.gcFirmnumber + StringTable.Get(114493);
                        lcSql = lcSql + StringTable.Get(114568) + loVelmera.gcFirmnumber + StringTable.Get(132046);
                        lcSql = lcSql + StringTable.Get(132212) + tcMainstring + tcSubstring;
                        break;
                    case 77:
                        lcSql = StringTable.Get(112037);
                        lcSql += JoinLiterals(131688, 118726);
                        lcSql = lcSql + StringTable.Get(132368) + loVelmera.gcFirmnumber + StringTable.Get(115112);
                        lcSql = lcSql + StringTable.Get(115191) + loVelmera.gcFirmnumber + StringTable.Get(132046);
                        lcSql = lcSql + StringTable.Get(132212) + tcMainstring + tcSubstring;
                        break;
                    case 78:
                        // Case 78 is close to case 38 but ends with 132526 and 327 before
                        // tcMainstring and the branch filter.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(113618, 113830);
                        lcSql = lcSql + StringTable.Get(122672) + loVelmera.gcFirmnumber + StringTable.Get(122797);
                        lcSql = lcSql + StringTable.Get(122878) + loVelmera.gcFirmnumber + StringTable.Get(132526);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring + lcValuestring;
                        break;
                    case 79:
                        lcSql = StringTable.Get(105881);
                        // Case 79 places the 327 fragment and tcMainstring after two fixed
                        // fragments, with the firm number used only once.
                        lcSql += JoinLiterals(132664, 132888);
                        lcSql = lcSql + StringTable.Get(133044) + loVelmera.gcFirmnumber + StringTable.Get(3815);
                        lcSql += JoinLiterals(133180, 133356);
                        lcSql = lcSql + StringTable.Get(327) + tcMainstring;
                        break;
                    case 80:
                        // Case 80 appends fixed fragments 133721 and 133798 after tcMainstring, so
                        // the ordering suffix added after the switch follows them.
                        lcSql = StringTable.Get(11108);
                        lcSql += JoinLiterals(108793, 107828, 106509, 108864, 118101, 118168, 87744, 133451, 133504);
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'";
                        lcSql += StringTable.Get(133563);
                        lcSql = lcSql + StringTable.Get(133654) + tcMainstring;
                        lcSql += JoinLiterals(133721, 133798);
                        break;
                    case 81:
                        lcSql = StringTable.Get(105881);
                        // Case 81 has the same frame as case 60 but with its own column and middle
                        // fragments.
                        lcSql += JoinLiterals(106011, 133875);
                        lcSql = lcSql + StringTable.Get(126604) + loVelmera.gcFirmnumber + StringTable.Get(126653) + loVelmera.gcFirmnumber + "'";
                        lcSql += StringTable.Get(134031);
                        lcSql = lcSql + StringTable.Get(127009) + tcMainstring + lcValuestring + StringTable.Get(108788);
                        break;
                    case 82:
                        // Cases 82, 83 and 84 each use the firm number twice and close with
                        // 108788. Case 83 wraps the branch filter, while 82 and 84 wrap
                        // tcSubstring.
                        lcSql = StringTable.Get(105881);
                        lcSql += StringTable.Get(118518);
                        lcSql = lcSql + StringTable.Get(134171) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(134481) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(134711) + tcMainstring + tcSubstring + StringTable.Get(108788);
                        break;
                    case 83:
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(118518, 118726, 134935);
                        lcSql = lcSql + StringTable.Get(135099) + loVelmera.gcFirmnumber + StringTable.Get(126653) + loVelmera.gcFirmnumber + "'";
                        lcSql += StringTable.Get(135152);
                        lcSql = lcSql + StringTable.Get(135296) + tcMainstring + lcValuestring + StringTable.Get(108788);
                        break;
                    case 84:
                        lcSql = StringTable.Get(105881);
                        lcSql = lcSql + StringTable.Get(108336) + loVelmera.gcFirmnumber + "'";
                        lcSql = lcSql + StringTable.Get(135373) + loVelmera.gcFirmnumber + StringTable.Get(108659);
                        lcSql = lcSql + StringTable.Get(135619) + tcMainstring + tcSubstring + StringTable.Get(108788);
                        break;
                    case 85:
                        // Case 85 opens with 135849 instead of the common 105881 opening.
                        lcSql = StringTable.Get(135849);
                        lcSql += JoinLiterals(123392, 123604);
                        lcSql = lcSql + StringTable.Get(135970) + loVelmera.gcFirmnumber + StringTable.Get(3815);
                        lcSql += StringTable.Get(136079);
                        lcSql = lcSql + StringTable.Get(136281) + tcMainstring;
                        break;
                    case 86:
                    case 87:
                        lcSql = StringTable.Get(105881);
                        lcSql += StringTable.Get(113412);
                        lcSql = lcSql + StringTable.Get(122672) + loVelmera.gcFirmnumber + StringTable.Get(3815);
                        lcSql += StringTable.Get(136336);
                        // Selections 86 and 87 differ only in the fragment before the branch
                        // filter: 136556 or 136669. In both, the filter comes before tcMainstring.
                        if (System.Math.Abs(tnAngleselection) == 86)
                        {
                            lcSql = lcSql + StringTable.Get(136556) + lcValuestring + tcMainstring;
                        }
                        else
                        {
                            lcSql = lcSql + StringTable.Get(136669) + lcValuestring + tcMainstring;
                        }
                        break;
                    case 88:
                        // Case 88 puts the firm number in two fragments and ends with
                        // tcMainstring, the branch filter and 108788.
                        lcSql = StringTable.Get(105881);
                        lcSql += JoinLiterals(118518, 118726);
                        lcSql = lcSql + StringTable.Get(106120) + loVelmera.gcFirmnumber + "'";
                        lcSql += StringTable.Get(136718);
                        lcSql = lcSql + StringTable.Get(129469) + loVelmera.gcFirmnumber + StringTable.Get(136942) + tcMainstring + lcValuestring + StringTable.Get(108788);
                        break;
                    case 89:
                        lcSql = StringTable.Get(106280);
                        lcSql += JoinLiterals(107828, 137094, 137159);
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring;
                        lcSql += JoinLiterals(137242, 137353);
                        // gnFinancialyear is written as its decimal text between 137460 and 327.
                        lcSql = lcSql + StringTable.Get(137460) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                        lcSql += JoinLiterals(27594, 137539, 137586, 27650);
                        // Case 89 picks its ordering from gcReportorder like cases 35 and 39.
                        // Unlike them, it is not excluded from the block after the switch, so the
                        // tcOrdercriteria suffix is appended after this ordering text.
                        if (String.IsNullOrWhiteSpace(loVelmera.gcReportorder))
                        {
                            lcSql += StringTable.Get(117870);
                        }
                        else if (loVelmera.gcReportorder.Trim() == StringTable.Get(122581))
                        {
                            lcSql += StringTable.Get(122598);
                        }
                        else
                        {
                            lcSql += StringTable.Get(122635);
                        }
                        break;
                    case 90:
                        lcSql = StringTable.Get(106280);
                        lcSql += JoinLiterals(107828, 137094, 137633);
                        lcSql = lcSql + StringTable.Get(106751) + loVelmera.gcFirmnumber + "'" + tcMainstring + tcSubstring;
                        lcSql += JoinLiterals(137700, 137803, 137898);
                        lcSql = lcSql + StringTable.Get(137993) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                        lcSql += JoinLiterals(27594, 137539, 137586, 27650);
                        // Case 90 gives a non-blank tcOrdercriteria priority, appending it
                        // directly after 327. Otherwise it compares gcReportorder with ?.Trim(),
                        // so a null gcReportorder yields 122635 here, whereas case 89 sends null
                        // to 117870.
                        if (!String.IsNullOrWhiteSpace(tcOrdercriteria))
                        {
                            lcSql = lcSql + StringTable.Get(327) + tcOrdercriteria;
                        }
                        else if (loVelmera.gcReportorder?.Trim() == StringTable.Get(122581))
                        {
                            lcSql += StringTable.Get(122598);
                        }
                        else
                        {
                            lcSql += StringTable.Get(122635);
                        }
                        break;
                    case 99:
                        // Case 99 builds seven consecutive segments, each embedding gcFirmnumber
                        // once and tcMainstring once. Six of the fragment runs share the 139900
                        // fragment near their start.
                        lcSql += JoinLiterals(138064, 138143, 138234, 138299, 138354, 138401, 138454, 138509, 138564, 138619, 138686, 138743, 138794);
                        lcSql = lcSql + StringTable.Get(138968) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(139033, 139130, 139223, 139324, 139417, 139482);
                        lcSql = lcSql + StringTable.Get(139593) + tcMainstring;
                        lcSql += JoinLiterals(139698, 139789, 139900, 139921, 140006, 140103, 140176, 140237, 140290, 140349, 140410, 140471, 140532, 140605, 140668, 140725);
                        lcSql = lcSql + StringTable.Get(140901) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(140974, 141077, 141166, 141269, 141364, 141431);
                        lcSql = lcSql + StringTable.Get(141544) + tcMainstring;
                        lcSql += JoinLiterals(141651, 141746, 139900, 141861, 141954, 142047, 142128, 142191, 142246, 142307, 142370, 142433, 142496, 142571, 142636, 142695);
                        lcSql = lcSql + StringTable.Get(142887) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(142970, 143087, 143198, 143313, 143420, 143499);
                        lcSql = lcSql + StringTable.Get(143624) + tcMainstring;
                        lcSql += JoinLiterals(143743, 143848, 139900, 143963, 144054, 144157, 142128, 142191, 142246, 142307, 142370, 142433, 142496, 142571, 142636, 144232);
                        lcSql = lcSql + StringTable.Get(144416) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(144495, 144606, 143198, 143313, 143420, 144709);
                        lcSql = lcSql + StringTable.Get(144828) + tcMainstring;
                        lcSql += JoinLiterals(144941, 145042, 139900, 145165, 145268, 145383, 142128, 142191, 142246, 142307, 142370, 142433, 142496, 142571, 142636, 145458);
                        lcSql = lcSql + StringTable.Get(145706) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(145805, 145918, 146029, 146126, 146231, 146340, 146441, 144709);
                        lcSql = lcSql + StringTable.Get(144828) + tcMainstring;
                        lcSql += JoinLiterals(146514, 146613, 139900, 146763, 146864, 146977, 142128, 142191, 142246, 142307, 142370, 142433, 142496, 142571, 142636, 147048, 147222);
                        lcSql = lcSql + StringTable.Get(147382) + loVelmera.gcFirmnumber + "'";
                        lcSql += JoinLiterals(147477, 147623, 147753, 147880, 147993, 148092, 148199, 148310, 148413, 148488);
                        lcSql = lcSql + StringTable.Get(148609) + tcMainstring;
                        lcSql += JoinLiterals(148724, 148825, 139900, 148971, 149088, 149175, 149276, 149351, 149442, 149517, 149604, 149687, 149780, 149881, 149998, 150085, 150184, 150297, 150453, 150578, 150703);
                        lcSql = lcSql + StringTable.Get(150812) + loVelmera.gcFirmnumber + "'" + tcMainstring;
                        lcSql += JoinLiterals(150897, 151016, 151127, 151210, 151325, 151461, 151568);
                        break;
                }

                // Selections 35 and 39 set their ordering inside the switch and are excluded here.
                // Every other selection, including values with no case, gets one of these three
                // suffixes.
                if (System.Math.Abs(tnAngleselection) != 35 && System.Math.Abs(tnAngleselection) != 39)
                {
                    // tcOrdercriteria is compared for exact equality with two stored values. A
                    // null, a blank or any other text falls to the 327 fragment.
                    if (tcOrdercriteria == StringTable.Get(151689))
                    {
                        lcSql += StringTable.Get(151723);
                    }
                    else if (tcOrdercriteria == StringTable.Get(151706))
                    {
                        lcSql += StringTable.Get(151750);
                    }
                    else
                    {
                        lcSql += StringTable.Get(327);
                    }
                }

                // A new adapter replaces loVelmera.moDataadapter on each call, so callers reading
                // it afterwards see the adapter for the most recent query. Fill on an already open
                // connection leaves it open.
                loVelmera.moDataadapter = new OracleDataAdapter(lcSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(dt);
                // On success the connection stays open and the message reports the row count. For
                // example, 42 rows gives "No. of records Fetched : 42".
                loVelmera.gcErrormessage = "No. of records Fetched : " + dt.Rows.Count;
                return dt;
            }

            catch (Exception ex)
            {
                int lnLinenumber = 0;
                if (System.Text.RegularExpressions.Regex.IsMatch(ex.StackTrace, "line"))
                { if (System.Text.RegularExpressions.Regex.Match(ex.StackTrace, "line").Index > 0)
                        lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(ex.StackTrace.Substring((ex.StackTrace.IndexOf("line", 0) + 5)), "[0-9]+").Value);
                }


                // The message has three lines: the exception text, the name of the running method
                // from reflection, and the extracted line number.
                loVelmera.gcErrormessage = @"Error Stack: " + ex.Message + System.Environment.NewLine + "Method Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name + System.Environment.NewLine + "Line Number: " + lnLinenumber;

                // The connection is closed on any exception, so a caller that reuses gcConn after
                // a null result must reopen it.
                if (loVelmera.gcConn.State == ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                

               // The log receives the method name, the raw stack trace, the composed message, the
               // firm number, the user id with the login address appended directly, and the SQL
               // built so far.
               loVelmera.WriteToErrorLog("getClientlisttable", ex.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, lcSql);

                // A null return is the only failure signal. The reason is in
                // loVelmera.gcErrormessage.
                return null;
            }
        }

    }
}
