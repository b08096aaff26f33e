/*
 * Checks the PDF tickets made by a FunTarget bet. A saved copy must hold the expected lines and a
 * barcode of the ticket ID, no copy is made when no save folder is set, and printing must reach
 * the PDF printer. External tools turn the PDF into text and an image, and ZXing reads the barcode
 * back.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;
using ZXing;

public class TicketTests
{
    static string Tool(string tool, string arguments)
    {
        var process = Process.Start(new ProcessStartInfo(tool, arguments) { RedirectStandardOutput = true, UseShellExecute = false });
        // Reads all output before WaitForExit, so a full output pipe cannot block the child
        // process.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output;
    }

    /// <summary>The barcode on the ticket's first page, read back with ZXing.</summary>
    static string Barcode(string pdf)
    {
        // Removes ".pdf". With -singlefile, pdftoppm writes the first page at 200 dpi to that name
        // plus ".png".
        string png = Path.ChangeExtension(pdf, null);
        Tool("pdftoppm", "-r 200 -png -singlefile \"" + pdf + "\" \"" + png + "\"");
        using (var page = new Bitmap(png + ".png"))
        {
            // Format32bppArgb lies in memory as B, G, R, A on little-endian machines, which is why
            // the source is read as BGRA32. Returns null when no Code 128 barcode is found.
            var data = page.LockBits(new Rectangle(0, 0, page.Width, page.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            var pixels = new byte[data.Stride * page.Height];
            Marshal.Copy(data.Scan0, pixels, 0, pixels.Length);
            page.UnlockBits(data);
            var source = new RGBLuminanceSource(pixels, page.Width, page.Height, RGBLuminanceSource.BitmapFormat.BGRA32);
            var reader = new BarcodeReaderGeneric { Options = { PossibleFormats = new[] { BarcodeFormat.CODE_128 }, TryHarder = true } };
            return reader.Decode(source)?.Text;
        }
    }

    static string Bet(Harness h, params string[] before)
    {
        h.Open<FunTarget>("FunTarget", "FT");
        h.Run(before);
        // Coin 10 on slot 4 gives a ticket of 10 points, which the saved ticket shows as Total
        // Point.
        h.Run("call FunTarget.OnCoinClick 10", "call FunTarget.OnSlotClick 4", "call FunTarget.Bet_BTN", "wait 0.1");
        return GameData.instance.placeBet.unique_id;
    }

    [Fact]
    public void SavedTicketHoldsTheLinesAndABarcodeOfTheId()
    {
        using (var h = new Harness())
        {
            string folder = Path.Combine(h.Folder, "saved");
            // With this set, the save dialog puts the ticket copy in this folder.
            Environment.SetEnvironmentVariable("SFB_SAVE_DIR", folder);
            string id = Bet(h);
            string pdf = Path.Combine(folder, "Ticket_" + id + ".pdf");
            Assert.True(File.Exists(pdf));
            string text = Tool("pdftotext", "-layout \"" + pdf + "\" -");
            // The ID appears twice, as "Ticket ID" and as the "Id:" line under the barcode.
            foreach (var line in new[] { "BITCOIN", "For Amusement Only", "Agent One", "Game ID : 23", "Ticket ID : " + id, "Total Point : 10", "Id: " + id })
                Assert.Contains(line, text);
            Assert.Equal(id, Barcode(pdf));
        }
    }

    [Fact]
    public void CancelledSaveDialogCopiesNothing()
    {
        using (var h = new Harness())
        {
            string id = Bet(h);
            Assert.True(File.Exists(Path.Combine(Application.temporaryCachePath, "Ticket_" + id + ".pdf")));
            // The harness clears the save folder, so the dialog counts as cancelled. Only the copy
            // in temporaryCachePath exists, and nothing is reported as saved.
            Assert.DoesNotContain("User Saved at", h.Output.ToString());
        }
    }

    /// <summary>Needs the CUPS PDF printer as the default printer (stubs/printer.sh; .ci/run sets it up).</summary>
    [Fact]
    public void PrintingOnSendsTheTicketToThePrinter()
    {
        using (var h = new Harness())
        {
            string printed = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            Directory.CreateDirectory(printed);
            int before = Directory.GetFiles(printed).Length;
            // PrintOnOff turns printing on before the bet. The output must name the printer and
            // contain no "catched" line.
            Bet(h, "call FunTarget.PrintOnOff");
            Assert.Contains("printter name -TicketPrinter", h.Output.ToString());
            Assert.DoesNotContain("catched", h.Output.ToString());
            var clock = Stopwatch.StartNew();
            while (Directory.GetFiles(printed).Length == before && clock.Elapsed.TotalSeconds < 30) System.Threading.Thread.Sleep(200);
            Assert.Equal(before + 1, Directory.GetFiles(printed).Length);
        }
    }
}
