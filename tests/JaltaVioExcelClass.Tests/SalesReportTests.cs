using System;
using System.Data;
using System.Linq;
using JaltaVio;
using Xunit;

// 판매, 재고 보고서: 대체품에서 dbconn 으로 가져온 행으로, 엑셀 모드와 PDF 모드 모두.
public class SalesReportTests
{
    /// <summary>
    /// Each fetch uses a fresh dbconn, so no setting from an earlier call carries over.
    /// </summary>
    static DataSet Fetch(Func<dbconn, DataSet> call) => call(DbconnTests.Db());

    static void Period(JaltaVio.ExcelClass.ExcelSpire r, DataSet ds)
    {
        // Every report here gets the same period, 2024-03-01 to 2024-04-30.
        r.ds = ds; r.Fdate = "2024-03-01"; r.Sdate = "2024-04-30";
    }

    [Fact]
    public void CustomerSummaryBreaksPages()
    {
        ReportRun.Table("SP_SD_PANA_Hap_Cust", "Cust_Name Dae su susuryo Kum kong",
            new[] { "거래처1", "김대표", "10", "1", "1000", "0" }, new[] { "거래처2", "이대표", "20", "2", "2000", "0" }, new[] { "거래처3", "박대표", "5", "0.5", "500", "0" });
        var ds = Fetch(d => d.SP_SD_PANA_Hap_Cust("2024-03-01", "2024-04-30", "C1", "C9", "J1", "J9"));
        // Three customers with skiprow 3 fill two sheets. The header shows the FCust--SCust range,
        // and the second sheet's total row has Kum 1000 + 2000 + 500 = 3500.
        var (excel, pdf) = ReportRun.Both("업체별원장", 3, r => { Period(r, ds); r.FCust = "C1"; r.SCust = "C9"; }, r => r.SP_SD_PANA_Hap_Cust("C1"));
        Assert.Equal(new[] { "업체별원장_C1_1", "업체별원장_C1_2" }, excel.Sheets());
        Assert.Equal("거래처 : C1--C9", excel.Cell(1, "H2"));
        Assert.Equal("이대표", excel.Cell(1, "D6"));
        Assert.Equal("[ 합     계 ] ", excel.Cell(2, "A6"));
        Assert.Equal("3500", excel.Cell(2, "I6"));
        Assert.Equal(2, pdf.PdfPages("C1"));
    }

    [Fact]
    public void ProductSummaryBreaksPages()
    {
        ReportRun.Table("SP_SD_PANA_Hap_Jepum", "Jepum_Name su susuryo Kum kong",
            new[] { "제품1", "10", "1", "1000", "0" }, new[] { "제품2", "20", "2", "2000", "0" }, new[] { "제품3", "5", "0.5", "500", "0" });
        var ds = Fetch(d => d.SP_SD_PANA_Hap_Jepum("2024-03-01", "2024-04-30", "J1", "J9"));
        // The total in G6 adds the susuryo column: 1 + 2 + 0.5 = 3.5.
        var (excel, pdf) = ReportRun.Both("제품별원장", 3, r => { Period(r, ds); r.FJepum = "J1"; r.SJepum = "J9"; }, r => r.SP_SD_PANA_Hap_Jepum("J1"));
        Assert.Equal(new[] { "제품별원장_J1_1", "제품별원장_J1_2" }, excel.Sheets());
        Assert.Equal("품목 : J1--J9", excel.Cell(1, "H2"));
        Assert.Equal("제품3", excel.Cell(2, "A5"));
        Assert.Equal("3.5", excel.Cell(2, "G6"));
        Assert.Equal(2, pdf.PdfPages("J1"));
    }

