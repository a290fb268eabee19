-- 의사랑(YSR2000) EMR 데이터베이스: 각 부품의 작업이 닿는 테이블과 컬럼만, PostgreSQL 형태로.
-- 스키마 dba, 로그인 role dba ("$user" search_path 로 스키마에 닿는다). db/setup.sh 가 적재한다.
CREATE SCHEMA IF NOT EXISTS dba;
SET search_path = dba;

-- ==== EMR 데이터 계층 (003 CydeDex / 011 NorveTix) ====
-- 열은 NorveTix.Model 의 속성과 같다 (string→varchar, int→int, DateTime→date/timestamp, object→time, enum·bool→smallint).

CREATE TABLE PATIENT (
    CNO varchar(10) PRIMARY KEY,
    PATIENT varchar(100),
    GENDER varchar(10),
    BIRTHDAY date,
    PREGI varchar(100),
    PREGI_SEARCH varchar(8),
    POSTNUM varchar(10),
    ADDRESS varchar(200),
    TEL varchar(20),
    PMEMO varchar(500),
    SMEMO varchar(500),
    FAMILYID int DEFAULT 0,
    LASTVISIT date,
    UCODE varchar(20),
    UNAME varchar(100),
    UDEPT int DEFAULT 0,
    CARDNUM varchar(30),
    VALIDDATE date,
    FATHER varchar(100),
    CRELATION int DEFAULT 0,
    FREGI varchar(100),
    INTRONAME varchar(100),
    PCID varchar(20),
    INTCNO bigint,
    GRADE int DEFAULT 0,
    OLDCNO varchar(10),
    EXPORT int DEFAULT 0,
    DMNO int DEFAULT 0,
    NEWCARD int DEFAULT 0,
    VACMEMO varchar(500),
    BASEAREANO varchar(20),
    ADDRCODE varchar(20)
);

CREATE TABLE PATIENT1 (
    CNO varchar(10) REFERENCES PATIENT (CNO) ON UPDATE CASCADE, -- 차트번호를 바꾸면 (신환 차트 발급) 따라 바뀐다
    POSTNUM1 varchar(100),
    ADDR1 varchar(100),
    TEL1 varchar(100),
    TEL2 varchar(100),
    ADD_VALID1 int,
    ADD_VALID2 int,
    SUBSTANCE int,
    BLOOD int,
    STARTDATE date,
    EMAIL varchar(100),
    BDM int,
    DTEMP numeric,
    ITEMP int,
    STEMP varchar(100),
    BTEMP int,
    SMEMORTF varchar(100),
    HSICK int,
    HSICKCODE varchar(100),
    HSICKVALID date,
    WMEMO varchar(100),
    TELERR int,
    TEL2ERR int,
    RECVMSG int,
    DISREG varchar(100),
    DISREGDATA varchar(100),
    YEARTAX varchar(100),
    ISNEWPOST varchar(100),
    JBPAYNUM varchar(100),
    SAGONUM varchar(100),
    BASEAREANO1 varchar(100),
    ADDRCODE1 varchar(100),
    CHRONIC int
);

CREATE TABLE PATIENTHISTORY (
    SEQCNO int,
    CNO varchar(10),
    INFOTYPE int,
    INFOVALUE varchar(100),
    EFFECTDATE date,
    ACTIVE int
);

CREATE TABLE PCINFO (
    PCID varchar(100),
    IPADDR varchar(100),
    MANAGE1 varchar(100),
    MANAGE2 varchar(100),
    JINRYO int,
    SUBJECT varchar(100),
    YOYANGNUM varchar(100),
    BASICDATA int,
    CHARTO int,
    RECEIPTO int,
    BHCG int,
    PHYSIC int,
    RADIATION int,
    INSUR int,
    MAKEDRUG int,
    MAN1NAME varchar(100),
    MAN2NAME varchar(100),
    YYNAME varchar(100),
    RECEIPTI int,
    CHARTI int,
    GRAPHICS int,
    EKG int,
    CPU varchar(100),
    HDD varchar(100),
    SNO int,
    JUBSUSHOW int,
    EXECCHECK int,
    MID varchar(100)
);

CREATE TABLE HOSINFO (
    YOYANGNUM varchar(20) PRIMARY KEY,
    HNAME varchar(100),
    DPNAME varchar(100),
    REGINUM varchar(100),
    POSTNUM varchar(100),
    ADDRESS varchar(100),
    TELNO varchar(100),
    MODEMNO varchar(100),
    FAXNO varchar(100),
    SJNUM varchar(100),
    JBNUM varchar(100),
    SUJNUM varchar(100),
    SECT int,
    STEP int,
    POSITION int,
    GRADE varchar(100),
    OPENDATE date,
    CLOSEDATE date,
    YOYANGHOS int,
    PHARMACIST int,
    BOHUNUSE int,
    NOSUKUSE int,
    SPECIALHOS int,
    USECHOICETR int,
    BIRTHWEAKAREA int
);

