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
