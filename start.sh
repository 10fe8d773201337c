#!/usr/bin/env bash
# Starts the app: the bank service stand-in (stubs/BankService) on this machine's loopback,
# and the phone host (stubs/Phone) that runs RalreLia.App against it. Commands come from stdin.
set -euo pipefail
cd "$(dirname "$0")"
port="${RALRELIA_PORT:-5080}"
dotnet build stubs/BankService/BankService.csproj -v:q -clp:NoSummary >&2
dotnet build stubs/Phone/Phone.csproj -v:q -clp:NoSummary >&2
dotnet run --project stubs/BankService --no-build -- --urls "http://127.0.0.1:$port" >&2 &
service=$!
trap 'kill $service 2>/dev/null' EXIT
for _ in $(seq 1 50); do
  (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
  sleep 0.2
done
export RALRELIA_SERVICE_URI="http://127.0.0.1:$port/"
dotnet run --project stubs/Phone --no-build
