#!/usr/bin/env bash
# Services the tests need: PostgreSQL on 127.0.0.1:5432 with the role and database "foundation"
# (password "foundation"), which Foundation's data tests use unless FOUNDATION_PG says otherwise.
set -euo pipefail
SUDO=""
if [ "$(id -u)" -ne 0 ]; then SUDO="sudo"; fi

# Install from Debian's packages when missing.
if [ -z "$(ls /usr/lib/postgresql 2>/dev/null)" ] || ! command -v pg_ctlcluster >/dev/null; then
  export DEBIAN_FRONTEND=noninteractive
  $SUDO apt-get update
  $SUDO apt-get install -y postgresql
fi

version=$(ls /usr/lib/postgresql | sort -n | tail -1)
if ! pg_lsclusters -h | awk '{print $1, $2}' | grep -qx "$version main"; then
  $SUDO pg_createcluster -p 5432 "$version" main
fi

# Start it on the loopback address (a no-op when it already runs).
if ! pg_lsclusters -h | awk -v v="$version" '$1 == v && $2 == "main" {print $4}' | grep -qx online; then
  $SUDO pg_ctlcluster "$version" main start -- -o "-c listen_addresses=127.0.0.1 -c port=5432"
fi
for _ in $(seq 1 30); do
  pg_isready -h 127.0.0.1 -p 5432 -q && break
  sleep 1
done
pg_isready -h 127.0.0.1 -p 5432

as_postgres() { $SUDO runuser -u postgres -- "$@"; }
if ! as_postgres psql -p 5432 -tAc "SELECT 1 FROM pg_roles WHERE rolname = 'foundation'" | grep -qx 1; then
  as_postgres psql -p 5432 -v ON_ERROR_STOP=1 -c "CREATE ROLE foundation LOGIN PASSWORD 'foundation'"
fi
if ! as_postgres psql -p 5432 -tAc "SELECT 1 FROM pg_database WHERE datname = 'foundation'" | grep -qx 1; then
  as_postgres psql -p 5432 -v ON_ERROR_STOP=1 -c "CREATE DATABASE foundation OWNER foundation"
fi
echo "PostgreSQL ready on 127.0.0.1:5432 (database foundation)"
