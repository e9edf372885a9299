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

-- LDF: the firm's own schema (the example's and the tests' firm)
CREATE SCHEMA ldf;

CREATE TABLE ldf.agents (
    cminsagent numeric(11), cagentnum varchar(11), cskypeloginid varchar(50), cagentname varchar(100), ccompany varchar(100), ccompanynm varchar(100),
    caddress1 varchar(100), caddress2 varchar(100), ccity varchar(30), czipcity varchar(30), cctype varchar(10),
    cstafflname varchar(50), cstaffmname varchar(50), cstaffcode varchar(10), delexcl varchar(1), delinclude varchar(1),
    nagentpct numeric(6,2), ninspct numeric(6,2), ccompfirmname varchar(100), cagccounty varchar(30), cagcontact varchar(50),
    cagphone varchar(20), cagext varchar(10), cagfax varchar(20), cagemail varchar(100), caginsureto varchar(100), cagagfirmname varchar(100),
    cagnotes varchar(200), cupdateuser varchar(30), dupdatedate timestamp, cupdatedate timestamp, cupdatetime varchar(11),
    cactionverified varchar(1), cdatasign varchar(10), cidtype varchar(10)
);

-- LIVELDF: firm LDF's statement files and its general ledger header of 2026
CREATE SCHEMA liveldf;

CREATE TABLE liveldf.lctemdata (
    lcdataency          varchar(60),
    lcdatapath          varchar(200),
    lcdecpath           varchar(200),
    lcsessionid         varchar(60),
    lcslnooldfoldername varchar(200),
    lcslnonewfoldername varchar(200)
);

CREATE TABLE liveldf.glheader2026 (
    lcyearstatementdata varchar(60),
    lcstmtid            varchar(30),
    lcslnooldfoldername varchar(200),
    lcslnonewfoldername varchar(200),
    lceltfilename       varchar(200)
);

-- the login's synonym for its firm's header
CREATE VIEW public.glheader2026 AS SELECT * FROM liveldf.glheader2026;

-- GL: account groups, the day book, accounts and ledger names
CREATE SCHEMA gl;

CREATE TABLE gl.acct_group (acct_group_code varchar(20), acct_group_name varchar(60), debit_amt numeric(15,2), credit_amt numeric(15,2));

CREATE TABLE gl.day_book (
    firm_code    varchar(10),
    financial_yr varchar(4),
    tran_date    timestamp,
    account_code varchar(20),
    carry_ac     varchar(20),
    dp_account   varchar(20),
    x_source     varchar(1),
    dr_amount    numeric(15,2),
    cr_amount    numeric(15,2),
    br_code      varchar(10),
    branchcode   varchar(10),
    branch_code  varchar(10),
    acct_name    varchar(60),
    exg_sys_code varchar(10)
);

CREATE TABLE gl.acct (
    firm_code        varchar(10),
    account_code     varchar(20),
    branch_code      varchar(10),
    branch_name      varchar(60),
    parent_code      varchar(10),
    intro_code       varchar(10),
    dealer_code      varchar(10),
    cura_dealer_code varchar(10),
    team_lead_code   varchar(10),
    intro_br         varchar(10),
    sub_broker       varchar(10)
);

CREATE TABLE gl.logdet (account_code varchar(20), ledger_name varchar(60), trandate timestamp);

-- SETT: clients and their merged (custom) codes
CREATE SCHEMA sett;

CREATE TABLE sett.client (firm_code varchar(10), client_code varchar(20), client_type_1 varchar(2), inactive numeric(1));

CREATE TABLE sett.custom_code (firm_code varchar(10), custom_prim_code varchar(20), custom_sec_code varchar(20));

