/*
 * Page-break and total-row helpers for several Spire.Xls reports: a VAT list, an account ledger,
 * slip statements, customer statements and totals, a customer ledger and a wage sheet. Each helper
 * takes a page-state struct by ref and follows the same pattern. When the row count cnt reaches
 * skiprow, the current sheet usually gets a footer and, when pdf__ is "PDF", is saved under
 * ExePath's PDFDay folder. A new sheet is then added, cnt goes back to 1, the page number sumcnt
 * rises, and iRow points to the first data row again. The ledger helpers also write monthly and
 * running-total rows and delete the unused rows below the last one before the footer. Only cnt
 * decides when a page is full; iRow only says where the next row goes.
 */
using Spire.Xls;
using System;
using System.Windows.Forms;

namespace JaltaVio.ExcelClass
{
    partial class ExcelSpire
    {
        /// <summary>
        /// Starts a new VAT list sheet once cnt reaches skiprow; below that it changes nothing. The
        /// PDF is written only when cntw is positive, and data rows restart at row 6.
        /// </summary>
        void NextVatListPage(ref WeeklyTitlePageState2 page)
        {
            if (page.cnt >= skiprow)
            {
                add_Footer(page.sumcnt);
                if (pdf__.Equals("PDF") && page.cntw > 0)
                {
                    // The name is rebuilt from sumcnt before it is incremented, so the PDF is
                    // named for the page just finished. For example, Title "A", FKisu "3" and
                    // sumcnt 2 give A_3_2.PDF.
                    page.newSheetname = Title + "_" + FKisu + "_" + page.sumcnt.ToString();
                    string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";
                    sheet_SaveToPdf(filePath, cpdf4, true);
                }
                page.cnt = 1;
                page.sumcnt++;
                page.iRow = 6;
                // Rebuilt after sumcnt++, so the new sheet carries the next page number, A_3_3 in
                // the example above.
                page.newSheetname = Title + "_" + FKisu + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
                // Header cells on the new sheet: FKisu in row 2, column 3, and title1 in row 2,
                // column 5.
                sheet.Range[2, 3].Text = FKisu;
                sheet.Range[2, 5].Text = page.title1;
            }
        }
        /// <summary>
        /// Same break rule as NextVatListPage, but the names are Title_sumcnt without FKisu. The
        /// headers go to row 2, with title1 in column 4 and FKisu in column 2.
        /// </summary>
        void NextLedgerPage(string tag, ref LedgerPageState page)
        {
            if (page.cnt >= skiprow)
            {
                add_Footer(page.sumcnt);
                if (pdf__.Equals("PDF") && page.cntw > 0)
                {
                    page.newSheetname = Title + "_" + page.sumcnt.ToString();
                    string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";
                    sheet_SaveToPdf(filePath, cpdf4, true);
                }
                page.cnt = 1;
                page.sumcnt++;
                page.iRow = 6;
                page.newSheetname = Title + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
                sheet.Range[2, 4].Text = page.title1;
                sheet.Range[2, 2].Text = FKisu;
            }
        }
        void CloseLedgerAccount(string tag, ref LedgerPageState page)
        {
            // The order matters: the monthly total is written first, then the running total, which
            // starts a new sheet. All sums are then cleared before NextLedgerPage runs. cnt is reset to 1 here
            // too, so NextLedgerPage only starts a sheet if the count had been raised again.
            WriteLedgerMonthTotal("", ref page);
            // The running total always ends on a fresh sheet and clears the sums itself. The
            // resets below therefore start the next account from zero even if these values were
            // changed in between.
            WriteLedgerRunningTotal("", ref page);
            page.cnt = 1;
            page.mondebit = 0;
            page.monCredit = 0;
            page.totdebit = 0;
            page.totCredit = 0;
            page.rem = 0;
            NextLedgerPage("", ref page);
        }
        /// <summary>
        /// Both monthly sums are cleared whether or not a row is written. The running totals and
        /// rem are kept for the running-total line.
        /// </summary>
        void WriteLedgerMonthTotal(string tag, ref LedgerPageState page)
        {
            // NextLedgerPage is called first so that, if the page is already full, the total line goes onto
            // the new sheet's first data row rather than past the last one.
            NextLedgerPage("", ref page);
            // A month where neither sum is positive gets no total row, and cnt and iRow stay where
            // they are.
            if (page.mondebit > 0 || page.monCredit > 0)
            {
                this.sheet.Range[page.iRow, 2].Text = display_kewytitle("월계");
                this.sheet.Range[page.iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
                this.sheet.Range[page.iRow, 4].Text = Util.ConDouToStr(page.mondebit);
                this.sheet.Range[page.iRow, 5].Text = Util.ConDouToStr(page.monCredit);
                this.sheet.Range[page.iRow, 6].Text = Util.ConDouToStr(page.rem);
                // Columns A to F of the total row are passed to set_range_round with "5". For
                // example, iRow 12 gives the address A12:F12.
                CellRange range = this.sheet.Range["A" + page.iRow + ":F" + page.iRow];
                set_range_round(range, "5");
                // The total row counts toward skiprow like a data row, so a monthly total can be
                // what fills a page.
                page.cnt++;
                page.iRow++;
            }
            page.mondebit = 0;
            page.monCredit = 0;
        }
        /// <summary>
        /// Writes the running-total line and trims and footers the sheet. It then saves the PDF,
        /// clears every sum and counter, and opens the next sheet with page.FKisuNext in the
        /// account cell.
        /// </summary>
        void WriteLedgerRunningTotal(string tag, ref LedgerPageState page)
        {
            // If the page is already full, the running total goes to row 6 of a new sheet instead.
            NextLedgerPage("", ref page);
            // Unlike the monthly total, this row is written even when all totals are zero, and it
            // does not raise cnt.
            this.sheet.Range[page.iRow, 2].Text = display_kewytitle("누계");
            this.sheet.Range[page.iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            this.sheet.Range[page.iRow, 4].Text = Util.ConDouToStr(page.totdebit);
            this.sheet.Range[page.iRow, 5].Text = Util.ConDouToStr(page.totCredit);
            this.sheet.Range[page.iRow, 6].Text = Util.ConDouToStr(page.rem);
            CellRange range = this.sheet.Range["A" + page.iRow + ":F" + page.iRow];
            set_range_round(range, "5");

            // TrimLedgerPage advances iRow before deleting, so the total row written just above is kept. The
            // PDF test then uses cnt, not cntw, so a sheet that holds only the total line is still
            // saved.
            TrimLedgerPage("", ref page);
            if (pdf__.Equals("PDF") && page.cnt > 0)
            {
                page.newSheetname = Title + "_" + page.sumcnt.ToString();
                string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";
                sheet_SaveToPdf(filePath, cpdf4, true);
            }
            // Clearing here means a caller that goes straight on to the next account starts with
            // zero monthly, running and balance values.
            page.mondebit = 0;
            page.monCredit = 0;
            page.totdebit = 0;
            page.totCredit = 0;
            page.rem = 0;
            page.cnt = 1;
            page.sumcnt++;
            page.iRow = 6;
            page.newSheetname = Title + "_" + page.sumcnt.ToString();
            // Unlike NextLedgerPage, this always starts a fresh sheet, so every running total ends its own
            // page whether or not the page was full.
            addSheet_new(sheetname, page.newSheetname);
            sheet.Range[2, 4].Text = page.title1;
            // FKisuNext is used here, while NextLedgerPage writes the FKisu field into the same
            // cell.
            sheet.Range[2, 2].Text = page.FKisuNext;
        }

        /// <summary>
        /// Writes the same running-total row and trims it like WriteLedgerRunningTotal. It saves no
        /// PDF, keeps the sums and counters, and adds no sheet, so the finished sheet stays
        /// current.
        /// </summary>
        void WriteLedgerLastTotal(string tag, ref LedgerPageState page)
        {
            NextLedgerPage("", ref page);
            this.sheet.Range[page.iRow, 2].Text = display_kewytitle("누계");
            this.sheet.Range[page.iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            this.sheet.Range[page.iRow, 4].Text = Util.ConDouToStr(page.totdebit);
            this.sheet.Range[page.iRow, 5].Text = Util.ConDouToStr(page.totCredit);
            this.sheet.Range[page.iRow, 6].Text = Util.ConDouToStr(page.rem);
            CellRange range = this.sheet.Range["A" + page.iRow + ":F" + page.iRow];
            set_range_round(range, "5");
            TrimLedgerPage("", ref page);
        }
        /// <summary>
        /// Moves iRow one row past the last written row and deletes from there down to row skiprow
        /// + 6 in columns A to F. For example, skiprow 30 with the total at row 20 deletes A21:F36.
        /// The footer is then added for the current sumcnt.
        /// </summary>
        void TrimLedgerPage(string tag, ref LedgerPageState page)
        {
            page.iRow++;
            CellRange range = this.sheet.Range["A" + page.iRow + ":F" + (skiprow + 6).ToString()];
            this.sheet.DeleteRange(range);
            add_Footer(page.sumcnt);
        }
        /// <summary>
        /// Slip statement page break. Data rows restart at row 17, and the sheet and PDF names
        /// include accnm, such as Title_accnm_sumcnt.
        /// </summary>
        void NextSlipStatementPage(System.Data.DataRow row, ref SlipPageState page)
        {
            if (page.cnt >= skiprow)
            {
                // Unlike NextVatListPage and NextLedgerPage, this adds no footer and does not check cntw.
                if (pdf__.Equals("PDF"))
                {
                    page.newSheetname = Title + "_" + page.accnm + "_" + page.sumcnt.ToString();
                    string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";

                    // Before the full sheet is saved, C3 gets the row's DT value and F34 a
                    // continuation marker.
                    this.sheet.Range[3, 3].Text = row["DT"].ToString();

                    this.sheet.Range[34, 6].Text = "뒷장에계속=>";
                    sheet_SaveToPdf(filePath, cpdf4, true);

                }
                page.cnt = 1;
                page.sumcnt++;
                page.iRow = 17;
                page.newSheetname = Title + "_" + page.accnm + "_" + page.sumcnt.ToString();
                // C3 is written on each side of addSheet_new, so the DT value lands on whichever
                // sheet is current at each point.
                this.sheet.Range[3, 3].Text = row["DT"].ToString();
                addSheet_new(sheetname, page.newSheetname);
                this.sheet.Range[3, 3].Text = row["DT"].ToString();

            }
        }
        /// <summary>
        /// Closes the current slip when the row's Slip_Num differs from page.slipnum. A slipnum of
        /// two characters or fewer never triggers a close, and this method does not store the new
        /// number in slipnum.
        /// </summary>
        void CloseSlipStatement(System.Data.DataRow row, ref SlipPageState page)
        {
            string newslip = row["Slip_Num"].ToString();
            // Amount, VAT and their sum go into two matching blocks. Rows 28 and 59 hold D, H and
            // N, and rows 13 and 44 hold the sum in E. For example, totkum 10000 and totvat 1000
            // put 11000 in N28, N59, E13 and E44.
            if (page.slipnum != newslip && page.slipnum.Length > 2)
            {
                    this.sheet.Range[ "D28" ].NumberValue = page.totkum;
                    this.sheet.Range["H28"].NumberValue = page.totvat;
                    this.sheet.Range["N28"].NumberValue = page.totkum + page.totvat;
                    this.sheet.Range["D59"].NumberValue = page.totkum;
                    this.sheet.Range["H59"].NumberValue = page.totvat;
                    this.sheet.Range["N59"].NumberValue = page.totkum + page.totvat;

                    this.sheet.Range["E13"].NumberValue = page.totkum + page.totvat;
                    this.sheet.Range["E44"].NumberValue = page.totkum + page.totvat;
                    
                if (pdf__.Equals("PDF") || pdf__.Equals("PRINT"))
                {
                    page.newSheetname = Title + "_" + page.accnm + "_" + page.sumcnt.ToString();
                    string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";
                    sheet_SaveToPdf(filePath, cpdf4, true);
                }
                // The totals are written and the counters reset in every mode; only the PDF save
                // is for PDF and PRINT.
                page.cnt = 1;
                page.sumcnt++;
                page.iRow = 17;
                // The slip totals are cleared only when a slip closes. While Slip_Num stays the
                // same, they keep adding up across pages broken by NextSlipStatementPage.
                page.totkum = 0;
                page.totvat = 0;
                page.newSheetname = Title + "_" + page.accnm + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
            }
        }
        /// <summary>
        /// When the page is full, the whole break is handed to WriteCustStatementSubtotal with tag
        /// 0, which also opens the next sheet.
        /// </summary>
        void NextCustStatementPage(ref FourTotalPageState page)
        {
            if (page.cnt >= skiprow)
            {
                WriteCustStatementSubtotal(0, ref page);
            }
        }
        /// <summary>
        /// Writes the four page sums into the fixed subtotal row 21, columns 1, 2, 5, 7 and 8. It
        /// then clears those sums along with cnt11 and tot11, adds the footer, and saves the PDF in
        /// PDF mode.
        /// </summary>
        void WriteCustStatementSubtotal(int tag, ref FourTotalPageState page)
        {
            this.sheet.Range[21, 1].Text = "소   계";
            this.sheet.Range[21, 2].NumberValue = page.tot1;
            this.sheet.Range[21, 5].NumberValue = page.tot2;
            this.sheet.Range[21, 7].NumberValue = page.tot3;
            this.sheet.Range[21, 8].NumberValue = page.tot4;
            // Because the sums are cleared right after being written, each subtotal covers only
            // its own page.
            page.tot1 = 0;
            page.tot2 = 0;
            page.tot3 = 0;
            page.tot4 = 0;
            page.cnt11 = 0;
            page.tot11 = 0;

            add_Footer(page.sumcnt);
            if (pdf__.Equals("PDF"))
            {
                page.newSheetname = Title + "_" + page.workid_ + "_" + page.sumcnt.ToString();
                string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";
                sheet_SaveToPdf(filePath, cpdf4, true);

            }
            // The counters always reset, with data restarting at row 11. A new sheet, with title1
            // in row 4 and title2 in row 6, is added only when tag is 0; any other tag leaves the
            // current sheet in place.
            page.cnt = 1;
            page.sumcnt++;
            page.iRow = 11;
            if (tag == 0)
            {
                page.newSheetname = Title + "_" + page.workid_ + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
                this.sheet.Range[4, 1].Text = page.title1;
                this.sheet.Range[6, 1].Text = page.title2;
            }
        }
        /// <summary>
        /// Customer totals page. Whenever cnt is 1, C2 is set from the row's Acnt_Name; at skiprow
        /// the sheet is footered, saved to PDF in PDF mode and replaced.
        /// </summary>
        void NextCustTotPage(System.Data.DataRow row, ref WorkPageState3 page)
        {
            if( page.cnt == 1 )
                this.sheet.Range[2, 3].Text ="계정과목: " + row["Acnt_Name"].ToString();

            if (page.cnt >= skiprow)
            {
                add_Footer(page.sumcnt);
                if (pdf__.Equals("PDF"))
                {
                    page.newSheetname = Title + "_" + FKisu + "_" + page.sumcnt.ToString();
                    string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";
                    sheet_SaveToPdf(filePath, cpdf4, true);
                }
                page.cnt = 1;
                page.sumcnt++;
                page.iRow = 6;
                page.newSheetname = Title +"_"+ FKisu + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
                // The new sheet gets a date-range heading built from Fdate and Sdate in A2. C2
                // takes page.workid_ rather than the row's Acnt_Name.
                this.sheet.Range[2, 1].Text = "거래일자: " + Fdate + "~" + Sdate;
                this.sheet.Range[2, 3].Text = "계정과목: " + page.workid_;                
            }
        }
        /// <summary>
        /// Same break as NextLedgerPage, with identical names, data row 6 and header cells, but
        /// working on LedgerPageState2.
        /// </summary>
        void NextCustLedgerPage(string tag, ref LedgerPageState2 page)
        {
            if (page.cnt >= skiprow)
            {
                add_Footer(page.sumcnt);
                if (pdf__.Equals("PDF") && page.cntw > 0)
                {
                    page.newSheetname = Title +"_"+ page.sumcnt.ToString();
                    string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";
                    sheet_SaveToPdf(filePath, cpdf4, true);
                }
                page.cnt = 1;
                page.sumcnt++;
                page.iRow = 6;
                page.newSheetname = Title + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
                this.sheet.Range[2, 4].Text = page.title1;
                this.sheet.Range[2, 2].Text = FKisu;
            }
        }
        /// <summary>
        /// Mirrors CloseLedgerAccount in the same order: monthly total, then running total (which
        /// opens a new sheet), then the sums and cnt are cleared before the page check.
        /// </summary>
        void CloseCustLedgerAccount(string tag, ref LedgerPageState2 page)
        {
            WriteCustLedgerMonthTotal("", ref page);
            WriteCustLedgerRunningTotal("", ref page);
            page.cnt = 1;
            page.mondebit = 0;
            page.monCredit = 0;
            page.totdebit = 0;
            page.totCredit = 0;
            page.rem = 0;
            NextCustLedgerPage("", ref page);
        }
        /// <summary>
        /// Mirrors WriteLedgerMonthTotal: it checks for a full page first and writes only when a
        /// monthly sum is positive. It then clears the monthly sums in every case.
        /// </summary>
        void WriteCustLedgerMonthTotal(string tag, ref LedgerPageState2 page)
        {
            NextCustLedgerPage("", ref page);
            // When neither sum is positive, no row is written and cnt and iRow are unchanged.
            if (page.mondebit > 0 || page.monCredit > 0)
            {
                this.sheet.Range[page.iRow, 2].Text = display_kewytitle("월계");
                this.sheet.Range[page.iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
                this.sheet.Range[page.iRow, 4].Text = Util.ConDouToStr(page.mondebit);
                this.sheet.Range[page.iRow, 5].Text = Util.ConDouToStr(page.monCredit);
                this.sheet.Range[page.iRow, 6].Text = Util.ConDouToStr(page.rem);
                CellRange range = this.sheet.Range["A" + page.iRow + ":F" + page.iRow];
                set_range_round(range, "5");
                page.cnt++;
                page.iRow++;
            }
            page.mondebit = 0;
            page.monCredit = 0;
        }
        /// <summary>
        /// Mirrors WriteLedgerRunningTotal. It writes the running total, trims and footers the
        /// sheet, saves the PDF based on cnt, clears everything, and opens a new sheet headed with
        /// FKisuNext.
        /// </summary>
        void WriteCustLedgerRunningTotal(string tag, ref LedgerPageState2 page)
        {
            NextCustLedgerPage("", ref page);
            this.sheet.Range[page.iRow, 2].Text = display_kewytitle("누계");
            this.sheet.Range[page.iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            this.sheet.Range[page.iRow, 4].Text = Util.ConDouToStr(page.totdebit);
            this.sheet.Range[page.iRow, 5].Text = Util.ConDouToStr(page.totCredit);
            this.sheet.Range[page.iRow, 6].Text = Util.ConDouToStr(page.rem);
            CellRange range = this.sheet.Range["A" + page.iRow + ":F" + page.iRow];
            set_range_round(range, "5");

            // TrimCustLedgerPage advances iRow past the total row before deleting, so the total survives. The PDF
            // test uses cnt, so even a sheet with only the total line is saved.
            TrimCustLedgerPage("", ref page);
            if (pdf__.Equals("PDF") && page.cnt > 0)
            {
                page.newSheetname = Title +"_"+ page.sumcnt.ToString();
                string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";
                sheet_SaveToPdf(filePath, cpdf4, true);
            }
            // Clearing here means the next account's rows start with zero monthly, running and
            // balance values.
            page.mondebit = 0;
            page.monCredit = 0;
            page.totdebit = 0;
            page.totCredit = 0;
            page.rem = 0;
            page.cnt = 1;
            page.sumcnt++;
            page.iRow = 6;
            page.newSheetname = Title + "_" + page.sumcnt.ToString();
            addSheet_new(sheetname, page.newSheetname);
            sheet.Range[2, 4].Text = page.title1;
            sheet.Range[2, 2].Text = page.FKisuNext;
        }

        /// <summary>
        /// Final running total for the customer ledger. Unlike WriteCustLedgerRunningTotal, it
        /// saves no PDF, resets nothing and adds no sheet.
        /// </summary>
        void WriteCustLedgerLastTotal(string tag, ref LedgerPageState2 page)
        {
            NextCustLedgerPage("", ref page);
            this.sheet.Range[page.iRow, 2].Text = display_kewytitle("누계");
            this.sheet.Range[page.iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Center;
            this.sheet.Range[page.iRow, 4].Text = Util.ConDouToStr(page.totdebit);
            this.sheet.Range[page.iRow, 5].Text = Util.ConDouToStr(page.totCredit);
            this.sheet.Range[page.iRow, 6].Text = Util.ConDouToStr(page.rem);
            CellRange range = this.sheet.Range["A" + page.iRow + ":F" + page.iRow];
            set_range_round(range, "5");
            TrimCustLedgerPage("",ref page);
        }
        /// <summary>
        /// Leaves iRow one past the last written row, which the running-total path then resets to
        /// 6.
        /// </summary>
        void TrimCustLedgerPage(string tag, ref LedgerPageState2 page)
        {
            page.iRow++;
            // Same cleanup as TrimLedgerPage: rows from the one after the total line down to row skiprow + 6
            // are deleted before the footer is placed.
            CellRange range = this.sheet.Range["A" + page.iRow + ":F" + (skiprow + 6).ToString()];
            this.sheet.DeleteRange(range);
            add_Footer(page.sumcnt);
        }
        /// <summary>
        /// Wage sheet break with no footer; data restarts at row 10. The PDF name includes workid_
        /// but the new sheet name does not. For example, Title "W", workid_ "7" and sumcnt 1 save
        /// W_7_1.PDF and name the next sheet W_2.
        /// </summary>
        void NextWagePage(System.Data.DataRow row, ref DailyTotalPageState page)
        {
            if (page.cnt >= skiprow)
            {
                if (pdf__.Equals("PDF"))
                {
                    page.newSheetname = Title + "_" + page.workid_ + "_" + page.sumcnt.ToString();
                    string filePath = FSMain.ExePath + @"PDFDay\" + page.newSheetname + ".PDF";
                    sheet_SaveToPdf(filePath, cpdf4, true);
                }
                page.cnt = 1;
                page.sumcnt++;
                page.iRow = 10;
                page.newSheetname = Title + "_" + page.sumcnt.ToString();
                addSheet_new(sheetname, page.newSheetname);
                // WriteWageHeader fills the header and rows 6 to 9 again, because the new sheet starts blank.
                WriteWageHeader(ref page);
            }
        }
        /// <summary>
        /// Fills the wage header: A1 from alltitle, YE and MO; A3 from title1; and O3 from atitle
        /// plus a date that Util.ConvertToKoreanDate_NextMonth derives from title2. It then copies
        /// label values from ds0.Tables[0] into D6:E9, G6:J9 and L6:O9.
        /// </summary>
        void WriteWageHeader(ref DailyTotalPageState page)
        {
            this.sheet.Range["A1"].Text = page.alltitle + " " + YE + "년 " + MO + "월";
            this.sheet.Range["A3"].Text = page.title1;
            this.sheet.Range["O3"].Text = page.atitle + "지급일:" + Util.ConvertToKoreanDate_NextMonth( page.title2);
            // Every row writes to the same cells, so with several rows the last row's values
            // remain. With no rows, these cells are left untouched.
            foreach (System.Data.DataRow row1 in ds0.Tables[0].Rows)
            {
                // Keys are not placed in order; for example, kbt08 sits in E6 and kbt05 in E9. A
                // new key therefore needs its own explicit cell.
                this.sheet.Range["D6"].Text = row1["kbt01"].ToString();
                this.sheet.Range["E6"].Text = row1["kbt08"].ToString();
                this.sheet.Range["D7"].Text = row1["kbt02"].ToString();
                this.sheet.Range["E7"].Text = row1["kbt03"].ToString();
                this.sheet.Range["D8"].Text = row1["kbt04"].ToString();
                this.sheet.Range["E8"].Text = row1["kbt06"].ToString();
                this.sheet.Range["D9"].Text = row1["kbt07"].ToString();
                this.sheet.Range["E9"].Text = row1["kbt05"].ToString();
                
                // The kb keys fill G to J row by row, four per row, from kb01 in G6 to kb16 in J9.
                this.sheet.Range["G6"].Text = row1["kb01"].ToString();
                this.sheet.Range["H6"].Text = row1["kb08"].ToString();
                this.sheet.Range["I6"].Text = row1["kb02"].ToString();
                this.sheet.Range["J6"].Text = row1["kb03"].ToString();
                this.sheet.Range["G7"].Text = row1["kb04"].ToString();
                this.sheet.Range["H7"].Text = row1["kb05"].ToString();
                this.sheet.Range["I7"].Text = row1["kb06"].ToString();
                this.sheet.Range["J7"].Text = row1["kb07"].ToString();
                this.sheet.Range["G8"].Text = row1["kb09"].ToString();
                this.sheet.Range["H8"].Text = row1["kb10"].ToString();
                this.sheet.Range["I8"].Text = row1["kb11"].ToString();
                this.sheet.Range["J8"].Text = row1["kb12"].ToString();
                this.sheet.Range["G9"].Text = row1["kb13"].ToString();
                this.sheet.Range["H9"].Text = row1["kb14"].ToString();
                this.sheet.Range["I9"].Text = row1["kb15"].ToString();
                this.sheet.Range["J9"].Text = row1["kb16"].ToString();
                
                // The kong keys follow the same four-per-row pattern across L to O, from kong01 in
                // L6 to kong16 in O9.
                this.sheet.Range["L6"].Text = row1["kong01"].ToString();
                this.sheet.Range["M6"].Text = row1["kong02"].ToString();
                this.sheet.Range["N6"].Text = row1["kong03"].ToString();
                this.sheet.Range["O6"].Text = row1["kong04"].ToString();
                this.sheet.Range["L7"].Text = row1["kong05"].ToString();
                this.sheet.Range["M7"].Text = row1["kong06"].ToString();
                this.sheet.Range["N7"].Text = row1["kong07"].ToString();
                this.sheet.Range["O7"].Text = row1["kong08"].ToString();
                this.sheet.Range["L8"].Text = row1["kong09"].ToString();
                this.sheet.Range["M8"].Text = row1["kong10"].ToString();
                this.sheet.Range["N8"].Text = row1["kong11"].ToString();
                this.sheet.Range["O8"].Text = row1["kong12"].ToString();
                this.sheet.Range["L9"].Text = row1["kong13"].ToString();
                this.sheet.Range["M9"].Text = row1["kong14"].ToString();
                this.sheet.Range["N9"].Text = row1["kong15"].ToString();
                this.sheet.Range["O9"].Text = row1["kong16"].ToString();
            }
        }

       
    }
}
