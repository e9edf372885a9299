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

-- CR: accounts, client branches, firms and the clients' firm rights
CREATE SCHEMA cr;

CREATE TABLE cr.account (
    firmnumber       varchar(10),
    actno            varchar(20),
    actname          varchar(100),
    handphone        varchar(20),
    fax              varchar(20),
    email            varchar(100),
    emailalt         varchar(100),
    industrytypecode varchar(10),
    addr1            varchar(100),
    postcode         varchar(10),
    ctrycode         varchar(10),
    statecode        varchar(10),
    citycode         varchar(10),
    branchcode       varchar(10)
);

CREATE TABLE cr.clientbranch (
    firmnumber varchar(10),
    clientcode varchar(30),
    branchcode varchar(10)
);

CREATE TABLE cr.firm (
    firmnumber       varchar(10),
    firmname         varchar(100),
    firmstatusactive numeric(1),
    nodename         varchar(30)
);

CREATE TABLE cr.clientfirmrights (
    firmnumber     varchar(10),
    clientcode     varchar(30),
    firmrightscode varchar(10)
);

-- HR: the payroll users, employees and their payroll categories
CREATE SCHEMA hr;

CREATE TABLE hr.prf_user (
    userid   varchar(30),
    username varchar(30)
);

CREATE TABLE hr.employee (
    t_emp_col        varchar(20),
    t_payrollcat_col varchar(20)
);

CREATE TABLE hr.payrollcategory (
    f_payrollcat_col    varchar(20),
    t_payrollcat_col    varchar(20),
    payrollcat_category varchar(50)
);

-- LAD: book types and the delivery history
CREATE SCHEMA lad;

CREATE TABLE lad.booktype (
    booktypecode varchar(10),
    booktypename varchar(50)
);

CREATE TABLE lad.history (
    firmnumber       varchar(10),
    acttempcode      varchar(10),
    acttype          varchar(10),
    actno            varchar(20),
    actname          varchar(100),
    earlybookingtype varchar(10),
    culturecode      varchar(10),
    branchcode       varchar(10),
    lantempcode      varchar(10),
    boxtempcode      varchar(10),
    invlantempcode   varchar(10),
    invboxtempcode   varchar(10),
    terminalcode     varchar(10),
    exchgcode        varchar(10),
    booktypecode     varchar(10),
    deliveryno       numeric(10),
    invne            numeric(10),
    invhd            numeric(10),
    booklangcode     varchar(10),
    bookformat       varchar(10),
    lanfooter        varchar(100),
    terminaltype     varchar(10),
    boxfooter        varchar(100),
    shiptocode       varchar(10),
    description      varchar(100),
    wordingcode      varchar(10),
    historytempcode  varchar(10),
    frompress        varchar(10),
    langname         varchar(30),
    boxname          varchar(30),
    invoicename      varchar(30),
    batchdate        timestamp,
    deliverqty       numeric(12,2),
    cdeliverqty      numeric(12,2)
);

-- MASTER: the fields that a firm's user may not see
CREATE SCHEMA master;

CREATE TABLE master.auth (
    t_auth_table     varchar(30),
    t_auth_field     varchar(30),
    s_firm_number    varchar(10),
    s_user_id        varchar(30),
    t_emp_col        varchar(20),
    t_payrollcat_col varchar(20)
);

-- PUBLIC: the login's own tables and functions, which the code names without a schema
CREATE TABLE public.mbooks (
    exchange        varchar(10),
    booktypecode    varchar(10),
    booktype        varchar(10),
    setup           varchar(10),
    settlementdate  timestamp,
    tradedate       timestamp,
    marketbooktype  varchar(10),
    booksegmentcode varchar(10)
);

CREATE TABLE public.booksegment (
    booksegmentcode varchar(10),
    bourseno        numeric(5)
);

CREATE TABLE public.tmpattbltd (
    exchange        varchar(10),
    settlementno    numeric(10),
    booktype        varchar(10),
    transactiondate timestamp,
    settlementdate  timestamp
);

CREATE TABLE public.tmpattbltd_d (
    exchange        varchar(10),
    settlementno    numeric(10),
    booktype        varchar(10),
    transactiondate timestamp,
    settlementdate  timestamp
);

CREATE TABLE public.markettrd (
    exchange        varchar(10),
    settlementno    numeric(10),
    booktype        varchar(10),
    transactiondate timestamp,
    settlementdate  timestamp
);

CREATE TABLE public.settlement_work (
    masterdbname varchar(30),
    hosting      varchar(30),
    exchange     varchar(10),
    settlementno numeric(10),
    booktype     varchar(10)
);

CREATE TABLE public.ismtblsettlementstatus (
    stt_ex     varchar(10),
    stt_co     varchar(10),
    stt_settdt timestamp,
    stt_setno  numeric(10)
);

CREATE TABLE public.smbps (
    exchange          varchar(10),
    masterdbname      varchar(30),
    hosting           varchar(30),
    sharedatabasename varchar(30)
);

