using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;

// 업데이트 프로그램을 사용자처럼 실행하는 시험 도우미:
// 설치 폴더를 만들고, 80번 포트에 업데이트 서버 대체품을 띄우고, 빌드된 exe 를 mono 로 돌린다.
// 메시지박스 내용은 mono --trace 로 읽고, 열린 박스는 xdotool 로 Enter 를 눌러 닫는다.
sealed class UpdaterRun : IDisposable
{
    static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
    public readonly string Install = NewDir("inst");
    public readonly string Site = NewDir("site");
    public readonly List<string> Messages = new List<string>();
    public bool Ended;
    Process server;

    public UpdaterRun()
    {
        foreach (var f in new[] { "UpdateTORNEVEL3.exe", "DotNetZip.dll" })
            File.Copy(Path.Combine(Bin, f), Path.Combine(Install, f));
        File.WriteAllText(Path.Combine(Install, "UpdateTORNEVEL3.exe.config"),
            File.ReadAllText(Path.Combine(Bin, "UpdateTORNEVEL3.exe.config")).Replace("https://updates.example/", "http://127.0.0.1/"));
    }

    public static string NewDir(string name)
    {
        string d = Path.Combine(Path.GetTempPath(), "upd-" + name + "-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(d);
        return d;
    }

    /// 그 이름의 프로세스로 돌릴 수 있게 /bin/sleep 을 dir 에 name 으로 복사한다
    public static string Sleeper(string dir, string name)
    {
        string path = Path.Combine(dir, name);
        File.Copy("/bin/sleep", path);
        Exec("chmod", "+x \"" + path + "\"");
        return path;
    }

    public static string StandIn => Path.Combine(Bin, "TORNEVEL3.exe");

    /// make_site.py 로 서버 폴더를 채우고 80번 포트에서 서비스한다
    public void Serve(params string[] siteArgs)
    {
        string script = Path.GetFullPath(Path.Combine(Bin, "../../../../../stubs/updateserver/make_site.py"));
        Exec("python3", $"\"{script}\" \"{Site}\" \"{StandIn}\" " + string.Join(" ", siteArgs));
        server = Process.Start(new ProcessStartInfo("python3", $"-m http.server 80 --bind 127.0.0.1 --directory \"{Site}\"")
        { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
        for (int i = 0; i < 100; i++)
        {
            try { using (new TcpClient("127.0.0.1", 80)) return; } catch (SocketException) { Thread.Sleep(100); }
        }
        throw new Exception("update server stand-in did not start");
    }

    public static void Exec(string file, string args)
    {
        using (var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false }))
        {
            p.WaitForExit();
            if (p.ExitCode != 0) throw new Exception(file + " " + args + " failed");
        }
    }

    /// exe 를 돌려 끝나기를 기다린다; 오류 뒤에 계속 기다리는 실행은 seconds 뒤 끝낸다
    public void Run(int seconds = 60)
    {
        var psi = new ProcessStartInfo("mono", "--trace=M:System.Windows.Forms.MessageBox:Show UpdateTORNEVEL3.exe")
        { WorkingDirectory = Install, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, StandardOutputEncoding = System.Text.Encoding.UTF8 };
        psi.EnvironmentVariables["MONO_IOMAP"] = "all";
        int open = 0;
        using (var p = new Process { StartInfo = psi })
        {
            p.OutputDataReceived += (s, e) =>
            {
                if (e.Data == null) return;
                if (e.Data.Contains("LEAVE: System.Windows.Forms.MessageBox:Show")) { lock (Messages) open--; return; }
                int at = e.Data.IndexOf("ENTER: System.Windows.Forms.MessageBox:Show");
                if (at < 0) return;
                int start = e.Data.IndexOf(':', e.Data.IndexOf("[STRING:", at) + 8) + 1;
                int end = e.Data.LastIndexOf("])"); // 여러 줄 메시지는 첫 줄만
                lock (Messages) { Messages.Add(end > start ? e.Data.Substring(start, end - start) : e.Data.Substring(start)); open++; }
            };
            p.ErrorDataReceived += (s, e) => { };
            p.Start();
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
            var until = DateTime.Now.AddSeconds(seconds);
            while (!p.WaitForExit(500) && DateTime.Now < until)
            {
                // 박스가 열려 있는 동안 Enter 를 누른다(포커스를 받기 전에 누른 것은 사라지므로 되풀이한다)
                if (open > 0) Exec("xdotool", "key Return");
            }
            Ended = p.HasExited;
            if (!Ended) { p.Kill(); p.WaitForExit(); }
            p.WaitForExit();
        }
    }

    public string Started(string folder) =>
        File.Exists(Path.Combine(folder, "started.txt")) ? File.ReadAllText(Path.Combine(folder, "started.txt")) : "";

    public void Dispose()
    {
        if (server != null && !server.HasExited) { server.Kill(); server.WaitForExit(); }
    }
}
