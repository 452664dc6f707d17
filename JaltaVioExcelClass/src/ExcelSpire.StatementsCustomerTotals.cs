/*
 * Builds customer and slip reports from the first table of ds into a copy of a Spire.Xls template
 * workbook, then either merges per-page PDFs into one file or saves the workbook as xlsx. Each
 * report method copies ReadExcel\Title.xlsx to Excel\Title.xlsx, loads that copy, writes cells row
 * by row from iRow, and keeps running totals in locals. Page breaks and subtotals go through local
 * wrapper functions. Each wrapper packs the locals into a state object, calls the instance method
 * of the same name by ref, and copies chosen fields back, so the paging logic can move iRow, cnt
 * and the totals. The fields workbook, sheet, iRow and cnt are shared by every report method, so
 * one report has to finish before another starts.
 */
using Spire.Pdf;
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace JaltaVio.ExcelClass
{
    partial class ExcelSpire
    {
        /// <summary>
        /// Fills a two-part slip statement on one sheet. The header, item rows and totals are each
        /// written twice: once in an upper form and again in a lower copy about 30 rows further
        /// down.
        /// </summary>
        public void RptPanA_Geore(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");  // 파일명 생성

            // Work happens on the copy at InputFile, so the ReadExcel template is only read; every
            // run writes to the same Excel\Title.xlsx path.
            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;

            sheet = workbook.Worksheets[0];
            // Report Create
            iRow = 17; cnt = 1; int sumcnt = 1; double totkum = 0; double totvat = 0;
            sDayPdf.Clear();    // 일단위 pdf 파일에 저장 삭제
            string newSheetname = ""; string accnm = ""; string slipnum = "";
            slipnum = workid_;
            // This local function hides the instance method of the same name. accnm and slipnum
            // are passed in but not copied back. cnt, newSheetname, sumcnt, iRow, totkum and
            // totvat are copied back, so the instance method can move the row or reset the totals.
            void CloseSlipStatement(DataRow row) { var p = new SlipPageState { cnt = cnt, owner = this, newSheetname = newSheetname, accnm = accnm, sumcnt = sumcnt, iRow = iRow, slipnum = slipnum, totkum = totkum, totvat = totvat }; this.CloseSlipStatement(row, ref p); cnt = p.cnt; newSheetname = p.newSheetname; sumcnt = p.sumcnt; iRow = p.iRow; totkum = p.totkum; totvat = p.totvat; }


            // Row offset between an item in the upper form and its copy in the lower form; with
            // iRow starting at 17, the first item's copy lands on row 48.
            int yeildrow = 31;
            if (ds.Tables.Count > 0)
            {
                // sumcnt becomes 2 before the first sheet is added, so with workid_ "A1" the first
                // generated sheet is Title_A1_2.
                cnt = 1; sumcnt += 1; iRow = 17;
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    accnm = dr["Slip_Num"].ToString();
                    // Runs before the row is written, so any iRow or cnt it changes applies to
                    // this row; the header block below fills whenever cnt is 1 afterwards.
                    CloseSlipStatement(dr);
                    if (cnt == 1)
                    {
                        sheet.Range["D7"].Text = dr["DT"].ToString();
                        sheet.Range["D9"].Text = dr["Cust_Name"].ToString();
                        sheet.Range["H7"].Text = dr["Dng"].ToString();
                        sheet.Range["D10"].Text = dr["Juso2"].ToString();
                        sheet.Range["D11"].Text = dr["Tel"].ToString();
                        sheet.Range["H11"].Text = dr["Fax"].ToString();

                        sheet.Range["D37"].Text = dr["DT"].ToString();
                        sheet.Range["D39"].Text = dr["Cust_Name"].ToString();
                        sheet.Range["H37"].Text = dr["Dng"].ToString();
                        sheet.Range["D40"].Text = dr["Juso2"].ToString();
                        sheet.Range["D42"].Text = dr["Tel"].ToString();
                        sheet.Range["H42"].Text = dr["Fax"].ToString();

                    }

                    double dangka = 0;
                    // The unit price is derived only when Su is non-empty and not the literal "0";
                    // otherwise it stays 0. Abs drops the sign, so HapKum -12000 with Su 3 gives
                    // 4000.
                    if(dr["Su"].ToString().Length >= 1 && !dr["Su"].ToString().Equals("0"))
                    {
                        dangka = Math.Abs(Util.ConStrToNum(dr["HapKum"].ToString()) / Util.ConStrToNum(dr["Su"].ToString()));
                    }

                    // Substring(5, 5) takes characters 5–9, the MM-dd part of a yyyy-MM-dd value;
                    // a DT shorter than 10 characters throws ArgumentOutOfRangeException.
                    sheet.Range[iRow, 2].Text = dr["DT"].ToString().Substring(5, 5);
                    sheet.Range[iRow, 3].Text = dr["Jepum_Name"].ToString();
                    sheet.Range[iRow, 10].Text = dr["Kyu"].ToString();
                    sheet.Range[iRow, 11].NumberValue = Util.ConStrToNum(dr["Su"].ToString());
                    sheet.Range[iRow, 13].NumberValue = dangka; 
                    sheet.Range[iRow, 16].NumberValue = Util.ConStrToNum(dr["HapKum"].ToString());
                    sheet.Range[iRow, 18].NumberValue = Util.ConStrToNum(dr["HapVat"].ToString());

                    sheet.Range[iRow + yeildrow, 2].Text = dr["DT"].ToString().Substring(5, 5);
                    sheet.Range[iRow + yeildrow, 3].Text = dr["Jepum_Name"].ToString();
                    sheet.Range[iRow + yeildrow, 10].Text = dr["Kyu"].ToString();
                    sheet.Range[iRow + yeildrow, 11].NumberValue = Util.ConStrToNum(dr["Su"].ToString());
                    sheet.Range[iRow + yeildrow, 13].NumberValue = dangka;
                    sheet.Range[iRow + yeildrow, 16].NumberValue = Util.ConStrToNum(dr["HapKum"].ToString());
                    sheet.Range[iRow + yeildrow, 18].NumberValue = Util.ConStrToNum(dr["HapVat"].ToString());
                    // These totals run across every row of the report and are written only after
                    // the loop; values copied back from CloseSlipStatement replace them.
                    totkum = totkum + Util.ConStrToNum(dr["HapKum"].ToString());
                    totvat = totvat + Util.ConStrToNum(dr["HapVat"].ToString());
                    slipnum = dr["Slip_Num"].ToString();
                    iRow++; cnt++;
                }
            }
            // 합계
            sheet.Range["D28"].NumberValue = totkum;
            // Rows 28 and 59 hold the totals of the upper and lower forms. For example, totkum
            // 100000 and totvat 10000 put 110000 in N28 and N59.
            sheet.Range["H28"].NumberValue = totvat;
            sheet.Range["N28"].NumberValue = (totkum + totvat);

            sheet.Range["D59"].NumberValue = totkum;
            sheet.Range["H59"].NumberValue = totvat;
            sheet.Range["N59"].NumberValue = (totkum + totvat);

            // The grand total is also shown in each form's header area, at E13 and E44.
            sheet.Range["E13"].NumberValue = totkum + totvat;
            sheet.Range["E44"].NumberValue = totkum + totvat;

            // Only "PDF" and "PRINT" write the current sheet to PDFDay\Title_Fdate_sumcnt.PDF;
            // cpdf4 and true are passed through to sheet_SaveToPdf.
            if (pdf__.Equals("PDF") || pdf__.Equals("PRINT")) // pdf 생성 일단위로 생성
            {
                newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                string pder = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(pder,cpdf4,true);
            }
            // "PRINT" writes the day files like "PDF" and merges them the same way.
            if (pdf__.Equals("PDF") || pdf__.Equals("PRINT"))
            {
                // Merges the paths listed in sDayPdf into InputFilePDF. sDayPdf was cleared at the
                // start of the method, so only entries added during this run take part.
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow)
                {
                    View_PDF(InputFilePDF);
                }
            }
            else if(pdf__.Equals("EXCEL"))
            {
                // Removing the worksheet named Title drops the template page, leaving only
                // generated sheets in the saved file. A pdf__ value other than PDF, PRINT or EXCEL
                // runs none of these output steps.
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();
            }
        }

        /// <summary>
        /// Outlines columns B, D and E of the current iRow on the current sheet with thin cyan
        /// borders.
        /// </summary>
        public void draw_full_twon(string workid_)
        {
            sheet.Range[iRow, 2].BorderAround(LineStyleType.Thin, System.Drawing.Color.Cyan);
            sheet.Range[iRow, 4].BorderAround(LineStyleType.Thin, System.Drawing.Color.Cyan);
            sheet.Range[iRow, 5].BorderAround(LineStyleType.Thin, System.Drawing.Color.Cyan);
        }

        public int get_lastdt(int year, int mon)
        {
            // Returns the number of days in the given month, e.g. 29 for February of a leap year;
            // a month outside 1–12 throws ArgumentOutOfRangeException.
            return System.DateTime.DaysInMonth(year, mon);
        }

        /// <summary>
        /// Lists products per customer, one sheet per distinct Cust_Id, with item rows starting at
        /// row 11 and a subtotal closing each customer.
        /// </summary>
        public void SP_SD_PANA_ListGeore_Jepum(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");  // 파일명 생성

            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;

            sheet = workbook.Worksheets[0];
            // Report Create
            iRow = 11; cnt = 1; int sumcnt = 1;
            int ngo = 0;
            double tot1 = 0, tot2 = 0, tot3 = 0, tot4 = 0, tot11 = 0;
            int cnt11 = 0;
            sDayPdf.Clear();    // 일단위 pdf 파일에 저장 삭제
            string title1 = "업 체 명 :";
            string title2 = "거래기간 : " + Fdate + " 부터 " + Sdate + " 까지";
            string newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
            // If check is true, this calls NextCustStatementPage; otherwise it calls
            // WriteCustStatementSubtotal with tag. title1, title2 and workid_ go in but are not
            // copied back.
            void geore_page(int tag, bool check) { var p = new FourTotalPageState { cnt = cnt, owner = this, tot1 = tot1, tot2 = tot2, tot3 = tot3, tot4 = tot4, cnt11 = cnt11, tot11 = tot11, sumcnt = sumcnt, newSheetname = newSheetname, workid_ = workid_, iRow = iRow, title1 = title1, title2 = title2 }; if (check) this.NextCustStatementPage(ref p); else this.WriteCustStatementSubtotal(tag, ref p); cnt = p.cnt; tot1 = p.tot1; tot2 = p.tot2; tot3 = p.tot3; tot4 = p.tot4; cnt11 = p.cnt11; tot11 = p.tot11; sumcnt = p.sumcnt; newSheetname = p.newSheetname; iRow = p.iRow; }
            void WriteCustStatementSubtotal(int tag) { geore_page(tag, false); }
            void NextCustStatementPage() { geore_page(0, true); }

            if (ds.Tables.Count > 0)
            {
                // Two passes over the table. The first collects the distinct Cust_Id values; the
                // second sums TotKum and counts rows per customer. For example, rows A, B, A with
                // TotKum 100, 50, 30 give kumlist [130, 50] and cntlist [2, 1].
                List<string> customidlist = new List<string>();
                List<double> kumlist = new List<double>();
                List<int> cntlist = new List<int>();
                foreach (DataRow dr11 in ds.Tables[0].Rows)
                {
                    customidlist.Add(dr11["Cust_Id"].ToString());
                }
                List<string> ccuslist;

                ccuslist = customidlist.Distinct().ToList();
                for (int gy = 0; gy < ccuslist.Count; gy++)
                {
                    // tot11 and cnt11 are reset for each customer, and their last values also
                    // travel into the page state through geore_page.
                    tot11 = 0;
                    cnt11 = 0;
                    foreach (DataRow dr11 in ds.Tables[0].Rows)
                    {
                        if (ccuslist[gy].Equals(dr11["Cust_Id"].ToString()))
                        {
                            tot11 = tot11 + Util.ConStrToNum(dr11["TotKum"].ToString());
                        }
                        if (ccuslist[gy].Equals(dr11["Cust_Id"].ToString()))
                        {
                            cnt11 = cnt11 + 1;
                        }
                    }
                    kumlist.Add(tot11);
                    cntlist.Add(cnt11);
                }
                bool special = false;
                // tot1..tot4 are reset here once; WriteCustStatementSubtotal writes them as each page's 소계 and clears
                // them.
                tot1 = 0; tot2 = 0; tot3 = 0; tot4 = 0;
                for (int gi = 0; gi < ccuslist.Count; gi++)
                {
                    // Each customer gets a new sheet, named from newSheetname as last copied back
                    // by geore_page.
                    addSheet_new(sheetname, newSheetname);
                    sheet.Range[6, 1].Text = title2;
                    // The customer's TotKum sum goes into C8 and, on every matching row, into D8
                    // as well.
                    sheet.Range[8, 3].NumberValue = kumlist[gi];
                    // cnt restarts at 1 per customer, so cntlist[gi].Equals(cnt) holds exactly on
                    // that customer's last row; with a count of 3, that is the third row.
                    cnt = 1;
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        if (ccuslist[gi].Equals(dr["Cust_Id"].ToString()))
                        {
                            // title1 is rebuilt from each matching row, so the last row's
                            // Cust_Name is the one passed on to the page state.
                            title1 = "업 체 명 :" + dr["Cust_Name"].ToString();
                            sheet.Range[4, 1].Text = title1;
                            sheet.Range[8, 4].NumberValue = kumlist[gi];
                            tot1 = tot1 + Util.ConStrToNum(dr["Su"].ToString());
                            tot2 = tot2 + Util.ConStrToNum(dr["Kum"].ToString());
                            tot3 = tot3 + Util.ConStrToNum(dr["Vat"].ToString());
                            tot4 = tot4 + Util.ConStrToNum(dr["TotKum"].ToString());
                            sheet.Range[iRow, 1].Text = dr["Jepum_Name"].ToString();
                            sheet.Range[iRow, 2].NumberValue = Util.ConStrToNum(dr["Su"].ToString());
                            sheet.Range[iRow, 3].NumberValue = Util.ConStrToNum(dr["Dan"].ToString());
                            sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["Kum"].ToString());
                            sheet.Range[iRow, 7].NumberValue = Util.ConStrToNum(dr["Vat"].ToString());
                            sheet.Range[iRow, 8].NumberValue = Util.ConStrToNum(dr["TotKum"].ToString());
                            iRow++;
                            // When a customer's last row falls exactly on skiprow, WriteCustStatementSubtotal runs here
                            // and special suppresses the second WriteCustStatementSubtotal after the loop, so the break
                            // is not applied twice.
                            if (cntlist[gi].Equals(cnt) && cnt == skiprow)
                            {
                                // Tag 0 is passed for every customer but the last, and tag 1 for
                                // the last.
                                WriteCustStatementSubtotal(gi != ccuslist.Count - 1 ? 0 : 1);
                                special = true;
                            }
                            else
                            {
                                NextCustStatementPage();
                            }
                            cnt++;
                            ngo++;
                        }
                    }
                    // The last customer's page is closed with a non-zero tag, which opens no new
                    // sheet.
                    if(!special)
                    {
                        WriteCustStatementSubtotal(gi != ccuslist.Count - 1 ? 0 : 1);
                    }
                    // cnt is set to 1 again when the next customer starts; iRow returns to 11 so
                    // the next sheet fills from the same first data row.
                    cnt = 0; iRow = 11;
                    special = false;
                }
            }
            
            // Only "PDF" merges the PDFs. Any other value, "PRINT" included, saves the workbook as
            // xlsx. No final sheet_SaveToPdf call is made in this method.
            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow)
                    View_PDF(InputFilePDF);
            }
            else
            {
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();
            }

        }

        /// <summary>
        /// Lists one line per customer with four amounts and appends a 합계 line holding their
        /// totals.
        /// </summary>
        public void SP_FA_CUST_TOT(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");  // 파일명 생성

            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;

            sheet = workbook.Worksheets[0];

            iRow = 6; cnt = 1; int sumcnt = 1;
            sDayPdf.Clear();    // 일단위 pdf 파일에 저장 삭제
            string newSheetname = Title;
            double tot1 = 0, tot2 = 0, tot3 = 0, tot4 = 0;
            void NextCustTotPage(DataRow row) { var p = new WorkPageState3 { cnt = cnt, owner = this, sumcnt = sumcnt, newSheetname = newSheetname, iRow = iRow, workid_ = workid_ }; this.NextCustTotPage(row, ref p); cnt = p.cnt; sumcnt = p.sumcnt; newSheetname = p.newSheetname; iRow = p.iRow; }
            if (ds.Tables.Count > 0)
            {
                // Period and account headers are written while sheet is still the workbook's first
                // worksheet, before addSheet_new runs.
                sheet.Range[2, 1].Text = "거래일자: " + Fdate + "~" + Sdate;
                sheet.Range[2, 3].Text = "계정과목: " + workid_;
                // Unary plus leaves sumcnt as the int 1, so the name becomes Title followed by "1"
                // with no separator, e.g. "Report1".
                addSheet_new(sheetname, newSheetname + +sumcnt);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // NextCustTotPage(dr) is called both before and after writing each row.
                    NextCustTotPage(dr);
                    sheet.Range[iRow, 1].Text = dr["Cust_Name"].ToString();
                    sheet.Range[iRow, 2].NumberValue = Util.ConStrToNum(dr["TrsAmou"].ToString());
                    sheet.Range[iRow, 3].NumberValue = Util.ConStrToNum(dr["DebitAmou"].ToString());
                    sheet.Range[iRow, 4].NumberValue = Util.ConStrToNum(dr["CreditAmou"].ToString());
                    sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["RemKum"].ToString());
                    // tot1–tot4 are not part of WorkPageState3, so page changes never reset them;
                    // they cover the whole report.
                    tot1 += Util.ConStrToNum(dr["TrsAmou"].ToString());
                    tot2 += Util.ConStrToNum(dr["DebitAmou"].ToString());
                    tot3 += Util.ConStrToNum(dr["CreditAmou"].ToString());
                    tot4 += Util.ConStrToNum(dr["RemKum"].ToString());
                    sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 4].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 5].Style.HorizontalAlignment = HorizontalAlignType.Right;

                    iRow++; cnt++;
                    NextCustTotPage(dr);
                }
            }
            // The 합계 row goes on the row right after the last data row. With no tables it lands on
            // row 6 of the first worksheet.
            sheet.Range[iRow, 1].Text = display_kewytitle("합계");
            sheet.Range[iRow, 2].NumberValue = tot1;
            sheet.Range[iRow, 3].NumberValue = tot2;
            sheet.Range[iRow, 4].NumberValue = tot3;
            sheet.Range[iRow, 5].NumberValue = tot4;
            iRow++;
            // add_Footer receives sumcnt as left by the last NextCustTotPage call.
            add_Footer(sumcnt);
            if (pdf__.Equals("PDF")) // pdf 생성 일단위로 생성
            {
                newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                string pder = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(pder,cpdf4,true);
            }

            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow)
                    View_PDF(InputFilePDF);
            }
            else
            {
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();
            }
        }

        /// <summary>
        /// Writes a customer ledger with a running balance. It adds separators between customer
        /// blocks, month subtotals when the yyyy-MM changes, and a grand total, then deletes
        /// leftover template rows below the total.
        /// </summary>
        public void SP_FA_CUST(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");  // 파일명 생성

            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;

            sheet = workbook.Worksheets[0];
            // Report Create
            iRow = 6; cnt = 1; int sumcnt = 1;
            int cntw = 0;
            sDayPdf.Clear();    // 일단위 pdf 파일에 저장 삭제
            string oldCust_Name = "";
            string oldmon = "";
            string title1 = "기간 : " +  Fdate + " 부터 " + Sdate + " 까지";
            // rem is the running balance across all rows. This method never resets it; only values
            // copied back from the page wrappers can change it outside the loop.
            double rem = 0, mondebit = 0, monCredit = 0, totdebit = 0, totCredit = 0;
            string newSheetname = Title + "_" + sumcnt.ToString();
            string FKisuNext = "";
            // step selects the call: 0 is the page check, 1 closes a customer account, 2 writes a
            // month total, and any other value writes the last total. FKisuNext goes in but is not
            // copied back.
            void cust_page(string tag, int step) { var p = new LedgerPageState2 { cnt = cnt, owner = this, sumcnt = sumcnt, cntw = cntw, newSheetname = newSheetname, iRow = iRow, title1 = title1, mondebit = mondebit, monCredit = monCredit, totdebit = totdebit, totCredit = totCredit, rem = rem, FKisuNext = FKisuNext }; if (step == 0) this.NextCustLedgerPage(tag, ref p); else if (step == 1) this.CloseCustLedgerAccount(tag, ref p); else if (step == 2) this.WriteCustLedgerMonthTotal(tag, ref p); else this.WriteCustLedgerLastTotal(tag, ref p); cnt = p.cnt; sumcnt = p.sumcnt; cntw = p.cntw; newSheetname = p.newSheetname; iRow = p.iRow; mondebit = p.mondebit; monCredit = p.monCredit; totdebit = p.totdebit; totCredit = p.totCredit; rem = p.rem; }
            void NextCustLedgerPage(string tag) { cust_page(tag, 0); }
            void CloseCustLedgerAccount(string tag) { cust_page(tag, 1); }
            void WriteCustLedgerMonthTotal(string tag) { cust_page(tag, 2); }
            void WriteCustLedgerLastTotal(string tag) { cust_page(tag, 3); }

            if (ds.Tables.Count > 0)
            {
                addSheet_new(sheetname, newSheetname);
                sheet.Range[2, 4].Text = title1;
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // Runs whenever cnt is 1, which includes the first row. It rewrites the period
                    // title and sets the FKisu field from Acnt_Name.
                    if (cnt == 1)
                    {
                        sheet.Range[2, 4].Text = title1;
                        FKisu = dr["Acnt_Name"].ToString();
                        sheet.Range[2, 2].Text = FKisu;
                        FKisuNext = FKisu;
                    }
                    string postrid = dr["Post_date"].ToString();
                    string brifid = dr["Brif"].ToString();
                    string custname = dr["Cust_Name"].ToString();
                    // A blank or one-character Post_date on a row whose customer differs from the
                    // previous one marks a new customer block, so CloseCustLedgerAccount("") inserts a separator; this
                    // is skipped on the report's first row only.
                    if (postrid.Length < 2 && !oldCust_Name.Equals(custname) && (cnt > 1 || sumcnt > 1))
                    {
                        FKisuNext = dr["Cust_Name"].ToString();
                        CloseCustLedgerAccount("");
                    }
                    // A month subtotal (WriteCustLedgerMonthTotal) is inserted when the yyyy-MM prefix of Post_date
                    // changes, only after at least one non-carry-forward row ("이 월") and only when
                    // the row itself is not a carry-forward.
                    if (postrid.Length > 8 && oldmon.Length > 2 && !oldmon.Equals(postrid.Substring(0, 7)) && cntw > 0 && !brifid.Equals("이 월"))
                    {
                        WriteCustLedgerMonthTotal("");
                    }
                    // The page check runs both before writing a row and again after iRow and cnt
                    // advance.
                    NextCustLedgerPage("");

                    // When jan is "1" the balance rises by Debit − Credit; otherwise it rises by
                    // Credit − Debit. Starting from 1000 with Debit 300 and Credit 100, that gives
                    // 1200 or 800.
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
                    sheet.Range[iRow, 3].Text = dr["Cust_Name"].ToString();
                    // Debit, Credit and the balance are written as formatted text through
                    // Util.ConDouToStr, not as numeric cells.
                    sheet.Range[iRow, 4].Text = Util.ConDouToStr(dr["Debit"].ToString());
                    sheet.Range[iRow, 5].Text = Util.ConDouToStr(dr["Credit"].ToString());
                    sheet.Range[iRow, 6].Text = Util.ConDouToStr(rem);
                    // Month sums take only rows whose Post_date is longer than 8 characters. Rows
                    // with short or blank dates add to totdebit and totCredit but not to the month
                    // sums.
                    if (dr["Post_date"].ToString().Length > 8)
                        mondebit = mondebit + Util.ConStrToDou(dr["Debit"].ToString());
                    totdebit = totdebit + Util.ConStrToDou(dr["Debit"].ToString());
                    if (dr["Post_date"].ToString().Length > 8)
                        monCredit = monCredit + Util.ConStrToDou(dr["Credit"].ToString());
                    totCredit = totCredit + Util.ConStrToDou(dr["Credit"].ToString());
                    // oldCust_Name only changes for names longer than one character, so rows with
                    // an empty name never start a new customer block.
                    if (dr["Cust_Name"].ToString().Length > 1)
                        oldCust_Name = dr["Cust_Name"].ToString();
                    if (dr["Post_date"].ToString().Length > 8)
                        oldmon = dr["Post_date"].ToString().Substring(0, 7);
                    // cntw skips any row whose Brif contains "이 월", while the month check above
                    // compares Brif to "이 월" exactly.
                    if (!dr["Brif"].ToString().Contains("이 월")) cntw++;
                    iRow++; cnt++;
                    NextCustLedgerPage("");
                }
            }
            // After the last row, a final month subtotal and the ledger total close the report.
            WriteCustLedgerMonthTotal("");
            WriteCustLedgerLastTotal("");
            // Steps back to the row just before iRow, so CrTotal covers A:F of that row for
            // set_range_round.
            iRow--;
            CellRange CrTotal = sheet.Range["A" + iRow + ":F" + iRow];
            set_range_round(CrTotal, "5");
            iRow++;
            // Deletes the rows from iRow down to skiprow + 6; for example, iRow 30 with skiprow 40
            // deletes A30:F46.
            CellRange CrDel = sheet.Range["A" + iRow + ":F" + (skiprow + 6)];
            sheet.DeleteRange(CrDel);

            add_Footer(sumcnt);
            if (pdf__.Equals("PDF")) // pdf 생성 일단위로 생성
            {
                newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                string pder = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(pder,cpdf4,true);
            }
            // Only "PDF" merges and optionally shows the PDF; any other pdf__ value removes the
            // Title template sheet and saves the xlsx.
            if (pdf__.Equals("PDF"))
            {
                DevPdf.PDFFile_Union(sDayPdf, InputFilePDF, false);

                if (pdfshow)
                    View_PDF(InputFilePDF);
            }
            else
            {
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2010);
                free_excel();
            }

        }

    }
}
