#!/usr/bin/env bash
# Start script for trying the program without hardware, on Linux under Mono: builds the program,
# the pty fix, the serial events launcher and the NW card stand-in, links /dev/ttyUSB_nwcard to
# the stand-in with socat, and starts the program; socat and the stand-in stop when the window
# closes. Needs root (it creates /dev/ttyUSB_nwcard), socat, gcc and mono-devel; run it under
# xvfb-run -a where there is no display.
set -e
cd "$(dirname "$0")/.."
out=stubs/bin
exe=src/pc_NWConfigurations/bin/Debug/net48/pc_NWConfigurations.exe
card_end=/tmp/nwcard_card_end

mkdir -p $out
dotnet build src/pc_NWConfigurations
gcc -shared -fPIC -o $out/pty_fix.so stubs/pty_fix.c -ldl
mcs -out:$out/mono_serial_events.exe stubs/mono_serial_events.cs
mcs -out:$out/nw_card.exe stubs/nw_card.cs

rm -f /dev/ttyUSB_nwcard $card_end
socat pty,rawer,link=/dev/ttyUSB_nwcard pty,rawer,link=$card_end &
socat_pid=$!
trap 'kill $card_pid $socat_pid 2>/dev/null' EXIT
while [ ! -e /dev/ttyUSB_nwcard ] || [ ! -e $card_end ]; do sleep 0.1; done
mono $out/nw_card.exe $card_end &
card_pid=$!

LD_PRELOAD=$PWD/$out/pty_fix.so mono $out/mono_serial_events.exe $exe
