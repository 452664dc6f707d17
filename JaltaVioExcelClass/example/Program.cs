/*
 * Does the host's part for one report: points both host paths at the start-up folder, creates its
 * Excel, PDFDay and Save folders, fetches rows through dbconn, runs an ExcelSpire report in PDF
 * mode, then writes report.InputFilePDF to the console.
 */
using System;
using System.IO;
using System.Windows.Forms;
using JaltaVio;
using JaltaVio.ExcelClass;

namespace JaltaVioExample
{
    /// <summary>
    /// 예제: 호스트가 하는 일만 한다. 폴더를 정해 만들고, dbconn 으로 행을 가져와
    /// 총계정원장을 PDF 모드로 만들어 보기 창(FormPDF)에 띄운다.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // FSMain.execelpath is computed from the default ExePath when FSMain initialises, and
            // these assignments do not recompute it.
            FSMain.ExePath = Application.StartupPath + "\\";
            FSMain.ExePathBinA = Application.StartupPath + "\\";
            string saveFolder = FSMain.ExePath + "Save";
            foreach (string dir in new[] { "Excel", "PDFDay", "Save" })
            {
                Directory.CreateDirectory(FSMain.ExePath + dir);
            }

            dbconn con = new dbconn("");
            ExcelSpire report = new ExcelSpire
            {
                Title = "총계정원장",
                pdf__ = "PDF",
                pdfshow = true,
                SaveFolder = saveFolder,
                skiprow = 20,
                FKisu = "12",
                Fdate = "2024-03-01",
                Sdate = "2024-03-31",
                ds = con.SP_FA_TS("2024", "03"),
            };
            report.SP_FA_TS("2024");
            Console.WriteLine(report.InputFilePDF);
        }
    }
}
