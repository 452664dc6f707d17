/*
 * Checks for the latest program build on an update server, then downloads, unpacks and starts it.
 * The constructor checks connectivity and kills running copies. It reads the server's version
 * file, first to compare the updater's own file version and then the main program's. It then
 * starts one asynchronous download per comma-separated name in FileList. The download and
 * extraction callbacks count finished archives in downcnt against maxcnt and launch the program
 * once all are done. The constructor blocks until some path sets IsClose to false.
 */
using Ionic.Zip;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows.Forms;

namespace UpdateTORNEVEL3
{
    public class Main
    {
        /// <summary>
        /// True when the main program's archives are being fetched, false when the setup file is
        /// being fetched; Launch_Exe reads it when the program file is missing.
        /// </summary>
        bool IsDown = false;
        /// <summary>
        /// downcnt counts archives extracted so far and maxcnt is the number of names in FileList;
        /// Launch_Exe runs when they become equal.
        /// </summary>
        int downcnt, maxcnt;

        /// <summary>
        /// FirstCheck_setupfile and FirstCheck replace both values from Application.StartupPath and
        /// the server file before any download uses them.
        /// </summary>
        public string ExePath = @"aC:\UpdateTORNEVEL3\"; //백신때문에 앞에 a를 붙이지 않으면 Directory Create에러
        public string ExeFile = @"aC:\UpdateTORNEVEL3\"; //백신때문에 앞에 a를 붙이지 않으면 Directory Create에러
        /// <summary>
        /// Loop flag for the constructor; every finishing path, whether success, error or handing
        /// off to an installer, sets it to false.
        /// </summary>
        private bool IsClose = true;

        public string File0 = "updateServer.txt";
        public string File1 = "uuid.txt";

        /// <summary>
        /// Version string taken from the server file, compared with FileVersionInfo.FileVersion of
        /// the local program.
        /// </summary>
        private string downver = "0";
        /// <summary>
        /// Comma-separated file names, relative to GV_UPGRADE_URL, that btnUpdate_Click_proc
        /// downloads.
        /// </summary>
        private string FileList = "";

        /// <summary>
        /// Read from the application config's appSettings; the fallback base URL is used only when
        /// the key is absent, and file names are appended directly, so it must end with a slash.
        /// </summary>
        private string GV_UPGRADE_URL = System.Configuration.ConfigurationManager.AppSettings["GV_UPGRADE_URL"] ?? "https://updates.example/";

        /// <summary>
        /// ConnStr_ is not used here; all work runs inside the constructor, so creating a Main
        /// performs the whole update.
        /// </summary>
        public Main(string ConnStr_)
        {

            if (IsInternetConnected())
            {
                kill_process();

                FirstCheck_setupfile();
                // Downloads finish on async callbacks, so the constructor keeps waiting with
                // Util.Delay(1000) until a callback or an error sets IsClose to false.
                while (IsClose)
                {
                    Util.Delay(1000);
                }
            }
            else
            {
                MessageBox.Show("인터넷연결을 확인 하세요!");
            }

        }

        /// <summary>
        /// Processes are stopped before anything is downloaded, so files they hold can be
        /// overwritten.
        /// </summary>
        public void kill_process()
        {
            kill_process_do("TORNEVEL3");
            kill_process_do("UpdateTORNEVEL3");
            register_path();
        }

