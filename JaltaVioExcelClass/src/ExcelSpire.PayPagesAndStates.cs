/*
 * Writes the total rows for a wage sheet, a deposit sheet and a leave sheet in a Spire.Xls
 * workbook, and splits the deposit, title and leave reports across sheets, with optional PDF
 * output. Each report carries its own mutable page-state struct by ref. The row loop owns that
 * struct, and these helpers read and update it. Each page-break check does its steps in a fixed
 * order: footer, optional PDF, counter reset, page-number increment, new sheet, header. The footer
 * and PDF steps therefore still see the closing page's number, and the header is written after
 * addSheet_new, so it goes to the sheet that call leaves current. The trailing structs share one
 * set of fields: cnt, owner, sumcnt, newSheetname and iRow.
 */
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
        /// Writes four stacked total rows starting at page.iRow and leaves page.iRow on the last of them
        /// (three increments), so the caller continues from that row, not below it.
        /// </summary>
        private void WriteWageTotal(ref DailyTotalPageState page)
        { 
            // 일수합계 
            Spire.Xls.CellStyle stl = sheet.Range[page.iRow, 3].Style;
            // The label sits in column 3. The style is read from this same cell first, so the font
            // changes below start from the cell's existing formatting.
            sheet.Range[page.iRow, 3].Text = "합  계";

            // The size and bold settings are made on stl and then assigned back to the same cell.
            // That assignment is what applies them to the label.
            stl.Font.Size = 16;
            stl.Font.IsBold = true;
            sheet.Range[page.iRow, 3].Style = stl;

            // Columns 11, 16 and 17 are filled only on this first total row. The three lower rows
            // leave them empty.
            sheet.Range[page.iRow, 11].NumberValue = page.kbhap;
            sheet.Range[page.iRow, 16].NumberValue = page.konghap;
            sheet.Range[page.iRow, 17].NumberValue = page.silpay;
            sheet.Range[page.iRow, 4].NumberValue = page.ki_time1;
            sheet.Range[page.iRow, 5].NumberValue = page.ki_time4;
            // The "0.0" format changes only how the value is shown, not the stored number. For
            // example, 8.04 is stored as 8.04 and shown as 8.0.
            sheet.Range[page.iRow, 4].NumberFormat = "0.0";
            sheet.Range[page.iRow, 5].NumberFormat = "0.0";

            // page.wolkb is written on both the first and the second total row.
            sheet.Range[page.iRow, 6].NumberValue = page.wolkb;
            // Columns 7–10 take kb values and columns 12–15 take kong values on all four rows. On
            // this row the kb order is kb01, kb08, kb02, kb03, not sequential, so moving a value
            // means editing this exact mapping.
            sheet.Range[page.iRow, 7].NumberValue = page.kb01;
            sheet.Range[page.iRow, 8].NumberValue = page.kb08;
            sheet.Range[page.iRow, 9].NumberValue = page.kb02;
            sheet.Range[page.iRow, 10].NumberValue = page.kb03;

            sheet.Range[page.iRow, 12].NumberValue = page.kong01;
            sheet.Range[page.iRow, 13].NumberValue = page.kong02;
            sheet.Range[page.iRow, 14].NumberValue = page.kong03;
            sheet.Range[page.iRow, 15].NumberValue = page.kong04;

            // The first of three increments. Row two follows directly below with no gap row.
            page.iRow++;

            // The second hour pair goes in the same columns 4 and 5 with the same one-decimal
            // format as row one.
            sheet.Range[page.iRow, 4].NumberValue = page.ki_time2;
            sheet.Range[page.iRow, 5].NumberValue = page.ki_time5;
            sheet.Range[page.iRow, 4].NumberFormat = "0.0";
            sheet.Range[page.iRow, 5].NumberFormat = "0.0";
            
            sheet.Range[page.iRow, 6].NumberValue = page.wolkb;
            sheet.Range[page.iRow, 7].NumberValue = page.kb04;
            sheet.Range[page.iRow, 8].NumberValue = page.kb05;
            sheet.Range[page.iRow, 9].NumberValue = page.kb06;
            sheet.Range[page.iRow, 10].NumberValue = page.kb07;

            sheet.Range[page.iRow, 12].NumberValue = page.kong05;
            sheet.Range[page.iRow, 13].NumberValue = page.kong06;
            sheet.Range[page.iRow, 14].NumberValue = page.kong07;
            sheet.Range[page.iRow, 15].NumberValue = page.kong08;

            page.iRow++;

            // Rows three and four carry only the kb/kong grid. Columns 3–6 stay empty on them.
            sheet.Range[page.iRow, 7].NumberValue = page.kb09;
            sheet.Range[page.iRow, 8].NumberValue = page.kb10;
            sheet.Range[page.iRow, 9].NumberValue = page.kb11;
            sheet.Range[page.iRow, 10].NumberValue = page.kb12;

            sheet.Range[page.iRow, 12].NumberValue = page.kong09;
            sheet.Range[page.iRow, 13].NumberValue = page.kong10;
            sheet.Range[page.iRow, 14].NumberValue = page.kong11;
            sheet.Range[page.iRow, 15].NumberValue = page.kong12;

            // This is the last increment. Anything the caller writes at page.iRow without
            // advancing first lands on top of this fourth row.
            page.iRow++;
            sheet.Range[page.iRow, 7].NumberValue = page.kb13;
            sheet.Range[page.iRow, 8].NumberValue = page.kb14;
            sheet.Range[page.iRow, 9].NumberValue = page.kb15;
            sheet.Range[page.iRow, 10].NumberValue = page.kb16;

            sheet.Range[page.iRow, 12].NumberValue = page.kong13;
            sheet.Range[page.iRow, 13].NumberValue = page.kong14;
            sheet.Range[page.iRow, 14].NumberValue = page.kong15;
            sheet.Range[page.iRow, 15].NumberValue = page.kong16;
        }
        /// <summary>
        /// Runs before each deposit row. Once page.cnt reaches skiprow, the current sheet is closed
        /// and a fresh one is opened. Taking the state by ref is what lets the reset counters reach
        /// the caller; a struct passed by value would be reset only in a copy.
        /// </summary>
        private void CheckDepositPageBreak(DataRow row, ref DepositPageState page)
        {
            // The test is >= rather than ==, so a count that has already gone past skiprow still
            // forces a break instead of running on without end.
            if (page.cnt >= skiprow)
            {
                // 카운트가 skiprow 에 이르면 페이지 새로 등록해서 처리 
                add_Footer(page.sumcnt);
                // Equals is an exact, case-sensitive comparison, so only the exact text "PDF"
                // produces a PDF file.
                if (pdf__.Equals("PDF"))
                {
                    // This name still uses the old page.sumcnt, so the PDF carries the number of the
                    // page being closed. For example, with Title "T", workid_ "W" and sumcnt 2,
                    // the file is T_W_2.PDF.
                    page.newSheetname = Title + "_" + page.workid_ + "_" + page.sumcnt.ToString();
                    // "PDFDay\\" is appended straight onto FSMain.ExePath with no separator added.
                    // Whether the file lands inside a PDFDay folder therefore depends on how
                    // ExePath ends.
                    string pdffn = FSMain.ExePath + "PDFDay\\" + page.newSheetname + ".PDF";
                    sheet_SaveToPdf(pdffn, cpdf4, true);
                }
                //페이지 분리 
                page.cnt = 1;
                // The increment comes after the footer and PDF steps, so those still use the
                // closing page's number. With sumcnt 2 and Title "T", the new sheet becomes T_3,
                // and unlike the PDF name it has no workid_.
                page.sumcnt++;
                // Deposit data starts again at row 4, below the header cells in row 2 that
                // WriteDepositHeader fills.
                page.iRow = 4;
                page.newSheetname = Title + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
                // The header is written only after addSheet_new, so it goes to the sheet that call
                // leaves current rather than to the sheet just closed.
                WriteDepositHeader(ref page);
            }
        }
        private void WriteDepositHeader(ref DepositPageState page)
        {
            // The E2 label joins YE and MO with fixed text between them. Only E2 and A2 are
            // rewritten on each new deposit sheet. Any other header content has to come from the
            // sheet that addSheet_new creates.
            sheet.Range["E2"].Text = "입금년월: " + YE + "년 " + MO + "월";

            sheet.Range["A2"].Text = page.title1;
        }
        /// <summary>
        /// Writes the grand total on the current row. Only the paid amount page.silpay is summed here.
        /// </summary>
        private void WriteDepositTotal(ref DepositPageState page)
        {
            // The label goes in column 1 and the amount in column 5. iRow is not advanced, so the
            // total overwrites whatever is already on the row the caller points to.
            sheet.Range[page.iRow, 1].Text = "[합  계]";
            sheet.Range[page.iRow, 5].NumberValue = page.silpay;
        }
        private void CheckTitlePageBreak(DataRow row, ref WorkTitlePageState2 page)
        {
            // Same break sequence as the deposit report. Only the restart row differs, and the
            // header writes just A2.
            if (page.cnt >= skiprow)
            {
                // 카운트가 skiprow 에 이르면 페이지 새로 등록해서 처리 
                add_Footer(page.sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    page.newSheetname = Title + "_" + page.workid_ + "_" + page.sumcnt.ToString();
                    string pdffn = FSMain.ExePath + "PDFDay\\" + page.newSheetname + ".PDF";
                    sheet_SaveToPdf(pdffn, cpdf4, true);
                }
                //페이지 분리 
                page.cnt = 1;
                page.sumcnt++;
                // Title-report data starts again at row 5, one row lower than the deposit layout.
                page.iRow = 5;
                page.newSheetname = Title + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
                // The header is written after the new sheet is added, for the same reason as in
                // the deposit break.
                WriteTitleHeader(ref page);
            }
        }
        private void WriteTitleHeader(ref WorkTitlePageState2 page)
        {
            sheet.Range["A2"].Text = page.title1;
        }
        /// <summary>
        /// Returns at once and touches no state or sheet, so calling it has no effect.
        /// </summary>
        internal static void Noop()
        {
            return;
        }
        private void CheckLeavePageBreak(DataRow row, ref LeavePageState page)
        {
            // Same break sequence again. The leave layout restarts data at row 6 because its
            // header reaches down to row 3.
            if (page.cnt >= skiprow)
            {
                // 카운트가 skiprow 에 이르면 페이지 새로 등록해서 처리 
                add_Footer(page.sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    page.newSheetname = Title + "_" + page.workid_ + "_" + page.sumcnt.ToString();
                    string pdffn = FSMain.ExePath + "PDFDay\\" + page.newSheetname + ".PDF";
                    sheet_SaveToPdf(pdffn, cpdf4, true);
                }
                //페이지 분리 
                page.cnt = 1;
                page.sumcnt++;
                // Row 6 leaves rows 1–3 for the header and the rows above data for the template.
                page.iRow = 6;
                page.newSheetname = Title + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
                WriteLeaveHeader(ref page);
            }
        }
        private void WriteLeaveHeader(ref LeavePageState page)
        {
            sheet.Range["A2"].Text = page.title1;

            // workid_ is written to F3 and also starts the A1 title. For example, workid_ "W"
            // gives A1 the text "W년도 유급휴가 사용대장".
            sheet.Range["F3"].Text = page.workid_;

            sheet.Range["A1"].Text = page.workid_ + "년도 유급휴가 사용대장";
        }
        /// <summary>
        /// Writes the leave total row. Only page.tmisudang, in column 24, is totalled.
        /// </summary>
        private void WriteLeaveTotal(ref LeavePageState page)
        {
            // The total label goes in column 1. iRow is not advanced here, so the caller decides
            // which row receives the total.
            sheet.Range[page.iRow, 1].Text = "[합    계]";
            sheet.Range[page.iRow, 24].NumberValue = page.tmisudang;
        }

        #region "Struct"

        /// <summary>
        /// These are mutable structs, so each copy is independent. Every helper above takes its
        /// state by ref so that changes to cnt, sumcnt, iRow and newSheetname reach the caller's
        /// variable.
        /// </summary>
        private struct WorkPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; }
        private struct WorkPageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; }
        private struct TitlePageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public int iRow; public string title1; }
        private struct KisuPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public int iRow; public string title1; public string title2; public string kisu1; public string kisu2; }
        private struct KisuPageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public int iRow; public string title1; public string title2; public string kisu1; public string kisu2; }
        /// <summary>
        /// The weekly variants add cntw next to the shared fields. None of the methods shown reads
        /// it.
        /// </summary>
        private struct WeeklyPageState { public int cnt; public ExcelSpire owner; public int cntw; public string newSheetname; public int sumcnt; public int iRow; public string title1; }
        private struct WeeklyPageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public int cntw; public string newSheetname; public int iRow; public string title1; }
        private struct WeeklyPageState3 { public int cnt; public ExcelSpire owner; public int sumcnt; public int cntw; public string newSheetname; public int iRow; public string title1; }
        /// <summary>
        /// words2 is an array inside a struct. Copying the struct copies the reference, so two
        /// copies share and change the same array elements.
        /// </summary>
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
        /// <summary>
        /// The ledger states hold monthly and overall debit/credit sums plus rem and FKisuNext. The
        /// two ledger structs have the same fields.
        /// </summary>
        private struct LedgerPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public int cntw; public string newSheetname; public int iRow; public string title1; public double mondebit; public double monCredit; public double totdebit; public double totCredit; public double rem; public string FKisuNext; }
        private struct SlipPageState { public int cnt; public ExcelSpire owner; public string newSheetname; public string accnm; public int sumcnt; public int iRow; public string slipnum; public double totkum; public double totvat; }
        /// <summary>
        /// Beyond the shared fields, this state holds four double totals and a separate cnt11/tot11
        /// pair.
        /// </summary>
        private struct FourTotalPageState { public int cnt; public ExcelSpire owner; public double tot1; public double tot2; public double tot3; public double tot4; public int cnt11; public double tot11; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public string title2; }
        private struct WorkPageState3 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public int iRow; public string workid_; }
        private struct LedgerPageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public int cntw; public string newSheetname; public int iRow; public string title1; public double mondebit; public double monCredit; public double totdebit; public double totCredit; public double rem; public string FKisuNext; }
        /// <summary>
        /// Holds the running totals written by WriteWageTotal. Each field maps to one fixed cell
        /// in the four total rows.
        /// </summary>
        private struct DailyTotalPageState { public int cnt; public ExcelSpire owner; public string newSheetname; public string workid_; public int sumcnt; public int iRow; public string alltitle; public string title1; public string atitle; public string title2; public double kbhap; public double konghap; public double silpay; public double ki_time1; public double ki_time4; public double wolkb; public double kb01; public double kb08; public double kb02; public double kb03; public double kong01; public double kong02; public double kong03; public double kong04; public double ki_time2; public double ki_time5; public double kb04; public double kb05; public double kb06; public double kb07; public double kong05; public double kong06; public double kong07; public double kong08; public double kb09; public double kb10; public double kb11; public double kb12; public double kong09; public double kong10; public double kong11; public double kong12; public double kb13; public double kb14; public double kb15; public double kb16; public double kong13; public double kong14; public double kong15; public double kong16; }
        /// <summary>
        /// silpay is the only total kept for deposits. WriteDepositTotal reads it as it stands, so
        /// it must be built up before the total row is written.
        /// </summary>
        private struct DepositPageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public double silpay; }
        private struct WorkTitlePageState2 { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; }
        /// <summary>
        /// tmisudang is the only running total for leave. It is read only by WriteLeaveTotal, so it
        /// must be built up before that call.
        /// </summary>
        private struct LeavePageState { public int cnt; public ExcelSpire owner; public int sumcnt; public string newSheetname; public string workid_; public int iRow; public string title1; public double tmisudang; }

        #endregion
    }
}