    /// <summary>
    /// Two March rows for C001 and two April rows for C002. Kum adds up to 1500 for March, 500 for
    /// April and 2000 in all, which is what the list reports assert.
    /// </summary>
    static readonly string[][] Sales =
    {
        new[] { "제품1", "C001", "2024-03-02", "거래처1", "10", "100", "1", "1000" },
        new[] { "제품1", "C001", "2024-03-09", "거래처1", "5", "100", "1", "500" },
        new[] { "제품1", "C002", "2024-04-01", "거래처2", "3", "100", "1", "300" },
        new[] { "제품1", "C002", "2024-04-05", "거래처2", "2", "100", "1", "200" },
    };

    [Fact]
    public void ProductListWritesMonthTotals()
    {
        ReportRun.Table("SP_SD_PanA_List", "Jepum_Name Cust_Id DT Cust_Name su Dan susuryo Kum", Sales);
        var ds = Fetch(d => d.SP_SD_PANA_List_Jepum("2024-03-01", "2024-04-30", "C1", "C9", "J1", "J9"));
        // The March month total sits on the first sheet, the April one on the second, and the
        // grand total on the third.
        var (excel, pdf) = ReportRun.Both("제품별리스트", 4, r => { Period(r, ds); r.FJepum = "J1"; }, r => r.SP_SD_PANA_List_Jepum("J1"));
        Assert.Equal(new[] { "제품별리스트_J1_1", "제품별리스트_J1_2", "제품별리스트_J1_3" }, excel.Sheets());
        Assert.Equal("[ 월     계 ] ", excel.Cell(1, "B7"));
        Assert.Equal("1500", excel.Cell(1, "I7"));
        Assert.Equal("500", excel.Cell(2, "I7"));
        Assert.Equal("2000", excel.Cell(3, "I5"));
        Assert.Equal(3, pdf.PdfPages("J1"));
    }

    [Fact]
    public void ProductResultListWritesCustomerTotals()
    {
        ReportRun.Table("SP_SD_PanA_List2", "Jepum_Name Cust_Id DT Cust_Name su Dan susuryo Kum", Sales);
        var ds = Fetch(d => d.SP_SD_PANA_List_Jepum2("2024-03-01", "2024-04-30", "C1", "C9", "J1", "J9"));
        var (excel, pdf) = ReportRun.Both("제품별실적리스트", 4, r => { Period(r, ds); r.FJepum = "J1"; }, r => r.SP_SD_PANA_ListSil_Jepum("J1"));
        Assert.Equal(3, excel.Sheets().Length);
        Assert.Equal("[    계     ] ", excel.Cell(1, "B7"));
        Assert.Equal("1500", excel.Cell(1, "I7"));
        Assert.Equal("500", excel.Cell(2, "I7"));
        // This variant closes each group with a plain subtotal label and ends with a running total
        // row.
        Assert.Equal("[ 누     계 ] ", excel.Cell(3, "B5"));
        Assert.Equal(3, pdf.PdfPages("J1"));
    }

    [Fact]
    public void CustomerListWritesMonthTotals()
    {
        ReportRun.Table("SP_SD_PanA_List3", "Jepum_Name Cust_Id DT Cust_Name su Dan susuryo Kum", Sales);
        var ds = Fetch(d => d.SP_SD_PANA_List_Jepum3("2024-03-01", "2024-04-30", "C1", "C9", "J1", "J9"));
        var (excel, pdf) = ReportRun.Both("업체별리스트", 4, r => { Period(r, ds); r.FCust = "C1"; }, r => r.SP_SD_PANA_List_Cust("C1"));
        Assert.Equal(3, excel.Sheets().Length);
        Assert.Equal("1500", excel.Cell(1, "I7"));
        Assert.Equal("[ 월     계 ] ", excel.Cell(2, "B7"));
        Assert.Equal("500", excel.Cell(2, "I7"));
        Assert.Equal("2000", excel.Cell(3, "I5"));
        Assert.Equal(3, pdf.PdfPages("C1"));
    }

