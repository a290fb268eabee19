-- 키오스크 기본 설정 1건 (빈 값이면 DeviceSetting/ReceptionSetting/PaymentSetting 의 기본값을 쓴다)
INSERT INTO Kiosk_Admin_Setting (Device, Reception, Payment) VALUES ('', '', '');
