#!/usr/bin/env bash
# Builds the solution, starts the services the tests need, runs every test under Xvfb and Mono.
set -e
cd "$(dirname "$0")"
bash setup.sh
. ./services.sh
dotnet build Client.slnx -nologo -v q
trap stop_services EXIT
start_broker
set +e
xvfb-run -a dotnet test Client.slnx --no-build -nologo
