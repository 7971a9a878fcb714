#!/bin/bash
# Starts the bus stand-in (BusSim: simulated drives on a pseudo-terminal) together with the program.
# The program's COM port (Options) must name the link, by default /tmp/easymonitor/ttyBUS.
set -e
here=$(cd "$(dirname "$0")" && pwd)
link=${BUS_LINK:-/tmp/easymonitor/ttyBUS}
dotnet build "$here/../src/EasyMonitor.csproj"
dotnet build "$here/BusSim/BusSim.csproj"
rm -f "$link"
mono "$here/BusSim/bin/Debug/net48/BusSim.exe" "$link" "${BUS_FILE:-$here/bus.txt}" &
sim=$!
trap 'kill $sim; rm -f "$link"' EXIT
while [ ! -e "$link" ]; do
	kill -0 $sim
	sleep 0.2
done
cd "$here/../src/bin/Debug/net48"
LD_PRELOAD="$here/ptyserial.so" mono EasyMonitor.exe
