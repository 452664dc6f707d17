// 대체품(stand-in): Spire.Xls 는 제공되지 않는다. 이 파일은 보고서 코드가 부르는 형식과 멤버만 두고,
// 실제 통합문서 작업은 EPPlus 4.5.3.3 에 넘긴다. SaveToPdf 는 렌더러가 아니다: 시트의 비어 있지 않은
// 셀 글자를 행 순서대로 PDF 한 장에 적을 뿐이다(PdfText.cs).
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using OfficeOpenXml;
using OfficeOpenXml.Style;

namespace Spire.Xls
{
    public enum ExcelVersion { Version97to2003, Version2007, Version2010, Version2013, Version2016 }
    public enum HorizontalAlignType { Right, Center }
    public enum LineStyleType { None, Thin, Medium, Thick, Double, Dotted }
    public enum BordersLineType { EdgeBottom, DiagonalDown, DiagonalUp }
    public enum DeleteOption { None, MoveUp }

    public class ConverterSetting
    {
        /// <summary>
        /// Nothing in this stub reads SheetFitToPage, so SaveToPdf ignores it, unlike Spire, where
        /// it fits each sheet onto one PDF page.
        /// </summary>
        public bool SheetFitToPage { get; set; }
    }

    public class Workbook
    {
        internal ExcelPackage Package = new ExcelPackage();

        public ConverterSetting ConverterSetting { get; } = new ConverterSetting();
        public WorksheetsCollection Worksheets => new WorksheetsCollection(this);

        public void LoadFromFile(string fileName)
        {
            Package = new ExcelPackage(new MemoryStream(File.ReadAllBytes(fileName)));
        }

        /// 어느 판을 주든 xlsx 로 저장한다
        public void SaveToFile(string fileName, ExcelVersion version) =>
            File.WriteAllBytes(fileName, Package.GetAsByteArray());
    }

    public class WorksheetsCollection
    {
        readonly Workbook book;
        internal WorksheetsCollection(Workbook book) { this.book = book; }
        ExcelWorksheets Sheets => book.Package.Workbook.Worksheets;

        public Worksheet this[int index] => new Worksheet(book, Sheets.ElementAt(index).Name);
        public Worksheet this[string name] => Sheets[name] == null ? null : new Worksheet(book, name);

        /// 이미 있는 이름이면 그 시트를 돌려준다(뒤이은 CopyFrom 이 새 사본으로 바꾼다)
        public Worksheet Add(string name)
        {
            if (Sheets[name] == null) Sheets.Add(name);
            return new Worksheet(book, name);
        }

        public void Remove(string name) => Sheets.Delete(name);
    }

    public class PageSetup
    {
        readonly ExcelWorksheet ws;
        internal PageSetup(ExcelWorksheet ws) { this.ws = ws; }

        public int DifferentFirst
        {
            get => ws.HeaderFooter.differentFirst ? 1 : 0;
            set => ws.HeaderFooter.differentFirst = value != 0;
        }

        public string FirstFooterString
        {
            get => ws.HeaderFooter.FirstFooter.CenteredText;
            set => ws.HeaderFooter.FirstFooter.CenteredText = value;
        }
    }

    public class Worksheet
    {
        internal readonly Workbook Book;
        readonly string name;
        internal Worksheet(Workbook book, string name) { Book = book; this.name = name; }
        internal ExcelWorksheet Ws => Book.Package.Workbook.Worksheets[name];

        public CellRange Range => new CellRange(this, 1, 1, ExcelPackage.MaxRows, ExcelPackage.MaxColumns);
        public PageSetup PageSetup => new PageSetup(Ws);

        /// 이 시트를 source 의 사본으로 바꾼다(같은 이름, 같은 자리)
        public void CopyFrom(Worksheet source)
        {
            var sheets = Book.Package.Workbook.Worksheets;
            int position = Ws.Index;
            sheets.Delete(name);
            var copy = sheets.Add(name, source.Ws);
            if (copy.Index != position)
                sheets.MoveBefore(copy.Index, position);
        }

        /// <summary>
        /// copyStyle is ignored in this stub, whereas Spire uses it to decide whether styles are
        /// copied.
        /// </summary>
        public void Copy(CellRange source, CellRange destination, bool copyStyle) =>
            source.Cells.Copy(destination.Cells);

        public void InsertRow(int rowIndex, int rowCount) => Ws.InsertRow(rowIndex, rowCount);
        public void SetRowHeight(int rowIndex, double height) => Ws.Row(rowIndex).Height = height;
        public void DeleteRow(int rowIndex) => Ws.DeleteRow(rowIndex);

        /// 범위의 행들을 지우고 아래 행을 올린다
        public void DeleteRange(CellRange range) => DeleteRange(range, DeleteOption.MoveUp);
        /// <summary>
        /// option is ignored, and whole rows from range.Row for RowCount rows are deleted even when
        /// the range covers only some columns, whereas Spire with MoveUp shifts up only the cells
        /// below the range.
        /// </summary>
        public void DeleteRange(CellRange range, DeleteOption option) =>
            Ws.DeleteRow(range.Row, range.RowCount);

        public void SaveToPdf(string fileName) => PdfText.Write(this, fileName);
    }

    public class CellStyle
    {
        readonly ExcelRange cells;
        internal CellStyle(ExcelRange cells) { this.cells = cells; }

        public CellFont Font => new CellFont(cells.Style.Font);

        public HorizontalAlignType HorizontalAlignment
        {
            get => cells.Style.HorizontalAlignment == ExcelHorizontalAlignment.Center ? HorizontalAlignType.Center : HorizontalAlignType.Right;
            set => cells.Style.HorizontalAlignment = value == HorizontalAlignType.Center ? ExcelHorizontalAlignment.Center : ExcelHorizontalAlignment.Right;
        }
    }

