using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

using JaltaVio;

namespace JaltaVio.ExcelClass
{
    internal partial class ExcelSpire
    {
        /// <summary>
        /// Writes four stacked total rows starting at a.iRow and leaves a.iRow on the last of them
        /// (three increments), so the caller continues from that row, not below it.
        /// </summary>
        private void WriteWageTotal(ref DailyTotalPageState a)
        { 
            // 일수합계 
            Spire.Xls.CellStyle stl = sheet.Range[a.iRow, 3].Style;
            // Sets the label on the first total row only. The following rows carry values alone.
            sheet.Range[a.iRow, 3].Text = "합  계";

            // The cell's style is read, changed and then assigned back so that the 16pt bold
            // applies to this label cell.
            stl.Font.Size = 16;
            stl.Font.IsBold = true;
            sheet.Range[a.iRow, 3].Style = stl;

            sheet.Range[a.iRow, 11].NumberValue = a.kbhap;
            sheet.Range[a.iRow, 16].NumberValue = a.konghap;
            sheet.Range[a.iRow, 17].NumberValue = a.silpay;
            // Columns 4 and 5 hold time figures shown with one decimal. The format is set on each
            // row that gets them.
            sheet.Range[a.iRow, 4].NumberValue = a.ki_time1;
            sheet.Range[a.iRow, 5].NumberValue = a.ki_time4;
            sheet.Range[a.iRow, 4].NumberFormat = "0.0";
            sheet.Range[a.iRow, 5].NumberFormat = "0.0";

            // a.wolkb is written on both the first and the second total row.
            sheet.Range[a.iRow, 6].NumberValue = a.wolkb;
            sheet.Range[a.iRow, 7].NumberValue = a.kb01;
            sheet.Range[a.iRow, 8].NumberValue = a.kb08;
            sheet.Range[a.iRow, 9].NumberValue = a.kb02;
            sheet.Range[a.iRow, 10].NumberValue = a.kb03;

            sheet.Range[a.iRow, 12].NumberValue = a.kong01;
            sheet.Range[a.iRow, 13].NumberValue = a.kong02;
            sheet.Range[a.iRow, 14].NumberValue = a.kong03;
            sheet.Range[a.iRow, 15].NumberValue = a.kong04;

            a.iRow++;

            // Second total row: the next group of kb and kong values, in the same columns 7–10 and
            // 12–15.
            sheet.Range[a.iRow, 4].NumberValue = a.ki_time2;
            sheet.Range[a.iRow, 5].NumberValue = a.ki_time5;
            sheet.Range[a.iRow, 4].NumberFormat = "0.0";
            sheet.Range[a.iRow, 5].NumberFormat = "0.0";
            
            sheet.Range[a.iRow, 6].NumberValue = a.wolkb;
            sheet.Range[a.iRow, 7].NumberValue = a.kb04;
            sheet.Range[a.iRow, 8].NumberValue = a.kb05;
            sheet.Range[a.iRow, 9].NumberValue = a.kb06;
            sheet.Range[a.iRow, 10].NumberValue = a.kb07;

            sheet.Range[a.iRow, 12].NumberValue = a.kong05;
            sheet.Range[a.iRow, 13].NumberValue = a.kong06;
            sheet.Range[a.iRow, 14].NumberValue = a.kong07;
            sheet.Range[a.iRow, 15].NumberValue = a.kong08;

            a.iRow++;

            // The third and fourth rows fill only columns 7–10 and 12–15. No time or label cells
            // appear there.
            sheet.Range[a.iRow, 7].NumberValue = a.kb09;
            sheet.Range[a.iRow, 8].NumberValue = a.kb10;
            sheet.Range[a.iRow, 9].NumberValue = a.kb11;
            sheet.Range[a.iRow, 10].NumberValue = a.kb12;

            sheet.Range[a.iRow, 12].NumberValue = a.kong09;
            sheet.Range[a.iRow, 13].NumberValue = a.kong10;
            sheet.Range[a.iRow, 14].NumberValue = a.kong11;
            sheet.Range[a.iRow, 15].NumberValue = a.kong12;

            a.iRow++;
            sheet.Range[a.iRow, 7].NumberValue = a.kb13;
            sheet.Range[a.iRow, 8].NumberValue = a.kb14;
            sheet.Range[a.iRow, 9].NumberValue = a.kb15;
            sheet.Range[a.iRow, 10].NumberValue = a.kb16;

            sheet.Range[a.iRow, 12].NumberValue = a.kong13;
            sheet.Range[a.iRow, 13].NumberValue = a.kong14;
            sheet.Range[a.iRow, 14].NumberValue = a.kong15;
            sheet.Range[a.iRow, 15].NumberValue = a.kong16;
        }
        /// <summary>
        /// Runs before each deposit row. Once a.cnt reaches skiprow, the current sheet is closed
        /// and a fresh one is opened. Taking the state by ref is what lets the reset counters reach
        /// the caller; a struct passed by value would be reset only in a copy.
        /// </summary>
        private void CheckDepositPageBreak(DataRow row, ref DepositPageState a)
        {
            if (a.cnt >= skiprow)
            {
                // 카운트가 skiprow 에 이르면 페이지 새로 등록해서 처리 
                add_Footer(a.sumcnt);
                // The comparison is exact and case-sensitive, so only the literal "PDF" triggers
                // the export.
                if (pdf__.Equals("PDF"))
                {
                    // This name still uses the old a.sumcnt, so the PDF carries the number of the
                    // page being closed. For example, with Title "T", workid_ "W" and sumcnt 2,
                    // the file is T_W_2.PDF.
                    a.newSheetname = Title + "_" + a.workid_ + "_" + a.sumcnt.ToString();
                    string pdffn = FSMain.ExePath + "PDFDay\\" + a.newSheetname + ".PDF";
                    // The footer is added first so that the saved PDF includes it.
                    sheet_SaveToPdf(pdffn, cpdf4, true);
                }
                //페이지 분리 
                a.cnt = 1;
                a.sumcnt++;
                // Row 4 is where data starts on the deposit sheet. The other reports restart at
                // rows 5 and 6, so these values are not interchangeable.
                a.iRow = 4;
                // The name is rebuilt without workid_ after the increment, so the new sheet gets
                // the next page number. The PDF name above is overwritten here.
                a.newSheetname = Title + "_" + a.sumcnt.ToString();
                addSheet_new(sheetname, a.newSheetname);
                // The new sheet needs its header cells filled again, because addSheet_new only
                // provides the sheet.
                WriteDepositHeader(ref a);
            }
        }
        /// <summary>
        /// Fills the deposit page header with the deposit year and month from YE and MO (E2) and
        /// the report title (A2).
        /// </summary>
        private void WriteDepositHeader(ref DepositPageState a)
        {
            sheet.Range["E2"].Text = "입금년월: " + YE + "년 " + MO + "월";

            sheet.Range["A2"].Text = a.title1;
        }
        /// <summary>
        /// Writes the grand total on the current row. Only the paid amount a.silpay is summed here.
        /// </summary>
        private void WriteDepositTotal(ref DepositPageState a)
        {
            sheet.Range[a.iRow, 1].Text = "[합  계]";
            sheet.Range[a.iRow, 5].NumberValue = a.silpay;
        }
        /// <summary>
        /// Same page-break rule as the deposit report, but data restarts at row 5 on the new sheet.
        /// </summary>
        private void CheckTitlePageBreak(DataRow row, ref WorkTitlePageState2 a)
        {
            if (a.cnt >= skiprow)
            {
                // 카운트가 skiprow 에 이르면 페이지 새로 등록해서 처리 
                add_Footer(a.sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    a.newSheetname = Title + "_" + a.workid_ + "_" + a.sumcnt.ToString();
                    string pdffn = FSMain.ExePath + "PDFDay\\" + a.newSheetname + ".PDF";
                    sheet_SaveToPdf(pdffn, cpdf4, true);
                }
                //페이지 분리 
                a.cnt = 1;
                a.sumcnt++;
                // Row 5 is the first data row below this report's header.
                a.iRow = 5;
                a.newSheetname = Title + "_" + a.sumcnt.ToString();
                addSheet_new(sheetname, a.newSheetname);
                WriteTitleHeader(ref a);
            }
        }
        private void WriteTitleHeader(ref WorkTitlePageState2 a)
        {
            sheet.Range["A2"].Text = a.title1;
        }
        internal static void Noop()
        {
            return;
        }
        /// <summary>
        /// Same page-break rule again, with data restarting at row 6 because the leave register has
        /// a taller header.
        /// </summary>
        private void CheckLeavePageBreak(DataRow row, ref LeavePageState a)
        {
            if (a.cnt >= skiprow)
            {
                // 카운트가 skiprow 에 이르면 페이지 새로 등록해서 처리 
                add_Footer(a.sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    a.newSheetname = Title + "_" + a.workid_ + "_" + a.sumcnt.ToString();
                    string pdffn = FSMain.ExePath + "PDFDay\\" + a.newSheetname + ".PDF";
                    sheet_SaveToPdf(pdffn, cpdf4, true);
                }
                //페이지 분리 
                a.cnt = 1;
                a.sumcnt++;
                // Row 6 is the first data row below the leave register header.
                a.iRow = 6;
                a.newSheetname = Title + "_" + a.sumcnt.ToString();
                addSheet_new(sheetname, a.newSheetname);
                WriteLeaveHeader(ref a);
            }
        }
        /// <summary>
        /// Here workid_ holds the year. It goes into F3 and forms the register title in A1, so a
        /// change to workid_ alters both cells.
        /// </summary>
        private void WriteLeaveHeader(ref LeavePageState a)
        {
            sheet.Range["A2"].Text = a.title1;

            sheet.Range["F3"].Text = a.workid_;

            sheet.Range["A1"].Text = a.workid_ + "년도 유급휴가 사용대장";
        }
        /// <summary>
        /// Writes the leave total row. Only a.tmisudang, in column 24, is totalled.
        /// </summary>
        private void WriteLeaveTotal(ref LeavePageState a)
        {
            sheet.Range[a.iRow, 1].Text = "[합    계]";
            sheet.Range[a.iRow, 24].NumberValue = a.tmisudang;
        }

