#!/usr/bin/env bash
# Builds every project of ZenreVex.sln and runs all tests. The database tests get a PostgreSQL
# cluster of their own on a free local port (installed from Debian's packages where missing),
# handed to them through ZENREVEX_TEST_PG; a connection string set there beforehand is used as is.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ZenreVex.sln -nologo -v q

if [ -z "${ZENREVEX_TEST_PG:-}" ]; then
  bin=$(ls -d /usr/lib/postgresql/*/bin 2>/dev/null | sort -V | tail -n 1 || true)
  if [ -z "$bin" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq postgresql >/dev/null
    bin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -n 1)
  fi
  data=$(mktemp -d /tmp/zenrevex-pg.XXXXXX)
  port=$(python3 -c 'import socket; s=socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
  as_pg() { if [ "$(id -u)" = 0 ]; then su postgres -s /bin/sh -c "$*"; else sh -c "$*"; fi; }
  [ "$(id -u)" = 0 ] && chown postgres "$data"
  as_pg "$bin/initdb -D $data/db -U postgres --auth=trust -E UTF8 >/dev/null"
  as_pg "$bin/pg_ctl -D $data/db -o '-p $port -k $data -c listen_addresses=127.0.0.1' -l $data/log -w start >/dev/null"
  trap 'as_pg "$bin/pg_ctl -D $data/db -m fast stop >/dev/null"; rm -rf "$data"' EXIT
  export ZENREVEX_TEST_PG="Host=127.0.0.1;Port=$port;Username=postgres"
fi

dotnet test ZenreVex.sln --no-build -nologo