    public class CellFont
    {
        readonly ExcelFont font;
        internal CellFont(ExcelFont font) { this.font = font; }
        public double Size { get => font.Size; set => font.Size = (float)value; }
        public bool IsBold { get => font.Bold; set => font.Bold = value; }
    }

    public class CellRange : Core.Spreadsheet.XlsRange
    {
        internal CellRange(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
            : base(sheet, row, column, lastRow, lastColumn) { }
    }
}

namespace Spire.Xls.Core
{
    public interface IBorder
    {
        LineStyleType LineStyle { get; set; }
        Color Color { get; set; }
    }
}

namespace Spire.Xls.Core.Spreadsheet
{
    public class XlsRange
    {
        internal readonly Worksheet Sheet;
        internal readonly int Row, Column, LastRow, LastColumn;

        internal XlsRange(Worksheet sheet, int row, int column, int lastRow, int lastColumn)
        {
            Sheet = sheet;
            Row = Math.Min(row, lastRow);
            LastRow = Math.Max(row, lastRow);
            Column = Math.Min(column, lastColumn);
            LastColumn = Math.Max(column, lastColumn);
        }

        internal ExcelRange Cells => Sheet.Ws.Cells[Row, Column, LastRow, LastColumn];

        public CellRange this[int row, int column] => new CellRange(Sheet, row, column, row, column);
        public CellRange this[int row, int column, int lastRow, int lastColumn] => new CellRange(Sheet, row, column, lastRow, lastColumn);

        public CellRange this[string address]
        {
            get
            {
                var parts = address.Split(':');
                var start = new ExcelCellAddress(parts[0]);
                var end = new ExcelCellAddress(parts[parts.Length - 1]);
                return new CellRange(Sheet, start.Row, start.Column, end.Row, end.Column);
            }
        }

        public int RowCount => LastRow - Row + 1;

        public string Text
        {
            get => Cells.Text;
            set => Cells.Value = value;
        }

        public double NumberValue
        {
            get => Convert.ToDouble(Cells.Value);
            set => Cells.Value = value;
        }

        public string NumberFormat
        {
            get => Cells.Style.Numberformat.Format;
            set => Cells.Style.Numberformat.Format = value;
        }

        /// 가져온 서식을 바꾸면 셀이 바뀐다; 다른 서식을 넣으면 그 값들을 옮겨 적는다
        public CellStyle Style
        {
            get => new CellStyle(Cells);
            // Only horizontal alignment, font size and bold are carried over, whereas Spire
            // applies the whole style.
            set
            {
                var mine = new CellStyle(Cells);
                mine.HorizontalAlignment = value.HorizontalAlignment;
                mine.Font.Size = value.Font.Size;
                mine.Font.IsBold = value.Font.IsBold;
            }
        }

        public void Merge() => Cells.Merge = true;

        public void BorderAround(LineStyleType lineStyle, Color color) =>
            Cells.Style.Border.BorderAround(Borders.Map(lineStyle), color);

        public Borders Borders => new Borders(Cells);
    }

    public class Borders
    {
        readonly ExcelRange cells;
        internal Borders(ExcelRange cells) { this.cells = cells; }

        internal static ExcelBorderStyle Map(LineStyleType s)
        {
            switch (s)
            {
                case LineStyleType.Thin: return ExcelBorderStyle.Thin;
                case LineStyleType.Medium: return ExcelBorderStyle.Medium;
                case LineStyleType.Thick: return ExcelBorderStyle.Thick;
                case LineStyleType.Double: return ExcelBorderStyle.Double;
                case LineStyleType.Dotted: return ExcelBorderStyle.Dotted;
                default: return ExcelBorderStyle.None;
            }
        }

        ExcelBorderItem[] All
        {
            get
            {
                var b = cells.Style.Border;
                return new[] { b.Top, b.Bottom, b.Left, b.Right, b.Diagonal };
            }
        }

        /// 모든 테두리(대각선 포함)를 한 번에 정한다
        public LineStyleType LineStyle
        {
            get => new Border(cells, BordersLineType.EdgeBottom).LineStyle;
            set
            {
                foreach (var item in All) item.Style = Map(value);
                cells.Style.Border.DiagonalUp = cells.Style.Border.DiagonalDown = value != LineStyleType.None;
            }
        }

        public Color Color
        {
            // Always Black in this stub, whatever colour was set, unlike Spire, which returns the
            // border's colour; the single-border getter below does the same.
            get => Color.Black;
            set { foreach (var item in All) item.Color.SetColor(value); }
        }

        public Core.IBorder this[BordersLineType index] => new Border(cells, index);

        class Border : Core.IBorder
        {
            readonly ExcelRange cells;
            readonly BordersLineType index;
            public Border(ExcelRange cells, BordersLineType index) { this.cells = cells; this.index = index; }

            ExcelBorderItem Item => index == BordersLineType.EdgeBottom ? cells.Style.Border.Bottom : cells.Style.Border.Diagonal;

            public LineStyleType LineStyle
            {
                get
                {
                    var s = Item.Style;
                    foreach (LineStyleType t in Enum.GetValues(typeof(LineStyleType)))
                        if (Map(t) == s) return t;
                    return LineStyleType.Thin;
                }
                set
                {
                    if (index == BordersLineType.DiagonalUp) cells.Style.Border.DiagonalUp = value != LineStyleType.None;
                    if (index == BordersLineType.DiagonalDown) cells.Style.Border.DiagonalDown = value != LineStyleType.None;
                    if (index == BordersLineType.EdgeBottom || value != LineStyleType.None) Item.Style = Map(value);
                }
            }

            public Color Color
            {
                get => Color.Black;
                set => Item.Color.SetColor(value);
            }
        }
    }
}
