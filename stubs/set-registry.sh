#!/usr/bin/env bash
# Writes one value into Mono's emulated HKLM, in the folder that MONO_REGISTRY_PATH names and in
# the file format Mono keeps it in (a key holds only this value afterwards).
# usage: stubs/set-registry.sh 'SOFTWARE\ASUS\ASUS Smart Gesture' InstalledDir string "$PWD/out/"
#        (type: string, or int for a DWORD)
set -euo pipefail
key=$(printf '%s' "$1" | tr '\\' '/' | tr '[:upper:]' '[:lower:]')
folder="${MONO_REGISTRY_PATH:?set MONO_REGISTRY_PATH}/LocalMachine/$key"
mkdir -p "$folder"
printf '<values>\n<value name="%s" type="%s">%s</value>\n</values>\n' "$2" "$3" "$4" > "$folder/values.xml"
