using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

namespace UpdateTORNEVEL3
{
    internal static class LogHelper
    {
        private static string _logPath;
        private static readonly object _lock = new object();
        private static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");

        public static void Init(string exePath)
        {
            try
            {
                // 로그 파일을 실행 폴더(UpdateTORNEVEL3.exe가 있는 폴더)에 생성
                _logPath = Path.Combine(exePath ?? AppDomain.CurrentDomain.BaseDirectory, "UpdateLog.txt");
                // 시작 알림(옵션)
                SafeWrite($"[{Now}] ==== Logger initialized. Path={_logPath} ====");
            }
            catch { /* 로깅 자체 실패는 무시 */ }
        }

        /// <summary>
        /// 전역 예외 후킹: UI 스레드 / 비-UI 스레드 모두 잡기
        /// </summary>
        public static void HookGlobalHandlers()
        {
            // UI 스레드 예외
            Application.ThreadException += (s, e) =>
            {
                Log("Global.ThreadException", $"Unhandled UI thread exception", e.Exception, showMessageBox: true);
            };

            // 비-UI 스레드 예외 (다운로드, 압축해제 쓰레드 등)
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
            {
                // ExceptionObject need not be an Exception; then ex is null and only the message
                // is logged.
                var ex = e.ExceptionObject as Exception;
                Log("Global.UnhandledException", "Unhandled non-UI exception", ex, showMessageBox: true);
            };
        }

        /// <summary>
        /// 단계별 진입 로그(함수 시작)
        /// </summary>
        public static void LogEnter(string where, string extra = null)
        {
            // A null extra leaves just "ENTER ".
            Log(where, $"ENTER {extra}");
        }

        /// <summary>
        /// 단계별 종료 로그(함수 종료)
        /// </summary>
        public static void LogLeave(string where, string extra = null)
        {
            Log(where, $"LEAVE {extra}");
        }

        /// <summary>
        /// 예외/메시지 로깅 (필요 시 MessageBox로도 표시)
        /// </summary>
        public static void Log(string where, string message, Exception ex = null, bool showMessageBox = false)
        {
            var sb = new StringBuilder();
            sb.Append($"[{Now}] [{where}] {message}");
            if (ex != null)
            {
                sb.AppendLine();
                sb.Append($"EX: {ex.GetType().Name}: {ex.Message}");
                sb.AppendLine();
                sb.Append(ex.StackTrace);
            }

            // The entry is written before the message box, so it is kept even if the box fails or
            // blocks.
            SafeWrite(sb.ToString());

            if (showMessageBox)
            {
                try
                {
                    MessageBox.Show(
                        $"{where}\r\n{message}\r\n\r\n{ex?.GetType().Name}: {ex?.Message}",
                        "UpdateTORNEVEL3 - Error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch { /* UI 실패는 무시 */ }
            }
        }

        private static void SafeWrite(string line)
        {
            // Falls back to the app base folder when Init was never called, so logging before Init
            // still reaches a file.
            if (string.IsNullOrWhiteSpace(_logPath))
            {
                _logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateLog.txt");
            }

            // Appends from the UI thread and worker threads go through one lock, so each entry is
            // written whole and never mixed with another.
            lock (_lock)
            {
                try
                {
                    // BOM 포함(기본) 한글도 OK
                    File.AppendAllText(_logPath, line + Environment.NewLine, Encoding.UTF8);
                }
                catch
                {
                    // 파일 쓰기 실패는 무시
                }
            }
        }
    }
}
