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

-- LDBO: the login's own schema (the tables that the code names without a schema)
CREATE SCHEMA ldbo;

CREATE TABLE ldbo.h_benif_bank_det (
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

CREATE TABLE ldbo.h_bankmaster (
    id                  numeric(10),
    bank_code           varchar(20),
    bank_name           varchar(100),
    bankmaster_ifscode  varchar(20),
    bankmaster_micrcode varchar(20),
    crossdealer         varchar(10)
);

CREATE TABLE ldbo.h_benifbankmaster (
    bankid     numeric(10),
    defaultind varchar(1),
    slipno     varchar(20)
);

CREATE TABLE ldbo.cbllist (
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

CREATE TABLE ldbo.beniftrsummary (
    dpid         varchar(20),
    marketdate   timestamp,
    interesttype varchar(10)
);

CREATE TABLE ldbo.h_bendpdet (
    dpid     varchar(20),
    nsdltdid varchar(20),
    nsdldpid varchar(20),
    nsdlclid varchar(20),
    cdsltdid varchar(20),
    cdsldpid varchar(20),
    cdslclid varchar(20)
);

CREATE TABLE ldbo.h_dpm_details (
    nsdldpid  varchar(20),
    cdsldpid  varchar(20),
    shorttype varchar(10)
);

CREATE TABLE ldbo.h_linkmaster (
    firmnumber varchar(10),
    cl_code    varchar(20),
    cli_name   varchar(100)
);

CREATE TABLE ldbo.bills_ (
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

CREATE TABLE ldbo.udtb_firm (
    firmnumber varchar(10), firmname varchar(100), mbtemail varchar(100), salutation varchar(20),
    address1 varchar(100), address2 varchar(100), address3 varchar(100), address4 varchar(100), address5 varchar(100), address6 varchar(100),
    city varchar(30), state varchar(30), zipcode varchar(10), isprimarycontact varchar(1),
    copyisreadonly varchar(1), copyisreadwrite varchar(1), copyisbespokeconfig varchar(1), copyisadmin varchar(1), isbespokeconfig varchar(1),
    consultnumb varchar(20)
);

CREATE TABLE ldbo.udtb_clientsecurity (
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

CREATE TABLE ldbo.firmmaster (
    firmnumber varchar(10),
    foldername varchar(100)
);

CREATE TABLE ldbo.branchmaster (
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

CREATE TABLE ldbo.cari (
    firma_no varchar(10), subho varchar(10), cari_sira_no numeric(10), cari_cins varchar(10), cari_kod numeric(10), cari_ack varchar(100),
    cari_vdaire_adi varchar(50), cari_vdaire_no varchar(20), cari_ulke_kod varchar(10), cari_sehir varchar(30), cari_ilce varchar(30),
    cari_adres_no varchar(20), cari_wwwadr varchar(100), cari_email varchar(100), cari_per_adi varchar(50), cari_per_soyadi varchar(50),
    cari_telefonu1 varchar(20), cari_telefonu2 varchar(20), cari_fax_numarasi varchar(20), cari_aciklama varchar(200), cari_vno_efatura_bada varchar(100),
    cari_banka_tanitim1 varchar(50), cari_banka_hesap_no1 numeric(20), cari_banka_iban1 varchar(34),
    cari_banka_tanitim2 varchar(50), cari_banka_hesap_no2 numeric(20), cari_banka_iban2 varchar(34),
    cari_banka_tanitim3 varchar(50), cari_banka_hesap_no3 numeric(20), cari_banka_iban3 varchar(34)
);

CREATE TABLE ldbo.tblulkeler (
    ulke_kodu varchar(10),
    ulke_adi  varchar(50)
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