    [Fact]
    public void CustomerResultListWritesMonthTotals()
    {
        ReportRun.Table("SP_SD_PanA_List", "Jepum_Name Cust_Id DT Cust_Name su Dan susuryo Kum", Sales);
        var ds = Fetch(d => d.SP_SD_PANA_List_Jepum("2024-03-01", "2024-04-30", "C1", "C9", "J1", "J9", "2"));
        var (excel, pdf) = ReportRun.Both("업체별실적리스트", 4, r => { Period(r, ds); r.FCust = "C1"; }, r => r.SP_SD_PANA_List_Cust_Sil("C1"));
        Assert.Equal(3, excel.Sheets().Length);
        Assert.Equal("1500", excel.Cell(1, "I7"));
        Assert.Equal("500", excel.Cell(2, "I7"));
        Assert.Equal("4", excel.Cell(3, "G5"));
        Assert.Equal(3, pdf.PdfPages("C1"));
    }

    [Fact]
    public void StockBreaksPages()
    {
        ReportRun.Table("SP_SD_PANA_STOCK_new", "Jepum_Name ChaSu TRS_Su TRS_Amt IN_Su IN_Amt OUT_Su OUT_Amt REM_Su REM_Amt",
            new[] { "제품1", "1", "10", "1000", "5", "500", "3", "300", "12", "1200" },
            new[] { "제품2", "1", "20", "2000", "0", "0", "10", "1000", "10", "1000" },
            new[] { "제품3", "1", "1", "100", "1", "100", "1", "100", "1", "100" });
        var ds = Fetch(d => d.SP_SD_PANA_STOCK("2024-03-01", "2024-04-30", "J1", "J9"));
        // Three products with skiprow 3 fill two sheets. The second sheet's totals are TRS_Amt
        // 1000 + 2000 + 100 = 3100 in M9 and REM_Amt 1200 + 1000 + 100 = 2300 in AB9.
        var (excel, pdf) = ReportRun.Both("재고수불부품종별", 3, r => Period(r, ds), r => r.SP_SD_PANA_STOCK("J1"));
        Assert.Equal(new[] { "재고수불부품종별_J1_1", "재고수불부품종별_J1_2" }, excel.Sheets());
        Assert.Equal("제품2", excel.Cell(1, "A9"));
        Assert.Equal("1000", excel.Cell(1, "AB9"));
        Assert.Equal("3100", excel.Cell(2, "M9"));
        Assert.Equal("2300", excel.Cell(2, "AB9"));
        Assert.Equal(2, pdf.PdfPages("J1"));
    }

    [Fact]
    public void StockListCoversEachProduct()
    {
        ReportRun.Table("SP_SD_PANA_STOCK_List", "Jepum_Id Jepum_Name DT Cust_Name IN_Su IN_Amt OUT_Su OUT_Amt REM_Su REM_Amt",
            new[] { "J1", "제품1", "이월", "", "0", "0", "0", "0", "10", "1000" },
            new[] { "J1", "제품1", "2024-03-02", "거래처1", "5", "500", "0", "0", "15", "1500" },
            new[] { "J1", "제품1", "2024-04-02", "거래처2", "0", "0", "3", "300", "12", "1200" },
            new[] { "J2", "제품2", "이월", "", "0", "0", "0", "0", "1", "100" },
            new[] { "J2", "제품2", "2024-03-05", "거래처1", "2", "200", "0", "0", "3", "300" });
        var ds = Fetch(d => d.SP_SD_PANA_STOCK_List("2024-03-01", "2024-04-30", "J1", "J9"));
        // Each product gets its own sheet, named by its Jepum_Id and a running number after the
        // leading template sheet.
        var (excel, pdf) = ReportRun.Both("재고수불부", 20, r => { Period(r, ds); r.FKisu = "x"; }, r => r.SP_SD_PANA_STOCK_List("J1"));
        Assert.Equal(new[] { "재고수불부", "재고수불부_J1_1", "재고수불부_J2_2" }, excel.Sheets());
        Assert.Equal("제품1", excel.Cell(2, "B2"));
        // 3월 월계의 잔량은 Z 열, 4월로 잔량이 이어지고, 제품이 바뀌면 엑셀 모드도 월계를 닫는다
        Assert.Equal("15", excel.Cell(2, "Z7"));
        Assert.Equal("12", excel.Cell(2, "Z9"));
        Assert.Equal("[ 월     계 ] ", excel.Cell(2, "C10"));
        Assert.Equal("12", excel.Cell(2, "Z10"));
        Assert.Equal("제품2", excel.Cell(3, "B2"));
        // L8 on the second product's sheet is its March IN_Su of 2.
        Assert.Equal("2", excel.Cell(3, "L8"));
        Assert.Equal(2, pdf.PdfPages("J1"));
    }

