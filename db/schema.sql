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

-- The login's own schema (the names that the code leaves unqualified): clients, addresses, exchanges and transactions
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

-- The login's own schema: loan documents (memos), their branches, models and users' rights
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

-- STANDTBL and the CAMS masters of firm LDF (named after the firm)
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
