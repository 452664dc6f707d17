using System;
using System.Data;
using System.IO;
using iTextSharp.text.pdf;
using JaltaVio;
using JaltaVio.ExcelClass;
using OfficeOpenXml;

// 보고서 시험 도우미: 호스트처럼 설치 폴더(ReadExcel, Excel, PDFDay)와 저장 폴더를 만들고 보고서를 준비한다.
sealed class ReportRun
{
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "rpt-" + Guid.NewGuid().ToString("N"));
    public readonly string SaveFolder;
    public readonly ExcelSpire Report;

    public ReportRun(string title, string mode, int skiprow)
    {
        foreach (var d in new[] { "ReadExcel", "Excel", "PDFDay", "Save" })
            Directory.CreateDirectory(Path.Combine(Dir, d));
        foreach (var f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReadExcel")))
            File.Copy(f, Path.Combine(Dir, "ReadExcel", Path.GetFileName(f)));
        FSMain.ExePath = Dir + "/";
        FSMain.ExePathBinA = Dir + "/";
        SaveFolder = Path.Combine(Dir, "Save");
        Report = new ExcelSpire { Title = title, pdf__ = mode, skiprow = skiprow, SaveFolder = SaveFolder, ShowExcel = false };
    }

    public static DataSet Rows(string[] columns, params object[][] rows)
    {
        var t = new DataTable();
        foreach (var c in columns) t.Columns.Add(c);
        foreach (var r in rows) t.Rows.Add(r);
        var ds = new DataSet();
        ds.Tables.Add(t);
        return ds;
    }

    public ExcelPackage Saved() => new ExcelPackage(new FileInfo(Path.Combine(Dir, "Excel", Report.Title + ".xlsx")));

    public int PdfPages(string workid)
    {
        var reader = new PdfReader(Path.Combine(SaveFolder, Report.Title + "_" + workid + ".PDF"));
        int n = reader.NumberOfPages;
        reader.Close();
        return n;
    }
}
