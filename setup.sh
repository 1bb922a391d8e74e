#!/usr/bin/env bash
# Installs what this machine lacks to build, run and test the project (idempotent).
set -e
need=()
for p in mono-complete xvfb xauth libgdiplus libsqlite3-0 imagemagick activemq; do
  dpkg -s "$p" >/dev/null 2>&1 || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
  $SUDO apt-get update -qq
  DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y -qq "${need[@]}"
fi
command -v dotnet >/dev/null || { echo "dotnet SDK missing" >&2; exit 1; }
