#!/usr/bin/env bash
# Builds the solution and runs the tests under Mono (with Xvfb when no display is set).
set -u
cd "$(dirname "$0")/.."
dotnet build RapidLayout.sln -c Debug -nologo -v q || exit 1

xvfb_pid=""
cleanup() {
	[ -n "$xvfb_pid" ] && kill "$xvfb_pid" 2>/dev/null
	[ -n "${config_home:-}" ] && rm -rf "$config_home"
}
trap cleanup EXIT
if [ -z "${DISPLAY:-}" ]; then
	exec 3< <(Xvfb -displayfd 1 -nolisten tcp -screen 0 1280x1024x24 2>/dev/null & echo "pid $!"; wait)
	read -r _ xvfb_pid <&3
	read -r display <&3
	export DISPLAY=":$display"
fi
# Mono keeps isolated storage (and so the licence store) under XDG_CONFIG_HOME.
config_home=$(mktemp -d)
export XDG_CONFIG_HOME="$config_home"
export MONO_IOMAP=all

runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
log=$(mktemp)
mono "$runner" tests/RapidLayout.Tests/bin/Debug/net48/RapidLayout.Tests.dll -noshadow -parallel none "$@" 2>&1 | tee "$log"
code=${PIPESTATUS[0]}
summary=$(grep -E "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+" "$log" | tail -1)
rm -f "$log"
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$summary" ]; then
	echo "0 passed, 1 failed, 0 skipped"
	exit $(( code == 0 ? 1 : code ))
fi
echo "$(( total - failed - skipped )) passed, $(( failed + errors )) failed, $skipped skipped"
exit "$code"
