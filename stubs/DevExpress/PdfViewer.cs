// 대체품(stand-in): DevExpress 의 PdfViewer 컨트롤은 제공되지 않는다. 렌더러가 아니다:
// 어느 문서를 열었는지와 그 쪽 수를 글자로 보여 줄 뿐이다.
using System.Windows.Forms;
using iTextSharp.text.pdf;

namespace DevExpress.XtraPdfViewer
{
    public class PdfViewer : Label
    {
        public string DocumentFilePath { get; private set; }
        public int PageCount { get; private set; }

        public void LoadDocument(string path)
        {
            var reader = new PdfReader(path);
            PageCount = reader.NumberOfPages;
            reader.Close();
            DocumentFilePath = path;
            Text = path + " (" + PageCount + " pages)";
        }
    }
}
