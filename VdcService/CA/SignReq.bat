#!/bin/sh
# Signs a host's certificate request with the certificate authority (OpenSslCAWrapper in VdcBackendUtils runs it
# when a host is installed). Called as the wrapper builds the line:
#   SignReq.bat REQUEST CERTIFICATE DAYS CA_DIRECTORY START_DATE
# signs CA_DIRECTORY/requests/REQUEST with CA_DIRECTORY/ca.pem and its key private/ca.pem into
# CA_DIRECTORY/certs/CERTIFICATE, valid for DAYS. The CA is made by create-ca.sh beside it.
# START_DATE (yesterday, YYMMDDHHMMSSZ) is taken and left unused: openssl x509 starts the validity now.
cd "$4" || exit 1
exec openssl x509 -req -in "requests/$1" -CA ca.pem -CAkey private/ca.pem -CAcreateserial -days "$3" -out "certs/$2"