        /// <summary>
        /// Checks whether the setup file must be fetched before the program itself. If the file
        /// version of fileupdate differs from codeupdate, only the setup file named by setupname is
        /// downloaded. Otherwise FirstCheck runs. A missing fileupdate makes GetVersionInfo throw,
        /// which the catch reports and ends the wait.
        /// </summary>
        void FirstCheck_setupfile()
        {
            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                string data = "";

                using (WebClient web = new WebClient())


                using (System.IO.StreamReader reader = new System.IO.StreamReader(web.OpenRead($"{GV_UPGRADE_URL}{File0}")))
                {
                    data = reader.ReadToEnd();

                    if (!data.Contains("code="))
                    {
                        MessageBox.Show($"서버Url error  : {GV_UPGRADE_URL}{File0}");
                        IsClose = false;
                        return;
                    }

                    var version = data.Split(new string[] { "code=" }, StringSplitOptions.None)[1]
                        .Split(new string[] { "[url]" }, StringSplitOptions.None);
                    downver = version[0].Trim();
                }

                ExePath = Application.StartupPath + @"\";

                var url = data.Split(new string[] { "ExeFile=" }, StringSplitOptions.None)[1]
                      .Split(new string[] { "[urlupdate]" }, StringSplitOptions.None);
                ExeFile = url[0].Trim();

                var codeupdate = data.Split(new string[] { "codeupdate=" }, StringSplitOptions.None)[1]
                    .Split(new string[] { "[setupfile]" }, StringSplitOptions.None)[0].Trim();
                var fileupdate = data.Split(new string[] { "ExeFileupdate=" }, StringSplitOptions.None)[1]
                    .Split(new string[] { "[updatever]" }, StringSplitOptions.None)[0].Trim();

                var exefile = data.Split(new string[] { "setupname=" }, StringSplitOptions.None)[1]
                    .Split(new string[] { "[file]" }, StringSplitOptions.None)[0].Trim();


                var fv = FileVersionInfo.GetVersionInfo(ExePath + fileupdate);
                if (!codeupdate.Equals(fv.FileVersion))
                {
                    FileList = exefile;
                    IsDown = false;
                    btnUpdate_Click_proc();
                }
                else
                {
                    FirstCheck();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                IsClose = false;
            }
        }



        /// <summary>
        /// Same server parse as FirstCheck_setupfile. If the local program exists and its
        /// FileVersion equals downver, it is started and nothing is downloaded; otherwise the
        /// archive list after "[file]" is downloaded.
        /// </summary>
        void FirstCheck()
        {

            try
            {
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

                string data = "";

                using (WebClient web = new WebClient())


                using (System.IO.StreamReader reader = new System.IO.StreamReader(web.OpenRead($"{GV_UPGRADE_URL}{File0}")))
                {
                    data = reader.ReadToEnd();

                    if (!data.Contains("code="))
                    {
                        MessageBox.Show($"서버Url error  : {GV_UPGRADE_URL}{File0}");
                        IsClose = false;
                        return;
                    }

                    var version = data.Split(new string[] { "code=" }, StringSplitOptions.None)[1]
                        .Split(new string[] { "[url]" }, StringSplitOptions.None);
                    downver = version[0].Trim();
                }

                ExePath = Application.StartupPath + @"\";

                var url = data.Split(new string[] { "ExeFile=" }, StringSplitOptions.None)[1]
                      .Split(new string[] { "[urlupdate]" }, StringSplitOptions.None);
                ExeFile = url[0].Trim();

                var codeupdate = data.Split(new string[] { "codeupdate=" }, StringSplitOptions.None)[1]
                    .Split(new string[] { "[setupfile]" }, StringSplitOptions.None)[0].Trim();
                var fileupdate = data.Split(new string[] { "ExeFileupdate=" }, StringSplitOptions.None)[1]
                    .Split(new string[] { "[updatever]" }, StringSplitOptions.None)[0].Trim();



                if (File.Exists(ExePath + ExeFile))
                {
                    var fv = FileVersionInfo.GetVersionInfo(ExePath + ExeFile);
                    if (downver.Equals(fv.FileVersion))
                    {
                        IsClose = false;
                        Process.Start(ExePath + ExeFile);
                    }
                    else
                    {
                        // Takes the text between the first and second "name=" after "[file]"; e.g.
                        // "[file]name=A.zip,B.zip" gives FileList "A.zip,B.zip".
                        var lv = data.Split(new string[] { "[file]" }, StringSplitOptions.None)[1]
                             .Split(new string[] { "name=" }, StringSplitOptions.None);
                        FileList = lv[1].Trim();

                        IsDown = true;
                        btnUpdate_Click_proc();
                    }
                }
                else
                {
                    var lv = data.Split(new string[] { "[file]" }, StringSplitOptions.None)[1]
                             .Split(new string[] { "name=" }, StringSplitOptions.None);
                    FileList = lv[1].Trim();

                    IsDown = true;
                    btnUpdate_Click_proc();
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
                IsClose = false;
            }
        }

        /// <summary>
        /// Downloads are only started here, not awaited; the 300 ms delay spaces out the requests,
        /// and completion order is decided by the callbacks.
        /// </summary>
        private void btnUpdate_Click_proc()
        {
            downcnt = 0;

            var arrfile = FileList.Split(new string[] { "," }, StringSplitOptions.None);
            maxcnt = arrfile.Length;
            if (arrfile.Length >= 1)
            {
                for (int i = 0; i < arrfile.Length; i++)
                {
                    btnUpdate_Do(arrfile[i]);
                    Util.Delay(300);
                }
            }
        }

        /// <summary>
        /// Returns true once the async download has started, not when it has finished; a path
        /// escaping ExePath or a start failure shows a message and ends the wait.
        /// </summary>
        public bool btnUpdate_Do(string file)
        {
            bool result = false;
            try
            {
                using (var fileDownloader = new WebClient())
                {
                    string destinationFilePath = Path.Combine(ExePath, file);
                    if (!IsInsideFolder(ExePath, destinationFilePath))
                    {
                        throw new IOException("파일 경로가 설치 폴더를 벗어납니다 : " + file);
                    }

                    fileDownloader.QueryString.Add("file", file); //이벤트 발생시 파일명 구하기 위해 필요
                    fileDownloader.DownloadProgressChanged += fileDownloader_DownloadProgressChanged;
                    fileDownloader.DownloadFileCompleted += fileDownloader_DownloadFileCompleted;
                    fileDownloader.DownloadFileAsync(new Uri(GV_UPGRADE_URL + file), destinationFilePath, destinationFilePath);
                    result = true;

                }
            }
            catch (Exception ex)
            {
                result = false;
                MessageBox.Show("오류 : " + ex.Message);
                IsClose = false;
            }

            return result;

        }

        /// <summary>
        /// The destination folder is the file name minus its last four characters, e.g.
        /// "ServerBinA.zip" extracts into ExePath\ServerBinA. A name containing ".exe" is run as an
        /// installer instead, and extraction and counting are skipped.
        /// </summary>
        void fileDownloader_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            string file = ((WebClient)sender).QueryString["file"];
            string zipfile = ExePath + file;
            string destPath = ExePath + file.Substring(0, file.Length - 4);
            if (e.Error != null)
            {
                MessageBox.Show("오류 : " + e.Error.Message);
                IsClose = false;
                return;
            }
            if (file.Contains(".exe"))
            {
                MessageBox.Show("업데이트할자료가 있습니다.프로그램을 다시 설치 합니다!");
                Process.Start(ExePath + file);
                IsClose = false;
                return;
            }

            ExtractZipByIonic(zipfile, destPath);
        }

