#!/usr/bin/env bash
# Stops what scripts/start.sh started, by the pid files in run/.
set -uo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
RUN="$ROOT/run"

stop_pid() {
    local name="$1" f="$RUN/$1.pid"
    [ -f "$f" ] || return 0
    local pid
    pid="$(cat "$f")"
    if kill -0 "$pid" 2>/dev/null; then
        # start.sh runs each under setsid: its process group holds its children (dotnet run).
        kill -- "-$pid" 2>/dev/null || kill "$pid" 2>/dev/null
        for _ in $(seq 20); do
            kill -0 "$pid" 2>/dev/null || break
            sleep 0.25
        done
        kill -0 "$pid" 2>/dev/null && { kill -9 -- "-$pid" 2>/dev/null || kill -9 "$pid" 2>/dev/null; }
    fi
    rm -f "$f"
    echo "stopped $name"
}

if [ -f "$RUN/nginx.pid" ] && [ -f "$RUN/nginx.conf" ]; then
    nginx -e "$RUN/nginx-error.log" -p "$RUN" -c "$RUN/nginx.conf" -s quit 2>/dev/null || true
    sleep 0.5
fi
stop_pid nginx
stop_pid fastcgi
stop_pid smtpsink
stop_pid sqlserver
exit 0
