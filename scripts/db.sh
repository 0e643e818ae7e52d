#!/usr/bin/env bash
# A throw-away MariaDB on 127.0.0.1 for runs and tests, with a data folder of its own (.db/).
#   scripts/db.sh start   starts it, loads every */sql/*.sql, prints the CARA_DB_SERVER value
#   scripts/db.sh stop    stops it
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
dir="$top/.db"
port=${DB_PORT:-3307}
client() { mariadb --no-defaults --protocol=tcp -h127.0.0.1 -P"$port" -uroot "$@"; }
case "$1" in
start)
  mkdir -p "$dir"
  if [ ! -d "$dir/data/mysql" ]; then
    mariadb-install-db --no-defaults --datadir="$dir/data" --user="$(id -un)" \
      --auth-root-authentication-method=normal --skip-test-db >"$dir/install.log" 2>&1
  fi
  if ! client -e "select 1" >/dev/null 2>&1; then
    mariadbd --no-defaults --datadir="$dir/data" --user="$(id -un)" --bind-address=127.0.0.1 \
      --port="$port" --socket="$dir/mysqld.sock" --pid-file="$dir/mysqld.pid" \
      --skip-grant-tables --character-set-server=utf8mb4 >"$dir/server.log" 2>&1 &
    for _ in $(seq 60); do client -e "select 1" >/dev/null 2>&1 && break; sleep 1; done
  fi
  for f in "$top"/*/sql/*.sql; do client <"$f"; done
  echo "127.0.0.1:$port"
  ;;
stop)
  [ -f "$dir/mysqld.pid" ] && kill "$(cat "$dir/mysqld.pid")" 2>/dev/null || true
  for _ in $(seq 30); do client -e "select 1" >/dev/null 2>&1 || break; sleep 1; done
  ;;
*) echo "usage: $0 start|stop" >&2; exit 2 ;;
esac
