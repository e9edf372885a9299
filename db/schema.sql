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

-- PUBLIC: the login's own tables, which the code names without a schema: clients, bills, ledger, remark templates
CREATE TABLE public.ldcompany (
    companyid   varchar(10),
    companyname varchar(60)
);

CREATE TABLE public.ldclients (
    companyid        varchar(10),
    clientcode       varchar(15),
    clientname       varchar(60),
    branchcode       varchar(10),
    familycode       varchar(15),
    installercode    varchar(15),
    curinstallercode varchar(15),
    status           varchar(10),
    emailid          varchar(60),
    mobileno         varchar(15),
    teamleader       varchar(15),
    introducercode   varchar(15),
    marginamount     numeric(15,2)
);

CREATE TABLE public.ldbills (
    companyid    varchar(10),
    clientcode   varchar(15),
    billno       varchar(15),
    billdate     timestamp,
    settlementno varchar(10),
    segment      varchar(10),
    debitamount  numeric(15,2),
    creditamount numeric(15,2)
);

CREATE TABLE public.ldledger (
    companyid   varchar(10),
    finyear     numeric(4),
    acno        varchar(15),
    branchcode  varchar(10),
    voucherdate timestamp,
    vouchertype varchar(5),
    drcr        varchar(1),
    amount      numeric(15,2),
    cleared     varchar(1)
);

CREATE TABLE public.ldremarkconfig (
    companyid      varchar(10),
    financialyear  varchar(9),
    detailtemplate varchar(500),
    footertemplate varchar(500),
    headertemplate varchar(500)
);

CREATE TABLE public.ldusersecurity (
    firmnumber varchar(10),
    userid     varchar(30),
    branchcode varchar(10)
);

CREATE TABLE public.parametermaster (
    parameter_code varchar(30),
    parameter_type varchar(30),
    parameter_name varchar(60)
);

