/*
 * Sets up a running DalviVia for the test classes. It starts the in-process platform server on a
 * free port and writes INI files into a temporary folder that point DalviVia at that server, at
 * local PostgreSQL and at its own free port. It then launches DalviVia.exe under mono with that
 * folder as working directory and waits until the port accepts connections. Tests talk to it
 * through Send, one command per TCP connection, and check the EMR database through Sql; Dispose
 * kills the process, stops the server and deletes the folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Npgsql;
using ZalrarenServer;

namespace DalviVia.Tests
{
    /// <summary>
    /// Zalraren 대체 서버(이 프로세스 안)와, 그 서버를 가리키는 설치 폴더에서 mono 로 띄운 DalviVia.exe (Program.Main).
    /// </summary>
    public sealed class DalviViaFixture : IDisposable
    {
        public readonly Server Platform;
        /// <summary>
        /// Picked in the field initializer, before the constructor body runs, because Zalraren.ini
        /// written below must carry it.
        /// </summary>
        public readonly int Port = FreePort();
        private readonly Process dalviVia;
        /// <summary>
        /// A per-fixture GUID keeps concurrent fixtures from sharing INI files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "dalvivia-" + Guid.NewGuid().ToString("N"));

        public DalviViaFixture()
        {
            var platformPort = FreePort();
            Platform = new Server(platformPort);
            Platform.Start();

            // On Linux a name like C:\YSR2000 is neither rooted nor split at backslashes, so
            // Path.Combine nests it as one directory name inside dir. The backslashed INI names
            // below likewise stay single file names in that directory.
            Directory.CreateDirectory(Path.Combine(dir, @"C:\YSR2000"));
            Directory.CreateDirectory(Path.Combine(dir, @"C:\ALROMEX2000", "Log"));
            Directory.CreateDirectory(Path.Combine(dir, @"C:\ALROMEX2000", "Temp"));
            File.WriteAllText(Path.Combine(dir, @"C:\YSR2000", "DBServer.ini"), "DBMSKind=POSTGRESQL\r\nPGHostIpAddress=127.0.0.1\r\nPGPort=5432\r\n");
            // ServerUrl aims DalviVia at the in-process platform server rather than a real one.
            File.WriteAllText(Path.Combine(dir, @"C:\ALROMEX2000", @"IniFiles\ServerSettings.ini"), "[ServerSetting]\r\nServerUrl=http://127.0.0.1:" + platformPort + "\r\n");
            File.WriteAllText(Path.Combine(dir, @"C:\ALROMEX2000", @"IniFiles\Zalraren.ini"), "[DalviVia]\r\nPort=" + Port + "\r\n");
            // Leaves exactly one token row before DalviVia starts.
            Sql("DELETE FROM ZALRARENRSVTOKEN; INSERT INTO ZALRARENRSVTOKEN (TOKEN) VALUES ('test-token')");

            var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DalviVia.exe");
            // The working directory is the temp folder, so DalviVia resolves its relative paths
            // there.
            dalviVia = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { WorkingDirectory = dir, UseShellExecute = false });
            // Retries every 500 ms. The exception filter stops catching once 120 tries are used or
            // the process has exited, and the SocketException then fails the fixture.
            for (var tries = 0; ; tries++)
            {
                try { new TcpClient("127.0.0.1", Port).Close(); break; }
                catch (SocketException) when (tries < 120 && !dalviVia.HasExited) { Thread.Sleep(500); }
            }
        }

        /// <summary>명령 하나를 보내고 JSON 답을 읽는다 (답 없이 닫히면 null)</summary>
        public JObject Send(object command)
        {
            // The 30-second receive timeout bounds slow commands such as the polling
            // transaction-state call.
            using (var client = new TcpClient("127.0.0.1", Port) { ReceiveTimeout = 30000 })
            {
                var stream = client.GetStream();
                // A string is sent unchanged, which lets tests send malformed JSON; any other
                // object is serialized first.
                var bytes = Encoding.UTF8.GetBytes(command as string ?? JsonConvert.SerializeObject(command));
                stream.Write(bytes, 0, bytes.Length);
                var reply = new MemoryStream();
                var chunk = new byte[65536];
                // There is no length framing. Bytes accumulate and parsing is retried after each
                // chunk until a whole JSON object arrives; if the peer closes first, Read returns
                // 0 and the method returns null.
                for (int n; (n = stream.Read(chunk, 0, chunk.Length)) > 0; )
                {
                    reply.Write(chunk, 0, n);
                    // A partial object throws JsonReaderException, which is swallowed so the loop
                    // can read more.
                    try { return JObject.Parse(Encoding.UTF8.GetString(reply.ToArray())); }
                    catch (JsonReaderException) { }
                }
                return null;
            }
        }

        public static object Sql(string sql)
        {
            // Credentials come from YSR_DB_USER and YSR_DB_PASSWORD, with fixed defaults when
            // unset.
            var login = string.Format("Host=127.0.0.1;Database=ysr2000;Username={0};Password={1}",
                Environment.GetEnvironmentVariable("YSR_DB_USER") ?? "dba", Environment.GetEnvironmentVariable("YSR_DB_PASSWORD") ?? "sql");
            using (var connection = new NpgsqlConnection(login))
            {
                connection.Open();
                // Returns the first column of the first row, or null when no row comes back, as
                // with plain INSERT or DELETE.
                return new NpgsqlCommand(sql, connection).ExecuteScalar();
            }
        }

        private static int FreePort()
        {
            // Port 0 makes the OS choose a free port. The listener stops at once so DalviVia or
            // the server can bind it.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // Kill throws on a process that has already exited, hence the check.
            if (!dalviVia.HasExited)
                dalviVia.Kill();
            Platform.Stop();
            Directory.Delete(dir, true);
        }
    }
}
