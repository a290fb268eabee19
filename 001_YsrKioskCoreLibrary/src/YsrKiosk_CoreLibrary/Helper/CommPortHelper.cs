/*
 * Reads one scanned line from a serial port: Open closes any earlier port, clears _data, opens
 * COM1 and starts a background thread that blocks on ReadLine, stores the trimmed line in _data
 * and closes the port. _data stays null until then, and closing the port through StopReading or a
 * new Open ends a pending read through the catch.
 */
using System;
using System.IO.Ports;
using System.Threading;

namespace EldeVia.Helper
{
    /// <summary>
    /// QR 스캐너 COM 포트: 포트를 열고 스캐너가 보낸 한 줄(코드)을 _data 에 둔다
    /// </summary>
    public class CommPortHelper
    {
        public const string PortName = "COM1";

        public static CommPortHelper Instance { get; } = new CommPortHelper();

        public event Action<string> StatusChanged;

        public string _data;

        private SerialPort port;

        public void Open()
        {
            port?.Close();
            _data = null;
            var reading = port = new SerialPort(PortName, 9600);
            reading.Open();
            StatusChanged?.Invoke("QR 포트 열림 - " + PortName);

            new Thread(() =>
            {
                try
                {
                    _data = reading.ReadLine().Trim();
                    reading.Close();
                }
                catch (Exception e)
                {
                    // Raised on the reader thread, not on the thread that called Open.
                    StatusChanged?.Invoke("QR 읽기 종료 - " + e.Message);
                }
            }) { IsBackground = true }.Start();
        }

        public void StopReading()
        {
            port?.Close();
            StatusChanged?.Invoke("QR 포트 닫힘 - " + PortName);
        }
    }
}
