/*
 * Prepares one report run the way the host would. It gives each run a fresh temp folder holding
 * ReadExcel (copied templates), Excel, PDFDay and Save, and points FSMain.ExePath and ExePathBinA
 * at that folder. Because those are static, the most recently constructed run decides where every
 * report reads and writes. Both therefore finishes the Excel run before constructing the PDF one.
 * The other members read results back: the workbook saved under Excel, and the PDF named by title
 * and work id under Save.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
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
        // Templates come from the ReadExcel folder next to the test binaries, so each run works on
        // its own copies.
        foreach (var f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReadExcel")))
            File.Copy(f, Path.Combine(Dir, "ReadExcel", Path.GetFileName(f)));
        FSMain.ExePath = Dir + "/";
        FSMain.ExePathBinA = Dir + "/";
        SaveFolder = Path.Combine(Dir, "Save");
        // ShowExcel is off so no Excel window is opened during the test.
        Report = new ExcelSpire { Title = title, pdf__ = mode, skiprow = skiprow, SaveFolder = SaveFolder, ShowExcel = false };
    }

    /// 대체품에 표 하나를 새로 만들고 행을 넣는다: columns 는 "a b c", 행은 값 배열
    public static void Table(string name, string columns, params string[][] rows)
    {
        // Columns are left untyped and every value is inserted as a quoted string, with single
        // quotes doubled. A null element becomes SQL null, so empty cells and missing cells can
        // both be tested.
        var cols = columns.Split(' ');
        string sql = $"drop table if exists {name}; create table {name}({string.Join(", ", cols)});";
        foreach (var r in rows)
            sql += $"insert into {name} values({string.Join(", ", r.Select(v => v == null ? "null" : "'" + v.Replace("'", "''") + "'"))});";
        DbconnTests.Sql(sql);
    }

    /// 같은 행들로 보고서를 엑셀 모드와 PDF 모드로 한 번씩 돌린다
    public static (ReportRun excel, ReportRun pdf) Both(string title, int skiprow, Action<ExcelSpire> setup, Action<ExcelSpire> report)
    {
        // The Excel run is completed before the PDF run is constructed, because constructing a run
        // redirects the static paths to its own folder.
        var excel = new ReportRun(title, "EXCEL", skiprow);
        setup(excel.Report);
        report(excel.Report);
        var pdf = new ReportRun(title, "PDF", skiprow);
        setup(pdf.Report);
        report(pdf.Report);
        return (excel, pdf);
    }

    /// <summary>
    /// The package is not disposed here; each caller wraps it in using.
    /// </summary>
    public ExcelPackage Saved() => new ExcelPackage(new FileInfo(Path.Combine(Dir, "Excel", Report.Title + ".xlsx")));

    public string[] Sheets()
    {
        using (var p = Saved()) return p.Workbook.Worksheets.Select(w => w.Name).ToArray();
    }

    /// 저장된 통합문서의 sheet 번째(1부터) 시트의 셀 글자
    public string Cell(int sheet, string address)
    {
        // Text gives the cell's formatted text, so numbers are compared as they appear, for
        // example "100.0".
        using (var p = Saved()) return p.Workbook.Worksheets[sheet].Cells[address].Text;
    }

    public int PdfPages(string workid)
    {
        // The PDF name is the title, an underscore and the work id the report was called with.
        // Reports that make several PDFs are checked through this one merged file.
        var reader = new PdfReader(Path.Combine(SaveFolder, Report.Title + "_" + workid + ".PDF"));
        int n = reader.NumberOfPages;
        reader.Close();
        return n;
    }
}
