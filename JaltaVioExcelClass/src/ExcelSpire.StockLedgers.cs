/*
 * Fills report workbooks with per-product quantity and amount columns (the TRS_, IN_, OUT_ and
 * REM_ pairs) from the first table of the shared DataSet ds. Each run starts from a template
 * workbook copied out of the ReadExcel folder, and either saves the result as an .xlsx or turns it
 * into one joined PDF. SP_SD_PANA_STOCK writes one line per row and a grand total row.
 * SP_SD_PANA_STOCK_List writes per-product movement lines with a running balance, month-end and
 * cumulative rows, and a new sheet for each product. Both keep their position in the class fields
 * sheet, iRow and cnt, call NextStockPage or NextStockListPage before and after writing, and let
 * the pdf__ field choose the output mode.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Spire.Xls;
using System.Data.SqlClient;
using Spire.Pdf;
using System.Runtime.InteropServices;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Forms;
using iTextSharp.text.pdf;
using DevExpress.XtraPdfViewer;
using System.Security.Cryptography.Xml;

namespace JaltaVio.ExcelClass
{
    partial class ExcelSpire
    {
        /// <summary>
        /// Builds the one-line-per-row report for workid_: data lines from row 8 downward, a merged
        /// total row below them, then removal of the unused template rows and a footer. Every sheet
        /// and PDF file name it builds carries workid_ and the page counter sumcnt, e.g. Title_X_1
        /// for workid_ X on the first page.
        /// </summary>
        public void SP_SD_PANA_STOCK(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            // The template path is only read here; it is copied to the Excel folder path in
            // InputFile, and only that copy is loaded and later saved, so each run starts from the
            // template's layout.
            OriginalFile = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + @"Excel\" + Title + ".xlsx";
            // InputFilePDF is the joined PDF name built by getRptNM from Title and workid_; it is
            // used only in PDF mode.
            InputFilePDF= getRptNM(Title +"_"+ workid_, "PDF");
            
            Util.FileCopy(OriginalFile, InputFile);                               //원본을 복사해서  다시 파일에 저장
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            
            sheetname = Title;    
            sheet = workbook.Worksheets[0];
            // Data lines start at row 8 of the template, and the trailing delete uses skiprow + 8
            // to match this same start row.
            iRow = 8;
            cnt = 1;
            // sumcnt is the page number used in sheet names, in the PDF file name and by
            // add_Footer; it is handed to NextStockPage by reference, so that call may advance it.
            int sumcnt = 1;
            // Grand totals, one per numeric column: DouH to DouK hold the TRS, IN, OUT and REM
            // quantities and DouL to DouO the matching amounts, written back in the same column
            // pairs as the data lines (11/13, 16/18, 21/23, 26/28).
            double DouH = 0;
            double DouI = 0;
            double DouJ = 0;
            double DouK = 0;
            double DouL = 0;
            double DouM = 0;
            double DouN = 0;
            double DouO = 0;
            // sDayPdf is emptied before any sheet is produced; it is the collection later handed
            // to DevPdf.PDFFile_Union together with InputFilePDF.
            sDayPdf.Clear();
            string title1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";

            string newSheetname = Title + "_" + workid_+ "_" + sumcnt.ToString();
            // Local helper that calls NextStockPage with this method's locals by reference, so any
            // change it makes to iRow, cnt, sumcnt, newSheetname, workid_ or the titles is seen by
            // the code after the call. It runs before and after each line and once more before the
            // total row, so between two lines it runs twice at the same iRow.
            void setheaderPrt(string sname, int row) { double tot1 = 0; string title2 = ""; NextStockPage(ref tot1, ref sumcnt, ref title1, ref title2, ref workid_, ref cnt, ref iRow, ref newSheetname); }
            // With no table in ds, the loop and addSheet_new are skipped and only the total row,
            // holding zeros, is written at the row iRow points to.
            if (ds.Tables.Count > 0)
            {

                // The period text is placed in row 5, column 4 of worksheet 0 before addSheet_new
                // runs.
                sheet.Range[5, 4].Text = title1;      //기간
                addSheet_new(sheetname, newSheetname);

                foreach (DataRow dt in ds.Tables[0].Rows)
                {
                    setheaderPrt(newSheetname, iRow);
                    // Columns 1 and 9 take text as-is; the eight numeric columns go through
                    // Util.ConStrToNum so the cells hold numbers rather than text.
                    sheet.Range[iRow, 1].Text = dt["Jepum_Name"].ToString();
                    sheet.Range[iRow, 9].Text = dt["ChaSu"].ToString();
                    sheet.Range[iRow, 11].NumberValue = Util.ConStrToNum(dt["TRS_Su"].ToString());
                    sheet.Range[iRow, 13].NumberValue = Util.ConStrToNum(dt["TRS_Amt"].ToString());
                    sheet.Range[iRow, 16].NumberValue = Util.ConStrToNum(dt["IN_Su"].ToString());
                    sheet.Range[iRow, 18].NumberValue = Util.ConStrToNum(dt["IN_Amt"].ToString());
                    sheet.Range[iRow, 21].NumberValue = Util.ConStrToNum(dt["OUT_Su"].ToString());
                    sheet.Range[iRow, 23].NumberValue = Util.ConStrToNum(dt["OUT_Amt"].ToString());
                    sheet.Range[iRow, 26].NumberValue = Util.ConStrToNum(dt["REM_Su"].ToString());
                    sheet.Range[iRow, 28].NumberValue = Util.ConStrToNum(dt["REM_Amt"].ToString());

                    sheet.Range[iRow, 11].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 13].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 16].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 18].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 21].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 23].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 26].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 28].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    // The totals convert each value again from the DataRow instead of reading it
                    // back from the cell.
                    DouH += Util.ConStrToNum(dt["TRS_Su"].ToString());
                    DouI += Util.ConStrToNum(dt["IN_Su"].ToString());
                    DouJ += Util.ConStrToNum(dt["OUT_Su"].ToString());
                    DouK += Util.ConStrToNum(dt["REM_Su"].ToString());
                    DouL += Util.ConStrToNum(dt["TRS_Amt"].ToString());
                    DouM += Util.ConStrToNum(dt["IN_Amt"].ToString());
                    DouN += Util.ConStrToNum(dt["OUT_Amt"].ToString());
                    DouO += Util.ConStrToNum(dt["REM_Amt"].ToString());
                    // cnt counts written lines from 1 and is one of the counters NextStockPage
                    // receives by reference.
                    iRow++; cnt++;

                    setheaderPrt(newSheetname, iRow);
                }
            }

            setheaderPrt(newSheetname, iRow);

            // The total label spans columns A to J as one merged cell, covering the width of the
            // name and ChaSu columns above it.
            sheet.Range["A" + iRow.ToString() + ":J" + iRow.ToString()].Merge();
            sheet.Range[iRow, 1].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range["A" + iRow.ToString() + ":J" + iRow.ToString()].Text = display_kewytitle("합계");

            sheet.Range[iRow, 11].NumberValue = DouH;
            sheet.Range[iRow, 16].NumberValue = DouI;
            sheet.Range[iRow, 21].NumberValue = DouJ;
            sheet.Range[iRow, 26].NumberValue = DouK;
            sheet.Range[iRow, 13].NumberValue = DouL;
            sheet.Range[iRow, 18].NumberValue = DouM;
            sheet.Range[iRow, 23].NumberValue = DouN;
            sheet.Range[iRow, 28].NumberValue = DouO;

            sheet.Range[iRow, 11].Style.HorizontalAlignment = HorizontalAlignType.Right;
            sheet.Range[iRow, 13].Style.HorizontalAlignment = HorizontalAlignType.Right;
            sheet.Range[iRow, 16].Style.HorizontalAlignment = HorizontalAlignType.Right;
            sheet.Range[iRow, 18].Style.HorizontalAlignment = HorizontalAlignType.Right;
            sheet.Range[iRow, 21].Style.HorizontalAlignment = HorizontalAlignType.Right;
            sheet.Range[iRow, 23].Style.HorizontalAlignment = HorizontalAlignType.Right;
            sheet.Range[iRow, 26].Style.HorizontalAlignment = HorizontalAlignType.Right;
            sheet.Range[iRow, 28].Style.HorizontalAlignment = HorizontalAlignType.Right;

            var range_2 = sheet.Range["A" + iRow.ToString() + ":AD" + iRow.ToString()];
            // Only the total row gets set_range_round here, across A:AD with the argument "62";
            // the data lines get no such call in this method.
            set_range_round(range_2, "62");

            iRow = iRow + 1;

            // Everything from the row after the total down to skiprow + 8 is removed, moving later
            // cells up; e.g. with three lines at rows 8 to 10 and iRow left alone by
            // NextStockPage, the total sits at row 11 and rows 12 through skiprow + 8 are deleted.
            var range = sheet.Range["A" + iRow.ToString() + ":AD" + (skiprow + 8).ToString()];
            sheet.DeleteRange(range, DeleteOption.MoveUp);
            // add_Footer receives sumcnt as it stands after every NextStockPage call.
            add_Footer(sumcnt);
            if (pdf__.Equals("PDF"))
            {
                // The name is rebuilt because NextStockPage may have changed newSheetname; the
                // last page is saved to PDFDay as Title_workid_sumcnt.PDF.
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                string sPdfPath = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf( sPdfPath, cpdf4,true);
            }

            if (pdf__.Equals("PDF"))
            {
               
                // Placed after the final sheet_SaveToPdf call, so the join runs only once the last
                // page's output has been written.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);
                                
                if (pdfshow)
                {
                    // Opening the joined file is optional and controlled by pdfshow.
                    View_PDF(InputFilePDF);
                }
            }
            else
            {
                // In Excel mode the sheet named Title is removed before the workbook is saved over
                // InputFile in the 2016 format; in PDF mode the workbook is not saved at all.
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2016);
                free_excel();

            }
        }






        /// <summary>
        /// Builds the detail report for workid_: each product, detected by a change of Jepum_Name,
        /// gets a fresh sheet from addSheet_new with one line per movement from row 5, a 월계 and 누계
        /// pair at each month change and at the product's end, and a running balance in columns 26
        /// and 29. Rows of one product must arrive together, since a name seen again later starts
        /// another sheet.
        /// </summary>
        public void SP_SD_PANA_STOCK_List(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + @"Excel\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_ , "PDF");

            Util.FileCopy(OriginalFile, InputFile);         //원본을 복사해서  다시 파일에 저장
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);

            sheetname = Title;

            sheet = workbook.Worksheets[0];
            // Detail lines start at row 5, and the trailing deletes use skiprow + 5 to match.
            iRow = 5;
            cnt = 1;
            // sumcnt starts at 0 and is raised once per product before its sheet is added, so the
            // first product's sheet is Title_<Jepum_Id>_1.
            int sumcnt = 0;
         
            // cntw counts only lines whose DT lacks 이월 and is reset per product; a month break
            // needs it above 0, so 이월 lines alone never trigger one.
            int cntw = 0;   //일반라인 카운팅
            sDayPdf.Clear();

            // sJepumnm and syymm hold the previous line's product name and month key, and drive
            // the product and month breaks below.
            string sJepumnm = "";
            string syymm = "";

            string title1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            // R_ values are month-level figures: the inbound and outbound sums are reset at each
            // month break, while R_DoubRem and R_DoubRemAmt form a running balance that carries
            // across months and is cleared only at a product break.
            double R_DoubInp = 0;
            double R_DoubOut = 0;
            double R_DoubRem = 0;

            double R_DoubInpAmt = 0;
            double R_DoubOutAmt = 0;
            double R_DoubRemAmt = 0;

            // G_ values accumulate over the whole product, 이월 lines included, and are reset only
            // at a product break.
            double G_DoubInp = 0;
            double G_DoubOut = 0;
            double G_DoubRem = 0;

            double G_DoubInpAmt = 0;
            double G_DoubOutAmt = 0;
            double G_DoubRemAmt = 0;

            // This initial name Title_0 stays in use until the first product break replaces it,
            // and is the only name if ds yields no rows.
            string newSheetname = Title + "_" + sumcnt.ToString();
            // Same pattern as setheaderPrt: NextStockListPage gets the locals by reference,
            // including cntw and newSheetname, plus freshly zeroed tot1 and tot2 and empty titles
            // on every call.
            void setheaderPrt2(string sname, int row) { double tot1 = 0, tot2 = 0; string title2 = "", kewytitle = ""; NextStockListPage(ref tot1, ref tot2, ref sumcnt, ref cntw, ref title1, ref title2, ref cnt, ref iRow, ref kewytitle, ref newSheetname); }
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow dt in ds.Tables[0].Rows)
                {
                    // FKisu is taken from the current row before the product check, so inside the
                    // close-out block below it already holds the new product's Jepum_Id.
                    FKisu = dt["Jepum_Id"].ToString();

                    setheaderPrt2(newSheetname, iRow);

                    // A new Jepum_Name closes the previous product's sheet, if there is one, and
                    // opens a new sheet; the month check further down then runs against the new
                    // sheet.
                    if (!sJepumnm.Equals(dt["Jepum_Name"].ToString()))
                    {
                            // The product that just ended is closed out in both modes; only the
                            // PDF save of its sheet is PDF-only. The length check skips
                            // this on the first row, where sJepumnm is still empty.
                            if (sJepumnm.Length > 1 && cntw >= 0)
                            {
                                //월계
                                setheaderPrt2(newSheetname, iRow);
                                // Closing 월계 row of the finished product: the R_ sums since its
                                // last month break and the balance at its end.
                                sheet.Range[iRow, 3].Text = display_kewytitle("월계");
                                sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Center;
                                sheet.Range[iRow, 12].NumberValue = R_DoubInp; ;
                                sheet.Range[iRow, 15].NumberValue = R_DoubInpAmt;
                                sheet.Range[iRow, 19].NumberValue = R_DoubOut;
                                sheet.Range[iRow, 22].NumberValue = R_DoubOutAmt;
                                sheet.Range[iRow, 26].NumberValue = R_DoubRem;
                                sheet.Range[iRow, 29].NumberValue = R_DoubRemAmt;

                                sheet.Range[iRow, 12].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 15].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 19].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 22].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 26].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 29].Style.HorizontalAlignment = HorizontalAlignType.Right;

                                // This block formats A:AF with set_range_round, while the
                                // month-break rows further down use L:AF.
                                var range = sheet.Range["A" + iRow.ToString() + ":AF" + iRow.ToString()];
                                set_range_round(range, "1");
                                iRow = iRow + 1;

                                // No NextStockListPage call sits between this row and the 월계 row
                                // above, unlike the month-break block.
                                sheet.Range[iRow, 3].Text = display_kewytitle("누계");
                                sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Center;
                                sheet.Range[iRow, 12].NumberValue = G_DoubInp; ;
                                sheet.Range[iRow, 15].NumberValue = G_DoubInpAmt;
                                sheet.Range[iRow, 19].NumberValue = G_DoubOut;
                                sheet.Range[iRow, 22].NumberValue = G_DoubOutAmt;
                                // The running-total row uses the remaining values R_DoubRem and
                                // R_DoubRemAmt, not G_DoubRem and G_DoubRemAmt.
                                sheet.Range[iRow, 26].NumberValue = R_DoubRem;
                                sheet.Range[iRow, 29].NumberValue = R_DoubRemAmt;

                                sheet.Range[iRow, 12].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 15].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 19].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 22].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 26].Style.HorizontalAlignment = HorizontalAlignType.Right;
                                sheet.Range[iRow, 29].Style.HorizontalAlignment = HorizontalAlignType.Right;

                                var range_1 = sheet.Range["A" + iRow.ToString() + ":AF" + iRow.ToString()];
                                set_range_round(range_1, "1");
                                iRow = iRow + 1;

                                // Removes unused template rows from below 누계 down to skiprow + 5;
                                // e.g. if 누계 lands on row 30, iRow is 31 and rows 31 through
                                // skiprow + 5 are deleted, moving later cells up.
                                var range_3 = sheet.Range["A" + (iRow).ToString() + ":AF" + (skiprow + 5).ToString()];
                                sheet.DeleteRange(range_3, DeleteOption.MoveUp);
                                // add_Footer2 gets the sumcnt of the product being closed; sumcnt
                                // is raised only after this block.
                                add_Footer2(sumcnt);
                                
                                setheaderPrt2(newSheetname, iRow);
                                                               
                                // All twelve accumulators restart from zero, so no figure carries
                                // from one product into the next.
                                R_DoubInp = 0;
                                G_DoubInp = 0;
                                R_DoubOut = 0;
                                G_DoubOut = 0;
                                R_DoubRem = 0;
                                G_DoubRem = 0;

                                R_DoubInpAmt = 0;
                                G_DoubInpAmt = 0;
                                R_DoubOutAmt = 0;
                                G_DoubOutAmt = 0;
                                R_DoubRemAmt = 0;
                                G_DoubRemAmt = 0;

                                if (pdf__.Equals("PDF"))
                                {
                                    // The finished sheet's PDF goes to PDFDay as
                                    // Title_FKisu_sumcnt.PDF, pairing the new row's FKisu with the
                                    // finished product's sumcnt.
                                    newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                                    string sPdfPath_1 = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                                    sheet_SaveToPdf(sPdfPath_1, cpdf4, true);
                                }
                            }

                        // From here the product break applies in both output modes: counters
                        // restart (cnt 1, iRow 5, cntw 0), sumcnt goes up, and a sheet named
                        // Title_FKisu_sumcnt is added.
                        setheaderPrt2(newSheetname, iRow);
                        cnt = 1; sumcnt++;
                        iRow = 5;
                        cntw = 0;
                        newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                        addSheet_new(sheetname, newSheetname);
                        if (cnt == 1)
                        {
                            // Row 2 of the new sheet gets the period text at column 18 and the
                            // product name at column 2.
                            sheet.Range[2, 18].Text = title1;      //기간
                            sheet.Range[2, 2].Text = dt["Jepum_Name"].ToString();
                        }
                    }

                    // The month key is the first seven characters of DT, and only DT values longer
                    // than eight characters take part; shorter values neither trigger a break nor
                    // update syymm. A break also needs at least one non-이월 line on the current
                    // product sheet.
                    if (dt["DT"].ToString().Length > 8)
                        if (!syymm.Equals(dt["DT"].ToString().Substring(0, 7)) && cntw > 0)
                        {
                            //월계
                            setheaderPrt2(newSheetname, iRow);
                            // Month-end 월계 row: R_ inbound and outbound sums for the month just
                            // ended and the running balance at that point.
                            sheet.Range[iRow, 3].Text = display_kewytitle("월계");
                            sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Center;
                            sheet.Range[iRow, 12].NumberValue = R_DoubInp; ;
                            sheet.Range[iRow, 15].NumberValue = R_DoubInpAmt;
                            sheet.Range[iRow, 19].NumberValue = R_DoubOut;
                            sheet.Range[iRow, 22].NumberValue = R_DoubOutAmt;
                            sheet.Range[iRow, 26].NumberValue = R_DoubRem;
                            sheet.Range[iRow, 29].NumberValue = R_DoubRemAmt;

                            sheet.Range[iRow, 12].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 15].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 19].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 22].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 26].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 29].Style.HorizontalAlignment = HorizontalAlignType.Right;

                            var range_Sum = sheet.Range["L" + iRow.ToString() + ":AF" + iRow.ToString()];
                            set_range_round(range_Sum, "1");
                            // cnt grows for summary rows as well, while cntw counts only movement
                            // lines.
                            cnt++;
                            iRow = iRow + 1;

                            //누계
                            setheaderPrt2(newSheetname, iRow);
                            // 누계 row: G_ inbound and outbound since the product started, beside
                            // the same running balance as the 월계 row.
                            sheet.Range[iRow, 3].Text = display_kewytitle("누계");
                            sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Center;
                            sheet.Range[iRow, 12].NumberValue = G_DoubInp; ;
                            sheet.Range[iRow, 15].NumberValue = G_DoubInpAmt;
                            sheet.Range[iRow, 19].NumberValue = G_DoubOut;
                            sheet.Range[iRow, 22].NumberValue = G_DoubOutAmt;
                            sheet.Range[iRow, 26].NumberValue = R_DoubRem;
                            sheet.Range[iRow, 29].NumberValue = R_DoubRemAmt;

                            sheet.Range[iRow, 12].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 15].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 19].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 22].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 26].Style.HorizontalAlignment = HorizontalAlignType.Right;
                            sheet.Range[iRow, 29].Style.HorizontalAlignment = HorizontalAlignType.Right;

                            var range_Sum1 = sheet.Range["L" + iRow.ToString() + ":AF" + iRow.ToString()];
                            set_range_round(range_Sum1, "2");

                            cnt++; iRow = iRow + 1;

                            // Only the month sums are cleared; R_DoubRem and R_DoubRemAmt stay so
                            // the balance continues into the next month, and the G_ values keep
                            // growing.
                            R_DoubInp = 0;
                            R_DoubOut = 0;

                            R_DoubInpAmt = 0;
                            R_DoubOutAmt = 0;
                            setheaderPrt2(newSheetname, iRow);
                        }

                    // The movement line itself: date text, customer and the four inbound and
                    // outbound values; the balance cells are filled further down.
                    sheet.Range[iRow, 1].Text = dt["DT"].ToString();
                    sheet.Range[iRow, 3].Text = dt["Cust_Name"].ToString();
                    sheet.Range[iRow, 12].NumberValue = Util.ConStrToNum(dt["IN_Su"].ToString());
                    sheet.Range[iRow, 15].NumberValue = Util.ConStrToNum(dt["IN_Amt"].ToString());
                    sheet.Range[iRow, 19].NumberValue = Util.ConStrToNum(dt["OUT_Su"].ToString());
                    sheet.Range[iRow, 22].NumberValue = Util.ConStrToNum(dt["OUT_Amt"].ToString());
                    // Recorded after the break checks, so the next row is compared with this one.
                    sJepumnm = dt["Jepum_Name"].ToString();
                    if (dt["DT"].ToString().Length >8)
                    {
                        syymm = dt["DT"].ToString().Substring(0, 7);
                    }
                    // A DT containing 이월 marks a line whose REM values seed the running balance:
                    // they replace R_DoubRem and R_DoubRemAmt instead of being added to them.
                    if (dt["DT"].ToString().Contains("이월"))
                    {
                        sheet.Range[iRow, 26].NumberValue = Util.ConStrToNum(dt["REM_Su"].ToString());
                        sheet.Range[iRow, 29].NumberValue = Util.ConStrToNum(dt["REM_Amt"].ToString());
                        R_DoubRem = Util.ConStrToNum(dt["REM_Su"].ToString());
                        R_DoubRemAmt = Util.ConStrToNum(dt["REM_Amt"].ToString());
                    }

                    if (!dt["DT"].ToString().Contains("이월"))
                        cntw++;

                    // Other lines move the balance by IN minus OUT; e.g. after an 이월 line with
                    // REM_Su 100, a line with IN_Su 20 and OUT_Su 5 gives R_DoubInp 20, R_DoubOut
                    // 5 and R_DoubRem 115, shown in column 26.
                    if (!dt["DT"].ToString().Contains("이월"))
                    {
                        R_DoubInp = R_DoubInp + Util.ConStrToDou(dt["IN_Su"].ToString());
                        R_DoubOut = R_DoubOut + Util.ConStrToDou(dt["OUT_Su"].ToString());
                        R_DoubRem = R_DoubRem + Util.ConStrToDou(dt["IN_Su"].ToString()) - Util.ConStrToDou(dt["OUT_Su"].ToString());

                        R_DoubInpAmt = R_DoubInpAmt + Util.ConStrToDou(dt["IN_Amt"].ToString());
                        R_DoubOutAmt = R_DoubOutAmt + Util.ConStrToDou(dt["OUT_Amt"].ToString());
                        R_DoubRemAmt = R_DoubRemAmt + Util.ConStrToDou(dt["IN_Amt"].ToString()) - Util.ConStrToDou(dt["OUT_Amt"].ToString());
                    }

                    // The balance cells are always set from the running values, so on an 이월 line
                    // they repeat the seeded REM values.
                    sheet.Range[iRow, 26].NumberValue = R_DoubRem;
                    sheet.Range[iRow, 29].NumberValue = R_DoubRemAmt;

                    // G_ sums take every line, 이월 lines included, so their IN and OUT values also
                    // count toward the 누계 row.
                    G_DoubInp = G_DoubInp + Util.ConStrToDou(dt["IN_Su"].ToString());
                    G_DoubOut = G_DoubOut + Util.ConStrToDou(dt["OUT_Su"].ToString());
                    G_DoubRem = G_DoubRem + Util.ConStrToDou(dt["REM_Su"].ToString());

                    G_DoubInpAmt = G_DoubInpAmt + Util.ConStrToDou(dt["IN_Amt"].ToString());
                    G_DoubOutAmt = G_DoubOutAmt + Util.ConStrToDou(dt["OUT_Amt"].ToString());
                    G_DoubRemAmt = G_DoubRemAmt + Util.ConStrToDou(dt["REM_Amt"].ToString());
                    iRow++;
                    cnt++;
                    setheaderPrt2(newSheetname, iRow);
                }
            }

            // After the last row the final product is closed with 월계 and 누계 rows like a product
            // break; with no rows at all these rows hold zeros and sumcnt is still 0.
            setheaderPrt2(newSheetname, iRow);
            //월계
            sheet.Range[iRow, 3].Text = display_kewytitle("월계");
            sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow, 12].NumberValue = R_DoubInp; ;
            sheet.Range[iRow, 15].NumberValue = R_DoubInpAmt;
            sheet.Range[iRow, 19].NumberValue = R_DoubOut;
            sheet.Range[iRow, 22].NumberValue = R_DoubOutAmt;
            sheet.Range[iRow, 26].NumberValue = R_DoubRem;
            sheet.Range[iRow, 29].NumberValue = R_DoubRemAmt;

            var range_Sum2 = sheet.Range["A" + iRow.ToString() + ":AF" + iRow.ToString()];
            set_range_round(range_Sum2, "1");
            iRow = iRow + 1;

            setheaderPrt2(newSheetname, iRow);
            //누계
            sheet.Range[iRow, 3].Text = display_kewytitle("누계");
            sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow, 12].NumberValue = G_DoubInp; ;
            sheet.Range[iRow, 15].NumberValue = G_DoubInpAmt;
            sheet.Range[iRow, 19].NumberValue = G_DoubOut;
            sheet.Range[iRow, 22].NumberValue = G_DoubOutAmt;
            sheet.Range[iRow, 26].NumberValue = R_DoubRem;
            sheet.Range[iRow, 29].NumberValue = R_DoubRemAmt;

            var range_Sum3 = sheet.Range["A" + iRow.ToString() + ":AF" + iRow.ToString()];
            set_range_round(range_Sum3, "1");
            iRow = iRow + 1;
            // Same trailing delete as at a product break: rows from below the final 누계 down to
            // skiprow + 5 are removed.
            var range_2 = sheet.Range["A" + (iRow).ToString() + ":AF" + (skiprow + 5).ToString()];
            sheet.DeleteRange(range_2, DeleteOption.MoveUp);
            // add_Footer2 receives the last product's sumcnt.
            add_Footer2(sumcnt);

            if (pdf__.Equals("PDF"))
            {
                // The last sheet's PDF name uses Fdate instead of a product id, unlike the names
                // built at product breaks.
                newSheetname = Title + "_" + Fdate+ "_"  + sumcnt.ToString();
                string sPdfPath_1 = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(sPdfPath_1, cpdf4, true);
            }
            if (pdf__.Equals("PDF"))
            {

                // Runs after the last sheet_SaveToPdf call, so the final product's output exists
                // before sDayPdf and InputFilePDF are handed to PDFFile_Union.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow)
                {
                    View_PDF(InputFilePDF);
                }
            }
            else
            {
                // Unlike SP_SD_PANA_STOCK, no sheet is removed here before the workbook is saved
                // over InputFile in the 2016 format.
                workbook.SaveToFile(InputFile, ExcelVersion.Version2016);
                free_excel();
            }
        }

    }

}
