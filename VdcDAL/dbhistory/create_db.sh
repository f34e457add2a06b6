#!/bin/sh
# (Re)creates the history service's PostgreSQL database and loads its scripts.
#   - database $VDC_HISTORY_DB (default telvatix_history), owned by role $VDC_DB_USER (default vdc,
#     made by VdcDAL/db/create_db.sh), dropped and created anew
#   - extension postgres_fdw and the foreign server `telvatix`, through which the procedures read the
#     main database $VDC_DB (default telvatix) at $PGHOST:$PGPORT (default 127.0.0.1:5432) as that
#     role, with password $VDC_DB_PASSWORD (default vdc)
#   - scripts, each with ON_ERROR_STOP=1: create_tables.sql, then every *_sp.sql
# Made after the main database, as the server's superuser (as VdcDAL/db/create_db.sh does).
# Usage: sh VdcDAL/dbhistory/create_db.sh        (from anywhere; needs a running server)
set -eu

DIR=$(cd "$(dirname "$0")" && pwd)
DB=${VDC_HISTORY_DB:-telvatix_history}
MAINDB=${VDC_DB:-telvatix}
. "$DIR/../db/admin_psql.sh"

# Names and the password are passed as psql variables and quoted by psql (:"name", :'value').
admin_psql postgres <<SQL
\set dbname '$DB'
\set dbuser '$DBUSER'
DROP DATABASE IF EXISTS :"dbname" WITH (FORCE);
CREATE DATABASE :"dbname" OWNER :"dbuser" ENCODING 'UTF8' TEMPLATE template0;
SQL
admin_psql "$DB" <<SQL
\set dbuser '$DBUSER'
\set dbpass '$DBPASS'
\set maindb '$MAINDB'
\set host '$HOST'
\set port '$PORT'
CREATE EXTENSION postgres_fdw;
CREATE SERVER telvatix FOREIGN DATA WRAPPER postgres_fdw OPTIONS (host :'host', port :'port', dbname :'maindb');
ALTER SERVER telvatix OWNER TO :"dbuser";
CREATE USER MAPPING FOR :"dbuser" SERVER telvatix OPTIONS (user :'dbuser', password :'dbpass');
SQL

for f in create_tables.sql $(cd "$DIR" && ls *_sp.sql | sort); do
    PGPASSWORD="$DBPASS" psql -X -q -v ON_ERROR_STOP=1 -h "$HOST" -p "$PORT" -U "$DBUSER" -d "$DB" -f "$DIR/$f"
    echo "loaded $f"
done
echo "database $DB ready on $HOST:$PORT for user $DBUSER (reading $MAINDB)"
