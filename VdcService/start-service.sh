#!/bin/sh
# Starts the backend service (RhevManager.exe, built by `dotnet build VdcService/RhevManager.csproj`) under Mono's
# service host and waits until its log says it started. Needs PostgreSQL with the telvatix database
# (sh VdcDAL/db/create_db.sh) and the host agent stand-in (mono stubs/HostAgent/bin/Debug/HostAgent.exe &).
# Stop: kill $(cat /tmp/RhevManager.lock)   (OnStop closes both hosts and writes the VDC_STOP audit entry)
cd "$(dirname "$0")/bin/Debug" || exit 1
LOG=logs/RhevManager.log
LINES=$(cat "$LOG" 2>/dev/null | wc -l)
# a lock left by a service that did not stop (killed with its machine) keeps mono-service from starting at all
ps -p "$(cat /tmp/RhevManager.lock 2>/dev/null)" -o args= 2>/dev/null | grep -q RhevManager.exe || rm -f /tmp/RhevManager.lock
mono-service -l:/tmp/RhevManager.lock RhevManager.exe || exit 1
for i in $(seq 60); do
    if tail -n +$((LINES + 1)) "$LOG" 2>/dev/null | grep -q "Service started"; then
        echo "RhevManager started (pid $(cat /tmp/RhevManager.lock))"; exit 0
    fi
    if tail -n +$((LINES + 1)) "$LOG" 2>/dev/null | grep -q "Failed start Vdc Service"; then break; fi
    sleep 1
done
echo "RhevManager did not start, see $(pwd)/$LOG" >&2
exit 1