    [Fact]
    public void ReceiptsFillTwoPerSheet()
    {
        ReportRun.Table("CM_JH", "CodeYe CodeMo Cust_Id CustName Kum basekum Chil1 Chil2 Wolsu jeog",
            new[] { "2024", "03", "C1", "거래처1", "1000", "0", "2024-01", "2024-03", "3", "" },
            new[] { "2024", "03", "C2", "거래처2", "2000", "0", "2024-01", "2024-03", "3", "" },
            new[] { "2024", "03", "C3", "거래처3", "3000", "0", "2024-02", "2024-03", "2", "" });
        ReportRun.Table("CM_CUST", "Cust_Id Cust_Name Dae", new[] { "C1", "거래처1", "김대표" }, new[] { "C2", "거래처2", "이대표" }, new[] { "C3", "거래처3", "박대표" });
        var ds = Fetch(d => d.SELECT_JH_PRINT("2024", "03", "C1", "C9"));
        // Two receipts go on each sheet: the first sheet shows the first customer's name and the
        // second customer's representative, and the second sheet shows the third customer's amount
        // 3000.
        var (excel, pdf) = ReportRun.Both("거래명세서", 2, r => { r.ds = ds; r.Fdate2 = "2024년 3월"; }, r => r.SELECT_JH_PRINT("2024-03"));
        Assert.Equal(new[] { "거래명세서_2024-03_1", "거래명세서_2024-03_2" }, excel.Sheets());
        Assert.Equal("거래처1", excel.Cell(1, "E6"));
        Assert.Equal("이대표", excel.Cell(1, "Y8"));
        // The period text combines Chil1, Chil2 and Wolsu from the row.
        Assert.Equal("2024-01   -    2024-03    3  개월분", excel.Cell(1, "Y18"));
        Assert.Equal("2024년 3월", excel.Cell(2, "E20"));
        Assert.Equal("3000", excel.Cell(2, "G10"));
        Assert.Equal(2, pdf.PdfPages("2024-03"));
    }

    static DataSet Offer() => Fetch(d => d.SP_SD_WnMain("LC7", "1", ""));
    static DataSet OfferItems() => Fetch(d => d.SP_SD_WnSuib("LC7", "1", ""));

    /// <summary>
    /// Fills both tables used by the offer reports: one header row and two item rows for LC7.
    /// </summary>
    static void OfferTables()
    {
        ReportRun.Table("SP_SD_WnMain", "FLC name kum Su SeonJogun Ipgodate KeDate LC_Id CodeCha Offer Nalja WJeog_Name Wonga Vat Bigo",
            new[] { "LC7", "수입처", "5000", "50", "FOB", "2024-03-20", "2024-03-01", "LC7", "1", "OF-1", "2024-03-02", "적재지", "4000", "400", "비고" });
        ReportRun.Table("SP_SD_WnSuib", "FLC Jepum_Name Dan Quantity amount total net Su gross rate",
            new[] { "LC7", "제품1", "10", "100", "1000", "1000", "90", "100", "95", "1300" },
            new[] { "LC7", "제품2", "20", "50", "1000", "2000", "45", "50", "48", "1300" });
    }

