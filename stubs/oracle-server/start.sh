#!/usr/bin/env bash
# Stand-in for the product's Oracle server: PostgreSQL 15 with orafce on this machine.
# Installs them when missing, starts the cluster, (re)creates the login role and the database,
# creates what an Oracle server itself provides and the code reads, then loads db/schema.sql.
# Settings (environment, local defaults): LD_DB_PORT, LD_DB_NAME, LD_DB_USER, LD_DB_PASSWORD.
set -euo pipefail
cd "$(dirname "$0")/../.."
LD_DB_PORT="${LD_DB_PORT:-5432}"
LD_DB_NAME="${LD_DB_NAME:-ldtest}"
LD_DB_USER="${LD_DB_USER:-ldbo}"
LD_DB_PASSWORD="${LD_DB_PASSWORD:-ldbo}"

if [ ! -x /usr/lib/postgresql/15/bin/postgres ] || [ ! -f /usr/share/postgresql/15/extension/orafce.control ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql-15 postgresql-15-orafce >/dev/null
fi
pg_lsclusters -h | grep -q '^15 \+main ' || pg_createcluster 15 main -p "$LD_DB_PORT" >/dev/null
pg_ctlcluster 15 main status >/dev/null 2>&1 || pg_ctlcluster 15 main start

psql_admin() { PGOPTIONS="-c client_min_messages=warning" runuser -u postgres -- psql -X -q -v ON_ERROR_STOP=1 -p "$LD_DB_PORT" "$@"; }

psql_admin -d postgres <<SQL
DROP DATABASE IF EXISTS $LD_DB_NAME WITH (FORCE);
DROP ROLE IF EXISTS $LD_DB_USER;
CREATE ROLE $LD_DB_USER LOGIN PASSWORD '$LD_DB_PASSWORD';
CREATE DATABASE $LD_DB_NAME OWNER $LD_DB_USER;
ALTER DATABASE $LD_DB_NAME SET search_path = oracle, "\$user", public, pg_catalog;
SQL

psql_admin -d "$LD_DB_NAME" <<SQL
CREATE EXTENSION orafce;
-- Oracle's SYS_CONTEXT for the USERENV values that the code reads
CREATE FUNCTION public.sys_context(tcNamespace text, tcParameter text) RETURNS varchar LANGUAGE sql STABLE AS \$\$
    SELECT CASE upper(tcParameter)
        WHEN 'IP_ADDRESS' THEN coalesce(host(inet_client_addr()), '127.0.0.1')
        WHEN 'SESSIONID' THEN pg_backend_pid()::text
    END
\$\$;
-- Oracle's NVL of two texts, where '' is NULL; orafce's overloads leave NVL('', NULL) ambiguous
CREATE FUNCTION public.nvl(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS \$\$ SELECT coalesce(nullif(\$1, ''), \$2) \$\$;
-- Oracle's REGEXP_REPLACE without a replacement removes the matches; a string compared with a number is converted to a number
CREATE FUNCTION public.regexp_replace(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS \$\$ SELECT oracle.regexp_replace(\$1, \$2, '') \$\$;
CREATE FUNCTION public.char_eq_number(text, numeric) RETURNS boolean LANGUAGE sql IMMUTABLE AS \$\$ SELECT \$1::numeric = \$2 \$\$;
CREATE OPERATOR public.= (LEFTARG = text, RIGHTARG = numeric, FUNCTION = public.char_eq_number);
-- the data dictionary views that the login reads, with the rows that a working server has
CREATE VIEW public.database_properties AS
    SELECT * FROM (VALUES
        ('DEFAULT_PERMANENT_TABLESPACE'::varchar, 'USERS'::varchar, 'Name of default permanent tablespace'::varchar),
        ('DATA_PUMP_DIR', '$(psql_admin -d postgres -tAc 'SHOW data_directory')/dpdump/', 'Directory of Data Pump dump files')
    ) AS p(property_name, property_value, description);
CREATE VIEW public.dba_tablespaces AS
    SELECT t.tablespace_name::varchar, upper(current_database())::varchar AS container_name
    FROM (VALUES ('SYSTEM'), ('SYSAUX'), ('USERS'), ('TEMP')) AS t(tablespace_name);
GRANT SELECT ON public.database_properties, public.dba_tablespaces TO PUBLIC;
-- Oracle's DECODE with four search/result pairs (orafce's stops at three)
CREATE FUNCTION public.decode(anyelement, anyelement, text, anyelement, text, anyelement, text, anyelement, text, text) RETURNS text LANGUAGE sql IMMUTABLE AS \$\$
    SELECT CASE WHEN \$1 IS NOT DISTINCT FROM \$2 THEN \$3 WHEN \$1 IS NOT DISTINCT FROM \$4 THEN \$5 WHEN \$1 IS NOT DISTINCT FROM \$6 THEN \$7
        WHEN \$1 IS NOT DISTINCT FROM \$8 THEN \$9 ELSE \$10 END
\$\$;
-- Oracle trims a number as its text, and adds a number to a character value as numbers
CREATE FUNCTION public.ltrim(numeric, text) RETURNS text LANGUAGE sql IMMUTABLE AS \$\$ SELECT ltrim(\$1::text, \$2) \$\$;
CREATE FUNCTION public.add_char_number(bpchar, numeric) RETURNS numeric LANGUAGE sql IMMUTABLE AS \$\$ SELECT \$1::numeric + \$2 \$\$;
CREATE OPERATOR public.+ (LEFTARG = bpchar, RIGHTARG = numeric, FUNCTION = public.add_char_number);
-- Oracle's || takes a NULL operand as an empty text
CREATE FUNCTION public.concat_char(text, text) RETURNS text LANGUAGE sql IMMUTABLE AS \$\$ SELECT coalesce(pg_catalog.textcat(\$1, \$2), \$1, \$2) \$\$;
CREATE OPERATOR public.|| (LEFTARG = text, RIGHTARG = text, FUNCTION = public.concat_char);
-- Oracle's TO_DATE takes a month's name where the format has MM
CREATE OR REPLACE FUNCTION oracle.to_date(text, text) RETURNS oracle.date LANGUAGE sql IMMUTABLE STRICT AS
    \$\$ SELECT TO_TIMESTAMP(\$1, CASE WHEN \$1 ~ '[A-Za-z]{3}' THEN replace(\$2, 'MM', 'MON') ELSE \$2 END)::oracle.date \$\$;
SQL

psql_admin -d "$LD_DB_NAME" -c "SET ROLE $LD_DB_USER" -f db/schema.sql
# the product's copy of V\$SESSION in its own schema, as the login reads it
psql_admin -d "$LD_DB_NAME" <<SQL
CREATE VIEW ccsd_ssm.v_\$session AS
    SELECT pid::text AS sid, pid::text AS audsid, usename::varchar AS osusername, coalesce(client_hostname, host(client_addr), 'localhost')::varchar AS terminal,
           pid AS process
    FROM pg_stat_activity WHERE backend_type = 'client backend';
GRANT SELECT ON ccsd_ssm.v_\$session TO $LD_DB_USER;
SQL
echo "oracle stand-in: localhost:$LD_DB_PORT/$LD_DB_NAME, user $LD_DB_USER"
