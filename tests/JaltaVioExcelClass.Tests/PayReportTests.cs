using System;
using System.Data;
using System.IO;
using System.Linq;
using JaltaVio;
using Xunit;

// 인사, 급여 보고서: 대체품에서 dbconn 으로 가져온 행(ds, 항목 이름은 ds0)으로, 엑셀 모드와 PDF 모드 모두.
public class PayReportTests
{
    /// <summary>
    /// Builds numbered column names: prefix "kb" with 3 gives "kb01 kb02 kb03", and with pad false
    /// "ki_time" gives "ki_time1 ki_time2 …".
    /// </summary>
    static string Seq(string prefix, int n, bool pad = true) =>
        string.Join(" ", Enumerable.Range(1, n).Select(i => prefix + (pad ? i.ToString("00") : i.ToString())));

    static readonly string PayColumns = "fcomp emp_cd emp_nm tel jumin jikkb dt_ipsa tae_taejik_dt knmu_jangso knro_type1 payment div_tae upmu_desc addr bankname kaebun knmu_ilsu sikb kbhap konghap silpay wolkb "
        + Seq("kb", 16) + " " + Seq("kong", 16) + " " + Seq("kba", 16) + " " + Seq("ki_time", 7, false);

    /// 사원 n 의 행: 글자 칸은 이름을 딴 값, 금액 칸은 n*100
    static string[] Employee(int n) => PayColumns.Split(' ').Select(c =>
        c == "fcomp" ? "K1" : c == "emp_cd" ? "E" + n : c == "emp_nm" ? "사원" + n : c == "tel" ? "010-" + n
        : c == "dt_ipsa" ? "2020-01-1" + n : c == "tae_taejik_dt" ? "" : c == "jumin" ? "90010" + n + "-1"
        : new[] { "jikkb", "knmu_jangso", "knro_type1", "payment", "div_tae", "upmu_desc", "addr", "bankname", "kaebun" }.Contains(c) ? c + n
        : (n * 100).ToString()).ToArray();

    /// edit 는 표에 넣기 전에 행을 고친다
    static DataSet Pay(int employees, Action<string[][]> edit = null)
    {
        var rows = Enumerable.Range(1, employees).Select(Employee).ToArray();
        edit?.Invoke(rows);
        ReportRun.Table("SP_PAY_LIST1", PayColumns, rows);
        // Reading the rows back through dbconn gives the report the same DataSet shape the
        // application would get.
        return DbconnTests.Db().SP_PAY_LIST1("K1", "2024", "03", "1", "2");
    }

    static DataSet Items()
    {
        string cols = "comp_cd " + Seq("kb", 16) + " " + Seq("kong", 16) + " " + Seq("kbt", 11);
        // The single K1 row gives each item column its own name followed by "명", so a cell showing
        // kong01명 proves which item column was read.
        ReportRun.Table("dq_payitem", cols, cols.Split(' ').Select(c => c == "comp_cd" ? "K1" : c + "명").ToArray());
        return DbconnTests.Db().SELECT_dp_payitem("K1");
    }

    /// <summary>
    /// Every payroll report reads the company name, year and month from these fields, besides the
    /// row sets.
    /// </summary>
    static void Company(JaltaVio.ExcelClass.ExcelSpire r, DataSet ds, DataSet ds0)
    {
        r.ds = ds; r.ds0 = ds0; r.COMP = "회사"; r.YE = "2024"; r.MO = "3";
    }

    [Fact]
    public void EmployeeListBreaksPages()
    {
        ReportRun.Table("CM_EMP", "EMP_CD EMP_NM PSTN HOME_TEL HP_TEL SITE_CD USER_ID GRT SEL_CHK",
            new[] { "E1", "가", "과장", "02-1", "010-1", "S1", "u1", "A", "1" }, new[] { "E2", "나", "대리", "02-2", "010-2", "S1", "u2", "B", "1" },
            new[] { "E3", "다", "사원", "02-3", "010-3", "S2", "u3", "C", "1" });
        var ds = DbconnTests.Db().SELECT_EM_EMP("E1", "E9", "1");
        // Three employees with skiprow 3 fill two sheets. The second sheet's name carries FKisu
        // "x", and its row 6 holds the third employee.
        var (excel, pdf) = ReportRun.Both("사원정보", 3, r => { r.ds = ds; r.FKisu = "x"; r.Fdate = "2024-03-01"; }, r => r.SP_CM_EMP("E1"));
        Assert.Equal(new[] { "사원정보_1", "사원정보_x_2" }, excel.Sheets());
        Assert.Equal("대리", excel.Cell(1, "C7"));
        Assert.Equal("다", excel.Cell(2, "B6"));
        Assert.Equal(2, pdf.PdfPages("E1"));
    }

