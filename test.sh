#!/usr/bin/env bash
# Builds and runs all tests against a throw-away MariaDB, under Mono with a virtual display.
set -e
cd "$(dirname "$0")"
server=$(scripts/db.sh start)
export CARA_DB_SERVER=$server
trap 'scripts/db.sh stop' EXIT
export MONO_IOMAP=all
xvfb-run -a dotnet test MediaRes.slnx "$@"