-- PUBLIC: the login's own tables, views and functions, which the code names without a schema (the search path finds them here)
-- clients, addresses, exchanges and transactions
CREATE TABLE public.clientmaster (
    firm_num           varchar(10),
    acct_cd            varchar(20),
    last_nm            varchar(60),
    first_nm           varchar(60),
    short_name         varchar(30),
    cli_grp_capital    numeric(15,2),
    agreemt_date       timestamp,
    industry           varchar(30),
    residential_status varchar(10),
    branch_cd          varchar(10),
    sub_branch_cd      varchar(10),
    dealer_cd          varchar(10),
    vbranch_cd         varchar(10),
    party_value        varchar(10),
    party_value_1      varchar(10),
    cli_grp_pan_num    varchar(10),
    passport_num       varchar(20),
    cert_nr            varchar(20),
    org_name           varchar(60),
    org_lastupdated    timestamp,
    org_lastby         varchar(30),
    org_entrydt        timestamp,
    crt_dt             timestamp,
    brkg_scheme_cd     varchar(10),
    e_confirm          varchar(1),
    acct_type          varchar(10),
    key_acct           varchar(1),
    email1             varchar(60),
    email2             varchar(60),
    rel_short_ref      varchar(30),
    rel_last_nm        varchar(20),
    acct_status        varchar(1),
    prod_code          varchar(10)
);

CREATE TABLE public.addressmaster (
    acct_cd    varchar(20),
    address_id varchar(3),
    addrc1     varchar(60),
    addrc2     varchar(60),
    city       varchar(10),
    state      varchar(10),
    country    varchar(10),
    pincode    varchar(10)
);

CREATE TABLE public.state (state_cd varchar(10));

CREATE TABLE public.ctry (ctry_cd varchar(10), ctrycode varchar(30));

CREATE TABLE public.city (city_cd varchar(10), citycode varchar(30));

CREATE TABLE public.tb_mobileno_wa (acct_cd varchar(20));

CREATE TABLE public.clientbrkgscheme (
    brkg_scheme_cd varchar(10),
    group_code     varchar(10),
    closed         varchar(1),
    cli_grp_ind    varchar(1),
    lmtchk_1       varchar(1),
    lmtchk_2       varchar(1),
    lmtchk_3       varchar(1),
    lmtchk_4       varchar(1),
    lmtchk_5       varchar(1)
);

CREATE TABLE public.clientfamilylink (acct_cd varchar(20), bo_id varchar(20), bo_link_id varchar(10));

CREATE TABLE public.accountpool (acct_cd varchar(20), first_nm varchar(60));

CREATE TABLE public.usersbranchexchange (
    acct_cd       varchar(20),
    branch_cd     varchar(10),
    sub_branch_cd varchar(10),
    exch_cd       varchar(10),
    exc_id        varchar(1),
    cli_grp_prod  varchar(10)
);

CREATE TABLE public.exchmaster (master_exch_cd varchar(10), syst_exch_cd varchar(10), exch_desc varchar(60), inst_type varchar(10));

CREATE TABLE public.subbrokerleads (
    acct_cd          varchar(20),
    branch_cd        varchar(10),
    sub_branch_cd    varchar(10),
    rel_last_nm      varchar(20),
    rel_add1         varchar(60),
    rel_add2         varchar(60),
    rel_add3         varchar(60),
    rel_add4         varchar(60),
    rel_cntry_cd     varchar(10),
    rel_pin_code     varchar(10),
    rel_city_cd      varchar(10),
    rel_state_cd     varchar(10),
    rel_contact_pers varchar(60),
    rel_phone_off    varchar(20),
    rel_phone_res    varchar(20),
    rel_phone_onmob  varchar(20),
    rel_phone_usmob  varchar(20),
    rel_email_user   varchar(60),
    rel_email_domain varchar(60),
    org_unq_id_l     varchar(10),
    ls_indicator     varchar(2),
    org_exch         varchar(1)
);

CREATE TABLE public.exchinclude_p_t (firm_num varchar(10), fy_code numeric(4), acct_cd varchar(20), branch_cd varchar(10), tran_date timestamp);

CREATE TABLE public.instmaster (acct_cd varchar(20), synonymcode varchar(20), inst_type varchar(10));

CREATE TABLE public.exchexclude_p_t (inst_code varchar(20), branch_cd varchar(10), tran_date timestamp);

CREATE TABLE public.usersscope (firm_num varchar(10), login_id varchar(30), acct_cd varchar(20));

CREATE TABLE public.transreference (firm_num varchar(10), login_id varchar(30), transroute varchar(10), transroute1 varchar(10));

