-- The product's tables that the jobs read and write, as on its Oracle server: only the tables and columns the jobs' SQL uses.

-- CCSD_SSM: firms, branches, users and the login's records
CREATE SCHEMA ccsd_ssm;

CREATE TABLE ccsd_ssm.ld_firm (
    firmnumber       varchar(10),
    fd_userid        varchar(30),
    reportorder      varchar(10),
    ignoredecimal    varchar(1),
    runningbalance   varchar(1),
    globalonmarket   varchar(1),
    globalosonly     varchar(1),
    financialsorting varchar(1)
);

CREATE TABLE ccsd_ssm.sy_branch (
    firmnumber      varchar(10),
    branchcode      varchar(10),
    subhoseperation numeric(1),
    familylocation  varchar(30),
    district        varchar(30)
);

CREATE TABLE ccsd_ssm.fd_users (
    firmnumber           varchar(10),
    userid               varchar(30),
    branchcode           varchar(10),
    userright            varchar(3),
    subhoseperation      numeric(1),
    active               numeric(1),
    family1              numeric(1),
    subleader1           numeric(1),
    dealer1              numeric(1),
    teamleader1          numeric(1),
    introducer1          numeric(1),
    relationshipmanager1 numeric(1),
    curdealer1           numeric(1),
    crossdealer1         numeric(1)
);

CREATE TABLE ccsd_ssm.ld_branchsetup (
    branchcode    varchar(10),
    fd_userid     varchar(30),
    active        numeric(1),
    operationmode numeric(1)
);

CREATE TABLE ccsd_ssm.ld_firmreview (
    firmnumber           varchar(10),
    fd_userid            varchar(30),
    family1              numeric(1),
    subleader1           numeric(1),
    teamleader1          numeric(1),
    introducer1          numeric(1),
    relationshipmanager1 numeric(1)
);

CREATE TABLE ccsd_ssm.sy_dummy (
    spid       numeric(10),
    firmnumber varchar(10),
    userid     varchar(30)
);

-- PUBLIC: the tables and views that the jobs name without a schema (the search path finds them here)
-- collaterals (getCollateraldetails)
CREATE TABLE public.customersl (
    independencequeid varchar, typeeexport varchar, manufacturcode varchar, model varchar, yearofmanu varchar,
    make varchar, regno varchar, customername varchar, fmobile varchar, fmobilemasked varchar,
    fphone varchar, fphonemasked varchar, femail varchar, fmailaddress1 varchar, fmailaddress2 varchar,
    fmailaddress3 varchar, fmailaddress4 varchar, fmailaddress5 varchar, crnumber varchar, accountowned varchar,
    dependenies varchar, chassisnumber varchar, color varchar, customercode varchar, tradeaccountnumber varchar,
    range varchar, effectivelineamt varchar, totalintpayable varchar, locationcode1 varchar, locationcode2 varchar,
    locationcode3 varchar, locationcode4 varchar, locationcode5 varchar, remark varchar, customer_salutation varchar,
    mail_dear_sal varchar, work_permit varchar, assetcode varchar, partycontact varchar, partyaddress varchar,
    branchcode varchar, currencycode varchar, customerdetails varchar, familycode varchar, salesperson varchar,
    commoditygroup varchar, supplier varchar, privilegeclubcode varchar, idtype varchar, idnumber varchar,
    iddate varchar, idexpdate varchar, title varchar, firstname varchar, middlename varchar,
    lastname varchar, oldfileno varchar, effrate varchar, flatrate varchar, factor varchar,
    maturity varchar, installamt varchar, currinstalamt varchar, freestamp varchar, grssamtfinamt varchar,
    intamt varchar, value varchar, rvamount varchar, compmonthrent varchar, rebatemonthly varchar,
    compmon varchar, rebateremonthlyreb varchar, compmonreb varchar, rebaterentalamt varchar, fradvanceperiod varchar,
    advancerentamt varchar, advrenttotalcollect varchar, totalprofit varchar, frstinstallintrestamt varchar, frstinstaldeductamt varchar,
    suppliertype varchar, rejectremark varchar, servicecharge varchar, customercategory varchar, contactscount varchar,
    totdebitamt varchar, lcloyalty varchar, lccrosssell varchar, agreementno varchar, opendate varchar,
    createdby varchar, assetusagecode varchar, blacklistedflag numeric(1), autogenflag varchar, currencyentitycode varchar,
    nationality varchar, customertype varchar
);

CREATE TABLE public.nationality (
    nationality varchar, code varchar
);

CREATE TABLE public.blkl110pf (
    agreementnumber varchar
);

CREATE TABLE public.sales_ownership_view (
    agreementnumber varchar, typeexport varchar, qbecmc varchar, qbercd varchar, numberofowned varchar,
    numberinfamily varchar, qbevin varchar, customercode varchar, afactradeacctnum varchar, userid varchar,
    grssamtfin varchar, inteamt varchar, afactlocn1 varchar, relationshipmgr varchar, afacast varchar,
    theqacod varchar, afaccrcd varchar, familycode varchar, asalteam varchar, afacfgcd varchar,
    lyeff varchar, sinstamt varchar, residualvamt varchar, totmonrnetfin varchar, instaldedamt varchar,
    intammdafin varchar, vatmdatbefin varchar, rtadterms varchar, advrentamt varchar, intadtafin varchar,
    totadrent varchar, firstinstaldedamt varchar, finstinstamt varchar, qbefl2 varchar, crossale1 varchar,
    auagecode varchar
);

