/*
 * Builds a bill summary query against Oracle through the connection held by the passed
 * Velmera.ldclasslibrary session object, runs it, and can then compose a remarks text for each
 * result row. Branch filter fragments come first, derived from the session's branch id, sub-branch
 * arrays and filter flags. Two lookup tables then supply a sender row and the remarks settings,
 * and the absolute angle selection together with tnIncludejv picks one of four SQL builds. For
 * selections 1 and 3 the result rows are walked to fill a remarks column, either in a fixed layout
 * or from templates grouped by client. Status or error text goes to gcErrormessage, and the
 * finally block disposes and nulls both the adapter and the connection on every exit, so each call
 * uses up the connection it was given.
 */
using System;
using System.Reflection;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using EmbeddedAssemblies;

namespace AldeRia
{
    public partial class ldclasslibrary : BLL.BllDisposable
    {
        /// <summary>
        /// Returns the filled result table. It returns null, with a reason in
        /// loVelmera.gcErrormessage, when the connection is not open, the process is 32-bit on a
        /// 64-bit OS, tcBillsumfilter is empty, the remarks lookup has no rows, or anything throws.
        /// tcBillsumfilter and tcLedgersumfilter are spliced into the SQL text unchanged, both date
        /// parameters are formatted with StringTable entry 77000, and tnClearbalance switches
        /// between two fragment sets at several points. The caller owns the returned table and must
        /// supply a fresh open connection before the next call.
        /// </summary>
        public DataTable Billsummary(string tcBackend, int tnDatasessionid, string tcDbfalias, int tnIncludejv, int tnAngleselection, string tcBillsumfilter, string tcLedgersumfilter, DateTime tdLedgerdate, Velmera.ldclasslibrary loVelmera, int tnClearbalance, DateTime tdTransactiondate)
        {
            // Filled by whichever query the angle switch builds and handed to the caller, who then
            // owns it; only the no-data path disposes it here.
            DataTable TableResult = new DataTable();
            // Declared outside the try so the catch block can pass the SQL being built or run at
            // the moment of failure to the error log.
            string FinalSql = string.Empty;
            // actSubbranchHoFilter and qcSubbranchFilter carry the same branch restriction, built
            // in parallel from different leading fragments, while actSubbranchFilter adds the
            // family, dealer and similar restriction; all three can end up empty.
            string actSubbranchHoFilter, actSubbranchFilter, qcSubbranchFilter;
            DataTable loSender, loBillremarks;

            try
            {

                // An unopened connection is rejected before any work; the finally block still
                // disposes and nulls it.
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "Connecttion is not Open";

                    return null;
                }



                // Only a 32-bit process on a 64-bit OS is rejected; on a 32-bit OS the inner check
                // is never reached.
                if (Environment.Is64BitOperatingSystem == true)
                {

                    if (Environment.Is64BitProcess == false)
                    {

                        loVelmera.gcErrormessage = "Application has to be run under 64 bit mode";



                        if (loVelmera.gcConn.State == ConnectionState.Open) loVelmera.gcConn.Close();

                        return null;
                    }

                }


                // A null or empty bill filter is refused because every query build below splices
                // it directly into the SQL text.
                if (string.IsNullOrEmpty(tcBillsumfilter))
                {

                    loVelmera.gcErrormessage = "Billsumfilter is empty";
                    if (loVelmera.gcConn.State == ConnectionState.Open) loVelmera.gcConn.Close();

                    return null;
                }

                // Reset to empty so that, when gcBranchid does not qualify below, the queries get
                // no branch restriction from these strings.
                actSubbranchHoFilter = string.Empty;
                actSubbranchFilter = string.Empty;


                qcSubbranchFilter = string.Empty;


                // Branch restrictions apply only when gcBranchid starts with "6" and is not "48";
                // an empty gcBranchid makes Substring throw, which ends in the catch block and a
                // null result.
                if (loVelmera.gcBranchid.Substring(0, 1) == "6")
                {

                    if (loVelmera.gcBranchid != "48")
                    {
                        // gnSubho == 1 restricts to the codes in gaSubbranchho; any other value
                        // restricts to the single branch in gcBranchcode in the else branch.
                        if (loVelmera.gnSubho == 1)
                        {
                            // Up to 75 codes, or any number with an individual login, are written
                            // inline as a list; longer lists are replaced in the else branch by
                            // fragments built from gcFirmnumber and gcUserid.
                            if (loVelmera.gaSubbranchho.Length <= 75 || loVelmera.gnIndividuallogin == 1)
                            {
                                actSubbranchHoFilter = StringTable.Get(82778);
                                qcSubbranchFilter = StringTable.Get(82778);

                                // Each code is wrapped between a leading fragment and entry 3899,
                                // with entry 41873 between codes. A blank next entry appends
                                // closing entry 41882 and stops the loop. For {"B1","B2",""} this
                                // gives start, B1, separator, B2, close, while {"B1","","B3"}
                                // stops after B1 and B3 is ignored. Both strings receive identical
                                // separators, so they stay in step.
                                for (int i = 0; i <= loVelmera.gaSubbranchho.Length - 1; i++)
                                {

                                    actSubbranchHoFilter += StringTable.Get(188956) + loVelmera.gaSubbranchho[i] + StringTable.Get(3899);


                                    qcSubbranchFilter += StringTable.Get(188991) + loVelmera.gaSubbranchho[i] + StringTable.Get(3899);
                                    if ((i + 1) <= loVelmera.gaSubbranchho.Length - 1)
                                    {
                                        if (loVelmera.gaSubbranchho[i + 1].Trim() != string.Empty) { actSubbranchHoFilter += StringTable.Get(41873); qcSubbranchFilter += StringTable.Get(41873); }
                                        else
                                        {
                                            actSubbranchHoFilter += StringTable.Get(41882); qcSubbranchFilter += StringTable.Get(41882);
                                            break;
                                        }
                                    }

                                }

                                // The second filter is built only when at least one of the eight
                                // filter flags equals 1; otherwise actSubbranchFilter stays empty.
                                if (loVelmera.gnFamilyfilter == 1 || loVelmera.gnSubFamilyfilter == 1 || loVelmera.gnDealerfilter == 1 || loVelmera.gnTeamleaderfilter == 1 || loVelmera.gnIntroducerfilter == 1 || loVelmera.gnRelationshipfilter == 1 || loVelmera.gnCurDealerfilter == 1 || loVelmera.gnCrossdealerfilter == 1)
                                {
                                    actSubbranchFilter += StringTable.Get(41835);
                                    // Only one fragment style is used per call. The first set flag
                                    // wins, in the order Family, SubFamily, Dealer, CurDealer,
                                    // Crossdealer, Teamleader, Introducer, so with both
                                    // gnDealerfilter and gnCrossdealerfilter set the Dealer form
                                    // is used. The list follows the same separator and blank-entry
                                    // stop rule as the code list above.
                                    for (int i = 0; i <= loVelmera.gaSubbranchcode.Length - 1; i++)
                                    {
                                        if (loVelmera.gnFamilyfilter == 1)
                                        {
                                            actSubbranchFilter += StringTable.Get(42260) + loVelmera.gaSubbranchcode[i] + StringTable.Get(3899);
                                        }
                                        else if (loVelmera.gnSubFamilyfilter == 1)
                                        {
                                            actSubbranchFilter += StringTable.Get(42293) + loVelmera.gaSubbranchcode[i] + StringTable.Get(3899);
                                        }
                                        else if (loVelmera.gnDealerfilter == 1)
                                        {
                                            actSubbranchFilter += StringTable.Get(42332) + loVelmera.gaSubbranchcode[i] + StringTable.Get(3899);
                                        }
                                        else if (loVelmera.gnCurDealerfilter == 1)
                                        {
                                            actSubbranchFilter += StringTable.Get(105541) + loVelmera.gaSubbranchcode[i] + StringTable.Get(3899);
                                        }
                                        else if (loVelmera.gnCrossdealerfilter == 1)
                                        {
                                            // Each code is written twice within one list item,
                                            // once after the Dealer fragment and once after entry
                                            // 42516.
                                            actSubbranchFilter += StringTable.Get(42332) + loVelmera.gaSubbranchcode[i] + StringTable.Get(42516) + loVelmera.gaSubbranchcode[i] + StringTable.Get(3899);
                                        }
                                        else if (loVelmera.gnTeamleaderfilter == 1)
                                        {

                                            actSubbranchFilter += StringTable.Get(42422) + loVelmera.gaSubbranchcode[i] + StringTable.Get(3899);
                                        }
                                        else if (loVelmera.gnIntroducerfilter == 1)
                                        {
                                            actSubbranchFilter += StringTable.Get(42465) + loVelmera.gaSubbranchcode[i] + StringTable.Get(3899);
                                        }
                                        else
                                        {
                                            // Reached only when gnRelationshipfilter is the sole
                                            // set flag, since the outer test admits eight flags
                                            // and the chain above checks the other seven.
                                            actSubbranchFilter += StringTable.Get(42573) + loVelmera.gaSubbranchcode[i] + StringTable.Get(3899);
                                        }

                                        if ((i + 1) <= loVelmera.gaSubbranchcode.Length - 1)
                                        {
                                            if (loVelmera.gaSubbranchcode[i + 1].Trim() != string.Empty) actSubbranchFilter += StringTable.Get(41873);
                                            else
                                            {
                                                actSubbranchFilter += StringTable.Get(41882);
                                                break;
                                            }
                                        }

                                    }
                                }
                            }
                            else
                            {
                                // For more than 75 codes without an individual login, both filters
                                // are built from gcFirmnumber and gcUserid instead of listing
                                // codes, and actSubbranchFilter stays empty.
                                actSubbranchHoFilter = StringTable.Get(189032);
                                actSubbranchHoFilter = actSubbranchHoFilter + StringTable.Get(42039) + loVelmera.gcFirmnumber + StringTable.Get(42112) + loVelmera.gcUserid + StringTable.Get(3899);
                                actSubbranchHoFilter += StringTable.Get(83014);
                                qcSubbranchFilter = StringTable.Get(189208);
                                qcSubbranchFilter = qcSubbranchFilter + StringTable.Get(42039) + loVelmera.gcFirmnumber + StringTable.Get(42112) + loVelmera.gcUserid + StringTable.Get(3899);
                                qcSubbranchFilter += StringTable.Get(83014);
                            }

                        }
                        else
                        {
                            // Without sub-branch access the restriction is the single branch in
                            // gcBranchcode, again built in both forms; actSubbranchFilter stays
                            // empty on this path.
                            actSubbranchHoFilter = StringTable.Get(87094) + loVelmera.gcBranchcode + StringTable.Get(3899);
                            qcSubbranchFilter = StringTable.Get(189390) + loVelmera.gcBranchcode + StringTable.Get(3899);
                        }


                    }

                }

                #region Remarks
                // Sender lookup for the firm. Only row 0 is read, to fill the sender placeholder
                // in the remarks templates, so an empty result there throws into the catch block
                // once templates are in use.
                loSender = new DataTable();
                FinalSql = StringTable.Get(189439);
                FinalSql += StringTable.Get(189536);
                FinalSql = FinalSql + StringTable.Get(189623) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                // The adapter is kept in loVelmera.moDataadapter so that the finally block can
                // dispose it.
                loVelmera.moDataadapter = new OracleDataAdapter(FinalSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(loSender);

                loBillremarks = new DataTable();
                // Remarks settings for the firm and the string gcFinancialyear. Row 0 supplies
                // both the COUNT(COMPANYID) value used to choose the separator and the template
                // columns read while building remarks.
                FinalSql = StringTable.Get(189698);
                FinalSql += JoinLiterals(189809, 189943, 190077, 190200, 190303, 190435, 190480);
                FinalSql = FinalSql + StringTable.Get(190561) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                FinalSql = FinalSql + StringTable.Get(190638) + loVelmera.gcFinancialyear + StringTable.Get(3899);
                loVelmera.moDataadapter = new OracleDataAdapter(FinalSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(loBillremarks);

                // Without a remarks row the method stops here, releasing both lookup tables and
                // the unused result table, so no bill summary is returned for that firm and year.
                if (loBillremarks.Rows.Count == 0)
                {
                    loVelmera.gcErrormessage = "No Data";
                    if (loVelmera.gcConn.State == ConnectionState.Open) loVelmera.gcConn.Close();

                    loBillremarks?.Dispose(); loBillremarks = null;
                    loSender?.Dispose();
                    loSender = null;

                    TableResult?.Dispose();
                    TableResult = null;
                    return null;
                }


                #endregion Remarks

                string lcRemarksseparator = string.Empty;
                // Convert.ToUInt32 throws on a null or negative count, which ends in the catch
                // block.
                uint cnt_remarks = Convert.ToUInt32(loBillremarks.Rows[0]["COUNT(COMPANYID)"]);

                // The count maps to one of three separators: 5 gives entry 190813; 2, 6, 7, 10 and
                // 11 give entry 190816; any other count, for example 3 or 0, gives entry 190823.
                // The chosen separator ends each segment of the remarks text built later.
                switch (cnt_remarks)
                {
                    case 5:

                        lcRemarksseparator = StringTable.Get(190813);

                        break;
                    case 6:
                    case 10:
                    case 11:
                        lcRemarksseparator = StringTable.Get(190816);

                        break;
                    case 2:
                        lcRemarksseparator = StringTable.Get(190816);

                        break;
                    case 7:
                        lcRemarksseparator = StringTable.Get(190816); break;

                    default:
                        lcRemarksseparator = StringTable.Get(190823);

                        break;
                }


                // The sign is dropped only for choosing the query, so -1 builds the same SQL as 1.
                // The remarks pass further down tests the signed value, so negative selections get
                // no remarks. Selections 1 and 3 share one pair of builds, and 2 and 4 share the
                // other.
                var absAngleselection = System.Math.Abs(tnAngleselection);

                switch (absAngleselection)
                {
                    case 1:
                    case 3:


                        // tnIncludejv == 0 uses the shorter build below. Any non-zero value uses
                        // the longer build in the else branch, the only kind that also splices in
                        // tcLedgersumfilter.
                        if (tnIncludejv == 0)
                        {
                            #region angle 1
                            FinalSql = StringTable.Get(190832);
                            FinalSql += JoinLiterals(190871, 190952, 191033);
                            FinalSql = FinalSql + StringTable.Get(100539) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            // tcBillsumfilter is spliced in twice in this build, here and again
                            // together with actSubbranchFilter near the end.
                            FinalSql = FinalSql + StringTable.Get(327) + actSubbranchHoFilter + tcBillsumfilter + StringTable.Get(191090);
                            FinalSql += JoinLiterals(191097, 191140, 191270);

                            // tnClearbalance == 0 appends one fragment and any other value appends
                            // a longer sequence. The same switch repeats right after with a
                            // different final entry (192319 here, 192675 there).
                            if (tnClearbalance == 0)
                            {
                                FinalSql += StringTable.Get(191357);
                            }
                            else
                            {
                                FinalSql += JoinLiterals(191487, 191532, 191657, 191718, 191833, 191960, 192027, 192098, 192157, 192208, 192319);
                            }

                            if (tnClearbalance == 0)
                            {
                                FinalSql += StringTable.Get(192398);
                            }
                            else
                            {
                                FinalSql += JoinLiterals(192622, 191532, 191657, 191718, 191833, 191960, 192027, 192098, 192157, 192208, 192675);
                            }
                            FinalSql += StringTable.Get(192837);
                            FinalSql = FinalSql + StringTable.Get(192932) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            // Formatted with entry 77000, the same format used for every date
                            // written in this method.
                            FinalSql = FinalSql + StringTable.Get(193005) + tdLedgerdate.ToString(StringTable.Get(77000)) + StringTable.Get(152277);
                            // Uses the numeric gnFinancialyear, whereas the remarks lookup above
                            // uses the string gcFinancialyear.
                            FinalSql = FinalSql + StringTable.Get(193092) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                            FinalSql = FinalSql + StringTable.Get(193175) + qcSubbranchFilter;
                            FinalSql += JoinLiterals(193288, 193317, 193374, 193431, 193498, 91447, 193573, 193652, 106353, 193727, 87744, 193798, 87819, 193873, 88048, 88147, 193954, 88254, 88359, 88464, 88565, 88666, 88759, 88848, 88949, 89038, 89163, 89288, 89426, 89564, 89702, 89840, 89978, 90134, 90290, 90422, 90554, 90698, 90842, 90974, 91106, 91238, 194049, 194130, 194215, 194300, 194373, 194446, 194519, 194584, 194699, 194822, 92233, 194925, 195036, 195149, 195258, 195373, 195488, 195603, 195702, 195827, 195946, 196017, 196189, 196316, 196407, 196462, 196541, 196628, 196711, 196847, 196954, 92822, 92883, 92980, 196997, 197076, 197177, 197262, 197389, 197514, 92486, 92551, 92650, 92733, 197623, 197746, 197859, 197984, 198083, 198202, 198325, 93368, 93429, 93526, 93615, 93702, 198436, 198535, 198636, 93783, 93854, 93949, 94036, 94143, 94258, 94359, 94462, 94596, 94713, 94784, 94879, 94962, 95045, 95146, 95241, 95312, 95407, 95498, 95597, 95708, 95829, 95928, 96039, 96169, 96276, 96391, 96533, 96636, 96770, 96924, 97027, 97159, 97311, 97422, 97558, 97722, 97825, 97961, 98117, 98236, 98376, 98552, 98659, 98801, 98959, 99066, 99202);
                            // Both security blocks test the same flag, so the firm and user
                            // fragments here and the closing entry 199079 after the filters are
                            // added together or not at all.
                            if (loVelmera.glEnablesecurity)
                            {
                                FinalSql += StringTable.Get(198741);
                                FinalSql = FinalSql + StringTable.Get(198840) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                                FinalSql = FinalSql + StringTable.Get(198913) + loVelmera.gcUserid + StringTable.Get(3899);
                                FinalSql += StringTable.Get(198982);
                            }
                            FinalSql = FinalSql + StringTable.Get(100539) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            // The only place actSubbranchFilter enters this build; it precedes the
                            // branch filter and a second copy of the bill filter.
                            FinalSql = FinalSql + StringTable.Get(99811) + actSubbranchFilter + actSubbranchHoFilter + tcBillsumfilter;
                            if (loVelmera.glEnablesecurity)
                            {
                                FinalSql += StringTable.Get(199079);
                            }
                            FinalSql += StringTable.Get(27650);
                            // When gcReportorder, trimmed, equals entry 122581, only the common
                            // ordering fragment is added. Any other value, including empty, first
                            // adds entry 199286 in front of it. A null gcReportorder makes Trim
                            // throw into the catch block.
                            if (loVelmera.gcReportorder.Trim() == StringTable.Get(122581))
                            {
                                FinalSql += StringTable.Get(199245);
                            }
                            else
                            {
                                FinalSql += StringTable.Get(199286);
                                FinalSql += StringTable.Get(199245);
                            }
                            FinalSql += JoinLiterals(199327, 199376, 199425);

                            #endregion angle 1
                        }
                        else
                        {
                            #region angle 3
                            // Starts from empty rather than building on the remarks SQL still held
                            // in FinalSql.
                            FinalSql = string.Empty;
                            FinalSql += JoinLiterals(199468, 199521, 199606, 199699);
                            FinalSql = FinalSql + StringTable.Get(199770) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(327) + actSubbranchHoFilter + tcBillsumfilter + StringTable.Get(327);
                            FinalSql += JoinLiterals(199861, 199880, 199919, 200044, 200133, 200230, 200319);

                            if (tnClearbalance == 0)
                            {
                                FinalSql += JoinLiterals(200422, 200507);
                            }
                            else
                            {
                                FinalSql += JoinLiterals(191487, 191532, 191657, 191718, 200590, 191960, 192027, 192098, 192157, 200687, 200768, 191487, 191532, 191657, 191718, 200839, 191960, 192027, 192098, 192157, 200936, 201017);
                            }

                            FinalSql += StringTable.Get(201086);
                            FinalSql = FinalSql + StringTable.Get(201211) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            // tcLedgersumfilter enters only here and in the matching build for
                            // selections 2 and 4, followed by the branch filter; an empty value is
                            // not rejected.
                            FinalSql = FinalSql + StringTable.Get(201290) + tcLedgersumfilter + StringTable.Get(327) + qcSubbranchFilter;
                            FinalSql = FinalSql + StringTable.Get(201369) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                            FinalSql = FinalSql + StringTable.Get(201458) + qcSubbranchFilter + StringTable.Get(327);
                            FinalSql += JoinLiterals(201590, 201627, 201692, 201757, 201822, 201883, 201958, 201997, 202120, 202209, 202304, 202403, 202498, 202599, 202704, 202809, 202902, 202995, 203088, 203173, 203282, 203414, 203548, 203678, 203814, 203950, 204086, 204205, 204314, 204458);
                            FinalSql = FinalSql + StringTable.Get(100539) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(204543) + actSubbranchFilter + actSubbranchHoFilter + StringTable.Get(327);
                            FinalSql += JoinLiterals(204558, 204690, 100602, 92650, 92733, 101034, 93526, 93615, 93702);
                            FinalSql = FinalSql + StringTable.Get(204543) + tcBillsumfilter + StringTable.Get(204805);
                            FinalSql += JoinLiterals(191097, 191140, 191270);

                            if (tnClearbalance == 0)
                            {
                                FinalSql += StringTable.Get(204814);
                            }
                            else
                            {
                                FinalSql += JoinLiterals(191487, 191532, 191657, 191718, 191833, 191960, 192027, 192098, 192157, 192208, 204941);
                            }

                            FinalSql += StringTable.Get(192837);
                            FinalSql = FinalSql + StringTable.Get(192932) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(193092) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                            FinalSql = FinalSql + StringTable.Get(193005) + tdLedgerdate.ToString(StringTable.Get(77000)) + StringTable.Get(152277);
                            FinalSql = FinalSql + StringTable.Get(205018) + qcSubbranchFilter;
                            // From here the firm number, numeric financial year and ledger date
                            // are applied again, each with its own leading fragment, for a further
                            // section of the query.
                            FinalSql += JoinLiterals(193288, 193317, 205125, 205184, 205219, 205353, 205485);
                            FinalSql = FinalSql + StringTable.Get(205612) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(205693) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                            FinalSql = FinalSql + StringTable.Get(205784) + tdLedgerdate.ToString(StringTable.Get(77000)) + StringTable.Get(152277);
                            FinalSql = FinalSql + StringTable.Get(205879) + qcSubbranchFilter;
                            FinalSql += JoinLiterals(206015, 206054, 206121, 206240, 206317, 206400, 206499, 106353, 193727, 87744, 193798, 87819, 193873, 88048, 88147, 193954, 88254, 88359, 88464, 88565, 88666, 88759, 88848, 88949, 89038, 89163, 89288, 89426, 89564, 89702, 89840, 89978, 90134, 90290, 90422, 90554, 90698, 90842, 90974, 91106, 91238, 206590, 206675, 206698, 206934, 207156, 207185, 207218, 206675, 207271, 207507, 207156, 207185, 207729, 207782, 207861, 207940, 208019, 208090, 208185, 208260, 208331, 194584, 194699, 194822, 208402, 208493, 208584, 208675, 195827, 208778, 195946, 208881, 209177, 209319, 196407, 196462, 196541, 196628, 196711, 196847, 209382, 209441, 209528, 209637, 209762, 209875, 210005, 210126);
                            // Several joined sections each take the firm number between a leading
                            // fragment and entry 3899, so any change to how firm values are
                            // written has to be repeated in each of them.
                            FinalSql = FinalSql + StringTable.Get(210209) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(210280, 210385, 210472, 210587, 210714);
                            FinalSql = FinalSql + StringTable.Get(210850) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(210951, 211058, 211161, 211284, 211405);
                            FinalSql = FinalSql + StringTable.Get(211528) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(211623, 211757);
                            FinalSql = FinalSql + StringTable.Get(211822) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(211891, 211996, 212111, 212214);
                            FinalSql = FinalSql + StringTable.Get(212279) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(212348, 212451);
                            FinalSql = FinalSql + StringTable.Get(212526) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(212597, 212700, 212811, 212934, 213043, 213150, 213292, 213417, 213492, 213595, 213686, 213773, 213882, 213985, 214060, 214163, 214262, 214365, 214484, 214614, 214717, 214836, 214974, 215085, 215208, 215358, 215465, 215607, 215769, 215876, 216016, 216176, 216291, 216435, 216607, 216714, 216858, 217022, 217145, 217293, 217477, 217588, 217738, 217904, 218015, 218159, 27650);
                            // Same ordering rule as in the shorter build, but with entries 218417
                            // and 218319.
                            if (loVelmera.gcReportorder.Trim() == StringTable.Get(122581))
                            {
                                FinalSql += StringTable.Get(218319);
                            }
                            else
                            {
                                FinalSql += StringTable.Get(218417);
                                FinalSql += StringTable.Get(218319);
                            }
                            FinalSql += JoinLiterals(218456, 218515, 218574);
                            #endregion angle 3
                        }
                        break;
                    // Selections 2 and 4 follow the same structure as 1 and 3 with their own
                    // fragment lists; their results get no remarks because that pass runs only for
                    // 1 and 3.
                    case 2:
                    case 4:
                        if (tnIncludejv == 0)
                        {
                            #region angle 2

                            FinalSql = StringTable.Get(190832);
                            FinalSql += JoinLiterals(190871, 190952, 191033);
                            FinalSql = FinalSql + StringTable.Get(100539) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(327) + actSubbranchHoFilter + tcBillsumfilter + StringTable.Get(191090);
                            FinalSql += JoinLiterals(191097, 191140, 191270);

                            // This build applies the tnClearbalance switch twice with identical
                            // fragments, once for each of its two sections.
                            if (tnClearbalance == 0)
                            {
                                FinalSql += StringTable.Get(204814);
                            }
                            else
                            {
                                FinalSql += JoinLiterals(191487, 191532, 191657, 191718, 191833, 191960, 192027, 192098, 192157, 192208, 204941);
                            }
                            FinalSql += StringTable.Get(192837);
                            FinalSql = FinalSql + StringTable.Get(192932) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(193005) + tdLedgerdate.ToString(StringTable.Get(77000)) + StringTable.Get(152277);
                            FinalSql = FinalSql + StringTable.Get(193092) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                            FinalSql = FinalSql + StringTable.Get(193175) + qcSubbranchFilter;
                            FinalSql += JoinLiterals(193288, 193317, 205125, 205184, 191140);

                            if (tnClearbalance == 0)
                            {
                                FinalSql += StringTable.Get(204814);
                            }
                            else
                            {
                                FinalSql += JoinLiterals(191487, 191532, 191657, 191718, 191833, 191960, 192027, 192098, 192157, 192208, 204941);
                            }
                            FinalSql += StringTable.Get(192837);
                            FinalSql = FinalSql + StringTable.Get(192932) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(193005) + tdLedgerdate.ToString(StringTable.Get(77000)) + StringTable.Get(152277);
                            FinalSql = FinalSql + StringTable.Get(193092) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                            FinalSql = FinalSql + StringTable.Get(193175) + qcSubbranchFilter;
                            FinalSql += JoinLiterals(193288, 218635, 218692, 193498, 91447, 193573, 193652, 106353, 194049, 194130, 194215, 194300, 194373, 194446, 194519, 92233, 194925, 208675, 195827, 196017, 196189, 196407, 196462, 196541, 196628, 196711, 218799, 196954, 92822, 92883, 92980, 196997, 197076, 197177, 197262, 197389, 197514, 92486, 92551, 92650, 92733, 93368, 93429, 93526, 93615, 93702, 218888, 218971, 198436, 198535, 198636, 198083);
                            FinalSql = FinalSql + StringTable.Get(219064) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += StringTable.Get(219151);
                            if (loVelmera.glEnablesecurity)
                            {
                                FinalSql += StringTable.Get(198741);
                                FinalSql = FinalSql + StringTable.Get(198840) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                                FinalSql = FinalSql + StringTable.Get(198913) + loVelmera.gcUserid + StringTable.Get(3899);
                                FinalSql += StringTable.Get(198982);
                            }
                            FinalSql = FinalSql + StringTable.Get(100539) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(99811) + actSubbranchFilter + actSubbranchHoFilter + tcBillsumfilter;
                            if (loVelmera.glEnablesecurity)
                            {
                                FinalSql += StringTable.Get(199079);
                            }
                            FinalSql += StringTable.Get(27650);
                            if (loVelmera.gcReportorder.Trim() == StringTable.Get(122581))
                            {
                                FinalSql += StringTable.Get(199245);
                            }
                            else
                            {
                                FinalSql += StringTable.Get(199286);
                                FinalSql += StringTable.Get(199245);
                            }
                            FinalSql += JoinLiterals(199327, 199376, 199425);
                            #endregion angle 2
                        }
                        else
                        {
                            #region angle 4
                            // Again starts from empty so that none of the remarks SQL carries
                            // over.
                            FinalSql = string.Empty;
                            FinalSql += JoinLiterals(199468, 199521, 199606, 199699);
                            FinalSql = FinalSql + StringTable.Get(199770) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(327) + actSubbranchHoFilter + tcBillsumfilter + StringTable.Get(327);
                            FinalSql += JoinLiterals(199861, 199880, 199919, 200044, 200133, 200230, 200319);

                            if (tnClearbalance == 0)
                            {
                                FinalSql += JoinLiterals(200422, 200507);
                            }
                            else
                            {
                                FinalSql += JoinLiterals(191487, 191532, 191657, 191718, 200590, 191960, 192027, 192098, 192157, 200687, 200768, 191487, 191532, 191657, 191718, 200839, 191960, 192027, 192098, 192157, 200936, 201017);
                            }

                            FinalSql += StringTable.Get(201086);
                            FinalSql = FinalSql + StringTable.Get(201211) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(201290) + tcLedgersumfilter + StringTable.Get(327) + qcSubbranchFilter;
                            FinalSql = FinalSql + StringTable.Get(201369) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                            FinalSql = FinalSql + StringTable.Get(201458) + qcSubbranchFilter + StringTable.Get(327);
                            FinalSql += JoinLiterals(201590, 201627, 201692, 201757, 201822, 201883, 201958, 201997, 202120, 202209, 202304, 202403, 202498, 202599, 202704, 202809, 202902, 202995, 203088, 203173, 203282, 204205, 204314, 204458);
                            FinalSql = FinalSql + StringTable.Get(100539) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(204543) + actSubbranchFilter + actSubbranchHoFilter + StringTable.Get(327);
                            FinalSql += JoinLiterals(204558, 204690, 100602, 92650, 92733, 101034, 93526, 93615, 93702);
                            FinalSql = FinalSql + StringTable.Get(204543) + tcBillsumfilter + StringTable.Get(204805);
                            FinalSql += JoinLiterals(191097, 191140, 191270);

                            if (tnClearbalance == 0)
                            {
                                FinalSql += StringTable.Get(204814);
                            }
                            else
                            {
                                FinalSql += JoinLiterals(191487, 191532, 191657, 191718, 191833, 191960, 192027, 192098, 192157, 192208, 204941);
                            }

                            FinalSql += StringTable.Get(192837);
                            FinalSql = FinalSql + StringTable.Get(192932) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(193092) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                            FinalSql = FinalSql + StringTable.Get(193005) + tdLedgerdate.ToString(StringTable.Get(77000)) + StringTable.Get(152277);
                            FinalSql = FinalSql + StringTable.Get(205018) + qcSubbranchFilter;
                            FinalSql += JoinLiterals(193288, 193317, 205125, 205184, 205219, 205353, 205485);
                            FinalSql = FinalSql + StringTable.Get(205612) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql = FinalSql + StringTable.Get(205693) + loVelmera.gnFinancialyear.ToString() + StringTable.Get(327);
                            FinalSql = FinalSql + StringTable.Get(205784) + tdLedgerdate.ToString(StringTable.Get(77000)) + StringTable.Get(152277);
                            FinalSql = FinalSql + StringTable.Get(205879) + qcSubbranchFilter;
                            FinalSql += JoinLiterals(206015, 206054, 206121, 206240, 206317, 206400, 206499, 106353, 206590, 206675, 206698, 206934, 207156, 207185, 207218, 206675, 207271, 207507, 207156, 207185, 207729, 207782, 207861, 207940, 208019, 208090, 208185, 208675, 195827, 208778, 195946, 196407, 196462, 196541, 196628, 196711, 208881, 219270, 209382, 209441, 209528, 209637, 209762, 209875, 210005, 210126);
                            FinalSql = FinalSql + StringTable.Get(219410) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(219483, 210385, 210472, 211058, 211161, 211284, 211405);
                            FinalSql = FinalSql + StringTable.Get(211528) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(211623, 211757);
                            FinalSql = FinalSql + StringTable.Get(211822) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(211891, 211996, 219590, 212214);
                            FinalSql = FinalSql + StringTable.Get(212279) + loVelmera.gcFirmnumber + StringTable.Get(3899);
                            FinalSql += JoinLiterals(212348, 27650);
                            if (loVelmera.gcReportorder.Trim() == StringTable.Get(122581))
                            {
                                FinalSql += StringTable.Get(218319);
                            }
                            else
                            {
                                FinalSql += StringTable.Get(218417);
                                FinalSql += StringTable.Get(218319);
                            }
                            FinalSql += JoinLiterals(218456, 218515, 218574);
                            #endregion angle 4
                        }
                        break;
                }

                // Runs whichever SQL the switch left in FinalSql; an Oracle error here lands in
                // the catch block, which logs that SQL.
                loVelmera.moDataadapter = new OracleDataAdapter(FinalSql, loVelmera.gcConn);
                loVelmera.moDataadapter.Fill(TableResult);

                // Compares the signed selection, so only exactly 1 or 3 get remarks.
                if (tnAngleselection == 1 || tnAngleselection == 3)
                {
                    // exprremarks accumulates one client's text across consecutive rows, and
                    // lcCurrentclientid remembers which client it belongs to. i is declared
                    // outside the loop because afterwards it equals the row count, so i - 1 is the
                    // last row.
                    string exprremarks = string.Empty;
                    string lcCurrentclientid = string.Empty;
                    int i = 0;
                    for (i = 0; i <= TableResult.Rows.Count - 1; i++)
                    {

                        // Rows with an empty value in column 219695 get no remarks and do not
                        // affect grouping.
                        if (string.IsNullOrEmpty(Convert.ToString(TableResult.Rows[i][StringTable.Get(219695)])) == false)
                        {
                            // The mode is fixed for the whole call, because it depends only on
                            // remarks row 0. A blank per-bill template gives every row a
                            // fixed-layout text; otherwise templates are filled and grouped by
                            // client.
                            if (loBillremarks.Rows.Count == 0 || (string.IsNullOrWhiteSpace(Convert.ToString(loBillremarks.Rows[0][StringTable.Get(219710)]))))
                            {
                                TableResult.Rows[i][StringTable.Get(219710)] = (StringTable.Get(219733) + Convert.ToString(TableResult.Rows[i][StringTable.Get(219744)]) + StringTable.Get(327) + lcRemarksseparator
                                    + StringTable.Get(219761) + Convert.ToString(TableResult.Rows[i][StringTable.Get(219812)]) + lcRemarksseparator
                                    + StringTable.Get(219841) + Convert.ToString(TableResult.Rows[i][StringTable.Get(219870)]).Trim() + StringTable.Get(327) + lcRemarksseparator
                                    + StringTable.Get(219889) + Convert.ToString(TableResult.Rows[i][StringTable.Get(219918)]).Trim() + StringTable.Get(327) + lcRemarksseparator
                                    + StringTable.Get(219937) + Convert.ToString(TableResult.Rows[i][StringTable.Get(219966)]).Trim() + StringTable.Get(327) + lcRemarksseparator
                                    + StringTable.Get(219989) + (Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220018)]) > 0 ? Convert.ToString(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220018)])) + StringTable.Get(220073) : Convert.ToString(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220041)])) + StringTable.Get(220064)) + StringTable.Get(327) + lcRemarksseparator
                                    + StringTable.Get(220082) + (Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220111)]) > 0 ? Convert.ToString(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220111)])) + StringTable.Get(220073) : Convert.ToString(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220128)])) + StringTable.Get(220064)) + StringTable.Get(327) + lcRemarksseparator)
                                    .Replace(StringTable.Get(220145), StringTable.Get(220148))
                                    .Replace(StringTable.Get(220157), StringTable.Get(220160))
                                    .Replace(StringTable.Get(220169), StringTable.Get(220172));
                            }
                            else
                            {

                                // A change of client id (column 219744) closes the previous
                                // client's text and opens a new one. Groups are formed only from
                                // consecutive rows, so the query's row order decides them.
                                if (lcCurrentclientid != Convert.ToString(TableResult.Rows[i][StringTable.Get(219744)]))
                                {
                                    // Skipped for the first client, which has no earlier text to
                                    // close.
                                    if (!string.IsNullOrEmpty(lcCurrentclientid))
                                    {

                                        // Closing a group: the footer template gets the trimmed
                                        // sender value. Its amount placeholder is then filled from
                                        // the previous row's column 220244: positive shows the
                                        // value with suffix 220073, negative shows the absolute
                                        // value of column 220274 with suffix 220064, and zero
                                        // shows entry 220297.
                                        exprremarks += Convert.ToString(loBillremarks.Rows[0][StringTable.Get(220181)]).Replace(StringTable.Get(220216), Convert.ToString(loSender.Rows[0][StringTable.Get(220223)]).Trim());

                                        if (Convert.ToDouble(TableResult.Rows[i - 1][StringTable.Get(220244)]) > 0) exprremarks = exprremarks.Replace(StringTable.Get(220267), Convert.ToString(TableResult.Rows[i - 1][StringTable.Get(220244)]).Trim() + StringTable.Get(220073));
                                        else if (Convert.ToDouble(TableResult.Rows[i - 1][StringTable.Get(220244)]) < 0) exprremarks = exprremarks.Replace(StringTable.Get(220267), Convert.ToString(System.Math.Abs(Convert.ToDouble(TableResult.Rows[i - 1][StringTable.Get(220274)]))).Trim() + StringTable.Get(220064));
                                        else exprremarks = exprremarks.Replace(StringTable.Get(220267), StringTable.Get(220297));

                                        // The finished text is stored on the previous row, the
                                        // last row of that client, with every '~' turned into '&'.
                                        TableResult.Rows[i - 1][StringTable.Get(219710)] = exprremarks.Replace('~', '&');
                                    }




                                    // Header template: if it contains token 220335, that token is
                                    // filled from column 220342; otherwise token 220359 is filled
                                    // with the client id.
                                    if (loBillremarks.Rows[0][StringTable.Get(220300)].ToString().IndexOf(StringTable.Get(220335)) >= 0)
                                    {
                                        exprremarks = Convert.ToString(loBillremarks.Rows[0][StringTable.Get(220300)]).Replace(StringTable.Get(220335), Convert.ToString(TableResult.Rows[i][StringTable.Get(220342)]).Trim());
                                    }
                                    else
                                    {
                                        exprremarks = Convert.ToString(loBillremarks.Rows[0][StringTable.Get(220300)]).Replace(StringTable.Get(220359), Convert.ToString(TableResult.Rows[i][StringTable.Get(219744)]).Trim());
                                    }

                                    // The header is ended with the separator and put through the
                                    // same three substitutions as the fixed layout. Assigning
                                    // rather than appending drops the previous client's text,
                                    // which has already been stored.
                                    exprremarks = (exprremarks.Replace(StringTable.Get(220364), Convert.ToString(TableResult.Rows[i][StringTable.Get(220369)]).Trim()) + lcRemarksseparator)
                                            .Replace(StringTable.Get(220145), StringTable.Get(220148))
                                            .Replace(StringTable.Get(220157), StringTable.Get(220160))
                                            .Replace(StringTable.Get(220169), StringTable.Get(220172));

                                    lcCurrentclientid = Convert.ToString(TableResult.Rows[i][StringTable.Get(219744)]);
                                }

                                // Every row, the first of a client included, appends one copy of
                                // the per-bill template. The Replace calls below run over the
                                // whole accumulated string, so any placeholder still left in it
                                // takes this row's values.
                                exprremarks += Convert.ToString(loBillremarks.Rows[0][StringTable.Get(219710)]);


                                // Same sign rule as the footer: the positive value with suffix
                                // 220073, the absolute value of column 220274 with suffix 220064,
                                // or entry 220297 for zero.
                                if (Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220244)]) > 0)
                                {
                                    exprremarks = exprremarks.Replace(StringTable.Get(220267), Convert.ToString(TableResult.Rows[i][StringTable.Get(220244)]).Trim() + StringTable.Get(220073));
                                }
                                else if (Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220244)]) < 0)
                                {
                                    exprremarks = exprremarks.Replace(StringTable.Get(220267), Convert.ToString(System.Math.Abs(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220274)]))).Trim() + StringTable.Get(220064));
                                }
                                else
                                {
                                    exprremarks = exprremarks.Replace(StringTable.Get(220267), StringTable.Get(220297));
                                }

                                // The sender value is inserted untrimmed here, unlike the trimmed
                                // value used for the footer.
                                exprremarks = exprremarks.Replace(StringTable.Get(220216), Convert.ToString(loSender.Rows[0][StringTable.Get(220223)]));

                                exprremarks = exprremarks.Replace(StringTable.Get(220388), Convert.ToString(TableResult.Rows[i][StringTable.Get(220395)]).Trim());

                                // For a negative value the absolute value of this same column is
                                // shown, so -40 gives "40" with suffix 220064, whereas placeholder
                                // 220267 takes its negative figure from column 220274.
                                if (Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220422)]) > 0)
                                {
                                    exprremarks = exprremarks.Replace(StringTable.Get(220453), Convert.ToString(TableResult.Rows[i][StringTable.Get(220422)]).Trim() + StringTable.Get(220073));
                                }
                                else if (Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220422)]) < 0)
                                {
                                    exprremarks = exprremarks.Replace(StringTable.Get(220453), Convert.ToString(System.Math.Abs(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220422)]))).Trim() + StringTable.Get(220064));
                                }
                                else
                                {
                                    exprremarks = exprremarks.Replace(StringTable.Get(220453), StringTable.Get(220297));
                                }

                                // The transaction date comes from the tdTransactiondate parameter,
                                // not from the row.
                                exprremarks = exprremarks.Replace(StringTable.Get(220460), tdTransactiondate.ToString(StringTable.Get(77000)));

                                exprremarks = exprremarks.Replace(StringTable.Get(220467), Convert.ToString(TableResult.Rows[i][StringTable.Get(219870)]).Trim());
                                exprremarks = exprremarks.Replace(StringTable.Get(220472), Convert.ToString(TableResult.Rows[i][StringTable.Get(219918)]).Trim());
                                exprremarks = exprremarks.Replace(StringTable.Get(220477), Convert.ToString(TableResult.Rows[i][StringTable.Get(219966)]).Trim());
                                exprremarks = exprremarks.Replace(StringTable.Get(220482), Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220018)]) > 0 ? Convert.ToString(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220018)])) + StringTable.Get(220073) : Convert.ToString(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220041)])) + StringTable.Get(220064));

                                // Convert.ToDateTime throws on a null or non-date value in column
                                // 219812, which ends in the catch block.
                                exprremarks = exprremarks.Replace(StringTable.Get(220487), Convert.ToDateTime(TableResult.Rows[i][StringTable.Get(219812)]).ToString(StringTable.Get(77000)));

                                // Optional amounts: a positive value is written after prefix
                                // 220497, so 25 gives prefix, "25" and a suffix. Otherwise the
                                // placeholder is replaced by an empty string, leaving no trace of
                                // a zero or negative amount.
                                exprremarks = exprremarks.Replace(StringTable.Get(220492), Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220111)]) > 0 ? StringTable.Get(220497) + Convert.ToString(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220111)])) + StringTable.Get(220073) : "");
                                exprremarks = exprremarks.Replace(StringTable.Get(220512), Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220128)]) > 0 ? StringTable.Get(220497) + Convert.ToString(Convert.ToDouble(TableResult.Rows[i][StringTable.Get(220128)])) + StringTable.Get(220064) : "");
                                exprremarks = exprremarks.Replace(StringTable.Get(220359), Convert.ToString(TableResult.Rows[i][StringTable.Get(219744)]).Trim());
                                exprremarks = exprremarks.Replace(StringTable.Get(220364), Convert.ToString(TableResult.Rows[i][StringTable.Get(220369)]).Trim());
                            }
                        }
                    }

                    // Closes the last open group onto row i - 1, the final row. In fixed-layout
                    // mode lcCurrentclientid stays empty, so this step is skipped. Unlike the
                    // close inside the loop, the amount here uses suffixes 220524 and 220517. For
                    // clients A, A, B, A's text lands on row 1 inside the loop and B's on row 2
                    // here.
                    if (TableResult.Rows.Count != 0 && !string.IsNullOrEmpty(lcCurrentclientid))
                    {
                        exprremarks += Convert.ToString(loBillremarks.Rows[0][StringTable.Get(220181)])
                                .Replace(StringTable.Get(220216), Convert.ToString(loSender.Rows[0][StringTable.Get(220223)]).Trim())
                                .Replace(StringTable.Get(220267), Convert.ToDouble(TableResult.Rows[i - 1][StringTable.Get(220244)]) > 0
                                    ? Convert.ToString(TableResult.Rows[i - 1][StringTable.Get(220244)]).Trim() + StringTable.Get(220524)
                                    : Convert.ToDouble(TableResult.Rows[i - 1][StringTable.Get(220244)]) < 0
                                    ? Convert.ToString(System.Math.Abs(Convert.ToDouble(TableResult.Rows[i - 1][StringTable.Get(220274)]))).Trim() + StringTable.Get(220517)
                                    : StringTable.Get(220297)
                                );
                        TableResult.Rows[i - 1][StringTable.Get(219710)] = exprremarks.Replace('~', '&');
                    }

                }

                // On success gcErrormessage carries entry 581 followed by the row count rather
                // than an error.
                loVelmera.gcErrormessage = StringTable.Get(581) + TableResult.Rows.Count.ToString();

                // Closed here and disposed again in the finally block; both lookup tables are
                // released, because only TableResult leaves the method.
                if (loVelmera.gcConn.State == ConnectionState.Open) loVelmera.gcConn.Close();


                loSender?.Dispose();
                loSender = null;
                loBillremarks?.Dispose();
                loBillremarks = null;

                return TableResult;




            }
            catch (Exception loerr)
            {
                // Takes a line number from the stack trace for the message. The pattern from entry
                // 1796 must occur past index 0, and the digits after it and a space are captured;
                // otherwise the line part stays empty.
                string lcLinenumber = string.Empty;
                if (Regex.IsMatch(loerr.StackTrace, StringTable.Get(1796)))
                {
                    if (Regex.Match(loerr.StackTrace, StringTable.Get(1796)).Index > 0)
                    {
                        lcLinenumber = Regex.Match(loerr.StackTrace, StringTable.Get(1796) + @" (\d+)").Groups[1].Value;
                    }
                }
                loVelmera.gcErrormessage = "Error " + loerr.Message + System.Environment.NewLine + "Methodname " + MethodBase.GetCurrentMethod().Name + " \n\r" + lcLinenumber;
                if (loVelmera.gcConn.State == ConnectionState.Open) loVelmera.gcConn.Close();
                // The log receives the method name, the stack trace, the message, the firm number,
                // the user id joined with the login IP address, and FinalSql as it stood when the
                // exception was thrown.
                loVelmera.WriteToErrorLog(MethodBase.GetCurrentMethod().Name, loerr.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, FinalSql);
                return null;
            }
            finally
            {
                // Runs on every exit, including the early returns, so loVelmera.gcConn is null
                // afterwards and must be replaced before another query method is called.
                loVelmera.moDataadapter?.Dispose();
                loVelmera.moDataadapter = null;
                loVelmera.gcConn?.Dispose();
                loVelmera.gcConn = null;
            }
        }
    }
}
