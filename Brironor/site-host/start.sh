#!/bin/sh
# Serves Brironor/site (ASP.NET 4 under Mono) on http://127.0.0.1:8089/ :
# fastcgi-mono-server4 on 127.0.0.1:9079 behind nginx. Build Brironor first (it copies its
# assemblies to site/bin). "start.sh stop" ends both. Pids and logs stay in site-host/tmp.
set -e
HOST_DIR=$(cd "$(dirname "$0")" && pwd)
SITE_DIR=$(cd "$HOST_DIR/../site" && pwd)
mkdir -p "$HOST_DIR/tmp"
if [ "$1" = "stop" ]; then
    for p in nginx fastcgi; do
        [ -f "$HOST_DIR/tmp/$p.pid" ] && kill "$(cat "$HOST_DIR/tmp/$p.pid")" 2>/dev/null || true
        rm -f "$HOST_DIR/tmp/$p.pid"
    done
    exit 0
fi
(cd "$SITE_DIR" && exec fastcgi-mono-server4 --applications=/:. --socket=tcp:127.0.0.1:9079 > "$HOST_DIR/tmp/fastcgi.log" 2>&1) &
echo $! > "$HOST_DIR/tmp/fastcgi.pid"
nginx -p "$HOST_DIR/" -c nginx.conf > "$HOST_DIR/tmp/nginx.log" 2>&1 &
echo $! > "$HOST_DIR/tmp/nginx.pid"
# The first request compiles the page: wait for it.
for i in $(seq 1 60); do
    if curl -s -o /dev/null -m 60 -w '%{http_code}' http://127.0.0.1:8089/Default.aspx | grep -q 200; then
        exit 0
    fi
    sleep 1
done
echo "site did not answer on 127.0.0.1:8089" >&2
exit 1
