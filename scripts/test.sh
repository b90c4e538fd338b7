#!/usr/bin/env bash
# The test command: builds the solution, starts the site (scripts/start.sh), runs the tests, stops.
set -euo pipefail

ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
cd "$ROOT"
export MONO_IOMAP=all

dotnet build GARTATRO.sln -nologo -v minimal
# The stand-ins are run from their own folders (not part of the net48 build of the site).
"$ROOT/scripts/stop.sh" >/dev/null
trap '"$ROOT/scripts/stop.sh" >/dev/null' EXIT
"$ROOT/scripts/start.sh"

export SITE_URL="http://127.0.0.1:${PORT:-8080}"
log="$ROOT/run/test.log"
run_tests() {
    dotnet test tests/Web.Tests/Web.Tests.csproj --no-build -nologo --logger "console;verbosity=normal" 2>&1 | tee "$log"
    return "${PIPESTATUS[0]}"
}
set +e
run_tests
rc=$?
set -e
# The closing line in the plain form: "N passed, N failed, N skipped" (from the totals vstest prints).
count() {
    local n
    n="$(grep -E "^ +$1: +[0-9]+ *$" "$log" | tail -n 1 | grep -oE '[0-9]+' || true)"
    [ -n "$n" ] || n="$(grep -oE "(Passed|Failed)! +- .*$1: +[0-9]+" "$log" | tail -n 1 | grep -oE '[0-9]+$' || true)"
    echo "${n:-0}"
}
# Mono (6.8) may crash while the test host shuts down: when every listed test had passed by then,
# the run stands; when the crash cut the run short, it is run once more.
if [ "$rc" -ne 0 ] && grep -q "Test host process crashed" "$log" && [ "$(count Failed)" = 0 ]; then
    listed="$(dotnet test tests/Web.Tests/Web.Tests.csproj --no-build -nologo --list-tests 2>/dev/null | grep -c '^    ' || true)"
    if [ "$listed" -gt 0 ] && [ "$(count Passed)" -ge "$listed" ]; then
        echo "Mono crashed as the test host shut down, after all $listed tests had passed."
        rc=0
    else
        echo "Mono crashed during the run: running the tests once more."
        set +e
        run_tests
        rc=$?
        set -e
    fi
fi
if grep -qE '^Total tests: |(Passed|Failed)! +- ' "$log"; then
    echo "$(count Passed) passed, $(count Failed) failed, $(count Skipped) skipped"
fi
exit $rc