        /// <summary>
        /// Extracts every entry, then counts one finished archive. When the count reaches maxcnt,
        /// Launch_Exe runs. Any failure shows a message and ends the wait without launching.
        /// </summary>
        public void ExtractZipByIonic(string zipPath, string destinationPath)
        {
            try
            {
                if (!Directory.Exists(destinationPath))
                {
                    Directory.CreateDirectory(destinationPath);
                }

                using (ZipFile zip = new ZipFile(zipPath))
                {
                    for (int count = 0; count < zip.Entries.Count; count++)
                    {
                        ZipEntry entry = zip[count];
                        // Entry names are turned back into their raw bytes through code page 437
                        // and decoded as EUC-KR, so Korean names stored in the legacy encoding
                        // come out readable.
                        byte[] nameBytes = Encoding.GetEncoding("IBM437").GetBytes(zip[count].FileName);

                        string fileName = Encoding.GetEncoding("euc-kr").GetString(nameBytes);
                        // The check runs on the re-decoded name, because that name is what gets
                        // written to disk.
                        if (!IsInsideFolder(destinationPath, Path.Combine(destinationPath, fileName)))
                        {
                            throw new IOException("압축 항목 경로가 대상 폴더를 벗어납니다 : " + fileName);
                        }
                        zip[count].FileName = fileName;
                        // The existing file is deleted first, and extraction also overwrites
                        // silently.
                        if (File.Exists(destinationPath + "\\" + fileName))
                        {
                            File.Delete(destinationPath + "\\" + fileName);
                        }
                        entry.Extract(destinationPath, ExtractExistingFileAction.OverwriteSilently);
                    }
                }

                downcnt++;
                if (downcnt.Equals(maxcnt))
                {
                    Launch_Exe();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message + "\r\n압축 해제 실패");
                IsClose = false;
            }
        }

