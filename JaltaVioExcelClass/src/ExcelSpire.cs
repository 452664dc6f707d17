/*
 * Fills Spire.Xls workbook templates with accounting report rows taken from DataSets, then outputs
 * either one merged PDF or an xlsx file. Each report method copies its template from the ReadExcel
 * folder to the Excel folder, loads it, and clones the template sheet into a page sheet with
 * addSheet_new. It then writes one row per DataRow at iRow, calling a page-break helper that takes
 * its counters by ref, and finally deletes the unused template rows and adds a footer. In PDF mode
 * each page is saved under PDFDay and the paths collected in sDayPdf are merged by
 * DevPdf.PDFFile_Union. Otherwise the template sheet is removed, the workbook is saved over
 * InputFile and free_excel opens it. The workbook, the current sheet, iRow, cnt and sDayPdf are
 * instance fields that every report resets, so an instance runs one report at a time.
 */
using JaltaVio;
using Spire.Xls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Worksheet = Spire.Xls.Worksheet;

namespace JaltaVio.ExcelClass
{
    partial class ExcelSpire
    {
        public string ExcelDir_Output;
        public string OriginalFile;
        /// <summary>
        /// Working copy of the template under the Excel folder; the xlsx output is saved over this
        /// same path, and free_excel opens it when pdf__ is not "PDF".
        /// </summary>
        private string InputFile;
        public int cnt = 0;
        /// <summary>
        /// Next sheet row to write; each report sets its own first data row (8, 6 or 7), and the
        /// page-break helpers may change it through ref.
        /// </summary>
        public int iRow;
        public DataSet ds0;
        /// <summary>
        /// Source rows for SP_FA_DAYMON, SP_FA_TS and SP_FA_IS_dye, which read Tables[0] only when
        /// the set has at least one table; SP_FA_DAYMON_2 fetches its own set per day instead.
        /// </summary>
        public DataSet ds;
        public DataSet ds2;
        public int dongindex = 0;
        /// <summary>
        /// Query object whose date fields SP_FA_DAYMON_2 overwrites before each call to its
        /// SP_FA_DAYMON.
        /// </summary>
        dbconn con = new dbconn("");

        //export
        private Workbook workbook;
        /// <summary>
        /// Target of every cell write and save helper; addSheet_new and addSheet_newfile point it
        /// at the sheet they just created.
        /// </summary>
        private Worksheet sheet;
        private object misValue = null;
        private string sheetname;
        private List<string> files = new List<string>();
        /// <summary>
        /// Buffers that ExcelToPDF loads as PDF documents, merges and then clears.
        /// </summary>
        private List<MemoryStream> streamsPDF = new List<MemoryStream>();
        public string InputFilePDF;
        /// <summary>
        /// Per-page PDF paths in output order; sheet_SaveToPdf appends to it, each report clears it
        /// at the start, and DevPdf.PDFFile_Union merges it into InputFilePDF.
        /// </summary>
        public List<string> sDayPdf = new List<string>();
        public int[] selectedRowHandlesFin = null, selectedRowHandles = null;
        public bool ShowExcel = true;

        public string business_name_full { get; set; }
        public string business_name { get; set; }
        public string worksummaryid { get; set; }
        public string ReportDir { get; set; }
        public string DongName { get; set; }
        public string DongName2 { get; set; }
        public string workid__ { get; set; }
        public string FKong1 { get; set; }
        public string FKong2 { get; set; }
        public string ProgramID { get; set; }
        public string COMP { get; set; }
        public string YE { get; set; }
        public string MO { get; set; }
        public string Title { get; set; }
        public string Title2 { get; set; }
        public string FieldNM { get; set; }
        public string Fdate { get; set; }
        public string Fdate2 { get; set; }
        public string Sdate { get; set; }
        public string FJdate { get; set; }
        public string SJdate { get; set; }
        public string FCust { get; set; }
        public string SCust { get; set; }
        public string FJepum { get; set; }
        public string SJepum { get; set; }
        public string[] FieldNMVal { get; set; }
        public string[] FieldSizeVal { get; set; }
        /// <summary>
        /// Output mode compared with "PDF" and "PRINT"; any other value takes the xlsx branch in
        /// the report methods.
        /// </summary>
        public string pdf__ { get; set; }
        public string[] div3Val { get; set; }
        public string divimg { get; set; }
       
