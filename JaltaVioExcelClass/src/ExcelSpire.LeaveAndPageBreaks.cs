/*
 * Builds paged spreadsheet and PDF reports from a copy of a template workbook, writing into the
 * shared sheet field and page counters. SP_RPT_HYU1 copies the template, fills the leave
 * settlement report row by row and checks for a page break after each row. It then writes the
 * total, trims unused template rows and either merges the per-page PDFs or saves the workbook. The
 * helpers below follow one pattern: once cnt reaches skiprow they may close the page with a footer
 * and a per-page PDF, add a new sheet from the template, rewrite its header cells and reset cnt
 * and iRow. The first data row, header cells, file-name key and footer call differ per report, so
 * each report must use the helper that matches its template.
 */
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
namespace JaltaVio.ExcelClass

{
    partial class ExcelSpire

    {
        // 휴가정산
        public void SP_RPT_HYU1(string workid_,string wdt)
        {
            // 파일명 복사

            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";  // 원본 파일경로
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";    // 복사될 저장경로
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);   // 복사될 파일을 경로에 복사

            // Excel 열기
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];

            // Row 6 is the first row written on the template sheet.
            int iRow = 6;
            int cnt = 1;
            // sumcnt is the page number: it appears in each page's sheet name and PDF file name
            // and is passed to the footer.
            int sumcnt = 1;
            double amt = 0;
            double tmisudang = 0;

            // sDayPdf is the list merged into one PDF at the end; clearing it first keeps entries
            // from an earlier report out of this merge.
            sDayPdf.Clear();
            string title1 = COMP;
            string newSheetname = Title + "_" + sumcnt.ToString();
            // These local functions pack the caller's counters into a LeavePageState. Only
            // NextHyuPage copies values back, and only cnt, iRow, sumcnt and newSheetname. Any
            // change that WriteLeaveHeader or WriteLeaveTotal makes to the state is dropped, and
            // the caller keeps tmisudang itself.
            void SetHyuHeader(string workid, ref int cnt_, ref int iRow_, ref int sumcnt_, ref double tmisudang_, ref string title1_, ref string newSheetname_) { var p = new LeavePageState { cnt = cnt_, owner = this, sumcnt = sumcnt_, newSheetname = newSheetname_, workid_ = workid, iRow = iRow_, title1 = title1_, tmisudang = tmisudang_ }; WriteLeaveHeader(ref p); }
            void NextHyuPage(DataRow row, string workid, ref int cnt_, ref int iRow_, ref int sumcnt_, ref double tmisudang_, ref string title1_, ref string newSheetname_) { var p = new LeavePageState { cnt = cnt_, owner = this, sumcnt = sumcnt_, newSheetname = newSheetname_, workid_ = workid, iRow = iRow_, title1 = title1_, tmisudang = tmisudang_ }; CheckLeavePageBreak(row, ref p); cnt_ = p.cnt; iRow_ = p.iRow; sumcnt_ = p.sumcnt; newSheetname_ = p.newSheetname; }
            void WriteHyuTotal(string workid, ref int cnt_, ref int iRow_, ref int sumcnt_, ref double tmisudang_) { var p = new LeavePageState { cnt = cnt_, owner = this, sumcnt = sumcnt_, workid_ = workid, iRow = iRow_, tmisudang = tmisudang_ }; WriteLeaveTotal(ref p); }