    [Fact]
    public void ImportOfferWritesItsItems()
    {
        OfferTables();
        var ds = Offer(); var ds2 = OfferItems();
        // The header comes from ds and the item rows from ds2. Row 14 holds the second item, whose
        // total is 2000.
        var (excel, pdf) = ReportRun.Both("수불부", 3, r => { Period(r, ds); r.ds2 = ds2; }, r => r.SP_SD_WnMain("LC7"));
        Assert.Equal(new[] { "수불부" }, excel.Sheets());
        Assert.Equal("OF-1", excel.Cell(1, "T6"));
        Assert.Equal("제품2", excel.Cell(1, "A14"));
        Assert.Equal("2000", excel.Cell(1, "P14"));
        Assert.Equal(1, pdf.PdfPages("LC7"));
    }

    [Fact]
    public void ImportOffer2WritesItsItems()
    {
        OfferTables();
        var ds = Offer(); var ds2 = OfferItems();
        var (excel, pdf) = ReportRun.Both("수불부2", 3, r => { Period(r, ds); r.ds2 = ds2; }, r => r.SP_SD_WnMain2("LC7"));
        Assert.Equal(new[] { "수불부2" }, excel.Sheets());
        Assert.Equal("5000", excel.Cell(1, "T3"));
        Assert.Equal("2000", excel.Cell(1, "M14"));
        Assert.Equal(1, pdf.PdfPages("LC7"));
    }

    [Fact]
    public void TaxInvoiceListCoversEachMonth()
    {
        // The last row uses an eight-digit date without dashes to check that it still counts
        // toward April.
        ReportRun.Table("SP_SD_VAT_Print_List", "Cust_Name BalDate kum vat KwonNo HoNo1 Jepum_Name Su",
            new[] { "거래처1", "2024-03-02", "1000", "100", "1", "1", "제품1", "10" },
            new[] { "거래처1", "2024-03-09", "2000", "200", "1", "2", "제품2", "20" },
            new[] { "거래처1", "2024-04-01", "3000", "300", "1", "3", "제품1", "30" },
            new[] { "거래처1", "2024-04-11", "500", "50", "1", "4", "제품3", "5" },
            new[] { "거래처1", "20240412", "100", "10", "1", "5", "제품3", "1" });
        var ds = Fetch(d => d.SP_SD_VAT_Print_List("2024-03-01", "2024-04-30", "C1", "C9"));
        // The first sheet is named with FKisu "x" and the second with the customer name.
        var (excel, pdf) = ReportRun.Both("거래처별세금계산서내역출력", 6, r => { Period(r, ds); r.FKisu = "x"; }, r => r.SP_SD_VAT_Print_List("C1"));
        Assert.Equal(new[] { "거래처별세금계산서내역출력_x_1", "거래처별세금계산서내역출력_거래처1_2" }, excel.Sheets());
        Assert.Equal("1/2", excel.Cell(1, "A7"));
        // The March total in G8 adds kum and vat: 1000 + 100 + 2000 + 200 = 3300.
        Assert.Equal("3300", excel.Cell(1, "G8"));
        // 8자리 날짜(yyyyMMdd)도 그대로 적히고 4월 월계에 더해진다
        Assert.Equal("20240412", excel.Cell(2, "B6"));
        Assert.Equal("3960", excel.Cell(2, "G8"));
        // April adds 3000 + 300 + 500 + 50 + 100 + 10 = 3960, and the cumulative total in G9 is
        // 3300 + 3960 = 7260.
        Assert.Equal("7260", excel.Cell(2, "G9"));
        Assert.Equal(2, pdf.PdfPages("C1"));
    }

    static DataSet Slips()
    {
        // Slip S0001 has two rows and S0002 has one, so two statements result.
        ReportRun.Table("SD_SD_PanA_GEORE", "Slip_Num DT Cust_Name Dng Juso2 Tel Fax Su HapKum Jepum_Name Kyu HapVat",
            new[] { "S0001", "2024-03-02", "거래처1", "김대표", "서울", "02-1", "02-2", "10", "1000", "제품1", "박스", "100" },
            new[] { "S0001", "2024-03-02", "거래처1", "김대표", "서울", "02-1", "02-2", "5", "500", "제품2", "박스", "50" },
            new[] { "S0002", "2024-03-05", "거래처2", "이대표", "부산", "051-1", "051-2", "2", "200", "제품1", "낱개", "20" });
        return Fetch(d => d.RptPanA_Geore("S1", "S9"));
    }