    [Fact]
    public void WageLedgerRestoresFormatBelowTheLastBlock()
    {
        var ds = Pay(3); var ds0 = Items();
        // E2 is passed as left out, so 사원1 and 사원3 each get a sheet after the format sheet. The
        // last sheet holds the totals: Q10 shows 400, which is 100 + 300.
        var (excel, pdf) = ReportRun.Both("임금대장", 2, r => Company(r, ds, ds0), r => r.SP_RPT_LIST1("2024-03", "2024-03-25", new[] { "E2" }, "급여"));
        Assert.Equal(new[] { "서식", "임금대장_1", "임금대장_2", "임금대장_3" }, excel.Sheets());
        Assert.Equal("임금대장 2024년 3월", excel.Cell(2, "A1"));
        // The pay date is passed as 2024-03-25, but the sheet shows the 25th of the following
        // month.
        Assert.Equal("급여지급일:2024년 04월 25일", excel.Cell(2, "O3"));
        // The hire date 2020-01-11 is written with dots instead of dashes.
        Assert.Equal("2020.01.11", excel.Cell(2, "C10"));
        Assert.Equal("사원3", excel.Cell(3, "B10"));
        // 사원3 is numbered 2 because the left-out employee is not counted.
        Assert.Equal("2", excel.Cell(3, "A10"));
        Assert.Equal("400", excel.Cell(4, "Q10"));
        // 마지막 묶음 아래로 지운 만큼의 행은 둘째 시트에서 서식을 되찾고 11 포인트가 된다
        using (var p = excel.Saved())
            Assert.All(new[] { 14, 15, 16, 17 }, r => Assert.Equal(11d, p.Workbook.Worksheets[4].Row(r).Height));
        Assert.Equal(3, pdf.PdfPages("2024-03"));
        var bonus = new ReportRun("임금대장", "EXCEL", 2);
        Company(bonus.Report, ds, ds0);
        // An empty list leaves nobody out, and "상여" switches the title and date label. Three
        // employee sheets follow, and the fifth sheet's Q10 holds 600, which is 100 + 200 + 300.
        bonus.Report.SP_RPT_LIST1("2024-03", "2024-03-25", new string[0], "상여");
        Assert.Equal("상여대장 2024년 3월", bonus.Cell(2, "A1"));
        Assert.Equal("상여지급일:2024년 04월 25일", bonus.Cell(2, "O3"));
        Assert.Equal("사원2", bonus.Cell(3, "B10"));
        Assert.Equal("600", bonus.Cell(5, "Q10"));
    }

    [Fact]
    public void PaySlipsGoToEachEmployee()
    {
        // 사원1 은 월급제, 사원3 은 시급제
        int type = Array.IndexOf(PayColumns.Split(' '), "knro_type1");
        var ds = Pay(3, rows => { rows[0][type] = "월급제"; rows[2][type] = "시급제"; }); var ds0 = Items();
        // The folder is created inside the report action, because only by then has the PDF run's
        // constructor pointed FSMain.ExePath at its own temp folder. One PDF per employee, except
        // E2, is written there, named by employee name, phone, label and month.
        var (excel, pdf) = ReportRun.Both("급여", 3, r => Company(r, ds, ds0), r => { Directory.CreateDirectory(FSMain.ExePath + "급여배포"); r.SP_RPT_KB_LIST1("2024-03", "2024-03-25", new[] { "E2" }); });
        Assert.Equal(new[] { "사원1_010-1_급여_2024-03.PDF", "사원3_010-3_급여_2024-03.PDF" },
            Directory.GetFiles(Path.Combine(pdf.Dir, "급여배포")).Select(Path.GetFileName).OrderBy(n => n));
        Assert.Equal(2, pdf.PdfPages("2024-03"));
        Assert.Equal(new[] { "사원1_010-1_급여_2024-03", "사원3_010-3_급여_2024-03" }, excel.Sheets());
        Assert.Equal("kong01명", excel.Cell(1, "E7"));
        Assert.Equal("2024년 04월 25일", excel.Cell(1, "G4"));
        // 시트마다 제 사원의 명세서이고, 시급제 명세서에 월급제 사원의 B12 가 남지 않는다
        Assert.Equal("사원1", excel.Cell(1, "B4"));
        // The monthly-wage employee's B12 shows 100.0, while the hourly employee's sheet must
        // leave it blank rather than keep the value from the previous sheet.
        Assert.Equal("100.0", excel.Cell(1, "B12"));
        Assert.Equal("사원3", excel.Cell(2, "B4"));
        Assert.Equal("300.0", excel.Cell(2, "B7"));
        Assert.Equal("", excel.Cell(2, "B12"));
    }

