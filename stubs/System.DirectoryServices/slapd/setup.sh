#!/bin/bash
# Starts the stand-in sign-in directory (see config.ldif): a private slapd on 127.0.0.1:${LDAP_PORT:-10389}
# holding dc=vdc,dc=local, and loads the entries of the LDIF files given as arguments.
# Needs Debian's slapd and ldap-utils (apt-get install -y slapd ldap-utils).
set -e
HERE="$(cd "$(dirname "$0")" && pwd)"
DATADIR="${LDAP_DATADIR:-/tmp/vdc-slapd}"
PORT="${LDAP_PORT:-10389}"
ROOTPW="${LDAP_ROOTPW:-vdc}"
if [ -f "$DATADIR/slapd.pid" ] && kill -0 "$(cat "$DATADIR/slapd.pid")" 2>/dev/null; then
  kill "$(cat "$DATADIR/slapd.pid")"; sleep 1
fi
rm -rf "$DATADIR"; mkdir -p "$DATADIR/slapd.d" "$DATADIR/data"
sed -e "s|@DATADIR@|$DATADIR|g" -e "s|@ROOTPW@|$(slappasswd -s "$ROOTPW")|" "$HERE/config.ldif" > "$DATADIR/config.ldif"
slapadd -n0 -F "$DATADIR/slapd.d" -l "$DATADIR/config.ldif" >/dev/null
slapd -F "$DATADIR/slapd.d" -h "ldap://127.0.0.1:$PORT/"
for i in $(seq 1 30); do
  ldapsearch -x -H "ldap://127.0.0.1:$PORT" -b "" -s base >/dev/null 2>&1 && break; sleep 0.5
done
ldapadd -x -H "ldap://127.0.0.1:$PORT" -D cn=admin,dc=vdc,dc=local -w "$ROOTPW" >/dev/null <<LDIF
dn: dc=vdc,dc=local
objectClass: dcObject
objectClass: organization
dc: vdc
o: vdc.local
LDIF
for f in "$@"; do
  ldapadd -x -H "ldap://127.0.0.1:$PORT" -D cn=admin,dc=vdc,dc=local -w "$ROOTPW" -f "$f" >/dev/null
done
echo "slapd (stand-in directory vdc.local) on 127.0.0.1:$PORT"
