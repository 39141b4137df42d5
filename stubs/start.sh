#!/usr/bin/env bash
# Starts PALMA with its stand-ins: builds everything, starts the stand-in activation service on
# localhost (first start issues two virtual cards), trusts its TLS certificate, points the
# program's endpoint setting at it, puts the updater stand-in next to PALMA.exe, creates the empty
# Internet Settings key in Mono's registry as Windows has it (stubs/internet-options.sh fills it)
# and runs the program from its output folder (which holds the .crt files) with MONO_IOMAP=all.
# The stand-in's data stays in $PALMA_STANDIN_DATA (default ~/.palma-stand-in); the SMS log is
# veri/sms.log there. Port: $PALMA_STANDIN_PORT (default 18443).
set -e
cd "$(dirname "$0")/.."
veri=${PALMA_STANDIN_DATA:-$HOME/.palma-stand-in}
port=${PALMA_STANDIN_PORT:-18443}
cikti=src/bin/Debug/net48
dotnet build PALMA.slnx
cp stubs/PalmaUpdaterN4/bin/Debug/net48/PalmaUpdaterN4.exe "$cikti/"
sed -i "s|https://[^/\"]*/|https://localhost:$port/|" "$cikti/PALMA.exe.config"

export PALMA_SANAL_KARTLAR="$veri/kartlar"
dotnet stubs/PalmaWsStandIn/bin/Debug/net10.0/PalmaWsStandIn.dll "$port" "$veri/veri" &
servis=$!
trap 'kill $servis' EXIT
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.2; done
cert-sync --user "$veri/veri/server.crt" > /dev/null

mkdir -p "$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/internet settings"
cd "$cikti"
MONO_IOMAP=all mono PALMA.exe
