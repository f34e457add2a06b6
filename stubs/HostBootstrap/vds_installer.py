#!/usr/bin/env python3
# Stand-in for the host's side of the installation (the bootstrap script of a hypervisor host, a
# device; not the manager's code). The manager's installer (VdcBLL's VdsInstaller) uploads this file from
# the option VdsInstalationFilesLocation to the host as /tmp/vds_installer_GUID.py and runs it over
# SSH as root, twice, with the command line VdsInstaller.InitInitialCommand builds:
#   vds_installer_GUID.py -c 'ssl=..;management_port=..' -O ORGANIZATION [-n PORT] -t UTC_TIME
#                         [-u True|False] [URL1] [URL2] HOST_NAME GUID False|True
# False (stage RunScript): makes a key and a certificate request for HOST_NAME, /tmp/cert_GUID.req,
#   which the manager downloads, signs, and uploads back as /tmp/cert_GUID.pem with its CA as
#   /tmp/CA_GUID.pem.
# True (stage FinishCommand): checks that the certificate is the CA's signature for that key.
# Each step prints a <BSTRAP component= status= message=/> line (the audit log's install messages),
# and each run ends with the line <BSTRAP component='RHEV_INSTALL' status='OK'/> (or status='FAIL')
# that moves the installer on. Nothing else is changed on the host and it does not reboot: the host
# agent that answers after the "reboot" is the stand-in stubs/HostAgent.
import getopt
import subprocess
import sys
from xml.sax.saxutils import quoteattr


def report(component, status, message):
    print("<BSTRAP component=%s status=%s message=%s/>" % (quoteattr(component), quoteattr(status), quoteattr(message)))


def run(component, *command):
    done = subprocess.run(command, capture_output=True, text=True)
    if done.returncode != 0:
        raise RuntimeError("%s: %s" % (component, (done.stderr or done.stdout).strip().split("\n")[0]))
    return done.stdout


def main(argv):
    options, args = getopt.getopt(argv, "c:O:n:t:u:")
    options = dict(options)
    host, guid, finish = args[-3:]
    request, key, certificate, ca = ("/tmp/cert_%s.req" % guid, "/tmp/cert_%s.key" % guid,
                                     "/tmp/cert_%s.pem" % guid, "/tmp/CA_%s.pem" % guid)
    if finish != "True":
        report("Options", "OK", "host %s, %s, organization %s, manager time %s" % (host, options.get("-c"), options.get("-O"), options.get("-t")))
        run("Certificate request", "openssl", "req", "-new", "-newkey", "rsa:2048", "-nodes", "-keyout", key,
            "-out", request, "-subj", "/O=%s/CN=%s" % (options.get("-O", ""), host))
        report("Certificate request", "OK", request)
    else:
        run("VDS Certificate", "openssl", "verify", "-CAfile", ca, certificate)
        if run("VDS Certificate", "openssl", "x509", "-noout", "-pubkey", "-in", certificate) != run("VDS Certificate", "openssl", "pkey", "-pubout", "-in", key):
            raise RuntimeError("VDS Certificate: %s is not for the key %s" % (certificate, key))
        report("VDS Certificate", "OK", "%s signed by %s" % (certificate, ca))
    print("<BSTRAP component='RHEV_INSTALL' status='OK'/>")


if __name__ == "__main__":
    try:
        main(sys.argv[1:])
    except Exception as e:
        report("Error", "FAIL", str(e))
        print("<BSTRAP component='RHEV_INSTALL' status='FAIL'/>")
        sys.exit(1)
