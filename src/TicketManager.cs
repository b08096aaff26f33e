/*
 * Turns a ticket's text and id into a narrow PDF receipt with a Code 128 barcode, then prints it
 * on the default printer or asks where to save a copy. PrintTicket drives the flow: CreatePDF
 * writes the file to the temporary cache folder, and PrintOnPrinter or SavePDFWithDialogueBox then
 * reads that same path. Print failures fall back to the save dialog. Other scripts reach the
 * manager through the static instance set in Awake.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using PdfiumViewer;
using SFB;
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using Image = iTextSharp.text.Image;
using Process = System.Diagnostics.Process;
using ProcessStartInfo = System.Diagnostics.ProcessStartInfo;
using ProcessWindowStyle = System.Diagnostics.ProcessWindowStyle;
using ZXing;
using ZXing.Common;

public class TicketManager : MonoBehaviour
{
    public string id = "id143728";
    public static TicketManager instance;
    private string header = "BITCOIN";
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// StartCoroutine runs CreatePDF up to its only yield, which comes after the file is closed, so
    /// the PDF exists before either branch reads it. The id parameter shadows the id field. With
    /// printstat false the save dialog is used even when a printer exists.
    /// </summary>
    public IEnumerator PrintTicket(string ticketcontent, string id, bool printstat)
    {
        string tempPath = Path.Combine(Application.temporaryCachePath, "Ticket_" + id + ".pdf");
        UnityEngine.Debug.Log("Ticket Saved at" + tempPath);
        StartCoroutine(CreatePDF(tempPath, ticketcontent, id));
        if (IsPrinterAvailable()&&printstat)
        {
            StartCoroutine(PrintOnPrinter(tempPath, id));
        }
        else
        {
            StartCoroutine(SavePDFWithDialogueBox(tempPath, id));
        }
        yield return null;
    }
  
    /// <summary>
    /// A new PrinterSettings starts out naming the system default printer, and IsValid is false
    /// when that name matches no installed printer.
    /// </summary>
    bool IsPrinterAvailable()
    {
        string printerName = new PrinterSettings().PrinterName;
        UnityEngine.Debug.Log("printter name -" + printerName);
        PrinterSettings settings = new PrinterSettings { PrinterName = printerName };
        return settings.IsValid;
    }
    public IEnumerator CreatePDF(string tempPath, string content, string id)
    {
        // Write returns a 200 x 30 = 6000 pixel array, which must match the Texture2D size below
        // for SetPixels32 to accept it.
        var barcodeWriter = new BarcodeWriter
        {
            Format = BarcodeFormat.CODE_128,
            Options = new EncodingOptions
            {
                Width = 200,  // VERY small width
                Height = 30, // VERY small height
                Margin = 2    // Minimal white space
            }
        };
        UnityEngine.Debug.Log("start");
        // Generate barcode (no printer needed)
        var barcodeTexture = barcodeWriter.Write(id);
        Texture2D barcode = new Texture2D(barcodeWriter.Options.Width, barcodeWriter.Options.Height);
        barcode.SetPixels32(barcodeTexture);
        barcode.Apply();

        // Convert to PNG
        byte[] barcodeBytes = barcode.EncodeToPNG();

        // Page size: 3.15 inch width → 3.15 * 72 = 226.8 points
        float width = 226.77f;
        // Page height: 400 points
        float height = 400f;
        // A page of 226.77 x 400 points is about 3.15 x 5.56 inches, and the 10-point margins
        // leave 206.77 points of width. Longer content flows onto more pages of this size.
        iTextSharp.text.Rectangle pageSize = new iTextSharp.text.Rectangle(width, height);


        // FileMode.Create overwrites an earlier file for the same id. doc.Close must finish the
        // PDF before the using block disposes the stream.
        using (var fs = new FileStream(tempPath, FileMode.Create))
        {
            Document doc = new Document(pageSize, 10, 10, 10, 10);
            PdfWriter.GetInstance(doc, fs);
            doc.Open();

            // Fonts
            iTextSharp.text.Font header_font = new iTextSharp.text.Font(BaseFont.CreateFont("Courier-Bold", BaseFont.CP1252, false), 13);
            // Courier-Bold is a standard, non-embedded PDF font in CP1252, so characters outside
            // that code page cannot show.
            var header_txt = new iTextSharp.text.Paragraph(header + "\n", header_font);
            doc.Add(header_txt);

            // Ticket text fonts
            iTextSharp.text.Font font = new iTextSharp.text.Font(BaseFont.CreateFont("Courier-Bold", BaseFont.CP1252, false), 10);
            var paragraph = new iTextSharp.text.Paragraph(content + "\n", font);
            doc.Add(paragraph);

            // Add barcode image
            Image barcodeImg = Image.GetInstance(barcodeBytes);
            barcodeImg.Alignment = Element.ALIGN_CENTER;

            // Scale barcode to fit 3.15 inch width with some margins
            barcodeImg.ScaleToFit(width - 20, 80); // 80 points height for barcode

            // ScaleToFit keeps the aspect ratio. Taking the PNG at 200 x 30, the factor is
            // min(206.77/200, 80/30) ≈ 1.03, which gives about 207 x 31 points, so the width sets
            // the size.
            doc.Add(barcodeImg);

            // Add barcode text
            var idParagraph = new iTextSharp.text.Paragraph("Id: " +id+ " \n", font);
            idParagraph.Alignment = Element.ALIGN_CENTER;
            doc.Add(idParagraph);

            doc.Close();
        }

        UnityEngine.Debug.Log("✅ Barcode saved to: " + tempPath);

        yield return null;
    }
    /// <summary>
    /// Cancelling the dialog returns an empty path and nothing is copied. Otherwise the cached PDF
    /// is copied there, replacing any existing file. The cached copy stays in place.
    /// </summary>
    public IEnumerator SavePDFWithDialogueBox(string tempPath, string id)
    {
        var extensions = new[] { new ExtensionFilter("PDF File", "pdf") };

        // Define initial filename
        string fileName = "Ticket_" + id;

        // Create the save dialog
        string path = StandaloneFileBrowser.SaveFilePanel("Save PDF", "", fileName, extensions);

        if (!string.IsNullOrEmpty(path))
        {
            UnityEngine.Debug.LogWarning("User Saved at " + path);
            File.Copy(tempPath, path, true);
        }
        yield return null;
    }

    /// <summary>
    /// The shell's print verb lets the application registered for PDFs print the file. The process
    /// is not waited on, so only a failure to start reaches the catch.
    /// </summary>
    IEnumerator PrintMethod(string filePath, string id)
    {
        try
        {
            var info = new ProcessStartInfo
            {
                Verb = "print",
                FileName = filePath,
                CreateNoWindow = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = true
            };

            var process = new Process { StartInfo = info };
            process.Start();
            UnityEngine.Debug.Log("✅ PDF sent to default printer.");
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.LogError("❌ Print failed: " + ex.Message);
            StartCoroutine(SavePDFWithDialogueBox(filePath, id));
        }
        yield return null;
    }
  
    /// <summary>
    /// Any exception while Pdfium loads or prints the file falls back to the save dialog for the
    /// same file.
    /// </summary>
    public IEnumerator PrintOnPrinter(string pdfPath, string id)
    {
        UnityEngine.Debug.Log("initiated");
        try
        {
            using (var document = PdfiumViewer.PdfDocument.Load(pdfPath))
            using (var printDocument = document.CreatePrintDocument())
            {
                printDocument.PrinterSettings = new PrinterSettings
                {
                    PrinterName = new PrinterSettings().PrinterName,
                    Copies = 1,
                };
                // PaperSize is in hundredths of an inch: 315 x 1170 is 3.15 x 11.7 inches,
                // matching the 226.77-point PDF width.
                printDocument.DefaultPageSettings.PaperSize = new PaperSize("80mm print", 315, 1170);
                printDocument.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
                printDocument.PrintController = new StandardPrintController();
                printDocument.Print();
            }
            UnityEngine.Debug.Log("cant try");
        }
        catch
        {
            UnityEngine.Debug.Log("catched");
            StartCoroutine(SavePDFWithDialogueBox(pdfPath, id));
        }
        yield return null;
    }


}