        public string SavePath { get; set; }
        public string SaveFolder { get; set; }
        public bool OUTEXCEL;
        public bool pdfshow { get; set; }
        public bool cpdf1 { get; set; }
        public bool cpdf2 { get; set; }
        public bool cpdf3 { get; set; }
        public bool cpdf4 { get; set; }
        public bool cpdf5 { get; set; }
        public string pgid { get; set; }
        public string printm { get; set; }
        /// <summary>
        /// Row offset used to find the last template row to delete after the data; a report
        /// starting at row 8 deletes up to row skiprow + 8.
        /// </summary>
        public int skiprow { get; set; }
        public string SangHo { get; set; }
        public string FKisu { get; set; }
        public string JKisu { get; set; }
        public string CfgFdate1 { get; set; }
        public string CfgFdate2 { get; set; }
        public string CfgJFdate1 { get; set; }
        public string CfgJFdate2 { get; set; }
        public string StartDate { get; set; }
        public string Trs_Year { get; set; }

        public ExcelSpire() {
            // Comma-separated lists of work category names set for every new instance; FKong2
            // holds short names, most of which also end entries in FKong1.
            FKong1 = "가설공사,토공사,지정및기초공사말뚝공사,지정및기초공사지정공사,거푸집공사,철근콘크리트공사,철골공사,벽돌블록및ALC패널공사벽돌공사,벽돌블록및ALC패널공사블록공사,벽돌블록및ALC패널공사ALC공사,석공사,타일및테라코타공사,목공사,단열공사,방수공사,지붕및홈통공사,금속공사,미장공사,창호공사,유리공사,커튼월공사,도장공사,수장공사,조경공사,잡공사,건물주위공사";
            FKong2 = "ALC공사,말뚝공사,지정공사,벽돌공사,블록공사,건물주위공사";

        }
        #region 파일경로

        string init_excel(string workid_)
        {
            return "0";
        }

        /// <summary>
        /// Adds an empty sheet and copies the named template into it, so later writes change only
        /// the copy and the template stays clean for the next page. Both sheets are looked up by
        /// name.
        /// </summary>
        void addSheet_new(string sname, string newname)
        {
            workbook.Worksheets.Add(newname);
            workbook.Worksheets[newname].CopyFrom(workbook.Worksheets[sname]);

            sheet = workbook.Worksheets[newname];
        }

        void addSheet_newfile(string filenm, string sname, string newname, int sheetno)
        {
            // Reads sheet sname from a separate workbook file and copies it into a new sheet of
            // the current workbook, which then becomes the current sheet.
            Workbook workbook1 = new Workbook();
            workbook1.LoadFromFile(filenm);
            Worksheet sheet1 = workbook1.Worksheets[sname];
            workbook.Worksheets.Add(newname);
            workbook.Worksheets[newname].CopyFrom(sheet1);
            sheet = workbook.Worksheets[newname];
        }

        void copyRow_sheet(int firstColumn, int lastColumn, int firstRow, int lastRow, int height)
        {
            // Inserts as many rows as the block is tall right after lastRow. The copy names its
            // destination by the first inserted row only, and the styles are copied with it. For
            // example, rows 5 to 7 insert three rows at 8, and the copy starts at row 8, which
            // takes the given height.
            int aa = lastRow - firstRow + 1;
            sheet.InsertRow(lastRow + 1, aa);
            CellRange copyRange = sheet.Range[firstRow, firstColumn, lastRow, lastColumn];
            CellRange destRange = sheet.Range[lastRow + 1, firstColumn, lastRow + 1, lastColumn];
            sheet.Copy(copyRange, destRange, true);
            sheet.SetRowHeight(lastRow + 1, height);
        }

        void copyRow_sheet2(int firstColumn, int lastColumn, int firstRow, int lastRow, int height)
        {
            // Unlike the overload above, the source is always the two rows firstRow and firstRow +
            // 1, and they are copied onto lastRow and lastRow + 1. For example, firstRow 8 and
            // lastRow 10 insert three rows at 11, copy rows 8 and 9 onto rows 10 and 11, and set
            // the height of row 11.
            int aa = lastRow - firstRow + 1;
            sheet.InsertRow(lastRow + 1, aa);
            CellRange copyRange = sheet.Range[firstRow, firstColumn, firstRow + 1, lastColumn];
            CellRange destRange = sheet.Range[lastRow, firstColumn, lastRow + 1, lastColumn];
            sheet.Copy(copyRange, destRange, true);
            sheet.SetRowHeight(lastRow + 1, height);
        }

