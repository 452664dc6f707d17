/*
 * Fills a payroll ledger workbook from the first table of ds, writing four sheet rows per
 * employee, and then outputs it as a merged PDF or a saved xlsx file. SP_RPT_LIST1 copies the
 * template, loads it and hands a snapshot of its locals to WriteWageHeader, NextWagePage and
 * WriteWageTotal through the local helpers. It keeps running sums of the pay and deduction columns
 * while it writes each employee row. After the total block it deletes the unused template rows and
 * copies rows back in through copyRow_sheet2. The pdf__ field picks between PDF output and saving
 * the workbook.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Spire.Pdf;
using Spire.Xls;
using DevExpress.XtraPdfViewer;

namespace JaltaVio.ExcelClass
{
    internal partial class ExcelSpire
    {

        /// <summary>
        /// workid_ goes into the PDF and sheet names, wdt becomes title2, employees whose emp_cd is
        /// in empparam are left out, and atitle picks the ledger heading.
        /// </summary>
        public void SP_RPT_LIST1(string workid_, string wdt, string[] empparam, string atitle)
        {
            // The template under ReadExcel is passed to Util.FileCopy with the Excel path, and the
            // workbook is then loaded from that Excel path, so every edit and the final save go to
            // that path and not to the ReadExcel template.
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Spire.Xls.Workbook();
            workbook.LoadFromFile(InputFile);
            string alltitle = atitle;
            // alltitle becomes 상여대장 only when atitle is exactly 상여; every other value, including
            // an empty one, gives 임금대장.
            if (atitle.Equals("상여"))
                alltitle = "상여대장";
            else
                alltitle = "임금대장";
            sheetname = Title;
            this.sheet = workbook.Worksheets[0];
            // Data starts at sheet row 10, and each employee takes four rows, so the first
            // employee fills rows 10–13 and the second fills rows 14–17. sumcnt is the numeric
            // suffix of the current sheet and PDF name.
            int iRow = 10, cnt = 1;
            int sumcnt = 1; // sheet  change 용
            #region 초기화
            // Running totals for the whole ledger, summed only over the employees that are
            // actually printed.
            double kbhap = 0, konghap = 0, silpay = 0, wolkb = 0;
            double ki_time1 = 0, ki_time2 = 0, ki_time4 = 0, ki_time5 = 0,
                  kb01, kb02, kb03, kb04, kb05, kb06, kb07, kb08, kb09, kb10, kb11, kb12,
                  kb13, kb14, kb15, kb16,
                  kong01, kong02, kong03, kong04, kong05, kong06, kong07, kong08,
                  kong09, kong10, kong11, kong12, kong13, kong14, kong15, kong16;
            kb01 = 0; kb02 = 0; kb03 = 0; kb04 = 0; kb05 = 0; kb06 = 0; kb07 = 0; kb08 = 0;
            kb09 = 0; kb10 = 0; kb11 = 0; kb12 = 0; kb13 = 0; kb14 = 0; kb15 = 0; kb16 = 0;
            kong01 = 0; kong02 = 0; kong03 = 0; kong04 = 0; kong05 = 0; kong06 = 0; kong07 = 0; kong08 = 0;
            kong09 = 0; kong10 = 0; kong11 = 0; kong12 = 0; kong13 = 0; kong14 = 0; kong15 = 0; kong16 = 0;
            #endregion
            // sDayPdf is emptied here so that the list merged by DevPdf.PDFFile_Union at the end
            // does not keep entries from an earlier call.
            sDayPdf.Clear();
            string title1 = this.COMP;
            string title2 = wdt;
            string newSheetname = Title + "_" + sumcnt.ToString();
            // Builds a fresh DailyTotalPageState from the current values of the locals. Because
            // the local function captures them, a call made after the loop carries the accumulated
            // totals, while the header call at the start sees zeros.
            DailyTotalPageState day_page() { return new DailyTotalPageState { cnt = cnt, owner = this, newSheetname = newSheetname, workid_ = workid_, sumcnt = sumcnt, iRow = iRow, alltitle = alltitle, title1 = title1, atitle = atitle, title2 = title2, kbhap = kbhap, konghap = konghap, silpay = silpay, ki_time1 = ki_time1, ki_time4 = ki_time4, wolkb = wolkb, kb01 = kb01, kb08 = kb08, kb02 = kb02, kb03 = kb03, kong01 = kong01, kong02 = kong02, kong03 = kong03, kong04 = kong04, ki_time2 = ki_time2, ki_time5 = ki_time5, kb04 = kb04, kb05 = kb05, kb06 = kb06, kb07 = kb07, kong05 = kong05, kong06 = kong06, kong07 = kong07, kong08 = kong08, kb09 = kb09, kb10 = kb10, kb11 = kb11, kb12 = kb12, kong09 = kong09, kong10 = kong10, kong11 = kong11, kong12 = kong12, kb13 = kb13, kb14 = kb14, kb15 = kb15, kb16 = kb16, kong13 = kong13, kong14 = kong14, kong15 = kong15, kong16 = kong16 }; }
            void WriteWageHeader() { var p = day_page(); this.WriteWageHeader(ref p); }
            // NextWagePage works on a copy, so its changes to cnt, sumcnt, iRow and newSheetname
            // are copied back and the loop carries on from where it left off. The totals are not
            // copied back, so it can only read them.
            void NextWagePage(DataRow row) { var p = day_page(); this.NextWagePage(row, ref p); cnt = p.cnt; sumcnt = p.sumcnt; iRow = p.iRow; newSheetname = p.newSheetname; }
            // Only iRow is taken back, so the row after the total block depends on what
            // WriteWageTotal leaves in it.
            void WriteWageTotal() { var p = day_page(); this.WriteWageTotal(ref p); iRow = p.iRow; }

            WriteWageHeader();
            string fullname;

            // With no table in ds, no employee rows are written and no new sheet is added, but the
            // total label, the total block and the row cleanup below still run.
            if (ds.Tables.Count > 0)
            {
                addSheet_new(sheetname, newSheetname);
                cnt = 1;
                int ih = 0;
                foreach (DataRow drv in ds.Tables[0].Rows)
                {
                    // An excluded employee is skipped before ih is incremented, so the printed
                    // numbers stay consecutive (1, 2, 3…) and that employee adds nothing to the
                    // totals.
                    if (empparam.Contains(drv["emp_cd"].ToString())) continue;
                    ih++;

                    sheet.Range[iRow, 1].NumberValue = ih;
                    // Columns A and B are merged down the employee's four rows, so the number and
                    // the name show once per block.
                    sheet.Range["A" + iRow.ToString() + ":A" + (iRow + 3).ToString()].Merge();


                    sheet.Range[iRow, 2].Text = drv["emp_nm"].ToString();
                    sheet.Range["B" + iRow.ToString() + ":B" + (iRow + 3).ToString()].Merge();

                    // A date is formatted only when its text is longer than six characters, so a
                    // short or empty value leaves the cell blank.
                    if (drv["dt_ipsa"].ToString().Length > 6)
                        sheet.Range[iRow, 3].Text = Util.ConvertToCustomFormat(drv["dt_ipsa"].ToString());

                    // Column K gets the pay sum and column P the deduction sum. Column Q (17) gets
                    // silpay, which is the rightmost column that the cleanup range and the border
                    // below cover.
                    sheet.Range[iRow, 11].NumberValue = Util.ConStrToNum( drv["kbhap"].ToString());
                    sheet.Range[iRow, 16].NumberValue = Util.ConStrToNum(drv["konghap"].ToString());

                    sheet.Range[iRow, 17].NumberValue = Util.ConStrToNum(drv["silpay"].ToString());

                    if (drv["knro_type1"].ToString().Equals("시급제"))
                    {
                        sheet.Range[iRow, 4].NumberValue = Util.ConStrToNum(drv["ki_time1"].ToString());
                        sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(drv["ki_time4"].ToString());
                    }

                    // For 시급제 rows, the ki_time1…ki_time7 values fill columns D and E down the
                    // four rows, leaving row four's column E unset.
                    if (drv["knro_type1"].ToString().Equals("시급제"))
                    {
                        sheet.Range[iRow, 4].NumberValue = Util.ConStrToNum(drv["ki_time1"].ToString());
                        sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(drv["ki_time2"].ToString());
                        sheet.Range[iRow + 1, 4].NumberValue = Util.ConStrToNum(drv["ki_time3"].ToString());
                        sheet.Range[iRow + 1, 5].NumberValue = Util.ConStrToNum(drv["ki_time4"].ToString());
                        sheet.Range[iRow + 2, 4].NumberValue = Util.ConStrToNum(drv["ki_time5"].ToString());
                        sheet.Range[iRow + 2, 5].NumberValue = Util.ConStrToNum(drv["ki_time6"].ToString());
                        sheet.Range[iRow + 3, 4].NumberValue = Util.ConStrToNum(drv["ki_time7"].ToString());
                    }

                    // For 월급제 rows, columns D and E hold the kba pairs labelled by the comments. A
                    // row whose type matches neither label leaves D and E empty.
                    if (drv["knro_type1"].ToString().Equals("월급제"))
                    {
                        sheet.Range[iRow, 4].NumberValue = Util.ConStrToNum(drv["kba01"].ToString()); //기준시간
                        sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(drv["kba08"].ToString()); //가산시간

                        sheet.Range[iRow + 1, 4].NumberValue = Util.ConStrToNum(drv["kba02"].ToString()); //연장
                        sheet.Range[iRow + 1, 5].NumberValue = Util.ConStrToNum(drv["kba03"].ToString()); //연장시간

                        sheet.Range[iRow + 2, 4].NumberValue = Util.ConStrToNum(drv["kba04"].ToString()); //야간
                        sheet.Range[iRow + 2, 5].NumberValue = Util.ConStrToNum(drv["kba06"].ToString()); //야간시간

                        sheet.Range[iRow + 3, 4].NumberValue = Util.ConStrToNum(drv["kba07"].ToString()); //휴일
                        sheet.Range[iRow + 3, 5].NumberValue = Util.ConStrToNum(drv["kba05"].ToString()); //휴일시간
                    }

                    // Only the first and second rows of the block get the one-decimal format for D
                    // and E. The third row gets no format here, and the fourth row's column C is
                    // formatted for the work-day count instead.
                    sheet.Range[iRow, 4].NumberFormat = "0.0";
                    sheet.Range[iRow, 5].NumberFormat = "0.0";


                    //기본급여내역
                    sheet.Range[iRow, 6].NumberValue = Util.ConStrToNum(drv["wolkb"].ToString());
                    // Row one holds kb01, kb08, kb02 and kb03 in columns G–J, which is not numeric
                    // order. The totals passed to WriteWageTotal use the same fields.
                    sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(drv["kb01"].ToString());
                    sheet.Range[iRow, 8].NumberValue = Util.ConStrToNum(drv["kb08"].ToString());
                    sheet.Range[iRow, 9].NumberValue = Util.ConStrToNum(drv["kb02"].ToString());
                    sheet.Range[iRow, 10].NumberValue = Util.ConStrToNum(drv["kb03"].ToString());


                    //공제내역
                    sheet.Range[iRow, 12].NumberValue = Util.ConStrToNum(drv["kong01"].ToString());
                    sheet.Range[iRow, 13].NumberValue = Util.ConStrToNum(drv["kong02"].ToString());
                    sheet.Range[iRow, 14].NumberValue = Util.ConStrToNum(drv["kong03"].ToString());
                    sheet.Range[iRow, 15].NumberValue = Util.ConStrToNum(drv["kong04"].ToString());

                    // Each iRow++ moves to the next of the four rows in the block. The fourth
                    // increment, after the totals, moves to the next employee's first row.
                    iRow++;

                    sheet.Range[iRow, 2].Text = drv["knro_type1"].ToString();
                    if (drv["tae_taejik_dt"].ToString().Length > 6)
                        sheet.Range[iRow, 3].Text = Util.ConvertToCustomFormat(drv["tae_taejik_dt"].ToString());

                    sheet.Range[iRow, 4].NumberFormat = "0.0";
                    sheet.Range[iRow, 5].NumberFormat = "0.0";

                    // wolkb is written again on the second row, but it is added to the total only
                    // once per employee.
                    sheet.Range[iRow, 6].NumberValue = Util.ConStrToNum(drv["wolkb"].ToString());
                    sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(drv["kb04"].ToString());
                    sheet.Range[iRow, 8].NumberValue = Util.ConStrToNum(drv["kb05"].ToString());
                    sheet.Range[iRow, 9].NumberValue = Util.ConStrToNum(drv["kb06"].ToString());
                    sheet.Range[iRow, 10].NumberValue = Util.ConStrToNum(drv["kb07"].ToString());

                    sheet.Range[iRow, 12].NumberValue = Util.ConStrToNum(drv["kong05"].ToString());
                    sheet.Range[iRow, 13].NumberValue = Util.ConStrToNum(drv["kong06"].ToString());
                    sheet.Range[iRow, 14].NumberValue = Util.ConStrToNum(drv["kong07"].ToString());
                    sheet.Range[iRow, 15].NumberValue = Util.ConStrToNum(drv["kong08"].ToString());


                    iRow++;
                    sheet.Range[iRow, 3].Text = drv["jumin"].ToString();

                    sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(drv["kb09"].ToString());
                    sheet.Range[iRow, 8].NumberValue = Util.ConStrToNum(drv["kb10"].ToString());
                    sheet.Range[iRow, 9].NumberValue = Util.ConStrToNum(drv["kb11"].ToString());
                    sheet.Range[iRow, 10].NumberValue = Util.ConStrToNum(drv["kb12"].ToString());

                    sheet.Range[iRow, 12].NumberValue = Util.ConStrToNum(drv["kong09"].ToString());
                    sheet.Range[iRow, 13].NumberValue = Util.ConStrToNum(drv["kong10"].ToString());
                    sheet.Range[iRow, 14].NumberValue = Util.ConStrToNum(drv["kong11"].ToString());
                    sheet.Range[iRow, 15].NumberValue = Util.ConStrToNum(drv["kong12"].ToString());

                    iRow++;
                    // The work-day count is written as text, so the "0.0" format set next does not
                    // act on it as a number.
                    sheet.Range[iRow, 3].Text = drv["knmu_ilsu"].ToString();
                    sheet.Range[iRow, 3].NumberFormat = "0.0";

                    // sikb is shown in column F of the fourth row but is not added to any running
                    // total.
                    sheet.Range[iRow, 6].NumberValue = Util.ConStrToNum(drv["sikb"].ToString());
                    sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(drv["kb13"].ToString());
                    sheet.Range[iRow, 8].NumberValue = Util.ConStrToNum(drv["kb14"].ToString());
                    sheet.Range[iRow, 9].NumberValue = Util.ConStrToNum(drv["kb15"].ToString());
                    sheet.Range[iRow, 10].NumberValue = Util.ConStrToNum(drv["kb16"].ToString());

                    //공제내역
                    sheet.Range[iRow, 12].NumberValue = Util.ConStrToNum(drv["kong13"].ToString());
                    sheet.Range[iRow, 13].NumberValue = Util.ConStrToNum(drv["kong14"].ToString());
                    sheet.Range[iRow, 14].NumberValue = Util.ConStrToNum(drv["kong15"].ToString());
                    sheet.Range[iRow, 15].NumberValue = Util.ConStrToNum(drv["kong16"].ToString());
                    sheet.Range[iRow, 17].Style.HorizontalAlignment = HorizontalAlignType.Right;

                    // Each value is run through Util.ConStrToNum again rather than read back from
                    // the cells, so the totals come from the same source strings that were
                    // written.
                    silpay += Util.ConStrToNum(drv["silpay"].ToString());
                    konghap += Util.ConStrToNum(drv["konghap"].ToString());
                    kbhap += Util.ConStrToNum(drv["kbhap"].ToString());

                    wolkb += Util.ConStrToNum(drv["wolkb"].ToString());
                    kb01 += Util.ConStrToNum(drv["kb01"].ToString());
                    kb02 += Util.ConStrToNum(drv["kb02"].ToString());
                    kb03 += Util.ConStrToNum(drv["kb03"].ToString());
                    kb04 += Util.ConStrToNum(drv["kb04"].ToString()); 
                    kb05 += Util.ConStrToNum(drv["kb05"].ToString());
                    kb06 += Util.ConStrToNum(drv["kb06"].ToString());
                    kb07 += Util.ConStrToNum(drv["kb07"].ToString());
                    kb08 += Util.ConStrToNum(drv["kb08"].ToString());
                    kb09 += Util.ConStrToNum(drv["kb09"].ToString());
                    kb10 += Util.ConStrToNum(drv["kb10"].ToString());
                    kb11 += Util.ConStrToNum(drv["kb11"].ToString());
                    kb12 += Util.ConStrToNum(drv["kb12"].ToString());
                    kb13 += Util.ConStrToNum(drv["kb13"].ToString());
                    kb14 += Util.ConStrToNum(drv["kb14"].ToString());
                    kb15 += Util.ConStrToNum(drv["kb15"].ToString());
                    kb16 += Util.ConStrToNum(drv["kb16"].ToString());

                    kong01 += Util.ConStrToNum(drv["kong01"].ToString());
                    kong02 += Util.ConStrToNum(drv["kong02"].ToString());
                    kong03 += Util.ConStrToNum(drv["kong03"].ToString());
                    kong04 += Util.ConStrToNum(drv["kong04"].ToString());
                    kong05 += Util.ConStrToNum(drv["kong05"].ToString());
                    kong06 += Util.ConStrToNum(drv["kong06"].ToString());
                    kong07 += Util.ConStrToNum(drv["kong07"].ToString());
                    kong08 += Util.ConStrToNum(drv["kong08"].ToString());
                    kong09 += Util.ConStrToNum(drv["kong09"].ToString());
                    kong10 += Util.ConStrToNum(drv["kong10"].ToString());
                    kong11 += Util.ConStrToNum(drv["kong11"].ToString());
                    kong12 += Util.ConStrToNum(drv["kong12"].ToString());
                    kong13 += Util.ConStrToNum(drv["kong13"].ToString());
                    kong14 += Util.ConStrToNum(drv["kong14"].ToString());
                    kong15 += Util.ConStrToNum(drv["kong15"].ToString());
                    kong16 += Util.ConStrToNum(drv["kong16"].ToString());

                    iRow++;
                    // cnt counts the employees written since the last value NextWagePage hands
                    // back. It is reset to 1 before the loop and taken from the page state after
                    // each call.
                    cnt++;
                    // NextWagePage is called once for each employee actually printed.
                    NextWagePage(drv);
                }
            }
            // The total label is placed in the row after the last employee block and merged across
            // A–E over the same four-row height as an employee block.
            string tt = display_kewytitle("합계");
            this.sheet.Range[iRow, 1].Text = tt;
            CellStyle style = this.sheet.Range[iRow, 1].Style;
            style.Font.Size = 16;
            style.Font.IsBold = true;
            this.sheet.Range[iRow, 1].Style.HorizontalAlignment = HorizontalAlignType.Center;
            this.sheet.Range["A" + iRow.ToString() + ":E" + (iRow + 3).ToString()].Merge();
            WriteWageTotal();
            iRow++;

            // Deletes from the row after the totals through the template's last data row,
            // skiprow*4+9. For example, with skiprow 10 and iRow 30 this is A30:Q49, so rCnt is
            // 20.
            CellRange deleteRow = this.sheet.Range["A" + iRow.ToString() + ":Q" + ((skiprow * 4) + 9).ToString()];

            int rCnt = deleteRow.RowCount;
            sheet.DeleteRange(deleteRow, default(DeleteOption));

            // For each deleted row index, copyRow_sheet2 is called over columns 1–17 with
            // sheet_num 2 and a row height of 11.
            for (int ii = iRow; ii < iRow + rCnt; ii++)
            {
                copyRow_sheet2(col_start: 1, col_end: 17, sheet_num: 2, rowindex: ii, rowheight: 11);
            }
            // A thick black bottom edge goes on the row just above the cleared area, which ends
            // the ledger under the total block.
            CellRange range = this.sheet.Range["A" + (iRow - 1).ToString() + ":Q" + (iRow - 1).ToString()];
            //라인이 날라간 부분 최종 line 긋기 
            range.Borders[BordersLineType.EdgeBottom].LineStyle = LineStyleType.Thick;
            range.Borders[BordersLineType.EdgeBottom].Color = System.Drawing.Color.Black;

            if (pdf__.Equals("PDF"))
            {
                // The last sheet is saved as a PDF named Title_workid__sumcnt in the PDFDay folder
                // before the collected files in sDayPdf are merged into InputFilePDF.
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                fullname = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(fullname, cpdf4, true);
            }

            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);
                // pdfshow only controls whether the merged PDF is opened in the viewer. The merged
                // file is written either way.
                if (pdfshow)
                {
                    View_PDF(InputFilePDF);
                }
            }
            else
            {
                // In the xlsx branch, the worksheet named Title is removed before saving as Excel
                // 2016, leaving the sheets the report wrote, and then free_excel is called.
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2016);
                free_excel();
            }
        }
    }
}
