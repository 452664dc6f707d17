/*
 * Fills report workbooks from template files with Spire.Xls: employee lists, account slips grouped
 * by account, and sales totals by customer or by product. Each report method copies its template,
 * loads the copy, writes ds.Tables[0] row by row into sheets added by addSheet_new, and opens a
 * new sheet whenever a page fills up or the account changes. In PDF mode each finished sheet is
 * exported into the PDFDay folder, and DevPdf.PDFFile_Union then merges sDayPdf into InputFilePDF.
 * Otherwise the template sheet is removed and the workbook is saved as Excel 2010. All report
 * methods share the class fields Title, ds, pdf__, skiprow, workbook, sheet and sDayPdf, so only
 * one report can be built at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;

using Spire.Xls;
using System.Drawing;

namespace JaltaVio.ExcelClass
{
    partial class ExcelSpire
    {
        #region 사원조회

        /// <summary>
        /// Writes one employee per sheet row, in columns 1 to 9, starting at row 6. A new sheet
        /// starts once a page holds skiprow - 1 employees.
        /// </summary>
        public void  SP_CM_EMP(string workid_)
        {
            // Util.FileCopy copies OriginalFile over InputFile, and only InputFile is loaded and
            // saved again, so the workbook written out is the copy in the Excel folder.
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile    = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile       = FSMain.ExePath + @"Excel\"     + Title + ".xlsx";

            // InputFilePDF is the target of the merged PDF, named after Title and workid_.
            InputFilePDF = getRptNM(Title + "_" + workid_,"PDF");

            Util.FileCopy(OriginalFile, InputFile);

            //--
            workbook   = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname  = Title;
            sheet      = workbook.Worksheets[0];

            //------------------------------------------
            int iRow = 6;
            int cnt  = 1;
            int sumcnt = 1;
            // Cleared before any page is exported, because this list is handed to
            // DevPdf.PDFFile_Union at the end.
            sDayPdf.Clear();

            if (ds.Tables.Count > 0)
            {

                // The first sheet is named Title_1, while sheets added in the loop also include
                // FKisu, for example Title_FKisu_2.
                string newSheetname = Title + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // cnt counts the rows already on the page plus one, so the break comes before
                    // a row is written. With skiprow = 21, rows 6 to 25 hold 20 employees, and the
                    // 21st employee opens sheet 2 at row 6.
                    if (cnt >= skiprow)
                    {
                        if (pdf__.Equals("PDF"))
                        {
                            newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                            string strPath = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                            // The full page is exported before the counters are reset, so the PDF
                            // shows the rows written so far.
                            sheet_SaveToPdf(strPath, cpdf4, true);
                        }
                        cnt = 1;
                        sumcnt++;
                        iRow = 6;

                        newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                        addSheet_new(sheetname, newSheetname);
                    }

                    sheet.Range[iRow, 1].Text  = dr["EMP_CD"].ToString();
                    sheet.Range[iRow, 2].Text  = dr["EMP_NM"].ToString();
                    sheet.Range[iRow, 3].Text  = dr["PSTN"].ToString();
                    sheet.Range[iRow, 4].Text  = dr["HOME_TEL"].ToString();
                    sheet.Range[iRow, 5].Text  = dr["HP_TEL"].ToString();
                    sheet.Range[iRow, 6].Text  = dr["SITE_CD"].ToString();
                    sheet.Range[iRow, 7].Text  = dr["USER_ID"].ToString();
                    sheet.Range[iRow, 8].Text  = dr["GRT"].ToString();
                    sheet.Range[iRow, 9].Text  = dr["SEL_CHK"].ToString();
                    iRow++;
                    cnt++;
                }
            }

            // The last page is exported here even when no page break happened; its file name uses
            // Fdate instead of FKisu.
            if (pdf__.Equals("PDF"))
            {
                string newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                string strPath = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(strPath, cpdf4, true);
            }
            //------------------------------------------
            if (pdf__.Equals("PDF")) {
               // The merge and the optional viewer run only in PDF mode; any other pdf__ value
               // takes the Excel path below.
               DevPdf.PDFFile_Union(sDayPdf, InputFilePDF);
               if (pdfshow)
               {
                   View_PDF(InputFilePDF);
               }
            }
            else
            {
                // Removes the worksheet named Title so that only the filled sheets remain in the
                // saved file.
                workbook.Worksheets.Remove(Title);
                // 버전 Excel2010 사용, 실제 조회된 ROW 수의 데이타 셀까지 파일로 생성
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();
            }
        }

        #endregion 사원조회

        #region 자금  

        /// <summary>
        /// Builds account slips with one sheet per account and page. Each record takes two sheet
        /// rows starting at row 8, and debit and credit totals go into row 26 of each sheet.
        /// </summary>
        public void  SP_FA_ACCSH_SLIP(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile    = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile       = FSMain.ExePath + @"Excel\"     + Title + ".xlsx";

            InputFilePDF = getRptNM(Title + "_" + workid_,"PDF");

            Util.FileCopy(OriginalFile, InputFile);

            //--
            workbook   = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname  = Title;
            sheet      = workbook.Worksheets[0];

            // iRow is the next free sheet row, cnt counts records on the page plus one, and sumcnt
            // numbers the sheets. dAmt_J1 sums ADebit and dAmt_D1 sums ACredit for the current
            // account only.
            int iRow = 8;
            int cnt  = 1;
            int sumcnt = 1;
            double dAmt_J1 = 0;
            double dAmt_D1 = 0;
            sDayPdf.Clear();

            //------------------------------------------
            string oldAccId = workid_;
            string newSheetname = "";
            string accnm = "";
            string[] words2 = null;
            // These local functions pass the counters and names by ref, so page changes made by
            // SetSlipHeader and NextSlipPage are seen by the loop.
            void print_head(DataRow r) { SetSlipHeader(r, ref sumcnt, ref accnm, ref words2, ref cnt, ref newSheetname); }
            void print_headitem(DataRow r, int tag) { NextSlipPage(r, tag, ref sumcnt, ref accnm, ref words2, ref cnt, ref iRow, ref newSheetname); }
            Spire.Xls.CellRange range;

            if (ds.Tables.Count > 0)
            {
                cnt = 1;
                // sumcnt is raised before the first sheet, so sheet numbers in this report start
                // at 2.
                sumcnt++;
                iRow = 8;
                int i = 0;
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);

                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // cnt is 1 only at the start of a page, so the slip header is printed once per
                    // page.
                    if (cnt ==  1)
                    {
                        print_head(dr);
                    }

                    // Acc_Id is split on '-' or '='; for "A-B", words2[1] is "B". The '=' split
                    // runs second and wins when both are present. Without either separator, words2
                    // keeps the previous row's split.
                    accnm = dr["Acc_Id"].ToString();
                    if (accnm.Contains("-"))
                    {
                        words2 = accnm.Split('-');
                    }

                    if (accnm.Contains("="))
                    {
                        words2 = accnm.Split('=');
                    }

                    // On an account change the totals of the old account are written first, and
                    // only then reset; changing this order would put the new account's amounts on
                    // the old page. The first row only fills the first sheet.
                    if (oldAccId != dr["Acc_Id"].ToString() && i > 0)
                    {
                        // The totals row 26 is filled on the page that is being closed, and
                        // A26:Y27 then gets a double outline.
                        sheet.Range[26, 2].NumberValue = dAmt_J1;
                        sheet.Range[26, 6].Text        = display_kewytitle("계");
                        sheet.Range[26, 12].NumberValue = dAmt_D1;

                        sheet.Range[26, 2].Style.Font.IsBold  = true;
                        sheet.Range[26, 6].Style.Font.IsBold  = true;
                        sheet.Range[26, 12].Style.Font.IsBold = true;
                        
                        range = sheet.Range["A26:Y27"];
                        set_range_round(range,"5");

                        // In PDF and PRINT mode the same totals are also written to row 34 before
                        // the page is exported.
                        if (pdf__.Equals("PDF") || pdf__.Equals("PRINT"))
                        {
                            sheet.Range[34, 2].NumberValue = dAmt_J1;
                            sheet.Range[34, 12].NumberValue = dAmt_D1;
                            // accnm already holds the new row's Acc_Id here, so the exported file
                            // of the finished page is named after oldAccId, the account it shows.
                            newSheetname = Title + "_" + oldAccId + "_" + sumcnt.ToString();
                            string strPath = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                            sheet_SaveToPdf(strPath, cpdf4, true);
                        }
                   
                        // Counters and sums are reset before the new sheet is named, so the new
                        // account starts on row 8 with zero totals.
                        cnt      = 1;
                        sumcnt++;
                        iRow     = 8;
                        dAmt_J1  = 0;
                        dAmt_D1  = 0;

                        newSheetname = Title + "_" + accnm + "_" + sumcnt.ToString();
                        addSheet_new(sheetname, newSheetname);

                        print_head(dr);
                    }

                    // words2[1] goes into the account-name cell on every row, so the header shows
                    // the current account.
                    sheet.Range[3, 8].Text              = words2[1];  // 계정명
                    // NextSlipPage gets cnt and iRow by reference before and after each record, so
                    // any page change it makes holds for the record that is being written.
                    print_headitem(dr, 1);

                    sheet.Range[iRow, 1].Text           = dr["Seq"].ToString();
                    sheet.Range[iRow, 2].NumberValue    = Util.ConStrToNum(dr["ADebit"].ToString());
                    sheet.Range[iRow, 6].Text           = dr["Acnt_Name"].ToString();
                    sheet.Range[iRow, 12].NumberValue   = Util.ConStrToNum(dr["ACredit"].ToString());
                    sheet.Range[iRow, 16].Text          = dr["Brif"].ToString();
                    // Each record fills two rows: Brif on the first and customer plus Kwan_Name in
                    // column 16 of the second, which is why iRow moves by 2 below.
                    sheet.Range[iRow + 1, 16].Text      = dr["Cust_Name"].ToString() + " " + dr["Kwan_Name"].ToString();
                    sheet.Range[iRow, 2].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                    sheet.Range[iRow, 12].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;


                    // ConStrToNum is called again rather than reusing the cell values, so the sums
                    // follow the same conversion as the cells.
                    dAmt_J1 += Util.ConStrToNum(dr["ADebit"].ToString());
		            dAmt_D1 += Util.ConStrToNum(dr["ACredit"].ToString());

                    oldAccId = dr["Acc_Id"].ToString();
                    iRow += 1;
                    iRow += 1;
                    cnt++;
                    i = i + 1;

                    print_headitem(dr, 1);
                }
            }

            // Closes the last account. This runs even when ds has no tables, and then writes zero
            // totals into the sheet held in `sheet`.
            sheet.Range[26, 2].NumberValue  = dAmt_J1;
            sheet.Range[26, 6].Text         = display_kewytitle("계");
            sheet.Range[26, 12].NumberValue = dAmt_D1;
            sheet.Range[26, 6].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Center;

            sheet.Range[26, 2].Style.Font.IsBold  = true;
            sheet.Range[26, 6].Style.Font.IsBold  = true;
            sheet.Range[26, 12].Style.Font.IsBold = true;

            sheet.Range[26, 2].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
            sheet.Range[26, 12].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;

            iRow = 26;
            range = sheet.Range["A" + iRow.ToString() + ":Y" + (iRow+1).ToString()];
            set_range_round(range, "5");


            // The last page's PDF name uses Fdate instead of an account id.
            if (pdf__.Equals("PDF") || pdf__.Equals("PRINT"))
            {
                newSheetname = Title + "_" + Fdate +  "_" + sumcnt.ToString();
                string strPath = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(strPath, cpdf4, true);
            }

            //------------------------------------------
            if (pdf__.Equals("PDF") || pdf__.Equals("PRINT"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF);
                if (pdfshow)
                {
                    View_PDF(InputFilePDF);
                }
            }
            else if(pdf__.Equals("EXCEL")) {
                workbook.Worksheets.Remove(Title);
                // 버전 Excel2010 사용, 실제 조회된 ROW 수의 데이타 셀까지 파일로 생성
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();
            }
        }
     #endregion 자금계산서

        #region set_range_round
	//--------------------------------------------------------------
    //                       사각 라운드
    //--------------------------------------------------------------
    public void set_range_round(Spire.Xls.CellRange range,string tag="1") { 
        // Applies border styles by tag, and the tags are compared exactly. "1", "2" and "5" give a
        // black double outline, and an unknown tag changes nothing.
        if(tag.Equals("1")) {
            range.BorderAround(LineStyleType.Double,Color.Black);
        }

        if(tag.Equals("2")) {
           range.BorderAround(LineStyleType.Double,Color.Black);
        }

        if(tag.Equals("3")) {
           // Tag "3" draws medium black lines on all borders. The diagonals are then reset to
           // None, because setting every border also reaches them.
           range.Borders.LineStyle = LineStyleType.Medium;
           range.Borders[BordersLineType.DiagonalDown].LineStyle = LineStyleType.None;
           range.Borders[BordersLineType.DiagonalUp].LineStyle = LineStyleType.None;
           range.Borders.Color = Color.Black;   
        }

        if(tag.Equals("6")) {
            // Tag "6" styles only the bottom edge, dotted and black.
            Spire.Xls.Core.IBorder border2 = range.Borders[BordersLineType.EdgeBottom];
            border2.LineStyle = LineStyleType.Dotted;
            border2.Color = Color.Black;
        }

        if(tag.Equals("62")) {
            // Exact string comparison keeps "62" from also matching tag "6"; this tag gives a thin
            // bottom edge.
            Spire.Xls.Core.IBorder border2 = range.Borders[BordersLineType.EdgeBottom];
            border2.LineStyle = LineStyleType.Thin;
            border2.Color = Color.Black;
        }

        if(tag.Equals("4")) {
	        // Tag "4" only clears diagonal lines and leaves the other borders as they are.
	        range.Borders[BordersLineType.DiagonalDown].LineStyle = LineStyleType.None;
	        range.Borders[BordersLineType.DiagonalUp].LineStyle = LineStyleType.None;
        }
        if(tag.Equals("5")) {
           range.BorderAround(LineStyleType.Double,Color.Black);
        }
     }
    #endregion    //--set_range_round  

    #region SP_SD_PANA_Hap_Cust    
    /// <summary>
    /// Lists sales per customer from row 5, paging through NextPageWithTitles. A grand total row
    /// follows the last record, and the unused template rows below it are deleted.
    /// </summary>
    public void SP_SD_PANA_Hap_Cust(string workid_)
    {
        ExcelDir_Output = FSMain.execelpath;
        OriginalFile    = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
        InputFile       = FSMain.ExePath + @"Excel\"     + Title + ".xlsx";

        InputFilePDF = getRptNM(Title + "_" + workid_,"PDF");

        Util.FileCopy(OriginalFile, InputFile);

        //--
        workbook   = new Workbook();
        workbook.LoadFromFile(InputFile);
        sheetname  = Title;
        sheet      = workbook.Worksheets[0];

        int    iRow    = 5;
        int    cnt     = 1;
        int    sumcnt  = 1;
        double dAmt_J0 = 0;
        double dAmt_D0 = 0;
        double dAmt_J1 = 0;
        double dAmt_D1 = 0;
        sDayPdf.Clear();

        string title1 = "";
        string title2 = "";

        // The period and customer range are built once and passed by ref, so the page helper can
        // write them onto every new sheet.
        title1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
        title2 = "거래처 : " + FCust + "--" + SCust;

        Spire.Xls.CellRange xlsrange;

        string newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
        void print_headitem_cust(DataRow r) { NextPageWithTitles(r, ref sumcnt, ref title1, ref title2, ref workid_, ref cnt, ref iRow, ref newSheetname); }

        if (ds.Tables.Count > 0)
        {
            // The titles go into the sheet held in `sheet` before addSheet_new runs.
            sheet.Range[2, 2].Text = title1;
            sheet.Range[2, 8].Text = title2;
            addSheet_new(sheetname, newSheetname);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                // The page helper runs before and after each record, so a full page is handled
                // both before writing and right after the last row of a page.
                print_headitem_cust(dr);
                sheet.Range[iRow, 1].Text        = dr["Cust_Name"].ToString();
                sheet.Range[iRow, 4].Text        = dr["Dae"].ToString();
                sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["su"].ToString());
                sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(dr["susuryo"].ToString());
                sheet.Range[iRow, 9].NumberValue = Util.ConStrToNum(dr["Kum"].ToString());
                sheet.Range[iRow, 11].NumberValue = Util.ConStrToNum(dr["kong"].ToString());
                sheet.Range[iRow, 5].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                sheet.Range[iRow, 7].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                sheet.Range[iRow, 9].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                sheet.Range[iRow, 11].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;

                // The sum names do not follow the columns: su goes into dAmt_J1 (column 5),
                // susuryo into dAmt_D0 (column 7), Kum into dAmt_D1 (column 9) and kong into
                // dAmt_J0 (column 11).
                dAmt_J1 += Util.ConStrToNum(dr["su"].ToString());
                dAmt_D0 += Util.ConStrToNum(dr["susuryo"].ToString());
                dAmt_D1 += Util.ConStrToNum(dr["Kum"].ToString());
                dAmt_J0 += Util.ConStrToNum(dr["kong"].ToString());
                
                iRow = iRow + 1;
                cnt++;

                print_headitem_cust(dr);
            }
        }
        // The total goes on the first free row after the data, the one iRow points at now.
        sheet.Range[iRow, 1].Text = display_kewytitle("합계");
        sheet.Range[iRow, 1].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Center;
        // Columns A to D are merged so that the label spans the name and Dae columns.
        sheet.Range["A" + iRow.ToString() + ":D" + iRow.ToString()].Merge();
        sheet.Range[iRow, 5].NumberValue = dAmt_J1;
        sheet.Range[iRow, 7].NumberValue = dAmt_D0;
        sheet.Range[iRow, 9].NumberValue = dAmt_D1;
        sheet.Range[iRow, 11].NumberValue = dAmt_J0;
        sheet.Range[iRow, 5].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
        sheet.Range[iRow, 7].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
        sheet.Range[iRow, 9].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
        sheet.Range[iRow, 11].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
        xlsrange = sheet.Range["A" + iRow.ToString() + ":L" + iRow.ToString()];
        // Tag "3" boxes the total row with medium grid lines from A to L.
        set_range_round(xlsrange,"3");
        iRow++;
        // Deletes the template rows below the total, up to row skiprow + 5, and moves lower
        // content up. With a total on row 15 and skiprow = 30, rows A16:L35 are removed.
        sheet.DeleteRange(sheet.Range["A" + iRow.ToString() + ":L" + (skiprow+5).ToString()], Spire.Xls.DeleteOption.MoveUp);

        // sumcnt is passed as the page count for the footer.
        add_Footer(sumcnt);

        // Unlike the slip report, this report exports only when pdf__ is "PDF"; "PRINT" takes the
        // Excel branch.
        if (pdf__.Equals("PDF"))
        {
            newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
            string strPath = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
            sheet_SaveToPdf(strPath, cpdf4, true);
        }

        //------------------------------------------
        if (pdf__.Equals("PDF"))
        {
            DevPdf.PDFFile_Union(sDayPdf, InputFilePDF);
            if (pdfshow)
            {
                View_PDF(InputFilePDF);
            }
        }
        else
        {
            workbook.Worksheets.Remove(Title);
            // 버전 Excel2010 사용, 실제 조회된 ROW 수의 데이타 셀까지 파일로 생성
            workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
            free_excel();
        }
    }

    #endregion  //--SP_SD_PANA_Hap_Cust 

    #region SP_SD_PANA_Hap_Jepum
    /// <summary>
    /// Same flow as the customer report but per product, with Jepum_Name and NextPageWithTitles2.
    /// Column 4 stays empty, and the total row is not merged.
    /// </summary>
    public void SP_SD_PANA_Hap_Jepum(string workid_)
    {
        ExcelDir_Output = FSMain.execelpath;
        OriginalFile    = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
        InputFile       = FSMain.ExePath + @"Excel\" + Title + ".xlsx";

        InputFilePDF = getRptNM(Title + "_" + workid_,"PDF");

        Util.FileCopy(OriginalFile, InputFile);

        //--
        workbook   = new Workbook();
        workbook.LoadFromFile(InputFile);
        sheetname  = Title;
        sheet      = workbook.Worksheets[0];

        int    iRow    = 5;
        int    cnt     = 1;
        int    sumcnt  = 1;
        double dAmt_J0 = 0;
        double dAmt_D0 = 0;
        double dAmt_J1 = 0;
        double dAmt_D1 = 0;
        sDayPdf.Clear();

        string title1 = "";
        string title2 = "";

        title1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
        // The second title shows the product range FJepum to SJepum instead of a customer range.
        title2 = "품목 : " + FJepum + "--" + SJepum;

        Spire.Xls.CellRange xlsrange;
        string newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
        void print_headitem_jepum(DataRow r) { NextPageWithTitles2(r, ref sumcnt, ref title1, ref title2, ref workid_, ref cnt, ref iRow, ref newSheetname); }

        if (ds.Tables.Count > 0)
        {
            sheet.Range[2, 2].Text = title1;
            sheet.Range[2, 8].Text = title2;
            addSheet_new(sheetname, newSheetname);

            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                print_headitem_jepum(dr);
                // The product name goes in column 1, and the numeric columns match the customer
                // report, so the total row lines up with them.
                sheet.Range[iRow, 1].Text = dr["Jepum_Name"].ToString();
                sheet.Range[iRow, 5].NumberValue  = Util.ConStrToNum(dr["su"].ToString());
                sheet.Range[iRow, 7].NumberValue  = Util.ConStrToNum(dr["susuryo"].ToString());
                sheet.Range[iRow, 9].NumberValue  = Util.ConStrToNum(dr["Kum"].ToString());
                sheet.Range[iRow, 11].NumberValue = Util.ConStrToNum(dr["kong"].ToString());
                sheet.Range[iRow, 5].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                sheet.Range[iRow, 7].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                sheet.Range[iRow, 9].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
                sheet.Range[iRow, 11].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;

                dAmt_J1 += Util.ConStrToNum(dr["su"].ToString());
                dAmt_D0 += Util.ConStrToNum(dr["susuryo"].ToString());
                dAmt_D1 += Util.ConStrToNum(dr["Kum"].ToString());
                dAmt_J0 += Util.ConStrToNum(dr["kong"].ToString());

                iRow = iRow + 1;
                cnt++;

                print_headitem_jepum(dr);
            }
        }
        // The total row follows the last data row directly, as in the customer report.
        sheet.Range[iRow, 1].Text = display_kewytitle("합계"); ;
        sheet.Range[iRow, 1].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Center;
        sheet.Range[iRow, 5].NumberValue = dAmt_J1;
        sheet.Range[iRow, 7].NumberValue = dAmt_D0;
        sheet.Range[iRow, 9].NumberValue = dAmt_D1;
        sheet.Range[iRow, 11].NumberValue = dAmt_J0;
        sheet.Range[iRow, 5].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
        sheet.Range[iRow, 7].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
        sheet.Range[iRow, 9].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
        sheet.Range[iRow, 11].Style.HorizontalAlignment = Spire.Xls.HorizontalAlignType.Right;
        xlsrange = sheet.Range["A" + iRow.ToString() + ":L" + iRow.ToString()];
        set_range_round(xlsrange, "3");
        iRow++;
        // Template rows from below the total up to skiprow + 5 are deleted, so the sheet ends at
        // the total row.
        sheet.DeleteRange(sheet.Range["A" + iRow.ToString() + ":L" + (skiprow+5).ToString()], Spire.Xls.DeleteOption.MoveUp);

        // The footer gets the final sheet count.
        add_Footer(sumcnt);

        if (pdf__.Equals("PDF"))
        {
            newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
            string strPath = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
            sheet_SaveToPdf(strPath, cpdf4, true);
        }

        //------------------------------------------
        if (pdf__.Equals("PDF"))
        {
            // The merged PDF is written to InputFilePDF and opened only when pdfshow is set.
            DevPdf.PDFFile_Union(sDayPdf, InputFilePDF);
            if (pdfshow)
            {
                View_PDF(InputFilePDF);
            }
        }
        else
        {
            workbook.Worksheets.Remove(Title);
            // 버전 Excel2010 사용, 실제 조회된 ROW 수의 데이타 셀까지 파일로 생성
            workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
            free_excel();
        }
    }

    #endregion  //--SP_SD_PANA_Hap_Jepum
    }
}
