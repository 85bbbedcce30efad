#!/bin/bash
# Builds the stand-in servers and the game host, starts the servers in the background on 127.0.0.1,
# runs the game from TSystem for T2048_MAX_SECONDS (default 60; 0 = until Ctrl-C) and stops the servers.
set -e
cd "$(dirname "$0")"
export T2048_BO_PORT=${T2048_BO_PORT:-18480} T2048_FILE_PORT=${T2048_FILE_PORT:-18443} T2048_GAME_PORT=${T2048_GAME_PORT:-19527}
export T2048_BO_URL=${T2048_BO_URL:-http://127.0.0.1:$T2048_BO_PORT/}
export T2048_MAX_SECONDS=${T2048_MAX_SECONDS:-60}
dotnet build stubs/Servers/Servers.csproj -v q -clp:NoSummary
dotnet build host/Host.csproj -v q -clp:NoSummary
SERVERS_LOG=$(mktemp)
dotnet artifacts/bin/Servers/debug/Fenvelin-Network-Server.dll > "$SERVERS_LOG" 2>&1 &
SERVERS=$!
trap 'set +e; kill $SERVERS 2>/dev/null; wait $SERVERS 2>/dev/null; echo "--- servers log:"; cat "$SERVERS_LOG"; rm -f "$SERVERS_LOG"' EXIT
trap 'exit 130' INT TERM
for i in $(seq 100); do
    grep -q "^\[servers\] ready" "$SERVERS_LOG" && break
    kill -0 $SERVERS 2>/dev/null || { echo "the servers did not start"; exit 1; }
    sleep 0.1
done
grep "^\[servers\]" "$SERVERS_LOG"
dotnet artifacts/bin/Host/debug/T2048Host.dll
