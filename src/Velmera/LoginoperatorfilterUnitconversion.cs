/*
 * Builds SQL condition text that limits a query to the branches, and optionally the relation or
 * subledger codes, that the logged-in operator may see. It also converts quantities between
 * trading units and measurement units in both directions. Loginoperatorfilter reads session state
 * held on the class (gcBranchid, gnSubho, gaSubbranchho, gaSubbranchcode and the gn...filter
 * flags) and returns text that the caller appends to its own SQL, quoting every value it embeds
 * through SqlQuote. Qtytounitconversion and UnittoQtyconversion share one switch layout, and each
 * formula in the second is the inverse of the matching one in the first, apart from rounding. Both
 * conversions clear gcErrormessage on success. On an exception they fill gcErrormessage, close
 * gcConn if it is open, log through WriteToErrorLog and return 0.
 */
using System;
using Oracle.ManagedDataAccess.Client;


namespace Velmera
{
    public partial class ldclasslibrary
    {

        /// <summary>
        /// Turns a value into an Oracle string literal: null becomes '' and each embedded single
        /// quote is doubled, so AB'C becomes 'AB''C'.
        /// </summary>
        private static string SqlQuote(string tcValue)
        {
            return "'" + (tcValue ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        /// Returns an empty string unless the operator's branch id starts with B and is not LDKCBO.
        /// With gnSubho set, it lists the sub-branches from gaSubbranchho and may append a second
        /// group on relation or subledger codes. Otherwise it compares the field to gcBranchcode
        /// alone. llAndcondition only decides whether the first group is prefixed with AND.
        /// </summary>
        public string Loginoperatorfilter(string tcTablename, string tcFieldname, Int32 tnSoftwaretype, bool llAndcondition)
        {
            // Holds the branch part, while lcFiltercondition1 holds the optional code part; the
            // two are joined on return.
            string lcFiltercondition = string.Empty;
            string lcFiltercondition1 = string.Empty;
            // gcBranchid must be non-empty here, since Substring(0, 1) throws on an empty string.
            if ((gcBranchid.Substring(0, 1) == "B"))
            {
                if ((gcBranchid != "LDKCBO"))
                {
                    if ((gnSubho == 1))
                    {
                        lcFiltercondition = llAndcondition ? " AND ( " : " ( ";
                        // Up to 75 sub-branches, or any count when gnIndividuallogin is 1, are
                        // written out as an OR chain. Larger sets are resolved in the database by
                        // the GET_SUBBRANCH table function instead.
                        if (gaSubbranchho.Length <= 75 || gnIndividuallogin == 1)
                        {
                            // Trace with table T, field F, llAndcondition true and entries b1, B2
                            // and an empty one: the loop yields " AND ( UPPER(T.F) = 'b1' OR
                            // UPPER(T.F) = 'B2' )". A blank entry after a filled one ends the
                            // list, so blank slots and anything after them are not emitted.
                            for (int i = 0; (i <= (gaSubbranchho.Length - 1)); i++)
                            {
                                // The column is upper-cased, but the array value is only trimmed,
                                // so its case is used as stored.
                                lcFiltercondition = lcFiltercondition + "UPPER(" + tcTablename + "." + tcFieldname + ") = " + SqlQuote(gaSubbranchho[i].Trim());

                                // The separator depends on the next entry: OR if it has text, or
                                // the closing parenthesis plus break if it is blank.
                                if (i + 1 <= (gaSubbranchho.Length - 1))
                                {
                                    if (gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcFiltercondition = lcFiltercondition + " OR ";
                                    }
                                    else
                                    {
                                        lcFiltercondition = lcFiltercondition + " )";
                                        break;
                                    }
                                }


                            }
                        }
                        else
                        {
                            // Takes the allowed sub-branches from GET_SUBBRANCH for the current
                            // firm and user, reading its SCALAR_EMB column, then closes the
                            // parenthesis opened by the prefix.
                            lcFiltercondition = lcFiltercondition + "UPPER(" + tcTablename + "." + tcFieldname + ") IN ";
                            lcFiltercondition = lcFiltercondition + " ( SELECT SCALAR_EMB FROM TABLE (GET_SUBBRANCH(" + SqlQuote(gcFirmnumber) + "," + SqlQuote(gcUserid) + ")))";
                            lcFiltercondition = lcFiltercondition + " )";
                        }

                        // The code group is added only when at least one code-level flag is on and
                        // tnSoftwaretype is non-zero. A type of 1 filters RELATION columns, and
                        // any other non-zero type filters SUBLEDGER columns. The group always
                        // starts with AND, whatever llAndcondition says, because it follows the
                        // branch group.
                        if ((gnFamilyfilter == 1 || gnSubFamilyfilter == 1 || gnDealerfilter == 1 || gnTeamleaderfilter == 1 || gnIntroducerfilter == 1 || gnRelationshipfilter == 1 || gnCurDealerfilter == 1 || gnCrossdealerfilter == 1) && (tnSoftwaretype != 0))
                        {
                            // codeIndex is not declared in this method, so the loop advances a
                            // member of the class rather than a local.
                            codeIndex = 0;
                            lcFiltercondition1 = lcFiltercondition1 + " AND ( ";
                            for (codeIndex = 0; (codeIndex <= gaSubbranchcode.Length - 1); codeIndex++)
                            {


                                // The first flag set wins, in the order family, subfamily, dealer,
                                // current dealer, team leader, introducer, cross dealer. The final
                                // else is reached when only gnRelationshipfilter is set.
                                if (tnSoftwaretype == 1)
                                {
                                    if (gnFamilyfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " RELATION.RELFAMILYCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);

                                    }
                                    else if (gnSubFamilyfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " RELATION.RELSUBFAMILYCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else if (gnDealerfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " RELATION.RELDEALERCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else if (gnCurDealerfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " RELATION.RELCURDEALERCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else if (gnTeamleaderfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " RELATION.RELTEAMLEADCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else if (gnIntroducerfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " RELATION.RELINTRODCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else if (gnCrossdealerfilter == 1)
                                    {
                                        // Cross dealer matches a code held either as dealer or as
                                        // current dealer, so each entry adds two comparisons
                                        // joined by OR inside the group.
                                        lcFiltercondition1 = lcFiltercondition1 + " RELATION.RELDEALERCODE = " + SqlQuote(gaSubbranchcode[codeIndex]) + " OR RELATION.RELCURDEALERCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " RELATION.RELRELATIONCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }


                                    if ((codeIndex + 1 > (gaSubbranchcode.Length - 1)))
                                    {
                                        continue;
                                    }
                                    // As with the branch list, a blank next code closes the group
                                    // and stops the loop, so codes after the first blank are
                                    // skipped.
                                    if (gaSubbranchcode[codeIndex + 1].Trim() != string.Empty)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " OR ";
                                    }
                                    else
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " )";
                                        break;
                                    }
                                }
                                else
                                {
                                    // Same flag order as above, applied to SUBLEDGER columns.
                                    if (gnFamilyfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " SUBLEDGER.FAMILYCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);

                                    }
                                    else if (gnSubFamilyfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " SUBLEDGER.SUBFAMILYCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else if (gnDealerfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " SUBLEDGER.DEALERCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else if (gnCurDealerfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " SUBLEDGER.CURDEALERCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);


                                    }
                                    else if (gnTeamleaderfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " SUBLEDGER.TEAMLEADCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else if (gnIntroducerfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " SUBLEDGER.INTRODCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else if (gnCrossdealerfilter == 1)
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " SUBLEDGER.DEALERCODE = " + SqlQuote(gaSubbranchcode[codeIndex]) + " OR SUBLEDGER.CURDEALERCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }
                                    else
                                    {
                                        lcFiltercondition1 = lcFiltercondition1 + " SUBLEDGER.RELATIONCODE = " + SqlQuote(gaSubbranchcode[codeIndex]);
                                    }

                                    // The bound is checked first so that the lookahead at
                                    // codeIndex + 1 stays inside the array.
                                    if ((codeIndex + 1 <= (gaSubbranchcode.Length - 1)))
                                    {
                                        if (gaSubbranchcode[codeIndex + 1].Trim() != string.Empty)
                                        {
                                            lcFiltercondition1 = lcFiltercondition1 + " OR ";
                                        }
                                        else
                                        {
                                            lcFiltercondition1 = lcFiltercondition1 + " )";
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // A single-branch operator gets one equality with no UPPER on the column;
                        // with table T, field F and branch code X1 the result is " AND T.F ='X1'".
                        if (llAndcondition)
                        {
                            lcFiltercondition = " AND " + tcTablename + "." + tcFieldname + " =" + SqlQuote(gcBranchcode);
                        }
                        else
                        {
                            lcFiltercondition = " " + tcTablename + "." + tcFieldname + " =" + SqlQuote(gcBranchcode);
                        }
                    }
                }
            }
            // When the branch test fails, both parts are still empty and the caller gets an empty
            // string.
            return lcFiltercondition + lcFiltercondition1;
        }
        /// <summary>
        /// Converts a quantity into units using the pair of unit codes and tnBaseunit. The pair
        /// picks a formula, and a pair with no case, such as trading unit B with measurement unit
        /// S, returns 0.
        /// </summary>
        public double Qtytounitconversion(double tnQuantity, string tcUnitofTrading, string tcUnitofmeasurement, double tnBaseunit, string tcOperationtype)
        {
            try
            {
                double lnUnitconversion = 0;

                // Both codes are trimmed before matching. A null code throws here, ends in the
                // catch and gives 0.
                switch (tcUnitofTrading.Trim())
                {
                    case "B":

                        switch (tcUnitofmeasurement.Trim())
                        {
                            case "B":

                                // Example: 5 with base unit 200 gives 5 * 200 / 1000 = 1, and
                                // UnittoQtyconversion turns 1 back into 5.
                                lnUnitconversion = tnQuantity * tnBaseunit / 1000;

                                break;

                            case "20":
                                lnUnitconversion = tnQuantity * tnBaseunit / 10;
                                break;

                        }

                        break;

                    case "S":

                        switch (tcUnitofmeasurement.Trim())
                        {
                            case "B":

                                // Scales by the base unit, then divides by the fixed factor 1.7;
                                // for example, 17 with base unit 1 gives 10.
                                lnUnitconversion = tnQuantity * tnBaseunit / 1.7;

                                break;

                            case "1000":
                                lnUnitconversion = tnQuantity * tnBaseunit / 500;
                                break;

                            case "EV_PLANTER_DELHI":
                                // These two cases ignore tnBaseunit and round to a whole number
                                // using Math.Round's default to-even rule. For example, 170 gives
                                // 37.3242, which rounds to 37.
                                lnUnitconversion = Math.Round(tnQuantity * 37.3242 / 170, 0);
                                break;

                            case "EV_DIABAN":
                                lnUnitconversion = Math.Round(tnQuantity * 355.62 / 170, 0);
                                break;

                            case "S":
                                // The same unit on both sides divides by the base unit, so 100
                                // with base unit 25 gives 4. A base unit of 0 yields Infinity or
                                // NaN under double arithmetic instead of throwing, so that case
                                // does not reach the catch.
                                lnUnitconversion = tnQuantity / tnBaseunit;
                                break;

                        }
                        break;

                    case "C":

                        switch (tcUnitofmeasurement.Trim())
                        {
                            case "20":
                                lnUnitconversion = tnQuantity * tnBaseunit / 1000;
                                break;

                            case "C":
                                lnUnitconversion = tnQuantity / tnBaseunit;
                                break;

                        }
                        break;

                    case "QTL":
                        if ((tcUnitofmeasurement.Trim() == "QTL"))
                        {
                            // Example: 2 with base unit 2100 gives 2 * 2100 / 4200 = 1.
                            lnUnitconversion = tnQuantity * tnBaseunit / 4200;
                        }

                        break;

                    case "BALE":
                        if ((tcUnitofmeasurement.Trim() == "BALE"))
                        {
                            lnUnitconversion = tnQuantity / tnBaseunit;
                        }

                        break;

                    case "SD":
                        if ((tcUnitofmeasurement.Trim() == "SD"))
                        {
                            lnUnitconversion = tnQuantity / tnBaseunit;
                        }

                        break;



                    default:

                        // Any other trading unit multiplies by the base unit only when it exceeds
                        // 1. So 3 with base unit 10 gives 30, while with 0, 1 or 0.5 the result
                        // stays 3.
                        lnUnitconversion = tnQuantity * (tnBaseunit > 1 ? tnBaseunit : 1);

                        break;

                }
                // Cleared on success, so callers that check it after the call see no error left
                // over from an earlier failure.
                gcErrormessage = "";
                return lnUnitconversion;

            }
            catch (System.Exception err)
            {

                // The line number stays 0 when the stack trace carries no file and line
                // information.
                Int32 lnLineNo = 0;

                // Takes the number from the first ".cs:line N" in the stack trace, which is the
                // innermost frame that has source information.
                if (System.Text.RegularExpressions.Regex.IsMatch(err.StackTrace, @"\b[.]cs:line.."))
                {
                    if (System.Text.RegularExpressions.Regex.Match(err.StackTrace, @"\b[.]cs:line..").Index > 0)
                    {
                        lnLineNo = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(err.StackTrace, @"\b[.]cs:line (\d+)").Groups[1].Value);
                    }
                }
                // Combines the exception text, this method's name and the line number found above.
                gcErrormessage = "ERROR - " + err.Message + System.Environment.NewLine + "FUNCTION#: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " LINENO#: " + lnLineNo.ToString();
                // The shared connection gcConn is left closed after a failed conversion.
                if (gcConn.State == System.Data.ConnectionState.Open)
                {
                    gcConn.Close();
                }
                // The user id and login address are joined into one argument.
                WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, err.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, "");


                // 0 is also a normal result for unmatched unit pairs, so only gcErrormessage tells
                // a failure apart.
                return 0;
            }

        }
        /// <summary>
        /// Reverses Qtytounitconversion, turning units back into a quantity. It uses the same
        /// unit-pair cases and the same error handling, and unmatched pairs again give 0.
        /// </summary>
        public double UnittoQtyconversion(double tnQuantity, string tcUnitofTrading, string tcUnitofmeasurement, double tnBaseunit, string tcOperationtype)
        {
            try
            {
                double lnUnitconversion = 0;

                switch (tcUnitofTrading.Trim())
                {
                    case "B":

                        switch (tcUnitofmeasurement.Trim())
                        {
                            case "B":

                                // Example: 1 with base unit 200 gives 1 * 1000 / 200 = 5, the
                                // inverse of the forward example.
                                lnUnitconversion = tnQuantity * 1000 / tnBaseunit;

                                break;

                            case "20":
                                lnUnitconversion = tnQuantity * 10 / tnBaseunit;
                                break;

                        }

                        break;

                    case "S":

                        switch (tcUnitofmeasurement.Trim())
                        {
                            case "B":

                                lnUnitconversion = tnQuantity * 1.7 / tnBaseunit;

                                break;

                            case "1000":
                                lnUnitconversion = tnQuantity * 500 / tnBaseunit;
                                break;

                            case "EV_PLANTER_DELHI":
                                // Rounded as in the forward direction, so a round trip can drift:
                                // 37 gives about 168.52, which rounds to 169, not 170.
                                lnUnitconversion = Math.Round(tnQuantity * 170 / 37.3242, 0);
                                break;

                            case "EV_DIABAN":
                                lnUnitconversion = Math.Round(tnQuantity * 170 / 355.62, 0);
                                break;

                            case "S":
                                // The same unit on both sides multiplies back, so 4 with base unit
                                // 25 gives 100.
                                lnUnitconversion = tnQuantity * tnBaseunit;
                                break;

                        }
                        break;

                    case "C":

                        switch (tcUnitofmeasurement.Trim())
                        {
                            case "20":
                                lnUnitconversion = tnQuantity * 1000 / tnBaseunit;
                                break;

                            case "C":
                                lnUnitconversion = tnQuantity * tnBaseunit;
                                break;

                        }
                        break;

                    case "QTL":
                        if ((tcUnitofmeasurement.Trim() == "QTL"))
                        {
                            // Example: 1 with base unit 2100 gives 4200 / 2100 = 2.
                            lnUnitconversion = tnQuantity * 4200 / tnBaseunit;
                        }

                        break;

                    case "BALE":
                        if ((tcUnitofmeasurement.Trim() == "BALE"))
                        {
                            lnUnitconversion = tnQuantity * tnBaseunit;
                        }

                        break;

                    case "SD":
                        if ((tcUnitofmeasurement.Trim() == "SD"))
                        {
                            lnUnitconversion = tnQuantity * tnBaseunit;
                        }

                        break;



                    default:

                        // Divides by the base unit only when it exceeds 1, mirroring the forward
                        // default, so 30 with base unit 10 gives 3.
                        lnUnitconversion = tnQuantity / (tnBaseunit > 1 ? tnBaseunit : 1);

                        break;

                }
                gcErrormessage = "";
                return lnUnitconversion;

            }
            catch (System.Exception err)
            {

                // This catch block matches the one in Qtytounitconversion; GetCurrentMethod puts
                // this method's own name in the message and the log.
                Int32 lnLineNo = 0;

                if (System.Text.RegularExpressions.Regex.IsMatch(err.StackTrace, @"\b[.]cs:line.."))
                {
                    if (System.Text.RegularExpressions.Regex.Match(err.StackTrace, @"\b[.]cs:line..").Index > 0)
                    {
                        lnLineNo = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(err.StackTrace, @"\b[.]cs:line (\d+)").Groups[1].Value);
                    }
                }
                gcErrormessage = "ERROR - " + err.Message + System.Environment.NewLine + "FUNCTION#: " + System.Reflection.MethodBase.GetCurrentMethod().Name + " LINENO#: " + lnLineNo.ToString();
                if (gcConn.State == System.Data.ConnectionState.Open)
                {
                    gcConn.Close();
                }
                WriteToErrorLog(System.Reflection.MethodBase.GetCurrentMethod().Name, err.StackTrace, gcErrormessage, gcFirmnumber, gcUserid + gcLoginipaddress, "");


                return 0;
            }

        }


    }
}
