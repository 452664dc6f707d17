/*
 * Builds a pay-slip ledger from the employee rows in ds, two employees per page, using a fresh
 * copy of an Excel template. Local functions share the method's variables and fields.
 * proc_pageskip starts each page through addSheet_new and, in PDF mode, first saves the page just
 * filled. proc_head writes label text from ds0 and proc_detail writes one employee's values, both
 * at a row offset of 0 for the top slip or 23 for the bottom one. In PDF mode the saved page files
 * are merged into one file; otherwise the sheet named Title is removed and the workbook copy is
 * saved.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using JaltaVio.ExcelClass;
using Spire.Xls;
using Spire.Xls.Core;
using System.Security.Policy;
using System.Diagnostics.Eventing.Reader;
using System.Security.Principal;


namespace JaltaVio.ExcelClass
{
    /// <summary>
    /// Spire.XLS 기반 Excel 보고서 생성 및 PDF 변환 클래스
    /// 
    /// 주요 기능:
    /// - Excel 템플릿 기반 보고서 생성
    /// - 시트 복제 및 페이지 분할
    /// - PDF 변환 및 병합
    /// </summary>
    internal partial class ExcelSpire
    {

        /// <summary>
        /// workid_ only tags the PDF file names, wdt supplies the pay-date text, and empparam lists
        /// employee codes to leave out; empparam must not be null, because Enumerable.Contains is
        /// called on it for every row.
        /// </summary>
        public void SP_RPT_KB_LIST2(string workid_, string wdt, string[] empparam)

        {


            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + @"Excel\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, @"PDF");// PDF 파일 

            // The template under ReadExcel is copied into the Excel folder, and only that copy is
            // loaded and later saved, so repeated runs always start from the unmodified template.
            Util.FileCopy(OriginalFile, InputFile);


            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = this.Title;
            // The local functions below write through this shared sheet field rather than taking a
            // sheet parameter, so every cell write lands on whatever sheet the field holds at that
            // moment.
            sheet = workbook.Worksheets[0];

            // b counts employees actually printed (excluded codes do not advance it), and its
            // parity picks the top or bottom slip; sumcnt counts pages started and becomes the
            // numeric suffix of sheet and PDF names.
            int b = 0;
            int sumcnt = 0;
            // sDayPdf is the list handed to PDFFile_Union at the end, so it is emptied here to
            // keep entries from an earlier run out of this merge.
            sDayPdf.Clear();

            string title1 = COMP;

            // proc_detail writes title2 into the slip only when it has at least eight characters.
            string title2 = (Util.ConvertToKoreanDate_NextMonth(wdt));
            // 이전달 (2023년 12월)  급여 (2024년 1월에  지급)


            string newSheetname = this.Title + "_" + (sumcnt).ToString();

            // Runs once per page, before the top slip is written. The first call finds sumcnt 0
            // and saves nothing; each later call saves the page just filled under the current
            // count, then increments it. Example: starting page two saves Title_workid_1.PDF, and
            // the new sheet is named Title_2. The last page is never saved here, which is why the
            // method saves it again after the loop.
            void proc_pageskip()
            {
                if (this.pdf__.Equals("PDF"))
                {
                    // The PDF name includes workid_, while the sheet name set after the increment
                    // does not.
                    newSheetname = this.Title + "_" + workid_ + "_" + (sumcnt).ToString();

                    string aa = FSMain.ExePath + @"PDFDay\" + newSheetname + @".PDF";
                    if (sumcnt > 0)
                    {
                        sheet_SaveToPdf(aa, cpdf4, true);
                    }
                }
                sumcnt++;
                newSheetname = this.Title + "_" + (sumcnt).ToString();

                // addSheet_new gets the template sheet name and the new page name; it runs in both
                // output modes, so Excel output also ends up with one sheet per page.
                addSheet_new(sheetname, newSheetname);


            }


            // Writes label text from ds0 into the even rows 4 to 18 of a slip. Each label sits
            // directly above the value that proc_detail writes from the same column name; for
            // example, the kb08 label goes in D4 and the employee's kb08 amount in D5. Every row
            // of ds0 writes the same cells, so with several rows the last row's text is what
            // remains.
            void proc_head(int skip)
            {
                foreach (DataRow drc in ds0.Tables[0].Rows)
                {

                    sheet.Range["D" + (4 + skip)].Text = drc["kb08"].ToString();
                    sheet.Range["E" + (4 + skip)].Text = drc["kb02"].ToString();
                    sheet.Range["F" + (4 + skip)].Text = drc["kb03"].ToString();
                    sheet.Range["G" + (4 + skip)].Text = drc["kb04"].ToString();
                    sheet.Range["H" + (4 + skip)].Text = drc["kb06"].ToString();

                    sheet.Range["C" + (6 + skip)].Text = drc["kb07"].ToString();
                    sheet.Range["D" + (6 + skip)].Text = drc["kb05"].ToString();
                    sheet.Range["E" + (6 + skip)].Text = drc["kb09"].ToString();
                    sheet.Range["F" + (6 + skip)].Text = drc["kb10"].ToString();
                    sheet.Range["G" + (6 + skip)].Text = drc["kb11"].ToString();
                    sheet.Range["G" + (6 + skip)].Text = drc["kb11"].ToString();

                    sheet.Range["H" + (6 + skip)].Text = drc["kb12"].ToString();

                    sheet.Range["C" + (8 + skip)].Text = drc["kb13"].ToString();
                    sheet.Range["D" + (8 + skip)].Text = drc["kb14"].ToString();
                    sheet.Range["E" + (8 + skip)].Text = drc["kb15"].ToString();
                    sheet.Range["F" + (8 + skip)].Text = drc["kb16"].ToString();

                    sheet.Range["C" + (10 + skip)].Text = drc["kbt01"].ToString();
                    sheet.Range["D" + (10 + skip)].Text = drc["kbt08"].ToString();
                    sheet.Range["E" + (10 + skip)].Text = drc["kbt02"].ToString();
                    sheet.Range["F" + (10 + skip)].Text = drc["kbt03"].ToString();
                    sheet.Range["G" + (10 + skip)].Text = drc["kbt04"].ToString();

                    sheet.Range["C" + (12 + skip)].Text = drc["kbt05"].ToString();
                    sheet.Range["D" + (12 + skip)].Text = drc["kbt06"].ToString();
                    sheet.Range["E" + (12 + skip)].Text = drc["kbt07"].ToString();
                    sheet.Range["F" + (12 + skip)].Text = drc["kbt09"].ToString();
                    sheet.Range["G" + (12 + skip)].Text = drc["kbt10"].ToString();
                    sheet.Range["H" + (12 + skip)].Text = drc["kbt11"].ToString();


                    sheet.Range["C" + (14 + skip)].Text = drc["kong01"].ToString();
                    sheet.Range["D" + (14 + skip)].Text = drc["kong02"].ToString();
                    sheet.Range["E" + (14 + skip)].Text = drc["kong03"].ToString();
                    sheet.Range["F" + (14 + skip)].Text = drc["kong04"].ToString();
                    sheet.Range["G" + (14 + skip)].Text = drc["kong05"].ToString();
                    sheet.Range["H" + (14 + skip)].Text = drc["kong06"].ToString();

                    sheet.Range["C" + (16 + skip)].Text = drc["kong07"].ToString();
                    sheet.Range["D" + (16 + skip)].Text = drc["kong08"].ToString();
                    sheet.Range["E" + (16 + skip)].Text = drc["kong09"].ToString();
                    sheet.Range["F" + (16 + skip)].Text = drc["kong10"].ToString();
                    sheet.Range["G" + (16 + skip)].Text = drc["kong11"].ToString();
                    sheet.Range["H" + (16 + skip)].Text = drc["kong12"].ToString();

                    sheet.Range["C" + (18 + skip)].Text = drc["kong13"].ToString();
                    sheet.Range["D" + (18 + skip)].Text = drc["kong14"].ToString();
                    sheet.Range["E" + (18 + skip)].Text = drc["kong15"].ToString();
                    sheet.Range["F" + (18 + skip)].Text = drc["kong16"].ToString();

                }




            }



            // Fills one employee's slip at the given offset. Identity and dates go in rows 1 to 3,
            // amounts in the odd rows 5 to 19, and the totals in H9, G19 and H19. Amounts are set
            // through NumberValue after ConStrToNum, so those cells hold numbers rather than text.
            void proc_detail(DataRow row, int skip)
            {



                // YE and MO are class fields, so every slip in one run shows the same year and
                // month heading.
                sheet.Range["A" + (1 + skip)].Text = YE + "년 " + MO + "월";
                sheet.Range["A" + (2 + skip)].Text = title1;

                sheet.Range["D" + (2 + skip)].Text = row["emp_cd"].ToString();
                sheet.Range["D" + (3 + skip)].Text = row["emp_nm"].ToString();

                // Hire dates shorter than eight characters are left blank instead of being passed
                // to ConvertToKoreanDate.
                if ((row["dt_ipsa"].ToString()).Length >= 8)
                {
                    sheet.Range["F" + (2 + skip)].Text = Util.ConvertToKoreanDate(row["dt_ipsa"].ToString());
                }
                sheet.Range["F" + (3 + skip)].Text = row["jumin"].ToString();

                if (title2.Length >= 8)
                {
                    sheet.Range["H" + (3 + skip)].Text = Util.ConvertToKoreanDate(title2);

                }
                sheet.Range["H" + (2 + skip)].Text = row["jikkb"].ToString();


                // B12 gets the working-day count, and B7 below gets wolkb; neither sits in the C
                // to H amount grid.
                sheet.Range["B" + (12 + skip)].NumberValue = Util.ConStrToNum(row["knmu_ilsu"].ToString());
                sheet.Range["H" + (9 + skip)].NumberValue = Util.ConStrToNum(row["kbhap"].ToString());

                sheet.Range["G" + (19 + skip)].NumberValue = Util.ConStrToNum(row["konghap"].ToString());
                sheet.Range["H" + (19 + skip)].NumberValue = Util.ConStrToNum(row["silpay"].ToString());

                sheet.Range["B" + (7 + skip)].NumberValue = Util.ConStrToNum(row["wolkb"].ToString());

                sheet.Range["C" + (5 + skip)].NumberValue = Util.ConStrToNum(row["kb01"].ToString());
                sheet.Range["D" + (5 + skip)].NumberValue = Util.ConStrToNum(row["kb08"].ToString());
                sheet.Range["E" + (5 + skip)].NumberValue = Util.ConStrToNum(row["kb02"].ToString());
                sheet.Range["F" + (5 + skip)].NumberValue = Util.ConStrToNum(row["kb03"].ToString());
                sheet.Range["G" + (5 + skip)].NumberValue = Util.ConStrToNum(row["kb04"].ToString());
                sheet.Range["H" + (5 + skip)].NumberValue = Util.ConStrToNum(row["kb06"].ToString());

                sheet.Range["C" + (7 + skip)].NumberValue = Util.ConStrToNum(row["kb07"].ToString());
                sheet.Range["D" + (7 + skip)].NumberValue = Util.ConStrToNum(row["kb05"].ToString());
                sheet.Range["E" + (7 + skip)].NumberValue = Util.ConStrToNum(row["kb09"].ToString());
                sheet.Range["F" + (7 + skip)].NumberValue = Util.ConStrToNum(row["kb10"].ToString());
                sheet.Range["G" + (7 + skip)].NumberValue = Util.ConStrToNum(row["kb11"].ToString());
                sheet.Range["H" + (7 + skip)].NumberValue = Util.ConStrToNum(row["kb12"].ToString());

                sheet.Range["C" + (9 + skip)].NumberValue = Util.ConStrToNum(row["kb13"].ToString());
                sheet.Range["D" + (9 + skip)].NumberValue = Util.ConStrToNum(row["kb14"].ToString());
                sheet.Range["E" + (9 + skip)].NumberValue = Util.ConStrToNum(row["kb15"].ToString());
                sheet.Range["F" + (9 + skip)].NumberValue = Util.ConStrToNum(row["kb16"].ToString());

                // Rows 11 and 13 depend on the pay type. The hourly type ("시급제") takes ki_time1 to
                // ki_time7, and the monthly type ("월급제") takes the kba columns. Any other value
                // leaves these cells as the template has them.
                if (row["knro_type1"].ToString().Equals("시급제"))
                {
                    sheet.Range["C" + (11 + skip)].NumberValue = Util.ConStrToNum(row["ki_time1"].ToString());
                    sheet.Range["D" + (11 + skip)].NumberValue = Util.ConStrToNum(row["ki_time2"].ToString());
                    sheet.Range["E" + (11 + skip)].NumberValue = Util.ConStrToNum(row["ki_time3"].ToString());
                    sheet.Range["F" + (11 + skip)].NumberValue = Util.ConStrToNum(row["ki_time4"].ToString());
                    sheet.Range["G" + (11 + skip)].NumberValue = Util.ConStrToNum(row["ki_time5"].ToString());

                    sheet.Range["C" + (13 + skip)].NumberValue = Util.ConStrToNum(row["ki_time6"].ToString());
                    sheet.Range["D" + (13 + skip)].NumberValue = Util.ConStrToNum(row["ki_time7"].ToString());
                }
                if (row["knro_type1"].ToString().Equals("월급제"))
                {
                    sheet.Range["C" + (11 + skip)].NumberValue = Util.ConStrToNum(row["kba01"].ToString());
                    sheet.Range["D" + (11 + skip)].NumberValue = Util.ConStrToNum(row["kba08"].ToString());
                    sheet.Range["E" + (11 + skip)].NumberValue = Util.ConStrToNum(row["kba02"].ToString());
                    sheet.Range["F" + (11 + skip)].NumberValue = Util.ConStrToNum(row["kba03"].ToString());
                    sheet.Range["G" + (11 + skip)].NumberValue = Util.ConStrToNum(row["kba04"].ToString());

                    sheet.Range["C" + (13 + skip)].NumberValue = Util.ConStrToNum(row["kba05"].ToString());
                    sheet.Range["D" + (13 + skip)].NumberValue = Util.ConStrToNum(row["kba06"].ToString());
                    sheet.Range["E" + (13 + skip)].NumberValue = Util.ConStrToNum(row["kba07"].ToString());
                    sheet.Range["F" + (13 + skip)].NumberValue = Util.ConStrToNum(row["kba09"].ToString());
                    sheet.Range["G" + (13 + skip)].NumberValue = Util.ConStrToNum(row["kba10"].ToString());
                }

                // The one-decimal format is applied to rows 11 and 13 whatever the pay type,
                // including cells that neither branch above filled.
                sheet.Range["C" + (11 + skip)].NumberFormat = "0.0";
                sheet.Range["D" + (11 + skip)].NumberFormat = "0.0";
                sheet.Range["E" + (11 + skip)].NumberFormat = "0.0";
                sheet.Range["F" + (11 + skip)].NumberFormat = "0.0";
                sheet.Range["G" + (11 + skip)].NumberFormat = "0.0";

                sheet.Range["C" + (13 + skip)].NumberFormat = "0.0";
                sheet.Range["D" + (13 + skip)].NumberFormat = "0.0";
                sheet.Range["E" + (13 + skip)].NumberFormat = "0.0";
                sheet.Range["F" + (13 + skip)].NumberFormat = "0.0";
                sheet.Range["G" + (13 + skip)].NumberFormat = "0.0";

                // Deduction amounts fill rows 15, 17 and 19 under the kong labels that proc_head
                // wrote one row higher.
                sheet.Range["C" + (15 + skip)].NumberValue = Util.ConStrToNum(row["kong01"].ToString());
                sheet.Range["D" + (15 + skip)].NumberValue = Util.ConStrToNum(row["kong02"].ToString());
                sheet.Range["E" + (15 + skip)].NumberValue = Util.ConStrToNum(row["kong03"].ToString());
                sheet.Range["F" + (15 + skip)].NumberValue = Util.ConStrToNum(row["kong04"].ToString());
                sheet.Range["G" + (15 + skip)].NumberValue = Util.ConStrToNum(row["kong05"].ToString());
                sheet.Range["H" + (15 + skip)].NumberValue = Util.ConStrToNum(row["kong06"].ToString());

                sheet.Range["C" + (17 + skip)].NumberValue = Util.ConStrToNum(row["kong07"].ToString());
                sheet.Range["D" + (17 + skip)].NumberValue = Util.ConStrToNum(row["kong08"].ToString());
                sheet.Range["E" + (17 + skip)].NumberValue = Util.ConStrToNum(row["kong09"].ToString());
                sheet.Range["F" + (17 + skip)].NumberValue = Util.ConStrToNum(row["kong10"].ToString());
                sheet.Range["G" + (17 + skip)].NumberValue = Util.ConStrToNum(row["kong11"].ToString());
                sheet.Range["H" + (17 + skip)].NumberValue = Util.ConStrToNum(row["kong12"].ToString());

                sheet.Range["C" + (19 + skip)].NumberValue = Util.ConStrToNum(row["kong13"].ToString());
                sheet.Range["D" + (19 + skip)].NumberValue = Util.ConStrToNum(row["kong14"].ToString());
                sheet.Range["E" + (19 + skip)].NumberValue = Util.ConStrToNum(row["kong15"].ToString());
                sheet.Range["F" + (19 + skip)].NumberValue = Util.ConStrToNum(row["kong16"].ToString());



            }


            // Employees come only from the first table. With no tables, nothing is printed, but
            // the final save and merge below still run.
            if (ds.Tables.Count > 0)
            {
                b = 0;
                foreach (DataRow rowd in ds.Tables[0].Rows)
                {
                    

                    // Employees whose code is in empparam are skipped without changing b, so the
                    // next printed employee takes the free slot.
                    if (!empparam.Contains(rowd["emp_cd"].ToString()))
                    {



                        // Even counts start a new page and use the top slip at offset 0. Example:
                        // the third printed employee has b = 2, so proc_pageskip opens page two
                        // before writing.
                        if ((b % 2) == 0)
                        {
                            proc_pageskip();
                            proc_head(0);
                            proc_detail(rowd, 0);

                        }
                        // Odd counts use the bottom slip at offset 23 on the page that is already
                        // open; for example, b = 1 puts the heading in A24. b is unchanged since
                        // the check above, so exactly one branch runs per employee.
                        if ((b % 2) == 1)
                        {

                            proc_head(23);

                            proc_detail(rowd, 23);

                        }
                        b++;

                    }


                }

            }
            // Saves the final page, which proc_pageskip never reaches because it saves a page only
            // when the next one starts. With no printed employees, sumcnt is still 0, so this name
            // ends in _0.
            if (this.pdf__.Equals("PDF"))
            {
                newSheetname = this.Title + "_" + workid_ + "_" + (sumcnt).ToString();


                string aa = FSMain.ExePath + @"PDFDay\" + newSheetname + @".PDF";
                sheet_SaveToPdf(aa, cpdf4, true);
            }

            //INPUTPDFFILE PDF저장

            if (this.pdf__.Equals("PDF"))
            {
                // Merges the page files collected in sDayPdf into the single InputFilePDF path
                // that getRptNM produced at the start.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow)
                {
                    View_PDF(InputFilePDF);
                }

            }
            else
            {
                //엑셀보기
                workbook.Worksheets.Remove(this.Title);

                // In Excel mode, the sheet named Title is removed before saving, so the file keeps
                // only the filled page sheets. The saved file overwrites the working copy in the
                // 2013 format, and free_excel is called afterwards.
                workbook.SaveToFile(InputFile, ExcelVersion.Version2013);

                free_excel();

            }



        }

    }
}
