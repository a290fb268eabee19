-- 키오스크 관리자 테이블 (Sybase SQL Anywhere)
CREATE TABLE IF NOT EXISTS ModuleSetting (
    ID integer DEFAULT AUTOINCREMENT PRIMARY KEY,
    UserID varchar(50),
    Module varchar(50),
    Type varchar(100),
    Value varchar(255),
    ModifiedDateTime timestamp
);

CREATE TABLE IF NOT EXISTS Kiosk_Admin_Setting (
    Device long varchar,
    Reception long varchar,
    Payment long varchar
);

CREATE TABLE IF NOT EXISTS Kiosk_Admin_HomeSetting (
    KioskID varchar(20) PRIMARY KEY,
    KioskName varchar(100),
    IsReceptionUse smallint,
    IsPaymentUse smallint,
    IsNoticeUse smallint,
    IsAccessabilityUse smallint,
    Jinryosils long varchar,
    NoticeTitle varchar(200),
    NoticeContent long varchar,
    NoticeTextSize smallint
);

CREATE TABLE IF NOT EXISTS Kiosk_Admin_HomeSettingInfo (
    DeviceID varchar(100) PRIMARY KEY,
    KioskID varchar(20)
);

CREATE TABLE IF NOT EXISTS Kiosk_Admin_JinryosilInfo (
    PCID varchar(100) PRIMARY KEY,
    IsUse smallint,
    JinryosilName varchar(100),
    Monday long varchar,
    Tuesday long varchar,
    Wednesday long varchar,
    Thursday long varchar,
    Friday long varchar,
    Saturday long varchar,
    Sunday long varchar,
    Subject varchar(10),
    IsCategoryUse smallint,
    Categorys long varchar,
    QuestionnaireKeys long varchar,
    IsNoticeUse smallint,
    NoticeContent long varchar,
    IsPauseUse smallint,
    PauseDay varchar(20),
    PauseReason varchar(200)
);

CREATE TABLE IF NOT EXISTS Kiosk_Admin_Questionnaire (
    PKID integer DEFAULT AUTOINCREMENT PRIMARY KEY,
    Title varchar(200),
    MinAge varchar(10),
    MaxAge varchar(10),
    IsYesDetail smallint,
    IsNoDetail smallint,
    IsCorona smallint
);

CREATE TABLE IF NOT EXISTS Kiosk_Admin_QuestionBundle (
    PKID int,
    QuestionType int,
    QuestionIndex int,
    Question varchar(500),
    Multi smallint,
    Selections long varchar,
    ParentQuestionIndex int,
    ParentChoice varchar(200)
);

CREATE TABLE IF NOT EXISTS Kiosk_Admin_QuestionAnswer (
    WNO int,
    CNO varchar(10),
    QuestionPKID int,
    Question varchar(500),
    QuestionIndex int,
    ParentQuestionIndex int,
    Answer long varchar,
    JSDATE date,
    JSTIME time,
    SYMPTOM varchar(500)
);
