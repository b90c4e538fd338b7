#!/usr/bin/env bash
# Starts what the site needs, on 127.0.0.1: the SQL Server stand-in (data in run/db), the SMTP sink
# (if stubs/SmtpSink is there), fastcgi-mono-server4 with the site root Web/src, and nginx in front.
# Build first (dotnet build GARTATRO.sln). Pid files and logs go to run/. Stop with scripts/stop.sh.
# Environment: PORT (nginx, 8080), FCGI_PORT (9000), SMTP_PORT (2525). The database port is 1433,
# the one web.config's lsstring names.
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
RUN="$ROOT/run"
SITE="$ROOT/Web/src"
PORT="${PORT:-8080}"
FCGI_PORT="${FCGI_PORT:-9000}"
DB_PORT=1433
SMTP_PORT="${SMTP_PORT:-2525}"
export MONO_IOMAP=all

mkdir -p "$RUN/db" "$RUN/nginx-tmp"

if [ ! -f "$SITE/bin/Web.dll" ]; then
    echo "start.sh: $SITE/bin/Web.dll is missing: build first (dotnet build GARTATRO.sln)" >&2
    exit 1
fi

# Is something of ours still running under this pid file?
running() {
    local f="$RUN/$1.pid"
    [ -f "$f" ] && kill -0 "$(cat "$f")" 2>/dev/null
}

port_open() {
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null
}

wait_port() {
    local name="$1" port="$2" tries="${3:-60}"
    for _ in $(seq "$tries"); do
        if port_open "$port"; then return 0; fi
        sleep 0.5
    done
    echo "start.sh: $name did not open port $port (see $RUN/$name.log)" >&2
    return 1
}

# A stand-in from stubs/<dir>: its built assembly (a .dll run by dotnet, or a net48 .exe run by
# mono), otherwise dotnet run.
start_stub() {
    local name="$1" dir="$2"; shift 2
    if running "$name"; then echo "$name already running (pid $(cat "$RUN/$name.pid"))"; return 0; fi
    local asm
    asm="$(sed -n 's:.*<AssemblyName>\(.*\)</AssemblyName>.*:\1:p' "$dir"/*.csproj | head -n 1)"
    [ -n "$asm" ] || asm="$(basename "$(ls "$dir"/*.csproj | head -n 1)" .csproj)"
    local exe dll
    exe="$(find "$dir/bin" -name "$asm.exe" -path '*net4*' 2>/dev/null | sort | tail -n 1 || true)"
    dll="$(find "$dir/bin" -name "$asm.dll" -not -path '*/ref/*' -not -path '*net4*' 2>/dev/null | sort | tail -n 1 || true)"
    if [ -n "$exe" ]; then
        setsid nohup mono "$exe" "$@" >"$RUN/$name.log" 2>&1 </dev/null &
    elif [ -n "$dll" ]; then
        setsid nohup dotnet "$dll" "$@" >"$RUN/$name.log" 2>&1 </dev/null &
    else
        setsid nohup dotnet run --project "$dir" -- "$@" >"$RUN/$name.log" 2>&1 </dev/null &
    fi
    echo $! >"$RUN/$name.pid"
}

# 1. The SQL Server stand-in.
start_stub sqlserver "$ROOT/stubs/SqlServer" --port "$DB_PORT" --data "$RUN/db"
wait_port sqlserver "$DB_PORT"

# 2. The SMTP sink, where there is one.
if [ -d "$ROOT/stubs/SmtpSink" ] && ls "$ROOT/stubs/SmtpSink"/*.csproj >/dev/null 2>&1; then
    start_stub smtpsink "$ROOT/stubs/SmtpSink" "$SMTP_PORT" "$RUN/mail"
    wait_port smtpsink "$SMTP_PORT"
fi

# 3. ASP.NET on Mono.
if ! running fastcgi; then
    setsid nohup fastcgi-mono-server4 "/applications=/:$SITE" "/socket=tcp:127.0.0.1:$FCGI_PORT" \
        >"$RUN/fastcgi.log" 2>&1 </dev/null &
    echo $! >"$RUN/fastcgi.pid"
fi
wait_port fastcgi "$FCGI_PORT"

# 4. nginx in front.
sed -e "s#@ROOT@#$ROOT#g; s#@RUN@#$RUN#g; s#@PORT@#$PORT#g; s#@FCGI_PORT@#$FCGI_PORT#g" \
    "$ROOT/host/nginx.conf.in" >"$RUN/nginx.conf"
if ! running nginx; then
    nginx -e "$RUN/nginx-error.log" -p "$RUN" -c "$RUN/nginx.conf"
fi
wait_port nginx "$PORT"

# 5. Wait until the site answers (the first request compiles the pages).
URL="http://127.0.0.1:$PORT"
code=000
for _ in $(seq 180); do
    code="$(curl -s -o /dev/null -w '%{http_code}' --max-time 60 "$URL/install/Default.aspx" || true)"
    case "$code" in
        000|502|503|504) sleep 1 ;;
        *) break ;;
    esac
done
case "$code" in
    000|502|503|504) echo "start.sh: the site does not answer at $URL (see $RUN/fastcgi.log)" >&2; exit 1 ;;
esac

echo "Site: $URL/  (a new install begins at $URL/install/Default.aspx)"
