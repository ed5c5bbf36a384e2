#!/usr/bin/env bash
# Starts PostgreSQL if it is down, creates the role and database "brarenex" if missing,
# and loads App_Data/schema.sql then seed.sql into a new database. With --fresh (scripts/start.sh)
# the database is dropped first, so that it starts from the seed as the stand-ins start from their first state.
set -euo pipefail
cd "$(dirname "$0")/.."
APP_DATA=001_BRARENEXWorkflowApis/App_Data
PASSWORD=$(sed -n 's/.*Password=\([^;"]*\).*/\1/p' 001_BRARENEXWorkflowApis/Web.config | head -1)

if ! pg_lsclusters -h | awk '$1 == "15" && $2 == "main" { print $4 }' | grep -q online; then
    pg_ctlcluster 15 main start
fi
for _ in $(seq 1 30); do
    su postgres -c "pg_isready -q -p 5432" && break
    sleep 1
done

psql_admin() { su postgres -c "psql -v ON_ERROR_STOP=1 -qtA $*"; }

if [ -z "$(psql_admin "-c \"select 1 from pg_roles where rolname = 'brarenex'\"")" ]; then
    psql_admin "-c \"create role brarenex login createdb password '$PASSWORD'\""
fi
if [ "${1:-}" = --fresh ]; then
    psql_admin "-c \"drop database if exists brarenex with (force)\""
fi
if [ -z "$(psql_admin "-c \"select 1 from pg_database where datname = 'brarenex'\"")" ]; then
    psql_admin "-c \"create database brarenex owner brarenex\""
    export PGPASSWORD="$PASSWORD"
    psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U brarenex -d brarenex -f "$APP_DATA/schema.sql"
    psql -v ON_ERROR_STOP=1 -q -h 127.0.0.1 -U brarenex -d brarenex -f "$APP_DATA/seed.sql"
fi
