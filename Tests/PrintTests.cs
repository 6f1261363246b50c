/*
 * Names and places row 1 of the shared waypoint list, prints the list through Print_waypoints, and
 * picks the PDF printer in the print dialog. It then waits for a new PDF in /root/PDF, extracts
 * its text with pdftotext and checks the first edited row and the last row.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lorvatra.Types;
using Xunit;

/// <summary>Printing the waypoint list on CUPS's PDF printer (cups-pdf, which writes to /root/PDF for root).</summary>
public class PrintTests
{
    [Fact]
    public void WaypointListPrintsEveryRow()
    {
        App.Ui(() =>
        {
            Waypoint wp = (Waypoint)App.Get<BindingSource>("WPBindingSource")[1];
            wp.Wp_Name = "PRN";
            wp.Wp_Latitude = "S12°34.567'";
            wp.Wp_Longitude = "W123°45.678'";
        });
        string output = Directory.CreateDirectory("/root/PDF").FullName;
        // The files already there are listed so the new PDF can be told apart.
        string[] before = Directory.GetFiles(output);
        App.Post("Print_waypoints", null, EventArgs.Empty);
        Form dialog = App.Dialog(f => f is Form && f.Text == "Print");
        App.Ui(() =>
        {
            // The printer list is the first combo box inside a group box of the dialog.
            ComboBox printers = dialog.Controls.OfType<GroupBox>().SelectMany(g => g.Controls.OfType<ComboBox>()).First();
            printers.SelectedItem = "PDF";
        });
        App.Answer("OK");
        string pdf = null;
        App.Until(() => (pdf = Directory.GetFiles(output).Except(before).FirstOrDefault(f => f.EndsWith(".pdf"))) != null, 60000);
        // The extra second lets the PDF finish writing before it is read.
        System.Threading.Thread.Sleep(1000);
        string text = App.Run("pdftotext", "-layout \"" + pdf + "\" -");
        // Runs of spaces are collapsed so that the column widths do not matter.
        text = string.Join(" ", text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        Assert.Contains("1 PRN W123°45.678' S12°34.567'", text);
        // Row 99 still has its default position and no name, which shows that the last row was
        // printed.
        Assert.Contains("99 E000°00.000' N00°00.000'", text);
    }
}
