/*
 * Builds payroll reports from the DataSet in ds by copying an Excel template, filling it with
 * Spire.Xls, and writing either a workbook or merged PDFs. The three report methods share the same
 * sequence: copy the template from ReadExcel to Excel, load it, clear sDayPdf, fill one or more
 * sheets, and finish. When pdf__ is "PDF" the finish step unions the per-sheet PDFs into
 * InputFilePDF. Otherwise it removes the template sheet and saves the workbook. SP_RPT_KB_LIST1
 * makes one slip sheet per employee. RptKBList3 and SP_EMP_LIST1 write paged lists and hand
 * page-break bookkeeping to state structs that carry their counters.
 */
using JaltaVio.ExcelClass;
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JaltaVio.ExcelClass
{
    internal partial class ExcelSpire
    {
        /// <summary>
        /// Builds one pay slip per employee row in ds.Tables[0], skipping every emp_cd listed in
        /// empparam. The local functions read the shared fields ds, ds0, sheet and Title. Because
        /// of that, paths are built from Title before it is reassigned below.
        /// </summary>
        public void SP_RPT_KB_LIST1(string workid_, string wdt, string[] empparam)
        {
            // 엑셀저장 경로
            ExcelDir_Output = FSMain.execelpath;
            // The template is copied to the Excel folder and only the copy is loaded and later
            // overwritten, so the file under ReadExcel is never edited.
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;

            string newSheetname = "";
            sheet = workbook.Worksheets[0];

            int i = 0;
            int sumcnt = 0;
            // sDayPdf is cleared so that the final PDF union only picks up files from this run.
            sDayPdf.Clear();

            // Returns the first and last emp_cd of ds.Tables[0], with null or DBNull mapped to "".
            // With no table or no rows, both entries are "".
            string[] GetFirstLastEmpCd()
            {
                string firstEmpCd = "";
                string lastEmpCd = "";

                if (ds != null && ds.Tables.Count > 0)
                {
                    DataTable dt = ds.Tables[0];
                    int rowCount = dt.Rows.Count;

                    if (rowCount > 0)
                    {
                        object firstValue = dt.Rows[0]["emp_cd"];
                        object lastValue = dt.Rows[rowCount - 1]["emp_cd"];

                        firstEmpCd = firstValue == null || firstValue == DBNull.Value
                            ? ""
                            : firstValue.ToString();

                        lastEmpCd = lastValue == null || lastValue == DBNull.Value
                            ? ""
                            : lastValue.ToString();
                    }
                }

                return new string[] { firstEmpCd, lastEmpCd };
            }

            // Scans every row and returns "emp_nm_tel" for the matching emp_cd. If several rows
            // match, the last one wins. If none match, it returns "".
            string getTel(string emp_cd)
            {
                string ret = "";
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    if (emp_cd.Equals(row["emp_cd"].ToString()))
                    {
                        ret = row["emp_nm"].ToString() + "_" + row["tel"].ToString();
                    }
                }
                return ret;
            }

            // Must run after the sheet is filled. In PDF mode it saves the filled sheet as
            // "name_tel_급여_workid" under 급여배포.
            void proc_pageskip(string tel)
            {
                string pdfPath;
                // Outside PDF mode this does nothing, so workbook output keeps every filled sheet
                // in memory until the final save.
                if (pdf__.Equals("PDF"))
                {
                    newSheetname = tel + "_" + Title + "_" + workid_;
                    pdfPath = FSMain.ExePath + "급여배포\\" + newSheetname + ".PDF";
                    sheet_SaveToPdf(pdfPath, cpdf4, true);
                }
            }

            // Copies the label texts of the single-row result ds0 into A8:A22 and E7:E22. If ds0
            // has several rows, each pass overwrites the same cells, so the last row's labels
            // stay. The skip argument is not read.
            void proc_head(int skip)
            {
                foreach (DataRow row in ds0.Tables[0].Rows)
                {
                    sheet.Range[$"A8"].Text = row["kb08"].ToString();
                    sheet.Range[$"A9"].Text = row["kb02"].ToString();
                    sheet.Range[$"A10"].Text = row["kb03"].ToString();
                    sheet.Range[$"A11"].Text = row["kb04"].ToString();
                    sheet.Range[$"A12"].Text = row["kb06"].ToString();
                    sheet.Range[$"A13"].Text = row["kb07"].ToString();
                    sheet.Range[$"A14"].Text = row["kb05"].ToString();
                    sheet.Range[$"A15"].Text = row["kb09"].ToString();
                    sheet.Range[$"A16"].Text = row["kb10"].ToString();
                    sheet.Range[$"A17"].Text = row["kb11"].ToString();
                    sheet.Range[$"A18"].Text = row["kb12"].ToString();
                    sheet.Range[$"A19"].Text = row["kb13"].ToString();
                    sheet.Range[$"A20"].Text = row["kb14"].ToString();
                    sheet.Range[$"A21"].Text = row["kb15"].ToString();
                    sheet.Range[$"A22"].Text = row["kb16"].ToString();

                    sheet.Range[$"E7"].Text = row["kong01"].ToString();
                    sheet.Range[$"E8"].Text = row["kong02"].ToString();
                    sheet.Range[$"E9"].Text = row["kong03"].ToString();
                    sheet.Range[$"E10"].Text = row["kong04"].ToString();
                    sheet.Range[$"E11"].Text = row["kong05"].ToString();
                    sheet.Range[$"E12"].Text = row["kong06"].ToString();
                    sheet.Range[$"E13"].Text = row["kong07"].ToString();
                    sheet.Range[$"E14"].Text = row["kong08"].ToString();
                    sheet.Range[$"E15"].Text = row["kong09"].ToString();
                    sheet.Range[$"E16"].Text = row["kong10"].ToString();
                    sheet.Range[$"E17"].Text = row["kong11"].ToString();
                    sheet.Range[$"E18"].Text = row["kong12"].ToString();
                    sheet.Range[$"E19"].Text = row["kong13"].ToString();
                    sheet.Range[$"E20"].Text = row["kong14"].ToString();
                    sheet.Range[$"E21"].Text = row["kong15"].ToString();
                    sheet.Range[$"E22"].Text = row["kong16"].ToString();
                }
            }

            // Fills one employee's slip on the current sheet. It writes the header cells, the
            // amounts in C7:C22 and G7:G22, and the totals in C23, G23 and G24. Column B depends
            // on the pay type.
            void proc_detail(DataRow row, int skip)
            {
                string title1 = COMP;
                // G4 gets a date derived by Util.ConvertToKoreanDate_NextMonth from the wdt
                // argument. B1 is built from the YE and MO fields instead.
                string title2 = Util.ConvertToKoreanDate_NextMonth(wdt);

                sheet.Range[$"B1"].Text = YE + "년 " + MO + "월";


                sheet.Range[$"C36"].Text = title1;
                sheet.Range[$"G4"].Text = title2;

                sheet.Range[$"B4"].Text = row["emp_nm"].ToString();
                sheet.Range[$"B3"].Text = row["emp_cd"].ToString();

                // The hire date is converted only when it is longer than 8 characters. A shorter
                // or empty dt_ipsa leaves E3 as the template has it. The jumin and jikkb checks
                // below use the same pattern with minimum lengths of 6 and 2.
                if (row["dt_ipsa"].ToString().Length > 8)
                {
                    sheet.Range[$"E3"].Text = Util.ConvertToKoreanDate(row["dt_ipsa"].ToString());
                }

                if (row["jumin"].ToString().Length >= 6)
                {
                    sheet.Range[$"E4"].Text = row["jumin"].ToString();
                }

                if (row["jikkb"].ToString().Length >= 2)
                {
                    sheet.Range[$"G3"].Text = row["jikkb"].ToString();
                }

                // Every amount goes through Util.ConStrToNum and is written as a number rather
                // than text, so the template's number formats and any formulas apply.
                sheet.Range[$"C23"].NumberValue = Util.ConStrToNum(row["kbhap"].ToString());
                sheet.Range[$"G23"].NumberValue = Util.ConStrToNum(row["konghap"].ToString());
                sheet.Range[$"G24"].NumberValue = Util.ConStrToNum(row["silpay"].ToString());

                sheet.Range[$"D6"].NumberValue = Util.ConStrToNum(row["wolkb"].ToString());

                sheet.Range[$"C7"].NumberValue = Util.ConStrToNum(row["kb01"].ToString());
                sheet.Range[$"C8"].NumberValue = Util.ConStrToNum(row["kb08"].ToString());
                sheet.Range[$"C9"].NumberValue = Util.ConStrToNum(row["kb02"].ToString());
                sheet.Range[$"C10"].NumberValue = Util.ConStrToNum(row["kb03"].ToString());
                sheet.Range[$"C11"].NumberValue = Util.ConStrToNum(row["kb04"].ToString());
                sheet.Range[$"C12"].NumberValue = Util.ConStrToNum(row["kb06"].ToString());
                sheet.Range[$"C13"].NumberValue = Util.ConStrToNum(row["kb07"].ToString());
                sheet.Range[$"C14"].NumberValue = Util.ConStrToNum(row["kb05"].ToString());
                sheet.Range[$"C15"].NumberValue = Util.ConStrToNum(row["kb09"].ToString());
                sheet.Range[$"C16"].NumberValue = Util.ConStrToNum(row["kb10"].ToString());
                sheet.Range[$"C17"].NumberValue = Util.ConStrToNum(row["kb11"].ToString());
                sheet.Range[$"C18"].NumberValue = Util.ConStrToNum(row["kb12"].ToString());
                sheet.Range[$"C19"].NumberValue = Util.ConStrToNum(row["kb13"].ToString());
                sheet.Range[$"C20"].NumberValue = Util.ConStrToNum(row["kb14"].ToString());
                sheet.Range[$"C21"].NumberValue = Util.ConStrToNum(row["kb15"].ToString());
                sheet.Range[$"C22"].NumberValue = Util.ConStrToNum(row["kb16"].ToString());

                // 월급제
                if (row["knro_type1"].ToString().Equals("월급제"))
                {
                    // For monthly-paid rows, the kba amounts go into B7:B22 through SetCellBlank,
                    // so a zero amount shows as an empty cell instead of 0.0.
                    SetCellBlank($"B7", Util.ConStrToNum(row["kba01"].ToString()));
                    SetCellBlank($"B8", Util.ConStrToNum(row["kba08"].ToString()));
                    SetCellBlank($"B9", Util.ConStrToNum(row["kba02"].ToString()));
                    SetCellBlank($"B10", Util.ConStrToNum(row["kba03"].ToString()));
                    SetCellBlank($"B11", Util.ConStrToNum(row["kba04"].ToString()));
                    SetCellBlank($"B12", Util.ConStrToNum(row["kba06"].ToString()));
                    SetCellBlank($"B13", Util.ConStrToNum(row["kba07"].ToString()));
                    SetCellBlank($"B14", Util.ConStrToNum(row["kba05"].ToString()));
                    SetCellBlank($"B15", Util.ConStrToNum(row["kba09"].ToString()));
                    SetCellBlank($"B16", Util.ConStrToNum(row["kba10"].ToString()));
                    SetCellBlank($"B17", Util.ConStrToNum(row["kba11"].ToString()));
                    SetCellBlank($"B18", Util.ConStrToNum(row["kba12"].ToString()));
                    SetCellBlank($"B19", Util.ConStrToNum(row["kba13"].ToString()));
                    SetCellBlank($"B20", Util.ConStrToNum(row["kba14"].ToString()));
                    SetCellBlank($"B21", Util.ConStrToNum(row["kba15"].ToString()));
                    SetCellBlank($"B22", Util.ConStrToNum(row["kba16"].ToString()));
                }

                // 시급제는
                if (row["knro_type1"].ToString().Equals("시급제"))
                {
                    // For hourly rows, ki_time1 to ki_time5 fill B7:B11 and ki_time6 fills B13.
                    // B12 is not written. Zero hours still show as 0.0. A knro_type1 that matches
                    // neither type leaves column B untouched.
                    sheet.Range[$"B7"].NumberValue = Util.ConStrToNum(row["ki_time1"].ToString());
                    sheet.Range[$"B7"].NumberFormat = "0.0";
                    sheet.Range[$"B8"].NumberValue = Util.ConStrToNum(row["ki_time2"].ToString());
                    sheet.Range[$"B8"].NumberFormat = "0.0";
                    sheet.Range[$"B9"].NumberValue = Util.ConStrToNum(row["ki_time3"].ToString());
                    sheet.Range[$"B9"].NumberFormat = "0.0";
                    sheet.Range[$"B10"].NumberValue = Util.ConStrToNum(row["ki_time4"].ToString());
                    sheet.Range[$"B10"].NumberFormat = "0.0";
                    sheet.Range[$"B11"].NumberValue = Util.ConStrToNum(row["ki_time5"].ToString());
                    sheet.Range[$"B11"].NumberFormat = "0.0";
                    sheet.Range[$"B13"].NumberValue = Util.ConStrToNum(row["ki_time6"].ToString());
                    sheet.Range[$"B13"].NumberFormat = "0.0";
                }

                sheet.Range[$"G7"].NumberValue = Util.ConStrToNum(row["kong01"].ToString());
                sheet.Range[$"G8"].NumberValue = Util.ConStrToNum(row["kong02"].ToString());
                sheet.Range[$"G9"].NumberValue = Util.ConStrToNum(row["kong03"].ToString());
                sheet.Range[$"G10"].NumberValue = Util.ConStrToNum(row["kong04"].ToString());
                sheet.Range[$"G11"].NumberValue = Util.ConStrToNum(row["kong05"].ToString());
                sheet.Range[$"G12"].NumberValue = Util.ConStrToNum(row["kong06"].ToString());
                sheet.Range[$"G13"].NumberValue = Util.ConStrToNum(row["kong07"].ToString());
                sheet.Range[$"G14"].NumberValue = Util.ConStrToNum(row["kong08"].ToString());
                sheet.Range[$"G15"].NumberValue = Util.ConStrToNum(row["kong09"].ToString());
                sheet.Range[$"G16"].NumberValue = Util.ConStrToNum(row["kong10"].ToString());
                sheet.Range[$"G17"].NumberValue = Util.ConStrToNum(row["kong11"].ToString());
                sheet.Range[$"G18"].NumberValue = Util.ConStrToNum(row["kong12"].ToString());
                sheet.Range[$"G19"].NumberValue = Util.ConStrToNum(row["kong13"].ToString());
                sheet.Range[$"G20"].NumberValue = Util.ConStrToNum(row["kong14"].ToString());
                sheet.Range[$"G21"].NumberValue = Util.ConStrToNum(row["kong15"].ToString());
                sheet.Range[$"G22"].NumberValue = Util.ConStrToNum(row["kong16"].ToString());
            }

            // e holds "name_tel" of the first row and is used only in the initial newSheetname.
            // The loop rebuilds the name for each row.
            string b = GetFirstLastEmpCd()[0];
            string e = getTel(b);

            // From here Title is "급여". Sheet names and the final Remove use this value, while
            // sheetname and the file paths keep the earlier Title.
            Title = "급여";

            newSheetname = e + "_" + Title;
            // If ds has no tables, no sheet is added. The method then goes straight to the PDF
            // union or the save.
            if (ds.Tables.Count > 0)
            {
                i = 0;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // The empty branch skips employees whose emp_cd appears in empparam. Only the
                    // other rows increase sumcnt and i and get a sheet.
                    if (empparam.Contains(row["emp_cd"].ToString()))
                    {
                    }
                    else
                    {
                        // Each employee gets a sheet copied from the clean template, named before
                        // it is filled.
                        sumcnt++;
                        // Example: emp_nm "Kim", tel "0101" and workid_ "W1" give
                        // "Kim_0101_급여_W1". The same text without "_급여_W1" is passed to
                        // proc_pageskip.
                        newSheetname = row["emp_nm"].ToString() + "_" + row["tel"].ToString() + "_" + Title + "_" + workid_;
                        addSheet_new(sheetname, newSheetname);
                        proc_head(0);
                        proc_detail(row, 0);
                        proc_pageskip(row["emp_nm"].ToString() + "_" + row["tel"].ToString());
                        i++;
                    }
                }
            }
            
            // In PDF mode the per-employee PDFs are joined into InputFilePDF and shown only when
            // pdfshow is set. In Excel mode the sheet named by Title is removed and the workbook
            // is saved over InputFile.
            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);
                if ( pdfshow ) View_PDF(InputFilePDF);
            }
            else
            {
                workbook.Worksheets.Remove(Title);

                workbook.SaveToFile(InputFile, ExcelVersion.Version2016);
                free_excel();
            }

        }


        // 빈값이면 비우고, 값이 있으면 표시하는 함수
        public void SetCellBlank(string cellRange, double value, string numberFormat = "0.0")
        {
            // Only an exact zero is blanked. For example, 0 leaves the cell as an empty string,
            // and 8.5 is stored as a number shown as "8.5" with the default "0.0" format.
            if (value == 0)
            {
                // 0이면 비워두기
                sheet.Range[cellRange].Text = "";
            }
            else
            {
                // 값이 있으면 표시 (예: 0.0 형식)
                sheet.Range[cellRange].NumberValue = value;
                sheet.Range[cellRange].NumberFormat = numberFormat;
            }
        }

        /// <summary>
        /// Writes a paged deposit list with one row per employee: sequence number, name, bankname,
        /// kaebun and silpay. A running silpay total is printed at the bottom.
        /// </summary>
        public void RptKBList3(string workid_, string wdt)
        {
            // 엑셀저장 경로
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");

            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;

            string newSheetname = "";
            sheet = workbook.Worksheets[0];

            // Data rows start at sheet row 4. cnt counts rows on the current page, and sumcnt
            // numbers the pages starting from 1.
            int iRow = 4;
            int cnt = 1;
            int sumcnt = 1;
            double silpay = 0;

            sDayPdf.Clear();

            string title1 = COMP;
            // Each call snapshots the current locals into a new DepositPageState. The helpers work
            // on that copy through ref, so changes reach the locals only where they are copied
            // back.
            DepositPageState deposit_page() { return new DepositPageState { cnt = cnt, owner = this, sumcnt = sumcnt, newSheetname = newSheetname, workid_ = workid_, iRow = iRow, title1 = title1, silpay = silpay }; }
            void proc_head(string sname) { var p = deposit_page(); WriteDepositHeader(ref p); }
            // After each row, CheckDepositPageBreak may move to a new page. Its cnt, sumcnt, iRow
            // and newSheetname are copied back, which is how later rows land on the right page and
            // row.
            void proc_detail(DataRow row, int skip) { var p = deposit_page(); CheckDepositPageBreak(row, ref p); cnt = p.cnt; sumcnt = p.sumcnt; iRow = p.iRow; newSheetname = p.newSheetname; }
            // This call takes its snapshot after the loop, so WriteDepositTotal sees the final
            // accumulated silpay.
            void proc_total_bottom_print() { var p = deposit_page(); WriteDepositTotal(ref p); }

            newSheetname = Title + "_" + sumcnt.ToString();


            // The header is written before addSheet_new runs, using whatever sheet currently
            // refers to.
            proc_head(newSheetname);


            if (ds.Tables.Count > 0)
            {
                addSheet_new(sheetname, newSheetname);
                cnt = 1;

                int ll = 1;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // ll numbers rows across the whole list and is never reset. cnt is reset only
                    // through page-break state.
                    sheet.Range[iRow, 1].NumberValue = ll;
                    sheet.Range[iRow, 2].Text = row["emp_nm"].ToString();
                    sheet.Range[iRow, 3].Text = row["bankname"].ToString();
                    sheet.Range[iRow, 4].Text = row["kaebun"].ToString();
                    sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(row["silpay"].ToString());
                    // The total adds the same ConStrToNum value that was written to column 5, so
                    // the printed total matches the printed rows.
                    silpay = silpay + Util.ConStrToNum(row["silpay"].ToString());

                    iRow++;
                    cnt++;
                    ll++;

                    proc_detail(row, 0);
                }
            }
            // Example: with three rows and no page break, iRow goes from 4 to 7. A7:D7 is merged
            // for the total label, and the total is written on row 7.
            sheet.Range[$"A{iRow}:D{iRow}"].Merge();
            proc_total_bottom_print();
            iRow++;

            // The range from the row after the total down to skiprow + 3, across columns A to F,
            // is deleted so that unused template rows do not print. With the example above, that
            // is A8:F{skiprow+3}.
            CellRange cr = sheet.Range[$"A{iRow.ToString()}:F{skiprow + 3}"];
            sheet.DeleteRange(cr);

            // The footer receives the final page number, because sumcnt may have been raised by
            // page breaks in the loop.
            add_Footer(sumcnt);

            if (pdf__.Equals("PDF"))
            {
                // Only the last page is saved here, as Title_workid_page under PDFDay. Its file
                // name uses the final sumcnt.
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                string pdfPath = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(pdfPath, cpdf4, true);
            }

            // Excel Save
            if (pdf__.Equals("PDF"))
            {
                // The union reads sDayPdf, which was cleared at the start of this method.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                // 생성된 PDF를 바로 확인
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else
            {
                // The sheet named Title is removed before saving. sheetname was taken from the
                // same Title earlier in this method.
                workbook.Worksheets.Remove(Title);

                workbook.SaveToFile(InputFile, ExcelVersion.Version2016);
                free_excel();
            }
        }

        /// <summary>
        /// Writes a paged employee list from ds.Tables[0] with the same page-break pattern as
        /// RptKBList3, but starts at row 5 and has no total row.
        /// </summary>
        public void SP_EMP_LIST1(string workid_, string wdt)
        {
            // 엑셀저장 경로
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");

            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            string newSheetname = "";
            sheet = workbook.Worksheets[0];

            int iRow = 5;
            int cnt = 1;
            int sumcnt = 1;
            sDayPdf.Clear();

            string title1 = COMP;
            // Builds a fresh WorkTitlePageState2 from the current locals on each call. Only
            // proc_detail copies the updated counters back.
            WorkTitlePageState2 title_page() { return new WorkTitlePageState2 { cnt = cnt, owner = this, sumcnt = sumcnt, newSheetname = newSheetname, workid_ = workid_, iRow = iRow, title1 = title1 }; }
            void proc_head(string sname) { var p = title_page(); WriteTitleHeader(ref p); }
            void proc_detail(DataRow row) { var p = title_page(); CheckTitlePageBreak(row, ref p); cnt = p.cnt; sumcnt = p.sumcnt; iRow = p.iRow; newSheetname = p.newSheetname; }

            newSheetname = Title + "_" + sumcnt.ToString();

            // The header is written on the current sheet before addSheet_new creates the first
            // page sheet.
            proc_head(newSheetname);

            if (ds.Tables.Count > 0)
            {
                addSheet_new(sheetname, newSheetname);
                cnt = 1;

                int ll = 1;
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    // Columns 1 to 11 and 13 are filled. Column 12 is left as the template has it.
                    // Only payment is written as a number; every other field is copied as text.
                    sheet.Range[iRow, 1].NumberValue = ll;
                    sheet.Range[iRow, 2].Text = row["emp_nm"].ToString();
                    sheet.Range[iRow, 3].Text = row["jumin"].ToString();
                    sheet.Range[iRow, 4].Text = row["addr"].ToString();

                    sheet.Range[iRow, 5].Text = row["dt_ipsa"].ToString();
                    sheet.Range[iRow, 6].Text = row["tae_taejik_dt"].ToString();
                    sheet.Range[iRow, 7].Text = row["knmu_jangso"].ToString();
                    sheet.Range[iRow, 8].Text = row["jikkb"].ToString();
                    sheet.Range[iRow, 9].Text = row["knro_type1"].ToString();
                    sheet.Range[iRow, 10].NumberValue = Util.ConStrToNum(row["payment"].ToString());
                    sheet.Range[iRow, 11].Text = row["div_tae"].ToString();
                    // upmu_desc goes to column 13. The deletion below clears columns A through N.
                    sheet.Range[iRow, 13].Text = row["upmu_desc"].ToString();

                    iRow++;
                    cnt++;
                    ll++;

                    // The page-break check runs after iRow and cnt have advanced, so it sees the
                    // row position for the next entry.
                    proc_detail(row);
                }
            }
            // iRow advances once past the last data row, so one empty row is kept before the
            // deleted range starts.
            iRow++;
            // For example, with ten rows from row 5, iRow ends at 16. The range A16:N{skiprow+3}
            // is then deleted.
            CellRange cr = sheet.Range[$"A{iRow.ToString()}:N{skiprow + 3}"];
            sheet.DeleteRange(cr);

            add_Footer(sumcnt);

            if (pdf__.Equals("PDF"))
            {
                // As in RptKBList3, the final page is saved as a PDF under PDFDay. Its name ends
                // with the last page number.
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                string pdfPath = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(pdfPath, cpdf4, true);
            }

            // Excel Save
            if (pdf__.Equals("PDF"))
            {
                // The collected page PDFs are merged into InputFilePDF and opened only when
                // pdfshow is set.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                // 생성된 PDF를 바로 확인
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else
            {
                // In Excel mode the template sheet is dropped and the file is saved in the 2016
                // format over InputFile before free_excel is called.
                workbook.Worksheets.Remove(Title);

                workbook.SaveToFile(InputFile, ExcelVersion.Version2016);
                free_excel();
            }
        }
    }
}
