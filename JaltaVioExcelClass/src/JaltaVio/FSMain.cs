using System.Windows.Forms;

namespace JaltaVio
{
    /// <summary>
    /// 본 프로그램(호스트)이 정하는 폴더들과 바쁨 상태
    /// </summary>
    static class FSMain
    {
        /// 설치 폴더(끝에 구분자): ReadExcel\, Excel\, PDFDay\, 급여배포\ 가 있다
        public static string ExePath = Application.StartupPath + "\\";
        /// config.ini 가 있는 폴더(끝에 구분자)
        public static string ExePathBinA = Application.StartupPath + "\\";
        /// 엑셀 출력 폴더
        public static string execelpath = ExePath + "Excel\\";

        /// 뷰어나 엑셀이 열리기 전에 호스트의 바쁨 상태(대기 커서)를 끝낸다
        public static void StopForm()
        {
            Cursor.Current = Cursors.Default;
        }
    }
}
