/*
 * Runs the updater end to end through UpdaterRun. Each test builds a fresh install folder, may
 * serve a site built from make_site.py arguments on port 80, and runs the exe under mono. It then
 * checks the captured message box texts, whether the process ended by itself, the started.txt text
 * in a folder, and files left on disk. The last two tests call LogHelper and Main directly in this
 * process. Parallel runs are disabled because every run shares port 80 and the HKCU registry key,
 * and sends Enter through xdotool, which another run's box could receive.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;
using UpdateTORNEVEL3;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class UpdaterTests
{
    // 설치 폴더에 본 프로그램(대체품)을 서버의 code= 판으로 둔다
    static string PlaceMainProgram(UpdaterRun r)
    {
        string dir = Path.Combine(r.Install, "ServerBinA");
        Directory.CreateDirectory(dir);
        File.Copy(UpdaterRun.StandIn, Path.Combine(dir, "TORNEVEL3.exe"));
        return dir;
    }

    [Fact]
    public void NoInternetShowsMessageAndEnds()
    {
        using (var r = new UpdaterRun())
        {
            r.Run();
            Assert.True(r.Ended);
            Assert.Equal(new[] { "인터넷연결을 확인 하세요!" }, r.Messages);
        }
    }

    [Fact]
    public void StartEndsOldProcessesRegistersPathAndDeletesLeftoverZips()
    {
        using (var r = new UpdaterRun())
        {
            r.Serve();
            PlaceMainProgram(r);
            // These zips are left over from an earlier run and must be gone after this run.
            File.WriteAllText(Path.Combine(r.Install, "ServerBinA.zip"), "old");
            File.WriteAllText(Path.Combine(r.Install, "ReadExcel.zip"), "old");
            // A copy of sleep named TORNEVEL3 runs for 120 seconds. It must exit within 5 seconds
            // of the updater finishing, which shows the updater ended it.
            string sleeper = UpdaterRun.Sleeper(r.Install, "TORNEVEL3");
            using (var old = Process.Start(new ProcessStartInfo(sleeper, "120") { UseShellExecute = false }))
            {
                r.Run();
                Assert.True(old.WaitForExit(5000));
            }
            Assert.Empty(r.Messages);
            using (var key = Registry.CurrentUser.OpenSubKey(@"Software\UpdateTORNEVEL3"))
                Assert.Equal(r.Install + @"\", key.GetValue("path"));
            Assert.False(File.Exists(Path.Combine(r.Install, "ServerBinA.zip")));
            Assert.False(File.Exists(Path.Combine(r.Install, "ReadExcel.zip")));
        }
    }

    [Fact]
    public void ManifestWithoutCodeShowsServerUrlError()
    {
        using (var r = new UpdaterRun())
        {
            r.Serve();
            // The manifest is overwritten with only an ExeFile line and no code= entry, which
            // makes the updater report the manifest URL.
            File.WriteAllText(Path.Combine(r.Site, "updateServer.txt"), "ExeFile=ServerBinA\\TORNEVEL3.exe");
            // The 15 second limit bounds a run that keeps waiting after an error. Ended confirms
            // the updater quit on its own before the limit.
            r.Run(15);
            Assert.True(r.Ended);
            Assert.Equal(new[] { "서버Url error  : http://127.0.0.1/updateServer.txt" }, r.Messages);
        }
    }

    [Fact]
    public void NewUpdaterVersionDownloadsAndStartsSetup()
    {
        using (var r = new UpdaterRun())
        {
            r.Serve("--codeupdate", "9.9.9.9");
            r.Run();
            Assert.True(r.Ended);
            Assert.Equal(new[] { "업데이트할자료가 있습니다.프로그램을 다시 설치 합니다!" }, r.Messages);
            Assert.Equal("TORNEVEL3Setup.exe\n", r.Started(r.Install));
            Assert.False(Directory.Exists(Path.Combine(r.Install, "ServerBinA")));
        }
    }

    [Fact]
    public void CurrentMainProgramIsStarted()
    {
        using (var r = new UpdaterRun())
        {
            r.Serve();
            string dir = PlaceMainProgram(r);
            r.Run();
            Assert.True(r.Ended);
            Assert.Equal("TORNEVEL3.exe\n", r.Started(dir));
            // With a current main program, the ReadExcel folder is not unpacked either.
            Assert.False(Directory.Exists(Path.Combine(r.Install, "ReadExcel")));
        }
    }

    [Fact]
    public void MissingMainProgramIsDownloadedUnpackedAndStarted()
    {
        using (var r = new UpdaterRun())
        {
            // --extra adds a file named by the text before '=' with the text after it as content.
            // Here that file is expected under ReadExcel.
            r.Serve("--extra", "총계정원장.xlsx=양식");
            r.Run();
            Assert.True(r.Ended);
            Assert.Empty(r.Messages);
            Assert.Equal("양식", File.ReadAllText(Path.Combine(r.Install, "ReadExcel", "총계정원장.xlsx")));
            Assert.Equal("TORNEVEL3.exe\n", r.Started(Path.Combine(r.Install, "ServerBinA")));
        }
    }

    [Fact]
    public void OlderMainProgramIsReplacedAndStarted()
    {
        using (var r = new UpdaterRun())
        {
            r.Serve();
            string dir = Path.Combine(r.Install, "ServerBinA");
            Directory.CreateDirectory(dir);
            // The updater's own exe stands in for an older main program. After the run, the file
            // must carry 3.0.0.1.
            File.Copy(Path.Combine(r.Install, "UpdateTORNEVEL3.exe"), Path.Combine(dir, "TORNEVEL3.exe")); // 1.0.0.0
            r.Run();
            Assert.True(r.Ended);
            Assert.Equal("3.0.0.1", FileVersionInfo.GetVersionInfo(Path.Combine(dir, "TORNEVEL3.exe")).FileVersion);
            Assert.Equal("TORNEVEL3.exe\n", r.Started(dir));
        }
    }

    [Fact]
    public void ZipEntryOutsideItsFolderIsRefused()
    {
        using (var r = new UpdaterRun())
        {
            // The entry ../밖.txt resolves outside the target folder. The run must show the refusal
            // and write nothing into the install folder.
            r.Serve("--extra", "../밖.txt=x");
            r.Run(15);
            Assert.True(r.Ended);
            Assert.Contains("압축 항목 경로가 대상 폴더를 벗어납니다 : ../밖.txt", r.Messages);
            Assert.False(File.Exists(Path.Combine(r.Install, "밖.txt")));
        }
    }

    [Fact]
    public void FailedDownloadShowsErrorAndEndsWithoutUnpacking()
    {
        using (var r = new UpdaterRun())
        {
            r.Serve();
            // With the zip removed, the HTTP server answers 404 for it.
            File.Delete(Path.Combine(r.Site, "ServerBinA.zip"));
            r.Run(15);
            Assert.True(r.Ended);
            Assert.Contains(r.Messages, m => m.StartsWith("오류 : ") && m.Contains("404"));
            Assert.DoesNotContain(r.Messages, m => m.Contains("압축 해제 실패"));
        }
    }

    [Fact]
    public void UpdateStillOfAnotherVersionEndsWithoutStarting()
    {
        using (var r = new UpdaterRun())
        {
            r.Serve("--code", "3.0.0.2"); // 서버의 본 프로그램은 3.0.0.1
            r.Run(15);
            Assert.True(r.Ended);
            Assert.Empty(r.Messages);
            Assert.Equal("", r.Started(Path.Combine(r.Install, "ServerBinA")));
        }
    }

    [Fact]
    public void LogAndGlobalExceptionsAreAppendedBesideTheExe()
    {
        string dir = UpdaterRun.NewDir("log");
        // This runs in-process rather than under mono --trace, so UpdateLog.txt is written into
        // the temp folder.
        LogHelper.Init(dir);
        LogHelper.HookGlobalHandlers();
        LogHelper.LogEnter("FirstCheck");
        // The hooked handler can block on a box. This thread presses Enter after 1.5 seconds so
        // that OnThreadException returns.
        var closer = new System.Threading.Thread(() => { System.Threading.Thread.Sleep(1500); UpdaterRun.Exec("xdotool", "key Return"); });
        closer.Start();
        Application.OnThreadException(new InvalidOperationException("다운로드 실패"));
        closer.Join();
        string log = File.ReadAllText(Path.Combine(dir, "UpdateLog.txt"));
        Assert.Contains("Logger initialized", log);
        Assert.Contains("[FirstCheck] ENTER", log);
        Assert.Contains("[Global.ThreadException] Unhandled UI thread exception", log);
        Assert.Contains("EX: InvalidOperationException: 다운로드 실패", log);
    }

    [Fact]
    public void IsDuplicateExeTellsWhetherAnotherProcessRuns()
    {
        // GetUninitializedObject skips Main's constructor, so isduplicate_exe can be called
        // without building the form.
        var main = (Main)FormatterServices.GetUninitializedObject(typeof(Main));
        string sleeper = UpdaterRun.Sleeper(UpdaterRun.NewDir("dup"), "dupcheck");
        // Before the sleeper starts, no process named dupcheck exists.
        Assert.False(main.isduplicate_exe("dupcheck"));
        using (var p = Process.Start(new ProcessStartInfo(sleeper, "30") { UseShellExecute = false }))
        {
            Assert.True(main.isduplicate_exe("dupcheck"));
            // Killing the sleeper inside the using keeps its 30 second sleep from outliving the
            // test.
            p.Kill();
        }
    }
}
