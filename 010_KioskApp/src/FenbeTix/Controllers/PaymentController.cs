using System;
using System.Text;
using System.Runtime.InteropServices;
using FenbeTix.Model.Payment;
using EldeVia.Helper;
using FenbeTix.Helpers;
using System.Diagnostics;
using EldeVia.Model.Kisok;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Windows.Controls;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Collections;
using System.Management;
using System.Linq;

namespace FenbeTix.Controllers
{

    /// <summary>
    /// Holds no instance fields; every call builds its own buffers and encoding, so calls do not
    /// share state or depend on each other's order.
    /// </summary>
    public class PaymentController
    {
        #region 외부 함수

        #region 라이브러리
        /// <summary>
        /// Fills responseTelegram with the agent's reply and returns an int. Both callers treat a
        /// value of zero or less as failure, and both call with option 0.
        /// </summary>
        [DllImport(@"C:\KSAGENT\ksnetcomm.dll", EntryPoint = "KSCATApproval")]
        public static extern int KSCATApproval(byte[] responseTelegram, String ip, int port, String requestTelegram, int RequestLen, int option);

        /// <summary>
        /// 영수증 프린터 연결
        /// </summary>
        /// <param name="ModelName">"HMK-072"</param>
        /// <returns></returns>
        [DllImport(@"Lib\HwaUSB.dll", EntryPoint = "UsbOpen")]
        public static extern int UsbOpen(string ModelName);

        /// <summary>
        /// 영수증 프린터 조회
        /// </summary>
        /// <returns></returns>
        [DllImport(@"Lib\HwaUSB.dll", EntryPoint = "NewRealRead")]
        public static extern int NewRealRead();
        #endregion

        #endregion

        #region 승인 요청
        /// <summary>
        /// 승인 요청
        /// </summary>
        [ResponseLogging]
        public ApprovalResponseDto RequestPaymentApproval(int installment, int totalAmount, int taxAmount, int supplyAmount, bool isSign)
        {
            // All three public payment methods differ only in the arguments they pass to
            // Getrequest_MSG.
            LogHelper.Instance.Info("Request ApprovalPayment");
            // True selects message type "0200". The empty approval number, date and vanTr leave
            // those fields as blanks.
            string requestStr = Getrequest_MSG(true, installment, totalAmount, taxAmount, supplyAmount, isSign, "", "", "");
            return CallKSCATApproval(requestStr);
        }

        #region 결제 취소
        /// <summary>
        /// 결제 취소
        /// </summary>
        [ResponseLogging]
        public ApprovalResponseDto CancelPaymentApproval(string approvalNum, string approvalDate, int installment, int totalAmount, int taxAmount, int supplyAmount, bool isSign)
        {
            LogHelper.Instance.Info("Request CancelPayment");
            // False selects type "0420" and puts the original approval number and date into the
            // message. The empty vanTr keeps the 37-character marker field all spaces.
            string requestStr = Getrequest_MSG(false, installment, totalAmount, taxAmount, supplyAmount, isSign, approvalNum, approvalDate, "");
            return CallKSCATApproval(requestStr);
        }
        /// <summary>
        /// 결제 취소(qr 인식 못할 때)
        /// </summary>
        [ResponseLogging]
        public ApprovalResponseDto CancelPaymentApprovalForNoCard(string vanTr,string approvalNum, string approvalDate, int totalAmount, int taxAmount, int supplyAmount, bool isSign)
        {
            LogHelper.Instance.Info("Request CancelPaymentForNoCard");
            // Installment is fixed at 0, which becomes "00" in the message. The non-empty vanTr
            // fills the 20-character field and switches the marker field to "KSVTR", so the cancel
            // carries the earlier transaction's identifier.
            string requestStr = Getrequest_MSG(false, 0, totalAmount, taxAmount, supplyAmount, isSign, approvalNum, approvalDate, vanTr);
            return CallKSCATApproval(requestStr);
        }
        #endregion

