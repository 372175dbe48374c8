#!/usr/bin/env bash
# Starts what the tests and the example need, each only when it is not running yet:
#  - PostgreSQL (Debian's package) on 127.0.0.1:55432, a cluster in /tmp/quarito-pg run by the
#    postgres user, database "quarito" with QuaritoDAO/Database/schema.sql loaded;
#  - an SMTP server (Debian's python3-aiosmtpd, Mailbox handler) on 127.0.0.1:2525 that writes
#    each message to the Maildir /tmp/quarito-mail.
# With --reset the database is dropped and made again from the schema; when no server answers,
# the cluster is made new as well.
set -euo pipefail
here=$(cd "$(dirname "$0")/.." && pwd)
PGPORT=55432
PGDATA=/tmp/quarito-pg
MAILDIR=/tmp/quarito-mail
SMTPPORT=2525

need=()
ls /usr/lib/postgresql/*/bin/initdb >/dev/null 2>&1 || need+=(postgresql)
/usr/bin/python3 -c "import aiosmtpd" 2>/dev/null || need+=(python3-aiosmtpd)
if [ ${#need[@]} -gt 0 ]; then
    apt-get update -q
    DEBIAN_FRONTEND=noninteractive apt-get install -y -q "${need[@]}"
fi
BIN=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
as_pg() { runuser -u postgres -- "$@"; }

if ! "$BIN/pg_isready" -q -h 127.0.0.1 -p $PGPORT -U postgres -d postgres; then
    if [ "${1:-}" = "--reset" ] || [ ! -f "$PGDATA/PG_VERSION" ]; then
        rm -rf "$PGDATA"; mkdir -p "$PGDATA"; chown postgres "$PGDATA"
        as_pg "$BIN/initdb" -D "$PGDATA" -U postgres --auth=trust -E UTF8 >/dev/null
    fi
    # Nothing answers, so lock files left by a server of an earlier boot are stale: their
    # process id may now belong to another process, which would stop the server starting.
    rm -f "$PGDATA/postmaster.pid" /tmp/.s.PGSQL.$PGPORT /tmp/.s.PGSQL.$PGPORT.lock
    as_pg "$BIN/pg_ctl" -D "$PGDATA" -l "$PGDATA/server.log" -w \
        -o "-c listen_addresses=127.0.0.1 -p $PGPORT -k /tmp" start >/dev/null
fi
psql_pg() { psql -h 127.0.0.1 -p $PGPORT -U postgres -v ON_ERROR_STOP=1 -q "$@"; }
if [ "${1:-}" = "--reset" ]; then
    psql_pg -d postgres -c 'DROP DATABASE IF EXISTS quarito'
fi
if [ -z "$(psql_pg -d postgres -tAc "SELECT 1 FROM pg_database WHERE datname = 'quarito'")" ]; then
    psql_pg -d postgres -c 'CREATE DATABASE quarito'
    psql_pg -d quarito -f "$here/QuaritoDAO/Database/schema.sql"
fi

if ! (exec 3<>/dev/tcp/127.0.0.1/$SMTPPORT) 2>/dev/null; then
    mkdir -p "$MAILDIR/tmp" "$MAILDIR/new" "$MAILDIR/cur"
    nohup /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:$SMTPPORT -c aiosmtpd.handlers.Mailbox "$MAILDIR" \
        >/tmp/quarito-smtp.log 2>&1 &
    for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$SMTPPORT) 2>/dev/null && break; sleep 0.2; done
fi