CREATE TABLE public.hosting (
    exchange          varchar(10),
    masterdbname      varchar(30),
    hosting           varchar(30),
    sharedatabasename varchar(30)
);

CREATE TABLE public.fmsfinistmtdtl_du (
    companyid       varchar(10),
    gc_fin_year     varchar(10),
    exchangecode    varchar(10),
    def_trmpropid   varchar(20),
    bldgid          varchar(20),
    settletype      varchar(10),
    def_stmntnbr    varchar(20),
    dailyremarks    varchar(100),
    y4kdate         numeric(8),
    dperadjtypcode  varchar(10),
    dsureadjtypcode varchar(10),
    dvehadjtypcode  varchar(10),
    dpetadjtypcode  varchar(10),
    ddsadjtypcode   varchar(10),
    dmanadjtypcode  varchar(10),
    tmpamtfield     numeric(14,2),
    termpamtfield   numeric(14,2),
    tmpbbfmldrate   numeric(14,2),
    tmpcrdnoteamt   numeric(14,2),
    tmpcrdpersamt   numeric(14,2),
    tmpcrdsuramt    numeric(14,2),
    tmpddepamt      numeric(14,2),
    tmpequipsamt    numeric(14,2),
    tmpfeeamt       numeric(14,2),
    tmppromoamt     numeric(14,2),
    tmpgstamt       numeric(14,2),
    tmplablamt      numeric(14,2),
    tmpmatlamt      numeric(14,2),
    tmpothramt      numeric(14,2),
    tmpresult       numeric(14,2),
    tmpsvceamt      numeric(14,2),
    tmpsvcsamt      numeric(14,2),
    tmptotamt       numeric(14,2),
    tmptoattamt     numeric(14,2),
    amtorearsref    varchar(20),
    tmpwaveamt      numeric(14,2),
    tmpwrtnfmldrate numeric(14,2),
    feememorandum   varchar(20),
    tot_fee         numeric(14,2),
    mgclocreceipt   varchar(20),
    premarreffeenum varchar(20),
    prom_contactref varchar(20),
    accountnote     varchar(100),
    linechargecode  varchar(10),
    radiolink       varchar(20)
);

CREATE TABLE public.du_process_termstmt_all (
    companyid        varchar(10),
    gc_fin_year      varchar(10),
    exchangecode     varchar(10),
    terminalid       varchar(20),
    propertyid       varchar(20),
    settletypecode   varchar(10),
    stmtid           varchar(20),
    quoteremarks     varchar(100),
    moveindate       timestamp,
    moveoutdate      timestamp,
    personaladjcode  varchar(10),
    def_stmntnbr     varchar(20),
    dailyremarks     varchar(100),
    y4kdate          numeric(8),
    tmppromoamt      numeric(14,2),
    linechargecode   varchar(10),
    surchargeadjcode varchar(10),
    vehicleadjcode   varchar(10)
);

CREATE TABLE public.carrier (
    cfirmno       varchar(10),
    tcftpaddress  varchar(100),
    tcftpusername varchar(30),
    tcftppassword varchar(30),
    tnport        numeric(5)
);

CREATE TABLE public.saldconstants (
    tcftpaddress     varchar(100),
    cfrdnoftpaddress varchar(100),
    cfrdnoftptcp     varchar(30),
    cfrdnoftppwd     varchar(30),
    nfrdnoftpporttp  numeric(5)
);

CREATE TABLE public.inrate (
    firmnumber    varchar(10),
    intcode       varchar(10),
    intrate       numeric(18,6),
    intround      numeric(2),
    intangle      numeric(2),
    datasessionid numeric(10),
    cadddt        timestamp,
    ladddt        timestamp,
    cadduser      varchar(30),
    ladduser      varchar(30),
    cchgdt        timestamp,
    lchgdt        timestamp,
    cchguser      varchar(30),
    lchguser      varchar(30)
);

CREATE TABLE public.intface (
    intcode    varchar(10),
    intdesca   varchar(50),
    quotebasis varchar(10),
    intbasis   varchar(10),
    qbordr     numeric(4)
);

CREATE TABLE public.infxspot (
    intcode  varchar(10),
    currcode varchar(3),
    equiv    numeric(18,6),
    divl     numeric(18,6),
    bid1     numeric(18,6),
    ask1     numeric(18,6)
);

CREATE TABLE public.derive (
    dercode    varchar(10),
    deriveflag varchar(1),
    currcode   varchar(3),
    derivea2   varchar(30),
    bid1       numeric(18,6),
    ask1       numeric(18,6)
);