CREATE TABLE CERTIFICATE (
    CID int,
    DIRNAME varchar(100),
    CDATE date,
    ENDDATE varchar(100)
);

CREATE TABLE CERTIFICATION_HISTORY (
    ID bigserial PRIMARY KEY,
    CNO varchar(10),
    CRTFC_DATE date,
    EXPIRY_DATE date,
    PCID varchar(100),
    USERID varchar(100),
    PROGNAME varchar(100),
    VAN_MODE smallint,
    CREATE_DATETIME timestamp
);

CREATE TABLE ZALRARENWAITSTATE (
    UUID varchar(100),
    WNO int,
    JSYEAR int,
    WRITETIME timestamp,
    ACTIVE int
);

CREATE TABLE ZALRARENJUPSUPC (
    ID serial PRIMARY KEY,
    PCNAME varchar(100),
    AVRWAITTIME int
);

CREATE TABLE ZALRARENRSVTOKEN (
    TOKEN text,
    REFRESHTOKEN text,
    WRITETIME timestamp,
    EXPIRETIME int
);

CREATE TABLE ZALRARENRECEIPT (
    ID serial PRIMARY KEY,
    JKEY varchar(64),
    NAME varchar(100),
    BIRTHDAY date,
    GENDER varchar(100),
    PHONE varchar(100),
    MEMO varchar(100),
    STATUS int,
    CNO varchar(10),
    WNO int,
    JSDATE date,
    JSTIME time,
    WRITETIME timestamp DEFAULT now(),
    JINRYOSIL varchar(100),
    JSYEAR varchar(4),
    WAITRANK int,
    ISNEWPATIENT int,
    RECEIPTTYPE smallint DEFAULT 0,
    USERKEY varchar(100),
    CHILDKEY varchar(100),
    PAYMENTPLAN smallint DEFAULT 0,
    REQPRESCRIPTIONFORPATIENT smallint DEFAULT 0,
    REQPRESCRIPTIONFORPHARMACY smallint DEFAULT 0,
    REQMEDICALRECEIPT smallint DEFAULT 0,
    REQDETAILEDMEDICALEXPENSE smallint DEFAULT 0,
    KIOSKDATAKEY varchar(100)
);

CREATE TABLE ZALRARENRSV (
    IDX serial PRIMARY KEY,
    RKEY varchar(64),
    NAME varchar(100),
    BIRTHDAY date,
    GENDER varchar(100),
    PHONE varchar(100),
    CNO varchar(10),
    MEMO varchar(100),
    WNO int,
    SNO int,
    SDATE date,
    STIME time,
    REQUESTEDTIME time,
    STATUS int,
    JSYEAR int,
    JINRYOSIL varchar(100),
    WRITETIME timestamp DEFAULT now(),
    ISNEWPATIENT int,
    WAITRANK int,
    USERKEY varchar(100),
    CHILDKEY varchar(100),
    PAYMENTPLAN smallint,
    RSVTYPE int,
    SOURCE int,
    REQPRESCRIPTIONFORPATIENT int,
    REQPRESCRIPTIONFORPHARMACY int,
    REQMEDICALRECEIPT int,
    REQDETAILEDMEDICALEXPENSE int,
    KIOSKDATAKEY varchar(100)
);

CREATE TABLE ZALRARENKEYTOCNO (
    CNO varchar(10),
    USERKEY varchar(100),
    CHILDKEY varchar(100),
    CREATEDAT timestamp DEFAULT now(),
    UPDATEDAT timestamp
);

CREATE TABLE TEMPCNO (CNO varchar(10));
CREATE TABLE FAMILY (CNO varchar(10));
CREATE TABLE PATIENTCONSULTMEMO (CNO varchar(10));
CREATE TABLE VITAL (CNO varchar(10), INDATE date);
CREATE TABLE VTG (CNO varchar(10), INDATE date);

CREATE TABLE FOPTION (
    SETUPROOM varchar(50),
    SETUPUSER varchar(50),
    SETUPSECT varchar(100),
    SETUPVALUE varchar(500),
    PRIMARY KEY (SETUPROOM, SETUPUSER, SETUPSECT)
);