    [Fact]
    public void SlipStatementsMakeAPagePerSlip()
    {
        var ds = Slips();
        var (excel, pdf) = ReportRun.Both("제품관리거래명세서", 20, r => { r.ds = ds; r.Fdate = "2024-03-01"; }, r => r.RptPanA_Geore("S1"));
        // The first sheet is named with the work id S1 and the second with its slip number.
        Assert.Equal(new[] { "제품관리거래명세서_S1_2", "제품관리거래명세서_S0002_3" }, excel.Sheets());
        Assert.Equal("거래처1", excel.Cell(1, "D9"));
        // The first slip's sum adds HapKum and HapVat: 1000 + 500 + 100 + 50 = 1650.
        Assert.Equal("1650", excel.Cell(1, "N28"));
        Assert.Equal("제품2", excel.Cell(1, "C49"));
        Assert.Equal("거래처2", excel.Cell(2, "D39"));
        // The second slip's sum is 200 + 20 = 220.
        Assert.Equal("220", excel.Cell(2, "N59"));
        Assert.Equal(2, pdf.PdfPages("S1"));
        // PRINT 도 PDF 모드처럼 전표마다 PDF 를 쓰고 합친다
        var print = new ReportRun("제품관리거래명세서", "PRINT", 20);
        print.Report.ds = ds;
        print.Report.RptPanA_Geore("S1");
        Assert.Equal(2, print.PdfPages("S1"));
    }

    [Fact]
    public void CustomerStatementsMakeASheetPerCustomer()
    {
        // Each customer gets its own sheet. TotKum sums to 1650 for C1, 220 for C2 and 165 for C3.
        ReportRun.Table("SP_SD_PanA_List", "Cust_Id TotKum Cust_Name Su Kum Vat Jepum_Name Dan",
            new[] { "C1", "1100", "거래처1", "10", "1000", "100", "제품1", "100" },
            new[] { "C1", "550", "거래처1", "5", "500", "50", "제품2", "100" },
            new[] { "C2", "220", "거래처2", "2", "200", "20", "제품1", "100" },
            new[] { "C3", "110", "거래처3", "1", "100", "10", "제품2", "100" },
            new[] { "C3", "55", "거래처3", "1", "50", "5", "제품1", "50" });
        var ds = Fetch(d => d.SP_SD_PANA_List_Jepum("2024-03-01", "2024-04-30", "C1", "C9", "J1", "J9"));
        var (excel, pdf) = ReportRun.Both("거래처별거래명세서", 3, r => Period(r, ds), r => r.SP_SD_PANA_ListGeore_Jepum("C1"));
        Assert.Equal(new[] { "거래처별거래명세서_C1_1", "거래처별거래명세서_C1_2", "거래처별거래명세서_C1_3" }, excel.Sheets());
        Assert.Equal("업 체 명 :거래처1", excel.Cell(1, "A4"));
        Assert.Equal("1650", excel.Cell(1, "H21"));
        Assert.Equal("업 체 명 :거래처2", excel.Cell(2, "A4"));
        Assert.Equal("220", excel.Cell(2, "H11"));
        // 마지막 거래처의 쪽도 소계와 쪽 번호를 받는다
        Assert.Equal("165", excel.Cell(3, "H21"));
        using (var p = excel.Saved())
            Assert.Equal(new[] { "Page: 2", "Page: 3" }, new[] { 2, 3 }.Select(n => p.Workbook.Worksheets[n].HeaderFooter.FirstFooter.CenteredText.Substring(0, 7)));
        Assert.Equal(3, pdf.PdfPages("C1"));
    }
}
