#!/bin/bash
# Starts the stand-in of the USB dongle and the instrument (DeviceStandIn) on a pseudo-terminal
# linked as /dev/ttyUSB0, through socat; its options (--offset N, --rssi N) are passed on.
# "device.sh build" only builds it and the modem-line shim (bin/modemlines.so) that the program
# needs in LD_PRELOAD to open a pseudo-terminal under Mono.
set -e
here=$(cd "$(dirname "$0")" && pwd)
if [ "${1:-}" = build ] || [ ! -f "$here/bin/modemlines.so" ] || [ ! -f "$here/bin/DeviceStandIn.exe" ]; then
    mkdir -p "$here/bin"
    gcc -shared -fPIC -o "$here/bin/modemlines.so" "$here/modemlines.c" -ldl
    dotnet build "$here/DeviceStandIn/DeviceStandIn.csproj" -o "$here/bin" -v q -nologo >/dev/null
fi
[ "${1:-}" = build ] && exit 0
exec socat PTY,link=/dev/ttyUSB0,raw,echo=0 EXEC:"mono $here/bin/DeviceStandIn.exe $*"