CREATE TABLE SCHED (
    SNO serial PRIMARY KEY,
    USERID varchar(20),
    USERNAME varchar(100),
    SDATE date,
    STIME time,
    SFLAG int,
    GUBUN int,
    DATASCH varchar(100),
    CNO varchar(10),
    PATIENT varchar(100),
    PREGI varchar(100),
    PREGI_SEARCH varchar(8),
    SMEMO varchar(500),
    SCHECK int DEFAULT 0,
    JINRYOSIL varchar(20),
    STEL varchar(20),
    REGNO varchar(20),
    CANCELREASON varchar(200),
    DURATIONTIME int,
    RSVSPACE int,
    CONSULTANT varchar(20),
    RSVKIND int
);

CREATE TABLE KIOSKCARDAPPINFO (RNO int, VANTYPE int);

CREATE TABLE APPROVALLINK (
    ALNO serial PRIMARY KEY,
    ADMOPD int,
    BNO bigint,
    PAYMETHOD int,
    ATTACHEDYEAR int,
    RNO int,
    ISSUEUSERID varchar(20),
    ISSUEDATE date,
    ISSUETIME time,
    ACTIVE int
);

CREATE TABLE BILLO (
    BNO bigint,
    HOSPITALNO varchar(20),
    CNO varchar(10),
    ATTACHEDYEAR int,
    WNO int,
    ACTIVE int,
    -- 외래 계산서 금액 (의사랑 DLL stand-in 이 수납할 금액을 셈하고 수납을 적는다): 진료비, 공단부담, 감면, 기수납, 수납액 / 과세분
    JINRYOBI int DEFAULT 0, CHUNGGUPRI int DEFAULT 0, DCPRICE int DEFAULT 0, PREPROCPRI int DEFAULT 0, RECVAMOUNT int DEFAULT 0,
    TAXJINRYOBI int DEFAULT 0, TAXDCPRICE int DEFAULT 0, PREPROCTAXPRI int DEFAULT 0, RECVTAXAMOUNT int DEFAULT 0, CUTTAXPRICE int DEFAULT 0, SNADDTAXPRI int DEFAULT 0
);

-- 003 SysColumnDao.CreateCardPaymentTable 의 PostgreSQL DDL + RequestId (002 DalviVia 가 쓴다)
CREATE TABLE CARDPAYMENT (
    Id bigint GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY,
    PaymentId varchar(50) NOT NULL,
    CardNumber varchar(16),
    CardCompanyName varchar(50),
    TotalAmount int NOT NULL,
    SupplyAmount int NOT NULL,
    Tax int NOT NULL,
    TaxfreeAmount int NOT NULL,
    TaxableAmount int NOT NULL,
    InstallmentMonth smallint NOT NULL,
    ApprovalNo varchar(12),
    ApprovalDatetime timestamp,
    CancelNo varchar(12),
    CancelDatetime timestamp,
    Status smallint NOT NULL DEFAULT 0,
    CNO varchar(10) NOT NULL,
    AdmOpd smallint NOT NULL,
    AttachedYear int NOT NULL,
    Wno int,
    Admno int,
    BNO bigint,
    RNO int,
    VanMode int NOT NULL DEFAULT 0,
    HospitalNo varchar(16),
    ResponseMsg varchar(500),
    UpdateDatetime timestamp NOT NULL DEFAULT LOCALTIMESTAMP,
    RequestId varchar(50)
);