-- loan documents (memos), their branches, models and users' rights
CREATE TABLE public.memo (
    datasessionid       numeric(10),
    fc_firm_code        varchar(10),
    fc_groupcode        varchar(10),
    memo_fb_f3c         numeric(1),
    fc_firmname         varchar(60),
    fc_nric             varchar(20),
    fc_newic            varchar(20),
    fc_plateno          varchar(20),
    fc_introducerbranch varchar(10),
    fc_srattertiverep   varchar(10),
    fc_inrdsa           varchar(10)
);

CREATE TABLE public.memmm (
    fc_firm_code      varchar(10),
    fc_loandocumentno varchar(20),
    br_address        varchar(100),
    br_area           varchar(30),
    br_firm           varchar(10),
    br_groupcode      varchar(10)
);

CREATE TABLE public.sysbrand (fc_modelcode varchar(10), fc_brandcode varchar(10), fc_modeldesc varchar(60));

CREATE TABLE public.modelgrp_view (fc_brandcode varchar(10), fc_branddesc varchar(60));

CREATE TABLE public.modelgrp_view_2 (fc_brandcode varchar(10), fc_branddesc varchar(60));

CREATE TABLE public.memod (datasessionid numeric(10), xmodel varchar(10), xcolourcode varchar(10));

CREATE TABLE public.memod_view (
    datasessionid        numeric(10),
    fc_firm_code         varchar(10),
    fc_prodgroupcode     varchar(10),
    xmodel               varchar(10),
    xcolourcode          varchar(10),
    fc_otrprice          numeric(15,2),
    fc_plateno           varchar(20),
    fc_deliveryorderdate timestamp,
    fc_accountstartdate  timestamp,
    fc_firstinstalment   timestamp,
    fc_endinstalment     timestamp,
    xfirstinstalment     timestamp,
    xendinstalment       timestamp,
    xtaxcode             varchar(20),
    fc_taxno             varchar(20)
);

CREATE TABLE public.sysfirm (fc_firm_code varchar(10), fc_introducerbranch varchar(10));

CREATE TABLE public.memo_data (datasessionid numeric(10), hp_agreement_no varchar(20));

CREATE TABLE public.memod_logistics_view_1 (fc_firm_code varchar(10), datasessionid numeric(10), fc_brancode varchar(10));

CREATE TABLE public.memod_logistics_view (
    fc_firm_code         varchar(10),
    datasessionid        numeric(10),
    fc_introducerbranch  varchar(10),
    fc_formulaforsubcat  varchar(10),
    fc_subfamilyformula  varchar(10),
    fc_dealerbranch      varchar(10)
);

CREATE TABLE public.monkyc (mo_kyccode varchar(10), mo_g11 varchar(1), mo_tlbcode varchar(10), mo_inrbcode varchar(10));

CREATE TABLE public.finfirm_data (datasessionid numeric(10), fc_prebuyerbranch varchar(10));

CREATE TABLE public.uvi_userbranch (fc_firm_code varchar(10), fc_userid varchar(30), fc_branchcode varchar(10));

CREATE TABLE public.finsls_uaccess (emp_id varchar(30), hl_sralrep varchar(10));

CREATE TABLE public.finint_uaccess (emp_id varchar(30), hl_intcode varchar(10));

CREATE TABLE public.sso_bankuser (bankuser varchar(30), banktype varchar(2), bankcode varchar(10));

CREATE TABLE public.sysususer (user_firm varchar(10), user_userid varchar(30), fc_groupcode varchar(10));

-- STANDTBL, and the CAMS masters of firm LDF (named after the firm)
CREATE TABLE public.standtbl (
    cltcode          varchar(20),
    banking          varchar(30),
    a_gank_nextangle varchar(20),
    intrylname       varchar(20),
    subho            varchar(30),
    familycode       varchar(30),
    subfamcode       varchar(30),
    dealer           varchar(30),
    branch           varchar(30),
    teamleader       varchar(30),
    introducer       varchar(30),
    relation         varchar(30)
);

CREATE TABLE public.ldf_camsipmf (a_gank_nextangle varchar(20), pan varchar(20));

CREATE TABLE public.ldf_camscompanymaster (isin varchar(20));

CREATE TABLE public.h_benif_bank_det (
    firmnumber  varchar(10),
    party_code  varchar(20),
    benfcode    varchar(20),
    bankacno    varchar(30),
    actype      varchar(10),
    bankid      numeric(10),
    sliptotal   numeric(18,2),
    transdate   timestamp,
    status      varchar(1),
    exchange    varchar(10),
    subbrokerho varchar(10)
);