    [Fact]
    public void PayLedgerWritesEachEmployee()
    {
        var ds = Pay(3); var ds0 = Items();
        // Both included employees share one sheet in blocks 23 rows apart: 사원1 starts at D3 and
        // 사원3 at D26.
        var (excel, pdf) = ReportRun.Both("급여대장", 3, r => Company(r, ds, ds0), r => r.SP_RPT_KB_LIST2("2024-03", "2024-03-25", new[] { "E2" }));
        Assert.Equal(new[] { "급여대장_1" }, excel.Sheets());
        Assert.Equal("사원1", excel.Cell(1, "D3"));
        Assert.Equal("kbt11명", excel.Cell(1, "H12"));
        Assert.Equal("사원3", excel.Cell(1, "D26"));
        Assert.Equal("300", excel.Cell(1, "H42"));
        Assert.Equal(1, pdf.PdfPages("2024-03"));
    }

    [Fact]
    public void TransferListBreaksPages()
    {
        var ds = Pay(3);
        // All three employees are included here. The second sheet carries the company name and, in
        // E5, the total 600.
        var (excel, pdf) = ReportRun.Both("급여이체명세", 3, r => Company(r, ds, null), r => r.RptKBList3("2024-03", "2024-03-25"));
        Assert.Equal(new[] { "급여이체명세_1", "급여이체명세_2" }, excel.Sheets());
        Assert.Equal("입금년월: 2024년 3월", excel.Cell(1, "E2"));
        Assert.Equal("kaebun2", excel.Cell(1, "D5"));
        Assert.Equal("회사", excel.Cell(2, "A2"));
        Assert.Equal("600", excel.Cell(2, "E5"));
        Assert.Equal(2, pdf.PdfPages("2024-03"));
    }

    [Fact]
    public void PersonnelListBreaksPages()
    {
        var ds = Pay(3);
        var (excel, pdf) = ReportRun.Both("인사기록", 3, r => Company(r, ds, null), r => r.SP_EMP_LIST1("2024-03", "2024-03-25"));
        Assert.Equal(new[] { "인사기록_1", "인사기록_2" }, excel.Sheets());
        Assert.Equal("addr2", excel.Cell(1, "D6"));
        Assert.Equal("회사", excel.Cell(2, "A2"));
        Assert.Equal("upmu_desc3", excel.Cell(2, "M5"));
        Assert.Equal(2, pdf.PdfPages("2024-03"));
    }

    [Fact]
    public void LeaveSettlementBreaksPages()
    {
        // Each row holds years of service in ye, a daily allowance in tong, and days used, all put
        // in A01.
        string cols = "fcomp emp_nm dt_ipsa gisan ye " + Seq("A", 12) + " tong";
        // 사용 일수는 1월 칸에 모두 둔다
        string[] Emp(string nm, string ye, string tong, string used) => cols.Split(' ').Select(c => c == "fcomp" ? "K1" : c == "emp_nm" ? nm : c == "ye" ? ye
            : c == "tong" ? tong : c == "A01" ? used : c.StartsWith("A") ? "0" : "2020-01-01").ToArray();
        ReportRun.Table("SP_year_HYUQ", cols, Emp("가", "5", "100000", "12"), Emp("나", "0.5", "50000", "0"), Emp("다", "1", "80000", "24"),
            Emp("라", "4", "50000", "10.5"), Emp("마", "25", "120000", "20"));
        var ds = DbconnTests.Db().SP_PAY_HYU("K1", "2024-01-01", "2024-12-31", "1");
        var (excel, pdf) = ReportRun.Both("휴가정산", 3, r => Company(r, ds, null), r => r.SP_RPT_HYU1("2024", "2024-12-31"));
        Assert.Equal(new[] { "휴가정산_1", "휴가정산_2", "휴가정산_3" }, excel.Sheets());
        Assert.Equal("2024년도 유급휴가 사용대장", excel.Cell(2, "A1"));
        // Five years of service gives 17 days; with 12 used, 5 days remain, and X6 holds 5 ×
        // 100000 = 500000.
        Assert.Equal("17", excel.Cell(1, "H6"));
        Assert.Equal("500000", excel.Cell(1, "X6"));
        // One year gives 15 days; with 24 used the balance is −9, so a negative remainder is
        // printed as it is.
        Assert.Equal("-9", excel.Cell(2, "V6"));
        // 4년은 16일(2년마다 하루, 끝수는 버림), 25년은 25일 상한이 남은 일수와 수당에도 걸린다
        Assert.Equal("16", excel.Cell(2, "H7"));
        // 반차는 반올림하지 않는다: 16일 중 10.5일을 쓰면 5.5일이 남는다
        Assert.Equal("5.5", excel.Cell(2, "V7"));
        Assert.Equal("5", excel.Cell(3, "V6"));
        // The asserted total 655000 equals 500000 − 720000 + 275000 + 600000, the values from the
        // other four rows.
        Assert.Equal("655000", excel.Cell(3, "X7"));
        Assert.Equal(3, pdf.PdfPages("2024"));
    }
}