CREATE TABLE public.vw_fullstk (
    sys_comp_code numeric(10),
    sell_code     varchar(10),
    splitno       varchar(10),
    exchange_code varchar(10),
    to_exchange   varchar(10),
    book_type     varchar(1),
    uom_code      varchar(10),
    calctype      varchar(1),
    stockcode     varchar(20),
    libcode       varchar(20),
    liccode       varchar(20),
    booksize      varchar(10),
    titlecode     varchar(20),
    title         varchar(60),
    author_code   varchar(10),
    publish_code  varchar(10),
    barcode       varchar(20),
    selltax_yn    varchar(1),
    store_code    varchar(10),
    currency_code varchar(3),
    cost_all      numeric(18,2),
    cost_lib      numeric(18,2),
    title_okey    varchar(20),
    alt_title     varchar(60),
    reserved_by   varchar(30),
    cust_code     varchar(10),
    branch_code   varchar(10),
    reserved_for  varchar(30),
    costprice     numeric(18,2),
    sellprice     numeric(18,2),
    done_by       varchar(30),
    done_date     timestamp,
    ordfiscyr     varchar(9),
    ordseqno      numeric(10)
);

CREATE TABLE public.vw_bkkey (
    sys_comp_code numeric(10),
    sell_code     varchar(10),
    splitno       varchar(10),
    exchange_code varchar(10),
    book_type     varchar(1),
    uom_code      varchar(10),
    calctype      varchar(1),
    stockcode     varchar(20),
    liccode       varchar(20),
    booksize      varchar(10),
    titlecode     varchar(20),
    title         varchar(60),
    author_code   varchar(10),
    publish_code  varchar(10),
    barcode       varchar(20),
    selltax_yn    varchar(1),
    currency_code varchar(3),
    cost_all      numeric(18,2),
    cost_lib      numeric(18,2),
    title_okey    varchar(20),
    alt_title     varchar(60),
    reserved_by   varchar(30),
    cust_code     varchar(10),
    branch_code   varchar(10),
    reserved_for  varchar(30),
    costprice     numeric(18,2),
    sellprice     numeric(18,2),
    done_by       varchar(30),
    done_date     timestamp,
    ordfiscyr     varchar(9),
    ordseqno      numeric(10)
);

CREATE TABLE public.vw_noexhyn (
    sys_comp_code numeric(10),
    exchange_code varchar(10),
    book_type     varchar(1),
    stockcode     varchar(20),
    libcode       varchar(20),
    to_number     varchar(10)
);

CREATE TABLE public.vw_seltype (
    exchange_code varchar(10),
    booktype      varchar(1),
    booksize      varchar(10)
);

CREATE TABLE public.tmp_tran (
    sys_comp_code numeric(10),
    exchange_code varchar(10),
    booktype      varchar(1)
);

CREATE TABLE public.calock (
    firmnumber   varchar(10),
    exchangecode varchar(10),
    booktypecode varchar(10),
    vallan       numeric(2),
    cashlock     timestamp,
    purchaselock timestamp,
    saleslock    timestamp
);

CREATE TABLE public.smconfigsetup (
    firmnumber                      varchar(10),
    financialyear                   varchar(9),
    coloreditpricecallchoice        numeric(1),
    configsetupynsalepurchaseexc    numeric(1),
    configsetupynwithholding        numeric(1),
    configsetupynhpmultinstallments numeric(1),
    configsetupynstkmodsmgr         numeric(1),
    configsetupyncmmodsmgr          numeric(1),
    configsetupyncmmodasgn          numeric(1)
);

CREATE TABLE public.tablcoloredit (colortypecode varchar(10));

CREATE TABLE public.tablvatrates (vatpercentage numeric(5,2));

CREATE TABLE public.tablwithholding (whvehiclecode varchar(10));

CREATE TABLE public.tablhpinstallment (inscode varchar(10));

CREATE TABLE public.tablstockstatus (stcstatuscode varchar(10));

CREATE TABLE public.tablcolourmaster (colorcode varchar(10));

CREATE TABLE public.tablcolourassign (colpaycateg varchar(10));

-- the settings that the CF_* functions return, each kept under the function's name
CREATE TABLE public.setupkeyvalues (
    functionname   varchar(30),
    keyvaluepairs  varchar(4000)
);

CREATE FUNCTION public.cf_sm_rates() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_SM_RATES' $$;

CREATE FUNCTION public.cf_paycat() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_PAYCAT' $$;

CREATE FUNCTION public.cf_financer() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_FINANCER' $$;

CREATE FUNCTION public.cf_check_loginlimit() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_CHECK_LOGINLIMIT' $$;

CREATE FUNCTION public.cf_airstack() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_AIRSTACK' $$;

CREATE FUNCTION public.cf_savingsacc_param() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_SAVINGSACC_PARAM' $$;

CREATE FUNCTION public.cf_ocsvehicletype() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_OCSVEHICLETYPE' $$;

CREATE FUNCTION public.cf_veh_trade_rates() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_VEH_TRADE_RATES' $$;

CREATE FUNCTION public.cf_bookingstatus() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_BOOKINGSTATUS' $$;

CREATE FUNCTION public.cf_get_booktypefororder() RETURNS varchar LANGUAGE sql STABLE AS $$ SELECT keyvaluepairs FROM setupkeyvalues WHERE functionname = 'CF_GET_BOOKTYPEFORORDER' $$;