        /// <summary>
        /// Restores the format of row rowindex, columns col_start to col_end, from the same row of
        /// the workbook's sheet sheet_num (counted from 1), and sets the row to rowheight points.
        /// </summary>
        void copyRow_sheet2(int col_start, int col_end, int sheet_num, int rowindex, double rowheight)
        {
            // Worksheets are indexed from 0, hence the minus one. Calls whose last argument is an
            // int resolve to the five-int overload above, so only a double height reaches this
            // one.
            Worksheet source = workbook.Worksheets[sheet_num - 1];
            sheet.Copy(source.Range[rowindex, col_start, rowindex, col_end], sheet.Range[rowindex, col_start, rowindex, col_end], true);
            sheet.SetRowHeight(rowindex, rowheight);
        }

        void ExcelToPDF(string pFile_)
        {
            if (pdf__.Equals("PDF"))
            {
                // Loads each buffered stream as its own PDF document, appends pages from documents
                // 1 onward onto document 0 in list order, and saves document 0 as the merged file.
                Spire.Pdf.PdfDocument[] pdfDoc2 = new Spire.Pdf.PdfDocument[streamsPDF.Count];
                for (int i = 0; i < streamsPDF.Count; i++)
                {
                    pdfDoc2[i] = new Spire.Pdf.PdfDocument(streamsPDF[i]);
                }
                for (int j = 1; j < streamsPDF.Count; j++)
                {
                    pdfDoc2[0].AppendPage(pdfDoc2[j]);
                }
                pdfDoc2[0].SaveToFile(pFile_);
                // Every document is closed after the save, and the buffers are cleared so that a
                // later merge starts empty.
                foreach (Spire.Pdf.PdfDocument ss in pdfDoc2)
                {
                    ss.Close();
                }

                streamsPDF.Clear();
            }
        }

        public void sheet_SaveToPdf(string folder_, bool cpdf_, bool saveList_=true)
        {

            // Does nothing unless the mode is "PDF" or "PRINT". When saveList_ is true the path is
            // recorded for the later merge, even when no file is written here.
            if (pdf__.Equals("PDF") || pdf__.Equals("PRINT"))
            {
                if (saveList_)
                {
                    sDayPdf.Add(folder_);
                }
                // In "PDF" mode with cpdf_ true, an existing file at this path is kept and reused
                // instead of being rendered again. Both operands of & are evaluated because it is
                // the non-short-circuit operator.
                if ((!File.Exists(folder_))&(cpdf_))
                {
                    sheet.SaveToPdf(folder_);
                }
                // This runs for PRINT, or when cpdf_ is false. The file is then always
                // overwritten, scaled to fit the page.
                if ((!pdf__.Equals("PDF")) || (!cpdf_))
                {
                    workbook.ConverterSetting.SheetFitToPage = true;
                    sheet.SaveToPdf(folder_);
                }

            }
            
        }

       

        private void View_PDF(string pFile)
        {
            // Opens the viewer only when the file exists. It passes the print mode along, shows
            // the form modally, and disposes it when the dialog closes.
            if (File.Exists(pFile))
            {
                FSMain.StopForm();
                using (FormPDF form = new FormPDF())
                {
                    form.path = pFile;
                    form.printm = printm;
                    form.ShowDialog();
                    form.StartPosition = FormStartPosition.CenterParent;
                }
            }
        }
        void free_excel()
        {
            FSMain.StopForm();

            // The first collection queues unreachable objects for finalization, the wait runs
            // those finalizers, and the second collection reclaims what they released.
            GC.WaitForPendingFinalizers();
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();

            // Merges any buffered PDF streams before the output is opened; ExcelToPDF itself acts
            // only in "PDF" mode.
            ExcelToPDF(InputFilePDF);

            // The result is opened only when ShowExcel is true: the merged PDF in "PDF" mode,
            // otherwise the saved xlsx. The path is handed to Process.Start.
            if (ShowExcel)
            {
                if (pdf__.Equals("PDF"))
                {
                    System.Diagnostics.Process.Start(InputFilePDF);
                }
                else
                {
                    System.Diagnostics.Process.Start(InputFile);
                }
               
            }
          

        }
        #endregion

