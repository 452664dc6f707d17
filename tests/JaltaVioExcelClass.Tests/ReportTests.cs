using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AccountingReportTests
{
    static readonly string[] TsColumns = { "Debit_Rem", "Debit", "Acnt_Name", "Credit", "Credit_Rem" };

    static ReportRun Ts(string mode)
    {
        var run = new ReportRun("총계정원장", mode, 3);
        run.Report.FKisu = "12"; run.Report.Fdate = "2024-01-01"; run.Report.Sdate = "2024-12-31";
        run.Report.ds = ReportRun.Rows(TsColumns,
            new object[] { "1,000", "200", "현금", "100", "1,100" },
            new object[] { "500", "0", "보통예금", "50", "450" },
            new object[] { "0", "300", "외상매출금", "0", "300" });
        run.Report.SP_FA_TS("2024");
        return run;
    }

    [Fact]
    public void TrialBalanceExcelHoldsRowsOnTwoSheets()
    {
        var run = Ts("EXCEL");
        using (var p = run.Saved())
        {
            Assert.Equal(new[] { "총계정원장_2024-01-01_1", "총계정원장_2024-01-01_2" }, p.Workbook.Worksheets.Select(w => w.Name));
            var first = p.Workbook.Worksheets[1];
            Assert.Equal("제 12 기 2024-01-01 부터 2024-12-31 까지", first.Cells[2, 1].Text);
            Assert.Equal("현금", first.Cells[6, 3].Text);
            Assert.Equal(1000d, first.Cells[6, 1].Value);
            Assert.Equal("보통예금", first.Cells[7, 3].Text);
            var second = p.Workbook.Worksheets[2];
            Assert.Equal("외상매출금", second.Cells[6, 3].Text);
            Assert.Equal(1500d, second.Cells[7, 1].Value);
            Assert.Equal(1850d, second.Cells[7, 5].Value);
        }
    }

    [Fact]
    public void TrialBalancePdfMergesTwoPages()
    {
        var run = Ts("PDF");
        Assert.Equal(2, run.PdfPages("2024"));
    }
}