-- 연도별 테이블: JS{O|I}{yyyy}, ROUTE{O|I}{yyyy}, ROUTE{O|I}ETC{yyyy}, CARDAPP{yyyy} (작년~내년)
DO $$
DECLARE y int; c text;
BEGIN
  FOR y IN extract(year FROM now())::int - 1 .. extract(year FROM now())::int + 1 LOOP
    FOREACH c IN ARRAY ARRAY['O', 'I'] LOOP
      EXECUTE format('CREATE TABLE JS%s%s (%s)', c, y, $c$WNO int PRIMARY KEY, ADMNO int, CNO varchar(10), AGE varchar(100), JSUID varchar(100), JSDATE date, CHOJAE int, JUYAKONG int, JJGUBUN int, TBJINRYO int, UDEPT int, UCODE varchar(100), CARDNUM varchar(100), FATHER varchar(100), STATE int, JINRYOSIL varchar(100), SUBJECT varchar(100), JINTIME time, LASTJINDATE date, YAKGUKNO int, DISCOUNT int, JRRESULT int, PREVJS int, OCCURDATE date, TR01 int, TR02 int, TR03 int, TR04 int, TR05 int, TR06 int, TR07 int, TR08 int, TR09 int, TR10 int, TR11 int, TR12 int, TR13 int, TR14 int, TR15 int, PHENOM varchar(100), JTUDAYS int, BTUDAYS int, IMSANGUID varchar(100), BANGSAUID varchar(100), MULRIUID varchar(100), JOJEUID varchar(100), DOCTORUID varchar(100), CRELATION int, FREGI varchar(100), JSTIME time, LASTJINTIME time, CHUNGGU int, PROGRESS int, BCG int, EKGUID varchar(100), SHUT varchar(100), MACHID int, RADIOID int, DOCSETUP int, NEWCARD int, MRESULT varchar(100), JCOLOR int, ONEDAY int, REPEATCNT int, TRVALIDDATE varchar(100), BUNUPCODE varchar(100), GYOBUDATE varchar(100), GYOBUNUM varchar(100), PRESMEMO varchar(100), PHARMNAME varchar(100), PHARMNO varchar(100), KTFLAG varchar(100), ISDISREG varchar(100), GUMJIN int, FIRSTJINDATE date, JBPAYNUM varchar(100), ISVAT int, ISDISREGDATA varchar(100), DISREG varchar(100), CERTTYPE int$c$);
      EXECUTE format('CREATE TABLE ROUTE%s%s (%s)', c, y, $c$ROUTEID serial PRIMARY KEY, WNO int, SRLNO int, DESTID varchar(100), DESTSTAT int, USERID varchar(100), WAITSECT int, CNO varchar(10), PATIENT varchar(100), PREGI varchar(100), AGE varchar(100), JSDATE date, GENDER varchar(100), UDEPT int, DESCRIPT varchar(100), PROGID int, JSTIME time, DESCRIPT2 varchar(100), PREGI_SEARCH varchar(8)$c$);
      EXECUTE format('CREATE TABLE ROUTE%sETC%s (%s)', c, y, $c$ETCID serial PRIMARY KEY, ROUTEID int, USERWAIT int$c$);
    END LOOP;
    EXECUTE format('CREATE TABLE CARDAPP%s (%s)', y, $c$RNO serial PRIMARY KEY, CNO varchar(10), APCARDAMT int, APAUTHNUM varchar(20), ALLOT varchar(4), APPDATE date, APPTIME time, ISAPPROVAL int, YOYANGNUM varchar(20), CARDCOMP varchar(50), VANMODE int, ISTAX int$c$);
  END LOOP;
END $$;

-- ValdaLin (012)
-- 로그인 (ExpressData.LoadUserInfo, UBInterface stand-in), 병원 공지 (AlromexNoticeModel), 상태줄 (ExpressData.LoadFOptionData),
-- 진료 일정 (AlromexScheduleModel; UBYsrDataConnection.CheckTable 의 PostgreSQL DDL), 휴일 (UBHoliday: 날마다 '1' 이면 휴일)
CREATE TABLE USERINFO (USERID varchar(20) PRIMARY KEY, PASSWORD varchar(100), UNAME varchar(100), YOYANGNUM varchar(20),
    ACCESSDENY int DEFAULT 0, PWDINVALID smallint DEFAULT 0, PWDSETDATE date);
CREATE TABLE GROUPITEM (GROUPID int PRIMARY KEY, GROUPNAME varchar(100), ISUSE int DEFAULT 1);
CREATE TABLE GROUPUSER (USERID varchar(20), GROUPID int);
CREATE TABLE ACCESSLEVEL (USERID varchar(20), PINFOADMIN varchar(1));
CREATE TABLE NOTICE (ID int PRIMARY KEY, TITLE varchar(200), CONTENTS varchar(4000), RECDATE varchar(10),
    GROUPID int DEFAULT 0, DISCOLOR int DEFAULT 0, USERID varchar(20), PASSWORD varchar(100));
CREATE TABLE TOOLLIST (TOOLNAME varchar(100), VERSION varchar(20), EXECHK varchar(1));
CREATE TABLE CLINICSCHEDULE (SID int GENERATED BY DEFAULT AS IDENTITY PRIMARY KEY, TITLE varchar(100) NOT NULL, STARTDATE varchar(8),
    STARTTIME varchar(6), ENDDATE varchar(8), ENDTIME varchar(6), DISCOLOR int, CONTENT varchar(2000), GROUPID int DEFAULT 0,
    RECDATE varchar(8), USERID varchar(20));
CREATE TABLE HOLIDAY (YEAR varchar(4) PRIMARY KEY, MONTH1 varchar(31), MONTH2 varchar(31), MONTH3 varchar(31), MONTH4 varchar(31),
    MONTH5 varchar(31), MONTH6 varchar(31), MONTH7 varchar(31), MONTH8 varchar(31), MONTH9 varchar(31), MONTH10 varchar(31),
    MONTH11 varchar(31), MONTH12 varchar(31));

