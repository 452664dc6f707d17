/*
 * A window filled by a docked PdfViewer; OnLoad loads the file named in path, so path must be set
 * before the form is first shown.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraPdfViewer;

namespace JaltaVio
{
    /// <summary>
    /// PDF 보기 창: path 의 문서를 PdfViewer 에 띄운다
    /// </summary>
    class FormPDF : Form
    {
        public string path;
        public string printm;
        PdfViewer pdfViewer1 = new PdfViewer();

        public FormPDF()
        {
            Text = "PDF";
            Width = 800;
            Height = 600;
            pdfViewer1.Dock = DockStyle.Fill;
            Controls.Add(pdfViewer1);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            pdfViewer1.LoadDocument(path);
        }
    }
}
