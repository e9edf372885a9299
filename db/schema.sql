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

-- PUBLIC: the login's own tables and functions, which the code names without a schema
CREATE TABLE public.calock (
    firmnumber   varchar(10),
    exchangecode varchar(10),
    booktypecode varchar(10),
    vallan       numeric(2),
    cashlock     timestamp,
    purchaselock timestamp,
    saleslock    timestamp
);
