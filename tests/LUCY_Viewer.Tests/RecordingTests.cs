/*
 * Records through the Record menu item and then parses the AVI file it wrote. While recording,
 * Record stays checked, Save image is disabled and the preview keeps its frame rate. The file must
 * be RIFF AVI with an MJPG stream of 640 x 480, and its frame count is matched three ways.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace LUCY_Viewer.Tests
{
  public class RecordingTests : UiTest
  {
    [Fact]
    public void RecordingWritesAnMjpegAviWhileThePreviewGoesOn()
    {
      MainForm f = Ui.Start();
      ToolStripMenuItem record = Ui.Get<ToolStripMenuItem>(f, "menuItemRecord");
      ToolStripMenuItem save = Ui.Get<ToolStripMenuItem>(f, "menuItemSaveImage");

      // Cancel in the save dialog leaves Record unchecked.
      Ui.Dialogs(() => Ui.Click(f, "menuItemRecord_Click"));
      Assert.False(record.Checked);
      Assert.True(save.Enabled);

      string file = Path.Combine(Path.GetTempPath(), "lucy-recording.avi");
      File.Delete(file);
      Ui.Dialogs(() => Ui.Click(f, "menuItemRecord_Click"), d =>
      {
        // A dialog with a Save button is handed to Ui.SaveAs with the target file; any other is
        // closed with OK.
        if (Ui.Find<Button>(d, b => b.Text.Contains("Save")) != null) { Ui.SaveAs(file, 0)(d); }
        else { d.DialogResult = DialogResult.OK; }
      });
      Assert.True(record.Checked);
      Assert.False(save.Enabled);
      Ui.Pump(1500);
      Assert.True(f.cam.getAvgFramerate() > 10);
      Ui.Click(f, "menuItemRecord_Click");
      Assert.False(record.Checked);
      Assert.True(save.Enabled);

      byte[] avi = File.ReadAllBytes(file);
      Assert.Equal("RIFF", Encoding.ASCII.GetString(avi, 0, 4));
      Assert.Equal("AVI ", Encoding.ASCII.GetString(avi, 8, 4));
      Assert.Contains("vidsMJPG", Encoding.ASCII.GetString(avi, 0, 300));
      // In the main AVI header, 12 bytes of RIFF, 12 of LIST hdrl and 8 of the avih chunk header
      // put its fields at 32, so total frames sit at 48, width at 64 and height at 68.
      Assert.Equal(640, BitConverter.ToInt32(avi, 64));
      Assert.Equal(480, BitConverter.ToInt32(avi, 68));
      int frames = 0, indexed = 0;
      for (int pos = 12; pos + 8 <= avi.Length; )
      {
        string id = Encoding.ASCII.GetString(avi, pos, 4);
        int size = BitConverter.ToInt32(avi, pos + 4);
        // A LIST is entered rather than skipped: only its 12-byte header is passed, so its inner
        // chunks are walked too.
        if (id == "LIST") { pos += 12; continue; }
        if (id == "00dc")
        {
          frames++;
          using (Bitmap frame = new Bitmap(new MemoryStream(avi, pos + 8, size)))
          {
            Assert.Equal(new Size(640, 480), frame.Size);
          }
        }
        if (id == "idx1") { indexed = size / 16; }
        // Chunks are padded to an even size: a 4097-byte frame moves pos by 8 + 4097 + 1 = 4106.
        pos += 8 + size + size % 2;
      }
      // About 1.5 seconds at 30 frames per second
      Assert.InRange(frames, 20, 70);
      Assert.Equal(frames, indexed);
      Assert.Equal(frames, BitConverter.ToInt32(avi, 48));
    }
  }
}
