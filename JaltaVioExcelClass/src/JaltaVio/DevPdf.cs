/*
 * Joins PDF files into one with iTextSharp: a PdfCopy writes into the output stream and receives
 * every page of each input, in list order, before the document is closed.
 */
using System.Collections.Generic;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace JaltaVio
{
    static class DevPdf
    {
        /// <summary>
        /// files 의 PDF 들을 순서대로 이어 output 하나로 만든다. 목록이 비었으면 아무것도 하지 않는다.
        /// </summary>
        public static void PDFFile_Union(List<string> files, string output, bool open = false)
        {
            if (files.Count == 0)
            {
                return;
            }
            using (var stream = new FileStream(output, FileMode.Create))
            {
                var doc = new Document();
                var copy = new PdfCopy(doc, stream);
                doc.Open();
                foreach (string file in files)
                {
                    var reader = new PdfReader(file);
                    // Pages are numbered from 1, so the loop runs up to NumberOfPages inclusive.
                    for (int i = 1; i <= reader.NumberOfPages; i++)
                    {
                        copy.AddPage(copy.GetImportedPage(reader, i));
                    }
                    reader.Close();
                }
                doc.Close();
            }
        }
    }
}