-- DalviVia (002): 002 만 쓰는 테이블 (DocumentIssuanceHistory, ZalrarenDocumentInfo 는 ViewDalviVia 생성자가 만든다)
CREATE TABLE ZALRARENCHECKUP (
    ID bigserial PRIMARY KEY, SERVICETYPE int, SOURCE int, RECEPTIONID varchar(64), CNO varchar(10),
    ISQUALIFICATIONCHECKED smallint, QUALIFICATIONCHECKEDAT timestamp, CHECKUPYEAR int, CHECKUPPAYMENTTYPE int,
    COMMONQUESTIONNAIRESTATUS int, COMMONDEMENTIASCREENINGQUESTIONNAIRESTATUS int, COMMONMENTALHEALTHQUESTIONNAIRESTATUS int,
    COMMONELDERLYQUESTIONNAIRESTATUS int, CANCERQUESTIONNAIRESTATUS int, LIFESTYLEQUESTIONNAIRESTATUS int,
    SMOKINGHABITQUESTIONNAIRESTATUS int, DRINKINGHABITQUESTIONNAIRESTATUS int, EXERCISEHABITQUESTIONNAIRESTATUS int,
    NUTRITIONHABITQUESTIONNAIRESTATUS int, OBESITYHABITQUESTIONNAIRESTATUS int,
    ISSENT smallint, SENTAT timestamp, ISCOMPLETED smallint, COMPLETEDAT timestamp, FORMOFRESULTNOTIFICATION int,
    ZIPCODE varchar(10), ADDRESSBASE varchar(200), ADDRESSDETAIL varchar(200), EMAIL varchar(100),
    ISRESULTSENT smallint, SENTRESULTAT timestamp, SENTUNIDENTIFIABLERESULTTOZALRARENAT timestamp,
    SENTRESULTTOZALRARENAT timestamp, SENTRESULTBYEMAILAT timestamp, CREATEDAT timestamp DEFAULT now(), UPDATEDAT timestamp
);

CREATE TABLE DATATRANSMITTOZALRARENLOG (
    CNO varchar(10), ADMOPD smallint, ATTACHEDYEAR int, WNO int, ADMNO int, DATATYPE smallint, STATE smallint
);

-- EMR 연동 (014/018): 의사랑 DLL stand-in (stubs/native/AlromexMobileSelfCounter.c) 이 PREGI 를 UbEncrypt 와 같이 암호화하는 데 쓴다
CREATE EXTENSION IF NOT EXISTS pgcrypto;

-- 과세 항목 스키마: DBSchemaService.TaxableItemSchemaExists 가 있는지 본다 (있어야 수납 취소가 의사랑 DLL 로 간다). CLOSINGALLO.CLOSEDATE: 일마감한 날
ALTER TABLE PATIENT1 ADD ADMISSIVECHANNEL varchar(100), ADD RECOMMENDER varchar(100);
CREATE TABLE UNCOLLECTEDBILL (CNO varchar(10), TAXGUBUN int);
CREATE TABLE DISCOUNTO (CNO varchar(10), ISTAX int);
CREATE TABLE SMSLIB (PGTYPE int, SMSOPTION int);
CREATE TABLE SMSCODE (PGTYPE int, SMSOPTION int);
DO $$
DECLARE y int; t text;
BEGIN
  FOREACH t IN ARRAY ARRAY['ALLO', 'DOCTORO', 'PCO', 'SUBJECTO', 'CASHIERO'] LOOP
    EXECUTE format('CREATE TABLE CLOSING%s (CLOSEDATE date, TOTALPRICE int, TAXCOST int, TAXCARDAMOUNT int, TAXCASHAMOUNT int, TAXBANKAMOUNT int, SNADDTAXPRI int)', t);
  END LOOP;
  FOR y IN extract(year FROM now())::int - 1 .. extract(year FROM now())::int + 1 LOOP
    EXECUTE format('CREATE TABLE TSUNABO%s (WNO int, TAXJINRYOBI int, ALRDRCPTTAX int, DISCOUNTPRITAX int, RECVMONEYTAX int, CUTPRICETAX int, RCVBLTAX int, REFNDPRITAX int, SNADDTAXPRI int)', y);
    EXECUTE format('CREATE TABLE CHOICEETC_SUNABO%s (WNO int, E_TAXJINRYOBI int)', y);
    EXECUTE format('CREATE TABLE CASHRECEIPT%s (RNO int, ISTAX int)', y);
  END LOOP;
END $$;