        /// <summary>
        /// requstr 만들어주는 함수
        /// </summary>
        /// <param name="isApproval"></param>
        /// <param name="installment"></param>
        /// <param name="totalAmount"></param>
        /// <param name="taxAmount"></param>
        /// <param name="supplyAmount"></param>
        /// <param name="isSign"></param>
        /// <param name="approvalNum"></param>
        /// <param name="approvalDate"></param>
        /// <returns></returns>
        [ResponseLogging]
        private string Getrequest_MSG(bool isApproval, int installment, int totalAmount, int taxAmount, int supplyAmount, bool isSign, string approvalNum, string approvalDate, string vanTr)
        {
            // Never assigned afterwards, so the 163-character field at the end is always spaces.
            string originalTxnNumber = string.Empty;
            // ASCII STX (2), ETX (3) and CR (13) frame the message. Character 28, the file
            // separator, precedes the installment and amount block.
            var startOfText = Convert.ToChar(2).ToString();
            var endOfText = Convert.ToChar(3).ToString();
            var carriageReturn = Convert.ToChar(13).ToString();
            var storeID = ConfigHelper.config.VANStoreID;
            var ksvtr = Convert.ToChar(28).ToString();
            // The main window handle as a decimal string, padded to 16 characters. A process with
            // no main window gives "0".
            var processID = Process.GetCurrentProcess().MainWindowHandle.ToString();
            // In test mode the configured store ID is replaced by one of two test IDs, chosen by
            // whether installment equals 38.
            if (ConfigHelper.config.VANIsTest)
                storeID = installment == 38 ? "DPT0TEST05" : "DPT0TEST03";
            // Fields sit at fixed positions, so every width matters. A value longer than its pad
            // (vanTr over 20, the handle over 16) shifts every later field. approvalDate is
            // inserted unpadded and must be 6 characters to match the 6 spaces used for approvals.
            // For example, installment 3 and totalAmount 11000 give "03" then "000000011000"; the
            // zero-filled blocks between the amounts are always 12 zeros.
            return startOfText +
                    "IC" +
                    "01" +
                    (isApproval ? "0200" : "0420") +
                    "N" +
                    storeID +
                    "    " +
                    "000000000000" +
                    " " +
                    vanTr.PadRight(20, ' ') +
                    "                    " +
                    "K" + //거래구분 (K client)
                    processID.PadRight(16, ' ') + //PC의 Window Handle ()
                    "################" +
                    "                                        " +
                    (vanTr != "" ? "KSVTR".PadRight(37, ' ') : "".PadRight(37, ' ')) +
                    ksvtr +
                    installment.ToString().PadLeft(2, '0') +
                    totalAmount.ToString().PadLeft(12, '0') +
                    "".ToString().PadLeft(12, '0') +
                    taxAmount.ToString().PadLeft(12, '0') +
                    supplyAmount.ToString().PadLeft(12, '0') +
                    "".ToString().PadLeft(12, '0')+
                    "  " +
                    "                " +
                    (isApproval ? "            " : approvalNum.PadRight(12, ' ')) +
                    (isApproval ? "      " : approvalDate) +
                    originalTxnNumber.PadLeft(163, ' ') +  //(163) 원거래 전문 그대로 입력
                    (isSign ? "T" : "X") +
                    endOfText +
                    carriageReturn;

        }

