#!/usr/bin/env bash
# bash run.sh barcode [args...] | jalnovan | mq-example | client-example
set -e
cd "$(dirname "$0")"
. ./services.sh
what="$1"; shift || true
bash setup.sh; dotnet build Client.slnx -nologo -v q
X=""; [ -n "$DISPLAY" ] || X="xvfb-run -a"
case "$what" in
  barcode)        start_erp; cd src/BarCode/bin/Debug && exec $X mono BarCode.exe "$@" ;;
  jalnovan)       start_erp; start_broker; cd src/JalnoVan/bin/Debug && exec $X mono JalnoVan.exe "$@" ;;
  mq-example)     start_broker; cd examples/MqExample/bin/Debug && exec mono MqExample.exe "$@" ;;
  client-example) start_erp; cd examples/ClientExample/bin/Debug && exec mono ClientExample.exe "$@" ;;
  *) echo "usage: bash run.sh barcode [args...] | jalnovan | mq-example | client-example" >&2; exit 2 ;;
esac