            // Runs before the first page sheet is added at the next step, and none of the values
            // it touches reach the caller.
            SetHyuHeader(workid_, ref cnt, ref iRow, ref sumcnt, ref tmisudang, ref title1, ref newSheetname);
            // With no result table, no page sheet is added and the total block below writes
            // straight onto the sheet loaded from the template.
            if (ds.Tables.Count > 0)
            {
                addSheet_new(sheetname, newSheetname); // 새로운 시트 추가
                int tot1d = 0;
                int tot2d_ = 0;
                double tot1du = 0;
                // cnt counts rows on the current page and is reset by the page-break check; rowcnt
                // below is the serial number in column 1 and keeps counting across pages.
                cnt = 1;
                int rowcnt = 1;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    sheet.Range[iRow, 1].NumberValue = rowcnt;
                    sheet.Range[iRow, 2].Text = row["emp_nm"].ToString();
                    sheet.Range[iRow, 3].Text = row["dt_ipsa"].ToString();
                    sheet.Range[iRow, 4].Text = row["gisan"].ToString();
                    sheet.Range[iRow, 5].Text = row["ye"].ToString();
                    tot1d = 0;
                    tot2d_ = 0;
                    // Years are parsed with ConStrToNum; any value below 1 gives no entitlement,
                    // so columns 6 to 8 show 0.
                    if (Util.ConStrToNum(row["ye"].ToString()) >= 1)
                    {
                        tot1d = 15;
                        // Service years of 1 or more earn a base of 15 days plus one extra day per
                        // two years beyond the first; the fraction is dropped. Examples: ye=5
                        // gives (5-1)/2 = 2, so 17 days in total; ye=4 gives 1.5, so 1; ye=6
                        // gives 2.5, so 2.
                        tot2d_ = (int)((Util.ConStrToNum(row["ye"].ToString()) - 1)/2);
                    }
                    else
                    {
                        tot1d = 0;
                        tot2d_ = 0;
                    }
                    sheet.Range[iRow, 6].NumberValue = tot1d;
                    sheet.Range[iRow, 7].NumberValue = tot2d_;
                    // The 25-day ceiling applies to the entitlement in column 8 and to the
                    // remaining days and allowance in columns 22 and 24; column 7 keeps the
                    // uncapped extra days.
                    if (tot1d + tot2d_ < 25)
                    {
                        // Column 8 is the entitlement used by every later step: remaining days,
                        // the allowance and the grand total.
                        sheet.Range[iRow, 8].NumberValue = tot1d + tot2d_;
                    }
                    else
                    {
                        sheet.Range[iRow, 8].NumberValue = 25;
                        // tot2d_ is cut here so the sums in columns 22 and 24 use 25 days.
                        // Example: ye=23 gives 15+11=26, column 7 still shows 11, and tot2d_
                        // becomes 10.
                        tot2d_ = 25 - tot1d;
                    }
                    // Used days are the sum of the twelve monthly columns A01 to A12. Every one of
                    // these columns must exist in the result set, or the row indexer throws. Half
                    // days are kept, so 10.5 used days leave 5.5 of 16.
                    tot1du = ( Util.ConStrToNum(row["A01"].ToString()) + Util.ConStrToNum(row["A02"].ToString()) + Util.ConStrToNum(row["A03"].ToString()) + Util.ConStrToNum(row["A04"].ToString())  + Util.ConStrToNum(row["A05"].ToString()) + Util.ConStrToNum(row["A06"].ToString())
                    + Util.ConStrToNum(row["A07"].ToString()) + Util.ConStrToNum(row["A08"].ToString()) + Util.ConStrToNum(row["A09"].ToString()) + Util.ConStrToNum(row["A10"].ToString()) + Util.ConStrToNum(row["A11"].ToString()) + Util.ConStrToNum(row["A12"].ToString())
                        );
                    sheet.Range[iRow, 21].NumberValue = tot1du;
                    // Remaining days can turn negative when more days were used than granted.
                    // Example: 15 granted and 17 used give -2.
                    sheet.Range[iRow, 22].NumberValue = (tot1d + tot2d_) - tot1du;
                    sheet.Range[iRow, 23].NumberValue = Util.ConStrToNum(row["tong"].ToString()) ;
                    // The allowance is the tong value times the remaining days. It has the sign of
                    // the remaining days, so a negative balance lowers the running total.
                    amt = Util.ConStrToNum(row["tong"].ToString()) * ((tot1d + tot2d_) - tot1du);
                    sheet.Range[iRow, 24].NumberValue = amt;
                    // tmisudang accumulates over all rows on all pages and is written by the total
                    // step after the loop.
                    tmisudang = tmisudang + amt;
                    iRow++;
                    cnt++;
                    rowcnt++;
                    // Checked after the counters move on, so cnt is one more than the rows on this
                    // page. Example: with skiprow 30 the break comes after the 29th row.
                    NextHyuPage(row, workid_, ref cnt, ref iRow, ref sumcnt, ref tmisudang, ref title1, ref newSheetname);
                }
            }
            {
                // The total row is merged from A to W, leaving column X, where the allowance
                // column ends, outside the merge.
                sheet.Range["A" + iRow.ToString() + ":W" + iRow.ToString()].Merge();
                WriteHyuTotal(workid_, ref cnt, ref iRow, ref sumcnt, ref tmisudang);
                // After the total, rows from the next row down to skiprow+5 in columns A to X are
                // removed, so the last page ends at its total instead of showing empty template
                // rows.
                iRow++;
                CellRange fRange = sheet.Range["A" + iRow.ToString() + ":X" + (skiprow + 5).ToString()];
                sheet.DeleteRange(fRange, DeleteOption.None);
                // The last page gets its footer and PDF here, because the page-break check only
                // closes pages that filled up.
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    // Same name pattern as the per-page files: Title, workid_ and the page number
                    // joined by underscores, saved under PDFDay.
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
            }

            if (pdf__.Equals("PDF"))
            {
                // Joins the per-page PDFs listed in sDayPdf into InputFilePDF. In this branch the
                // workbook is never saved as xlsx.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);


                if (pdfshow)
                {

                    View_PDF(InputFilePDF);
                }
            }
            else

            {
                // The template sheet named Title is removed before saving, so the saved file holds
                // only the filled page sheets.
                workbook.Worksheets.Remove(Title);   // 원본 양식 시트는 삭제
                workbook.SaveToFile(InputFile, ExcelVersion.Version2016);
                free_excel();
            }
        }
        //Footer 저장
        private void NextPageByWorkId(DataRow row, ref int sumcnt, ref double tmisudang, ref string title1, string workid_, ref int cnt, ref int iRow, ref string newSheetname)
        {

            // cnt starts at 1 on each page and is raised after each row, so the page is full once
            // it reaches skiprow. Below that nothing changes.
            if (cnt >= skiprow)
            {

                // The footer goes on the full page before a new sheet becomes current; the PDF
                // step saves that same page.
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                // The page counter and first data row are reset for the new sheet, and sumcnt
                // moves on so the next sheet and file name differ.
                cnt = 1;
                sumcnt++;

                // Row 8 is the first data row on this layout; the new page keeps workid_ in cell
                // C3.
                iRow = 8;

                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[3, 3].Text = workid_;

            }
        }
        //Footer 저장2
        private void NextPageByWorkId2(DataRow row, ref int sumcnt, ref double tmisudang, ref string title1, string workid_, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // Identical to NextPageByWorkId: first data row 8 and workid_ in C3.
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;

                iRow = 8;

                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[3, 3].Text = workid_;

            }
        }
        //Footer 저장3
        private void NextPageByDate(DataRow row, ref int sumcnt, ref double tmisudang, ref string title1, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // Pages here are keyed by the Fdate field instead of a work id, and the layout starts
            // at row 6.
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;

                iRow = 6;

                newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                // The new page repeats title1 in A2.
                sheet.Range[2, 1].Text = title1;

            }
        }
        //Footer 저장4
        private void NextPageByKisu(DataRow row, ref int sumcnt, ref string title1, ref string title2, ref string kisu1, ref string kisu2, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // Here add_Footer runs only when writing PDF, so a spreadsheet-only run gets no footer
            // when a page fills.
            if (cnt >= skiprow)
            {
                if (pdf__.Equals("PDF"))
                {
                    add_Footer(sumcnt);
                    newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;

                // First data row 7; header cells A2, A3, B5 and D5 are refilled from the passed
                // titles.
                iRow = 7;

                newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 1].Text = title1;
                sheet.Range[3, 1].Text = title2;
                sheet.Range[5, 2].Text = kisu1;
                sheet.Range[5, 4].Text = kisu2;
            }
        }
            //Footer 저장5
        private void NextPageByKisu2(DataRow row, ref int sumcnt, ref string title1, ref string title2, ref string kisu1, ref string kisu2, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // Unlike NextPageByKisu, the footer is added whatever the output mode, and kisu2 goes
            // to E5 instead of D5.
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();

                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";

                    sheet_SaveToPdf(pdfFile, cpdf4, true);


                }
                cnt = 1;
                sumcnt++;

                iRow = 7;
                newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 1].Text = title1;
                sheet.Range[3, 1].Text = title2;
                sheet.Range[5, 2].Text = kisu1;
                sheet.Range[5, 5].Text = kisu2;
            }
        }
        //Footer 저장6
        private void NextPageByAccount(DataRow row, ref int sumcnt,ref int cntw, ref string title1, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // No footer is added at a break here, and a page PDF is written only when cntw is
            // above 0, so nothing is saved while that count is 0.
            if (cnt >= skiprow)
            {

                if (pdf__.Equals("PDF") && cntw > 0)
                {
                    newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();

                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";

                    sheet_SaveToPdf(pdfFile, cpdf4, true);


                }
                cnt = 1;
                sumcnt++;

                // First data row 6; the file name key is FKisu.
                iRow = 6;
                newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 4].Text = title1;
                // cnt was just set to 1, so this branch always runs: B2 takes Acnt_Name from the
                // row passed in, which must have that column.
                if (cnt == 1)
                {
                    sheet.Range[2, 4].Text = title1;
                    sheet.Range[2, 2].Text = row["Acnt_Name"].ToString();
                }
            }
        }
        //Footer 저장7
        private void NextPageByTitle(ref int sumcnt,ref int cntw, ref string title1, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // The file name has no key, only Title and the page number; the PDF is skipped while
            // cntw is 0.
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF") && cntw > 0)
                {
                    newSheetname = Title + "_" + sumcnt.ToString();

                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";

                    sheet_SaveToPdf(pdfFile, cpdf4, true);


                }
                cnt = 1;
                sumcnt++;

                // First data row 6 with title1 in D2.
                iRow = 6;
                newSheetname = Title + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 4].Text = title1;
                if (cnt == 1)
                {
                    sheet.Range[2, 4].Text = title1;
                }
            }
        }

        private void NextPageByTitle2(ref int sumcnt, ref int cntw, ref string title1, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // Same as NextPageByTitle, but for a layout whose data starts at row 4 and whose title
            // sits in C2.
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF") && cntw > 0)
                {
                    newSheetname = Title + "_" + sumcnt.ToString();

                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";

                    sheet_SaveToPdf(pdfFile, cpdf4, true);


                }
                cnt = 1;
                sumcnt++;

                iRow = 4;
                newSheetname = Title + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 3].Text = title1;
                if (cnt >= 1)
                {
                    sheet.Range[2, 3].Text = title1;

                }
             }
        }
        //Footr저장
        private void NextSlipPage(DataRow row,int tag, ref int sumcnt, ref string accnm, ref string[] words2, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // Used for slips: no add_Footer call, and the page file is written for both PDF and
            // PRINT modes.
            if (cnt >= skiprow)
            {
                if (pdf__.Equals("PDF") || pdf__.Equals("PRINT"))
                {
                    newSheetname = Title + "_" + accnm + "_" + sumcnt.ToString();
                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                    // Before the page is saved, the post date goes to C3, a continuation marker to
                    // F34 and words2[1] to H3, so words2 needs at least two entries.
                    sheet.Range[3, 3].Text = row["Post_date"].ToString();
                    sheet.Range[34, 6].Text = "뒷장에계속=>";
                    sheet.Range[3, 8].Text = words2[1];
                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                // The counters are reset whatever tag is, but a new sheet is added only when tag
                // is 1.
                cnt = 1;
                sumcnt++;
                iRow = 8;
                if (tag == 1)
                {
                    newSheetname = Title + "_" + accnm + "_" + sumcnt.ToString();
                    // These first writes land on the sheet current before addSheet_new; the same
                    // cells are written again after it for the new page.
                    sheet.Range[3, 3].Text = row["Post_date"].ToString();
                    sheet.Range[3, 8].Text = words2[1];
                    addSheet_new(sheetname, newSheetname);
                    sheet.Range[3, 3].Text = row["Post_date"].ToString();
                    sheet.Range[3, 8].Text = words2[1];
                }
                // Runs even when tag is not 1; then no sheet was added and the header is written
                // onto the sheet already current.
                SetSlipHeader(row, ref sumcnt, ref accnm, ref words2, ref cnt, ref newSheetname);
              
            }
        }
        //Footer저장2
        private void SetSlipHeader(DataRow row, ref int sumcnt, ref string accnm, ref string[] words2, ref int cnt, ref string newSheetname)
        {
            {
                // Writes only at the start of a page, when cnt is 1.
                if (cnt == 1)
                {
                    sheet.Range[3, 3].Text = row["Post_date"].ToString();
                    // Slip_Div 40 gives the receipt slip title and 30 the payment slip title. Any
                    // other value, empty included, gives the transfer slip title.
                    if (row["Slip_Div"].ToString().Equals("40"))
                    {
                        sheet.Range[2, 1].Text = "입  금  전  표";
                    }
                    else if (row["Slip_Div"].ToString().Equals("30"))
                    {
                        sheet.Range[2, 1].Text = "출  금  전  표";
                    }
                    else
                    {
                        sheet.Range[2, 1].Text = "대  체  전  표";
                    }

                }
            }
        }
        //Footr저장
        private void NextPageWithTitles(DataRow row, ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // First data row 5; title1 goes to B2 and title2 to H2 on the new page.
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();

                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";

                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;
                iRow = 5;

                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 2].Text = title1;
                sheet.Range[2, 8].Text = title2;
            }
        }
        /// <summary>
        /// Identical to NextPageWithTitles.
        /// </summary>
        private void NextPageWithTitles2(DataRow row, ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref int cnt, ref int iRow, ref string newSheetname)
        {
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();

                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";

                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;
                iRow = 5;

                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 2].Text = title1;
                sheet.Range[2, 8].Text = title2;
            }
        }
        /// <summary>
        /// Same break as NextPageWithTitles; the totals passed in are not read or changed here.
        /// </summary>
        private void NextMonthlyPage(ref double tot1,ref double tot2, ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref int cnt, ref int iRow, ref string newSheetname)
        {
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();

                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";

                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;
                iRow = 5;

                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 2].Text = title1;
                sheet.Range[2, 8].Text = title2;
            }
        }
        /// <summary>
        /// Writes the monthly subtotal row: the label in column B, centered, with tot1 in E and
        /// tot2 in I.
        /// </summary>
        private void WriteMonthlyTotal(ref double tot1, ref double tot2, ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref int cnt,ref int iRow, ref string kewytitle, ref string newSheetname)
        {
            sheet.Range[iRow, 2].Text = display_kewytitle("월계");
            sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow, 5].NumberValue = tot1;
            sheet.Range[iRow, 9].NumberValue = tot2;
            // The subtotal takes a row of its own, so both counters move on before the break
            // check.
            cnt++;
            iRow++;
            // The totals are zeroed so the next month adds up from nothing. The caller sees this
            // through the ref parameters.
            tot1 = 0;
            tot2 = 0;
            // A subtotal can fill the page, so the break check follows it just as it follows a
            // data row.
            NextMonthlyPage(ref tot1, ref tot2, ref sumcnt, ref title1, ref title2, ref workid_, ref cnt, ref iRow, ref newSheetname);
        }
        /// <summary>
        /// Same break pattern, first data row 5, with title1 in B2 and title2 in E2.
        /// </summary>
        private void NextJepumSilPage(ref double tot1, ref double tot2, ref double tot3, ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref string SlipNo, ref int cnt, ref int iRow, ref string kewytitle, ref string newSheetname)
        {
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;
                iRow = 5;

                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 2].Text = title1;
                sheet.Range[2, 5].Text = title2;
            }
        }
        //품의서
        private void WriteJepumSilTotal(ref double tot1, ref double tot2, ref double tot3, ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref string SlipNo, ref int cnt, ref int iRow, ref string kewytitle, ref string newSheetname)
        {
            // The total row puts tot1, tot2 and tot3 in columns E, G and I.
            sheet.Range[iRow, 2].Text = display_kewytitle("계");
            sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow, 5].NumberValue = tot1;
            sheet.Range[iRow, 7].NumberValue = tot2;
            sheet.Range[iRow, 9].NumberValue = tot3;
            // The whole row from A to L goes through set_range_round.
            CellRange fRange = sheet.Range["A" + iRow.ToString() + ":L" + iRow.ToString()];
            set_range_round(fRange, "3");
            // The row is counted, the three totals are cleared through ref, and the break check
            // runs, in that order, like the monthly subtotal.
            cnt++;
            iRow++;
            tot1 = 0;
            tot2 = 0;
            tot3 = 0;
            NextJepumSilPage(ref tot1, ref tot2, ref tot3, ref sumcnt, ref title1,ref title2, ref workid_, ref SlipNo, ref cnt, ref iRow, ref kewytitle, ref newSheetname);
        }
        //경비집계표
        private void NextCustListPage(ref double tot1, ref double tot2, ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref int cnt, ref int iRow, ref string kewytitle, ref string newSheetname)
        {
            // First data row 5, with title1 in B2 and title2 in H2.
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;
                iRow = 5;

                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 2].Text = title1;
                sheet.Range[2, 8].Text = title2;
            }
        }

        //경비집계표
        private void WriteCustListTotal(ref double tot1, ref double tot2, ref double tot3, ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref string SlipNo, ref int cnt, ref int iRow, ref string kewytitle, ref string newSheetname)
        {
            // Writes tot1 to tot3 in columns E, G and I. tot3 is zeroed here because
            // NextCustListPage does not take it.
            sheet.Range[iRow, 2].Text = display_kewytitle("월계");
            sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow, 5].NumberValue = tot1;
            sheet.Range[iRow, 7].NumberValue = tot2;
            sheet.Range[iRow, 9].NumberValue = tot3;
            CellRange fRange = sheet.Range["A" + iRow.ToString() + ":L" + iRow.ToString()];
            set_range_round(fRange, "3");
            cnt++;
            iRow++;
            tot1 = 0;
            tot2 = 0;
            tot3 = 0;
            NextCustListPage(ref tot1, ref tot2, ref sumcnt, ref title1, ref title2, ref workid_, ref cnt, ref iRow, ref kewytitle, ref newSheetname);
        }
        //지출
        //Footr저장
        private void NextCustSilPage(ref double tot1, ref double tot2, ref double tot3, ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref int cnt, ref int iRow, ref string kewytitle, ref string newSheetname)
        {
            // Same break as NextCustListPage, also with first data row 5 and titles in B2 and H2.
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();

                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";

                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;
                iRow = 5;

                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 2].Text = title1;
                sheet.Range[2, 8].Text = title2;
            }
        }

        //지출
        private void WriteCustSilTotal(ref double tot1, ref double tot2,ref double tot3,  ref int sumcnt, ref string title1, ref string title2, ref string workid_,   ref int cnt, ref int iRow, ref string kewytitle, ref string newSheetname)
        {
            // Same layout as WriteCustListTotal: label in B, totals in E, G and I, and row A to L
            // through set_range_round.
            sheet.Range[iRow, 2].Text = display_kewytitle("월계");
            sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow, 5].NumberValue = tot1;
            sheet.Range[iRow, 7].NumberValue = tot2;
            sheet.Range[iRow, 9].NumberValue = tot3;
            var fRange = sheet.Range["A" + iRow.ToString() + ":L" + iRow.ToString()];
            set_range_round(fRange, "3");
            cnt++;
            iRow++;
            tot1 = 0;
            tot2 = 0;
            tot3 = 0;
            NextCustSilPage(ref tot1, ref tot2, ref tot3, ref sumcnt, ref title1, ref title2, ref workid_, ref cnt, ref iRow, ref kewytitle, ref newSheetname);
        }
        //법인카드
        private void NextStockPage(ref double tot1,ref int sumcnt, ref string title1, ref string title2, ref string workid_, ref int cnt, ref int iRow, ref string newSheetname)
        {
            // First data row 8; the new page repeats title1 in D5.
            if (cnt >= skiprow)
            {
                add_Footer(sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;
                iRow = 8;

                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[5, 4].Text = title1;
            }
        }
        //매입세액불공제 현황
        private void NextStockListPage(ref double tot1, ref double tot2,ref int sumcnt, ref int cntw,ref string title1, ref string title2, ref int cnt, ref int iRow, ref string kewytitle, ref string newSheetname)
        {
            if (cnt >= skiprow)
            {
                // The unused rows below the last written row, columns A to AF down to skiprow+5,
                // are deleted before add_Footer2 closes the page. iRow is raised first, so one row
                // past the last written one is kept.
                iRow++;
                CellRange fRange = sheet.Range["A" + iRow.ToString() + ":AF" + (skiprow + 5).ToString()];
                sheet.DeleteRange(fRange, DeleteOption.None);
                add_Footer2(sumcnt);
                // As with the other cntw helpers, the page PDF is skipped while cntw is 0.
                if (pdf__.Equals("PDF")&& cntw > 0)
                {
                    newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();

                    string pdfFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";

                    sheet_SaveToPdf(pdfFile, cpdf4, true);
                }
                cnt = 1;
                sumcnt++;
                // First data row 5. The header holds title1 in R2 and FKisu in B2, and since cnt
                // is 1 here title1 is also written to D2.
                iRow = 5;
                newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 18].Text = title1;
                sheet.Range[2, 2].Text = FKisu;
                if (cnt == 1)
                {
                    sheet.Range[2, 4].Text = title1;
                }
            }
        }
    }
}