CREATE TABLE public.h_bankmaster (
    id                  numeric(10),
    bank_code           varchar(20),
    bank_name           varchar(100),
    bankmaster_ifscode  varchar(20),
    bankmaster_micrcode varchar(20),
    crossdealer         varchar(10)
);

CREATE TABLE public.h_benifbankmaster (
    bankid     numeric(10),
    defaultind varchar(1),
    slipno     varchar(20)
);

CREATE TABLE public.cbllist (
    firmnumber    varchar(10),
    party_code    varchar(20),
    branch_cd     varchar(10),
    sub_broker    varchar(10),
    city          varchar(30),
    mobile        varchar(20),
    email         varchar(100),
    pan_gir_no    varchar(20),
    ucc_code      varchar(20),
    dpid          varchar(20),
    activity_type varchar(1),
    ecn_flag      varchar(1)
);

CREATE TABLE public.beniftrsummary (
    dpid         varchar(20),
    marketdate   timestamp,
    interesttype varchar(10)
);

CREATE TABLE public.h_bendpdet (
    dpid     varchar(20),
    nsdltdid varchar(20),
    nsdldpid varchar(20),
    nsdlclid varchar(20),
    cdsltdid varchar(20),
    cdsldpid varchar(20),
    cdslclid varchar(20)
);

CREATE TABLE public.h_dpm_details (
    nsdldpid  varchar(20),
    cdsldpid  varchar(20),
    shorttype varchar(10)
);

CREATE TABLE public.h_linkmaster (
    firmnumber varchar(10),
    cl_code    varchar(20),
    cli_name   varchar(100)
);

CREATE TABLE public.bills_ (
    firm_number     numeric(10),
    bill_cycle_code varchar(10),
    reference       varchar(30),
    exchange        varchar(10),
    ho              varchar(10),
    branch          varchar(10),
    station         varchar(10),
    dial_number     varchar(10),
    useroom         varchar(1)
);

CREATE TABLE public.udtb_firm (
    firmnumber varchar(10), firmname varchar(100), mbtemail varchar(100), salutation varchar(20),
    address1 varchar(100), address2 varchar(100), address3 varchar(100), address4 varchar(100), address5 varchar(100), address6 varchar(100),
    city varchar(30), state varchar(30), zipcode varchar(10), isprimarycontact varchar(1),
    copyisreadonly varchar(1), copyisreadwrite varchar(1), copyisbespokeconfig varchar(1), copyisadmin varchar(1), isbespokeconfig varchar(1),
    consultnumb varchar(20)
);

CREATE TABLE public.udtb_clientsecurity (
    firmnumber varchar(10),
    userid varchar(30), udn1 numeric, udn2 numeric, udn3 numeric, udn4 numeric, udn5 numeric,
    udn6 numeric, udn7 numeric, udn8 numeric, udn9 numeric, udt1 varchar(100), udt2 varchar(100),
    udt3 varchar(100), udt4 varchar(100), udt5 varchar(100), udt6 varchar(100), udt7 varchar(100), udt8 varchar(100),
    udt9 varchar(100), udcfield1 varchar(100), udcfield2 varchar(100), udcfield3 varchar(100), udcfield4 varchar(100), udcfield5 varchar(100),
    udcfield6 varchar(100), udcfield7 varchar(100), udcfield8 varchar(100), udcfield9 varchar(100), udcfield10 varchar(100), udcfield11 varchar(100),
    udcfield12 varchar(100), udcfield13 varchar(100), udcfield14 varchar(100), udcfield15 varchar(100), udcfield16 varchar(100), udcfield17 varchar(100),
    udcfield18 varchar(100), udcfield19 varchar(100), udcfield20 varchar(100), udmfield1 varchar(4000), udmfield2 varchar(4000), udmfield3 varchar(4000),
    udmfield4 varchar(4000), udmfield5 varchar(4000), udmfield6 varchar(4000), udmfield7 varchar(4000), udmfield8 varchar(4000), udmfield9 varchar(4000),
    udmfield10 varchar(4000), udmfield11 varchar(4000), udmfield12 varchar(4000), udmfield13 varchar(4000), udmfield14 varchar(4000), udmfield15 varchar(4000),
    udmfield16 varchar(4000), udmfield17 varchar(4000), udmfield18 varchar(4000), udmfield19 varchar(4000), udmfield20 varchar(4000), uddatefield1 timestamp,
    uddatefield2 timestamp, uddatefield3 timestamp, uddatefield4 timestamp, uddatefield5 timestamp, uddatefield6 timestamp, uddatefield7 timestamp,
    uddatefield8 timestamp, uddatefield9 timestamp, uddatefield10 timestamp, uddatefield11 timestamp, uddatefield12 timestamp, uddatefield13 timestamp,
    uddatefield14 timestamp, uddatefield15 timestamp, uddatefield16 timestamp, uddatefield17 timestamp, uddatefield18 timestamp, uddatefield19 timestamp,
    uddatefield20 timestamp, flag01 varchar(1), flag02 varchar(1), flag03 varchar(1), flag04 varchar(1), flag05 varchar(1),
    flag06 varchar(1), flag07 varchar(1), flag08 varchar(1), flag09 varchar(1), flag10 varchar(1), flag11 varchar(1),
    flag12 varchar(1), flag13 varchar(1), flag14 varchar(1), flag15 varchar(1), flag16 varchar(1), flag17 varchar(1),
    flag18 varchar(1), flag19 varchar(1), flag20 varchar(1)
);

