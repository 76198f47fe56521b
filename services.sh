#!/usr/bin/env bash
# Installs and starts what the service needs on this machine: MariaDB (with src/schema.sql loaded),
# Redis, and the stand-in for the outside services (stubs/UnionApi) on 127.0.0.1:5100.
set -euo pipefail
cd "$(dirname "$0")"

if ! command -v mariadbd >/dev/null || ! command -v redis-server >/dev/null || ! command -v curl >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mariadb-server redis-server curl >/dev/null
fi

mariadb -e "SELECT 1" >/dev/null 2>&1 || service mariadb start >/dev/null
mariadb -e "CREATE DATABASE IF NOT EXISTS obrifen CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'obrifen'@'%' IDENTIFIED BY 'obrifen';
  GRANT ALL ON obrifen.* TO 'obrifen'@'%';"
mariadb obrifen < src/schema.sql

redis-cli ping >/dev/null 2>&1 || redis-server --daemonize yes --bind 127.0.0.1 >/dev/null

if ! curl -sf http://127.0.0.1:5100/push/notify >/dev/null; then
  dotnet build stubs/UnionApi -v q -nologo >/dev/null
  nohup dotnet run --no-build --project stubs/UnionApi --urls http://127.0.0.1:5100 >/tmp/unionapi.log 2>&1 &
  for _ in $(seq 60); do curl -sf http://127.0.0.1:5100/push/notify >/dev/null && break; sleep 1; done
fi
curl -sf http://127.0.0.1:5100/push/notify >/dev/null
