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

-- HR: employees and their payroll categories
CREATE SCHEMA hr;

CREATE TABLE hr.employee (
    t_emp_col        varchar(20),
    t_payrollcat_col varchar(20)
);

CREATE TABLE hr.payrollcategory (
    f_payrollcat_col    varchar(20),
    t_payrollcat_col    varchar(20),
    payrollcat_category varchar(50)
);

-- PUBLIC (the login's own tables, named without a schema): closing rates, and the stock views (as tables) of a firm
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
