#!/bin/bash
# Builds the stand-in servers and the game host, starts the servers in the background on 127.0.0.1,
# runs the game from TSystem for T2048_MAX_SECONDS (default 60) and stops the servers.
set -e
cd "$(dirname "$0")"
export T2048_BO_PORT=${T2048_BO_PORT:-18480} T2048_FILE_PORT=${T2048_FILE_PORT:-18443} T2048_GAME_PORT=${T2048_GAME_PORT:-19527}
export T2048_BO_URL=${T2048_BO_URL:-http://127.0.0.1:$T2048_BO_PORT/}
export T2048_MAX_SECONDS=${T2048_MAX_SECONDS:-60}
dotnet build stubs/Servers/Servers.csproj -v q -clp:NoSummary
dotnet build host/Host.csproj -v q -clp:NoSummary
dotnet artifacts/bin/Servers/debug/T2048Servers.dll &
SERVERS=$!
trap 'kill $SERVERS 2>/dev/null' EXIT
sleep 1
dotnet artifacts/bin/Host/debug/T2048Host.dll
