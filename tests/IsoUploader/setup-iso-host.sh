#!/bin/bash
# Test host for the ISO uploader (run as root, after stubs/IPWorksSSH/setup-sshd.sh): what the
# uploader finds on a host it logs on to as root: user vdsm and group kvm, the temp folder
# /var/vdsm and the images folder of one ISO domain (pool and domain ids below, used by the tests).
set -e
POOL_ID=${ISO_TEST_POOL_ID:-5f0a6c2e-0000-4000-8000-000000000001}
DOMAIN_ID=${ISO_TEST_DOMAIN_ID:-5f0a6c2e-0000-4000-8000-000000000002}

getent group kvm >/dev/null || groupadd kvm
id vdsm >/dev/null 2>&1 || useradd -M -d /var/vdsm -g kvm -s /bin/bash vdsm
mkdir -p /var/vdsm
IMAGES=/rhev/data-center/$POOL_ID/$DOMAIN_ID/images/11111111-1111-1111-1111-111111111111
mkdir -p "$IMAGES"
chown -R vdsm:kvm "/rhev/data-center/$POOL_ID"
echo "ISO domain images folder: $IMAGES"
