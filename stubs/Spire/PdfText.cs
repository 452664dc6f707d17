// 대체품(stand-in): 렌더러가 아니다. Worksheet.SaveToPdf 에 대해 시트의 비어 있지 않은 셀 글자를 행마다
// 한 줄로 PDF 한 장(넘치면 다음 장)에 적고, 첫 장 바닥글을 아래에 적는다. 한글은 나눔고딕(fonts-nanum)으로 쓴다.
// Spire.Pdf.PdfDocument 는 받은 PDF 들의 쪽을 이어 붙여 저장한다.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Spire.Xls
{
    static class PdfText
    {
        const string FontFile = "/usr/share/fonts/truetype/nanum/NanumGothic.ttf";

        public static void Write(Worksheet sheet, string fileName)
        {
            var ws = sheet.Ws;
            var font = new Font(BaseFont.CreateFont(FontFile, BaseFont.IDENTITY_H, BaseFont.EMBEDDED), 8);
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                // Every page is landscape A4 with 20-point margins, whatever the worksheet's page
                // setup says, whereas Spire lays out pages from that setup.
                var doc = new Document(PageSize.A4.Rotate(), 20, 20, 20, 20);
                PdfWriter.GetInstance(doc, stream);
                doc.Open();
                var dim = ws.Dimension;
                if (dim != null)
                {
                    for (int r = dim.Start.Row; r <= dim.End.Row; r++)
                    {
                        var texts = Enumerable.Range(dim.Start.Column, dim.End.Column - dim.Start.Column + 1)
                            .Select(c => ws.Cells[r, c].Text).Where(t => t != "");
                        string line = string.Join("  ", texts);
                        if (line != "") doc.Add(new Paragraph(line, font));
                    }
                }
                string footer = ws.HeaderFooter.FirstFooter.CenteredText;
                doc.Add(new Paragraph(string.IsNullOrEmpty(footer) ? " " : footer, font));
                doc.Close();
            }
        }
    }
}

namespace Spire.Pdf
{
    public class PdfDocument
    {
        readonly List<PdfReader> readers = new List<PdfReader>();

        public PdfDocument(Stream stream)
        {
            readers.Add(new PdfReader(stream));
        }

        public void AppendPage(PdfDocument other) => readers.AddRange(other.readers);

        public void SaveToFile(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                var doc = new Document();
                var copy = new PdfCopy(doc, stream);
                doc.Open();
                foreach (var reader in readers)
                    for (int i = 1; i <= reader.NumberOfPages; i++)
                        copy.AddPage(copy.GetImportedPage(reader, i));
                doc.Close();
            }
        }

        public void Close()
        {
            foreach (var reader in readers) reader.Close();
        }
    }
}