        void fileDownloader_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Both paths are made absolute, and the root gets a trailing separator so "C:\App" does
        /// not accept "C:\AppX\f". The second clause accepts the base folder itself, e.g. "C:\App"
        /// against root "C:\App\".
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string root = Path.GetFullPath(baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                root += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase)
                || string.Equals(full + Path.DirectorySeparatorChar, root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Starts the program only when its FileVersion equals downver. IsClose is cleared at the
        /// end in every case, so the constructor's loop ends even without a launch.
        /// </summary>
        private void Launch_Exe()
        {
            if (File.Exists(ExePath + ExeFile))
            {
                var fv = FileVersionInfo.GetVersionInfo(ExePath + ExeFile);
                if (downver.Equals(fv.FileVersion))
                {
                    Process.Start(ExePath + ExeFile);
                    IsClose = false;
                }
            }
            else
            {
                if (IsDown)
                {
                    var fv = FileVersionInfo.GetVersionInfo(ExePath + ExeFile);
                    if (downver.Equals(fv.FileVersion))
                    {
                        Process.Start(ExePath + ExeFile);
                        IsClose = false;
                    }
                }
            }
            IsClose = false;
        }

        /// <summary>
        /// The updater's own process name is among those killed, so the current process is excluded
        /// by Id.
        /// </summary>
        public void kill_process_do(string exename)
        {
            Process[] allProcess = Process.GetProcessesByName(exename);

            if (allProcess.Length > 0)
            {
                Process curProcess = Process.GetCurrentProcess();
                foreach (Process p in allProcess)
                {
                    if (p.Id != curProcess.Id)
                    {
                        p.Kill();
                    }
                }
            }
        }

        /// <summary>
        /// 중복 실행 프로세스 확인
        /// </summary>
        public bool isduplicate_exe(string exename)
        {
            bool result = false;

            Process[] allProcess = Process.GetProcessesByName(exename);

            if (allProcess.Length > 0)
            {
                Process curProcess = Process.GetCurrentProcess();

                foreach (Process p in allProcess)
                {
                    if (p.Id != curProcess.Id)
                    {
                        result = true;
                        return result;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Stores the startup folder under HKCU\Software\UpdateTORNEVEL3 as "path"; registry errors
        /// are ignored, and proc_delete runs either way.
        /// </summary>
        public void register_path()
        {
            string ExePath_ = Application.StartupPath + @"\";
            try
            {
                using (var sw = Registry.CurrentUser.CreateSubKey("Software"))
                using (var ret = sw.CreateSubKey("UpdateTORNEVEL3"))
                    ret.SetValue("path", ExePath_); //key에 UpdateDpErp패스 입력
            }
            catch (Exception)
            {

            }

            proc_delete(ExePath_);

        }

        /// <summary>
        /// Deletes ServerBinA.zip and ReadExcel.zip from the given folder when present; files that
        /// do not exist are skipped.
        /// </summary>
        public void proc_delete(string ExePath_)
        {
            string file;
            file = ExePath_ + @"ServerBinA.zip";
            if (System.IO.File.Exists(file))
                System.IO.File.Delete(file);

            file = ExePath_ + @"ReadExcel.zip";
            if (System.IO.File.Exists(file))
                System.IO.File.Delete(file);

        }


        /// <summary>
        /// Returns true only if the connectivity page returns its exact expected text and the probe
        /// host's first DNS address equals the fixed literal; any exception counts as offline.
        /// </summary>
        public bool IsInternetConnected()
        {
            try
            {
                using (var client = new WebClient())
                {
                    var response = client.DownloadString("http://www.msftncsi.com/ncsi.txt");

                    if (response != "Microsoft NCSI")
                    {
                        return false;
                    }
                }
                //Check if can get address
                var dnsResponse = Dns.GetHostEntry("dns.msftncsi.com");

                if (dnsResponse.AddressList.Count() < 0)
                {
                    return false;
                }

                if (dnsResponse.AddressList[0].ToString() != "131.107.255.255")
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

    }
}
