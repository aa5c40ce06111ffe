#!/bin/bash
# Starts the device stand-in for the ID5001P pig signaller, which is not here: a socat pty pair
# whose one end is /dev/ttyUSB0 and whose other end is served by DeviceStandIn.exe, then runs
# COMMAND with the pty ioctl library preloaded and stops everything when COMMAND ends.
# Usage: bash stubs/device.sh [--no-stand-in] COMMAND [ARGS...]
# DeviceStandIn must already be built (cd stubs/DeviceStandIn && dotnet build).
set -eu

here="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
port=/dev/ttyUSB0
device_end=/tmp/id5001p-device
lib="$here/bin/ptyioctl.so"
exe="$here/DeviceStandIn/bin/Debug/net48/DeviceStandIn.exe"

stand_in=1
if [ "${1:-}" = "--no-stand-in" ]; then stand_in=0; shift; fi
if [ $# -eq 0 ]; then echo "usage: bash $0 [--no-stand-in] COMMAND [ARGS...]" >&2; exit 2; fi

mkdir -p "$here/bin"
gcc -shared -fPIC -o "$lib" "$here/ptyioctl.c" -ldl

socat_pid=
stand_in_pid=
cleanup() {
    if [ -n "$stand_in_pid" ]; then kill "$stand_in_pid" 2>/dev/null || true; wait "$stand_in_pid" 2>/dev/null || true; fi
    if [ -n "$socat_pid" ]; then kill "$socat_pid" 2>/dev/null || true; wait "$socat_pid" 2>/dev/null || true; fi
}
trap cleanup EXIT
trap 'exit 130' INT
trap 'exit 143' TERM

# Stale links from an earlier run would look ready at once; remove them (links only).
for link in "$port" "$device_end"; do if [ -L "$link" ]; then rm -f "$link"; fi; done
socat "pty,raw,echo=0,link=$port" "pty,raw,echo=0,link=$device_end" &
socat_pid=$!
for _ in $(seq 100); do
    if [ -e "$port" ] && [ -e "$device_end" ]; then break; fi
    sleep 0.05
done
if ! [ -e "$port" ] || ! [ -e "$device_end" ]; then echo "device.sh: socat did not make $port and $device_end" >&2; exit 1; fi

export ID5001P_DEVICE_END="$device_end"

if [ "$stand_in" = 1 ]; then
    LD_PRELOAD="$lib" mono "$exe" "$device_end" &
    stand_in_pid=$!
    # Wait until the stand-in holds its end of the pty open.
    pty="$(readlink -f "$device_end")"
    for _ in $(seq 200); do
        if ls -l "/proc/$stand_in_pid/fd" 2>/dev/null | grep -q -- "-> $pty\$"; then break; fi
        if ! kill -0 "$stand_in_pid" 2>/dev/null; then echo "device.sh: the stand-in did not start" >&2; exit 1; fi
        sleep 0.05
    done
fi

export LD_PRELOAD="$lib"
status=0
"$@" || status=$?
exit "$status"
