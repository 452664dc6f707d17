// 대체품(stand-in): 본 프로그램(TORNEVEL3.exe)과 설치 파일(setup exe)을 대신한다.
// 시작되면 자기 옆의 started.txt 에 자기 파일 이름을 한 줄 남기고 끝난다.
using System;
using System.IO;
using System.Reflection;

static class Program
{
    static void Main()
    {
        string exe = Assembly.GetEntryAssembly().Location;
        File.AppendAllText(Path.Combine(Path.GetDirectoryName(exe), "started.txt"), Path.GetFileName(exe) + Environment.NewLine);
    }
}
