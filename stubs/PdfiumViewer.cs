// Stand-in for PdfiumViewer (not served): a PDF opened with PDFium, from the bblanchon.PDFium.Linux
// package, whose pages PDFium draws into the pages of a System.Drawing PrintDocument.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Runtime.InteropServices;

namespace PdfiumViewer
{
    public class PdfDocument : IDisposable
    {
        const int Dpi = 203;
        static bool initialized;
        IntPtr document;

        PdfDocument(IntPtr document) { this.document = document; }

        public int PageCount => Native.FPDF_GetPageCount(document);

        public static PdfDocument Load(string path)
        {
            if (!initialized) { Native.FPDF_InitLibrary(); initialized = true; }
            var document = Native.FPDF_LoadDocument(path, null);
            // Any file PDFium can't open throws FileNotFoundException here, whether it is missing,
            // damaged or needs a password, while PdfiumViewer throws its own PdfException for a
            // file it can read but not parse.
            if (document == IntPtr.Zero) throw new FileNotFoundException("PDFium could not open the document", path);
            return new PdfDocument(document);
        }

        public PrintDocument CreatePrintDocument() => new PdfPrintDocument(this);

        /// <summary>Renders one page at the printer's resolution into a bitmap, white under the page.</summary>
        internal Bitmap Render(int index)
        {
            var page = Native.FPDF_LoadPage(document, index);
            try
            {
                int width = (int)(Native.FPDF_GetPageWidth(page) * Dpi / 72), height = (int)(Native.FPDF_GetPageHeight(page) * Dpi / 72);
                var image = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                var data = image.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
                var bitmap = Native.FPDFBitmap_CreateEx(width, height, 4, data.Scan0, data.Stride);
                Native.FPDFBitmap_FillRect(bitmap, 0, 0, width, height, 0xFFFFFFFF);
                Native.FPDF_RenderPageBitmap(bitmap, page, 0, 0, width, height, 0, 0x800);
                Native.FPDFBitmap_Destroy(bitmap);
                image.UnlockBits(data);
                return image;
            }
            finally { Native.FPDF_ClosePage(page); }
        }

        public void Dispose()
        {
            if (document == IntPtr.Zero) return;
            Native.FPDF_CloseDocument(document);
            document = IntPtr.Zero;
        }

        class PdfPrintDocument : PrintDocument
        {
            readonly PdfDocument pdf;
            int page;

            public PdfPrintDocument(PdfDocument pdf) { this.pdf = pdf; }

            protected override void OnBeginPrint(PrintEventArgs e)
            {
                page = 0;
                base.OnBeginPrint(e);
            }

            /// <summary>Each page fills the paper's width, keeping its proportions.</summary>
            protected override void OnPrintPage(PrintPageEventArgs e)
            {
                using (var image = pdf.Render(page))
                {
                    var bounds = e.PageBounds;
                    float height = bounds.Width * (float)image.Height / image.Width;
                    e.Graphics.DrawImage(image, bounds.Left, bounds.Top, bounds.Width, height);
                }
                e.HasMorePages = ++page < pdf.PageCount;
                base.OnPrintPage(e);
            }
        }

        static class Native
        {
            const string Lib = "pdfium";
            [DllImport(Lib)] public static extern void FPDF_InitLibrary();
            [DllImport(Lib)] public static extern IntPtr FPDF_LoadDocument([MarshalAs(UnmanagedType.LPStr)] string path, [MarshalAs(UnmanagedType.LPStr)] string password);
            [DllImport(Lib)] public static extern void FPDF_CloseDocument(IntPtr document);
            [DllImport(Lib)] public static extern int FPDF_GetPageCount(IntPtr document);
            [DllImport(Lib)] public static extern IntPtr FPDF_LoadPage(IntPtr document, int index);
            [DllImport(Lib)] public static extern void FPDF_ClosePage(IntPtr page);
            [DllImport(Lib)] public static extern double FPDF_GetPageWidth(IntPtr page);
            [DllImport(Lib)] public static extern double FPDF_GetPageHeight(IntPtr page);
            [DllImport(Lib)] public static extern IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr firstScan, int stride);
            [DllImport(Lib)] public static extern int FPDFBitmap_FillRect(IntPtr bitmap, int left, int top, int width, int height, uint color);
            [DllImport(Lib)] public static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int x, int y, int width, int height, int rotate, int flags);
            [DllImport(Lib)] public static extern void FPDFBitmap_Destroy(IntPtr bitmap);
        }
    }
}