        [ResponseLogging]
        private ApprovalResponseDto CallKSCATApproval(string request_msg)
        {
            LogHelper.Instance.Info("Call CallKSCATApproval");
            // Prefixes the character count as four digits. A 450-character message, for example,
            // becomes "0450" followed by the message. The framing characters are included in the
            // count.
            request_msg = string.Format("{0:0000}", request_msg.Length) + request_msg;
            #region CallKSCATApproval
            // Replies are decoded with the ks_c_5601-1987 code page. The offsets below are byte
            // offsets into the reply, not character positions.
            Encoding enc = Encoding.GetEncoding("ks_c_5601-1987");
            byte[] response_msg = new byte[4096];
            int r = 0;
            string ip = "127.0.0.1";
            int port = Convert.ToInt32("27015");

            // If the native call throws, the exception is only logged. r stays 0, so the failure
            // branch runs with result code 0.
            try
            {
                r = KSCATApproval(response_msg, ip, port, request_msg, request_msg.Length, 0);
            }
            catch(Exception ex)
            {
                LogHelper.Instance.Error(ex);
            }
            var ret = new ApprovalResponseDto();
            // On failure only the result code is set; every other DTO field keeps its default. The
            // whole 4096-byte buffer is logged as the error text.
            if (r <= 0)
            {
                ret.KSCATApprovalResultCode = r;
                LogHelper.Instance.Error("신용승인 요청 실패!!  : " + r.ToString());
                LogHelper.Instance.Error("오류메시지 : " + enc.GetString(response_msg, 0, response_msg.Length));
            }
            else
            {
                ret.KSCATApprovalResultCode = r;
                // Fixed reply layout: 1-byte status at 40, 4-byte response code at 41, 6-byte
                // approval date at 49, 16-byte card name at 62.
                ret.Status = enc.GetString(response_msg, 40, 1);
                ret.KsnetResponse = enc.GetString(response_msg, 41, 4);
                ret.ApprovalDate = enc.GetString(response_msg, 49, 6);
                // The name is trimmed and then cut to 10 characters. A trimmed 14-character name
                // keeps its first 10; a shorter one is kept whole.
                var cardName = enc.GetString(response_msg, 62, 16).Trim();
                var length = cardName.Length;
                if (length > 10)
                    length = 10;
                ret.CardName = cardName.Substring(0, length);
                // When the status is anything other than "O" and the 16 bytes at offset 78 are not
                // blank, they are appended after a space. This can take the name past 10
                // characters.
                if (ret.Status != "O" && !string.IsNullOrEmpty(enc.GetString(response_msg, 78, 16).Trim()))
                    ret.CardName += " " + enc.GetString(response_msg, 78, 16).Trim();
                ret.ApprovalNum = enc.GetString(response_msg, 94, 12).Trim();
                // The masked card number comes from offset 336, well past the other fields. VanTR
                // at 106 has the same 20-character width as the vanTr field in Getrequest_MSG.
                ret.MaskedCardNum = enc.GetString(response_msg, 336, 30).Trim();
                ret.VanTR = enc.GetString(response_msg, 106, 20).Trim();
                LogHelper.Instance.Info("신용승인 요청 성공  : " + r.ToString());
            }
            #endregion

            return ret;
        }
        #endregion

        #region [[[[[[ Temp ]]]]]]
        /// <summary>
        /// Sends virtual key 27 (Escape) with flag 0 and then flag 2, a key-down followed by a
        /// key-up. The window that has focus receives it.
        /// </summary>
        public void CancelApproval()
        {
            Int32 AndKey = 0;
            WinAPIHelper.keybd_event(27, 0, 0, ref AndKey);
            WinAPIHelper.keybd_event(27, 0, 2, ref AndKey);
        }

        /// <summary>
        /// A string that is not valid base64 makes Convert.FromBase64String throw, and nothing here
        /// catches it.
        /// </summary>
        public void SignApproval(string base64Str)
        {
            byte[] bytes = Convert.FromBase64String(base64Str);

            var ms = new MemoryStream(bytes, 0, bytes.Length);
            ms.Write(bytes, 0, bytes.Length);
            // Write leaves the position at the end, so it must return to 0 before Image.FromStream
            // reads the image.
            ms.Position = 0;

            System.Drawing.Image image = System.Drawing.Image.FromStream(ms, true);

            // Saves to a fixed path in the agent folder, replacing any earlier file. The Enter key
            // press below happens only after the file is written.
            image.Save(@"C:\KSAGENT\sign.bmp", ImageFormat.Bmp);


            Int32 AndKey = 0;
            WinAPIHelper.keybd_event(13, 0, 0, ref AndKey);
            WinAPIHelper.keybd_event(13, 0, 2, ref AndKey);

            return;
        }
        #endregion