-- each firm's, year's and exchange's parameters, as the maker enters them and the checker approves them
CREATE TABLE public.xparametermaster (
    xparameter_code               numeric(10),
    parameter_code                varchar(30),
    firm_code                     varchar(10),
    year_code                     varchar(9),
    exchcode                      varchar(60),
    operation                     varchar(60),
    entrystate                    varchar(60),
    checkerstate                  varchar(60),
    yearcd                        varchar(60),
    active                        varchar(60),
    description                   varchar(60),
    allowmodify                   varchar(60),
    makernote                     varchar(60),
    sebiregno                     varchar(60),
    segmentcode                   varchar(60),
    makername                     varchar(60),
    checkerid                     varchar(60),
    dpname                        varchar(60),
    tradingmember                 varchar(60),
    clearingaccount               varchar(60),
    exchangeaddress               varchar(60),
    segmentname                   varchar(60),
    bankaccount                   varchar(60),
    dpid                          varchar(60),
    poolaccount                   varchar(60),
    exchangename                  varchar(60),
    bankcode                      varchar(60),
    membercode                    varchar(60),
    makerid                       varchar(60),
    clearingmember                varchar(60),
    settlecycle                   varchar(60),
    clearingcode                  varchar(60),
    exchangetransactionchargeacct varchar(60),
    useripaddress                 varchar(60),
    makerremarks                  varchar(60),
    createdby                     varchar(60),
    complianceofficer             varchar(60),
    exchangename_code             varchar(60),
    brokerageaccount              varchar(60),
    bankname                      varchar(60),
    dpclearid                     varchar(60),
    payinbank                     varchar(60),
    makerstat                     varchar(60),
    bsemember                     varchar(60),
    nsemember                     varchar(60),
    mcxmember                     varchar(60),
    pannumber                     varchar(60),
    contractprefix                varchar(60),
    contractnoteformat            varchar(60),
    contractnotefooter            varchar(60),
    exchangename_details          varchar(60),
    contracttemplate              varchar(60),
    billprefix                    varchar(60),
    clearingcode_details          varchar(60),
    checkersignature              varchar(60),
    tradingmember_detail          varchar(60),
    exchangeregistrationcode      varchar(60),
    makerremarks_details          varchar(60),
    complianceofficer_detail      varchar(60),
    checkername                   varchar(60),
    settlementbankaccount         varchar(60),
    ifsccode                      varchar(60),
    nsdldpid                      varchar(60),
    marginaccount                 varchar(60),
    billsuffix                    varchar(60),
    contractsuffix                varchar(60),
    fees                          numeric(15,4),
    tiers                         numeric(15,4),
    units                         numeric(15,4),
    sebifeerate                   numeric(15,4),
    cgstrate                      numeric(15,4),
    payoutdays                    numeric(15,4),
    clearingfee                   numeric(15,4),
    futuresrate                   numeric(15,4),
    stamprate                     numeric(15,4),
    payindays                     numeric(15,4),
    settledays                    numeric(15,4),
    optionsrate                   numeric(15,4),
    turnoverrate                  numeric(15,4),
    sttrate                       numeric(15,4),
    sttfutures                    numeric(15,4),
    maxorderqty                   numeric(15,4),
    versionno                     numeric(15,4),
    sebifeepercrore               numeric(15,4),
    payintime                     numeric(15,4),
    pricebandpercent              numeric(15,4),
    minorderqty                   numeric(15,4),
    sgstrate                      numeric(15,4),
    brokeragerate                 numeric(15,4),
    maxpositionlimit              numeric(15,4),
    clearingcharge                numeric(15,4),
    sebifeepercrore_limit         numeric(15,4),
    transactionchargeoptionrate   numeric(15,4),
    margin                        numeric(15,4),
    marginpercent                 numeric(15,4),
    exposurelimit                 numeric(15,4),
    minbrokerage                  numeric(15,4),
    stamprate_amount              numeric(15,4),
    gstrate                       numeric(15,4),
    sebifeepercrore_value         numeric(15,4),
    marketlot                     numeric(15,4),
    sttoptions                    numeric(15,4),
    maxordervalue                 numeric(15,4),
    auctionpenaltyrate            numeric(15,4),
    lotsize                       numeric(15,4),
    circuitlimitpercent           numeric(15,4),
    currencyfuturesrate           numeric(15,4),
    maxbrokerage                  numeric(15,4),
    delayedpayrate                numeric(15,4),
    sebifeerate_rate              numeric(15,4),
    sttdelivery                   numeric(15,4),
    deliveryrate                  numeric(15,4),
    spanmarginrate                numeric(15,4),
    currencyoptionsrate           numeric(15,4),
    commodityfuturesrate          numeric(15,4),
    circuitlimitpercent_limit     numeric(15,4),
    clearingcharge_amount         numeric(15,4),
    investorprotectionfundrate    numeric(15,4),
    exposuremargin                numeric(15,4),
    sebifeerate_amount            numeric(15,4),
    contractnoteno                numeric(15,4),
    brokeragerate_amount          numeric(15,4),
    mtfinterestrate               numeric(15,4),
    gstonbrokerage                numeric(15,4),
    sebifeerate_days              numeric(15,4),
    sttrate_amount                numeric(15,4),
    facevalue                     numeric(15,4)
);

CREATE TABLE public.benmaster (
    companyid     varchar(10),
    clientcode    varchar(15),
    benaccountno  varchar(16),
    dpid          varchar(8),
    dpname        varchar(60),
    benname       varchar(60),
    bentype       varchar(10),
    poaflag       varchar(1),
    status        varchar(10),
    panno         varchar(10),
    opendate      timestamp,
    bankname      varchar(60),
    bankaccountno varchar(20),
    ifsccode      varchar(11)
);

CREATE TABLE public.scripchgexception (
    companyid     varchar(10),
    scripcode     varchar(12),
    scripname     varchar(60),
    clientcode    varchar(15),
    chargetype    varchar(10),
    chargerate    numeric(15,4),
    minimumcharge numeric(15,2),
    fromdate      timestamp,
    todate        timestamp,
    active        varchar(1)
);