        #region "Struct"

        /// <summary>
        /// Per-report paging state. These are value types and are always passed by ref, so a page
        /// break's changes to cnt, sumcnt, iRow and newSheetname carry back to the caller.
        /// </summary>
        private struct WorkPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; }
        private struct WorkPageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; }
        private struct TitlePageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public int iRow; public string title1; }
        private struct KisuPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public int iRow; public string title1; public string title2; public string kisu1; public string kisu2; }
        private struct KisuPageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public int iRow; public string title1; public string title2; public string kisu1; public string kisu2; }
        private struct WeeklyPageState { public int cnt; public ExcelSpire owner; public int cntw; public string newSheetname; public int sumcnt; public int iRow; public string title1; }
        private struct WeeklyPageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public int cntw; public string newSheetname; public int iRow; public string title1; }
        private struct WeeklyPageState3 { public int cnt; public ExcelSpire owner; public int sumcnt; public int cntw; public string newSheetname; public int iRow; public string title1; }
        private struct AccountPageState { public int cnt; public ExcelSpire owner; public string newSheetname; public string accnm; public int sumcnt; public string[] words2; public int iRow; }
        private struct TwoTitlePageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public string title2; }
        private struct TwoTitlePageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public string title2; }
        private struct TwoTotalPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public string title2; public double tot1; public double tot2; }
        private struct ThreeTotalPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public string title2; public double tot1; public double tot2; public double tot3; }
        private struct ThreeTotalPageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public string title2; public double tot1; public double tot2; public double tot3; }
        private struct ThreeTotalPageState3 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public string title2; public double tot1; public double tot2; public double tot3; }
        private struct WorkTitlePageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; }
        private struct WeeklyTitlePageState { public int cnt; public ExcelSpire owner; public int iRow; public int sumcnt; public int cntw; public string newSheetname; public string title1; }
        private struct WeeklyTitlePageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public int cntw; public string newSheetname; public int iRow; public string title1; }
        private struct LedgerPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public int cntw; public string newSheetname; public int iRow; public string title1; public double mondebit; public double monCredit; public double totdebit; public double totCredit; public double rem; public string FKisuNext; }
        private struct SlipPageState { public int cnt; public ExcelSpire owner; public string newSheetname; public string accnm; public int sumcnt; public int iRow; public string slipnum; public double totkum; public double totvat; }
        private struct FourTotalPageState { public int cnt; public ExcelSpire owner; public double tot1; public double tot2; public double tot3; public double tot4; public int cnt11; public double tot11; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public string title2; }
        private struct WorkPageState3 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public int iRow; public string workid_; }
        private struct LedgerPageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public int cntw; public string newSheetname; public int iRow; public string title1; public double mondebit; public double monCredit; public double totdebit; public double totCredit; public double rem; public string FKisuNext; }
        /// <summary>
        /// Holds the running totals written by WriteWageTotal. Each field maps to one fixed cell
        /// in the four total rows.
        /// </summary>
        private struct DailyTotalPageState { public int cnt; public ExcelSpire owner; public string newSheetname; public string workid_; public int sumcnt; public int iRow; public string alltitle; public string title1; public string atitle; public string title2; public double kbhap; public double konghap; public double silpay; public double ki_time1; public double ki_time4; public double wolkb; public double kb01; public double kb08; public double kb02; public double kb03; public double kong01; public double kong02; public double kong03; public double kong04; public double ki_time2; public double ki_time5; public double kb04; public double kb05; public double kb06; public double kb07; public double kong05; public double kong06; public double kong07; public double kong08; public double kb09; public double kb10; public double kb11; public double kb12; public double kong09; public double kong10; public double kong11; public double kong12; public double kb13; public double kb14; public double kb15; public double kb16; public double kong13; public double kong14; public double kong15; public double kong16; }
        private struct DepositPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public double silpay; }
        private struct WorkTitlePageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; }
        private struct LeavePageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public double tmisudang; }

        #endregion
    }
}
