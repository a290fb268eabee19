/*
 * Drives the screens reachable from the main window with simulated clicks at fixed client
 * coordinates, then checks the database, the config files, drawn pixels or model state. Each test
 * runs inside WithMain or Ui from the other part of the class. Answering catches dialogs opened
 * during a click, so a handler can fill their fields and press their buttons before the modal call
 * returns. A local Server on port 18091 serves the vendor board and ad feeds and counts ad clicks.
 * Tests that write config files call NoConfig so the next test starts with no configuration, and
 * rows inserted with SQL are removed in finally blocks.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dapper;
using Newtonsoft.Json.Linq;
using ValdaLin;
using ValdaLin.Control;
using Xunit;
using ZalrarenServer;

// 메인 창에서 닿는 나머지 화면: 공지 쓰기, 진료 일정, 업체 게시판, 배너, 바로가기, 설정, 이전, 시스템 정보.
// 좌표는 기본화면 (1100x700) 의 클라이언트 좌표.
public partial class ValdaLinTests
{
    // 업체 게시판·광고 피드의 대역: App.config 의 FeedServer 와 같은 포트
    static readonly Lazy<Server> Feeds = new Lazy<Server>(() => { var s = new Server(18091); s.Start(); return s; });
    /// <summary>
    /// Ad click URLs are built from this base, so a click request reaches the local server and
    /// shows up in Feeds.Value.Store.
    /// </summary>
    const string Feed = "http://127.0.0.1:18091/feeds";

    /// <summary>
    /// Runs a scalar query on the application's own connection; when no row matches,
    /// QueryFirstOrDefault gives default(T), which is null for string and 0 for int.
    /// </summary>
    static T One<T>(string sql) => UBYsrDataConnection.YsrDBConnection.QueryFirstOrDefault<T>(sql);
    /// <summary>
    /// Lets a side-effecting lambda sit at the end of an &amp;&amp; chain in an Answering
    /// predicate, and returns true so the form is marked as handled.
    /// </summary>
    static bool Act(Action act) { act(); return true; }
    /// <summary>
    /// Confirms only message boxes; any other form returns false and stays unhandled, so later
    /// timer ticks offer it again.
    /// </summary>
    static bool Yes(Form f) => f is UBMsgBox && Act(() => f.DialogResult = DialogResult.Yes);
    /// <summary>
    /// A dialog is ready only when it is visible and every combo box has items, so fields are not
    /// filled before it finishes loading; a dialog with no combo boxes is ready as soon as it is
    /// visible.
    /// </summary>
    static bool Ready(Form f) => f.Visible && f.Controls.OfType<ComboBox>().All(c => c.Items.Count > 0);
    /// <summary>
    /// The index follows the order of Controls, not the position on screen.
    /// </summary>
    static UBBorderTextBox Box(Form f, int i) => f.Controls.OfType<UBBorderTextBox>().ElementAt(i);
    static UBBorderTextBox Box(Form f, string name) => (UBBorderTextBox)f.Controls[name];

    // 설치 폴더의 설정 파일 (코드가 백슬래시로 이은 이름 그대로)
    static string Cfg(string name) => @"C:\YSR2000\\exe\\" + name;
    /// <summary>
    /// File.Delete does nothing for a missing file, so this can run both before and after a test.
    /// </summary>
    static void NoConfig()
    {
        foreach (var name in new[] { "Priridex.Config", "Priridex.Config.Back", "ValdaLin.minfo", "Priridex.ini" })
            File.Delete(Cfg(name));
    }

    /// <summary>
    /// The edit and delete steps open the notice by clicking (500, 480) on the main window, which
    /// relies on the new notice being listed there.
    /// </summary>
    [Fact]
    public void V4_WriteEditDeleteNoticeWithPassword() => WithMain("doctor", main =>
    {
        // "+" → 새 공지 (비밀번호 77)
        Answering(f => f is BoardDlg d && Ready(d) && Act(() =>
        {
            // The assertions tie index 0 to TITLE, index 1 to CONTENTS and index 2 to PASSWORD.
            Box(d, 0).Text = "주차"; Box(d, 1).Text = "B 주차장 공사"; Box(d, 2).Text = "77";
            Click(d, 217, 505);
        }), () => Click(main, 681, 431));
        Assert.Equal("77", One<string>("SELECT PASSWORD FROM NOTICE WHERE CONTENTS = 'B 주차장 공사' AND GROUPID = 0"));

        // 맨 위 공지를 고친다: 비밀번호 없이는 거절, 77 이면 저장
        string refused = null;
        Answering(f => f is BoardDlg d && Ready(d) && Act(() =>
        {
            Box(d, 1).Text = "A 주차장을 쓰세요";
            // This first save click is made with the password box still empty; the nested
            // Answering reads the refusal box and presses OK, and the same dialog then gets the
            // password and saves.
            Answering(g => Answer(g, ref refused), () => Click(d, 178, 505));
            Box(d, 2).Text = "77";
            Click(d, 178, 505);
        }), () => Click(main, 500, 480));
        Assert.Equal("비밀번호가 맞지 않습니다.", refused);

        // 지우기
        Answering(f => f is BoardDlg d && Ready(d) && Act(() =>
        {
            Box(d, 2).Text = "77";
            // Yes confirms the deletion prompt opened by the delete button.
            Answering(Yes, () => Click(d, 256, 505));
        }), () => Click(main, 500, 480));
        // The count is by TITLE because the edit changed only the contents.
        Assert.Equal(0, One<int>("SELECT count(*) FROM NOTICE WHERE TITLE = '주차'"));
    });

    // 달력 칸 (이번 달의 day 일): 달력은 (398, 98) 287x186, 머리 30
    static RectangleF DayCell(int day)
    {
        // Finds the index of the day in a Sunday-first grid and the number of week rows. Example:
        // the 1st falls on a Wednesday (3) in a 31-day month, so weeks = (3 + 31 + 6) / 7 = 5; day
        // 10 gives i = 12, which is column 5, row 1.
        var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        int i = (int)first.DayOfWeek + day - 1, weeks = ((int)first.DayOfWeek + DateTime.DaysInMonth(first.Year, first.Month) + 6) / 7;
        // The rows share the 156 px left after the 30 px header. With 5 weeks each cell is 41 x
        // 31.2, so day 10 above starts at (603, 159.2).
        float w = 287f / 7, h = 156f / weeks;
        // Each cell is shrunk by 2 px so a sample does not reach into the next cell.
        return new RectangleF(398 + i % 7 * w, 128 + i / 7 * h, w - 2, h - 2);
    }

    // 그려진 창에서 rc 안에 color 에 가까운 점이 있는가
    static bool Shows(Bitmap bmp, RectangleF rc, Color color) =>
        Enumerable.Range((int)rc.Left, (int)rc.Width).Any(x => Enumerable.Range((int)rc.Top, (int)rc.Height).Any(y =>
        {
            Color c = bmp.GetPixel(x, y);
            // Takes the sum of the channel differences as the distance, with a tolerance of 60 for
            // smoothed edges. For example, (250, 10, 10) is 25 away from pure red and counts as
            // red.
            return Math.Abs(c.R - color.R) + Math.Abs(c.G - color.G) + Math.Abs(c.B - color.B) < 60;
        }));

    [Fact]
    public void V5_ScheduleCalendarHolidaysMarksDayListAndTooltip()
    {
        var today = DateTime.Today;
        // Range(3, 26) covers days 3 to 28 and drops the window from yesterday to three days
        // ahead.
        var days = Enumerable.Range(3, 26).Where(d => d < today.Day - 1 || d > today.Day + 3).ToList(); // 표본 일정이 없는 날
        // Picks a weekday, so a red number can only come from the HOLIDAY row and not from weekend
        // colouring.
        int holiday = days.First(d => new DateTime(today.Year, today.Month, d).DayOfWeek != DayOfWeek.Sunday && new DateTime(today.Year, today.Month, d).DayOfWeek != DayOfWeek.Saturday);
        int busy = days.Last();
        string ymd(DateTime t) => t.ToString("yyyyMMdd");
        string on = ymd(new DateTime(today.Year, today.Month, busy));
        // Builds one string per month with one character per day; only the chosen holiday of this
        // month is '1'. February of a non-leap year gives 28 characters.
        var months = Enumerable.Range(1, 12).Select(m => string.Concat(Enumerable.Range(1, DateTime.DaysInMonth(today.Year, m)).Select(d => m == today.Month && d == holiday ? '1' : '0')));
        // Adds four one-hour schedules with different colours on the busy day, and one schedule
        // that runs from day 2 of this month a year ago to day 2 of this month.
        Sql($"DELETE FROM HOLIDAY; INSERT INTO HOLIDAY VALUES ('{today.Year}', '{string.Join("', '", months)}');" +
            "INSERT INTO CLINICSCHEDULE (TITLE, STARTDATE, STARTTIME, ENDDATE, ENDTIME, DISCOLOR, CONTENT, GROUPID, USERID) VALUES " +
            $"('V5 빨강', '{on}', '080000', '{on}', '090000', {0xFF0000}, '첫째', 0, 'doctor'), ('V5 초록', '{on}', '090000', '{on}', '100000', {0x00C000}, '둘째', 0, 'doctor'), " +
            $"('V5 파랑', '{on}', '100000', '{on}', '110000', {0x0000FF}, '셋째', 0, 'doctor'), ('V5 노랑', '{on}', '110000', '{on}', '120000', {0xFFD000}, '넷째', 0, 'doctor'), " +
            $"('V5 연수', '{ymd(today.AddYears(-1).AddDays(1 - today.Day + 1))}', '000000', '{ymd(today.AddDays(1 - today.Day + 1))}', '000000', 0, '1년', 0, 'doctor')");
        try
        {
            WithMain("doctor", main =>
            {
                var bmp = new Bitmap(main.ClientSize.Width, main.ClientSize.Height);
                // Renders the client area offscreen, so the pixel checks do not depend on the
                // window being on top.
                main.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                Assert.True(Shows(bmp, DayCell(holiday), UBControl.dayColorSunday), "휴일은 빨간 숫자");
                RectangleF marks = DayCell(busy);
                // The colour marks are read from a 7 px strip that starts 18 px below the top of
                // the cell.
                marks.Y += 18; marks.Height = 7;
                // Expects marks for the first three schedules and none for the fourth.
                Assert.Equal(new[] { true, true, true, false }, new[] { Color.Red, Color.FromArgb(0, 192, 0), Color.Blue, Color.FromArgb(255, 208, 0) }.Select(c => Shows(bmp, marks, c)));
                // 1년 넘는 일정은 이번 달 1, 2일에만 (F8)
                Assert.DoesNotContain(main.Model.Schedule.GetScheduleFromDay(busy), s => s.title == "V5 연수");

                // 그 날을 누르면 목록, 첫 일정 위로 가면 툴팁
                RectangleF cell = DayCell(busy);
                // Clicks near the top of the cell, where the day number is.
                Click(main, (int)(cell.X + cell.Width / 2), (int)(cell.Y + 8));
                // As in V3, the first move repaints the hovered row and the second, after the
                // queue is pumped, opens the tooltip.
                Mouse(main, "MouseMove", 500, 300);
                Application.DoEvents();
                Mouse(main, "MouseMove", 501, 300);
                // Single fails if no tooltip or more than one is visible.
                var tip = Application.OpenForms.OfType<UBTipSchedule>().Single(t => t.Visible);
                Assert.Equal("V5 빨강 / 첫째", $"{tip.data.title} / {tip.data.content}");
            });
        }
        finally
        {
            // Runs even when an assertion fails, so leftover holidays and schedules cannot affect
            // later tests.
            Sql("DELETE FROM HOLIDAY; DELETE FROM CLINICSCHEDULE WHERE TITLE LIKE 'V5%'");
        }
    }

    [Fact]
    public void V6_AddEditDeleteScheduleKeepsTheMinute() => WithMain("doctor", main =>
    {
        // "+" → 오늘의 새 일정 09:05 ~ 10
        Answering(f => f is ScheduleDlg d && Ready(d) && Act(() =>
        {
            Box(d, "txtTitle").Text = "독감 접종"; Box(d, "txtContent").Text = "2층 주사실";
            // The time pickers take free text; the end time "10" has no minutes.
            d.Controls["dtStartTime"].Text = "9:05"; d.Controls["dtEndTime"].Text = "10";
            Click(d, 217, 524);
        }), () => Click(main, 682, 72));
        // The start time is stored as HHmmss, so 09:05 must come back as 090500.
        Assert.Equal("090500", One<string>("SELECT STARTTIME FROM CLINICSCHEDULE WHERE TITLE = '독감 접종'"));

        // 오늘 목록의 그 일정을 눌러 고친다 (PostgreSQL 의 정수 SID, 분은 그대로)
        int Row() => main.Model.Schedule.GetScheduleFromDay(DateTime.Today.Day).FindIndex(s => s.content == "2층 주사실") * 24 + 306;
        string shown = null;
        // Row gives the y of the schedule in today's list: its index times 24 plus 306, so index 2
        // is at y = 354.
        Answering(f => f is ScheduleDlg d && Ready(d) && Act(() =>
        {
            // Records the start time the edit dialog shows, to check that the minute survives the
            // round trip.
            shown = d.Controls["dtStartTime"].Text;
            Box(d, "txtTitle").Text = "독감 예방접종";
            Click(d, 178, 524);
        }), () => Click(main, 500, Row()));
        Assert.Equal("9:05", shown);
        Assert.Equal("090500", One<string>("SELECT STARTTIME FROM CLINICSCHEDULE WHERE TITLE = '독감 예방접종'"));

        // Deletion opens a confirmation box, which Yes answers.
        Answering(f => f is ScheduleDlg d && Ready(d) && Act(() => Answering(Yes, () => Click(d, 256, 524))), () => Click(main, 500, Row()));
        Assert.Equal(0, One<int>("SELECT count(*) FROM CLINICSCHEDULE WHERE CONTENT = '2층 주사실'"));
    });

    // 열린 주소: Mono 에는 브라우저가 없어 UBProcess.Open 이 "<주소>사이트에 접속할 수 없습니다." 를 띄운다
    static string Opened(Action act)
    {
        // Handles one message box per call; text stays null if none opens.
        string text = null;
        Answering(f => Answer(f, ref text), act);
        // Removing the fixed suffix leaves just the address that was opened.
        return text?.Replace("사이트에 접속할 수 없습니다.", "");
    }

    [Fact]
    public void V7_VendorBoardsFromTheFeedAndOpenInBrowser()
    {
        // Board 2 supplies the notice board list, and only board 4 is marked as new.
        foreach (var board in new[] { 2, 3, 4, 7 })
            Feeds.Value.Merge("/feeds/CustomerCenter/CCBoardList/" + board, JObject.FromObject(new
            {
                result = new { Items = new[] { new { title = "글" + board, url = "https://www.board.example/view/" + board, bNew = board == 4 } } }
            }));
        WithMain("doctor", main =>
        {
            // Single also checks that the board holds exactly the one merged item.
            Assert.Equal("글2", main.Model.NoticeNews.Board.Single().title);
            Assert.True(main.Model.MedicalNews.HasNew);
            Click(main, 811, 69); // 의료뉴스 탭
            // The first row of the medical news tab opens the address from board 4.
            Assert.Equal("https://www.board.example/view/4", Opened(() => Click(main, 800, 120)));
            // 탭을 바꾼 뒤 제품소식의 목록 단추 (F2)
            Assert.Equal("https://www.customer-portal.example/CustomerCenter/CCBoardSearch?idx=3&yoyangNum=12345678", Opened(() => Click(main, 1067, 301)));
        });
    }

    [Fact]
    public void V8_AdBannerFromTheFeedCountsTheClickAndOpensTheLink()
    {
        // A blank 40x20 PNG is enough for the banner to load an image from a file URL.
        string png = Path.GetFullPath("ad.png");
        new Bitmap(40, 20).Save(png, ImageFormat.Png);
        Feeds.Value.Merge("/feeds/ValdaLin/AdList", JObject.FromObject(new
        {
            Result = new
            {
                Items = new[] { 1, 2 }.Select(i => new { idx = i, title = "광고" + i, imageURL = "file://" + png, ClickURL = Feed + "/ValdaLin/AdClick/" + i, LinkURL = "https://www.clinic-ads.example/event/" + i })
            }
        }));
        // Mono 는 Process.Start(주소) 를 작업 폴더의 그 이름의 파일로 찾는다: 실행할 수 없는 파일을 두면 "Access denied" (주소가 맞다는 것)
        Directory.CreateDirectory("https:/www.clinic-ads.example/event");
        // An empty file is not executable, so opening the link fails with "Access denied", which
        // shows that the address was built correctly.
        File.WriteAllText("https:/www.clinic-ads.example/event/2", "");
        try
        {
            WithMain("doctor", main =>
            {
                // Waits until both ads are listed and their images are loaded before clicking.
                Assert.True(Until(() => main.Model.Banner.List.Count == 2 && main.Model.Banner.List.All(b => b.IsLoad())));
                Click(main, 1065, 576); // 다음 광고
                Assert.Equal("광고2", main.Model.Banner.CurrentBanner.title);
                // Click calls the handler through reflection, so an exception from it arrives
                // wrapped in TargetInvocationException.
                var opened = Assert.Throws<TargetInvocationException>(() => Click(main, 895, 576));
                Assert.Equal("Access denied", opened.InnerException.Message);
                // The click was counted on the feed server for ad 2 even though opening its link
                // failed.
                Assert.Equal(1, (int)Feeds.Value.Store["/feeds/ValdaLin/AdClick/2"]["clicks"]);
            });
        }
        finally
        {
            // Removes the whole directory tree created for the link path.
            Directory.Delete("https:", true);
        }
    }

    [Fact]
    public void V9_LaunchWebsiteAndFileFromShortcuts()
    {
        string script = Path.GetFullPath("module.sh");
        // The script only creates a marker file, so a run can be seen from the test.
        File.WriteAllText(script, "#!/bin/sh\ntouch module-ran\n");
        System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
        // Deletes any old marker so only this run can make the wait succeed.
        File.Delete("module-ran");
        File.WriteAllText(Cfg("ValdaLin.minfo"), "{\"ModuleList\":[{\"id\":0,\"Name\":\"정리\",\"file\":\"" + script + "\",\"resource\":\"File1\"}]}");
        // The shortcut list has a website first and then the module that points at the script.
        File.WriteAllText(Cfg("Priridex.Config"), "{\"ModuleList\":[{\"id\":101,\"url\":\"https://www.hira.or.kr\"},{\"id\":0,\"file\":\"" + script + "\"}]}");
        try
        {
            WithMain("doctor", main =>
            {
                Assert.Equal("https://www.hira.or.kr", Opened(() => Click(main, 80, 130)));
                // The second shortcut runs the script; Until waits for the marker because the
                // process runs on its own.
                Click(main, 185, 130);
                Assert.True(Until(() => File.Exists("module-ran")));
            });
        }
        finally
        {
            NoConfig();
        }
    }

    [Fact]
    public void V10_SetupAddsAWebsiteToTheShortcuts()
    {
        // Starts with no config files, so the site added here becomes the first and only shortcut.
        NoConfig();
        try
        {
            WithMain("doctor", main =>
            {
                Answering(f => f is SetupDlg d && Act(() =>
                {
                    Click(d, 640, 55); // 웹사이트 탭
                    Answering(g => g is UBWndSetupAddWebSite w && Act(() =>
                    {
                        Box(w, "txtName").Text = "Alromex"; Box(w, "txtURL").Text = "alromex.example";
                        Click(w.Controls["lstIcon"], 20, 20);
                        Click(w, 175, 311);
                    }), () => Click(d, 786, 585)); // 사이트 등록
                    // The library is sorted by name, so the new site is at the top.
                    Click(d, 560, 100); // 라이브러리의 첫 사이트 (이름순)
                    Click(d, 464, 287); // ◀ 추가
                    Click(d, 874, 585); // 저장
                }), () => Click(main, 867, 20));
                Assert.Equal("https://alromex.example", main.Model.Modules[0].url);
                // The new shortcut must be written to both config files, not just held in the
                // model.
                Assert.Contains("https://alromex.example", File.ReadAllText(Cfg("ValdaLin.minfo")));
                Assert.Contains("https://alromex.example", File.ReadAllText(Cfg("Priridex.Config")));
            });
        }
        finally
        {
            NoConfig();
        }
    }

    [Fact]
    public void V10_DoubleClickTakesAShortcutOut()
    {
        NoConfig();
        try
        {
            WithMain("doctor", main =>
            {
                Answering(f => f is SetupDlg d && Act(() =>
                {
                    Click(d, 640, 55); // 웹사이트 탭
                    Click(d, 560, 100); Click(d, 464, 287); // 첫 사이트를 ◀ 추가
                    // The single click selects the shortcut and the double click removes it.
                    Click(d, 80, 100); Mouse(d, "MouseDoubleClick", 80, 100); // 바로가기를 두 번 눌러 뺀다
                    Click(d, 874, 585); // 저장
                }), () => Click(main, 867, 20));
                Assert.DoesNotContain("https://", File.ReadAllText(Cfg("ValdaLin.minfo"))); // 저장한 바로가기에 사이트가 없다
            });
        }
        finally
        {
            NoConfig();
        }
    }

    [Fact]
    public void V11_ChooseTheSmallScreen()
    {
        try
        {
            WithMain("doctor", main =>
            {
                Answering(f => f is SetupDlg d && Act(() =>
                {
                    Click(d, 160, 35);  // 화면크기 설정
                    Click(d, 580, 240); // 최소화면
                    Click(d, 874, 585); // 저장
                }), () => Click(main, 867, 20));
                // The small screen mode changes the client size from 1100x700 to 715x591.
                Assert.Equal(new Size(715, 591), main.ClientSize);
                // The view mode is saved to Priridex.Config.
                Assert.Contains("\"viewMode\":1", File.ReadAllText(Cfg("Priridex.Config")));
            });
        }
        finally
        {
            NoConfig();
        }
    }

    [Fact]
    public void V12_FirstRunTakesShortcutsFromPriridexIni()
    {
        NoConfig();
        // Section C has Visible=0; the other two sections are visible.
        File.WriteAllText(Cfg("Priridex.ini"), "[LOGIN]\r\nUSERID=admin\r\n[A]\r\nName=TMiso\r\nLeft=10\r\nTop=0\r\nVisible=1\r\n" +
            "[B]\r\nName=FJinryobiPrint\r\nLeft=100\r\nTop=0\r\nVisible=1\r\n[C]\r\nName=TCertificate\r\nLeft=0\r\nTop=80\r\nVisible=0\r\n");
        try
        {
            // This test does not log in, so all values come from Init reading the ini file.
            Ui(() =>
            {
                var main = new Main();
                main.Init();
                Assert.Equal("admin", main.Model.LastLoginUser);
                // Two modules are expected, one for each section with Visible=1.
                Assert.Equal(new[] { 3, 1 }, main.Model.Modules.Select(m => m.id));
            });
        }
        finally
        {
            NoConfig();
        }
    }

    [Fact]
    public void V16_SystemInfoShowsDbAndVersions()
    {
        // Mono 의 레지스트리 (MONO_REGISTRY_PATH) 에 .NET 4.8 설치 키
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.GetFullPath("registry"));
        // The key is written before the window opens; the system info assertions expect the
        // framework version 4.8.
        using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
            key.SetValue("Release", 528040);
        WithMain("doctor", main =>
        {
            Click(main, 1038, 673); // System Info
            // The popup keeps its content in private fields, so reflection reads the field values
            // behind the displayed text.
            var popup = typeof(UBPopupCtrl).GetField("m_content", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Popup(main));
            var info = (string[])typeof(UBPopupSystemInfo).GetField("m_values", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(popup);
            // The first value is a size with two decimals and a unit, such as "12.34 MB".
            Assert.Matches(@"^\d+\.\d\d [KMG]B$", info[0]);
            // The remaining values are the database host, the application version and the
            // framework version.
            Assert.Equal(new[] { "127.0.0.1", UBFile.ValdaLinVersion, "4.8" }, info.Skip(1));
        });
    }
}
