#!/bin/bash
# Test SSH host for the SSH stand-in (stubs/IPWorksSSH): starts Debian's openssh-server on
# 127.0.0.1 port 22 (the callers log on to port 22) with its own config, a test user and a test
# key, for .ci/run and for a manual run (as root).
#   root     logs on with the test key, or with the password VDC_SSH_ROOT_PASSWORD (default
#            vdctest-root-pw): the installer, the ISO uploader and the log collector log on as root
#   vdctest  logs on with the password vdctest-pw, or with the test key
# The test key is written as a PEM key and as a PFX file (password vdctest-pfx), which is what the
# callers hand to Certificate; the authorized keys are its OpenSSH public key.
# Settings: VDC_SSH_DIR (default /etc/ssh/vdc-test) holds the keys, the PFX and the config.
set -e
DIR=${VDC_SSH_DIR:-/etc/ssh/vdc-test}
USER_NAME=vdctest
USER_PASSWORD=vdctest-pw
ROOT_PASSWORD=${VDC_SSH_ROOT_PASSWORD:-vdctest-root-pw}
PFX_PASSWORD=vdctest-pfx

if ! [ -x /usr/sbin/sshd ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq openssh-server openssl >/dev/null
fi

mkdir -p "$DIR/authorized_keys" /run/sshd
chmod 755 "$DIR" "$DIR/authorized_keys"

id "$USER_NAME" >/dev/null 2>&1 || useradd -m -s /bin/bash "$USER_NAME"
echo "$USER_NAME:$USER_PASSWORD" | chpasswd
echo "root:$ROOT_PASSWORD" | chpasswd

[ -f "$DIR/ssh_host_ed25519_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$DIR/ssh_host_ed25519_key"
[ -f "$DIR/ssh_host_rsa_key" ] || ssh-keygen -q -t rsa -b 2048 -N '' -f "$DIR/ssh_host_rsa_key"

if ! [ -f "$DIR/client.pfx" ]; then
    # PKCS#1 key; PFX with SHA1/3DES so that Mono's PKCS#12 reader opens it.
    openssl genrsa -traditional -out "$DIR/client_key.pem" 2048 2>/dev/null
    openssl req -new -x509 -key "$DIR/client_key.pem" -out "$DIR/client_cert.pem" -days 3650 \
        -subj "/CN=vdc-ssh-test" 2>/dev/null
    openssl pkcs12 -export -inkey "$DIR/client_key.pem" -in "$DIR/client_cert.pem" \
        -out "$DIR/client.pfx" -passout "pass:$PFX_PASSWORD" \
        -keypbe PBE-SHA1-3DES -certpbe PBE-SHA1-3DES -macalg sha1
    chmod 600 "$DIR/client.pfx" "$DIR/client_key.pem"
fi
ssh-keygen -y -f "$DIR/client_key.pem" > "$DIR/client_key.pub"
cp "$DIR/client_key.pub" "$DIR/authorized_keys/root"
cp "$DIR/client_key.pub" "$DIR/authorized_keys/$USER_NAME"
chmod 644 "$DIR"/authorized_keys/*

# SSH.NET 2020.0.2 signs with ssh-rsa (SHA-1) only, which OpenSSH 9 no longer takes by default.
cat > "$DIR/sshd_config" <<EOF
ListenAddress 127.0.0.1
Port 22
HostKey $DIR/ssh_host_ed25519_key
HostKey $DIR/ssh_host_rsa_key
PidFile $DIR/sshd.pid
AuthorizedKeysFile $DIR/authorized_keys/%u
PermitRootLogin yes
PubkeyAuthentication yes
PubkeyAcceptedAlgorithms +ssh-rsa
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM no
Subsystem sftp /usr/lib/openssh/sftp-server
EOF

if [ -f "$DIR/sshd.pid" ] && kill -0 "$(cat "$DIR/sshd.pid")" 2>/dev/null; then
    kill "$(cat "$DIR/sshd.pid")"
    sleep 1
fi
/usr/sbin/sshd -f "$DIR/sshd_config"
for i in 1 2 3 4 5 6 7 8 9 10; do
    (exec 3<>/dev/tcp/127.0.0.1/22) 2>/dev/null && break
    sleep 0.5
done
echo "sshd on 127.0.0.1:22 (config $DIR/sshd_config, user $USER_NAME, key $DIR/client.pfx)"
