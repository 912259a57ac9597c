#!/usr/bin/env bash
# Builds the program, its stand-ins (stubs/) and the tests, then runs the tests under an Xvfb
# of their own, with a HOME and TMPDIR of their own.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/SplInter.Tests -c Release -nologo
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
out="$PWD/tests/SplInter.Tests/bin/Release/net48"

export HOME="$(mktemp -d)"
export TMPDIR="$HOME"
export MONO_IOMAP=all
mkdir -p "$HOME/.mono/registry/CurrentUser/control panel/desktop"
mkdir -p "$HOME/.config"
display=:$((90 + RANDOM % 9))
Xvfb "$display" -screen 0 1280x1024x24 >/dev/null 2>&1 &
xvfb=$!
trap 'kill $xvfb 2>/dev/null; rm -rf "$HOME"' EXIT
export DISPLAY="$display"
sleep 1

cd "$out"
set +e
timeout -k 5 900 mono "$runner" SplInter.Tests.dll -parallel none -noshadow | tee "$HOME/results.txt"
status=${PIPESTATUS[0]}
set -e
# The plain closing line: N passed, N failed
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$HOME/results.txt" |
    awk '{ print ($1 - $2 - $3 - $4) " passed, " ($2 + $3) " failed, " $4 " skipped" }'
exit $status
