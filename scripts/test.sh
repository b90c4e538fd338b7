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
set +e
dotnet test tests/Web.Tests/Web.Tests.csproj --no-build -nologo --logger "console;verbosity=normal"
rc=$?
set -e
exit $rc
