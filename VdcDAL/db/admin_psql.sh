# Sourced by create_db.sh here and by ../dbhistory/create_db.sh: the server's address
# ($PGHOST:$PGPORT, default 127.0.0.1:5432), the data layer's role ($VDC_DB_USER, default vdc, with
# password $VDC_DB_PASSWORD, default vdc), and admin_psql DB, which runs psql on database DB as the
# server's superuser: through `su postgres` when run as root, directly when run as postgres, else as
# $PGADMINUSER (default postgres) over TCP. Stops the script when no server answers.
DBUSER=${VDC_DB_USER:-vdc}
DBPASS=${VDC_DB_PASSWORD:-vdc}
HOST=${PGHOST:-127.0.0.1}
PORT=${PGPORT:-5432}

admin_psql() {
    if [ "$(id -u)" = 0 ]; then
        su postgres -c "psql -X -q -v ON_ERROR_STOP=1 -p $PORT -d $1"
    elif [ "$(id -un)" = postgres ]; then
        psql -X -q -v ON_ERROR_STOP=1 -p "$PORT" -d "$1"
    else
        psql -X -q -v ON_ERROR_STOP=1 -h "$HOST" -p "$PORT" -U "${PGADMINUSER:-postgres}" -d "$1"
    fi
}

if ! pg_isready -q -h "$HOST" -p "$PORT"; then
    echo "create_db.sh: no PostgreSQL server at $HOST:$PORT (start it: pg_ctlcluster 15 main start)" >&2
    exit 1
fi