        [ResponseLogging]
        public CheckInsertCardResponseDto CheckInsertCard()
        {
            LogHelper.Instance.Info("check insert card");

            byte[] response_msg = new byte[4096];
            int r = 0;
            var enc = Encoding.GetEncoding("ks_c_5601-1987");
            var ip = "127.0.0.1";
            var port = Convert.ToInt32("27015");

            var startOfText = Convert.ToChar(2).ToString();
            var endOfText = Convert.ToChar(3).ToString();
            var carriageReturn = Convert.ToChar(13).ToString();

            string sendTelegram = "";
            sendTelegram += startOfText;
            // The length "0007" counts what follows it: "S4" (2), three spaces (3), ETX (1) and CR
            // (1) make 7.
            sendTelegram += string.Format("{0:0000}", 7);
            sendTelegram += "S4";
            sendTelegram += new string(' ', 3);
            sendTelegram += endOfText;
            sendTelegram += carriageReturn;
            #region CallKSCATApproval
            try
            {
                r = KSCATApproval(response_msg, ip, port, sendTelegram, sendTelegram.Length, 0);
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Error(ex);
            }
            // Starts as false, so a failed call or an exception reports no card inserted.
            var ret = new CheckInsertCardResponseDto() { InsertCard = false };
            if (r <= 0)
            {
                LogHelper.Instance.Error("카드리더기 삽입 여부확인 실패  : " + r.ToString());
                LogHelper.Instance.Error("오류메시지 : " + enc.GetString(response_msg, 0, response_msg.Length));
            }
            else
            {
                // A card counts as inserted only when the three bytes at offset 11 are exactly
                // "INS".
                ret.InsertCard = enc.GetString(response_msg, 11, 3) == "INS";
                LogHelper.Instance.Info("카드리더기 삽입 여부확인 성공  : " + r.ToString());
            }
            #endregion
            return ret;
        }

        /// <summary>
        /// 프린터 드라이버 종류가 HWASUNG HMK-072 인지 확인하는 함수
        /// </summary>
        /// <param name="printerName"></param>
        /// <returns></returns>
        private bool IsHwaSungRollPrinter(string printerName)
        {
            var result = false;
            // Backslashes and single quotes are escaped so the name can sit inside the
            // single-quoted WQL literal. A null name becomes an empty string.
            var escapedName = (printerName ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'");
            ObjectQuery query = new ObjectQuery("SELECT DriverName FROM Win32_Printer WHERE Name = '" + escapedName + "'");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(query))
            using (var exist = searcher.Get().GetEnumerator())
            {

                // Only the first matching printer is checked. The result is true only on an exact
                // match of its DriverName.
                exist.MoveNext();
                result = (exist.Current.GetPropertyValue("DriverName").ToString() == "HWASUNG HMK-072");
            }
                
            return result;
        }

        /// <summary>
        /// 프린터가 영수증 프린터 인지 확인 후 상태 검사
        /// </summary>
        /// <param name="printerName"></param>
        /// <exception cref="Exception"></exception>
        private void CheckRollPrinterStatus(string printerName)
        {
            //HWASUNG HMK-072 말고 다른 프린터가 연결된 경우에는 상태 검사를 안함
            if (!IsHwaSungRollPrinter(printerName))
                return;

            //연결 시도
            if (UsbOpen("HMK-072") != 0)
                throw new Exception("영수증 프린터와 연결이 되지 않았습니다.");

            // Zero means no status bits are set, and printing goes ahead.
            int returnInt = NewRealRead();

            if (returnInt == 0)
                return;

            // Only the low byte of the return value is used, and BitArray index 0 is its least
            // significant bit. For example, 0x21 sets bits 0 and 5; the paper check runs first, so
            // the no-paper message is thrown.
            BitArray bits = new BitArray(new byte[] { (byte)returnInt });
#region 주석
            // bit 0 : (1:No Paper, 0:Normal.)
            // bit 1 : (1:Error, 0:Normal) Printer is designed not to print next data, when it gets an “Error” from the machine status.
            // bit 2 : (1:Error, 0:Normal) It occurs when it does not get a response after printer requests the status signal for 4 seconds after wrote data to printer. It will be happened when this status occurred. But it is Okay to ignore the message and print next data.
            // bit 3 : Don’t care.
            // bit 4 : (1:Overheated, 0:Normal.)
            // bit 5 : (1:Communication error occurred, 0:Normal.)
            // bit 6 : (1:Error, 0:Normal.)
            // bit 7 : (1:None, 0:Normal.)
#endregion

            if (bits[0] == true)
                throw new Exception("영수증 프린터 용지가 없습니다.");

            // Bit 3 is ignored. Any other set bit raises the general printer error.
            if (bits[1] == true || bits[2] == true || bits[4] == true || bits[5] == true || bits[6] == true || bits[7] == true)
                throw new Exception("영수증 프린터에 문제가 발생했습니다.\n영수증 프린터를 확인해주세요.");
        }

