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

-- HR: the payroll users
CREATE SCHEMA hr;

CREATE TABLE hr.prf_user (
    userid   varchar(30),
    username varchar(30)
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
