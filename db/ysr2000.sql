-- 의사랑(YSR2000) EMR 데이터베이스: 각 부품의 작업이 닿는 테이블과 컬럼만, PostgreSQL 형태로.
-- 스키마 dba, 로그인 role dba ("$user" search_path 로 스키마에 닿는다). db/setup.sh 가 적재한다.
CREATE SCHEMA IF NOT EXISTS dba;
SET search_path = dba;