CREATE TABLE public.firmmaster (
    firmnumber varchar(10),
    foldername varchar(100)
);

CREATE TABLE public.branchmaster (
    firmnumber  varchar(10),
    branchcode  varchar(10),
    branchdesc  varchar(50),
    addr1       varchar(100),
    addr2       varchar(100),
    addr3       varchar(100),
    addressfax  varchar(20),
    branchmail  varchar(100),
    branchphone varchar(20),
    city        varchar(30),
    country     varchar(30),
    pincode     varchar(10)
);

CREATE TABLE public.cari (
    firma_no varchar(10), subho varchar(10), cari_sira_no numeric(10), cari_cins varchar(10), cari_kod numeric(10), cari_ack varchar(100),
    cari_vdaire_adi varchar(50), cari_vdaire_no varchar(20), cari_ulke_kod varchar(10), cari_sehir varchar(30), cari_ilce varchar(30),
    cari_adres_no varchar(20), cari_wwwadr varchar(100), cari_email varchar(100), cari_per_adi varchar(50), cari_per_soyadi varchar(50),
    cari_telefonu1 varchar(20), cari_telefonu2 varchar(20), cari_fax_numarasi varchar(20), cari_aciklama varchar(200), cari_vno_efatura_bada varchar(100),
    cari_banka_tanitim1 varchar(50), cari_banka_hesap_no1 numeric(20), cari_banka_iban1 varchar(34),
    cari_banka_tanitim2 varchar(50), cari_banka_hesap_no2 numeric(20), cari_banka_iban2 varchar(34),
    cari_banka_tanitim3 varchar(50), cari_banka_hesap_no3 numeric(20), cari_banka_iban3 varchar(34)
);

CREATE TABLE public.tblulkeler (
    ulke_kodu varchar(10),
    ulke_adi  varchar(50)
);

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

CREATE TABLE public.ldclients (
    companyid        varchar(10),
    clientcode       varchar(15),
    clientname       varchar(60),
    branchcode       varchar(10),
    branchname       varchar(60),
    familycode       varchar(15),
    installercode    varchar(15),
    curinstallercode varchar(15),
    status           varchar(10),
    emailid          varchar(60),
    mobileno         varchar(15),
    panno            varchar(10),
    city             varchar(30),
    openyear         numeric(4),
    teamleader       varchar(15),
    introducercode   varchar(15),
    marginamount     numeric(15,2)
);

CREATE TABLE public.branchdetails (
    branchcode       varchar(10),
    branchname       varchar(60),
    familycode       varchar(15),
    installercode    varchar(15),
    curinstallercode varchar(15),
    teamleader       varchar(15),
    introducercode   varchar(15)
);

CREATE TABLE public.ldusersecurity (
    firmnumber varchar(10),
    userid     varchar(30),
    branchcode varchar(10)
);

CREATE TABLE public.ldcompany (
    companyid   varchar(10),
    companyname varchar(60)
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
