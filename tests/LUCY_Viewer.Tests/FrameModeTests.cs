/*
 * Checks the Frame mode menu, which groups the camera's modes by size with their frame rates as
 * sub-items, and the decoder menu. Picking a size or a rate must change the camera's current mode
 * and move the check mark, the choice must survive a restart through Settings, and a decoder that
 * is not installed must fall back to the normal one.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LUCY_Viewer.Properties;
using Xunit;

namespace LUCY_Viewer.Tests
{
  public class FrameModeTests : UiTest
  {
    [Fact]
    public void FrameModesFromTheMenuSwitchTheCamera()
    {
      MainForm f = Ui.Start();
      ToolStripMenuItem modes = Ui.Get<ToolStripMenuItem>(f, "menuItemFrameMode");
      List<string> sizes = new List<string>();
      foreach (ToolStripItem item in modes.DropDownItems) { sizes.Add(item.Text); }
      Assert.Equal(new List<string> { "640 x 480", "320 x 240", "1280 x 960" }, sizes);
      ToolStripMenuItem vga = (ToolStripMenuItem)modes.DropDownItems[0];
      ToolStripMenuItem qvga = (ToolStripMenuItem)modes.DropDownItems[1];
      Assert.Equal(3, vga.DropDownItems.Count);
      Assert.True(((ToolStripMenuItem)vga.DropDownItems[0]).Checked);

      // A size with one rate
      qvga.PerformClick();
      Assert.Equal(320, f.cam.CurrWidth);
      Assert.Equal(240, f.cam.CurrHeight);
      Assert.True(qvga.Checked);
      Assert.False(((ToolStripMenuItem)vga.DropDownItems[0]).Checked);

      // A rate of a size with several
      ToolStripMenuItem fps15 = (ToolStripMenuItem)vga.DropDownItems[1];
      fps15.PerformClick();
      Assert.Equal(640, f.cam.CurrWidth);
      // AvgTimePerFrame is in 100 ns units: 666666 is about 66.7 ms a frame, 15 frames per second,
      // hence the 12 to 17 range below.
      Assert.Equal(666666, f.cam.CurrAvgTimePerFrame);
      Assert.True(fps15.Checked && !qvga.Checked);
      Ui.Pump(1500);
      Assert.InRange(f.cam.getAvgFramerate(), 12, 17);

      // The mode is kept for the next start.
      f.Close();
      // Reload reads the stored settings back, so the second form starts from what the first one
      // kept.
      Settings.Default.Reload();
      MainForm g = Ui.Start(false);
      Assert.Equal(666666, g.cam.CurrAvgTimePerFrame);
    }

    [Fact]
    public void DecoderMenuAndFallbackToNormal()
    {
      MainForm f = Ui.Start();
      ToolStripMenuItem decoders = Ui.Get<ToolStripMenuItem>(f, "mJPEGDecToolStripMenuItem");
      Assert.False(decoders.Available);
      // Ctrl+Shift+M shows the decoder menu and pressing it again hides it.
      KeyEventArgs ctrlShiftM = new KeyEventArgs(Keys.M | Keys.Control | Keys.Shift);
      Ui.Click(f, "MainForm_KeyDown", ctrlShiftM);
      Assert.True(decoders.Available);
      Ui.Click(f, "MainForm_KeyDown", ctrlShiftM);
      Assert.False(decoders.Available);

      // FFdshow is not installed: the graph is built with the normal decoder, and the menu says so.
      Ui.Click(f, "fFdshowToolStripMenuItem_Click");
      Assert.True(Ui.Get<ToolStripMenuItem>(f, "normalToolStripMenuItem").Checked);
      Assert.False(Ui.Get<ToolStripMenuItem>(f, "fFdshowToolStripMenuItem").Checked);
      Assert.True(Ui.Until(() => f.cam.getAvgFramerate() > 10, 3000));
    }
  }
}
