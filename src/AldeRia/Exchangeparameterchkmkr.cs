/*
 * Reads exchange parameter rows for one firm and financial year from an Oracle database and
 * returns them as a DataTable, or returns null on failure. It uses the open connection and adapter
 * slot held by the passed-in Velmera object. The absolute value of tnAngleselection picks the
 * query. Selection 1 first counts matching EXCHANGE or DB FIELD parameters for the given code,
 * then runs either a long assembled query or a fallback projection, and pads an empty result with
 * one default row. Selection 2 runs a firm-and-year query and treats an empty result as an error.
 * Every exit writes a message to gcErrormessage, and every path past the first guard closes the
 * connection, so callers must open gcConn before each call.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Reflection;
using BLL;
using Oracle.ManagedDataAccess.Client;
using System.Data.Common;
using System.Resources;
using EmbeddedAssemblies;

namespace AldeRia
{
    public partial class ldclasslibrary : BllDisposable
    {
        /// <summary>
        /// The result is null whenever a guard, an empty selection-2 result or an exception stops
        /// the work, and loVelmera.gcErrormessage then holds the reason. Because the switch uses
        /// Math.Abs, a value of -2 behaves exactly like 2. Selection values other than 1 and 2 fall
        /// through the switch and return an empty, column-less table.
        /// </summary>
        public DataTable getExchangeparameterchkmkr(int tnAngleselection,int tnDatasessionid, string tcMainstring, string tcSubstring, string tcBackend,
                                       string tcDbfalias, string tcExchangecode, string tcOperation, Velmera.ldclasslibrary loVelmera)
        {
            // Declared outside the try so the catch block can send the SQL text built so far to
            // the error log. That text is empty if the failure happens before any query is
            // assembled.
            string lcSqlstring = string.Empty;
            DataTable loDatatable;

            try
            {
                // Precondition: the caller must have opened gcConn. This early return leaves the
                // connection untouched, because it is not open anyway.
                if (loVelmera.gcConn.State != System.Data.ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = " Connection is already closed by programmer(jdoe), resolution : kindly open the connection before you call the function";
                    return null;
                }
                
                                    
                // Rejects a 32-bit process running on a 64-bit OS. The connection is closed before
                // returning so that the failed call does not leave it open.
                if (System.Environment.Is64BitOperatingSystem == true && System.Environment.Is64BitProcess == false)
                {
                    loVelmera.gcErrormessage = " You are tyring to use x86 type Cursor for x64 based operating system - Ldclasslibrary (jdoe)";
                    if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }

                    return null;
                }       

                // Firm and year come from the Velmera object, not from the method arguments. Each
                // value spliced into SQL literals below is first passed through EscapeSqlLiteral.
                // The raw tcExchangecode and tcOperation are still used later, but only as DataRow
                // values, not as SQL text.
                string lcFirmnumber = EscapeSqlLiteral(loVelmera.gcFirmnumber);
                string lcFinancialyear = EscapeSqlLiteral(loVelmera.gcFinancialyear);
                string lcExchangecode = EscapeSqlLiteral(tcExchangecode);
                string lcOperation = EscapeSqlLiteral(tcOperation);

                // Created before the switch so that an unmatched selection value yields an empty
                // table instead of null.
                loDatatable = new DataTable();
                switch (Math.Abs(tnAngleselection))
                {
                    case 1:
                        // A separate table holds the count query, so the main result table is only
                        // filled once.
                        DataTable loParametercount = new System.Data.DataTable();
                        lcSqlstring = string.Empty;
                        // Counts distinct XPARAMETER_CODE values for this firm, year and parameter
                        // code whose master type is EXCHANGE or DB FIELD. The count decides which
                        // query selection 1 runs next.
                        lcSqlstring = " SELECT COUNT(DISTINCT XPARAMETERMASTER.XPARAMETER_CODE) AS FOUND FROM PARAMETERMASTER " +
                                      " INNER JOIN XPARAMETERMASTER ON XPARAMETERMASTER.PARAMETER_CODE = PARAMETERMASTER.PARAMETER_CODE " +
                                      " WHERE (XPARAMETERMASTER.FIRM_CODE ='" + lcFirmnumber + "') AND	XPARAMETERMASTER.YEAR_CODE ='" + lcFinancialyear + "' " +
                                      " AND	XPARAMETERMASTER.PARAMETER_CODE ='" + lcExchangecode + "'" +
                                      " AND	PARAMETERMASTER.PARAMETER_TYPE IN('EXCHANGE', 'DB FIELD')";


                        // Each query replaces loVelmera.moDataadapter, so after the call the
                        // object keeps the adapter of the last query run.
                        loVelmera.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstring, loVelmera.gcConn);
                        loVelmera.moDataadapter.Fill(loParametercount);
                       
                        // A COUNT query always returns exactly one row, so Rows[0] exists. A
                        // nonzero count picks the assembled query; zero picks the fallback
                        // projection below.
                        if (Convert.ToInt32(loParametercount.Rows[0]["FOUND"]) != 0)
                        {
                            lcSqlstring = string.Empty;
                            // The query text is built by concatenating stored fragments in exactly
                            // this order. Reordering or dropping an index changes the SQL.
                            foreach (int lnPart in new int[] {
                                         242426, 242551, 242771, 242911, 243030, 243145, 243268, 243400, 243532, 243662,
                                         243763, 243884, 244003, 244122, 244223, 244342, 244502, 244634, 244778, 244922,
                                         245039, 245156, 245261, 245411, 245508, 245642, 245767, 245872, 245977, 246090,
                                         246258, 246400, 246509, 246618, 246786, 246928, 247072, 247187, 247345, 247505,
                                         247655, 247756, 247920, 248052, 248228, 248388, 248544, 248700, 248836, 248978,
                                         249093, 249212, 249380, 249568, 249756, 249902, 250032, 250234, 250329, 250461,
                                         250584, 250707, 250826, 250966, 251106, 251242, 251410, 251509, 251697, 251800,
                                         251909, 252018, 252127, 252236, 252345, 252477, 252609, 252732, 252868, 253002,
                                         253178, 253277, 253457, 253584, 253764, 253883, 254010, 254146, 254290, 254434,
                                         254582, 254718, 254833, 254944, 255096, 255215, 255351, 255478, 255630, 255778,
                                         255930, 256102, 256258, 256434, 256561, 256729, 256873, 257041, 257156, 257283,
                                         257435, 257530, 257662, 257789, 257925, 258028, 258131, 258254, 258365, 258492,
                                         258599 })
                            {
                                lcSqlstring = lcSqlstring + StringTable.Get(lnPart);
                            }
                            // Each escaped value is followed by a closing quote, so the fragment
                            // before it must end by opening the literal. Firm, year and exchange
                            // code are appended in that order.
                            lcSqlstring = lcSqlstring + StringTable.Get(258716) + lcFirmnumber + "'";
                            lcSqlstring = lcSqlstring + StringTable.Get(242199) + lcFinancialyear + StringTable.Get(242098) + lcExchangecode + "'";
                            // The closing fragment is appended after the exchange code filter,
                            // which finishes the statement.
                            lcSqlstring = lcSqlstring + StringTable.Get(258940);
                        }
                        else
                        {
                            // The fallback matches B.PARAMETER_TYPE against the exchange code, not
                            // PARAMETER_CODE. EXCHANGE_CODE_LINKED_WITH prefixes 'CUR ' when the
                            // lowercased type is local or foreign currency, so 'Local Currency'
                            // becomes 'CUR Local Currency'. Operation, exchange code and year are
                            // echoed as literals. Every other column is a constant placeholder:
                            // empty strings, zeros, 'N', or 1 for IS_EWAYCHECK and
                            // IS_FULLEGSTVALIDATE.
                            lcSqlstring = string.Empty;
                            lcSqlstring = " SELECT CASE WHEN lower(B.PARAMETER_TYPE) IN ('local currency','foreign currency') THEN 'CUR ' || B.PARAMETER_TYPE ELSE B.PARAMETER_TYPE " +
                                          " END AS EXCHANGE_CODE_LINKED_WITH, B.PARAMETER_TYPE AS EXCHANGE_NAME, 'N' AS EXCHANGE_CODE_USED_IN, '" + lcOperation + "' AS OPERATION," +
                                          " '" + lcExchangecode + "' AS FROM_EXCHANGE_CODE, '" + lcFinancialyear + "' AS FROM_YEAR_CODE," +
                                          " B.PARAMETER_CODE FROM_EXCHANGE_MASTER_CODE, B.PARAMETER_NAME FROM_EXCHANGE_MASTER_NAME, '' TO_EXCHANGE_CODE," +
                                          " '' TO_YEAR_CODE, 0 AS TO_EXCHANGE_MASTER_CODE, '' AS TO_EXCHANGE_MASTER_NAME, 0 AS CASH_NO, '' FROM_EXCHANGE_INDICATOR," +
                                          " '' FROM_EXCHANGE_CUSTOMER_CODE, '' FROM_EXCHANGE_CUSTOMER_NAME, 0 FROM_EXCHANGE_TYPECODE, '' FROM_EXCHANGE_TYPENAME," +
                                          " '' FROM_EXCHANGE_CHEQUE_DATE, '' FROM_EXCHANGE_CHEQUE_NO, '' FROM_EXCHANGE_CHEQUE_BANK, '' FROM_EXCHANGE_CRDRJV_TYPE," +
                                          " 0 FROM_INWORDSCURR_CODE, '' FROM_INWORDSCURR_NAME, '' FROM_INWORDSCURR_PREFIX, '' FROM_INWORDSCURR_SUFFIX, 0 FROM_INWORDSCURR_DECIMALS," +
                                          " 0 FROM_RATE, '' FROM_ROFF_INDICATOR, '' TO_EXCHANGE_INDICATOR, '' TO_EXCHANGE_CUSTOMER_CODE, '' TO_EXCHANGE_CUSTOMER_NAME," +
                                          " 0 TO_EXCHANGE_TYPECODE, '' TO_EXCHANGE_TYPENAME, '' TO_EXCHANGE_CHEQUE_DATE, '' TO_EXCHANGE_CHEQUE_NO, '' TO_EXCHANGE_CHEQUE_BANK," +
                                          " '' TO_EXCHANGE_CRDRJV_TYPE, 0 TO_INWORDSCURR_CODE, '' TO_INWORDSCURR_NAME, '' TO_INWORDSCURR_PREFIX, '' TO_INWORDSCURR_SUFFIX," +
                                          " 0 TO_INWORDSCURR_DECIMALS, 0 TO_RATE, '' TO_ROFF_INDICATOR, '' TRAN_CODE, 0 TAXGROUP_AMOUNT, '' BO_TO_EXCHANGE_MASTER_TYPENAME,0 AS TO_INWORDSCURR_RATE," +
                                          " '' AS TO_INWORDSCURR_BASERATE, '' AS TO_EXCHANGE_LOCATION_CODE, '' AS TO_EXCHANGE_LOCATION_NAME, 0 AS TO_EXCHANGE_LOCATION_TYPECODE," +
                                          " '' AS TO_EXCHANGE_LOCATION_TYPENAME, '' TO_EXCHANGE_COMPANY_CODE, '' AS TO_EXCHANGE_COMPANY_NAME, 0 AS TO_EXCHANGE_COMPANY_TYPECODE, " +
                                          " '' AS TO_EXCHANGE_COMPANY_TYPENAME, '' AS EXCHANGE_TRAN_CODE, '' AS EXCHANGE_TRAN_REFERENCE, '' AS TO_EXCHANGE_CLASS_CODE, '' AS TO_EXCHANGE_CLASS_NAME," +
                                          " 0 TO_EXCHANGE_CLASS_TYPECODE, '' AS TO_EXCHANGE_CLASS_TYPENAME, '' AS TO_EXCHANGE_ASSETGROUP_CODE,'' AS TO_EXCHANGE_ASSETGROUP_NAME, " +
                                          " 0 AS TO_EXCHANGE_ASSETGROUP_TYPECODE, '' AS TO_EXCHANGE_ASSETGROUP_TYPENAME, '' AS TO_EXCHANGE_SUBCLASS_CODE, " +
                                          " '' AS TO_EXCHANGE_SUBCLASS_NAME, 0 AS TO_EXCHANGE_SUBCLASS_TYPECODE, '' AS TO_EXCHANGE_SUBCLASS_TYPENAME," +
                                          " '' AS TO_EXCHANGE_ORDER_NO, '' AS TO_EXCHANGE_REFERENCE_NO, '' AS TO_EXCHANGE_SERVICE_NO, '' AS TO_EXCHANGE_BRANCH_CODE, " +
                                          " '' AS TO_EXCHANGE_BRANCH_NAME, 0 AS TO_EXCHANGE_BRANCH_TYPECODE, '' AS TO_EXCHANGE_BRANCH_TYPENAME, 0 FROM_EXCHANGE_MASTER_TYPECODE," +
                                          " '' FROM_EXCHANGE_MASTER_TYPENAME, 0 TO_EXCHANGE_MASTER_TYPECODE, '' AS TO_EXCHANGE_MASTER_TYPENAME,0 AS TAX_RATE," +
                                          " '' TAX_CALCULATION, '' TO_EXCHANGE_COSTCODE, '' TO_EXCHANGE_COSTNAME, 0 AS TO_EXCHANGE_COSTTYPECODE, '' AS TO_EXCHANGE_COSTTYPENAME," +
                                          " '' FROM_EXCHANGE_COMPANY_CODE, '' FROM_EXCHANGE_COMPANY_NAME, 0 AS FROM_EXCHANGE_COMPANY_TYPECODE, '' AS FROM_EXCHANGE_COMPANY_TYPENAME, " +
                                          " '' AS FROM_EXCHANGE_POTRAN_TYPE,'' AS FROM_EXCHANGE_POTRAN_DELIVERY_DATE,'' AS FROM_EXCHANGE_POTRAN_CATEGORY,'' AS FROM_EXCHANGE_POTRAN_ORDERNO,'' AS FROM_EXCHANGE_POTRAN_ORDERDATE,'' AS TO_EXCHANGE_POTRAN_TYPE," +
                                          " '' AS TO_EXCHANGE_POTRAN_DELIVERY_DATE,'' AS TO_EXCHANGE_POTRAN_CATEGORY,'' AS TO_EXCHANGE_POTRAN_ORDERNO,'' AS TO_EXCHANGE_POTRAN_ORDERDATE," +
                                          " 0 AS MEMBERSHIP_CODE, '' AS MEMBERSHIP_NAME, '' AS MEMBERSHIP_ID, '' AS MEMBERSHIP_BARCODE, 0 AS MEMBERSHIP_PROCESS_YEAR_CODE," +
                                          " 0 AS MEMBERSHIP_TYPE_CODE, '' AS MEMBERSHIP_TYPE_NAME, '' AS MEMBERSHIP_FROM_DATE, '' AS MEMBERSHIP_TO_DATE, '' AS MEMBERSHIP_ACTIVE," +
                                          " '' AS MEMBERSHIP_INCHARGE_CODE, '' AS MEMBERSHIP_INCHARGE_NAME, 0 AS MEMBERSHIP_POINT_OPENING, 0 AS MEMBERSHIP_POINT_PURCHASE," +
                                          " 0 AS MEMBERSHIP_POINT_SALES, 0 AS MEMBERSHIP_POINT_ENCASH_ACHIEVED, 0 AS MEMBERSHIP_POINT_REDEEM, 0 AS MEMBERSHIP_POINT_EARNED," +
                                          " '' AS CASH_EXCHANGE_NO, '' AS FROM_EXCHANGE_POTRAN_TITLE, '' AS TO_EXCHANGE_POTRAN_TITLE, 0 AS ENGLISH_INDICATOR, " +
                                          " 0 AS INPUT_GST_PERC, 0 AS IS_PURE_EXEMPT_TAXGROUP, 'N' AS MASTER_TYPE_1000,  'N' AS MASTER_TYPE_2000,  'N' AS MASTER_TYPE_3000," +
                                          " 'N' AS MASTER_TYPE_4000, 'N' AS MASTER_TYPE_5000, 'N' AS MASTER_TYPE_6000, 'N' AS MASTER_TYPE_7000, 'N' AS MASTER_TYPE_8000, " +
                                          " 'N' AS MASTER_TYPE_9000, 0 AS OUTPUT_GST_PERC , '' EXCHANGE_COPYSOURCE , '' BO_GST_CATEGORY_CODE , '' BO_GST_CATEGORY_NAME," +
                                          " 1 IS_EWAYCHECK , 1 IS_FULLEGSTVALIDATE , '' EXCHANGE_S2S_REF_ORDERPREFIX, '' EXCHANGE_S2S_REF_ORDERSUFFIX, 0 EXCHANGE_S2S_REF_LENGTH," +
                                          " '' EXCHANGE_S2S_PONO_PREFIX, '' EXCHANGE_S2S_PONO_SUFFIX, 0 EXCHANGE_S2S_PONO_LENGTH, '' EXCHANGE_S2S_RECEIPTNO_PREFIX," +
                                          " '' EXCHANGE_S2S_RECEIPTNO_SUFFIX, 0 EXCHANGE_S2S_RECEIPTNO_LENGTH FROM PARAMETERMASTER B " +
                                       " INNER JOIN XPARAMETERMASTER C ON C.PARAMETER_CODE = B.PARAMETER_CODE " +
                                       " WHERE C.FIRM_CODE = '" + lcFirmnumber + "'" +
                                       " AND C.YEAR_CODE = '" + lcFinancialyear + "'" +
                                       " AND B.PARAMETER_TYPE ='" + lcExchangecode + "'";
                        }

                        // Runs whichever of the two queries was chosen above into the result
                        // table.
                        loVelmera.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstring, loVelmera.gcConn);
                        loVelmera.moDataadapter.Fill(loDatatable);

                        // When neither query returns a row, one default row is added so callers
                        // still receive a row. NewRow takes the schema that Fill produced. If any
                        // named column is missing, the DataRow indexer throws, and the catch path
                        // returns null.
                        if (loDatatable.Rows.Count == 0)
                        {
                            DataRow ldrDefault = loDatatable.NewRow();

                            // The unescaped inputs and the year are stored directly, since this is
                            // row data rather than SQL text.
                            ldrDefault[StringTable.Get(238549)] = tcExchangecode;
                            ldrDefault[StringTable.Get(238566)] = tcOperation;
                            ldrDefault[StringTable.Get(238585)] = StringTable.Get(238606);
                            ldrDefault[StringTable.Get(238615)] = StringTable.Get(238822);
                            ldrDefault[StringTable.Get(238645)] = loVelmera.gcFinancialyear;
                            ldrDefault[StringTable.Get(238658)] = StringTable.Get(330);
                            ldrDefault[StringTable.Get(238671)] = StringTable.Get(4128);
                            ldrDefault[StringTable.Get(239050)] = StringTable.Get(330);
                            ldrDefault[StringTable.Get(239153)] = StringTable.Get(157211);

                            // Each column named by these indices is set to an empty string.
                            foreach (int lnColumn in new int[] {
                                         238530, 238694, 238717, 238736, 238755, 238869, 238896, 238927, 238958, 238981,
                                         157323, 239027, 157332, 239073, 239090, 239338, 239536, 239565, 239588, 239685,
                                         239744, 239771, 239864, 239962, 239997, 240032, 240156, 240173, 240192, 240211,
                                         240230, 240249, 240268, 240287, 240464, 240619, 240656, 240693, 240734, 240790,
                                         240811, 240877, 240939, 241236, 241285, 241326, 241412, 241505, 241611, 241628,
                                         241645, 241672, 241741 })
                            {
                                ldrDefault[StringTable.Get(lnColumn)] = "";
                            }

                            // Each column named by these indices is set to 0.
                            foreach (int lnColumn in new int[] {
                                         238768, 238777, 238788, 238799, 238831, 238848, 239004, 239111, 239134, 239172,
                                         239191, 239212, 239235, 239260, 239275, 239296, 239319, 239353, 239384, 239403,
                                         239436, 239459, 239476, 239503, 239613, 239642, 239796, 239851, 239883, 239910,
                                         239937, 240065, 240098, 240113, 240306, 240325, 240346, 240373, 240410, 240425,
                                         240493, 240532, 240557, 240586, 240767, 240852, 240910, 240980, 241019, 241060,
                                         241111, 241154, 241207, 241375, 241435, 241464, 273892, 241549, 241578, 241693,
                                         241722 })
                            {
                                ldrDefault[StringTable.Get(lnColumn)] = 0;
                            }

                            // The row is added only after all assignments, so the returned table
                            // holds exactly one row.
                            loDatatable.Rows.Add(ldrDefault);
                        }
                        break;
                       
                    // Reuses most of selection 1's fragment list, with several indices swapped,
                    // and has an extra trailing fragment. The filter here is firm and year only;
                    // the exchange code is not part of this query.
                    case 2:
                        lcSqlstring = string.Empty;
                        foreach (int lnPart in new int[] {
                                     242426, 242551, 242771, 242911, 243030, 243145, 243268, 243400, 243532, 243662,
                                     243763, 243884, 244003, 244122, 244223, 244342, 244502, 244634, 244778, 244922,
                                     245039, 245156, 245261, 245411, 245508, 245642, 245767, 245872, 245977, 246090,
                                     246258, 246400, 246509, 246618, 246786, 246928, 247072, 247187, 247345, 247505,
                                     247655, 247756, 247920, 248052, 248228, 248388, 248544, 248700, 248836, 248978,
                                     249093, 249212, 249380, 249568, 249756, 249902, 250032, 250234, 250329, 250461,
                                     250584, 250707, 250826, 250966, 251106, 251242, 251410, 251509, 251697, 251800,
                                     251909, 252018, 252127, 252236, 252345, 252477, 252609, 252732, 252868, 253002,
                                     253178, 253277, 253457, 253584, 253764, 253883, 254010, 254146, 254290, 254434,
                                     254582, 254718, 254833, 254944, 255096, 255215, 273923, 255478, 255630, 255778,
                                     255930, 256102, 256258, 256434, 256561, 274050, 274202, 274372, 257041, 257156,
                                     257283, 257435, 257530, 257662, 257789, 257925, 258028, 258131, 274518, 258365,
                                     258492, 258599, 274629 })
                        {
                            lcSqlstring = lcSqlstring + StringTable.Get(lnPart);
                        }
                        lcSqlstring = lcSqlstring + StringTable.Get(274756) + lcFirmnumber + "'";
                        // The year literal is closed with a quote, and nothing further is
                        // appended, so the statement ends here.
                        lcSqlstring = lcSqlstring + StringTable.Get(242199) + lcFinancialyear + "'";

                            loVelmera.moDataadapter = new Oracle.ManagedDataAccess.Client.OracleDataAdapter(lcSqlstring, loVelmera.gcConn);
                            // Fill returns the number of rows added. Zero means nothing matched,
                            // and unlike selection 1 this case adds no default row: it closes the
                            // connection and returns null.
                            if (loVelmera.moDataadapter.Fill(loDatatable) == 0)
                            {
                                loVelmera.gcErrormessage = " Exchange code not found";
                                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                                {
                                    loVelmera.gcConn.Close();
                                }

                                return null;
                            }
                            break;
                    }

                // On success the message reports the row count. For example, a selection-1 call
                // that needed the default row reports 1.
                loVelmera.gcErrormessage = "Number of records returned by getExchangeparameterchkmkr function : " + loDatatable.Rows.Count;       
                    
                /* if the program has reached here, connection is open for srue and it needs to be close now */
                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                    
                }
                // The connection has been closed by this point, so the next call needs it
                // reopened.
                return loDatatable;
            }

            catch (Exception oExc)
            {
                // The line number stays 0 unless the stack trace matches a pattern containing
                // Ldclasslibrary.cs at a position after its start. When it does, the text after
                // the first ".cs:line" is converted to an integer.
                int lnLinenumber = 0;
                if (Regex.IsMatch(oExc.StackTrace, @".*Ldclasslibrary.cs:.* [0-9]*"))
                {
                    if (Regex.Match(oExc.StackTrace, @".*Ldclasslibrary.cs:.* [0-9]*").Index > 0)
                    {
                        lnLinenumber = Convert.ToInt32(oExc.StackTrace.Substring(oExc.StackTrace.IndexOf(".cs:line") + 8));
                    }
                }

                // The message combines the exception text, the method name read through
                // reflection, and the parsed line number. Callers read this message after
                // receiving null.
                loVelmera.gcErrormessage = "Error Message: " + oExc.Message + Environment.NewLine +
                                                        "Error Procedure Name: " + System.Reflection.MethodBase.GetCurrentMethod().Name +
                                                        "" + " Line number: " + lnLinenumber.ToString();
                // The log entry gets the stack trace, the composed message, the firm number and
                // whatever SQL text lcSqlstring held when the exception occurred.
                loVelmera.WriteToErrorLog("getExchangeparameterchkmkr", oExc.StackTrace, loVelmera.gcErrormessage,loVelmera.gcFirmnumber,"",lcSqlstring);
                                
                // The connection is closed on the error path too, matching the success path's
                // contract.
                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }

                // Any exception, including a missing default-row column or an Oracle error, ends
                // in null.
                return null;
            }
        }
    }
}
