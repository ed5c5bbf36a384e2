#!/usr/bin/env bash
# Ends what scripts/start.sh started, by the pids it wrote.
set -uo pipefail
RUN="$(cd "$(dirname "$0")/.." && pwd)/.run"
for pidfile in "$RUN"/*.pid "$RUN"/nginx/nginx.pid; do
    [ -f "$pidfile" ] || continue
    kill "$(cat "$pidfile")" 2>/dev/null
    rm -f "$pidfile"
done
echo stopped
