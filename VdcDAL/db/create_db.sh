#!/bin/sh
# (Re)creates the data layer's PostgreSQL database and loads its scripts.
#   - role   $VDC_DB_USER (default vdc) with password $VDC_DB_PASSWORD (default vdc), created or reset
#   - database $VDC_DB (default telvatix), owned by that role, dropped and created anew
#   - scripts, each with ON_ERROR_STOP=1, in this order: create_tables.sql, create_views.sql,
#     every *_sp.sql, upgrade_sps.sql (the functions the upgrade calls), insert_data.sql,
#     insert_predefined_roles.sql
# The server is reached at $PGHOST:$PGPORT (default 127.0.0.1:5432). Role and database are made as
# the server's superuser: through `su postgres` when run as root, directly when run as postgres,
# else as $PGADMINUSER (default postgres) over TCP.
# Usage: sh VdcDAL/db/create_db.sh        (from anywhere; needs a running server)
set -eu

DIR=$(cd "$(dirname "$0")" && pwd)
DB=${VDC_DB:-telvatix}
. "$DIR/admin_psql.sh"

# Transactions a stopped program left prepared (two-phase commit) hold the old database: they are
# rolled back, in that database, before it is dropped.
if [ "$(id -u)" = 0 ] && su postgres -c "psql -X -At -p $PORT -d postgres -c \"SELECT 1 FROM pg_database WHERE datname = '$DB'\"" | grep -q 1; then
    echo "SELECT format('ROLLBACK PREPARED %L', gid) FROM pg_prepared_xacts WHERE database = current_database() \\gexec" |
        su postgres -c "psql -X -q -v ON_ERROR_STOP=1 -p $PORT -d $DB"
fi

# Names and the password are passed as psql variables and quoted by psql (:"name", :'value').
admin_psql postgres <<SQL
\set dbname '$DB'
\set dbuser '$DBUSER'
\set dbpass '$DBPASS'
DROP DATABASE IF EXISTS :"dbname" WITH (FORCE);
SELECT format('CREATE ROLE %I LOGIN PASSWORD %L', :'dbuser', :'dbpass')
 WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = :'dbuser') \gexec
SELECT format('ALTER ROLE %I LOGIN PASSWORD %L', :'dbuser', :'dbpass') \gexec
CREATE DATABASE :"dbname" OWNER :"dbuser" ENCODING 'UTF8' TEMPLATE template0;
SQL


for f in create_tables.sql create_views.sql; do
    PGPASSWORD="$DBPASS" psql -X -q -v ON_ERROR_STOP=1 -h "$HOST" -p "$PORT" -U "$DBUSER" -d "$DB" -f "$DIR/$f"
    echo "loaded $f"
done
for f in $(cd "$DIR" && ls *_sp.sql | sort); do
    PGPASSWORD="$DBPASS" psql -X -q -v ON_ERROR_STOP=1 -h "$HOST" -p "$PORT" -U "$DBUSER" -d "$DB" \
        -c "SET client_min_messages = warning" -f "$DIR/$f"
    echo "loaded $f"
done
for f in upgrade_sps.sql insert_data.sql insert_predefined_roles.sql; do
    PGPASSWORD="$DBPASS" psql -X -q -v ON_ERROR_STOP=1 -h "$HOST" -p "$PORT" -U "$DBUSER" -d "$DB" -f "$DIR/$f"
    echo "loaded $f"
done
N=$(PGPASSWORD="$DBPASS" psql -X -At -h "$HOST" -p "$PORT" -U "$DBUSER" -d "$DB" -c \
    "SELECT count(*) FROM pg_proc p JOIN pg_namespace n ON n.oid = p.pronamespace WHERE n.nspname = 'dbo'")
echo "database $DB ready on $HOST:$PORT for user $DBUSER ($N functions in schema dbo)"
