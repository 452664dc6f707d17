/*
 * Builds four sales list reports from the first table of ds by copying an Excel workbook from the
 * ReadExcel folder to the Excel folder, loading the copy into Spire.Xls and writing one detail row
 * per data row. Each report method follows the same sequence: copy and load, write the period
 * heading, add a working sheet, then loop over the rows while paging and group-footer helpers are
 * called through local functions that pass running totals and row and page counters by ref. A
 * group footer is written when the grouping key changes, and a grand-total row labelled through
 * display_kewytitle follows the last group. Unused rows are then deleted, and the result is either
 * merged into one PDF or saved back as a workbook. The methods share instance fields such as
 * Title, ds, sheet, workbook, sDayPdf and pdf__, and reset workbook, sheet and sDayPdf at their
 * start.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Spire.Xls;
using System.Runtime.InteropServices;


namespace JaltaVio.ExcelClass
{
    partial class ExcelSpire
    {

        #region 스페어
        /// <summary>
        /// Lists rows grouped by the month of DT, with columns for su, Dan and Kum. tot1 and tot2
        /// hold the current month's su and Kum, and gru1 and gru2 hold the whole report's su and
        /// Kum.
        /// </summary>
        public void SP_SD_PANA_List_Jepum(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            // The file under ReadExcel is copied first, so the later SaveToFile writes to the copy
            // in the Excel folder and not to the file the report was loaded from.
            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Spire.Xls.Workbook();
            workbook.LoadFromFile(InputFile);


            sheetname = Title;
            sheet = workbook.Worksheets[0];
            // Detail rows start at row 5. cnt starts at 1 and is handed to the helpers; cnt2
            // counts the rows written and is used only to suppress a footer before the first row.
            int iRow = 5;
            int cnt = 1;

           

           

            // sumcnt is the page number used in sheet names and in add_Footer. It starts at 1 and
            // is passed by ref, so the paging helpers are able to change it.
            int sumcnt = 1;
            int cnt2 = 0;

            double tot1 = 0, tot2 = 0;

            double gru1 = 0, gru2 = 0;
            // Cleared so the PDF union at the end works only on entries gathered during this run.
            sDayPdf.Clear();

            string TT1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            string TT2 = "";
            string gDT = "";


            // Sheet names follow Title_workid_page; for example, Title "A", workid_ "7" and page 1
            // give "A_7_1".
            string newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
            // The local functions capture the method's locals and pass them by ref, so any change
            // the helpers make to iRow, cnt, sumcnt, the totals or newSheetname is seen by the
            // loop right after each call.
            void display_headtitle() { NextMonthlyPage(ref tot1, ref tot2, ref sumcnt, ref TT1, ref TT2, ref workid_, ref cnt, ref iRow, ref newSheetname); }
            void display_Footer_Month() { string kewytitle = ""; WriteMonthlyTotal(ref tot1, ref tot2, ref sumcnt, ref TT1, ref TT2, ref workid_, ref cnt, ref iRow, ref kewytitle, ref newSheetname); }

            // When ds has no tables the loop is skipped, but the footer, grand-total and output
            // steps below still run.
            if (ds.Tables.Count > 0)
            {
                // The period heading goes onto Worksheets[0], because sheet has not been changed
                // since it was assigned and addSheet_new is called only afterwards.
                sheet.Range[2, 2].Text = TT1;
                addSheet_new(sheetname, newSheetname);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    // The product heading is rewritten for every row, so the current sheet shows
                    // the Jepum_Name of the row being written.
                    TT2 = "품목 : " + FJepum + "  " + dr["Jepum_Name"].ToString();
                    sheet.Range[2, 8].Text = TT2;

                    // The paging helper runs before the row is written and again after iRow
                    // advances, so any change it makes to iRow or sheet applies before the next
                    // cell writes.
                    display_headtitle();

                    // A month break needs all of these: DT longer than 8 characters, a
                    // first-seven-character key that differs from gDT, and at least one row
                    // already written. A row whose DT has 8 characters or fewer neither triggers a
                    // break nor updates gDT.
                    if ((dr["DT"].ToString().Length > 8) && (!gDT.Equals(dr["DT"].ToString().Substring(0, 7))) && cnt2 > 0)
                    {
                        display_Footer_Month();
                    }
                    if (dr["DT"].ToString().Length > 8)
                    {
                        gDT = dr["DT"].ToString().Substring(0, 7);
                    }


                    sheet.Range[iRow, 1].Text = dr["DT"].ToString();
                    sheet.Range[iRow, 2].Text = dr["Cust_Name"].ToString();
                    // Util.ConStrToNum turns each text field into a number; the same conversion is
                    // repeated below for the totals.
                    sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["su"].ToString());
                    sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(dr["Dan"].ToString());
                    sheet.Range[iRow, 9].NumberValue = Util.ConStrToNum(dr["Kum"].ToString());

                    sheet.Range[iRow, 5].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                    sheet.Range[iRow, 7].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                    sheet.Range[iRow, 9].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;

                    // The tot values are the group totals handed by ref to the footer helper. The
                    // gru values are never passed to a helper and keep accumulating for the grand
                    // total.
                    tot1 = tot1 + Util.ConStrToNum(dr["su"].ToString());
                    tot2 = tot2 + Util.ConStrToNum(dr["Kum"].ToString());

                    gru1 = gru1 + Util.ConStrToNum(dr["su"].ToString());
                    gru2 = gru2 + Util.ConStrToNum(dr["Kum"].ToString());


                    iRow = iRow + 1;
                    cnt = cnt + 1;
                    cnt2++;
                    display_headtitle();
                }
            }
            // Closes the final month group after the loop; it runs even when no row was written.
            display_Footer_Month();

            // The grand-total row sits at whatever row the last footer call left in iRow. Only su
            // and Kum are summed, so column 7 (Dan) gets no total here.
            sheet.Range[iRow, 2].Text = display_kewytitle("누계");
            sheet.Range[iRow, 2].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Center;


            sheet.Range[iRow, 5].NumberValue = gru1;
            sheet.Range[iRow, 9].NumberValue = gru2;


            CellRange range;
            // set_range_round with "3" is applied across columns A to L of the grand-total row
            // only.
            range = sheet.Range["A" + iRow.ToString() + ":L" + iRow.ToString()];
            set_range_round(range, "3");
            iRow = iRow + 1;

            // Removes the rows left over from the template, from the row after the grand total
            // down to skiprow + 5, and shifts everything below upward. For example, iRow 40 and
            // skiprow 50 delete A40:L55.
            sheet.DeleteRange(sheet.Range["A" + iRow.ToString() + ":L" + (skiprow+5).ToString()], Spire.Xls.DeleteOption.MoveUp);

            add_Footer(sumcnt);
            // In PDF mode, the page still on the current sheet is exported to the PDFDay folder
            // under the Title_workid_page name before the collected files are merged.
            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                string pdfDayFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(pdfDayFile, cpdf4, true);
            }
            if (pdf__.Equals("PDF"))
            {
                // PDFFile_Union combines the sDayPdf entries into InputFilePDF, whose name came
                // from getRptNM at the start. The merged file is opened only when pdfshow is set.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else

            {
                // Otherwise the sheet named Title is removed so only the generated sheets remain.
                // The workbook then overwrites the Excel-folder copy in 2010 format, and
                // free_excel is called last.
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();

            }


        }

        #endregion

        #region "day jepum pana list sil"
        /// <summary>
        /// Follows the same flow as the monthly product list, but groups by Cust_Id and tracks
        /// three totals: su, susuryo and Kum.
        /// </summary>
        public void SP_SD_PANA_ListSil_Jepum(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Spire.Xls.Workbook();
            workbook.LoadFromFile(InputFile);


            sheetname = Title;
            sheet = workbook.Worksheets[0];
            int iRow = 5;
            int cnt = 1;

            

           

            int sumcnt = 1;
            int cnt2 = 0;

            // tot1 to tot3 and gru1 to gru3 follow the column order 5, 7, 9: su, susuryo, Kum.
            double tot1 = 0, tot2 = 0, tot3 = 0;

            double gru1 = 0, gru2 = 0, gru3 = 0;
            sDayPdf.Clear();

            string TT1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            string TT2 = "";
            string gcol = "";

            string newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
            // Both local functions pass freshly emptied kewytitle and SlipNo strings, so anything
            // the helpers write into them is discarded after each call.
            void display_headtitle_Sil() { string kewytitle = "", SlipNo = ""; NextJepumSilPage(ref tot1, ref tot2, ref tot3, ref sumcnt, ref TT1, ref TT2, ref workid_, ref SlipNo, ref cnt, ref iRow, ref kewytitle, ref newSheetname); }
            void display_Footer_Cust() { string kewytitle = "", SlipNo = ""; WriteJepumSilTotal(ref tot1, ref tot2, ref tot3, ref sumcnt, ref TT1, ref TT2, ref workid_, ref SlipNo, ref cnt, ref iRow, ref kewytitle, ref newSheetname); }

            if (ds.Tables.Count > 0)
            {
                sheet.Range[2, 2].Text = TT1;
                addSheet_new(sheetname, newSheetname);
                
                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    TT2 = "품목 : " + FJepum + "  " + dr["Jepum_Name"].ToString();
                    // In this report the product heading goes to column 5 of row 2 rather than
                    // column 8.
                    sheet.Range[2, 5].Text = TT2;

                    display_headtitle_Sil();

                    // Here the group key is the whole Cust_Id, and it is compared only when longer
                    // than 2 characters; shorter ids leave gcol unchanged and never start a group.
                    // For rows with ids C01, C01, C02, the footer fires only on the third row.
                    if ((dr["Cust_Id"].ToString().Length > 2) && (!gcol.Equals(dr["Cust_Id"].ToString())) && cnt2 > 0)
                    {
                        display_Footer_Cust();
                    }
                    if (dr["Cust_Id"].ToString().Length > 2)
                    {
                        gcol = dr["Cust_Id"].ToString();
                    }

                   

                        sheet.Range[iRow, 1].Text = dr["DT"].ToString();
                        sheet.Range[iRow, 2].Text = dr["Cust_Name"].ToString();
                        sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["su"].ToString());
                        sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(dr["susuryo"].ToString());
                        sheet.Range[iRow, 9].NumberValue = Util.ConStrToNum(dr["Kum"].ToString());

                        sheet.Range[iRow, 5].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                        sheet.Range[iRow, 7].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                        sheet.Range[iRow, 9].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;

                        tot1 = tot1 + Util.ConStrToNum(dr["su"].ToString());
                        tot2 = tot2 + Util.ConStrToNum(dr["susuryo"].ToString());
                        tot3 = tot3 + Util.ConStrToNum(dr["Kum"].ToString());

                        gru1 = gru1 + Util.ConStrToNum(dr["su"].ToString());
                        gru2 = gru2 + Util.ConStrToNum(dr["susuryo"].ToString());
                        gru3 = gru3 + Util.ConStrToNum(dr["Kum"].ToString());


                        iRow = iRow + 1;
                        cnt = cnt + 1;
                        cnt2++;
                        display_headtitle_Sil();      
                }

                



                
            }
            // Writes the footer for the last customer group, also when the table had no rows.
            display_Footer_Cust();

            sheet.Range[iRow, 2].Text = display_kewytitle("누계");
            sheet.Range[iRow, 2].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Center;


            // All three grand totals are written here, including susuryo in column 7.
            sheet.Range[iRow, 5].NumberValue = gru1;
            sheet.Range[iRow, 7].NumberValue = gru2;
            sheet.Range[iRow, 9].NumberValue = gru3;


            CellRange range;
            range = sheet.Range["A" + iRow.ToString() + ":L" + iRow.ToString()];
            set_range_round(range, "3");
            iRow = iRow + 1;

            // Same trailing-row cleanup as the other reports, bounded by skiprow + 5.
            sheet.DeleteRange(sheet.Range["A" + iRow.ToString() + ":L" + (skiprow+5).ToString()], Spire.Xls.DeleteOption.MoveUp);

            add_Footer(sumcnt);
            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                string pdfDayFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(pdfDayFile, cpdf4, true);
            }
            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else

            {
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();

            }


        }

        #endregion

        #region "day jepum pana list "
        /// <summary>
        /// Lists one customer's rows grouped by the month of DT, showing Jepum_Name on each row
        /// together with su, susuryo and Kum.
        /// </summary>
        public void SP_SD_PANA_List_Cust(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Spire.Xls.Workbook();
            workbook.LoadFromFile(InputFile);


            sheetname = Title;
            sheet = workbook.Worksheets[0];
            int iRow = 5;
            int cnt = 1;

            

           

            int sumcnt = 1;
            int cnt2 = 0;

            double tot1 = 0, tot2 = 0, tot3 = 0;

            double gru1 = 0, gru2 = 0, gru3=0;
            sDayPdf.Clear();

            string TT1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            string TT2 = "";
            string gcol = "";


            string newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
            // The page helper receives only tot1 and tot2, while the footer helper receives all
            // three totals plus an empty SlipNo.
            void display_headtitle_Cust() { string kewytitle = ""; NextCustListPage(ref tot1, ref tot2, ref sumcnt, ref TT1, ref TT2, ref workid_, ref cnt, ref iRow, ref kewytitle, ref newSheetname); }
            void display_Footer_Month() { string kewytitle = "", SlipNo = ""; WriteCustListTotal(ref tot1, ref tot2, ref tot3, ref sumcnt, ref TT1, ref TT2, ref workid_, ref SlipNo, ref cnt, ref iRow, ref kewytitle, ref newSheetname); }

            if (ds.Tables.Count > 0)
            {
                sheet.Range[2, 2].Text = TT1;
                addSheet_new(sheetname, newSheetname);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    // The customer heading is built from FCust and the row's Cust_Name and is
                    // written to column 8 of row 2.
                    TT2 = "거래처 : " + FCust + "  " + dr["Cust_Name"].ToString();
                    sheet.Range[2, 8].Text = TT2;

                    display_headtitle_Cust();

                    // Month grouping works as in the product list: the key is the first seven
                    // characters of DT, used only when DT is longer than 8 characters, and cnt2 >
                    // 0 prevents a footer before the first row.
                    if ((dr["DT"].ToString().Length > 8) && (!gcol.Equals(dr["DT"].ToString().Substring(0, 7))) && cnt2 > 0)
                    {
                        display_Footer_Month();
                    }
                    if (dr["DT"].ToString().Length > 8)
                    {
                        gcol = dr["DT"].ToString().Substring(0, 7);
                    }


                    sheet.Range[iRow, 1].Text = dr["DT"].ToString();
                    sheet.Range[iRow, 2].Text = dr["Jepum_Name"].ToString();
                    sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["su"].ToString());
                    sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(dr["susuryo"].ToString());
                    sheet.Range[iRow, 9].NumberValue = Util.ConStrToNum(dr["Kum"].ToString());

                    sheet.Range[iRow, 5].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                    sheet.Range[iRow, 7].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                    sheet.Range[iRow, 9].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;

                    tot1 = tot1 + Util.ConStrToNum(dr["su"].ToString());
                    tot2 = tot2 + Util.ConStrToNum(dr["susuryo"].ToString());
                    tot3 = tot3 + Util.ConStrToNum(dr["Kum"].ToString());

                    gru1 = gru1 + Util.ConStrToNum(dr["su"].ToString());
                    gru2 = gru2 + Util.ConStrToNum(dr["susuryo"].ToString());
                    gru3 = gru3 + Util.ConStrToNum(dr["Kum"].ToString());

                    iRow = iRow + 1;
                    cnt = cnt + 1;
                    cnt2++;
                    display_headtitle_Cust();
                }
            }
            // Closes the last month group before the grand total is written on the row that iRow
            // now points to.
            display_Footer_Month();

            sheet.Range[iRow, 2].Text = display_kewytitle("누계");
            sheet.Range[iRow, 2].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Center;


            sheet.Range[iRow, 5].NumberValue = gru1;
            sheet.Range[iRow, 7].NumberValue = gru2;
            sheet.Range[iRow, 9].NumberValue = gru3;


            CellRange range;
            range = sheet.Range["A" + iRow.ToString() + ":L" + iRow.ToString()];
            set_range_round(range, "3");

            iRow = iRow + 1;

            // Deletes the rows between the end of the data and skiprow + 5, moving the rows below
            // upward so the footer area follows the data.
            sheet.DeleteRange(sheet.Range["A" + iRow.ToString() + ":L" + (skiprow + 5).ToString()], Spire.Xls.DeleteOption.MoveUp);

            add_Footer(sumcnt);
            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                string pdfDayFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(pdfDayFile, cpdf4, true);
            }
            if (pdf__.Equals("PDF"))
            {
                // The per-page PDFs listed in sDayPdf are merged into one report file.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else

            {
                // Excel output keeps only the generated sheets and releases the workbook through
                // free_excel after saving.
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();

            }


        }
        #endregion

        #region "sub routine"
        /// <summary>
        /// Returns the bracketed, space-padded label for one of five fixed tags; any other tag,
        /// including one with extra spaces, yields an empty string. Each test is a separate if, and
        /// at most one can match, so the result comes from that single assignment.
        /// </summary>
        public string display_kewytitle(string tag)
        {
            string _str = "";
            if (tag.Equals("계")) _str = "[    계     ] ";
            if (tag.Equals("합계")) _str = "[ 합     계 ] ";
            if (tag.Equals("일계")) _str = "[ 일     계 ] ";
            if (tag.Equals("월계")) _str = "[ 월     계 ] ";
            if (tag.Equals("누계")) _str = "[ 누     계 ] ";
            return _str;
        }


        #endregion

        #region "day cust pana list sil"
        /// <summary>
        /// Works like SP_SD_PANA_List_Cust, grouping one customer's rows by the month of DT, but
        /// both its page and footer helpers receive all three totals and no SlipNo.
        /// </summary>
        public void SP_SD_PANA_List_Cust_Sil(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Spire.Xls.Workbook();
            workbook.LoadFromFile(InputFile);


            sheetname = Title;
            sheet = workbook.Worksheets[0];
            int iRow = 5;
            int cnt = 1;

           

           

            int sumcnt = 1;
            int cnt2 = 0;

            double tot1 = 0, tot2 = 0, tot3 = 0;

            double gru1 = 0, gru2 = 0, gru3 = 0;
            sDayPdf.Clear();

            string TT1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            string TT2 = "";
            string gcol = "";

            string newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
            // kewytitle is a fresh empty string on every call, so a label set by either helper
            // does not carry over to the next call.
            void display_headtitle_Cust_Sil() { string kewytitle = ""; NextCustSilPage(ref tot1, ref tot2, ref tot3, ref sumcnt, ref TT1, ref TT2, ref workid_, ref cnt, ref iRow, ref kewytitle, ref newSheetname); }
            void display_Footer_Month_Sil() { string kewytitle = ""; WriteCustSilTotal(ref tot1, ref tot2, ref tot3, ref sumcnt, ref TT1, ref TT2, ref workid_, ref cnt, ref iRow, ref kewytitle, ref newSheetname); }

            if (ds.Tables.Count > 0)
            {
                sheet.Range[2, 2].Text = TT1;
                addSheet_new(sheetname, newSheetname);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {

                    TT2 = "거래처 : " + FCust + "  " + dr["Cust_Name"].ToString();
                    sheet.Range[2, 8].Text = TT2;

                    display_headtitle_Cust_Sil();

                    // The month key and its guards match the other monthly reports; gcol keeps the
                    // previous row's key, so a row with a short DT is compared against the last
                    // valid month.
                    if ((dr["DT"].ToString().Length > 8) && (!gcol.Equals(dr["DT"].ToString().Substring(0, 7))) && cnt2 > 0)
                    {
                        display_Footer_Month_Sil();
                    }
                    if (dr["DT"].ToString().Length > 8)
                    {
                        gcol = dr["DT"].ToString().Substring(0, 7);
                    }


                    sheet.Range[iRow, 1].Text = dr["DT"].ToString();
                    sheet.Range[iRow, 2].Text = dr["Jepum_Name"].ToString();
                    sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["su"].ToString());
                    sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(dr["susuryo"].ToString());
                    sheet.Range[iRow, 9].NumberValue = Util.ConStrToNum(dr["Kum"].ToString());

                    sheet.Range[iRow, 5].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                    sheet.Range[iRow, 7].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                    sheet.Range[iRow, 9].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;

                    tot1 = tot1 + Util.ConStrToNum(dr["su"].ToString());
                    tot2 = tot2 + Util.ConStrToNum(dr["susuryo"].ToString());
                    tot3 = tot3 + Util.ConStrToNum(dr["Kum"].ToString());

                    gru1 = gru1 + Util.ConStrToNum(dr["su"].ToString());
                    gru2 = gru2 + Util.ConStrToNum(dr["susuryo"].ToString());
                    gru3 = gru3 + Util.ConStrToNum(dr["Kum"].ToString());

                    // iRow moves to the next free row before the paging helper checks again, so a
                    // page change happens between rows rather than in the middle of one.
                    iRow = iRow + 1;
                    cnt = cnt + 1;
                    cnt2++;
                    display_headtitle_Cust_Sil();
                }
            }
            // The final month footer runs unconditionally, so the last group is closed even if no
            // key change followed it.
            display_Footer_Month_Sil();

            sheet.Range[iRow, 2].Text = display_kewytitle("누계");
            sheet.Range[iRow, 2].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Center;


            sheet.Range[iRow, 5].NumberValue = gru1;
            sheet.Range[iRow, 7].NumberValue = gru2;
            sheet.Range[iRow, 9].NumberValue = gru3;


            CellRange range;
            range = sheet.Range["A" + iRow.ToString() + ":L" + iRow.ToString()];
            set_range_round(range, "3");

            iRow = iRow + 1;

            // Trims the unused rows below the grand total down to skiprow + 5 before the footer is
            // added.
            sheet.DeleteRange(sheet.Range["A" + iRow.ToString() + ":L" + (skiprow + 5).ToString()], Spire.Xls.DeleteOption.MoveUp);


            // add_Footer receives the final page number as left by the helpers.
            add_Footer(sumcnt);
            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                string pdfDayFile = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(pdfDayFile, cpdf4, true);
            }
            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);
                if (pdfshow) View_PDF(InputFilePDF);
            }
            else

            {
                // Without PDF output, the sheet named Title is dropped and the Excel-folder copy
                // is overwritten in 2010 format.
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();

            }


        }
        #endregion


    }
}
