#!/usr/bin/env bash
# STAND-IN for the Windows Internet Options: sets the system proxy (HKCU ...\Internet Settings,
# value ProxyServer) in Mono's emulated registry, in the key that stubs/start.sh creates empty.
# Mono reads its registry when the program starts: run this before `bash stubs/start.sh`.
# Usage: bash stubs/internet-options.sh host:port
set -e
key="$HOME/.mono/registry/CurrentUser/software/microsoft/windows/currentversion/internet settings"
mkdir -p "$key"
printf '<values>\n<value name="ProxyServer"\ntype="string">%s</value>\n</values>\n' "${1:?usage: internet-options.sh host:port}" > "$key/values.xml"