        public string getRptNM(string title_, string tag_="PDF")
        {
            // Tag matching is case-sensitive, and any tag other than "PDF" or "XLS" yields an
            // empty string. For example, SaveFolder "out" and title "T_1" give "out\T_1.PDF".
            string n = "";
            if (tag_.Equals("PDF")) { n = SaveFolder + "\\" + title_ + ".PDF"; }
            if (tag_.Equals("XLS")) { n = SaveFolder + "\\" + title_ + ".xlsx"; }
            return n;
        }
        #region 출력전표

        //일/월계표
        public void SP_FA_DAYMON(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            // The template is copied from ReadExcel into Excel and then loaded from the copy, so
            // the ReadExcel file itself is never written.
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];

            // Data rows start at row 8; the template's rows above it hold the header.
            iRow = 8;

            cnt = 1;

            int sumcnt = 1;
            string newSheetname = "";
            // Each call starts tmisudang and title1 fresh, while sumcnt, cnt, iRow and
            // newSheetname are passed by ref. That lets the helper change the page number, the
            // counters and the sheet name that the loop and the later PDF save use.
            void mtitle_daymon(DataRow r) { double tmisudang = 0; string title1 = ""; NextPageByWorkId(r, ref sumcnt, ref tmisudang, ref title1, workid_, ref cnt, ref iRow, ref newSheetname); }
            sDayPdf.Clear();
            if (ds.Tables.Count > 0)
            {
                // Written on the template before it is cloned, so every page copied from it
                // carries the work id in C3.
                sheet.Range[3, 3].Text = workid_;
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    // The page-break helper is called both before and after each row, so a page
                    // boundary is checked on both sides of every write.
                    mtitle_daymon(dr);
                    // The seven columns hold the debit remainder, debit and debit cash on the
                    // left, the account name in column 10, and the credit cash, credit and credit
                    // remainder on the right. Numbers are written as text through
                    // Util.ConDouToStr.
                    sheet.Range[iRow, 1].Text = Util.ConDouToStr(dr["Debit_Rem"].ToString());
                    sheet.Range[iRow, 4].Text = Util.ConDouToStr(dr["Debit"].ToString());
                    sheet.Range[iRow, 7].Text = Util.ConDouToStr(dr["Debit_Cash"].ToString());
                    sheet.Range[iRow, 10].Text = dr["Acnt_Name"].ToString();
                    sheet.Range[iRow, 17].Text = Util.ConDouToStr(dr["Credit_Cash"].ToString());
                    sheet.Range[iRow, 20].Text = Util.ConDouToStr(dr["Credit"].ToString());
                    sheet.Range[iRow, 23].Text = Util.ConDouToStr(dr["Credit_Rem"].ToString());
                    // Rows whose account name contains "<총" get style code "5" across A:Y.
                    if (dr["Acnt_Name"].ToString().Contains("<총"))
                    {
                        CellRange eRange = sheet.Range["A" + iRow.ToString() + ":" + "Y" + iRow.ToString()];
                        set_range_round(eRange, "5");
                    }
                    iRow++;
                    cnt++;
                    mtitle_daymon(dr);
                }
            }
            // Steps back to the last row written so that it can take style code "3". If no table
            // exists, iRow drops to 7 and that row of the template sheet is styled instead.
            iRow--;
            CellRange cRange = sheet.Range["A" + iRow.ToString() + ":" + "Y" + iRow.ToString()];
            set_range_round(cRange, "3");
            iRow++;
            // Deletes the leftover template rows from the first unused row through row skiprow +
            // 8. For example, with skiprow 40 and iRow ending at 18, A18:Y48 is deleted.
            CellRange dRange = sheet.Range["A" + iRow.ToString() + ":" + "Y" + (skiprow + 8).ToString()];
            sheet.DeleteRange(dRange);
            add_Footer(sumcnt);