        [ResponseLogging]
        public void PrintApprovalReceipt(string printerName, string hospitalName, string businessNum, string representative, string phone, string address, string cardName, string cardNum, DateTime approvalDate, string installment, string approvalNum, long totalAmount, long taxAmount, long supplyAmount)
        {
            // Runs outside the try, so status exceptions reach the caller unchanged. Errors while
            // printing are logged and rethrown as a plain Exception with the same message.
            CheckRollPrinterStatus(printerName);
            try
            {
                PrintDocument pd = new PrintDocument() { PrinterSettings = new PrinterSettings() { PrinterName = printerName } };
                // The handler never sets HasMorePages, so exactly one page prints. CancelDate is a
                // default DateTime that the Approval layout never draws.
                pd.PrintPage += (o, ev) => {
                    SetReceiptPrintPage(ev, printerName, new ReceiptData()
                    {
                        ReceiptType = ReceiptType.Approval,
                        HospitalName = hospitalName,
                        BusinessNum = businessNum,
                        Representative = representative,
                        Phone = phone,
                        Address = address,
                        CardName = cardName,
                        CardNum = cardNum,
                        ApprovalDate = approvalDate,
                        CancelDate = new DateTime(),
                        Installment = installment,
                        ApprovalNum = approvalNum,
                        TotalAmount = totalAmount,
                        TaxAmount = taxAmount,
                        SupplyAmount = supplyAmount
                    });
                };
                pd.Print();
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Error(ex.Message);
                throw new Exception(ex.Message);
            }

        }

