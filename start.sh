#!/usr/bin/env bash
# Starts the replacement content and statistics server (stubs/ContentServer) in the background,
# then the app with http_proxy pointing at it; the server stops when the app ends. The arguments
# go to the start program (the data folder). Statistics are logged to ./stats.log, or STATS_LOG.
set -euo pipefail
root="$(cd "$(dirname "$0")" && pwd)"
port="${SERVER_PORT:-8765}"
dotnet build -v q --nologo "$root/VrMediaCentre.slnx" >&2
dotnet "$root/stubs/ContentServer/bin/Debug/net10.0/ContentServer.dll" "$port" "${STATS_LOG:-$PWD/stats.log}" >/dev/null &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
http_proxy="http://127.0.0.1:$port" dotnet run --no-build --project "$root/start" -- "$@"
