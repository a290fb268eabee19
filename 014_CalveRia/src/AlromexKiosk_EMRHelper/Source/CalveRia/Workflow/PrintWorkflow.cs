/*
 * Prints prescriptions and receipts for a chart and receipt, logging a start line, the key inputs
 * and an end line around each job. Prescription and payment printing go through
 * AlromexMobileSelfCounterMethods with the printer settings packed into one delimited string, and
 * the returned message is copied into response.Message. Receipt detail printing instead starts an
 * external executable with command-line arguments, waits for it for a limited time, and returns
 * false only if starting or waiting throws.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using CalveRia.Util;
using CalveRia.Workflow.Base;
using LanmeVia.Constant;
using LanmeVia.Log;
using LanmeVia.Util;
using QuadeRo.EMRModel;

namespace CalveRia.Workflow
{
    public class PrintWorkflow : IPrintWorkflow
    {
        public bool PrintPrescription(Chart chart, Receipt receipt, bool isUsingForm, string printName, PaperSourceKind printerTray, IResponse response, bool printForPharm)
        {
            LogService.Instance.Info($"=========={nameof(PrintPrescription)} 시작:{DateTime.Now}==========");
            LogService.Instance.Info($"차트번호:{chart.chartNo}, Wno:{receipt.id}, 프린터:{printName}, printerTray:{printerTray}, printForPharm:{printForPharm}");

            var responseMessage = string.Empty;
            // The booleans become 0 or 1 and the tray becomes its enum number. For example,
            // printer "P1", form on, tray Manual (4) and pharmacy off give "P1", "1", "4", "0"
            // joined by SplitChar2.
            var printData = printName +
                            $"{Constants.Literals.Symbols.SplitChar2}{Convert.ToInt32(isUsingForm)}" +
                            $"{Constants.Literals.Symbols.SplitChar2}{Convert.ToInt32(printerTray)}" +
                            $"{Constants.Literals.Symbols.SplitChar2}{Convert.ToInt32(printForPharm)}";

            // Exceptions from this call are not caught here and reach the caller.
            var result = AlromexMobileSelfCounterMethods.PrintPrescription(chart.chartNo, receipt.id, receipt.createdAt.ToShortDateString(), receipt.key,
                receipt.doctorId, printData, ref responseMessage);
            response.Message = responseMessage;

            LogService.Instance.Info($"=========={nameof(PrintPrescription)} 종료:{DateTime.Now}==========");

            return result;
        }

        public bool PrintReceiptDetail(Chart chart, Receipt receipt, string printName, PaperSourceKind printerTray, IResponse response)
        {
            LogService.Instance.Info($"=========={nameof(PrintReceiptDetail)} 시작:{DateTime.Now}==========");
            LogService.Instance.Info($"차트번호:{chart.chartNo}, Wno:{receipt.id}, 프린터:{printName}, printerTray:{printerTray}");

            var exePath = Path.Combine(PathUtil.GetYsrExePath(), Constants.Uris.FJinryobiPrintFile);
            // The arguments are space-separated: doctor id, a fixed token, receipt year, receipt
            // id, two fixed tokens, chart name, printer name and tray number. The chart name is
            // quoted only when needed, but the printer name is always quoted.
            var pInfo = $"{receipt.doctorId} password {receipt.createdAt.Year} {receipt.id} " +
                        $"hosnum hosstep {QuoteArgument(chart.name, false)} {QuoteArgument(printName, true)} {Convert.ToInt32(printerTray)}";
            try
            {
                LogService.Instance.Info($"[pInfo]: {exePath}, {pInfo}");
                var psInfo = new ProcessStartInfo {FileName = exePath, Arguments = pInfo};
                using (var process = Process.Start(psInfo))
                {
                    // Setting RealTime priority can need elevated rights; without them Windows may
                    // apply a lower class, but any exception thrown here goes to the catch.
                    process.PriorityClass = ProcessPriorityClass.RealTime;
                    // WaitForInputIdle throws InvalidOperationException if the process has no
                    // message loop, and the method then returns false.
                    process.WaitForInputIdle();

                    //프로세스 대기(5초)
                    process.WaitForExit(5000);

                    //아직까지 실행중?
                    if (!process.HasExited)
                    {
                        //응답중일때 메인윈도우쪽으로 종료 메시지 보냄
                        if (process.Responding)
                        {
                            // CloseMainWindow only posts a close request and does not wait for the
                            // process to end.
                            process.CloseMainWindow();
                        }
                        //그외는 프로세스 강제종료
                        else
                        {
                            process.Kill();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is both logged and handed back through response.Message.
                LogService.Instance.Error(ex.Message);
                response.Message = ex.Message;
                return false;
            }
            finally
            {
                LogService.Instance.Info($"=========={nameof(PrintReceiptDetail)} 종료:{DateTime.Now}==========");
            }

            // True means the program started and the wait finished without an exception; the exit
            // code is not checked, and a closed or killed process still counts as success.
            return true;
        }

        public bool PrintReceiptPayment(Chart chart, Receipt receipt, string printName, PaperSourceKind printerTray, IResponse response)
        {
            LogService.Instance.Info($"=========={nameof(PrintReceiptPayment)} 시작:{DateTime.Now}==========");
            LogService.Instance.Info($"차트번호:{chart.chartNo}, Wno:{receipt.id}, 프린터:{printName}, printerTray:{printerTray}");

            var responseMessage = string.Empty;
            // Payment printing sends only the printer name and the tray number, e.g. "P1" and "4"
            // joined by SplitChar2.
            var printData = $"{printName}"+$"{Constants.Literals.Symbols.SplitChar2}{Convert.ToInt32(printerTray)}";
            var result = AlromexMobileSelfCounterMethods.PrintReceiptPayment(chart.chartNo, receipt.id, receipt.createdAt.ToShortDateString(), receipt.key,
                receipt.doctorId, printData, ref responseMessage);
            response.Message = responseMessage;

            LogService.Instance.Info($"=========={nameof(PrintReceiptPayment)} 종료:{DateTime.Now}==========");

            return result;
        }

        /// <summary>
        /// Quotes a value so that Windows command-line parsing gives it back as one argument, using
        /// the backslash-before-quote rules.
        /// </summary>
        private static string QuoteArgument(string value, bool force)
        {
            value = value ?? string.Empty;
            // A non-empty value with no whitespace or quote is returned unchanged, while an empty
            // value becomes "" so that it still takes up an argument slot.
            if (!force && value.Length > 0 && value.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
                return value;

            var builder = new StringBuilder("\"");
            var backslashes = 0;
            foreach (var c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Backslashes count only when they come right before a quote: n of them before a
                // quote become 2n+1, so a"b becomes "a\"b", and otherwise they are copied as they
                // are.
                builder.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                builder.Append(c);
                backslashes = 0;
            }

            // Trailing backslashes are doubled so that they do not escape the closing quote;
            // forced C:\dir\ becomes "C:\dir\\".
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }
    }
}
