#!/usr/bin/env bash
# EMR 데이터베이스: PostgreSQL 을 시작하고 role dba, database ysr2000 을 새로 만들어 db/ysr2000.sql 을 적재한다.
# 로그인은 YSR_DB_USER / YSR_DB_PASSWORD (YSRSConst stand-in 이 코드에 넘기는 설정과 같다).
set -euo pipefail
cd "$(dirname "$0")"
user=${YSR_DB_USER:-dba}; pass=${YSR_DB_PASSWORD:-sql}
ver=$(ls /usr/lib/postgresql | sort -n | tail -1)
[ -n "$(pg_lsclusters -h)" ] || pg_createcluster "$ver" main >/dev/null
pg_ctlcluster "$ver" main start 2>/dev/null || true
for i in $(seq 30); do pg_isready -q -h 127.0.0.1 && break; sleep 1; done
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<SQL
DROP DATABASE IF EXISTS ysr2000 WITH (FORCE);
DO \$\$ BEGIN
  IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = '$user') THEN CREATE ROLE $user LOGIN; END IF;
END \$\$;
ALTER ROLE $user LOGIN PASSWORD '$pass';
CREATE DATABASE ysr2000 OWNER $user ENCODING 'UTF8' TEMPLATE template0;
SQL
PGPASSWORD=$pass psql -q -h 127.0.0.1 -U "$user" -d ysr2000 -v ON_ERROR_STOP=1 -f ysr2000.sql
