/*
 * Each test registers rows for one procedure name with the static ReportRun.Table, usually fetches
 * them into a DataSet through Fetch, then runs one report through ReportRun.Both, which gives an
 * Excel-mode run and a PDF-mode run of the same setup. Assertions read sheet names ending in a
 * running number, cells of a sheet counted from 1, and the page count of the merged PDF named by
 * the key the report was called with. DailyReportPerDay shows the report itself reading the
 * registered rows, so tests run one at a time to keep each test's rows its own.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using JaltaVio;
using JaltaVio.ExcelClass;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 회계 보고서: 대체품에서 dbconn 으로 가져온 행으로, 엑셀 모드와 PDF 모드 모두 여러 쪽을 만든다.
public class AccountingReportTests
{
    /// <summary>
    /// Gets a dbconn from DbconnTests.Db, sets its procedure name and the March 2024 range, then
    /// lets the test choose which dbconn method to call; the returned DataSet is what the test
    /// hands to the report as ds.
    /// </summary>
    static DataSet Fetch(string proc, Func<dbconn, DataSet> call)
    {
        var db = DbconnTests.Db();
        db.sp_name = proc;
        db.Fdate = "2024-03-01";
        db.Sdate = "2024-03-31";
        return call(db);
    }

    [Fact]
    public void DailyMonthlyBreaksPages()
    {
        ReportRun.Table("SP_FA_DAYMON", "Fdate Debit_Rem Debit Debit_Cash Acnt_Name Credit_Cash Credit Credit_Rem",
            new[] { "2024-03-01", "1000", "200", "100", "현금", "50", "30", "1120" },
            new[] { "2024-03-01", "500", "0", "0", "보통예금", "0", "10", "490" },
            new[] { "2024-03-01", "1500", "200", "100", "<총 계>", "50", "40", "1610" });
        var ds = Fetch("SP_FA_DAYMON", d => d.SP_FA_DAYMON());
        var (excel, pdf) = ReportRun.Both("일월계표", 3, r => r.ds = ds, r => r.SP_FA_DAYMON("2024-03-01"));
        Assert.Equal(new[] { "일월계표_2024-03-01_1", "일월계표_2024-03-01_2" }, excel.Sheets());
        // Debit_Rem 1000 of the first row comes back with a thousands separator; the first sheet
        // holds the two account rows at rows 8 and 9, and the total row moves to row 8 of the
        // second sheet.
        Assert.Equal("1,000", excel.Cell(1, "A8"));
        Assert.Equal("보통예금", excel.Cell(1, "J9"));
        Assert.Equal("<총 계>", excel.Cell(2, "J8"));
        Assert.Equal(2, pdf.PdfPages("2024-03-01"));
    }

    [Fact]
    public void TrialBalanceBreaksPages()
    {
        ReportRun.Table("FA_TS", "TS_Year TS_Month chk TS_acnt_id Debit_Rem Debit Acnt_Name Credit Credit_Rem",
            new[] { "2024", "03", "1", "1", "1,000", "200", "현금", "100", "1,100" },
            new[] { "2024", "03", "1", "2", "500", "0", "보통예금", "50", "450" },
            new[] { "2024", "03", "1", "3", "0", "300", "외상매출금", "0", "300" },
            new[] { "2024", "04", "1", "4", "9", "9", "다음달", "9", "9" });
        var ds = Fetch("", d => d.SP_FA_TS("2024", "03"));
        var (excel, pdf) = ReportRun.Both("총계정원장", 3, r => { r.ds = ds; r.FKisu = "12"; r.Fdate = "2024-03-01"; r.Sdate = "2024-03-31"; }, r => r.SP_FA_TS("2024"));
        Assert.Equal(new[] { "총계정원장_2024-03-01_1", "총계정원장_2024-03-01_2" }, excel.Sheets());
        Assert.Equal("제 12 기 2024-03-01 부터 2024-03-31 까지", excel.Cell(1, "A2"));
        Assert.Equal("현금", excel.Cell(1, "C6"));
        // Debit_Rem was given as "1,000" but this report writes it as plain 1000.
        Assert.Equal("1000", excel.Cell(1, "A6"));
        Assert.Equal("외상매출금", excel.Cell(2, "C6"));
        // The total row sums only the three March rows, Debit_Rem 1000 + 500 + 0 = 1500 and
        // Credit_Rem 1100 + 450 + 300 = 1850, so the April row with its 9s is left out.
        Assert.Equal("1500", excel.Cell(2, "A7"));
        Assert.Equal("1850", excel.Cell(2, "E7"));
        Assert.Equal(2, pdf.PdfPages("2024"));

        // pdfshow: 합친 PDF 가 보기 창에 열린다
        var shown = Boxes.Catch(() => { pdf.Report.pdfshow = true; pdf.Report.SP_FA_TS("2024"); });
        Assert.Equal(new[] { pdf.SaveFolder + "\\총계정원장_2024.PDF (2 pages)" }, shown);
    }

    [Fact]
    public void DailyReportPerDayReadsTheStandIn()
    {
        string cols = "Fdate Debit_Rem Debit Debit_Cash Acnt_Name Credit_Cash Credit Credit_Rem";
        var day = new Func<string, string, string[]>((d, n) => new[] { d, "100", "10", "5", n, "5", "10", "100" });
        ReportRun.Table("SP_FA_DAYMON", cols, day("2024-03-01", "현금"), day("2024-03-01", "예금"), day("2024-03-01", "미수금"), day("2024-03-01", "<총 계>"),
            day("2024-03-03", "현금"), day("2024-03-03", "예금"), day("2024-03-03", "미수금"), day("2024-03-03", "<총 계>"));
        var (excel, pdf) = ReportRun.Both("일보", 4, r => { }, r => r.SP_FA_DAYMON_2("2024-03-01", "2018-01-01", "3"));
        // Sheets are made only for days that have rows: 2024-03-02 has none, so there are two
        // sheets each for the 1st and the 3rd, numbered again from 1 for each day.
        Assert.Equal(new[] { "일보_2024-03-01_1", "일보_2024-03-01_2", "일보_2024-03-03_1", "일보_2024-03-03_2" }, excel.Sheets());
        Assert.Equal("2024-03-01", excel.Cell(2, "C3"));
        Assert.Equal("2024-03-03", excel.Cell(3, "C3"));
        // The third row of 2024-03-03, 미수금, lands in J10 of that day's first sheet, after 현금 in
        // row 8 and 예금 in row 9.
        Assert.Equal("미수금", excel.Cell(3, "J10"));
        Assert.Equal(4, pdf.PdfPages("2024-03-01"));
    }

    [Fact]
    public void IncomeStatementBreaksPages()
    {
        ReportRun.Table("SP_FA_IS_dye", "FMonth Acnt_Name TCT1 TCT2 PCT1 PCT2",
            new[] { "03", "매출", "1000", "2000", "900", "1800" }, new[] { "03", "매출원가", "-400", "-800", "300", "600" },
            new[] { "03", "판매비", "100", "200", "0.5", "1" }, new[] { "04", "다른달", "1", "1", "1", "1" });
        var ds = Fetch("SP_FA_IS_dye", d => d.SP_FA_IS_dye("2024", "03"));
        var (excel, pdf) = ReportRun.Both("손익계산서", 3, r => { r.ds = ds; r.FKisu = "12"; r.JKisu = "11"; r.Fdate = "2024-03-01"; r.CfgFdate1 = "2024-01-01"; r.CfgFdate2 = "2024-03-31"; r.CfgJFdate1 = "2023-01-01"; r.CfgJFdate2 = "2023-03-31"; }, r => r.SP_FA_IS_dye("2024"));
        Assert.Equal(new[] { "손익계산서_12_1", "손익계산서_12_2" }, excel.Sheets());
        Assert.Equal("제 11 기 2023-01-01 부터 2023-03-31 까지", excel.Cell(1, "A3"));
        // Negative amounts (-400) and decimals (0.5) are written as given, and A3 carries the
        // previous period built from JKisu and the CfgJ dates.
        Assert.Equal("-400", excel.Cell(1, "B8"));
        Assert.Equal("0.5", excel.Cell(2, "D7"));
        Assert.Equal(2, pdf.PdfPages("2024"));
    }

    [Fact]
    public void BalanceSheetBreaksPages()
    {
        ReportRun.Table("SP_FA_BS_dye", "FYear Acnt_Name TCT1 TCT2 TCT3 PCT1 PCT2 PCT3",
            new[] { "2024", "자산", "1000", "2000", "3000", "900", "1800", "2700" }, new[] { "2024", "부채", "400", "800", "1200", "300", "600", "900" },
            new[] { "2024", "자본", "600", "1200", "1800", "600", "1200", "1800" }, new[] { "2023", "작년", "1", "1", "1", "1", "1", "1" });
        var ds = Fetch("SP_FA_BS_dye", d => d.SP_FA_BS_dye("2024", "02"));
        var (excel, pdf) = ReportRun.Both("대차대조표", 3, r => { r.ds = ds; r.FKisu = "12"; r.JKisu = "11"; r.Fdate = "2024-02-01"; r.CfgFdate2 = "2024-02-10"; r.CfgJFdate2 = "2023-02-10"; }, r => r.SP_FA_BS_dye("2024"));
        Assert.Equal(new[] { "대차대조표_12_1", "대차대조표_12_2" }, excel.Sheets());
        // The header shows 2024-02-29, the last day of February in this leap year, rather than
        // CfgFdate2 (2024-02-10).
        Assert.Equal("제 12 기 2024-02-29 현재", excel.Cell(2, "A2"));
        Assert.Equal("제 11(전) 기", excel.Cell(2, "E5"));
        // Column D holds TCT3, so D7 of the second sheet is 자본's 1800.
        Assert.Equal("1800", excel.Cell(2, "D7"));
        Assert.Equal(2, pdf.PdfPages("2024"));
    }

    /// <summary>
    /// Shared ledger rows: 현금 and 예금 each begin with an undated 이 월 carry-over row, and 현금 also has
    /// an April row inside the 2024-03-01 to 2024-04-30 range the tests use.
    /// </summary>
    static readonly string[][] Ledger =
    {
        new[] { "101", "현금", "", "이 월", "1", "1000", "0", "" },
        new[] { "101", "현금", "2024-03-02", "매출", "1", "200", "0", "거래처1" },
        new[] { "101", "현금", "2024-03-05", "매입", "1", "0", "50", "거래처2" },
        new[] { "101", "현금", "2024-04-01", "매출", "1", "300", "0", "거래처1" },
        new[] { "102", "예금", "", "이 월", "2", "0", "500", "" },
        new[] { "102", "예금", "2024-03-09", "입금", "2", "0", "100", "거래처3" },
    };

    [Fact]
    public void AccountLedgerPreBreaksPages()
    {
        // 한 줄뿐인 계정(받을어음)도 PDF 에 제 쪽을 가진다
        var oneRow = new[] { "103", "받을어음", "2024-03-07", "입금", "1", "700", "0", "거래처4" };
        // 받을어음 is inserted after the four 현금 rows so that it falls between 현금 and 예금.
        ReportRun.Table("SP_FA_GL", "Acnt_id Acnt_Name Post_date Brif jan Debit Credit CustName", Ledger.Take(4).Append(oneRow).Concat(Ledger.Skip(4)).ToArray());
        var ds = Fetch("SP_FA_GL", d => d.SP_FA_GL("101", "102"));
        var (excel, pdf) = ReportRun.Both("계정별원장", 3, r => { r.ds = ds; r.FKisu = "x"; r.Fdate = "2024-03-01"; r.Sdate = "2024-04-30"; }, r => r.SP_FA_GL_pre("101"));
        // The number after the last underscore keeps counting across accounts: 현금 takes 1 to 3,
        // 받을어음 4, 예금 5 and 6.
        Assert.Equal(new[] { "계정별원장_현금_1", "계정별원장_현금_2", "계정별원장_현금_3", "계정별원장_받을어음_4", "계정별원장_예금_5", "계정별원장_예금_6" }, excel.Sheets());
        // The balance is debit minus credit: 현금 1000 + 200 - 50 + 300 = 1450, and 예금 0 - 500 - 100
        // = -600.
        Assert.Equal("1,450", excel.Cell(2, "F7"));
        Assert.Equal("-600", excel.Cell(5, "F7"));
        Assert.Equal(6, pdf.PdfPages("101"));
    }

    [Fact]
    public void CashBookBreaksPages()
    {
        ReportRun.Table("SP_FA_GL_CASH", "FAcnt_id Acnt_Name Post_date Brif jan Debit Credit CustName", Ledger);
        var ds = Fetch("SP_FA_GL_CASH", d => d.SP_FA_GL_CASH("101", "102"));
        var (excel, pdf) = ReportRun.Both("계정별시산표(현금)", 3, r => { r.ds = ds; r.Fdate = "2024-03-01"; r.Sdate = "2024-04-30"; }, r => r.SP_FA_GL_CASH("101"));
        Assert.Equal(5, excel.Sheets().Length);
        // Daily (일 계) and cumulative (누 계) total lines appear in column B; 1150 is 현금's 1000 + 200
        // - 50.
        Assert.Equal("[ 일     계 ] ", excel.Cell(2, "B6"));
        Assert.Equal("1,150", excel.Cell(3, "F7"));
        Assert.Equal("[ 누     계 ] ", excel.Cell(5, "B7"));
        Assert.Equal("500", excel.Cell(5, "D7"));
        Assert.Equal(5, pdf.PdfPages("101"));
    }

    [Fact]
    public void VatReconciliationBreaksPages()
    {
        ReportRun.Table("SP_FA_VAT_CUST", "FCust_id Post_date CustName Wonga Vat Brif",
            new[] { "C1", "2024-03-02", "거래처1", "1000", "100", "매출" }, new[] { "C1", "2024-03-05", "거래처1", "2000", "200", "매출" },
            new[] { "C1", "2024-04-01", "거래처2", "3000", "300", "매입" }, new[] { "C1", "2024-04-09", "거래처2", "500", "50", "매입" });
        var ds = Fetch("SP_FA_VAT_CUST", d => d.SP_FA_VAT_CUST("C1", "C9", "1"));
        var (excel, pdf) = ReportRun.Both("부가세대사", 3, r => { r.ds = ds; r.Fdate = "2024-03-01"; r.Sdate = "2024-04-30"; }, r => r.SP_FA_VAT_CUST("C1"));
        Assert.Equal(new[] { "부가세대사_1", "부가세대사_2", "부가세대사_3" }, excel.Sheets());
        Assert.Equal("2,200", excel.Cell(1, "E5"));
        Assert.Equal("거래처명:거래처1       [계]", excel.Cell(2, "B4"));
        // E6 of the last sheet is the grand total of Wonga plus Vat over all four rows: 1100 +
        // 2200 + 3300 + 550 = 7150.
        Assert.Equal("7,150", excel.Cell(3, "E6"));
        Assert.Equal(3, pdf.PdfPages("C1"));
    }

    [Fact]
    public void SlipsBreakPages()
    {
        ReportRun.Table("SP_FA_ACCSH_SLIP", "FAcc_Id Acc_Id Seq Post_date Slip_Div ADebit Acnt_Name ACredit Brif Cust_Name Kwan_Name",
            new[] { "A1", "A1-1", "1", "2024-03-02", "40", "1000", "현금", "0", "입금", "거래처1", "본사" },
            new[] { "A1", "A1-1", "2", "2024-03-02", "40", "0", "매출", "1000", "입금", "거래처1", "본사" },
            new[] { "A1", "A1-1", "3", "2024-03-02", "40", "0", "부가세", "100", "입금", "거래처1", "본사" },
            new[] { "A1", "A1-2", "1", "2024-03-03", "30", "500", "비품", "0", "출금", "거래처2", "본사" });
        var ds = Fetch("SP_FA_ACCSH_SLIP", d => d.SP_FA_ACCSH_SLIP("A1", "A9"));
        var (excel, pdf) = ReportRun.Both("전표", 3, r => { r.ds = ds; r.Fdate = "2024-03-01"; }, r => r.SP_FA_ACCSH_SLIP("A1"));
        // 첫 행의 계정이 workid 와 달라도 빈 첫 장은 생기지 않는다
        Assert.Equal(new[] { "전표_A1_2", "전표_A1-1_3", "전표_A1-2_4" }, excel.Sheets());
        // The A1-1 rows carry Slip_Div 40 and show the 입금 title, the A1-2 row carries 30 and shows
        // 출금; L26 totals A1-1's credits, 0 + 1000 + 100 = 1100.
        Assert.Equal("입  금  전  표", excel.Cell(1, "A2"));
        Assert.Equal("1100", excel.Cell(2, "L26"));
        Assert.Equal("출  금  전  표", excel.Cell(3, "A2"));
        Assert.Equal("비품", excel.Cell(3, "F8"));
        Assert.Equal(3, pdf.PdfPages("A1"));
        // PRINT 도 PDF 모드처럼 쪽마다 PDF 를 쓰고 합친다
        var print = new ReportRun("전표", "PRINT", 3);
        print.Report.ds = ds;
        print.Report.SP_FA_ACCSH_SLIP("A1");
        Assert.Equal(3, print.PdfPages("A1"));
    }

    [Fact]
    public void GeneralLedgerBreaksPages()
    {
        ReportRun.Table("SP_FA_GL", "Acnt_id Acnt_Name Post_date Brif jan Debit Credit CustName", Ledger);
        var ds = Fetch("SP_FA_GL", d => d.SP_FA_GL("101", "102"));
        // 쪽 나눔이 현금의 마지막 줄에 떨어져도 현금의 누계를 닫고 예금은 제 잔액에서 시작한다
        var (excel, pdf) = ReportRun.Both("계정별시산표", 6, r => { r.ds = ds; r.FKisu = "x"; r.Fdate = "2024-03-01"; r.Sdate = "2024-04-30"; }, r => r.SP_FA_GL("101"));
        Assert.Equal(3, excel.Sheets().Length);
        Assert.Equal("[ 월     계 ] ", excel.Cell(1, "B9"));
        // 현금 ends at 1450 on the second sheet, and 예금 opens the third sheet at its carried 500,
        // reaching 600 after the 100 credit.
        Assert.Equal("1,450", excel.Cell(2, "F7"));
        Assert.Equal("500", excel.Cell(3, "F6"));
        Assert.Equal("600", excel.Cell(3, "F9"));
        Assert.Equal(3, pdf.PdfPages("101"));
    }

    [Fact]
    public void CustomerTotalsBreakPages()
    {
        ReportRun.Table("SP_FA_CUST_TOT", "FAcnt_id Cust_Name TrsAmou DebitAmou CreditAmou RemKum Acnt_Name",
            new[] { "108", "거래처1", "100", "200", "50", "250", "외상매출금" }, new[] { "108", "거래처2", "0", "300", "100", "200", "외상매출금" },
            new[] { "108", "거래처3", "10", "20", "30", "0", "외상매출금" }, new[] { "108", "거래처4", "5", "5", "5", "5", "외상매출금" });
        var ds = Fetch("SP_FA_CUST_TOT", d => d.SP_FA_CUST_TOT("108", "C1", "C9"));
        var (excel, pdf) = ReportRun.Both("매출매입집계표합계", 3, r => { r.ds = ds; r.FKisu = "외상매출금"; r.Fdate = "2024-03-01"; r.Sdate = "2024-03-31"; }, r => r.SP_FA_CUST_TOT("외상매출금"));
        // Only the first sheet's name lacks the account and the underscores.
        Assert.Equal(new[] { "매출매입집계표합계1", "매출매입집계표합계_외상매출금_2", "매출매입집계표합계_외상매출금_3" }, excel.Sheets());
        Assert.Equal("계정과목: 외상매출금", excel.Cell(2, "C2"));
        // 525 is the DebitAmou total, 200 + 300 + 20 + 5.
        Assert.Equal("525", excel.Cell(3, "C6"));
        Assert.Equal(3, pdf.PdfPages("외상매출금"));
    }

    [Fact]
    public void CustomerLedgerBreaksPages()
    {
        ReportRun.Table("SP_FA_CUST", "FAcnt_id Acnt_Name Post_date Brif Cust_Name jan Debit Credit",
            new[] { "108", "외상매출금", "", "이 월", "거래처1", "1", "1000", "0" },
            new[] { "108", "외상매출금", "2024-03-02", "매출", "거래처1", "1", "200", "0" },
            new[] { "108", "외상매출금", "2024-04-05", "입금", "거래처1", "1", "0", "50" },
            new[] { "108", "외상매출금", "", "이 월", "거래처2", "1", "300", "0" },
            new[] { "108", "외상매출금", "2024-03-09", "매출", "거래처2", "1", "100", "0" });
        var ds = Fetch("SP_FA_CUST", d => d.SP_FA_CUST("108", "C1", "C9"));
        // 쪽 나눔이 거래처1 의 마지막 줄에 떨어져도 거래처마다 누계를 닫는다
        var (excel, pdf) = ReportRun.Both("매출매입집계표", 5, r => { r.ds = ds; r.FKisu = "x"; r.Fdate = "2024-03-01"; r.Sdate = "2024-04-30"; }, r => r.SP_FA_CUST("108"));
        Assert.Equal(3, excel.Sheets().Length);
        // 거래처1 closes at 1000 + 200 - 50 = 1150, and 거래처2 restarts from its own 300 carry-over,
        // reaching 400 after the 100 sale.
        Assert.Equal("1,150", excel.Cell(2, "F7"));
        Assert.Equal("거래처2", excel.Cell(3, "B2"));
        Assert.Equal("300", excel.Cell(3, "F6"));
        Assert.Equal("400", excel.Cell(3, "F9"));
        Assert.Equal(3, pdf.PdfPages("108"));
    }
}
