-- ValdaLin 을 써 보고 시험할 표본 자료 (사용자 비밀번호 1234, 공지, 상태줄 설정). 여러 번 넣어도 된다.
INSERT INTO HOSINFO (YOYANGNUM, HNAME, ADDRESS, SUJNUM) VALUES ('12345678', '알롬의원', '서울시 중구 세종대로 1', '1018212345') ON CONFLICT DO NOTHING;
INSERT INTO PCINFO (PCID, IPADDR) SELECT '서버PC', '127.0.0.1' WHERE NOT EXISTS (SELECT 1 FROM PCINFO WHERE IPADDR = '127.0.0.1');
INSERT INTO FOPTION (SETUPROOM, SETUPUSER, SETUPSECT, SETUPVALUE) VALUES
    ('FINALE', 'FINALE', 'ServerIP', '127.0.0.1'), ('FINALE', 'FINALE', 'Live Service Port', '17101'),
    ('FINALE', 'FINALE', 'Live Service IP', '127.0.0.1'), ('FINALE', 'FINALE', 'UBRSServerIP', '127.0.0.1'),
    ('FINALE', 'FINALE', 'UBRSServerPort', '17102'), ('FINALE', 'FINALE', 'LAST BACKUP DATE', '2025-03-01 02:00:00'),
    ('FINALE', 'FINALE', 'PGHostIpAddress', '127.0.0.1')
    ON CONFLICT (SETUPROOM, SETUPUSER, SETUPSECT) DO UPDATE SET SETUPVALUE = EXCLUDED.SETUPVALUE;
DELETE FROM TOOLLIST; INSERT INTO TOOLLIST VALUES ('TETBL6.EXE', '6.0.1', 'Y');
INSERT INTO GROUPITEM VALUES (1, '원무과', 1), (2, '진료실', 1), (3, '옛 검사실', 0) ON CONFLICT DO NOTHING;
-- doctor: 보통, admin: 모든 공지를 본다, old: 비밀번호 7개월 전 (만료), stop: 사용 중지, newbie: 비밀번호 없음
INSERT INTO USERINFO VALUES
    ('doctor', '1234', '김의사', '12345678', 0, 0, current_date),
    ('admin', '1234', '관리자', '12345678', 0, 0, current_date),
    ('old', '1234', '박간호', '12345678', 0, 0, current_date - interval '7 months'),
    ('stop', '1234', '이퇴사', '12345678', 1, 0, current_date),
    ('newbie', '', '최신입', '12345678', 0, 0, current_date) ON CONFLICT DO NOTHING;
DELETE FROM GROUPUSER; DELETE FROM ACCESSLEVEL;
INSERT INTO GROUPUSER VALUES ('doctor', 2), ('admin', 1), ('old', 1), ('stop', 1), ('newbie', 2);
INSERT INTO ACCESSLEVEL VALUES ('doctor', '0'), ('admin', '1'), ('old', '0'), ('stop', '0'), ('newbie', '0');
INSERT INTO NOTICE VALUES
    (1, '토요일 진료', '3월부터 토요일 진료는 오후 1시까지입니다.', '2025-03-02', 0, 1408763, 'admin', ''),
    (2, '진료실', '5번 진료실 컴퓨터 교체 예정입니다. 점심시간에 작업하니 차트를 미리 저장해 주세요. 작업은 약 30분 걸리며 그동안 3번 진료실을 함께 씁니다.', '2025-03-01', 2, 16146018, 'doctor', ''),
    (3, '원무과', '수납 마감은 오후 6시입니다.', '2025-02-27', 1, 4742871, 'admin', ''),
    (4, '검사실', '검사실 이전 안내', '2025-02-20', 3, 8289918, 'admin', '') ON CONFLICT DO NOTHING;
-- 진료 일정 (표가 비었을 때만): 오늘 학회·회식, 어제부터 나흘 검진 주간 (종일), 사흘 뒤 원무과 (종일)
INSERT INTO CLINICSCHEDULE (TITLE, STARTDATE, STARTTIME, ENDDATE, ENDTIME, DISCOLOR, CONTENT, GROUPID, RECDATE, USERID)
SELECT t, to_char(current_date + s, 'YYYYMMDD'), st, to_char(current_date + e, 'YYYYMMDD'), et, c, n, g, to_char(current_date, 'YYYYMMDD'), u
FROM (VALUES ('원장 학회', 0, '093000', 0, '120000', 16711680, '오전 진료는 부원장이 봅니다.', 0, 'admin'),
             ('진료실 회식', 0, '190000', 0, '210000', 1985252, '병원 앞 식당', 2, 'doctor'),
             ('검진 주간', -1, '000000', 2, '000000', 1737216, '국가검진 예약이 많습니다.', 0, 'admin'),
             ('원무과 마감', 3, '000000', 3, '000000', 6824638, '월말 청구 마감', 1, 'admin')) v(t, s, st, e, et, c, n, g, u)
WHERE NOT EXISTS (SELECT 1 FROM CLINICSCHEDULE);