            // Saves the last page, whose name uses the final sumcnt, through sheet_SaveToPdf,
            // which also adds its path to sDayPdf before the merge.
            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                string folder = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(folder, cpdf4);
            }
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
                // Removes the sheet named Title, which is the name the pages were cloned from, so
                // the saved xlsx holds only the filled pages.
                workbook.Worksheets.Remove(Title);
                workbook.SaveToFile(InputFile, ExcelVersion.Version2007);
                free_excel();
            }
        }
        //일/월계표
        public void SP_FA_DAYMON_2(string workid,string startdt, string count)
        {
            ExcelDir_Output = FSMain.execelpath;
            string workid_ = workid;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);
            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];

            iRow = 8;

            cnt = 1;

            int sumcnt = 1;
            string newSheetname = "";
            // The local function reads workid_ when it runs, not when it is declared, so
            // reassigning workid_ later in the loop hands the current day to NextPageByWorkId2.
            void mtitle_daymon(DataRow r) { double tmisudang = 0; string title1 = ""; NextPageByWorkId2(r, ref sumcnt, ref tmisudang, ref title1, workid_, ref cnt, ref iRow, ref newSheetname); }
            sDayPdf.Clear();

            con.Fdate = workid_;
            con.Sdate = workid_;
            // Covers count consecutive days from workid; count "3" gives workid, the day after and
            // the day after that. Counters and the sheet name are reset for each day, and all days
            // go into the same workbook and the same sDayPdf list.
            for (int i = 0; i < Convert.ToInt32(count); i++)
            {
                iRow = 8;
                cnt = 1;
                 sumcnt = 1;
                 newSheetname = "";
                 


                DateTime date1 = Convert.ToDateTime(workid).AddDays(i);
                con.Fdate = date1.ToString("yyyy-MM-dd");
                con.Sdate = con.Fdate;
                con.StartDate = startdt;
                // Each day is formatted as yyyy-MM-dd, so its first four characters are the year.
                con.Trs_Year = con.Fdate.Substring(0, 4);
                con.sp_name = "SP_FA_DAYMON";
 
                newSheetname = Title + "_" + con.Fdate + "_" + sumcnt.ToString();
                DataSet ds_ = con.SP_FA_DAYMON();

                workid_ = con.Fdate;
                // A day is skipped when the query returns no table or 3 rows or fewer. A skipped
                // day gets no sheet and no PDF page.
                if (ds_.Tables.Count > 0 && ds_.Tables[0].Rows.Count > 3)
                {
               
                    newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                    addSheet_new(sheetname, newSheetname);
                    // Unlike SP_FA_DAYMON, the date is written after cloning, so it lands on that
                    // day's page and the template keeps its original C3.
                    sheet.Range[3, 3].Text = workid_;
                    foreach (DataRow dr in ds_.Tables[0].Rows)
                    {
                        mtitle_daymon(dr);
                        sheet.Range[iRow, 1].Text = Util.ConDouToStr(dr["Debit_Rem"].ToString());
                        sheet.Range[iRow, 4].Text = Util.ConDouToStr(dr["Debit"].ToString());
                        sheet.Range[iRow, 7].Text = Util.ConDouToStr(dr["Debit_Cash"].ToString());
                        sheet.Range[iRow, 10].Text = dr["Acnt_Name"].ToString();
                        sheet.Range[iRow, 17].Text = Util.ConDouToStr(dr["Credit_Cash"].ToString());
                        sheet.Range[iRow, 20].Text = Util.ConDouToStr(dr["Credit"].ToString());
                        sheet.Range[iRow, 23].Text = Util.ConDouToStr(dr["Credit_Rem"].ToString());
                        if (dr["Acnt_Name"].ToString().Contains("<총"))
                        {
                            CellRange eRange = sheet.Range["A" + iRow.ToString() + ":" + "Y" + iRow.ToString()];
                            set_range_round(eRange, "5");
                        }
                        iRow++;
                        cnt++;
                        mtitle_daymon(dr);
                    }
                    iRow--;
                    CellRange cRange = sheet.Range["A" + iRow.ToString() + ":" + "Y" + iRow.ToString()];
                    set_range_round(cRange, "3");
                    iRow++;
                    CellRange dRange = sheet.Range["A" + iRow.ToString() + ":" + "Y" + (skiprow + 8).ToString()];
                    sheet.DeleteRange(dRange);
                    add_Footer(sumcnt);


                    if (pdf__.Equals("PDF"))
                    {
                        newSheetname = Title + "_" + workid_ + "_" + sumcnt.ToString();
                        string folder = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                        sheet_SaveToPdf(folder, cpdf4);
                    }
                }
            }
            // Merges all the days' pages into the one file named from the starting workid, because
            // InputFilePDF was set before the loop.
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
                workbook.SaveToFile(InputFile, ExcelVersion.Version2007);
                free_excel();
            }
        }

        //총계정원장
        public void SP_FA_TS(string workid_)
        {
            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];
            // Data rows start at row 6. The period title uses FKisu, Fdate and Sdate, and the
            // page-break helper can change it through ref.
            iRow = 6;
            cnt = 1;

            int sumcnt = 1;
            double TCT1 = 0;
            double TCT2 = 0;
            double PCT1 = 0;
            double PCT2 = 0;
            string newSheetname = "";
            sDayPdf.Clear();
            string title1 = "제 " + FKisu + " 기 " + Fdate + " 부터 " + Sdate + " 까지";
            // Unlike the day report, the helper is called only before each row, not after it.
            void mtitle_ts(DataRow r) { double tmisudang = 0; NextPageByDate(r, ref sumcnt, ref tmisudang, ref title1, ref cnt, ref iRow, ref newSheetname); }
            if (ds.Tables.Count > 0)
            {
                sheet.Range[2, 1].Text = title1;
                newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    mtitle_ts(dr);
                    // Cells are written as numbers, and the running totals use the same
                    // Util.ConStrToNum conversion, so the totals row matches the sum of the
                    // printed cells.
                    sheet.Range[iRow, 1].NumberValue = Util.ConStrToNum(dr["Debit_Rem"].ToString());
                    sheet.Range[iRow, 2].NumberValue = Util.ConStrToNum(dr["Debit"].ToString());
                    sheet.Range[iRow, 3].Text = dr["Acnt_Name"].ToString();
                    sheet.Range[iRow, 4].NumberValue = Util.ConStrToNum(dr["Credit"].ToString());
                    sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["Credit_Rem"].ToString());

                    sheet.Range[iRow, 1].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 4].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 5].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    TCT1 = TCT1 + Util.ConStrToNum(dr["Debit_Rem"].ToString());
                    TCT2 = TCT2 + Util.ConStrToNum(dr["Debit"].ToString());
                    PCT1 = PCT1 + Util.ConStrToNum(dr["Credit"].ToString());
                    PCT2 = PCT2 + Util.ConStrToNum(dr["Credit_Rem"].ToString());
                    iRow++;
                    cnt++;
                }
            }
            // The totals row goes on the row after the data, labelled with the value
            // display_kewytitle returns for "계". It is written even when ds has no table.
            sheet.Range[iRow, 1].NumberValue = TCT1;
            sheet.Range[iRow, 2].NumberValue = TCT2;
            sheet.Range[iRow, 3].Text = display_kewytitle("계");
            sheet.Range[iRow, 4].NumberValue = PCT1;
            sheet.Range[iRow, 5].NumberValue = PCT2;
            CellRange cRange = sheet.Range["A" + iRow.ToString() + ":" + "E" + iRow.ToString()];
            set_range_round(cRange, "5");
            iRow++;
            // Deletes the unused template rows from the row after the totals through row skiprow +
            // 6.
            CellRange dRange = sheet.Range["A" + iRow.ToString() + ":" + "E" + (skiprow + 6).ToString()];
            sheet.DeleteRange(dRange);
            add_Footer(sumcnt);
            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                string folder = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(folder, cpdf4);
            }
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
                workbook.SaveToFile(InputFile, ExcelVersion.Version2007);
                free_excel();
            }
        }
        public void add_Footer(int pagenum)
        {
            // Only the first-page footer is set, with a separate first-page footer switched on.
            // "tt" in the format writes the AM/PM designator.
            sheet.PageSetup.DifferentFirst = 0x01;
            sheet.PageSetup.FirstFooterString = "Page: " + pagenum.ToString() + "  (" + DateTime.Now.ToString("yyyy-MM-dd tt hh:mm)");
        }

        public void add_Footer2(int pagenum)
        {
            // Same as add_Footer, but without the timestamp.
            sheet.PageSetup.DifferentFirst = 0x01;
            sheet.PageSetup.FirstFooterString = "Page: " + pagenum.ToString();
        }
        //지점>손익계산서

        public void SP_FA_IS_dye(string workid_)
        {

            ExcelDir_Output = FSMain.execelpath;
            OriginalFile = FSMain.ExePath + "ReadExcel\\" + Title + ".xlsx";
            InputFile = FSMain.ExePath + "Excel\\" + Title + ".xlsx";
            InputFilePDF = getRptNM(Title + "_" + workid_, "PDF");
            Util.FileCopy(OriginalFile, InputFile);

            workbook = new Workbook();
            workbook.LoadFromFile(InputFile);
            sheetname = Title;
            sheet = workbook.Worksheets[0];
            iRow = 7;
            cnt = 1;

            int sumcnt = 1;
            string newSheetname = "";
            // title1 and title2 give the current and prior fiscal periods. The kisu labels head
            // the current and prior amount columns in row 5, at columns 2 and 4.
            string title1 = "제 " + FKisu + " 기 " + CfgFdate1 + " 부터 " + CfgFdate2 + " 까지";
            string title2 = "제 " + JKisu + " 기 " + CfgJFdate1 + " 부터 " + CfgJFdate2 + " 까지";
            string kisu1 = "제 " + FKisu + "(당) 기";
            string kisu2 = "제 " + JKisu + "(전) 기";
            void mtitle_is(DataRow r) { NextPageByKisu(r, ref sumcnt, ref title1, ref title2, ref kisu1, ref kisu2, ref cnt, ref iRow, ref newSheetname); }
            sDayPdf.Clear();
            if (ds.Tables.Count > 0)
            {
                sheet.Range[2, 1].Text = title1;
                sheet.Range[3, 1].Text = title2;
                sheet.Range[5, 2].Text = kisu1;
                sheet.Range[5, 4].Text = kisu2;
                // Page sheets are named with FKisu, while the per-page PDF written below is named
                // with Fdate.
                newSheetname = Title + "_" + FKisu + "_" + sumcnt.ToString();
                addSheet_new(sheetname, newSheetname);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                    mtitle_is(dr);
                    sheet.Range[iRow, 1].Text = dr["Acnt_Name"].ToString();
                    // Columns 2 to 5 take TCT1, TCT2, PCT1 and PCT2 as numbers, right-aligned, and
                    // the account name goes in column 1.
                    sheet.Range[iRow, 2].NumberValue = Util.ConStrToNum(dr["TCT1"].ToString());
                    sheet.Range[iRow, 3].NumberValue = Util.ConStrToNum(dr["TCT2"].ToString());
                    sheet.Range[iRow, 4].NumberValue = Util.ConStrToNum(dr["PCT1"].ToString());
                    sheet.Range[iRow, 5].NumberValue = Util.ConStrToNum(dr["PCT2"].ToString());

                    sheet.Range[iRow, 2].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 3].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 4].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    sheet.Range[iRow, 5].Style.HorizontalAlignment = HorizontalAlignType.Right;
                    iRow++;
                    cnt++;
                    mtitle_is(dr);
                }
            }
            // Steps back to the last written row, which gets style code "5", and then deletes the
            // template rows from the next row through row skiprow + 7.
            iRow--;
            CellRange cRange = sheet.Range["A" + iRow.ToString() + ":" + "E" + iRow.ToString()];
            set_range_round(cRange, "5");
            iRow++;
            CellRange dRange = sheet.Range["A" + iRow.ToString() + ":" + "E" + (skiprow + 7).ToString()];
            sheet.DeleteRange(dRange);
            add_Footer(sumcnt);
            if (pdf__.Equals("PDF"))
            {
                newSheetname = Title + "_" + Fdate + "_" + sumcnt.ToString();
                string folder = FSMain.ExePath + "PDFDay\\" + newSheetname + ".PDF";
                sheet_SaveToPdf(folder, cpdf4);
            }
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
                workbook.SaveToFile(InputFile, ExcelVersion.Version2007);
                free_excel();
            }
        }
        #endregion
    }
}
