/*
 * Checks saving snapshots and laying out printouts. Snapshots in JPEG and BMP must come out 640 x
 * 480 and upright, and each save but a cancelled one advances SaveImageCount in Settings. Print
 * layout is measured by running the print dialog's page handler on a bitmap and taking the box of
 * its non-white pixels. The custom size field and the case of no printer are checked on their own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using LUCY_Viewer.Properties;
using Xunit;

namespace LUCY_Viewer.Tests
{
  public class SnapshotPrintTests : UiTest
  {
    static bool White(Color c)
    {
      // Each channel above 200 counts as white, so JPEG noise around white areas still passes.
      return c.R > 200 && c.G > 200 && c.B > 200;
    }

    [Fact]
    public void SnapshotIsSavedUprightAndTheCounterAdvances()
    {
      MainForm f = Ui.Start();
      string dir = Path.Combine(Path.GetTempPath(), "lucy-snapshots");
      if (Directory.Exists(dir)) { Directory.Delete(dir, true); }
      Directory.CreateDirectory(dir);
      int count = Settings.Default.SaveImageCount;

      Ui.Dialogs(() => Ui.Click(f, "menuItemSaveImage_Click"), Ui.SaveAs(Path.Combine(dir, "a.jpg"), 0));
      Ui.Dialogs(() => Ui.Click(f, "menuItemSaveImage_Click"), Ui.SaveAs(Path.Combine(dir, "b.bmp"), 1));
      Ui.Dialogs(() => Ui.Click(f, "menuItemSaveImage_Click"), Ui.SaveAs(Path.Combine(dir, "c.JPG"), 0));
      Assert.Equal(count + 3, Settings.Default.SaveImageCount);
      foreach (string file in new string[] { "a.jpg", "b.bmp", "c.JPG" })
      {
        using (Bitmap saved = new Bitmap(Path.Combine(dir, file)))
        {
          Assert.Equal(new Size(640, 480), saved.Size);
          // The camera's white arrow points at the top.
          Assert.True(White(saved.GetPixel(320, 30)), file);
          // 449 mirrors 30 about the 480-pixel height, so an image saved upside down would put the
          // white point here instead.
          Assert.False(White(saved.GetPixel(320, 449)), file);
        }
      }

      // Cancel writes nothing and keeps the counter.
      Ui.Dialogs(() => Ui.Click(f, "menuItemSaveImage_Click"));
      Assert.Equal(3, Directory.GetFiles(dir).Length);
      Assert.Equal(count + 3, Settings.Default.SaveImageCount);
    }

    /// <summary>Where the dialog puts a 400 x 300 picture on a page with these margins.</summary>
    static Rectangle Printed(PicturePrintDialog dialog, Rectangle margins)
    {
      // The page reaches 100 pixels past the margin box, 850 x 1100 for the portrait margins, so a
      // picture placed beyond the margins still shows in the measured box.
      using (Bitmap page = new Bitmap(margins.Right + 100, margins.Bottom + 100))
      using (Graphics g = Graphics.FromImage(page))
      {
        g.Clear(Color.White);
        PrintPageEventArgs e = new PrintPageEventArgs(g, margins, new Rectangle(0, 0, page.Width, page.Height), new PageSettings());
        // The page handler is private, so it is reached by reflection and given a null sender.
        typeof(PicturePrintDialog).GetMethod("printDocument_PrintPage", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
          .Invoke(dialog, new object[] { null, e });
        Rectangle r = Rectangle.Empty;
        for (int y = 0; y < page.Height; y++)
        {
          for (int x = 0; x < page.Width; x++)
          {
            if (White(page.GetPixel(x, y))) { continue; }
            r = r.IsEmpty ? new Rectangle(x, y, 1, 1) : Rectangle.Union(r, new Rectangle(x, y, 1, 1));
          }
        }
        return r;
      }
    }

    static void AssertNear(Rectangle expected, Rectangle actual)
    {
      // Each edge may be one pixel off, since placement rounds fractional sizes.
      Assert.True(Math.Abs(expected.X - actual.X) <= 1 && Math.Abs(expected.Y - actual.Y) <= 1 &&
                  Math.Abs(expected.Right - actual.Right) <= 1 && Math.Abs(expected.Bottom - actual.Bottom) <= 1,
                  "expected " + expected + ", printed " + actual);
    }

    [Fact]
    public void PrintLayoutFollowsSizeAndAlignment()
    {
      Bitmap picture = new Bitmap(400, 300);
      using (Graphics g = Graphics.FromImage(picture)) { g.Clear(Color.DarkBlue); }
      PicturePrintDialog dialog = new PicturePrintDialog(picture);
      dialog.Show();
      // The picture is fitted to the margin box and then scaled: portrait 650 x 900 fits 400 x 300
      // as 650 x 487.5, half is 325 x 243.75, centred at x 100 + (650 - 325) / 2 = 262.5 and y 100
      // + (900 - 243.75) / 2 = 428; landscape fits as 866.7 x 650, half 433 x 325.
      Rectangle portrait = new Rectangle(100, 100, 650, 900), landscape = new Rectangle(100, 100, 900, 650);

      // 50 % in the middle: half the margin box's shorter side, centred
      AssertNear(new Rectangle(262, 428, 325, 243), Printed(dialog, portrait));
      AssertNear(new Rectangle(333, 262, 433, 325), Printed(dialog, landscape));

      Ui.Get<RadioButton>(dialog, "radioButton25p").Checked = true;
      // 25 % of 650 x 487.5 is 162.5 x 121.9, centred at 344, 489.
      AssertNear(new Rectangle(344, 489, 162, 121), Printed(dialog, portrait));

      // Custom 80 applied with Enter, bottom right against the far margins
      TextBox custom = Ui.Get<TextBox>(dialog, "textBoxCustom");
      custom.Text = "80";
      Ui.Click(dialog, "textBoxCustom_KeyPress", new KeyPressEventArgs('\r'));
      Ui.Get<RadioButton>(dialog, "radioButtonDownRight").Checked = true;
      // 80 % gives 520 x 390, with its right and bottom edges on the margins at 750 and 1000.
      AssertNear(new Rectangle(230, 610, 520, 390), Printed(dialog, portrait));
      dialog.Close();
    }

    [Fact]
    public void CustomSizeTakesOnly1To100()
    {
      PicturePrintDialog dialog = new PicturePrintDialog(new Bitmap(40, 30));
      TextBox custom = Ui.Get<TextBox>(dialog, "textBoxCustom");
      KeyPressEventArgs letter = new KeyPressEventArgs('x');
      Ui.Click(dialog, "textBoxCustom_KeyPress", letter);
      Assert.True(letter.Handled);
      custom.Text = "75";
      // 101 is refused and the field returns to the last accepted text; 0 leaves it empty.
      custom.Text = "101";
      Assert.Equal("75", custom.Text);
      custom.Text = "0";
      Assert.Equal("", custom.Text);
      dialog.Dispose();
    }

    [Fact]
    public void PrintWithoutPrinterWarns()
    {
      // A CUPS server that is not there: no printer installed. The print system reads it on a new thread.
      List<string> seen = null;
      string server = Environment.GetEnvironmentVariable("CUPS_SERVER");
      Environment.SetEnvironmentVariable("CUPS_SERVER", "/nonexistent/cups.sock");
      Thread t = new Thread(() =>
      {
        MainForm f = Ui.Start();
        seen = Ui.Dialogs(() => Ui.Click(f, "menuItemPrint_Click"));
        f.Close();
      });
      t.Start();
      t.Join();
      // Restored after Join so later tests see the old server; if it was unset, null removes the
      // variable again.
      Environment.SetEnvironmentVariable("CUPS_SERVER", server);
      Assert.Equal(new List<string> { "No printer is installed." }, seen);
    }
  }
}
