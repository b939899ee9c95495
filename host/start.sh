#!/usr/bin/env bash
# Starts the service with its stand-ins: the SQL Server stand-in (fresh database with the schema),
# the SMTP stand-in, and the host program under Mono with the sample device file.
#   bash host/start.sh            (Ctrl+C stops all)
# Ports: SQL 14330, SMTP 2525, WCF 8733 (host/App.config). Data under /tmp/locksmith.
set -euo pipefail
cd "$(dirname "$0")/.."
DATA=/tmp/locksmith
mkdir -p "$DATA"

dotnet build stubs/SqlServer/SqlServer.csproj -c Release -nologo -v q
dotnet build stubs/Smtp/Smtp.csproj -c Release -nologo -v q
dotnet build host/LocksmithHost.csproj -nologo -v q

rm -f "$DATA/locksmith.db" "$DATA/locksmith.db-wal" "$DATA/locksmith.db-shm"
dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll --port 14330 --db "$DATA/locksmith.db" --script src/Database/LocksmithSchema.sql &
SQL=$!
dotnet stubs/Smtp/bin/Release/net10.0/Smtp.dll --port 2525 --folder "$DATA/mail" &
SMTP=$!
HOST=
trap 'if [ -n "$HOST" ]; then kill -TERM $HOST 2>/dev/null; wait $HOST; fi; kill $SQL $SMTP 2>/dev/null' EXIT INT TERM
sleep 2

cd host/bin/Debug/net48
MONO_IOMAP=all mono LocksmithHost.exe &
HOST=$!
wait $HOST
