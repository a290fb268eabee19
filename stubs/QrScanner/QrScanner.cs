// Stand-in for the kiosk's QR scanner (a device that sends each code it reads as a line on a COM port).
// It opens a pseudo terminal (pty), links its slave in the working folder under the port name (default COM1, the kiosk's
// CommPortHelper.PortName) and sends code + CR LF for each Scan (run as a program: for each line of standard input). Linux only (libc).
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
            Console.WriteLine("QR scanner: " + scanner.port + " (one line = one scan)");
            string line;
            while ((line = Console.ReadLine()) != null)
                scanner.Scan(line);
        }
    }
}
