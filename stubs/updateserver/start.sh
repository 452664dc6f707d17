#!/usr/bin/env bash
# Starts the updater against its stand-ins: builds, serves the update server stand-in on 127.0.0.1:80,
# installs the updater into a fresh folder (its .config pointed at the stand-in) and runs it there.
# Usage: stubs/updateserver/start.sh [install folder]   (default /tmp/UpdateTORNEVEL3)
set -eu
cd "$(dirname "$0")/../.."
.ci/setup-machine
dotnet build UpdateTORNEVEL3/UpdateTORNEVEL3.csproj -v q -nologo
dotnet build stubs/TORNEVEL3/TORNEVEL3.csproj -v q -nologo
inst=${1:-/tmp/UpdateTORNEVEL3}
site=$(mktemp -d)
python3 stubs/updateserver/make_site.py "$site" stubs/TORNEVEL3/bin/Debug/net48/TORNEVEL3.exe --extra "총계정원장.xlsx=양식"
python3 -m http.server 80 --bind 127.0.0.1 --directory "$site" >/dev/null 2>&1 &
server=$!
trap 'kill $server' EXIT
sleep 1
rm -rf "$inst" && mkdir -p "$inst"
cp UpdateTORNEVEL3/bin/Debug/net48/{UpdateTORNEVEL3.exe,DotNetZip.dll} "$inst"
sed 's#https://updates.example/#http://127.0.0.1/#' UpdateTORNEVEL3/bin/Debug/net48/UpdateTORNEVEL3.exe.config > "$inst/UpdateTORNEVEL3.exe.config"
(cd "$inst" && MONO_IOMAP=all xvfb-run -a mono UpdateTORNEVEL3.exe)
echo "installed into $inst:"; find "$inst" -type f | sort
echo "main program started: $(cat "$inst/ServerBinA/started.txt")"
