#!/usr/bin/env bash
# Runs the example with its stand-ins: the SQL Server stand-in holding stubs/sqlserver/sample.sql, then the
# example, which makes 총계정원장 in PDF mode and shows it in FormPDF (close the window to finish). Without a
# DISPLAY it runs under Xvfb, where nobody closes the window, so it is ended after 20 seconds.
set -eu
cd "$(dirname "$0")/../.."
.ci/setup-machine
dotnet build JaltaVioExcelClass/example/JaltaVioExample.csproj -v q -nologo
python3 stubs/sqlserver/tds_server.py --load stubs/sqlserver/sample.sql > /tmp/tds-stand-in.log 2>&1 &
tds=$!
trap 'kill $tds' EXIT
sleep 1
cd JaltaVioExcelClass/example/bin/Debug/net48
if [ -n "${DISPLAY:-}" ]; then
  MONO_IOMAP=all mono JaltaVioExample.exe
else
  MONO_IOMAP=all timeout 20 xvfb-run -a mono JaltaVioExample.exe || true
fi
ls -l Save