CREATE TABLE public.bl11lcpf (
    agreementnumber varchar, indepagree varchar, recdate timestamp, reledate timestamp
);

CREATE TABLE public.assetactiveview (
    qbemdc varchar, agreementnumber varchar, qbecmc varchar, qbepdt varchar, qbercd varchar,
    qbevin varchar, qbekey varchar, qbefgc varchar, platetype varchar
);

CREATE TABLE public.assetusage (
    assetusagecode varchar
);

CREATE TABLE public.customerview (
    customerfirstname varchar, customermiddlename varchar, customerlastname varchar, phone2 varchar, phone2masked varchar,
    homephone varchar, homephonemasked varchar, email varchar, homeaddress1 varchar, homeaddress2 varchar,
    homeaddress3 varchar, homeaddress4 varchar, pobox varchar, businessfaxno varchar, blacklistedflag numeric(1),
    pfsalutation varchar, pfmlrsal varchar, employercountry varchar, natidoriqama varchar, idorqama varchar,
    stateid varchar, expirydate varchar, title varchar, oldfileno varchar, contactscount varchar,
    customercode varchar, nationality varchar, agreementnumber varchar, recorddate varchar, typeexport varchar,
    numberinfamily varchar, tradeaccountnumber varchar, userid varchar, grssamtfin varchar, inteamt varchar,
    assetusagecode varchar, locncode1 varchar, locncode2 varchar, locncode3 varchar, locncode4 varchar,
    locncode5 varchar, relationshipmgr varchar, assetcode varchar, relationshipcode varchar, currencycode varchar,
    introducercode varchar, salesman varchar, suppliercode varchar, privilegeclubcode varchar, autogenflag varchar,
    effrate varchar, flatrate varchar, factor varchar, maturity varchar, installamt varchar,
    currinstalamt varchar, freestamp varchar, afacvlu varchar, residualvamt varchar, totmonrnetfin varchar,
    monthrent varchar, instaldedamt varchar, intammdafin varchar, vatmdatbefin varchar, rtadterms varchar,
    advrentamt varchar, intadtafin varchar, totadrent varchar, firstinstaldedamt varchar, finstinstamt varchar,
    currencyentitycode varchar, qbefl2 varchar, crossale1 varchar, agreementstatus varchar, firmnumber varchar,
    customerdetails varchar, customerrejectremark varchar, introducerbranch varchar
);

CREATE TABLE public.pmcounterfoil1pf (
    requestid varchar, custsupref varchar, itemid varchar, independencequeid varchar, agreementnumber varchar,
    queuenumber5 varchar
);

CREATE TABLE public.make (
    code varchar, vehicletype varchar
);

CREATE TABLE public.vehcategory (
    vehicletype varchar
);

-- demat and service-tax bills (demattransaction)
CREATE TABLE public.view_ftd_bill (
    firm_number numeric, branch_code numeric, exchange_code varchar, settlement_number numeric, bill_date timestamp, transaction_date timestamp,
    scrip_code varchar, actual_scrip_code varchar, bill_number numeric, bill_edit_number numeric, book_type_code varchar, account_code varchar,
    sub_account_code varchar, account_type_code numeric, debit_or_credit varchar, service_tax_amount numeric, cmbp_id varchar, ucc_code varchar,
    ucc_ref_number varchar, year numeric, access_time timestamp, last_edited_on timestamp, dp_type_code varchar, buyer_seller varchar,
    org_cp_id varchar, contract_number varchar, exchange_order_number varchar, exchange_trade_number varchar, project_code varchar,
    dealer_name varchar, pan_number varchar, sst_on_turnover numeric, service_tax_advalorem_rate numeric, family_code varchar,
    sub_family_code varchar, dealer_code varchar, org_dealer_code varchar, tm_group_code varchar, introducer_code varchar
);

CREATE TABLE public.view_ftd_firm (
    firm_number_ numeric, dealer_code varchar, sub_broker_code varchar
);
-- service tax payable (getServicetaxPayable): the firms' contracts, their service tax data, charge codes and rates
CREATE TABLE public.firmcontract (
    tpfirmcd varchar, fcpartyty varchar, fcpartycd varchar, fctmpband varchar, fcparty varchar, fpstype varchar,
    tmpbranchcd varchar, fcverified varchar, fceffectfrdt timestamp, fcamount numeric
);

CREATE TABLE public.app_tsc_contract_data (
    tpfirmcd varchar, tscperc numeric, servicetax numeric
);

CREATE TABLE public.sbdlfinmak1_rights (
    lsdbname varchar, fyeardata varchar
);

CREATE TABLE public.wc_chargecode (
    chargetype varchar, chargename varchar
);

CREATE TABLE public.wc_servicetax (
    servname varchar, amount numeric
);

CREATE TABLE public.exchangerate (
    firmnumber varchar, fyear varchar, currencycode varchar, ratetype varchar, ratedate timestamp, rate numeric
);

-- the firm's rate of a currency on or before the date, 1 where none
CREATE FUNCTION public.geteffexchangerate(tdDate timestamp, tcFyear varchar, tcFirm varchar, tcCurrency varchar, tcRatetype varchar) RETURNS numeric LANGUAGE sql STABLE AS $$
    SELECT coalesce((SELECT rate FROM public.exchangerate WHERE firmnumber = tcFirm AND fyear = tcFyear AND currencycode = tcCurrency
        AND ratetype = tcRatetype AND ratedate <= tdDate ORDER BY ratedate DESC LIMIT 1), 1)
$$;
