#!/usr/bin/env bash
# DalviVia (002) 를 이 머신에서 Zalraren 대체 서버와 함께 띄운다 (Ctrl-C 로 둘 다 끝난다).
# 작업 폴더 (인자, 기본 /tmp/dalvivia) 에 설치 폴더를 흉내 낸다: C:\YSR2000\DBServer.ini (EMR DB),
# C:\ALROMEX2000 의 IniFiles\ServerSettings.ini (ServerUrl = 대체 서버), IniFiles\Zalraren.ini (DalviVia 포트), Log, Temp.
# 액세스 토큰 (ZALRARENRSVTOKEN) 을 하나 넣고, 대체 서버 (SERVER_PORT, 기본 18080) 와 DalviVia (PORT, 기본 45041) 를 띄운다.
# 먼저: bash stubs/build-native.sh && dotnet build AlromexKiosk.sln && bash db/setup.sh
set -euo pipefail
root=$(cd "$(dirname "$0")/../.." && pwd)
dir=${1:-/tmp/dalvivia} port=${PORT:-45041} server_port=${SERVER_PORT:-18080}
export YSR_DB_USER=${YSR_DB_USER:-dba} YSR_DB_PASSWORD=${YSR_DB_PASSWORD:-sql}
mkdir -p "$dir/C:\\YSR2000" "$dir/C:\\ALROMEX2000/Log" "$dir/C:\\ALROMEX2000/Temp"
cd "$dir"
printf 'DBMSKind=POSTGRESQL\r\nPGHostIpAddress=127.0.0.1\r\nPGPort=5432\r\n' > 'C:\YSR2000/DBServer.ini'
printf '[ServerSetting]\r\nServerUrl=http://127.0.0.1:%s\r\n' "$server_port" > 'C:\ALROMEX2000/IniFiles\ServerSettings.ini'
printf '[DalviVia]\r\nPort=%s\r\n' "$port" > 'C:\ALROMEX2000/IniFiles\Zalraren.ini'
PGPASSWORD=$YSR_DB_PASSWORD psql -q -h 127.0.0.1 -U "$YSR_DB_USER" ysr2000 \
  -c "DELETE FROM ZALRARENRSVTOKEN; INSERT INTO ZALRARENRSVTOKEN (TOKEN) VALUES ('local-token')"
mono "$root/stubs/ZalrarenServer/bin/Debug/net48/ZalrarenServer.exe" "$server_port" &
server=$!
trap 'kill $server' EXIT
xvfb-run -a mono "$root/002_DalviVia/bin/Debug/net48/DalviVia.exe"
