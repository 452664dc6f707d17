/*
 * Fills copies of Excel report templates through Spire.Xls from the shared datasets ds and ds2,
 * then either exports the pages to PDF and merges them or saves the workbook as .xlsx. Every
 * method starts the same way: it copies the template from ReadExcel\ to Excel\ under the report
 * Title, loads that copy into the shared workbook field and points sheet at the first worksheet.
 * The pdf__ field picks the output at the end. SP_SD_WnMain and SP_SD_WnMain2 fill one fixed page
 * and delete the template rows left empty. The other three start numbered sheets through
 * addSheet_new and keep their page counters in step with helper methods through state structs
 * passed by ref. The shared fields (workbook, sheet, sDayPdf, FKisu and the file paths) are
 * overwritten on each call, so two of these methods must not run at once on one instance.
 */
using Spire.Xls;
using Spire.Xls.Core.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace JaltaVio.ExcelClass
{
    partial class ExcelSpire
    {
        /// <summary>
        /// Puts two records on each page. The first record on a page goes to the left block
        /// (columns 5 and 7), and any later record goes to the right block (columns 25 and 27). A
        /// new numbered sheet starts when the count passes skiprow. Example with skiprow 2: records
        /// 1 and 2 fill sheet Title_workid_1. Record 3 exports that page in PDF mode, raises
        /// filecnt to 2 and lands in the left block of Title_workid_2.
        /// </summary>
        public void SELECT_JH_PRINT(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + @"Excel\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            // Loading the copy means the writes below and the save at the end go to InputFile and
            // never to OriginalFile.
            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];

            int iRow = 5;                          // 시작 condition, totalcondition 값
            int cnt5 = 1;
            int filecnt = 1;
            // Cleared because the merge at the end unions every entry of sDayPdf into
            // InputFilePDF, so entries left from an earlier report would be merged as well.
            sDayPdf.Clear();

            string FRQ = "";
            // The same Fdate2 text is written for every record.
            string WOLSU = Fdate2;

            if (ds.Tables.Count > 0)
            {
                String newSheetname = Title + "_" + workid_ + "_" + filecnt.ToString();
                // The first numbered sheet is added only when ds holds a table; the cell writes
                // that follow go through the sheet field.
                addSheet_new(sheetname, newSheetname);

                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    // cnt5 counts the records placed on the current page, so a value above skiprow
                    // means the page is full and is exported before a fresh one starts. The check
                    // runs before a record is written, so the page that is current when the loop
                    // ends is not exported here.
                    if (cnt5 > skiprow)
                    {

                        if (pdf__.Equals("PDF"))
                        {
                            newSheetname = Title + "_" + workid_ + "_" + filecnt.ToString();
                            string spdf = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                            // The PDF takes the sheet name, so each page becomes its own file in
                            // PDFDay, numbered by filecnt.
                            sheet_SaveToPdf(spdf, cpdf4, true);
                        }

                        // Reset so the incoming record lands in the left block of the new sheet.
                        cnt5 = 1;
                        filecnt = filecnt + 1;

                        iRow = 5;

                        newSheetname = Title + "_" + workid_ + "_" + filecnt.ToString();
                        addSheet_new(sheetname, newSheetname);

                    }

                    // Joins Chil1, Chil2 and Wolsu into the period line; e.g. "A", "B" and "3"
                    // give "A   -    B    3  개월분".
                    FRQ = dr["Chil1"].ToString() + "   -    " + dr["Chil2"].ToString() + "    " + dr["Wolsu"].ToString() + "  개월분";

                    if (cnt5 == 1)
                    {
                        sheet.Range[6, 5].Text = dr["CustName"].ToString();
                        sheet.Range[8, 5].Text = dr["Dae"].ToString();
                        sheet.Range[10, 7].NumberValue = Util.ConStrToNum(dr["Kum"].ToString());
                        sheet.Range[18, 5].Text = FRQ;
                        sheet.Range[20, 5].Text = WOLSU;
                    }
                    else
                    {
                        // Right-hand block: same rows as the left block, with columns shifted by
                        // 20.
                        sheet.Range[6, 25].Text = dr["CustName"].ToString();
                        sheet.Range[8, 25].Text = dr["Dae"].ToString();
                        sheet.Range[10, 27].NumberValue = Util.ConStrToNum(dr["Kum"].ToString());
                        sheet.Range[18, 25].Text = FRQ;
                        sheet.Range[20, 25].Text = WOLSU;

                    }

                    ++iRow;
                    ++cnt5;
                }
            }



            // Exports the last page, which the check inside the loop never reaches. If ds had no
            // table, this exports whatever sheet holds, which is the loaded template.
            if (pdf__.Equals("PDF"))
            {
                string newSheetname = Title + "_" + workid_ + "_" + filecnt.ToString();
                string spdf = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(spdf, cpdf4, true);
            }
            if (pdf__.Equals("PDF"))
            {
                // Merges the page PDFs gathered in sDayPdf into the single file named by getRptNM;
                // in PDF mode the workbook itself is not saved.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF);
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else
            {
                // Drops the template sheet named Title so that only the filled numbered sheets are
                // saved, in Excel 2016 format, over the working copy.
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, Spire.Xls.ExcelVersion.Version2016);
                free_excel();
            }
            return;
        }
        /// <summary>
        /// Fills one fixed page. Header cells come from the first ds row. ds rows go from row 9
        /// into 23 slots (rows 9–31), and ds2 rows go from row 35 into 7 slots (rows 35–41). The
        /// slots that stayed empty are then deleted. Data goes straight into the first worksheet
        /// and no sheet is added.
        /// </summary>
        public void SP_SD_WnMain(string workid_)
        {
            // Writes the header block. It is called only for the first ds row, so the header
            // fields of later rows are not shown.
            void title_proc(DataRow row)
            {
                sheet.Range[3, 4].Text = row["name"].ToString();
                sheet.Range[3, 22].NumberValue = Util.ConStrToNum(row["kum"].ToString());
                sheet.Range[4, 4].NumberValue = Util.ConStrToNum(row["Su"].ToString());
                sheet.Range[4, 20].Text = row["SeonJogun"].ToString();
                sheet.Range[5, 4].Text = row["Ipgodate"].ToString();
                sheet.Range[5, 10].Text = row["KeDate"].ToString();
                sheet.Range[6, 4].Text = row["LC_Id"].ToString();
                sheet.Range[6, 10].Text = row["CodeCha"].ToString();
                sheet.Range[6, 20].Text = row["Offer"].ToString();
            }

            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + @"Excel\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];

            int iRow = 9;                          // 시작 
            int cnt = 1;                               // rows count
            int filecnt = 1;
            sDayPdf.Clear();

            string FRQ = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            string NALJA = Title + "_" + filecnt.ToString();

            if (ds.Tables.Count > 0)
            {
                // The period text is written only when ds has a table.
                sheet.Range[2, 4].Text = FRQ;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (cnt == 1)
                    {
                        title_proc(dr);
                    }

                    sheet.Range[iRow, 1].Text = dr["Nalja"].ToString();
                    sheet.Range[iRow, 4].Text = dr["WJeog_Name"].ToString();
                    sheet.Range[iRow, 14].NumberValue = Util.ConStrToNum(dr["Wonga"].ToString());
                    sheet.Range[iRow, 18].NumberValue = Util.ConStrToNum(dr["Vat"].ToString());

                    sheet.Range[iRow, 22].Text = dr["Bigo"].ToString();

                    ++iRow;
                    ++cnt;
                }
            }

            // The second block always starts at this fixed row, whatever number of ds rows came
            // before.
            iRow = 35;

            if (ds2.Tables.Count > 0)
            {
                foreach (DataRow dr in ds2.Tables[0].Rows)
                {
                    sheet.Range[iRow, 1].Text = dr["Jepum_Name"].ToString();
                    sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(dr["Dan"].ToString());
                    sheet.Range[iRow, 10].NumberValue = Util.ConStrToNum(dr["Quantity"].ToString());
                    sheet.Range[iRow, 13].NumberValue = Util.ConStrToNum(dr["amount"].ToString());
                    sheet.Range[iRow, 16].NumberValue = Util.ConStrToNum(dr["total"].ToString());
                    sheet.Range[iRow, 19].NumberValue = Util.ConStrToNum(dr["net"].ToString());
                    sheet.Range[iRow, 21].NumberValue = Util.ConStrToNum(dr["Su"].ToString());
                    sheet.Range[iRow, 23].NumberValue = Util.ConStrToNum(dr["Dan"].ToString());
                    sheet.Range[iRow, 25].NumberValue = Util.ConStrToNum(dr["gross"].ToString());
                    sheet.Range[iRow, 27].NumberValue = Util.ConStrToNum(dr["rate"].ToString());

                    ++iRow;
                    cnt = cnt + 1;
                }
            }

            // From here on, Tables[0] of both datasets is read without the Count checks used
            // above, so both must hold a table. The padding loop runs 30 − cnt9 times, and not at
            // all when the blocks hold 30 rows or more; e.g. 10 + 3 rows give 17 calls of
            // copyRow_sheet with the same arguments.
            int cnt9 = ds.Tables[0].Rows.Count + ds2.Tables[0].Rows.Count;
            for (int i = 0; i < (30 - cnt9); i++)
            {
                copyRow_sheet(1, 28, 44, 44, 15);
            }

            // Deletes the unused slots of the second block from the bottom up; e.g. with 3 ds2
            // rows, rows 41, 40, 39 and 38 go, leaving 35–37. This block is trimmed before the
            // first one: deleting inside rows 9–31 first would shift rows 35–41 upward and make
            // these fixed numbers wrong.
            for (int i = 0; i < (7 - ds2.Tables[0].Rows.Count); i++)
            {
                sheet.DeleteRow(41 - i);

            }
            // Trims the first block the same way; e.g. with 10 ds rows, rows 31 down to 19 are
            // deleted. A full block (23 rows or more) gives a zero or negative count, so nothing
            // is removed.
            for (int i = 0; i < (23 - ds.Tables[0].Rows.Count); i++)
            {
                sheet.DeleteRow(31 - i);

            }
            if (pdf__.Equals("PDF"))
            {
                // filecnt is still 1 here, so one PDF is produced and then merged on its own.
                NALJA = Title + "_" + Fdate + "_" + filecnt.ToString();
                string spdf = FSMain.ExePath + @"PDFDay\" + NALJA + ".PDF";
                sheet_SaveToPdf(spdf, cpdf4, true);
            }
            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF);
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else
            {
                // The filled sheet is the template sheet itself, so nothing is removed before
                // saving.
                workbook.SaveToFile(InputFile, Spire.Xls.ExcelVersion.Version2016);
                free_excel();
            }
            return;

        }
        /// <summary>
        /// Same flow as SP_SD_WnMain on another template. kum goes to column 20. ds rows have 11
        /// slots (rows 9–19). ds2 rows start at row 23 with 34 slots (rows 23–56) and fewer
        /// columns. No rows are padded before trimming.
        /// </summary>
        public void SP_SD_WnMain2(string workid_)
        {

            void title_proc(DataRow row)
            {
                sheet.Range[3, 4].Text = row["name"].ToString();
                sheet.Range[3, 20].NumberValue = Util.ConStrToNum(row["kum"].ToString());
                sheet.Range[4, 4].NumberValue = Util.ConStrToNum(row["Su"].ToString());
                sheet.Range[4, 20].Text = row["SeonJogun"].ToString();
                sheet.Range[5, 4].Text = row["Ipgodate"].ToString();
                sheet.Range[5, 10].Text = row["KeDate"].ToString();
                sheet.Range[6, 4].Text = row["LC_Id"].ToString();
                sheet.Range[6, 10].Text = row["CodeCha"].ToString();
                sheet.Range[6, 20].Text = row["Offer"].ToString();
            }

            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + @"Excel\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];

            int iRow = 9;                          // 시작 
            int cnt = 1;                               // rows count
            int filecnt = 1;
            sDayPdf.Clear();

            string FRQ = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            string NALJA = Title + "_" + filecnt.ToString();

            if (ds.Tables.Count > 0)
            {
                sheet.Range[2, 4].Text = FRQ;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    if (cnt == 1)
                    {
                        title_proc(dr);
                    }

                    sheet.Range[iRow, 1].Text = dr["Nalja"].ToString();
                    sheet.Range[iRow, 4].Text = dr["WJeog_Name"].ToString();
                    sheet.Range[iRow, 14].NumberValue = Util.ConStrToNum(dr["Wonga"].ToString());
                    sheet.Range[iRow, 18].NumberValue = Util.ConStrToNum(dr["Vat"].ToString());

                    sheet.Range[iRow, 22].Text = dr["Bigo"].ToString();

                    ++iRow;
                    ++cnt;
                }
            }

            iRow = 23;

            if (ds2.Tables.Count > 0)
            {
                foreach (DataRow dr in ds2.Tables[0].Rows)
                {
                    sheet.Range[iRow, 1].Text = dr["Jepum_Name"].ToString();

                    sheet.Range[iRow, 10].NumberValue = Util.ConStrToNum(dr["Quantity"].ToString());
                    sheet.Range[iRow, 13].NumberValue = Util.ConStrToNum(dr["total"].ToString());
                    sheet.Range[iRow, 18].NumberValue = Util.ConStrToNum(dr["net"].ToString());
                    sheet.Range[iRow, 21].NumberValue = Util.ConStrToNum(dr["Su"].ToString());
                    sheet.Range[iRow, 23].NumberValue = Util.ConStrToNum(dr["Dan"].ToString());
                    sheet.Range[iRow, 26].NumberValue = Util.ConStrToNum(dr["gross"].ToString());


                    ++iRow;
                    cnt = cnt + 1;
                }
            }

            // Trims the lower block first, from row 56 upward, so the row numbers of the upper
            // block stay valid; e.g. 5 ds2 rows delete 29 rows, 56 down to 28. Tables[0] of both
            // datasets must exist here.
            for (int i = 0; i < (34 - ds2.Tables[0].Rows.Count); i++)
            {
                sheet.DeleteRow(56 - i);
            }
            // Then removes the unused ds slots from row 19 upward; e.g. 4 ds rows delete rows 19
            // down to 13, leaving rows 9–12.
            for (int i = 0; i < (11 - ds.Tables[0].Rows.Count); i++)
            {
                sheet.DeleteRow(19 - i);
            }
            if (pdf__.Equals("PDF"))
            {
                NALJA = Title + "_" + Fdate + "_" + filecnt.ToString();
                string spdf = FSMain.ExePath + @"PDFDay\" + NALJA + ".PDF";
                sheet_SaveToPdf(spdf, cpdf4, true);
            }

            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF);
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else
            {
                workbook.SaveToFile(InputFile, Spire.Xls.ExcelVersion.Version2016);
                free_excel();
            }
            return;

        }
        /// <summary>
        /// Lists the ds rows. A month subtotal (월계) is written each time the first seven characters
        /// of BalDate change. At the end come a closing month subtotal and a total for the whole
        /// report (누계). kum1, vat1 and sum1 hold the current month and are reset after each
        /// subtotal; the _mon sums keep adding up for the whole run.
        /// </summary>
        public void SP_SD_VAT_Print_List(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + @"Excel\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];

            // 시작 condition, totalcondition 값
            string newSheetname;
            string title1;

            double kum1 = 0;
            double vat1 = 0;
            double sum1 = 0;
            double kum1_mon = 0;
            double vat1_mon = 0;
            double sum1_mon = 0;

            int iRow = 6;
            int cnt = 1;
            int sumcnt = 1;
            int cntw = 0;
            sDayPdf.Clear();

            newSheetname = "";
            string oldMonth = "";
            title1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";

            // Copies the page counters into a WeeklyTitlePageState2, lets NextVatListPage update
            // it by ref, and copies back cnt, sumcnt, newSheetname and iRow. cntw and title1 are
            // sent but not taken back, and the month argument is not used. It is called around
            // every row written, so NextVatListPage sees the current iRow each time.
            void list_heaer(string month) { var p = new WeeklyTitlePageState2 { cnt = cnt, owner = this, sumcnt = sumcnt, cntw = cntw, newSheetname = newSheetname, iRow = iRow, title1 = title1 }; NextVatListPage(ref p); cnt = p.cnt; sumcnt = p.sumcnt; newSheetname = p.newSheetname; iRow = p.iRow; }
            if (ds.Tables.Count > 0)
            {

                // FKisu still holds the value it had before this call; the loop below overwrites
                // it with each row's Cust_Name.
                newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();

                addSheet_new(sheetname, newSheetname);

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    FKisu = dr["Cust_Name"].ToString();

                    // The customer name and period go into the header whenever cnt is 1: on the
                    // first row, and on any row after NextVatListPage sets cnt back to 1.
                    if ((cnt == 1))
                    {
                        sheet.Range[2, 3].Text = FKisu;
                        sheet.Range[2, 5].Text = title1;
                    }

                    // A new month means a BalDate longer than 8 characters whose first seven
                    // differ from the last month seen. cntw > 0 stops a subtotal from being
                    // written before the first data row, while oldMonth is still empty.
                    if (dr["BalDate"].ToString().Length > 8 && oldMonth != dr["BalDate"].ToString().Substring(0, 7))
                    {
                        if (cntw > 0)
                        {
                            list_heaer(oldMonth);

                            sheet.Range[iRow, 2].Text = "";
                            sheet.Range[iRow, 3].Text = display_kewytitle("월계");
                            sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Center;
                            sheet.Range[iRow, 5].NumberValue = kum1;
                            sheet.Range[iRow, 6].NumberValue = vat1;
                            sheet.Range[iRow, 7].NumberValue = sum1;

                            ++cnt;
                            ++iRow;

                            // The month sums restart after the subtotal; the report-wide _mon sums
                            // are left as they are.
                            kum1 = 0;
                            vat1 = 0;
                            sum1 = 0;

                            vat1 = 0;

                            list_heaer(oldMonth);
                        }
                    }

                    list_heaer(oldMonth);

                    // The row total is kum plus vat; e.g. kum 1000 and vat 100 give 1100 in column
                    // 7.
                    double SUM1 = Util.ConStrToDou(dr["kum"].ToString()) + Util.ConStrToDou(dr["vat"].ToString());

                    sheet.Range[iRow, 1].Text = dr["KwonNo"].ToString().Trim() + "/" + dr["HoNo1"].ToString().Trim();
                    // Only the first ten characters of BalDate are shown, so any trailing text is
                    // cut off.
                    sheet.Range[iRow, 2].Text = dr["BalDate"].ToString().Length > 10 ? dr["BalDate"].ToString().Substring(0, 10) : dr["BalDate"].ToString();
                    sheet.Range[iRow, 3].Text = dr["Jepum_Name"].ToString();
                    sheet.Range[iRow, 4].NumberValue = Util.ConStrToNum(dr["Su"].ToString());
                    sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["kum"].ToString());
                    sheet.Range[iRow, 6].NumberValue = Util.ConStrToNum(dr["vat"].ToString());
                    sheet.Range[iRow, 7].NumberValue = SUM1;

                    sheet.Range[iRow, 4].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 5].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 6].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 7].Style.HorizontalAlignment = HorizontalAlignType.Right;

                    kum1 = kum1 + Util.ConStrToDou(dr["kum"].ToString());
                    vat1 = vat1 + Util.ConStrToDou(dr["vat"].ToString());
                    sum1 = kum1 + vat1;
                    kum1_mon = kum1_mon + Util.ConStrToDou(dr["kum"].ToString());
                    vat1_mon = vat1_mon + Util.ConStrToDou(dr["vat"].ToString());
                    sum1_mon = kum1_mon + vat1_mon;
                    // oldMonth changes only on rows with a BalDate longer than 8 characters;
                    // shorter values keep the previous month.
                    if (dr["BalDate"].ToString().Length > 8) oldMonth = dr["BalDate"].ToString().Substring(0, 7);

                    ++iRow;
                    ++cnt;
                    ++cntw;

                    list_heaer(oldMonth);
                }
            }
            // Leaves one blank row before the closing subtotal, which covers the rows since the
            // last month change.
            ++iRow;
            list_heaer(oldMonth);

            sheet.Range[iRow, 2].Text = "";
            sheet.Range[iRow, 3].Text = display_kewytitle("월계");
            sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow, 5].NumberValue = kum1;
            sheet.Range[iRow, 6].NumberValue = vat1;
            sheet.Range[iRow, 7].NumberValue = sum1;
            CellRange Cells7 = sheet.Range["A" + iRow.ToString() + ":" + "G" + iRow.ToString()];
            set_range_round(Cells7, "5");

            ++iRow;
            list_heaer(oldMonth);

            sheet.Range[iRow, 2].Text = "";
            // Report-wide totals from the _mon sums, which were never reset.
            sheet.Range[iRow, 3].Text = display_kewytitle("누계");
            sheet.Range[iRow, 5].NumberValue = kum1_mon;
            sheet.Range[iRow, 6].NumberValue = vat1_mon;
            sheet.Range[iRow, 7].NumberValue = sum1_mon;
            sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Center;
            CellRange Cells8 = sheet.Range["A" + iRow.ToString() + ":" + "G" + iRow.ToString()];
            set_range_round(Cells8, "5");

            ++iRow;
            list_heaer(oldMonth);

            // Deletes columns A to G from the first unused row down to row skiprow + 6 and moves
            // the cells below up; e.g. iRow 20 and skiprow 40 delete A20:G46.
            CellRange Cells9 = sheet.Range["A" + iRow.ToString() + ":" + "G" + (skiprow + 6).ToString()];
            sheet.DeleteRange(Cells9,DeleteOption.MoveUp);
            // add_Footer gets sumcnt as NextVatListPage last left it.
            add_Footer(sumcnt);

            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();

                string spdf = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(spdf, cpdf4, true);
            }

            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF);
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else
            {
                // The template sheet is removed by this literal name, not by Title, so it is
                // dropped only if it carries this name.
                workbook.Worksheets.Remove("거래처별세금계산서내역출력");
                workbook.SaveToFile(InputFile, Spire.Xls.ExcelVersion.Version2016);
                free_excel();
            }
        }

        /// <summary>
        /// Writes ledger rows with a running balance. A month subtotal is written when the posting
        /// month changes, an account close when the account name changes, and a final total at the
        /// end. The TOT closure holds all page and sum state; the four wrappers only choose the
        /// step.
        /// </summary>
        public void SP_FA_GL(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + @"Excel\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];

            // 시작 condition, totalcondition 값
            // rows count
            double rem;
            double mondebit;
            double monCredit;
            double totdebit;
            double totCredit;

            int iRow = 6;
            int cnt = 1;
            int sumcnt = 1;
            int cntw = 0;
            string newSheetname;
            sDayPdf.Clear();

            string oldMonth = "";
            string oldAcntName = "";
            string title1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";

            // 합계금액
            rem = 0;
            mondebit = 0;
            monCredit = 0;
            totdebit = 0;
            totCredit = 0;

            newSheetname = Title + "_" + sumcnt.ToString();
            string FKisuNext2 = "";
            // Packs the captured locals into a LedgerPageState and sends it by ref to one of four
            // helpers chosen by step: 0 for the page check, 1 for the month total, 2 for the
            // account close, and any other value for the last total. It then copies back cnt,
            // sumcnt, iRow, newSheetname and the five sums; cntw and FKisuNext are sent but not
            // read back. Any change the helpers make to the sums, such as a reset, reaches the
            // loop only through this copy-back.
            void TOT(int step) { var p = new LedgerPageState { cnt = cnt, owner = this, sumcnt = sumcnt, cntw = cntw, newSheetname = newSheetname, iRow = iRow, title1 = title1, mondebit = mondebit, monCredit = monCredit, totdebit = totdebit, totCredit = totCredit, rem = rem, FKisuNext = FKisuNext2 }; if (step == 0) NextLedgerPage("", ref p); else if (step == 1) WriteLedgerMonthTotal("", ref p); else if (step == 2) CloseLedgerAccount("", ref p); else WriteLedgerLastTotal("", ref p); cnt = p.cnt; sumcnt = p.sumcnt; iRow = p.iRow; newSheetname = p.newSheetname; mondebit = p.mondebit; monCredit = p.monCredit; totdebit = p.totdebit; totCredit = p.totCredit; rem = p.rem; }
            // The tag, row and amount parameters of these wrappers are not used. The values always
            // come from the captured locals, so those must be current when a wrapper is called.
            void list_heaer(string tag, int row) { TOT(0); }
            void TOT1(string tag, int row, ref double debit, ref double credit) { TOT(1); }
            void TOT2(string tag, int row, double debit, double credit, double balance) { TOT(2); }
            void TOT3(string tag, int row, double debit, double credit, double balance) { TOT(3); }
            
            if (ds.Tables.Count > 0)
            {
                addSheet_new(sheetname, newSheetname);

                sheet.Range[2, 4].Text = title1;

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The account name and period go into the header whenever cnt is 1, which
                    // includes the first row after a page break.
                    if (cnt == 1)
                    {
                        sheet.Range[2, 4].Text = title1;
                        FKisu = dr["Acnt_Name"].ToString();
                        sheet.Range[2, 2].Text = FKisu;
                        FKisuNext2 = FKisu;
                    }
                    string FPost, FBRIF, FKisuNext;
                    FPost = dr["Post_date"].ToString();
                    FBRIF = dr["Brif"].ToString();
                    FKisuNext = dr["Acnt_Name"].ToString();

                    // An account subtotal is written only on a row whose Post_date is shorter than
                    // two characters, when the account name differs from the last one seen and
                    // the row is not the report's first (a page break also sets cnt back to 1).
                    if (FPost.Length < 2 && oldAcntName != FKisuNext && (cnt > 1 || sumcnt > 1))
                    {
                        // FKisuNext2 carries the new account name into the state that
                        // CloseLedgerAccount receives.
                        FKisuNext2 = dr["Acnt_Name"].ToString();
                        TOT2("", iRow, mondebit, monCredit, rem);
                    }

                    // A month subtotal needs all of the following: a dated row (Post_date longer
                    // than 8) whose first seven characters differ from the previous month, a known
                    // previous month, at least one row counted in cntw, and a Brif other than the
                    // carried-forward text "이 월".
                    if ((FPost.Length > 8) && (oldMonth.Length > 2) && (oldMonth != FPost.Substring(0, 7)) && (cntw > 0) && (FBRIF != "이 월"))
                    {
                        TOT1("",iRow,ref mondebit,ref monCredit);
                    }
                    list_heaer("", iRow);

                    // With jan "1", debit is added and credit subtracted; otherwise the signs
                    // flip. E.g. rem 100, debit 50 and credit 20 give 130 with jan "1" and 70
                    // otherwise.
                    if (dr["jan"].ToString().Equals("1"))
                    {
                        rem = rem + Util.ConStrToDou(dr["Debit"].ToString()) - Util.ConStrToDou(dr["Credit"].ToString());
                    }
                    else
                    {
                        rem = rem - Util.ConStrToDou(dr["Debit"].ToString()) + Util.ConStrToDou(dr["Credit"].ToString());
                    }
                    sheet.Range[iRow, 1].Text = dr["Post_date"].ToString();
                    sheet.Range[iRow, 2].Text = dr["Brif"].ToString();
                    sheet.Range[iRow, 3].Text = dr["CustName"].ToString();
                    // Debit, credit and balance are written as text through ConDouToStr, not as
                    // numeric cells.
                    sheet.Range[iRow, 4].Text = Util.ConDouToStr(dr["Debit"].ToString());
                    sheet.Range[iRow, 5].Text = Util.ConDouToStr(dr["Credit"].ToString());
                    sheet.Range[iRow, 6].Text = Util.ConDouToStr(rem);

                    // Only dated rows (Post_date longer than 8 characters) go into the month sums;
                    // the report totals take every row.
                    if (dr["Post_date"].ToString().Length > 8)
                    {
                        mondebit = mondebit + Util.ConStrToDou(dr["Debit"].ToString());
                    }
                    totdebit = totdebit + Util.ConStrToDou(dr["Debit"].ToString());
                    if (dr["Post_date"].ToString().Length > 8)
                    {
                        monCredit = monCredit + Util.ConStrToDou(dr["Credit"].ToString());
                    }
                    totCredit = totCredit + Util.ConStrToDou(dr["Credit"].ToString());
                    // Names of one character or less do not replace oldAcntName, so such rows do
                    // not count as an account change for the rows after them.
                    if (dr["Acnt_Name"].ToString().Length > 1)
                    {
                        oldAcntName = dr["Acnt_Name"].ToString();
                    }
                    if (dr["Post_date"].ToString().Length > 8)
                    {
                        oldMonth = dr["Post_date"].ToString().Substring(0, 7);
                    }
                    // cntw counts only rows whose Brif lacks "이 월", so a carried-forward line
                    // alone does not allow a month subtotal.
                    if (!dr["Brif"].ToString().Contains("이 월"))
                    {
                        ++cntw;
                    }
                    ++iRow;
                    ++cnt;

                    list_heaer("", iRow);
                }

            }
            // Closes the last month before the final total, because the loop writes a month total
            // only when a later row starts a new month.
            TOT1("", iRow, ref mondebit, ref monCredit);

            TOT3("", iRow, totdebit, totCredit, rem);
            // Steps back one row for the A:F rounding call, then forward again so the delete
            // starts at the row TOT3 left as current.
            --iRow;
            CellRange Cells8 = sheet.Range["A" + iRow.ToString() + ":" + "F" + iRow.ToString()];
            set_range_round(Cells8, "5");

            ++iRow;

            // Removes columns A to F from that row down to row skiprow + 6 and moves the cells
            // below up.
            CellRange Cells9 = sheet.Range["A" + iRow.ToString() + ":" + "F" + (skiprow + 6).ToString()];
            sheet.DeleteRange(Cells9, DeleteOption.MoveUp);
            add_Footer(sumcnt);

            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                string spdf = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(spdf, cpdf4, true);
            }

            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF);
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else
            {
                // Drops the template sheet named Title so only the filled numbered sheets are
                // saved over the working copy.
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, Spire.Xls.ExcelVersion.Version2016);
                free_excel();
            }
        }




    }
}
