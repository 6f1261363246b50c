#!/bin/bash
# Builds everything and runs the tests. The program's port scan writes to every serial port, so
# the run happens where /dev/ttyS0 (this machine's console) is masked by /dev/null; it starts
# Xvfb when no display is set. Each test class runs in a process of its own, with a home of its
# own for the saved settings, since a process holds one running program.
set -u
cd "$(dirname "$0")/.."
if [ -z "${TTYS0_MASKED:-}" ]; then
    exec env TTYS0_MASKED=1 unshare -m --propagation private sh -c 'mount --bind /dev/null /dev/ttyS0 && exec bash Tests/run.sh'
fi
dotnet build Tests/Tests.csproj -v q -nologo || exit 1
bash stubs/device.sh build || exit 1
if [ -z "${DISPLAY:-}" ]; then
    # -noreset: a server that resets when its last client leaves refuses a program starting then.
    Xvfb :97 -screen 0 1280x1024x24 -noreset >/dev/null 2>&1 &
    trap "kill $! 2>/dev/null" EXIT
    export DISPLAY=:97
    sleep 2
fi
# The print test prints on CUPS's PDF printer (cups-pdf), set up here when it is missing.
if ! lpstat -p PDF >/dev/null 2>&1; then
    pgrep -x cupsd >/dev/null || cupsd
    sleep 1
    lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
fi
lpoptions -d PDF >/dev/null
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
passed=0; failed=0
for class in $(grep -ho "^public class [A-Za-z]*Tests" Tests/*.cs | cut -d' ' -f3); do
    home=$(mktemp -d)
    # timeout: after a failure that leaves a window open, Mono can wait on the window's thread at exit.
    out=$(HOME=$home MONO_IOMAP=all LD_PRELOAD=$PWD/stubs/bin/modemlines.so timeout 600 mono "$runner" Tests/bin/Debug/net48/Tests.dll -class "$class" -noappdomain -noshadow -parallel none 2>"$home/stderr")
    echo "$out" | grep -v -x -e "/dev/tty.*" -e IOException -e "Com port close" -e "Send pairing"
    echo "$out" | grep -q "Failed: 0," || cat "$home/stderr"
    total=$(echo "$out" | grep -o "Total: [0-9]*" | tail -1 | cut -d' ' -f2)
    bad=$(echo "$out" | grep -o "Failed: [0-9]*" | tail -1 | cut -d' ' -f2)
    if [ -z "$total" ]; then total=1; bad=1; echo "$class: the runner ended without a summary"; fi
    passed=$((passed + total - bad)); failed=$((failed + bad))
    # A stand-in that the class left running ends by the process id it wrote (App.StartDevice).
    [ -f "$home/device.pid" ] && kill "$(cat "$home/device.pid")" 2>/dev/null
    rm -rf "$home"
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