        public void PrintCancelReceipt(string printerName, string hospitalName, string businessNum, string representative, string phone, string address, string cardName, DateTime approvalDate,  DateTime cancelDate, string installment, string approvalNum, long totalAmount, long taxAmount, long supplyAmount)
        {
            // Same flow as PrintApprovalReceipt, except that CardNum is empty and CancelDate is
            // set. The Cancel layout draws the cancel time instead of a card number line.
            CheckRollPrinterStatus(printerName);
            try
            {
                PrintDocument pd = new PrintDocument() { PrinterSettings = new PrinterSettings() { PrinterName = printerName } };
                pd.PrintPage += (o, ev) => {
                    SetReceiptPrintPage(ev, printerName, new ReceiptData()
                    {
                        ReceiptType = ReceiptType.Cancel,
                        HospitalName = hospitalName,
                        BusinessNum = businessNum,
                        Representative = representative,
                        Phone = phone,
                        Address = address,
                        CardName = cardName,
                        CardNum = "",
                        ApprovalDate = approvalDate,
                        CancelDate = cancelDate,
                        Installment = installment,
                        ApprovalNum = approvalNum,
                        TotalAmount = totalAmount,
                        TaxAmount = taxAmount,
                        SupplyAmount = supplyAmount
                    });
                };
                pd.Print();
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Error(ex.Message);
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Lays out the receipt in a 267-unit-wide column. y builds up downward, and each line
        /// moves it by a fixed step or by a measured height.
        /// </summary>
        private void SetReceiptPrintPage(PrintPageEventArgs ev, string printerName, ReceiptData data)
        {
            int hwasungPad = 0;
            int basePad = 0;
            float y = 0;

            var brush = Brushes.Black;
            Font f1 = new Font("Arial", 10, FontStyle.Bold);
            Font f2Light = new Font("Arial", 8, FontStyle.Regular);
            Font f2Bold = new Font("Arial", 8, FontStyle.Bold);
            Font f3 = new Font("Arial", 13, FontStyle.Bold);
            var drawString = "";

            // Runs the printer query again for every page. On the matching driver, text is moved
            // right by 10, and the right-aligned amounts by a further 30.
            if (IsHwaSungRollPrinter(printerName))
            {
                basePad = 10;
                hwasungPad = 30;
            }

            // The height is measured with wrapping at 267 wide, so a long hospital name takes
            // several lines and y moves down by its real height plus 7.
            var rect = new System.Drawing.RectangleF()
            {
                Location = new Point(basePad, (int)y),
                Size = new Size(267, (int)(ev.Graphics.MeasureString(data.HospitalName, f1, 267, System.Drawing.StringFormat.GenericTypographic).Height))
            };
            ev.Graphics.DrawString(data.HospitalName, f1, brush, rect);
            y = y + rect.Size.Height + 7;

            ev.Graphics.DrawString("사업자등록번호 : " + data.BusinessNum, f2Light, brush, basePad, y);
            y += 15;

            ev.Graphics.DrawString("대표자명 : " + data.Representative + "    Tel : " +data.Phone , f2Light, brush, basePad, y);
            y += 15;

            ev.Graphics.DrawString("주소 :" , f2Light, brush, basePad, y);

            // The address starts 40 units in, after its label, and is 227 wide, so it still ends
            // at 267.
            var rectAddress = new System.Drawing.RectangleF()
            {
                Location = new Point(40 + basePad, (int)y),
                Size = new Size(227, (int)(ev.Graphics.MeasureString(data.Address, f2Light, 227, System.Drawing.StringFormat.GenericTypographic).Height))
            };
            ev.Graphics.DrawString(data.Address, f2Light, brush, rectAddress);
            y = y + rectAddress.Size.Height + 7;

            ev.Graphics.DrawString(new string('-', 75), f2Bold, brush, basePad, y);
            y += 22;

            ev.Graphics.DrawString("카드종류 : " + data.CardName, f2Light, brush, basePad, y);
            y += 15;

            switch (data.ReceiptType)
            {
                case ReceiptType.Approval:
                    ev.Graphics.DrawString("카드번호 : " + data.CardNum, f2Light, brush, basePad, y);
                    y += 15;
                    // "\/" gives a literal slash whatever the culture. The installment string is
                    // shown in parentheses as given.
                    ev.Graphics.DrawString(string.Format(@"거래일시 : {0:yyyy\/MM\/dd hh:mm:ss}      할부 : ({1})", data.ApprovalDate, data.Installment), f2Light, brush, basePad, y);
                    y += 15;
                    break;
                case ReceiptType.Cancel:
                    ev.Graphics.DrawString(string.Format(@"거래일시 : {0:yyyy\/MM\/dd hh:mm:ss}      할부 : ({1})", data.ApprovalDate, data.Installment), f2Light, brush, basePad, y);
                    y += 15;
                    ev.Graphics.DrawString(string.Format(@"취소일시 : {0:yyyy\/MM\/dd hh:mm:ss}", data.CancelDate), f2Light, brush, basePad, y);
                    y += 15;
                    break;
            }


            ev.Graphics.DrawString("승인번호 : " + data.ApprovalNum, f2Light, brush, basePad, y);
            y += 15;

            ev.Graphics.DrawString(new string('-', 75), f2Bold, brush, basePad, y);
            y += 7;
            ev.Graphics.DrawString(new string('-', 75), f2Bold, brush, basePad, y);
            y += 22;


            // N0 groups thousands with no decimals. 11000 becomes "11,000 원", with a
            // culture-dependent separator.
            drawString = $@"{data.SupplyAmount:N0} 원";
            var drawStringWidth = (int)ev.Graphics.MeasureString(drawString, f2Light).Width;
            ev.Graphics.DrawString("공급금액 :", f2Light, brush, basePad, y);
            // Right-aligned: x = 267 − measured width + hwasungPad. A 60-wide string on the
            // matching printer starts at 237.
            ev.Graphics.DrawString(drawString, f2Light, brush, (267 - drawStringWidth + hwasungPad), y);
            y += 15;

            drawString = $@"{data.TaxAmount:N0} 원";
            drawStringWidth = (int)ev.Graphics.MeasureString(drawString, f2Light).Width;
            ev.Graphics.DrawString("부가세 :", f2Light, brush, basePad, y);
            ev.Graphics.DrawString(drawString, f2Light, brush, (267 - drawStringWidth + hwasungPad), y);
            y += 15;

            drawString = $@"{data.TotalAmount:N0} 원";
            drawStringWidth = (int)ev.Graphics.MeasureString(drawString, f3).Width;

            ev.Graphics.DrawString("합계 :", f3, brush, basePad, y);
            // The total uses the larger font f3 and aligns to 270 rather than 267.
            ev.Graphics.DrawString(drawString, f3, brush, (270 - drawStringWidth + hwasungPad), y);
            y += 15;

            // The closing rule is drawn without moving y, since nothing follows it.
            ev.Graphics.DrawString(new string('-', 75), f2Bold, brush, basePad, y);
        }
    }
}
