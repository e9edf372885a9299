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
    teamleader       varchar(15),
    introducercode   varchar(15),
    status           varchar(10),
    emailid          varchar(60),
    mobileno         varchar(15),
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
