#!/bin/sh
# Starts the privacy scanner: builds it (incrementally), installs its settings and language files into
# the application-data folder when none are there yet (the installer's part), starts the scan
# server stand-in on the port the shipped settings name, and runs the program under Mono.
set -e
cd "$(dirname "$0")"
out=src/BelriTix/bin/Release/net48
port=8631
dotnet build -nologo -v q -c Release src/BelriTix/BelriTix.csproj >/dev/null
appdir="${XDG_CONFIG_HOME:-$HOME/.config}/PrivacyProtector Scanner"
if [ ! -f "$appdir/PrivacyScanner.exe.config" ]; then
    mkdir -p "$appdir"
    cp "$out/PrivacyScanner.exe.config" "$appdir/"
    cp -r "$out/lang" "$appdir/"
fi
python3 stubs/scan_server.py "$port" &
server=$!
trap 'kill $server 2>/dev/null' EXIT
MONO_IOMAP=all mono "$out/PrivacyScanner.exe"
