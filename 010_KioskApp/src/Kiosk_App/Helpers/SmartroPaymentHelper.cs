/*
 * Drives a local card-payment agent and a receipt printer for the kiosk. Each payment call fills
 * request fields on MainWindow.obj and sends them to port 13855 on 127.0.0.1. It then polls
 * MainWindow.bEndApproval every 10 ms until a timeout, keeping the outcome in the static
 * smartroRcData. Because the flag and the response are shared, one request at a time is the
 * working assumption. SignSaveReauest writes the signature BMP to the path that a signed approval
 * request points at. Printer code reads the driver name through WMI, reads a status byte from a
 * native USB library for one roll-printer model, and lays out a one-page receipt with GDI+.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using FenbeTix.Model.Payment;
using EldeVia.Helper;

namespace FenbeTix.Helpers
{
    public class SmartroPaymentHelper
    {
        /// <summary>
        /// CheckRollPrinterStatus treats any nonzero UsbOpen result as a failed connection, and any
        /// nonzero NewRealRead byte as status flags.
        /// </summary>
        [DllImport(@"Lib\HwaUSB.dll", EntryPoint = "UsbOpen")]
        public static extern int UsbOpen(string ModelName);

        [DllImport(@"Lib\HwaUSB.dll", EntryPoint = "NewRealRead")]
        public static extern int NewRealRead();

        /// <summary>
        /// This field is static, so all instances and callers share one response. Each request
        /// replaces it with a new object, and the constructor resets it to null.
        /// </summary>
        public static SmartroApprovalResponse smartroRcData;

        public SmartroPaymentHelper()
        {
            smartroRcData = null;
        }

        /// <summary>
        /// 스마트로에게 요청 메시지 전송(신용승인, 현금영수증승인)
        /// </summary>
        /// <param name="type">신용승인(1001) or 현금영수증승인(1005)</param>
        /// <param name="installment">할부개월</param>
        /// <param name="totalAmount">총결제금액(세금포함)</param>
        /// <param name="taxAmount">부가세</param>
        /// <param name="supplyAmount">공급가액</param>
        /// <param name="isSign">싸인 사용여부</param>
        /// <param name="approvalNum">원거래수취 승인번호(현금영수증만)</param>
        /// <param name="approvalDate">원거래 승인일자</param>
        /// <param name="isNoCardCancel">노카드 사용여부(현금영수증만)</param>
        /// <returns></returns>
        public SmartroApprovalResponse SetRequestMsg(string type, int installment, int totalAmount, int taxAmount, int supplyAmount, bool isSign, string approvalNum, string approvalDate, bool isNoCardCancel)
        {
            Console.WriteLine("Request Smartro CancelPayment");

            // 노카드
            string noCardCancelTR = "";
            // For a no-card cash-receipt cancel, field 10 is built from a fixed prefix, the
            // literal CANC, response value (1, 11), and response value (1, 8) right-padded with
            // spaces to 12 characters. For example, "123" becomes "123" followed by nine spaces.
            // Both values are read before InitData is called below.
            if (isNoCardCancel)
            {
                string trTypeTmp = MainWindow.obj.GetResDataCount(1, 11);
                string fildTmp = MainWindow.obj.GetResDataCount(1, 8).PadRight(12);
                string screeningNum = "CANC" + trTypeTmp + fildTmp;
                noCardCancelTR = "83028" + screeningNum;
            }

            // 승인 데이터
            if (smartroRcData != null)
                smartroRcData = null;

            // The flag is cleared before the send, so the wait loop below ends only when this
            // request completes or times out.
            MainWindow.bEndApproval = false;
            MainWindow.obj.InitData();

            // 요청 전문 공통
            MainWindow.obj.SetTRData(1, type); // TR전문 구분(1001 신용카드승인, 2001 신용카드취소, 1005 현금영수증승인, 2005 현금영수증취소)
            MainWindow.obj.SetTRData(2, "01"); // VAT구분("01"고정)
            MainWindow.obj.SetTRData(3, totalAmount.ToString()); // 거래총액
            MainWindow.obj.SetTRData(4, taxAmount.ToString()); // 세액
            MainWindow.obj.SetTRData(6, installment.ToString()); // 할부개월
            var approvalTypeVal = !isSign ? "1" : "2";
            MainWindow.obj.SetTRData(9, approvalTypeVal); // 승인요청구분("1" SMS자체승인_가맹점승인번호발생, "2" EMV요청결과로만승인_스마트로승인번호발생)
            MainWindow.obj.SetTRData(12, approvalNum); // 원거래 승인번호
            MainWindow.obj.SetTRData(13, approvalDate); // 원거래 승인일시

            // For signed requests, field 53 points at the same BMP path that SignSaveReauest saves
            // to, so the signature has to be saved there first.
            if (isSign)
                MainWindow.obj.SetTRData(53, @"C:\Smartro VCat\sign.bmp"); // 서명 이미지 경로

            // 노카드
            if (isNoCardCancel)
            {
                MainWindow.obj.SetTRData(10, noCardCancelTR); // 노카드 현금영수증 취소
            }

            System.Threading.Thread.Sleep(500);

            // A fresh response object replaces the static one before the send. This method writes
            // only Status, setting it to "F" on timeout; otherwise the object is returned as it
            // stands.
            smartroRcData = new SmartroApprovalResponse();
            MainWindow.obj.SendToVCat("127.0.0.1", 13855, 55);

            // Polls every 10 ms for up to 60 seconds and blocks the calling thread for the whole
            // wait.
            DateTime startTime = DateTime.Now;
            TimeSpan timeout = TimeSpan.FromSeconds(60); // 1분 timeout 설정
            while (DateTime.Now - startTime < timeout)
            {
                if (MainWindow.bEndApproval)
                {
                    LogHelper.Instance.Info("신용승인 요청 결과 수신 성공");
                    break;
                }
                Thread.Sleep(10);
            }
            // The flag is checked again because the loop also ends on timeout. A completion that
            // arrives after this check is not reflected in the returned Status.
            if (!MainWindow.bEndApproval)
            {
                smartroRcData.Status = "F";
                LogHelper.Instance.Info("신용승인 요청 결과 수신 실패");
            }
            return smartroRcData;
        }

        /// <summary>
        /// 스마트로 초기화
        /// </summary>
        public void PaymentReset()
        {
            var mainObj = MainWindow.obj;

            if (smartroRcData != null)
                smartroRcData = null;

            // Sends request code 9901 with no other fields and waits up to 30 seconds. The outcome
            // lands only in the static smartroRcData, with Status "F" on timeout. The SendToVCat
            // return code is logged and nothing is returned.
            MainWindow.bEndApproval = false;
            MainWindow.obj.InitData();
            MainWindow.obj.SetTRData(1, "9901");
             
            smartroRcData = new SmartroApprovalResponse();
            int returnCode = MainWindow.obj.SendToVCat("127.0.0.1", 13855, 30);

            DateTime startTime = DateTime.Now;
            TimeSpan timeout = TimeSpan.FromSeconds(30); // 30초 timeout 설정
            while (DateTime.Now - startTime < timeout)
            {
                if (MainWindow.bEndApproval)
                {
                    LogHelper.Instance.Info("PaymentReset 요청 결과 수신 성공");
                    break;
                }
                Thread.Sleep(10);
            }
            if (!MainWindow.bEndApproval)
            {
                smartroRcData.Status = "F";
                LogHelper.Instance.Info("PaymentReset 요청 결과 수신 실패");
            }

            LogHelper.Instance.Info("결제 취소  : " + returnCode);
        }

        /// <summary>
        /// 카드 삽입되었는지 체크
        /// </summary>
        /// <returns></returns>
        public SmartroApprovalResponse CheckInsertCard()
        {
            if (smartroRcData != null)
                smartroRcData = null;

            MainWindow.bEndApproval = false;
            MainWindow.obj.InitData();
            MainWindow.obj.SetTRData(1, "5201"); // 5201 VAN 체크 요청
            MainWindow.obj.SetTRData(10, "8500217"); // GET_CARD_STATE

            smartroRcData = new SmartroApprovalResponse();
            // InsertCard starts false, so a timeout reports no card.
            smartroRcData.InsertCard = false;
            int returnCode = MainWindow.obj.SendToVCat("127.0.0.1", 13855, 30);

            DateTime startTime = DateTime.Now;
            TimeSpan timeout = TimeSpan.FromSeconds(30); // 30초 timeout 설정
            while (DateTime.Now - startTime < timeout)
            {
                if (MainWindow.bEndApproval)
                {
                    LogHelper.Instance.Info("CheckInsertCard 요청 결과 수신 성공");

                    // 522 필드(GET_CARD_STAT) : CI, CI_MS, CI_IC, MI, NO
                    string resValue = MainWindow.obj.GetResDataCount(1, 26);
                    // Only a value ending in "CI" counts as inserted. Of the listed values, "CI"
                    // gives Status "O", while "CI_MS", "CI_IC", "MI" and "NO" give "X". Both
                    // branches store the SendToVCat return code.
                    if (!resValue.EndsWith("CI"))
                    {
                        smartroRcData.SmartroApprovalResultCode = returnCode;
                        smartroRcData.Status = "X";
                        smartroRcData.InsertCard = false;
                    }
                    else
                    {
                        smartroRcData.SmartroApprovalResultCode = returnCode;
                        smartroRcData.Status = "O";
                        smartroRcData.InsertCard = true;
                    }
                    break;
                }
                Thread.Sleep(10);
            }
            // On timeout, Status is "F", InsertCard stays false, and SmartroApprovalResultCode
            // keeps its default of 0.
            if (!MainWindow.bEndApproval)
            {
                smartroRcData.Status = "F";
                LogHelper.Instance.Info("CheckInsertCard 요청 결과 수신 실패");
            }

            return smartroRcData;
        }

        /// <summary>
        /// 서명이미지 받아서 저장
        /// </summary>
        /// <param name="base64Str"></param>
        public void SignSaveReauest(string base64Str)
        {
            // Convert.FromBase64String throws FormatException on invalid input before anything is
            // saved.
            byte[] byteImg = Convert.FromBase64String(base64Str);

            // The stream wraps the decoded bytes, and Position is reset to 0 so Image.FromStream
            // reads from the start.
            MemoryStream msImg = new MemoryStream(byteImg, 0, byteImg.Length);
            msImg.Write(byteImg, 0, byteImg.Length);
            msImg.Position = 0;
            Image bmpImg = Image.FromStream(msImg, true);
            // The BMP is saved to the fixed path that SetRequestMsg sends in field 53 for signed
            // requests.
            bmpImg.Save(@"C:\Smartro VCat\sign.bmp", System.Drawing.Imaging.ImageFormat.Bmp);

            // 엔터키 입력
            int status = 0;
            // Simulates one Enter press, where flag 0 is key down and flag 2 is key up. The key
            // goes to whichever window has focus.
            byte bVk = (byte)Keys.Enter;
            byte bScan = 0;
            WinAPIHelper.keybd_event(bVk, bScan, 0, ref status);
            WinAPIHelper.keybd_event(bVk, bScan, 2, ref status);
        }

        /// <summary>
        /// 프린터가 화성 프린터인지 체크해서 반환
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        private bool IsHwaSungRollPrinter(string printerName)
        {
            // Looks up the printer by exact name with a WQL query and compares its DriverName to
            // one fixed model string. Backslashes and single quotes are escaped for the quoted
            // literal, so \\srv\P becomes \\\\srv\\P. A null name is treated as empty.
            bool isHwaSung = false;

            // WMI를 사용하여 각 프린터 정보를 가져옵니다.
            string escapedName = (printerName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
            ManagementObjectSearcher searcher = new ManagementObjectSearcher($"SELECT DriverName FROM Win32_Printer WHERE Name = '{escapedName}'");
            using (ManagementObjectCollection printers = searcher.Get())
            {
                var enumPrinter = printers.GetEnumerator();

                // Only the first match is read, so a printer with this exact name is expected to
                // exist.
                enumPrinter.MoveNext();

                isHwaSung = enumPrinter.Current.GetPropertyValue("DriverName").ToString() == "HWASUNG HMK-072";
            }

            return isHwaSung;
        }

        /// <summary>
        /// 화성 롤프린터의 경우에 연결 상태 확인
        /// </summary>
        /// <param name="printerName"></param>
        public void CheckRollPrinterStatus(string printerName)
        {
            // Other printers return without any check, so this only guards the one model.
            if (!IsHwaSungRollPrinter(printerName))
                return;

            int usbConnect = UsbOpen("HMK-072");

            // usb포트 확인
            if (usbConnect != 0)
            {
                throw new Exception("영수증 프린터와 연결이 되지 않았습니다.");
            }

            BitArray PrinterCheck;

            // Only the low 8 bits of the status are kept, and 0 means no flag is set, so the check
            // passes.
            byte Printchk = (byte)NewRealRead();

            if(Printchk == 0)
            {
                return;
            }

            // BitArray index 0 is the least significant bit. Bit 0 gives the out-of-paper
            // exception and is tested first. Bits 1, 2 and 4–7 give the general fault exception,
            // and bit 3 alone passes. For example, 0x08 returns normally, 0x09 reports no paper,
            // and 0x12 reports the general fault.
            PrinterCheck = new BitArray(new byte[] { Printchk });

            if (PrinterCheck[0] == true)
            {
                throw new Exception("영수증 프린터 용지가 없습니다.");
            }

            //7비트도 나와서 추가함.
            else if (PrinterCheck[1] == true || PrinterCheck[2] == true || PrinterCheck[4] == true || PrinterCheck[5] == true || PrinterCheck[6] == true || PrinterCheck[7] == true)
            {
                throw new Exception("영수증 프린터에 문제가 발생했습니다.\n영수증 프린터를 확인해주세요.");
            }
        }

        /// <summary>
        /// 영수증 출력 로직
        /// </summary>
        /// <param name="rcType"></param>
        /// <param name="printerName"></param>
        /// <param name="hospitalName"></param>
        /// <param name="businessNum"></param>
        /// <param name="representative"></param>
        /// <param name="phone"></param>
        /// <param name="address"></param>
        /// <param name="cardName"></param>
        /// <param name="cardNum"></param>
        /// <param name="approvalDate"></param>
        /// <param name="cancelDate"></param>
        /// <param name="installment"></param>
        /// <param name="approvalNum"></param>
        /// <param name="totalAmount"></param>
        /// <param name="taxAmount"></param>
        /// <param name="supplyAmount"></param>
        /// <exception cref="Exception"></exception>
        public void PrintReceptData(ReceiptType rcType, string printerName, string hospitalName, string businessNum, string representative, string phone, string address, string cardName, string cardNum, DateTime approvalDate, DateTime cancelDate, string installment, string approvalNum, long totalAmount, long taxAmount, long supplyAmount)
        {
            try
            {
                // Print() raises PrintPage, and the handler never sets HasMorePages, so exactly
                // one page is printed. SetReceiptPrintPage lays that page out from the captured
                // arguments.
                PrintDocument printDocument = new PrintDocument();
                printDocument.PrinterSettings = new PrinterSettings();
                printDocument.PrinterSettings.PrinterName = printerName; // 원하는 프린터 이름으로 변경
                printDocument.PrintPage += (object o, PrintPageEventArgs ev) => SetReceiptPrintPage(ev, printerName, new ReceiptData {
                    ReceiptType = rcType,
                    HospitalName = hospitalName,
                    BusinessNum = businessNum,
                    Representative = representative,
                    Phone = phone,
                    Address = address,
                    CardName = cardName,
                    CardNum = cardNum,
                    ApprovalDate = approvalDate,
                    CancelDate = cancelDate,
                    Installment = installment,
                    ApprovalNum = approvalNum,
                    TotalAmount = totalAmount,
                    TaxAmount = taxAmount,
                    SupplyAmount = supplyAmount,
                });


                printDocument.Print();

            }
            catch (Exception ex)
            {
                LogHelper.Instance.Error(ex.Message);
                // The error is rethrown as a plain Exception carrying only the original message,
                // so callers do not see the original exception type or stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 영수증 출력시 영수증 구성
        /// </summary>
        /// <param name="ev"></param>
        /// <param name="printerName"></param>
        /// <param name="data"></param>
        private void SetReceiptPrintPage(PrintPageEventArgs ev, string printerName, ReceiptData data)
        {
            // Lays out one column 267 units wide from the top, advancing startY after each item.
            // Text lines add 15, wrapped blocks add their measured height plus 7, and dashed rules
            // add 22.
            int receiptStartX = 0; // 영수증 시작 X좌표
            int receiptPointPlus = 0; // 영수증 Point 좌표값 보정
            int startY = 0; // 영수증 시작 Y좌표
            Brush brush = Brushes.Black;
            Font contentsFont = new Font("Arial", 10, FontStyle.Bold);
            Font fontFont = new Font("Arial", 8);
            Font bitFont = new Font("Arial", 8, FontStyle.Bold);
            Font numFont = new Font("Arial", 13, FontStyle.Bold);



            // For the one roll-printer model, text shifts right by 10 and right-aligned amounts by
            // a further 30. This runs a WMI query every time the page is rendered.
            if (IsHwaSungRollPrinter(printerName))
            {
                receiptStartX = 10;
                receiptPointPlus = 30;
            }

            // 사업자명
            RectangleF hospitalRect = new RectangleF
            {
                Location = new Point(receiptStartX, startY),
                Size = new Size(267, (int)ev.Graphics.MeasureString(data.HospitalName, contentsFont, 267, StringFormat.GenericTypographic).Height)
            };
            // The name wraps within 267 units and startY moves by its measured height, so a long
            // name pushes every later line down.
            ev.Graphics.DrawString(data.HospitalName, contentsFont, brush, hospitalRect);
            startY += (int)hospitalRect.Size.Height + 7;

            // 주소
            ev.Graphics.DrawString("사업자등록번호 : " + data.BusinessNum, fontFont, brush, receiptStartX, startY);
            startY += 15;
            ev.Graphics.DrawString("대표자명 : " + data.Representative + "    Tel : " + data.Phone, fontFont, brush, receiptStartX, startY);
            startY += 15;
            ev.Graphics.DrawString("주소 :", fontFont, brush, receiptStartX, startY);
            // The address wraps within the 227 units to the right of the label, since 40 + 227 =
            // 267.
            RectangleF addressRect = new RectangleF
            {
                Location = new Point(40 + receiptStartX, startY),
                Size = new Size(227, (int)ev.Graphics.MeasureString(data.Address, fontFont, 227, StringFormat.GenericTypographic).Height)
            };
            ev.Graphics.DrawString(data.Address, fontFont, brush, addressRect);
            startY += (int)addressRect.Size.Height + 7;

            // 라인
            ev.Graphics.DrawString(new string('-', 75), bitFont, brush, receiptStartX, startY);
            startY += 22;

            // 카드이름
            ev.Graphics.DrawString("카드종류 : " + data.CardName, fontFont, brush, receiptStartX, startY);
            startY += 15;

            // 카드번호
            switch(data.ReceiptType)
            {
                // Approval prints the card number and the transaction time, while Cancel omits the
                // card number and adds the cancel time. Any other ReceiptType prints neither
                // block. In the time formats, the escaped slashes stay literal under any culture,
                // and hh is the 12-hour hour.
                case ReceiptType.Approval:
                    ev.Graphics.DrawString("카드번호 : " + data.CardNum, fontFont, brush, receiptStartX, startY);
                    startY += 15;
                    // 승인일자, 할부기간
                    ev.Graphics.DrawString(string.Format("거래일시 : {0:yyyy\\/MM\\/dd hh:mm:ss}      할부 : ({1})", data.ApprovalDate, data.Installment), fontFont, brush, receiptStartX, startY);
                    startY += 15;
                    break;
                case ReceiptType.Cancel:
                    // 승인일자, 할부기간
                    ev.Graphics.DrawString(string.Format("거래일시 : {0:yyyy\\/MM\\/dd hh:mm:ss}      할부 : ({1})", data.ApprovalDate, data.Installment), fontFont, brush, receiptStartX, startY);
                    startY += 15;
                    // 취소일자
                    ev.Graphics.DrawString(string.Format("취소일시 : {0:yyyy\\/MM\\/dd hh:mm:ss}", data.CancelDate), fontFont, brush, receiptStartX, startY);
                    startY += 15;
                    break;
            }

            // 승인번호
            ev.Graphics.DrawString("승인번호 : " + data.ApprovalNum, fontFont, brush, receiptStartX, startY);
            startY += 15;

            // 라인
            ev.Graphics.DrawString(new string('-', 75), bitFont, brush, receiptStartX, startY);
            startY += 7;
            ev.Graphics.DrawString(new string('-', 75), bitFont, brush, receiptStartX, startY);
            startY += 22;

            // 공급가액
            string supplyAmount = string.Format("{0:N0} 원", data.SupplyAmount);
            // Amounts are right-aligned by measuring the text, placing it at x = 267 − width, plus
            // 30 on the roll printer. For example, 12345 with N0 under a comma-grouping culture
            // gives "12,345 원"; if that measures 60 units, it starts at x 207.
            int firstRightAlignmentValueW = (int)ev.Graphics.MeasureString(supplyAmount, fontFont).Width;
            ev.Graphics.DrawString("공급금액 :", fontFont, brush, receiptStartX, startY);
            ev.Graphics.DrawString(supplyAmount, fontFont, brush, 267 - firstRightAlignmentValueW + receiptPointPlus, startY);
            startY += 15;

            // 부가세
            string taxAmount = string.Format("{0:N0} 원", data.TaxAmount);
            int secondRightAlignmentValueW = (int)ev.Graphics.MeasureString(taxAmount, fontFont).Width;
            ev.Graphics.DrawString("부가세 :", fontFont, brush, receiptStartX, startY);
            ev.Graphics.DrawString(taxAmount, fontFont, brush, 267 - secondRightAlignmentValueW + receiptPointPlus, startY);
            startY += 15;

            string totalAmount = string.Format("{0:N0} 원", data.TotalAmount);
            // The total uses the larger 13-point bold font and aligns to 270 instead of 267, yet
            // startY still advances only 15 after it.
            int thirdRightAlignmentValueW = (int)ev.Graphics.MeasureString(totalAmount, numFont).Width;
            ev.Graphics.DrawString("합계 :", numFont, brush, receiptStartX, startY);
            ev.Graphics.DrawString(totalAmount, numFont, brush, 270 - thirdRightAlignmentValueW + receiptPointPlus, startY);
            startY += 15;

            // 라인
            ev.Graphics.DrawString(new string('-', 75), bitFont, brush, receiptStartX, startY);
        }
    }
}
