/*
 * Sets up the shared harness and runs the tests for startup, login, server status and window
 * behaviour. The static constructor writes DBServer.ini and an empty YSRCrypto.dll under
 * C:\YSR2000 in the working directory, then loads sample.sql. Ui runs each UI body on a new STA
 * thread and rethrows any failure on the test thread. Answering polls the open forms with a
 * WinForms timer, so it can answer modal dialogs from inside their message loop. Mouse and Click
 * call protected handlers through reflection, and WithMain opens the main window in the same order
 * as Program.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dapper;
using ValdaLin;
using ValdaLin.Control;
using Xunit;

// ValdaLin 의 작업을 Program/Main 이 잇는 대로 (Xvfb 의 WinForms, db/ysr2000.sql 의 PostgreSQL) 시험한다.
// 설치 폴더는 작업 폴더의 C:\YSR2000 (DBServer.ini, exe\\YSRCrypto.dll), 로그인은 YSR_DB_USER/YSR_DB_PASSWORD.
public partial class ValdaLinTests
{
    /// <summary>
    /// V1_NoDatabase_ShowsErrorBox swaps port 5432 for 1 so the connection fails.
    /// </summary>
    const string Ini = "DBMSKind=POSTGRESQL\r\nPGHostIpAddress=127.0.0.1\r\nPGHostName=localhost\r\nPGPort=5432\r\n";

    static ValdaLinTests()
    {
        Directory.CreateDirectory(@"C:\YSR2000");
        File.WriteAllText(Path.Combine(@"C:\YSR2000", "DBServer.ini"), Ini);
        // Only the file's existence matters, so it is left empty.
        File.WriteAllText(Path.Combine(@"C:\YSR2000", @"exe\\YSRCrypto.dll"), "");
        // 표본 자료 (사용자, 공지, 상태줄 설정; 다른 부품의 시험도 쓰는 EMR 테이블의 행은 다시 넣는다)
        Sql(File.ReadAllText("sample.sql"));
    }

    static void Sql(string sql) => UBYsrDataConnection.YsrDBConnection.Execute(sql);

    // UI 는 테스트마다 새 STA 스레드에서
    static void Ui(Action act)
    {
        Exception error = null;
        // The exception is caught on the UI thread, because an unhandled one would end the process
        // instead of failing the test.
        var t = new Thread(() => { try { act(); } catch (Exception e) { error = e; } });
        t.SetApartmentState(ApartmentState.STA);
        t.Start();
        t.Join();
        // The failure is rethrown wrapped, with the original kept as the inner exception.
        if (error != null) throw new Exception(error.Message, error);
    }

    // act 가 도는 동안 새로 뜬 창마다 answer 를 부른다 (true 면 처리됨)
    static void Answering(Func<Form, bool> answer, Action act)
    {
        // Remembers handled forms, so a dialog that stays open for a few ticks is not answered
        // twice.
        var done = new System.Collections.Generic.HashSet<Form>();
        // A WinForms timer ticks only while this thread pumps messages, which happens inside modal
        // dialogs and DoEvents.
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            // Takes a copy first, because answering can close forms and change OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                if (f.Visible && !done.Contains(f) && answer(f)) done.Add(f);
        };
        timer.Start();
        // The timer is disposed even when act throws, so it cannot answer forms for a later call.
        try { act(); } finally { timer.Dispose(); }
    }

    // 메시지 상자의 글을 읽고 확인을 누른다
    static bool Answer(Form f, ref string text)
    {
        if (!(f is UBMsgBox)) return false;
        // The first Label holds the message text.
        text = f.Controls.OfType<Label>().First().Text;
        f.DialogResult = DialogResult.OK;
        return true;
    }

    static bool Until(Func<bool> ok, int seconds = 20)
    {
        // Pumps messages every 50 ms, so UI updates can happen while waiting; returns false after
        // the given number of seconds.
        for (var sw = Stopwatch.StartNew(); sw.Elapsed.TotalSeconds < seconds; Thread.Sleep(50))
        {
            Application.DoEvents();
            if (ok()) return true;
        }
        return false;
    }

    /// <summary>
    /// Looks up the protected On&lt;name&gt;(MouseEventArgs) on Control and calls it with a left
    /// button, one click and no wheel movement.
    /// </summary>
    static void Mouse(Control c, string name, int x, int y) =>
        typeof(Control).GetMethod("On" + name, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(MouseEventArgs) }, null)
            .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });

    static void Click(Control c, int x, int y)
    {
        Mouse(c, "MouseDown", x, y);
        Mouse(c, "MouseUp", x, y);
        // Pumps the queue, so dialogs and repaints started by the click get a chance to run.
        Application.DoEvents();
    }

    static bool LogIn(Form f, string id, string password)
    {
        if (!(f is LoginDlg)) return false;
        // Assumes the first two border text boxes are the ID and the password.
        var boxes = f.Controls.OfType<UBBorderTextBox>().ToList();
        boxes[0].Text = id;
        boxes[1].Text = password;
        Click(f, 160, 207);
        return true;
    }

    /// <summary>
    /// Returns null when no owned popup is visible, which the tests use to check that a click
    /// opened nothing.
    /// </summary>
    static UBPopupCtrl Popup(Main main) => main.OwnedForms.OfType<UBPopupCtrl>().FirstOrDefault(p => p.Visible);

    /// <summary>
    /// Invokes the real entry point with no arguments, on the caller's thread.
    /// </summary>
    static void RunProgram() => typeof(Main).Assembly.GetType("ValdaLin.Program")
        .GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);

    /// <summary>
    /// The entry point keeps a static mutex; closing it lets the next RunProgram start. The ?.
    /// covers the case where none was created.
    /// </summary>
    static void CloseMutex() => ((Mutex)typeof(Main).Assembly.GetType("ValdaLin.Program").GetField("mutex").GetValue(null))?.Close();

    // Program 과 같이: Init, 로그인, LoadData, SetLocation, 보이기
    static void WithMain(string user, Action<Main> act) => Ui(() =>
    {
        var main = new Main();
        main.Init();
        // Every test user's password is 1234; a failed login fails the test before any UI work.
        Assert.True(main.Model.Data.Login(user, "1234"));
        main.LoadData();
        main.SetLocation();
        main.Show();
        Application.DoEvents();
        // The window is disposed even when act fails, so no main window is left for the next test.
        try { act(main); } finally { main.Dispose(); }
    });

    [Fact]
    public void V1_StartConnectLogInAndShowMainWindow()
    {
        string shownUser = null;
        Ui(() => Answering(f =>
        {
            // Forms other than Main get the login attempt, and LogIn returns false unless the form
            // is the login dialog; once Main appears, closing it ends RunProgram.
            if (!(f is Main main)) return LogIn(f, "doctor", "1234");
            shownUser = main.Model.Data.UserName;
            main.Command(UBCmd.IDClose);
            return true;
        }, RunProgram));
        Assert.Equal("김의사", shownUser);
    }

    [Fact]
    public void V1_NoDatabase_ShowsErrorBox()
    {
        string message = null;
        File.WriteAllText(Path.Combine(@"C:\YSR2000", "DBServer.ini"), Ini.Replace("5432", "1"));
        try
        {
            Ui(() => Answering(f => Answer(f, ref message), RunProgram));
        }
        finally
        {
            // The program exits early after the error box, so the mutex is closed here before the
            // ini file is restored.
            CloseMutex();
            File.WriteAllText(Path.Combine(@"C:\YSR2000", "DBServer.ini"), Ini);
        }
        Assert.Equal("데이터베이스 연결에 실패하였습니다.", message);
    }

    // 로그인 규칙: 없는 ID, 사용 중지, 틀린 비밀번호, 6개월 만료 (안내 후 변경 요청), 비밀번호 없는 사용자 (변경 요청).
    // 비밀번호를 바꿀 의사랑 창이 없어 변경 요청은 거절되고 로그인되지 않는다
    [Theory]
    [InlineData("nobody", "1234", false, "사용자ID를 잘못입력하셨습니다.")]
    [InlineData("stop", "1234", false, "사용 중지된 사용자ID입니다.")]
    [InlineData("doctor", "9999", false, null)]
    [InlineData("old", "1234", false, "비밀번호 유효기간(6개월)이 만료되었습니다.\n비밀번호 재설정 화면으로 이동합니다.")]
    [InlineData("newbie", "", false, null)]
    public void V2_LoginRules(string id, string password, bool loggedIn, string message)
    {
        // Sets the password date 7 months back, past the 6-month limit.
        Sql("UPDATE USERINFO SET PWDSETDATE = current_date - interval '7 months' WHERE USERID = 'old'");
        string shown = null;
        bool result = false;
        Ui(() =>
        {
            var main = new Main();
            main.Init();
            // Calls Login directly under Answering to capture any message box; a null message
            // means no box appeared.
            Answering(f => Answer(f, ref shown),
                () => result = main.Model.Data.Login(id, password));
        });
        Assert.Equal(loggedIn, result);
        Assert.Equal(message, shown);
    }

    [Fact]
    public void V3_HospitalNoticeShowsItsDate() => WithMain("doctor", main =>
    {
        // 두 번째 공지 위로 마우스 (한 번은 그리기, 한 번은 툴팁)
        Mouse(main, "MouseMove", 500, 540);
        Application.DoEvents();
        Mouse(main, "MouseMove", 501, 540);
        var tip = Application.OpenForms.OfType<UBTipHospitalNotice>().Single(t => t.Visible);
        Assert.Equal("2025-03-01 / 진료실 / 김의사", $"{tip.data.regDate} / {tip.data.target} / {tip.data.user}");
    });

    [Fact]
    public void V13_ServerHealthAndBackupStatus()
    {
        // Only the message server port is listened on, so the other server checks find nothing
        // running.
        var listener = new TcpListener(IPAddress.Loopback, 17101); // 메시지 서버만 살아 있다
        listener.Start();
        // With no replication slot, V13 does not depend on what V15 left behind.
        Slot(false);
        try
        {
            WithMain("doctor", main =>
            {
                Assert.True(main.Model.Data.NeedBackup);
                Sql("UPDATE FOPTION SET SETUPVALUE = to_char(now(), 'YYYY-MM-DD HH24:MI:SS') WHERE SETUPSECT = 'LAST BACKUP DATE'");
                // The health check runs asynchronously, so Until waits for both flags to change.
                main.CheckHealth();
                Assert.True(Until(() => main.Model.Data.IsMessageServerLive && !main.Model.Data.NeedBackup));
                Assert.False(main.Model.Data.IsUBRsServerLive);
                main.Refresh();
                Application.DoEvents();
                // The button of a running server opens no popup.
                Click(main, 766, 673); // 메시지 서버: 살아 있으면 누를 수 없다
                Assert.Null(Popup(main));
                Click(main, 856, 673);  // UBRS 서버: 죽어 있으면 서버 정보
                Assert.NotNull(Popup(main));
            });
        }
        finally
        {
            listener.Stop();
            // Puts back the backup date from the sample data, so the backup is due again for later
            // tests.
            Sql("UPDATE FOPTION SET SETUPVALUE = '2025-03-01 02:00:00' WHERE SETUPSECT = 'LAST BACKUP DATE'");
        }
    }

    [Fact]
    public void V14_WalArchiveNeverRunIsNotAFailure() => WithMain("doctor", main =>
    {
        main.CheckHealth();
        Assert.True(Until(() => main.Model.Data.IsWalArchiveLive));
    });

    [Fact]
    public void V15_DbHaStandbySlotStatus()
    {
        // Slot runs psql as the postgres user, because only a superuser may create the slot.
        Slot(true);
        try
        {
            WithMain("doctor", main =>
            {
                main.CheckHealth();
                Assert.True(Until(() => main.Model.Data.DbHaStatus.Count > 0));
                // The slot has no standby attached, so its status is false.
                Assert.False(main.Model.Data.DbHaStatus["서버PC 127.0.0.1"]); // 예비서버가 붙지 않은 슬롯
                Click(main, 945, 673); // DB 이중화 (슬롯이 있을 때만 보인다)
                Assert.NotNull(Popup(main));
            });
        }
        finally
        {
            Slot(false);
        }
    }

    // 예비서버용 복제 슬롯 (만들기는 superuser 만)
    static void Slot(bool on) => Process.Start(new ProcessStartInfo("su", "postgres -c \"psql -q -d ysr2000 -c \\\"select " + (on
        ? "pg_create_physical_replication_slot('replication_slot_127_0_0_1')"
        : "pg_drop_replication_slot(slot_name) from pg_replication_slots where slot_name = 'replication_slot_127_0_0_1'") + "\\\"\"") { UseShellExecute = false }).WaitForExit();

    [Fact]
    public void V17_UserMenuLockAndRelogin() => WithMain("doctor", main =>
    {
        Click(main, 957, 17); // 사용자 버튼 -> 메뉴
        var popup = Popup(main);
        // Choosing logout locks the screen instead of closing the window.
        Click(popup, 114, 95); // 로그아웃 -> 화면잠금
        Assert.True(main.ScreenLock);
        // While locked, the user button opens the login dialog, and LogIn signs in as a different
        // user.
        Answering(f => LogIn(f, "admin", "1234"), () => Click(main, 957, 17)); // 로그인 버튼 -> 다시 로그인
        Assert.False(main.ScreenLock);
        Assert.Equal("관리자", main.Model.Data.UserName);
    });

    [Fact]
    public void V18_RemoteSupportStartsItsProgram()
    {
        // 코드는 C:\YSR2000\exe\RemoteSupport.exe 가 있는지 보고 (작업 폴더의 그 이름),
        // Mono 는 드라이브를 떼고 /YSR2000/exe/RemoteSupport.exe 를 실행한다
        const string script = "#!/bin/sh\ntouch remote-started\n";
        // The code checks this path in the working directory, while Mono runs the copy under
        // /YSR2000, so both are written.
        File.WriteAllText(@"C:\YSR2000\exe\RemoteSupport.exe", script);
        Directory.CreateDirectory("/YSR2000/exe");
        File.WriteAllText("/YSR2000/exe/RemoteSupport.exe", script);
        Process.Start("chmod", "+x /YSR2000/exe/RemoteSupport.exe").WaitForExit();
        File.Delete("remote-started");
        try
        {
            WithMain("doctor", main =>
            {
                Click(main, 777, 17); // 원격지원
                Assert.True(Until(() => File.Exists("remote-started")));
            });
        }
        finally
        {
            // Removes the directory created at the filesystem root.
            Directory.Delete("/YSR2000", true);
        }
    }

    [Fact]
    public void V19_WindowPositionKeptAfterClose()
    {
        // The location set here must be saved when the window is closed.
        WithMain("doctor", main =>
        {
            main.Location = new Point(123, 45);
            Click(main, 1077, 17); // 닫기
            Assert.False(main.Visible);
        });
        Ui(() =>
        {
            // A new window with no login must get back the saved location from SetLocation.
            var main = new Main();
            main.Init();
            main.SetLocation();
            Assert.Equal(new Point(123, 45), main.Location);
        });
    }
}
