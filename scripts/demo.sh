#!/usr/bin/env bash
# Builds the example and runs it under Mono (on its own Xvfb display when DISPLAY is unset).
set -u
cd "$(dirname "$0")/.."
dotnet build examples/RapidLayoutDemo/RapidLayoutDemo.csproj -nologo -v q || exit 1
xvfb_pid=""
trap '[ -n "$xvfb_pid" ] && kill "$xvfb_pid" 2>/dev/null' EXIT
if [ -z "${DISPLAY:-}" ]; then
	exec 3< <(Xvfb -displayfd 1 -nolisten tcp -screen 0 1280x1024x24 2>/dev/null & echo "pid $!"; wait)
	read -r _ xvfb_pid <&3
	read -r display <&3
	export DISPLAY=":$display"
	echo "Showing on DISPLAY=$DISPLAY"
fi
export MONO_IOMAP=all
mono examples/RapidLayoutDemo/bin/Debug/net48/RapidLayoutDemo.exe "$@"
