#!/bin/bash
# Starts the program as a user runs it: builds it, starts the stand-in of the dongle and the
# instrument on /dev/ttyUSB0 (stubs/device.sh, which takes the options given here), then the
# program with the modem-line shim, where /dev/ttyS0 (this machine's console) is masked by
# /dev/null, under Xvfb when no display is set.
set -e
cd "$(dirname "$0")"
if [ -z "${TTYS0_MASKED:-}" ]; then
    exec env TTYS0_MASKED=1 unshare -m --propagation private sh -c 'mount --bind /dev/null /dev/ttyS0 && exec bash start.sh "$@"' sh "$@"
fi
dotnet build WindowsFormsApplication1/WindowsFormsApplication1.csproj -v q -nologo >/dev/null
bash stubs/device.sh build
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :98 -screen 0 1280x1024x24 >/dev/null 2>&1 &
    export DISPLAY=:98
    sleep 2
fi
bash stubs/device.sh "$@" &
trap "kill $! 2>/dev/null" EXIT
sleep 1
LD_PRELOAD=$PWD/stubs/bin/modemlines.so MONO_IOMAP=all mono WindowsFormsApplication1/bin/Debug/net48/WindowsFormsApplication1.exe
