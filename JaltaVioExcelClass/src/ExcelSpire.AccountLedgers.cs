/*
 * Four report builders fill copies of Excel templates with Spire.XLS: a two-period balance sheet,
 * a ledger with one section per account, a daily cash summary with day, month and cumulative
 * subtotals, and a VAT listing grouped by customer. Each one copies the template from ReadExcel to
 * Excel, loads the copy, and writes ds.Tables[0] row by row using the shared fields sheet, iRow
 * and cnt. Page changes are handled by a local function that passes these counters and titles by
 * ref to a NextPage helper. Each method calls it before and after every row and before every
 * subtotal. When pdf__ is "PDF", the current sheet is saved into PDFDay and the list sDayPdf,
 * cleared at the start, is merged into InputFilePDF. Otherwise the sheet named after the template
 * is removed and the workbook is saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using Spire.Xls;

namespace JaltaVio.ExcelClass
{
    /// <summary>
    /// <para>  엑셀 Spire.xls 클래스 </para>
    /// </summary>
    internal partial class ExcelSpire
    {
        /// <summary>
        /// 재무상태표 
        /// </summary>
        /// <param name="workid_"></param>
        public void SP_FA_BS_dye(string workid_)
        {
            // The template in ReadExcel is copied to the Excel folder and only the copy is loaded
            // and saved, so the template file is never written to.
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + @"ReadExcel\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + @"Excel\" + Title + ".xlsx";
            // InputFilePDF is the merged PDF target, named by getRptNM from the title and the work
            // id.
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            // The first worksheet is the template sheet, whose name equals Title; the Excel branch
            // at the end removes the sheet of that name.
            sheet = workbook.Worksheets[0];
            
            // Data rows start at row 7 in this template. cnt counts rows for the page helper, and
            // sumcnt is the page number, starting at 1.
            iRow = 7;
            cnt = 1;
            int sumcnt = 1;

            sDayPdf.Clear();
            int lyear, lmonth, lday;

            // CfgFdate2 is read positionally: characters 0-3 give the year and characters 5-6 the
            // month.
            lyear = Convert.ToInt32(CfgFdate2.Substring(0, 4));
            lmonth = Convert.ToInt32(CfgFdate2.Substring(5, 2));
            lday = get_lastdt(lyear, lmonth);
            string strMonth;
            // The first 8 characters, year, month and both separators, are kept, and the day
            // returned by get_lastdt for that year and month is appended, giving the period-end
            // date.
            strMonth = CfgFdate2.Substring(0, 8) + lday;

            // The same month-end derivation is applied to CfgJFdate2 for the prior period.
            lyear = Convert.ToInt32(CfgJFdate2.Substring(0, 4));
            lmonth = Convert.ToInt32(CfgJFdate2.Substring(5, 2));
            lday = get_lastdt(lyear, lmonth);
            string strMonthJ = CfgJFdate2.Substring(0, 8) + lday;

            // These header strings pair the current period (FKisu) with the prior period (JKisu).
            // They are passed by ref, so the page helper can read or change them.
            string title1 = "제 " + FKisu + " 기 " + strMonth + " 현재";
            string title2 = "제 " + JKisu + " 기 " + strMonthJ + " 현재";
            string kisu1 = "제 " + FKisu + "(당) 기";
            string kisu2 = "제 " + JKisu + "(전) 기";
            string newSheetname = Title + "_" + FKisu + "_" + sumcnt;
            // The local function lets every call site share the same ref arguments; all page
            // counters live in locals or fields captured here.
            void CheckPageBS(DataRow r) { NextPageByKisu2(r, ref sumcnt, ref title1, ref title2, ref kisu1, ref kisu2, ref cnt, ref iRow, ref newSheetname); }

            // With no tables, no headers or rows are written, but the closing border, deletion,
            // footer and save below still run.
            if (ds.Tables.Count > 0)
            {
                // The titles and column captions are written to the template sheet before
                // addSheet_new is called with the template's name.
                sheet.Range[2, 1].Text = title1;
                sheet.Range[3, 1].Text = title2;
                sheet.Range[5, 2].Text = kisu1;
                sheet.Range[5, 5].Text = kisu2;

                addSheet_new(sheetname, newSheetname);
                foreach (DataRow rr in ds.Tables[0].Rows)
                {
                    // The page is checked before writing, so a full page can roll over before this
                    // row lands on it; it is checked again after the counters advance.
                    CheckPageBS(rr);

                    sheet.Range[iRow, 1].Text = rr["Acnt_Name"].ToString();
                    // Columns B-D take the current-period amounts TCT1-3 and columns E-G the
                    // prior-period amounts PCT1-3. ConStrToNum turns the text into numeric cell
                    // values.
                    sheet.Range[iRow, 2].NumberValue = Util.ConStrToNum(rr["TCT1"].ToString());
                    sheet.Range[iRow, 3].NumberValue = Util.ConStrToNum(rr["TCT2"].ToString());
                    sheet.Range[iRow, 4].NumberValue = Util.ConStrToNum(rr["TCT3"].ToString());
                    sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(rr["PCT1"].ToString());
                    sheet.Range[iRow, 6].NumberValue = Util.ConStrToNum(rr["PCT2"].ToString());
                    sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(rr["PCT3"].ToString());

                    sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 4].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 5].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 6].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 7].Style.HorizontalAlignment = HorizontalAlignType.Right;

                    iRow += 1;
                    cnt += 1;
                    CheckPageBS(rr);
                }
            }


            // iRow steps back to the last written row so set_range_round can border it. If no row
            // was written, this targets row 6.
            iRow -= 1;
            CellRange cr = sheet.Range["A" + iRow + ":G" + iRow];
            set_range_round(cr, "5");
            iRow += 1;

            // Unused template rows are deleted from the first empty row down to skiprow + 7,
            // because the body starts at row 7.
            CellRange cr2 = sheet.Range["A" + iRow + ":G" + (skiprow + 7)];  // 나머지 줄 엑셀 삭제
            sheet.DeleteRange(cr2, DeleteOption.None);

            // The footer receives the final page number.
            add_Footer(sumcnt);

            if (pdf__.Equals("PDF"))
            {
                // The sheet that is current after the loop, the last page, is exported under
                // PDFDay as Title_Fdate_page.
                newSheetname = Title + "_" + Fdate + "_" + sumcnt;
                string strFNm = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(strFNm, cpdf4, true);
            }

            // <summary>
            ///PDF 분리저장
            /// </summary>
            if (pdf__.Equals("PDF"))
            {
                // All PDFs collected in sDayPdf are merged into InputFilePDF, which is opened only
                // when pdfshow is true.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow == true)
                {
                    View_PDF(InputFilePDF);
                }
            }
            else
            {
                // 시트를 제거 해주고
                workbook.Worksheets.Remove(Title);
                // The workbook is saved over the copied file in Excel 2013 format, and free_excel
                // is called afterwards.
                workbook.SaveToFile(InputFile, ExcelVersion.Version2013);

                free_excel();
            }


        }



        /// <summary>
        /// 계정별원장
        /// </summary>
        /// <param name="workid_"></param>
        public void SP_FA_GL_pre(string workid_)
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

            // Ledger rows start at row 6. sumcnt starts at 0 because the first account raises it
            // to 1 before its sheet is created.
            iRow = 6;
            cnt = 1;
            int sumcnt = 0;
            // cntw counts rows written for the current account; a finished account is exported
            // only when cntw is above 0.
            int cntw = 0;
            sDayPdf.Clear();

            
            // Despite its name, savepostdate holds the previous row's account name and drives
            // account breaks.
            string savepostdate = "";
            string title1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            double m_acctot = 0;
            // This initial name is replaced as soon as the first account starts.
            string newSheetname = Title + "_" + FKisu + "_" + sumcnt;
            void CheckPageGL(DataRow r) { NextPageByAccount(r, ref sumcnt, ref cntw, ref title1, ref cnt, ref iRow, ref newSheetname); }


            if (ds.Tables.Count > 0)
            {
                

                foreach (DataRow rr in ds.Tables[0].Rows)
                {
                    // FKisu is overwritten with the account name for each row; it is used to name
                    // the per-account sheet. A finished account's PDF takes the name in savepostdate.
                    this.FKisu = rr["Acnt_Name"].ToString();
                    // An account change is detected against the previous row. The first row always
                    // counts as a change because savepostdate starts empty.
                    if (savepostdate.Equals(rr["Acnt_Name"].ToString())==false)
                    {
                        // The previous account's sheet is exported when it had at least one row.
                        if (pdf__.Equals("PDF") && savepostdate.Length > 1 && cntw > 0)
                        {
                            newSheetname = Title  + "_" + savepostdate  + "_" + sumcnt;
                            string strFNm = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                            sheet_SaveToPdf(strFNm, cpdf4 ,true);
                        }

                        // Per-account state resets here: page row count, start row 6, running
                        // balance and row count. The sequence number rises, so each account gets
                        // its own sheet name.
                        cnt = 1;
                        sumcnt += 1;
                        iRow = 6;
                        m_acctot = 0;
                        cntw = 0;
                        newSheetname = Title + "_" +  FKisu  + "_" + sumcnt;
                        addSheet_new(sheetname, newSheetname);
                        sheet.Range[2, 4].Text = title1;
                        // cnt was just set to 1, so this block always runs after an account
                        // change.
                        if (cnt == 1)
                        {
                            sheet.Range[2, 4].Text = title1;
                            sheet.Range[2, 2].Text = rr["Acnt_Name"].ToString();
                        }
                    }
                    CheckPageGL(rr);
                    // The running balance adds debit and subtracts credit. For example, a debit of
                    // 100 gives 100, then a credit of 30 gives 70, then a credit of 50 gives 20.
                    m_acctot = m_acctot + Util.ConStrToDou(rr["Debit"].ToString()) - Util.ConStrToDou(rr["Credit"].ToString());

                    sheet.Range[iRow, 1].Text = rr["Post_date"].ToString();
                    sheet.Range[iRow, 2].Text = rr["Brif"].ToString();
                    sheet.Range[iRow, 3].Text = rr["CustName"].ToString();
                    sheet.Range[iRow, 4].Text = Util.ConDouToStr(rr["Debit"].ToString());
                    sheet.Range[iRow, 5].Text = Util.ConDouToStr(rr["Credit"].ToString());
                    // Column F shows the balance after this row; it restarts at 0 for each
                    // account.
                    sheet.Range[iRow, 6].Text = Util.ConDouToStr(m_acctot);
                    // The account name is stored after writing so the next row can be compared
                    // with it.
                    savepostdate = rr["Acnt_Name"].ToString();

                    iRow += 1;
                    cnt += 1;
                    cntw += 1;
                    CheckPageGL(rr);
                }
            }

            // The last account's sheet is exported after the loop, because the loop exports an
            // account only when the next one begins.
            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + Fdate + "_" + sumcnt;
                string strFNm = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(strFNm, cpdf4, true);
            }

            // <summary>
            ///PDF 분리저장
            /// </summary>
            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow == true)
                {
                    View_PDF(InputFilePDF);
                }
            }
            else
            {
                // 시트를 제거 해주고
                workbook.Worksheets.Remove("계정별원장");
                workbook.SaveToFile(InputFile, ExcelVersion.Version2013);

                free_excel();
            }


        }

        /// <summary>
        /// 일계표
        /// </summary>
        /// <param name="workid_"></param>
        public void SP_FA_GL_CASH(string workid_)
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

            // Rows start at row 6 and the page number starts at 1.
            iRow = 6;
            cnt = 1;
            int sumcnt = 1;
            int cntw = 0;

            sDayPdf.Clear();
            string savepostdate  = "";
            // strOld holds the first 7 characters of the previous Post_date (year and month) for
            // month breaks; savepostdate holds the full previous date for day breaks.
            string strOld = "";
            string title1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            // daytot is a running debit-minus-credit balance that is never reset. a_acctot and
            // m_acctot are the day's debit and credit, monthtot and monthtotcr the month's, and
            // alltotdr and alltotcr the grand totals.
            double daytot = 0;
            double a_acctot = 0;
            double m_acctot = 0;
            double monthtot = 0;
            double monthtotcr = 0;
            double alltotdr = 0;
            double alltotcr = 0;

            string newSheetname = Title + "_" + sumcnt;
            // This page helper receives no row; it works only from the counters and titles.
            void CheckPageCash() { NextPageByTitle(ref sumcnt, ref cntw, ref title1, ref cnt, ref iRow, ref newSheetname); }
           
            if (ds.Tables.Count > 0)
            {
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 4].Text = title1;

                foreach (DataRow rr in ds.Tables[0].Rows)
                {
                    this.FKisu = rr["Acnt_Name"].ToString();
                    CheckPageCash();

                    // A day subtotal is written when the date changes. cntw rises only for rows
                    // whose Brif contains "이 월", so no subtotal appears until such a row has been
                    // seen.
                    if (savepostdate.Equals(rr["Post_date"].ToString()) == false && cntw > 0 && savepostdate.Length > 1)
                    {
                        CheckPageCash();
                        sheet.Range[iRow,2].Text = display_kewytitle("일계");
                        sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
                        // Columns D and E hold the day's debit and credit sums. Column F holds the
                        // running balance, which appears only on subtotal rows.
                        sheet.Range[iRow,4].Text = Util.ConDouToStr(a_acctot);
                        sheet.Range[iRow,5].Text = Util.ConDouToStr(m_acctot);
                        sheet.Range[iRow,6].Text = Util.ConDouToStr(daytot);

                        CellRange cr = sheet.Range["A" + iRow + ":F" + iRow];
                        set_range_round(cr, "5");
                        cnt += 1;
                        iRow += 1;
                        // Only the day sums reset here; the month and grand sums keep
                        // accumulating.
                        a_acctot = 0;
                        m_acctot = 0;
                        CheckPageCash();
                    }

                    // A month subtotal needs a Post_date longer than 8 characters and a change in
                    // its first 7. When a day and a month change together, the day subtotal is
                    // written first.
                    if (rr["Post_date"].ToString().Length > 8 && strOld.Equals(rr["Post_date"].ToString().Substring(0,7)) == false && cntw > 0 && strOld.Length > 1)
                    {
                        CheckPageCash();
                        sheet.Range[iRow,2].Text = display_kewytitle("월계");
                        sheet.Range[iRow,2].Style.HorizontalAlignment = HorizontalAlignType.Center;
                        sheet.Range[iRow,4].Text = Util.ConDouToStr(monthtot);
                        sheet.Range[iRow,5].Text = Util.ConDouToStr(monthtotcr);
                        sheet.Range[iRow,6].Text = Util.ConDouToStr(daytot);

                        CellRange cr = sheet.Range["A" + iRow + ":F" + iRow];
                        set_range_round(cr, "5");
                        cnt += 1;
                        iRow += 1;
                        monthtot = 0;
                        monthtotcr = 0;
                        CheckPageCash();
                    }

                    // The balance is updated before the carry-forward test below, so "이 월" rows
                    // still move daytot.
                    daytot = daytot + Util.ConStrToDou(rr["Debit"].ToString()) - Util.ConStrToDou(rr["Credit"].ToString());
                  
                    sheet.Range[iRow, 1].Text = rr["Post_date"].ToString();
                    sheet.Range[iRow, 2].Text = rr["Brif"].ToString();
                    sheet.Range[iRow, 3].Text = rr["Acnt_Name"].ToString();
                    sheet.Range[iRow, 4].Text = Util.ConDouToStr(rr["Debit"].ToString());
                    sheet.Range[iRow, 5].Text = Util.ConDouToStr(rr["Credit"].ToString());

                    // Both break keys are updated after the row is written; strOld keeps its old
                    // value for dates of 8 characters or fewer.
                    savepostdate = rr["Post_date"].ToString();
                    if (rr["Post_date"].ToString().Length > 8)
                    {
                        strOld = rr["Post_date"].ToString().Substring(0,7);
                    }

                    // Carry-forward rows are centered and counted in cntw but excluded from the
                    // day, month and grand sums.
                    if (rr["Brif"].ToString().Contains("이 월"))
                    {
                        sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
                        cntw += 1;

                        // <summary>
                        // 누적 계산에 넣지 않는다.
                        /// </summary>
                    }
                    else
                    {
                        a_acctot += Util.ConStrToDou(rr["Debit"].ToString());
                        monthtot += Util.ConStrToDou(rr["Debit"].ToString());
                        alltotdr += Util.ConStrToDou(rr["Debit"].ToString());

                        m_acctot += Util.ConStrToDou(rr["Credit"].ToString());
                        monthtotcr += Util.ConStrToDou(rr["Credit"].ToString());
                        alltotcr += Util.ConStrToDou(rr["Credit"].ToString());
                    }
                  
                    iRow += 1;
                    cnt += 1;
                    CheckPageCash();
                }
            }

            // The closing day, month and cumulative rows are written unconditionally. With no data
            // they land on rows 6, 7 and 8 with zero sums.
            CheckPageCash();
            sheet.Range[iRow,2].Text = display_kewytitle("일계");
            sheet.Range[iRow,2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow,4].Text = Util.ConDouToStr(a_acctot);
            sheet.Range[iRow,5].Text = Util.ConDouToStr(m_acctot);
            sheet.Range[iRow,6].Text = Util.ConDouToStr(daytot);


            CellRange cr2 = sheet.Range["A" + iRow + ":F" + iRow];
            set_range_round(cr2, "5");
            cnt += 1;
            iRow += 1;
            a_acctot = 0;
            m_acctot = 0;
            CheckPageCash();

            // The closing month row shows the month sums that have built up since the last month
            // break.
            sheet.Range[iRow,2].Text = display_kewytitle("월계");
            sheet.Range[iRow,2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow,4].Text = Util.ConDouToStr(monthtot);
            sheet.Range[iRow,5].Text = Util.ConDouToStr(monthtotcr);
            sheet.Range[iRow,6].Text = Util.ConDouToStr(daytot);

            CellRange cr3 = sheet.Range["A" + iRow + ":F" + iRow];
            set_range_round(cr3, "5");
            cnt += 1;
            iRow += 1;
            monthtot = 0;
            monthtotcr = 0;
            CheckPageCash();

            // The cumulative row shows the grand debit and credit totals, excluding carry-forward
            // rows, and the final running balance.
            sheet.Range[iRow,2].Text = display_kewytitle("누계");
            sheet.Range[iRow,2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow,4].Text = Util.ConDouToStr(alltotdr);
            sheet.Range[iRow,5].Text = Util.ConDouToStr(alltotcr);
            sheet.Range[iRow,6].Text = Util.ConDouToStr(daytot);

            CellRange cr4 = sheet.Range["A" + iRow + ":F" + iRow];
            set_range_round(cr4, "5");

            iRow += 1;

            // Leftover template rows are deleted down to skiprow + 6, matching the data start at
            // row 6.
            CellRange cr5 = sheet.Range["A" + iRow + ":F" + (skiprow + 6)];  // 나머지 줄 엑셀 삭제
            sheet.DeleteRange(cr5, DeleteOption.None);

            add_Footer(sumcnt);

            if (pdf__.Equals("PDF"))
            {
                
                newSheetname = Title + "_" + Fdate + "_" + sumcnt;
                string strFNm = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(strFNm, cpdf4, true);
            }

            // <summary>
            ///PDF 분리저장
            /// </summary>
            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow == true)
                {
                    View_PDF(InputFilePDF);
                }
            }
            else
            {
                // 시트를 제거 해주고
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2013);

                free_excel();
            }


        }

        public void SP_FA_VAT_CUST(string workid_)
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

            // VAT rows start at row 4 in this template.
            iRow = 4;
            cnt = 1;
            int sumcnt = 1;
            int cntw = 0;

            sDayPdf.Clear();
            // savecustname holds the previous row's customer name for customer breaks.
            string savecustname = "";
           
            string title1 = "기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            // a_tot is one row's supply plus VAT. w_tot and v_tot are per-customer sums, and
            // alltotw and alltotv are grand sums.
            double a_tot = 0;
            double w_tot = 0;
            double v_tot = 0;
            double alltotw = 0;
            double alltotv = 0;
            string newSheetname = Title + "_" + sumcnt;
            void CheckPageVat() { NextPageByTitle2(ref sumcnt, ref cntw, ref title1, ref cnt, ref iRow, ref newSheetname); }

            if (ds.Tables.Count > 0)
            {
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 3].Text = title1;
                foreach (DataRow rr in ds.Tables[0].Rows)
                {
                    // In this report FKisu takes the row's Post_date.
                    this.FKisu = rr["Post_date"].ToString();
                    CheckPageVat();
                    // A customer subtotal is written only when CustName is longer than 1
                    // character, differs from the previous name, and at least one
                    // non-carry-forward row has been counted.
                    if (rr["CustName"].ToString().Length > 1 && savecustname.Equals(rr["CustName"].ToString()) == false && cntw > 0)
                    {
                        CheckPageVat();

                        // The label names the previous customer, whose rows are being closed.
                        // Column E is supply plus VAT.
                        sheet.Range[iRow, 2].Text = "거래처명:" + savecustname + "       [계]";
                        sheet.Range[iRow, 3].Text = Util.ConDouToStr(w_tot);
                        sheet.Range[iRow, 4].Text = Util.ConDouToStr(v_tot);
                        sheet.Range[iRow, 5].Text = Util.ConDouToStr(w_tot + v_tot);

                        CellRange cr = sheet.Range["A" + iRow + ":E" + iRow];
                        set_range_round(cr, "62");
                        cnt += 1;
                        iRow += 1;
                        // Only the customer sums reset here; the grand sums keep accumulating.
                        w_tot = 0;
                        v_tot = 0;
                        CheckPageVat();
                    }
                    // Example: Wonga 1000 and Vat 100 give a row total of 1100.
                    a_tot = Util.ConStrToDou(rr["Wonga"].ToString()) + Util.ConStrToDou(rr["Vat"].ToString());
                    sheet.Range[iRow, 1].Text = rr["Post_date"].ToString();
                    sheet.Range[iRow, 2].Text = rr["Brif"].ToString();
                    sheet.Range[iRow, 3].Text = Util.ConDouToStr(rr["Wonga"].ToString());
                    sheet.Range[iRow, 4].Text = Util.ConDouToStr(rr["Vat"].ToString());
                    sheet.Range[iRow, 5].Text = Util.ConDouToStr(a_tot);

                    // Every row, including carry-forward rows, is added to the customer and grand
                    // sums.
                    w_tot = w_tot + Util.ConStrToDou(rr["Wonga"].ToString());
                    v_tot = v_tot + Util.ConStrToDou(rr["Vat"].ToString());
                    alltotw = alltotw + Util.ConStrToDou(rr["Wonga"].ToString());
                    alltotv = alltotv + Util.ConStrToDou(rr["Vat"].ToString());
                    // Every row updates the break key, including rows with an empty or
                    // one-character CustName, which never trigger a subtotal themselves.
                    savecustname = rr["CustName"].ToString();

                    // Only rows without "이 월" in Brif advance cntw, the gate for customer
                    // subtotals.
                    if (rr["Brif"].ToString().Contains("이 월") == false)
                    {
                        cntw += 1;
                    }
                    iRow += 1;
                    cnt += 1;
                    CheckPageVat();
                }
            }

            // The closing customer subtotal and the cumulative row are written unconditionally,
            // even when no rows were read.
            CheckPageVat();

            sheet.Range[iRow,2].Text = "거래처명:" + savecustname + "       [계]";
            sheet.Range[iRow,3].Text = Util.ConDouToStr(w_tot);
            sheet.Range[iRow,4].Text = Util.ConDouToStr(v_tot);
            sheet.Range[iRow,5].Text = Util.ConDouToStr(w_tot + v_tot);

            CellRange cr3 = sheet.Range["A" + iRow + ":E" + iRow];
            set_range_round(cr3, "62");
            iRow += 1;
            cnt += 1;

            sheet.Range[iRow,2].Text = display_kewytitle("누계");
            sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            sheet.Range[iRow,3].Text = Util.ConDouToStr(alltotw);
            sheet.Range[iRow,4].Text = Util.ConDouToStr(alltotv);
            // The cumulative total in column E is the grand supply plus the grand VAT.
            sheet.Range[iRow,5].Text = Util.ConDouToStr(alltotw + alltotv);
            CellRange cr4 = sheet.Range["A" + iRow + ":E" + iRow];
            set_range_round(cr4, "62");
            iRow += 1;

            // Leftover template rows are deleted down to skiprow + 4, matching the data start at
            // row 4.
            CellRange cr5 = sheet.Range["A" + iRow + ":E" + (skiprow + 4)];  // 나머지 줄 엑셀 삭제
            sheet.DeleteRange(cr5, DeleteOption.None);

            add_Footer(sumcnt);

            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title +  "_" + Fdate + "_" + sumcnt;
                string strFNm = FSMain.ExePath + @"PDFDay\" + newSheetname + ".PDF";
                sheet_SaveToPdf(strFNm, cpdf4, true);
            }

            // <summary>
            ///PDF 분리저장
            /// </summary>
            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow == true)
                {
                    View_PDF(InputFilePDF);
                }
            }
            else
            {
                // 시트를 제거 해주고
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2013);

                free_excel();
            }


        }

    }
}
