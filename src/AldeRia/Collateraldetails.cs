/*
 * Builds and runs an Oracle query that returns collateral agreement rows as a DataTable, using the
 * open connection, firm number, branch settings and filter flags held on the passed
 * Velmera.ldclasslibrary object. It first checks the connection state and process bitness, then
 * assembles a parameterised branch filter and a literal date filter. It picks one of two UNION ALL
 * query shapes by tnAngleselection, binds parameters by name and fills the table. A failure sets
 * gcErrormessage, writes the error log and returns null. On every path the finally block disposes
 * and clears the caller's adapter and connection, so each call needs a freshly opened connection.
 */
using System;
using System.Linq;
using System.Data;    
using System.Data.OleDb;
using System.Reflection;
using System.Diagnostics;
using System.Net.Mail;
using System.Xml.Serialization;
using Oracle.ManagedDataAccess.Client;

namespace AldeRia
{
    public partial class ldclasslibrary : BLL.BllDisposable
    {
        /// <summary>
        /// get details of existing collaterals for a particular date range.
        /// </summary>
        public System.Data.DataTable getCollateraldetails(int tnAngleselection, string tcMainstring, string tcSubstring, string tcCollateralstatus,int tnEntiredates, DateTime tdStartdate, DateTime tdEnddate, Velmera.ldclasslibrary loVelmera)
        {
            // Declared outside the try so the catch block can log the statement that failed; it is
            // still empty if the failure comes before the query is built.
            string lcSelectstring = string.Empty;
            int i;


            try
            {
                // Requires a connection that is already open, because this method never opens one.
                // The finally block still runs on this early return, so gcConn is disposed and set
                // to null even here.
                if (loVelmera.gcConn.State != ConnectionState.Open)
                {
                    loVelmera.gcErrormessage = "7.1_CON_NOT_OPE";
                    return null;
                }
                else if (Environment.Is64BitOperatingSystem == true && Environment.Is64BitProcess == false)
                {
                    // Refuses to run as a 32-bit process on a 64-bit OS, setting its own error
                    // code and closing the connection before returning null.
                    loVelmera.gcErrormessage = "7.1_CON_STRI_F";
                    if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                    {
                        loVelmera.gcConn.Close();
                    }
                    return null;
                }

                // lcBranchfilter is a SQL fragment starting with AND that is appended to the WHERE
                // clause. loBranchparams collects the bind values its placeholders use, so every
                // :SUBHOn, :SUBBRn or :BRANCHCODE written into the text needs a matching parameter
                // here.
                string lcBranchfilter = string.Empty;
                System.Collections.Generic.List<OracleParameter> loBranchparams = new System.Collections.Generic.List<OracleParameter>();
                // Only branch ids that start with H, other than HQA itself, get a branch
                // condition; any other id adds nothing. An empty gcBranchid makes Substring throw,
                // which ends in the catch block with a null result.
                if (loVelmera.gcBranchid.Substring(0, 1) == "H")
                {
                    if (loVelmera.gcBranchid != "HQA")
                    {
                        // With gnSubho equal to 1 the filter is built from the gaSubbranchho list;
                        // any other value uses a single relationship-code match on gcBranchcode.
                        if (loVelmera.gnSubho == 1)
                        {
                            lcBranchfilter = "AND (";
                            // Emits one OR-joined equality per entry, with parameters named
                            // SUBHO0, SUBHO1 and so on, and reads the list only up to the first
                            // blank entry. Example: entries A, B, blank give AND ( SOOV.THEQACOD =
                            // :SUBHO0 OR  SOOV.THEQACOD = :SUBHO1) and two parameters, because the
                            // blank third entry closes the group and stops the loop.
                            for (i = 0; i <= loVelmera.gaSubbranchho.Length - 1; i++)
                            {
                                // Casting to object and falling back to DBNull.Value makes a null
                                // array entry bind as SQL NULL instead of leaving the parameter
                                // without a value.
                                loBranchparams.Add(new OracleParameter("SUBHO" + i, (object)loVelmera.gaSubbranchho[i] ?? DBNull.Value));
                                lcBranchfilter = lcBranchfilter + " SOOV.THEQACOD = :SUBHO" + i;
                                if (i + 1 <= loVelmera.gaSubbranchho.Length - 1)
                                {
                                    if (loVelmera.gaSubbranchho[i + 1].Trim() != string.Empty)
                                    {
                                        lcBranchfilter = lcBranchfilter + " OR ";
                                    }
                                    else
                                    {
                                        lcBranchfilter = lcBranchfilter + ") ";
                                        break;
                                    }
                                }
                            }
                            // If any of these flags is 1, a second OR group over gaSubbranchcode
                            // is appended, so both groups must match. Every entry uses the same
                            // column, chosen by fixed precedence: family, sub-family, dealer,
                            // current dealer, cross dealer, team leader, introducer, and finally
                            // relationship, which is reached only when gnRelationshipfilter is the
                            // flag that is set.
                            if (loVelmera.gnFamilyfilter == 1 || loVelmera.gnSubFamilyfilter==1
                                || loVelmera.gnDealerfilter == 1
                                || loVelmera.gnTeamleaderfilter == 1 || loVelmera.gnIntroducerfilter == 1 ||
                                loVelmera.gnRelationshipfilter == 1 || loVelmera.gnCurDealerfilter == 1 || loVelmera.gnCrossdealerfilter==1)
                            {
                                lcBranchfilter = lcBranchfilter + "AND (";
                                // These parameters are named SUBBR0, SUBBR1 and so on, apart from
                                // the SUBHO names, so both lists can be bound in the same command.
                                for (i = 0; i <= loVelmera.gaSubbranchcode.Length - 1; i++)
                                {
                                    loBranchparams.Add(new OracleParameter("SUBBR" + i, (object)loVelmera.gaSubbranchcode[i] ?? DBNull.Value));
                                    if (loVelmera.gnFamilyfilter == 1)
                                    {
                                        lcBranchfilter = lcBranchfilter + " CUSTOMER.INTRODUCERBRANCH =:SUBBR" + i;
                                    }
                                    else if(loVelmera.gnSubFamilyfilter==1)
                                    {

                                        lcBranchfilter = lcBranchfilter + " SOOV.FAMILYCODE =:SUBBR" + i;
                                    }
                                    else if (loVelmera.gnDealerfilter == 1)
                                    {
                                        lcBranchfilter = lcBranchfilter + "  SALES1.BRANCHCODE =:SUBBR" + i;
                                    }
                                    else if (loVelmera.gnCurDealerfilter == 1)
                                    {
                                        lcBranchfilter = lcBranchfilter + "  DEALER.BRANCHCODE =:SUBBR" + i;
                                    }
                                    else if (loVelmera.gnCrossdealerfilter == 1)
                                    {
                                        // The cross-dealer case writes the same :SUBBRn
                                        // placeholder twice. Because the command binds by name,
                                        // that one parameter supplies both occurrences.
                                        lcBranchfilter = lcBranchfilter + "  SALES1.BRANCHCODE =:SUBBR" + i + " AND CUSTOMER.CROSSDEALERBRANCH =:SUBBR" + i;
                                    }
                                    else if (loVelmera.gnTeamleaderfilter == 1)
                                    {
                                        lcBranchfilter = lcBranchfilter + "  SALESTEAM.TEAMLEADER =:SUBBR" + i;
                                    }
                                    else if (loVelmera.gnIntroducerfilter == 1)
                                    {
                                        lcBranchfilter = lcBranchfilter + "  INTRODUCER.BRANCHCODE =:SUBBR" + i;
                                    }
                                    else
                                    {
                                        lcBranchfilter = lcBranchfilter + "  RELATIONSHIP.BRANCHCODE =:SUBBR" + i;
                                    }
                                    // Uses the same stop rule as the SUBHO loop: a blank next
                                    // entry closes the group with ) and ends the loop.
                                    if (i + 1 <= loVelmera.gaSubbranchcode.Length - 1)
                                    {
                                        if (loVelmera.gaSubbranchcode[i + 1].Trim() != string.Empty)
                                        {
                                            lcBranchfilter = lcBranchfilter + " OR ";
                                        }
                                        else
                                        {
                                            lcBranchfilter = lcBranchfilter + ") ";
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // H branches without the sub-HO setting compare the customer's
                            // relationship code with gcBranchcode through the single :BRANCHCODE
                            // parameter.
                            loBranchparams.Add(new OracleParameter("BRANCHCODE", (object)loVelmera.gcBranchcode ?? DBNull.Value));
                            lcBranchfilter = "AND CUSTOMER.RELATIONSHIPCODE =:BRANCHCODE ";
                        }
                    }
                }

                System.Data.DataTable loDatatable = new System.Data.DataTable();
                // Date bounds go into the SQL as TO_DATE literals, not bind parameters. Formatting
                // with the invariant culture keeps the month abbreviation independent of the
                // current thread culture, in step with the DD-MON-YYYY mask.
                string lcDatefilter = string.Empty;


               
                // The status is trimmed and compared case-sensitively, so only the exact words
                // Received and Released pick their filters; any other text falls to the default
                // case.
                switch (tcCollateralstatus.Trim())
                {
                    // Received: the received date lies within the range and the release date is no
                    // later than the end date.
                    case "Received":
                        lcDatefilter = "AND BL.RECDATE <=TO_DATE('" + tdEnddate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "','DD-MON-YYYY') ";
                        lcDatefilter += "AND BL.RECDATE >=TO_DATE('" + tdStartdate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "','DD-MON-YYYY') ";
                        lcDatefilter += "AND BL.RELEDATE <=TO_DATE('" + tdEnddate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "','DD-MON-YYYY') ";
                        break;
                    // Released: only the release date is checked against both bounds; the received
                    // date is not checked.
                    case "Released":
                        lcDatefilter += "AND BL.RELEDATE >=TO_DATE('" + tdStartdate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "','DD-MON-YYYY') ";
                        lcDatefilter += "AND BL.RELEDATE <=TO_DATE('" + tdEnddate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "','DD-MON-YYYY') ";
                        break;
                    default:
                        // For any other status a range applies only when tnEntiredates is 0:
                        // received on or after the start and released on or before the end. Any
                        // other value adds no date condition, so tdStartdate and tdEnddate are
                        // then ignored.
                        if (tnEntiredates == 0)
                        {
                            lcDatefilter += "AND BL.RECDATE >=TO_DATE('" + tdStartdate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "','DD-MON-YYYY') ";
                            lcDatefilter += "AND BL.RELEDATE <=TO_DATE('" + tdEnddate.ToString("dd-MMM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + "','DD-MON-YYYY') ";
                        }
                        break;
                }
                // tnAngleselection 1 unions CUSTOMERSL rows with rows from SALES_OWNERSHIP_VIEW,
                // and any other value unions them with rows from CUSTOMERVIEW. In both shapes the
                // firm, blacklist, branch and date conditions come after the second SELECT, so
                // they restrict only that part of the UNION ALL; the first SELECT keeps just its
                // joins and WHERE 1=1.
                if (tnAngleselection == 1)
                {
                    lcSelectstring = " SELECT  independencequeid, CSLL.AGREEMENTNO,CSLL.OPENDATE,   TYPEEEXPORT, MANUFACTURCODE, MODEL, YEAROFMANU, MAKE, REGNO,CUSTOMERNAME,FMOBILE,FMOBILEMASKED, FPHONE,FPHONEMASKED,FEMAIL,FMAILADDRESS1,FMAILADDRESS2, FMAILADDRESS3, FMAILADDRESS4 , FMAILADDRESS5, CRNUMBER, ACCOUNTOWNED,DEPENDENIES,CHASSISNUMBER CHASSISNO,COLOR,CUSTOMERCODE,TRADEACCOUNTNUMBER,RANGE,CSLL.CREATEDBY, EFFECTIVELINEAMT,TOTALINTPAYABLE , CSLL.ASSETUSAGECODE ASSETUSAGECODE,CSLL.BLACKLISTEDFLAG,N.NATIONALITY CUSTOMERNATIONALITY,";
                    lcSelectstring = lcSelectstring + " LOCATIONCODE1,LOCATIONCODE2,LOCATIONCODE3,LOCATIONCODE4,LOCATIONCODE5, REMARK, CUSTOMER_SALUTATION CUSTOMERSALUTATION,MAIL_DEAR_SAL MAILDEARSALUTATION,WORK_PERMIT WORKPERMIT,ASSETCODE,PARTYCONTACT,PARTYADDRESS,BRANCHCODE,CURRENCYCODE,CUSTOMERDETAILS,FAMILYCODE,SALESPERSON,COMMODITYGROUP,SUPPLIER,PRIVILEGECLUBCODE,CSLL.AUTOGENFLAG,IDTYPE,IDNUMBER,IDDATE,IDEXPDATE,TITLE,FIRSTNAME,MIDDLENAME,LASTNAME,OLDFILENO ,EFFRATE,FLATRATE, FACTOR ,MATURITY ,INSTALLAMT ,CURRINSTALAMT ,FREESTAMP , FREESTAMP ,GRSSAMTFINAMT ,INTAMT ,VALUE, RVAMOUNT ,COMPMONTHRENT ,REBATEMONTHLY  ,COMPMON  , REBATEREMONTHLYREB , COMPMONREB ,REBATERENTALAMT , FRADVANCEPERIOD , ADVANCERENTAMT , REBATERENTALAMT   ,  ADVRENTTOTALCOLLECT ,TOTALPROFIT   ,FRSTINSTALLINTRESTAMT , FRSTINSTALDEDUCTAMT,CSLL.CURRENCYENTITYCODE,SUPPLIERTYPE,REJECTREMARK,SERVICECHARGE,CUSTOMERCATEGORY,CONTACTSCOUNT,TOTDEBITAMT,LCLOYALTY,LCCROSSSELL FROM ";
                    lcSelectstring = lcSelectstring + " CUSTOMERSL CSLL JOIN NATIONALITY N ON N.CODE=CSLL.NATIONALITY ";
                    lcSelectstring += " JOIN BLKL110PF Bl ON CSLL.AGREEMENTNO =Bl.AGREEMENTNUMBER   WHERE 1=1 ";

                    
                    // In a UNION ALL the output column names come from the first SELECT and
                    // columns pair up by position. This part must therefore list the same number
                    // of columns in the same order, and its own aliases, such as VIN or
                    // FMALADDRESS5, do not rename anything. Columns with no source here are filled
                    // with null.
                    lcSelectstring = lcSelectstring + " UNION ALL SELECT  NULL independencequeid, SOOV.AGREEMENTNUMBER AGREEMENTNO,null OPENDATE, case when SOOV.TYPEEXPORT = 'LOCALSALES' THEN 'Local' when SOOV.TYPEEXPORT = 'IMPORT' THEN 'Import' when SOOV.TYPEEXPORT = 'EXPORT' THEN 'Export' END TYPEEEXPORT,SOOV.QBECMC MANUFACTURCODE,AV.QBEMDC MODEL,null YEAROFMANU,SOOV.QBERCD MAKE,null REGNO,CUST.CUSTOMERFIRSTNAME||' '||CUST.CUSTOMERMIDDLENAME||' '||CUST.CUSTOMERLASTNAME CUSTOMERNAME, CUST.PHONE2 FMOBILE,CUST.PHONE2MASKED, CUST.HOMEPHONE FPHONE , CUST.HOMEPHONEMASKED , CUST.EMAIL FEMAIL,CUST.HOMEADDRESS1 FMAILADDRESS1,CUST.HOMEADDRESS2 FMAILADDRESS2, CUST.HOMEADDRESS3 FMAILADDRESS3, CUST.HOMEADDRESS4 FMAILADDRESS4 ,CUST.POBOX  FMALADDRESS5, ";
                    lcSelectstring = lcSelectstring + "CUST.BUSINESSFAXNO CRNUMBER,SOOV.NUMBEROFOWNED ACCOUNTOWNED, SOOV.NUMBERINFAMILY DEPENDENIES,SOOV.QBEVIN VIN,null COLOR,SOOV.CUSTOMERCODE,SOOV.AFACTRADEACCTNUM TRADEACCOUNTNUMBER,null RANGE, SOOV.USERID CREATEDBY, SOOV.GRSSAMTFIN EFFECTIVELINEAMT,SOOV.INTEAMT TOTALINTPAYABLE , USG.ASSETUSAGECODE,CUST.BLACKLISTEDFLAG,N.NATIONALITY CUSTOMERNATIONALITY,";
                    lcSelectstring = lcSelectstring + " SOOV.AFACTLOCN1 LOCATIONCODE1,SOOV.AFACTLOCN1 LOCATIONCODE2,SOOV.AFACTLOCN1 LOCATIONCODE3,SOOV.AFACTLOCN1 LOCATIONCODE4,SOOV.AFACTLOCN1 LOCATIONCODE5, SOOV.RELATIONSHIPMGR REMARK, CUST.PFSALUTATION CUSTOMERSALUTATION,CUST.PFMLRSAL MAILDEARSALUTATION,CUST.EMPLOYERCOUNTRY WORKPERMIT,SOOV.AFACAST ASSETCODE,NULL PARTYCONTACT,NULL PARTYADDRESS,SOOV.THEQACOD BRANCHCODE,SOOV.AFACCRCD CURRENCYCODE,' ' CUSTOMERDETAILS,SOOV.FAMILYCODE,SOOV.ASALTEAM  SALESPERSON,SOOV.AFACFGCD COMMODITYGROUP, null SUPPLIER,null PRIVILEGECLUBCODE,null AUTOGENFLAG,LTRIM(RTRIM(CUST.NATIDORIQAMA)) IDTYPE,LTRIM(RTRIM(CUST.IDORQAMA)) IDNUMBER,CUST.STATEID IDDATE,CUST.EXPIRYDATE IDEXPDATE,CUST.TITLE TITLE,CUST.CUSTOMERFIRSTNAME FIRSTNAME,CUST.CUSTOMERMIDDLENAME MIDDLENAME,CUST.CUSTOMERLASTNAME LASTNAME,CUST.OLDFILENO ,SOOV.LYEFF EFFRATE,null FLATRATE, null FACTOR ,null MATURITY ,SOOV.SINSTAMT INSTALLAMT ,null CURRINSTALAMT ,null FREESTAMP  ,null FREESTAMP ,SOOV.GRSSAMTFIN GRSSAMTFINAMT ,SOOV.INTEAMT  INTAMT ,null VALUE, SOOV.RESIDUALVAMT RVAMOUNT ,SOOV.TOTMONRNETFIN COMPMONTHRENT ,null REBATEMONTHLY  ,SOOV.INSTALDEDAMT COMPMON  , null REBATEREMONTHLYREB , SOOV.INTAMMDAFIN COMPMONREB ,SOOV.VATMDATBEFIN REBATERENTALAMT , SOOV.RTADTERMS FRADVANCEPERIOD , SOOV.ADVRENTAMT ADVANCERENTAMT , SOOV.INTADTAFIN REBATERENTALAMT   ,  SOOV.TOTADRENT ADVRENTTOTALCOLLECT ,null TOTALPROFIT   ,SOOV.FIRSTINSTALDEDAMT FRSTINSTALLINTRESTAMT , SOOV.FINSTINSTAMT FRSTINSTALDEDUCTAMT,null CURRENCYENTITYCODE,null SUPPLIERTYPE,null REJECTREMARK,null SERVICECHARGE,null CUSTOMERCATEGORY,CUST.CONTACTSCOUNT,null TOTDEBITAMT,SOOV.QBEFL2 LCLOYALTY,SOOV.CROSSALE1 LCCROSSSELL  ";
                    // Joins only BL11LCPF rows with INDEPAGREE '0'. This BL alias is what the date
                    // filter's BL.RECDATE and BL.RELEDATE refer to.
                    lcSelectstring = lcSelectstring + " FROM SALES_OWNERSHIP_VIEW SOOV  INNER JOIN BL11LCPF BL ON SOOV.AGREEMENTNUMBER =BL.AGREEMENTNUMBER AND BL.INDEPAGREE='0' ";
                    // CUSTOMERVIEW and NATIONALITY are joined with comma syntax, and their join
                    // conditions sit in the WHERE clause.
                    lcSelectstring = lcSelectstring + " JOIN  ASSETACTIVEVIEW AV ON AV.AGREEMENTNUMBER=SOOV.AGREEMENTNUMBER  LEFT JOIN ASSETUSAGE USG ON SOOV.AUAGECODE=USG.ASSETUSAGECODE,CUSTOMERVIEW CUST ,NATIONALITY N  WHERE 1=1   AND CUST.CUSTOMERCODE=SOOV.CUSTOMERCODE AND N.CODE=CUST.NATIONALITY ";
                    lcSelectstring = lcSelectstring + " AND FIRMNUMBER =:FIRMNUMBER";
                    // Keeps rows whose BLACKLISTEDFLAG is null or 0.
                    lcSelectstring += " AND (BLACKLISTEDFLAG IS  NULL OR BLACKLISTEDFLAG=0)";
                    // The branch filter is written against a CUSTOMER prefix, which is rewritten
                    // here to this query's CUST alias. The SOOV columns already match the alias
                    // used in this query.
                    lcSelectstring = lcSelectstring + " " + lcBranchfilter.Replace("CUSTOMER.", "CUST.") + lcDatefilter;
                }
                else
                {
                    lcSelectstring = " SELECT  independencequeid, CSLL.AGREEMENTNO,CSLL.OPENDATE,   TYPEEEXPORT, MANUFACTURCODE, MODEL, YEAROFMANU, MAKE, REGNO,CUSTOMERNAME,FMOBILE,FMOBILEMASKED, FPHONE,FPHONEMASKED,FEMAIL,FMAILADDRESS1,FMAILADDRESS2, FMAILADDRESS3, FMAILADDRESS4 , FMAILADDRESS5, CRNUMBER, ACCOUNTOWNED,DEPENDENIES,CHASSISNUMBER CHASSISNO,COLOR,CUSTOMERCODE,TRADEACCOUNTNUMBER,RANGE,CSLL.CREATEDBY, EFFECTIVELINEAMT,TOTALINTPAYABLE ,CSLL.ASSETUSAGECODE ASSETUSAGECODE,CSLL.BLACKLISTEDFLAG,N.NATIONALITY CUSTOMERNATIONALITY,";
                    lcSelectstring = lcSelectstring + " LOCATIONCODE1,LOCATIONCODE2,LOCATIONCODE3,LOCATIONCODE4,LOCATIONCODE5, REMARK, CUSTOMER_SALUTATION CUSTOMERSALUTATION,MAIL_DEAR_SAL MAILDEARSALUTATION,WORK_PERMIT WORKPERMIT,ASSETCODE,PARTYCONTACT,PARTYADDRESS,BRANCHCODE,CURRENCYCODE,CUSTOMERDETAILS,FAMILYCODE,SALESPERSON,COMMODITYGROUP,SUPPLIER,PRIVILEGECLUBCODE,CSLL.AUTOGENFLAG,IDTYPE,IDNUMBER,IDDATE,IDEXPDATE,TITLE,FIRSTNAME,MIDDLENAME,LASTNAME,OLDFILENO ,EFFRATE,FLATRATE, FACTOR ,MATURITY ,INSTALLAMT ,CURRINSTALAMT ,FREESTAMP , FREESTAMP ,GRSSAMTFINAMT ,INTAMT ,VALUE, RVAMOUNT ,COMPMONTHRENT ,REBATEMONTHLY  ,COMPMON  , REBATEREMONTHLYREB , COMPMONREB ,REBATERENTALAMT , FRADVANCEPERIOD , ADVANCERENTAMT , REBATERENTALAMT   ,  ADVRENTTOTALCOLLECT ,TOTALPROFIT   ,FRSTINSTALLINTRESTAMT , FRSTINSTALDEDUCTAMT,currencyentitycode,CSLL.customertype CUSTOMERTYPE ,REJECTREMARK,SERVICECHARGE,CUSTOMERCATEGORY,CONTACTSCOUNT,TOTDEBITAMT,LCLOYALTY,LCCROSSSELL FROM ";
                    lcSelectstring = lcSelectstring + " CUSTOMERSL CSLL JOIN NATIONALITY N ON N.CODE=CSLL.NATIONALITY ";

                    lcSelectstring += " JOIN BLKL110PF Bl ON CSLL.AGREEMENTNO =Bl.AGREEMENTNUMBER   WHERE 1=1 ";

                    // independencequeid uses PCS.independencequeid when exactly one
                    // PMCOUNTERFOIL1PF row matches the joined counterfoil's request and item;
                    // otherwise it takes QUEUENUMBER5 from the matching row. The LEFT JOIN keeps
                    // agreements without a counterfoil, and for those no row matches, so the value
                    // is null.
                    lcSelectstring = lcSelectstring + " UNION ALL SELECT  CASE WHEN  (select count(*) REQUESTID5 from PMCOUNTERFOIL1PF  PC WHERE PC.REQUESTID=PCS.REQUESTID AND PCS.CUSTSUPREF=PC.ITEMID) =1 THEN PCS.independencequeid ELSE (select QUEUENUMBER5 from PMCOUNTERFOIL1PF  PC WHERE PC.REQUESTID=PCS.REQUESTID AND PCS.CUSTSUPREF=PC.ITEMID)  END independencequeid ,  CU.AGREEMENTNUMBER AGREEMENTNO,CU.RECORDDATE OPENDATE, case when CU.TYPEEXPORT = 'LOCALSALES' THEN 'Local' when CU.TYPEEXPORT = 'IMPORT' THEN 'Import' when CU.TYPEEXPORT = 'EXPORT' THEN 'Export' END TYPEEEXPORT,AV.QBECMC MANUFACTURCODE,AV.QBEMDC MODEL,AV.QBEPDT YEAROFMANU,AV.QBERCD MAKE,AV.QBEVIN REGNO,CU.CUSTOMERFIRSTNAME||' '||CU.CUSTOMERMIDDLENAME||' '||CU.CUSTOMERLASTNAME CUSTOMERNAME ,CU.PHONE2 FMOBILE,CU.PHONE2MASKED,CU.HOMEPHONE FPHONE,CU.HOMEPHONEMASKED,CU.EMAIL FEMAIL  , CU.HOMEADDRESS1 FMAILADDRESS1,CU.HOMEADDRESS2 FMAILADDRESS2,CU.HOMEADDRESS3 FMAILADDRESS3 ,CU.HOMEADDRESS4 FMAILADDRESS4 ,CU.POBOX FMALADDRESS5  , CU.BUSINESSFAXNO CRNUMBER,CU.NUMBERINFAMILY ACCOUNTOWNED,CU.NUMBERINFAMILY DEPENDENIES,AV.QBEVIN VIN,AV.QBEKEY COLOR,CU.CUSTOMERCODE,CU.TRADEACCOUNTNUMBER,NULL RANGE,CU.USERID CREATEDBY,CU.GRSSAMTFIN EFFECTIVELINEAMT,CU.INTEAMT TOTALINTPAYABLE,CU.ASSETUSAGECODE ASSETUSAGECODE,CU.BLACKLISTEDFLAG,N.NATIONALITY CUSTOMERNATIONALITY,CU.LOCNCODE1 LOCATIONCODE1,CU.LOCNCODE2 LOCATIONCODE2,CU.LOCNCODE3 LOCATIONCODE3,CU.LOCNCODE4 LOCATIONCODE4,CU.LOCNCODE5 LOCATIONCODE5 , CU.RELATIONSHIPMGR REMARK, CU.PFSALUTATION CUSTOMERSALUTATION,CU.PFMLRSAL MAILDEARSALUTATION,CU.EMPLOYERCOUNTRY WORKPERMIT,CU.ASSETCODE ASSETCODE,null PARTYCONTACT,null PARTYADDRESS,CU.RELATIONSHIPCODE BRANCHCODE,CU.CURRENCYCODE CURRENCYCODE,CUSTOMERDETAILS,CU.INTRODUCERCODE FAMILYCODE,CU.SALESMAN SALESPERSON,AV.QBEFGC COMMODITYGROUP,CU.SUPPLIERCODE SUPPLIER,CU.PRIVILEGECLUBCODE,CU.AUTOGENFLAG,LTRIM(RTRIM(CU.NATIDORIQAMA)) IDTYPE,LTRIM(RTRIM(CU.IDORQAMA)) IDNUMBER,CU.STATEID IDDATE,CU.EXPIRYDATE IDEXPDATE,CU.TITLE TITLE,CU.CUSTOMERFIRSTNAME FIRSTNAME,CU.CUSTOMERMIDDLENAME MIDDLENAME,CU.CUSTOMERLASTNAME LASTNAME,CU.OLDFILENO OLDFILENO,CU.EFFRATE EFFRATE,CU.FLATRATE FLATRATE ,CU.FACTOR FACTOR ,CU.MATURITY MATURITY,CU.INSTALLAMT INSTALLAMT ,CU.CURRINSTALAMT CURRINSTALAMT ,CU.FREESTAMP PREPAIDSTAMP , CU.FREESTAMP PAIDSTAMP ,CU.GRSSAMTFIN GRSSAMTFINAMT ,CU.INTEAMT INTAMT ,CU.AFACVLU VALUE, CU.RESIDUALVAMT RVAMOUNT ,CU.TOTMONRNETFIN COMPMONTHRENT , CU.MONTHRENT REBATEMONTHLY  ,CU.INSTALDEDAMT COMPMON  , null REBATEREMONTHLYREB , CU.INTAMMDAFIN COMPMONREB ,CU.VATMDATBEFIN REBATERENTALAMT , CU.RTADTERMS FRADVANCEPERIOD , CU.ADVRENTAMT ADVANCERENTAMT , CU.INTADTAFIN REBATERENTALAMT   ,  CU.TOTADRENT ADVRENTTOTALCOLLECT ,null TOTALPROFIT   ,CU.FIRSTINSTALDEDAMT FRSTINSTALLINTRESTAMT , CU.FINSTINSTAMT FRSTINSTALDEDUCTAMT,CU.currencyentitycode,null SUPPLIERTYPE,CUSTOMERREJECTREMARK REJECTREMARK,null SERVICECHARGE,null CUSTOMERCATEGORY,CU.CONTACTSCOUNT,null TOTDEBITAMT,CU.QBEFL2 LCLOYALTY,CU.CROSSALE1 LCCROSSSELL  FROM   CUSTOMERVIEW CU JOIN NATIONALITY N ON N.CODE=CU.NATIONALITY";

                    lcSelectstring += " JOIN ASSETACTIVEVIEW AV ON AV.AGREEMENTNUMBER=CU.AGREEMENTNUMBER    ";

                    lcSelectstring += "JOIN BL11LCPF BL ON CU.AGREEMENTNUMBER =BL.AGREEMENTNUMBER AND BL.INDEPAGREE='0' ";
                    // Requires a MAKE row and a VEHCATEGORY row for the asset's make code, and
                    // drops assets with plate type LIC01. A null PLATETYPE also fails the <> test,
                    // so those rows are dropped as well.
                    lcSelectstring = lcSelectstring + " LEFT JOIN PMCOUNTERFOIL1PF PCS ON CU.AGREEMENTNUMBER=PCS.AGREEMENTNUMBER JOIN MAKE AM ON AM.CODE=AV.QBERCD JOIN VEHCATEGORY V ON V.VEHICLETYPE = AM.VEHICLETYPE   WHERE AV.PLATETYPE<>'LIC01'";
                    lcSelectstring = lcSelectstring + " AND FIRMNUMBER =:FIRMNUMBER";
                    // Leaves out agreements in status BLANK or NEW, along with blacklisted
                    // customers.
                    lcSelectstring += " AND CU.AGREEMENTSTATUS NOT IN('BLANK','NEW')   AND (CU.BLACKLISTEDFLAG IS NULL OR BLACKLISTEDFLAG=0) ";
                    // Rewrites the branch filter for the CU alias: CUSTOMER columns move to CU,
                    // and the SOOV branch and family columns map to CU.RELATIONSHIPCODE and
                    // CU.INTRODUCERCODE, because SOOV is not part of this query.
                    lcSelectstring = lcSelectstring + " " + lcBranchfilter.Replace("CUSTOMER.", "CU.").Replace("SOOV.THEQACOD", "CU.RELATIONSHIPCODE").Replace("SOOV.FAMILYCODE", "CU.INTRODUCERCODE") + lcDatefilter;

                }
               






                // The adapter is stored on loVelmera rather than in a local variable, and the
                // finally block disposes it and clears the field.
                loVelmera.moDataadapter = new OracleDataAdapter(lcSelectstring, loVelmera.gcConn);
                // ODP.NET binds by position by default. Binding by name lets FIRMNUMBER be added
                // before the branch parameters, whatever their order in the text, and lets the
                // cross-dealer filter reuse one :SUBBRn name.
                loVelmera.moDataadapter.SelectCommand.BindByName = true;
                // FIRMNUMBER is bound on every call because both query shapes contain :FIRMNUMBER.
                loVelmera.moDataadapter.SelectCommand.Parameters.Add(new OracleParameter("FIRMNUMBER", (object)loVelmera.gcFirmnumber ?? DBNull.Value));
                foreach (OracleParameter loBranchparam in loBranchparams)
                {
                    loVelmera.moDataadapter.SelectCommand.Parameters.Add(loBranchparam);
                }

                // Fill runs the query on the connection that is already open. If no rows match,
                // the caller gets an empty table, not null.
                loVelmera.moDataadapter.Fill(loDatatable);

                // Closes the connection before returning; the finally block then disposes it.
                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                return loDatatable;
            }

            catch (System.Exception excep)
            {
                int lnLinenumber=0;
                if (System.Text.RegularExpressions.Regex.IsMatch(excep.StackTrace, " line"))
                {
                    if (System.Text.RegularExpressions.Regex.Match(excep.StackTrace," line").Index>0)
                    {
                        lnLinenumber = Convert.ToInt32(System.Text.RegularExpressions.Regex.Match(excep.StackTrace, "(?<= line )\\d+").Value);
                    }
                }

               
                // Builds gcErrormessage from fixed code tokens, the exception message, this
                // method's name and the parsed line number. Callers read it after getting null.
                loVelmera.gcErrormessage="7.1_ERR_OCC" + excep.Message+ System.Environment.NewLine + "7.1_ERR_METH" + MethodBase.GetCurrentMethod().Name+ "7.1_ERR_LNUM"+ lnLinenumber.ToString();
                if (loVelmera.gcConn.State == System.Data.ConnectionState.Open)
                {
                    loVelmera.gcConn.Close();
                }
                // Logs the stack trace, the message, the firm number, the user id joined directly
                // to the login IP address, and the SQL text built so far, which is empty if the
                // failure came before the query was assembled.
                loVelmera.WriteToErrorLog("7.1_ERROR", excep.StackTrace, loVelmera.gcErrormessage, loVelmera.gcFirmnumber, loVelmera.gcUserid + loVelmera.gcLoginipaddress, lcSelectstring);
                 
                return null;
            }

            finally
            {
              
                     // Runs after every return, including the two early returns and the catch. It
                     // disposes the adapter and the connection and sets both fields to null, so
                     // loVelmera cannot run another query until a new connection is assigned and
                     // opened.
                     if (loVelmera.moDataadapter != null)
                     {
                         loVelmera.moDataadapter.Dispose();
                     }
                    loVelmera.moDataadapter = null;
                    if (loVelmera.gcConn != null)
                    {
                        loVelmera.gcConn.Dispose();
                    }
                    loVelmera.gcConn = null;
               
            }
        }






    }

}
