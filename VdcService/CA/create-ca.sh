#!/bin/sh
# Makes the certificate authority that signs the hosts' certificates (SignReq.bat beside it), in this
# script's folder, the option CABaseDirectory (default CA, beside RhevManager.exe): its key
# private/ca.pem, its certificate ca.pem (the option CACertificatePath, uploaded to each host) and the
# folders requests/ (the hosts' requests) and certs/ (the certificates signed for them). An existing
# CA is kept.   Usage: sh CA/create-ca.sh [ORGANIZATION]
set -e
cd "$(dirname "$0")"
mkdir -p private requests certs
chmod 700 private
[ -f ca.pem ] || openssl req -x509 -newkey rsa:2048 -nodes -keyout private/ca.pem -out ca.pem \
    -days 3650 -subj "/O=${1:-PririVia}/CN=CA-$(hostname)" 2>/dev/null
echo "CA in $(pwd)"
