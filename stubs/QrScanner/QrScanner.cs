// 대역(stand-in): 키오스크의 QR 스캐너 (COM 포트로 읽은 코드를 한 줄씩 보내는 장치).
// 가상 터미널(pty)을 열어 그 슬레이브를 작업 폴더에 포트 이름(기본 COM1, 키오스크의 CommPortHelper.PortName)으로 링크하고,
// Scan 마다(명령으로 실행하면 표준 입력의 줄마다) 코드 + CR LF 를 보낸다. Linux 전용 (libc).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

public class QrScanner : IDisposable
{
    [DllImport("libc")] private static extern int posix_openpt(int flags);
    [DllImport("libc")] private static extern int grantpt(int fd);
    [DllImport("libc")] private static extern int unlockpt(int fd);
    [DllImport("libc")] private static extern IntPtr ptsname(int fd);
    [DllImport("libc")] private static extern int symlink(string target, string link);
    [DllImport("libc")] private static extern IntPtr write(int fd, byte[] buf, IntPtr count);
    [DllImport("libc")] private static extern int close(int fd);

    private readonly int master;
    private readonly string port;

    public QrScanner(string port = "COM1")
    {
        master = posix_openpt(2 | 0x100); // O_RDWR | O_NOCTTY
        grantpt(master);
        unlockpt(master);
        File.Delete(this.port = port);
        symlink(Marshal.PtrToStringAnsi(ptsname(master)), port);
    }

    public void Scan(string code)
    {
        var bytes = Encoding.UTF8.GetBytes(code + "\r\n");
        write(master, bytes, (IntPtr)bytes.Length);
    }

    public void Dispose()
    {
        close(master);
        File.Delete(port);
    }

    public static void Main(string[] args)
    {
        using (var scanner = new QrScanner(args.Length > 0 ? args[0] : "COM1"))
        {
            Console.WriteLine("QR 스캐너: " + scanner.port + " (한 줄 = 스캔 한 번)");
            string line;
            while ((line = Console.ReadLine()) != null)
                scanner.Scan(line);
        }
    }
}
