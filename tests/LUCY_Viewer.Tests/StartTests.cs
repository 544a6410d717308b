using System;
using System.Drawing;
using System.Windows.Forms;
using LUCY_Viewer.Properties;
using Xunit;

namespace LUCY_Viewer.Tests
{
  public class StartTests : UiTest
  {
    [Fact]
    public void StartShowsTheCameraInFitMode()
    {
      MainForm f = Ui.Start();
      Assert.True(Ui.Until(() => f.cam.getAvgFramerate() > 15, 3000), "fps " + f.cam.getAvgFramerate());
      Assert.Equal(640, f.cam.CurrWidth);
      Assert.Equal(480, f.cam.CurrHeight);
      Assert.True(Ui.Get<ToolStripMenuItem>(f, "menuItemFit").Checked);
      Assert.True(Ui.Get<ToolBarButton>(f, "ToolBarZoomPlus").Enabled);
      Ui.Pump(300);
      Assert.EndsWith(" fps", Ui.Get<Label>(f, "labelFramerate").Text);
      Assert.NotEqual("0 fps", Ui.Get<Label>(f, "labelFramerate").Text);
      f.Close();
    }

    [Fact]
    public void ViewModesLayOutThePicture()
    {
      MainForm f = Ui.Start();
      f.ClientSize = new Size(600, 420);
      Ui.Pump(100);
      PictureBox image = Ui.Get<PictureBox>(f, "image");
      VScrollBar v = Ui.Get<VScrollBar>(f, "vScrollBar");
      HScrollBar h = Ui.Get<HScrollBar>(f, "hScrollBar");
      int bars = Ui.Get<ToolBar>(f, "ToolBar").Height + Ui.Get<MenuStrip>(f, "menuStrip1").Height;
      int w = f.ClientSize.Width, free = f.ClientSize.Height - bars;

      // Left corner: the picture 1:1, scroll bars where the window is smaller, shifted by the bars.
      f.WindowFit(MainForm.PositionMode.LeftCorner);
      Assert.Equal(new Size(640, 480), image.Size);
      Assert.True(v.Visible && h.Visible);
      h.Value = 30;
      Assert.Equal(-30, image.Left);

      // Fit: the whole picture, centred, its aspect kept.
      f.WindowFit(MainForm.PositionMode.Fit);
      Assert.False(v.Visible || h.Visible);
      Assert.Equal(free, image.Height);
      Assert.Equal(free * 640 / 480, image.Width);
      Assert.Equal(w / 2 - image.Width / 2, image.Left);

      // Fit width: as wide as the window less the vertical bar, which scrolls the taller picture.
      f.WindowFit(MainForm.PositionMode.FitWidth);
      Assert.True(v.Visible);
      Assert.Equal(w - v.Width, image.Width);
      Assert.Equal(image.Width * 480 / 640, image.Height);

      // A window wider than tall: Fit goes by the height, Fit width needs no bar once the picture fits.
      f.ClientSize = new Size(900, 400);
      f.WindowFit(MainForm.PositionMode.Fit);
      Assert.Equal(f.ClientSize.Height - bars, image.Height);
      f.Close();
    }

    [Fact]
    public void SettingsAreSavedOnCloseAndUsedOnTheNextStart()
    {
      MainForm f = Ui.Start();
      Ui.Click(f, "menuItemRelative_Click");
      Ui.Click(f, "menuItemShowToolbar_Click");
      Ui.Click(f, "menuItemShowFrame_Click");
      f.Size = new Size(720, 560);
      f.Close();

      Settings.Default.Reload();
      MainForm g = Ui.Start(false);
      Assert.True(Ui.Get<ToolStripMenuItem>(g, "menuItemRelative").Checked);
      Assert.False(Ui.Get<ToolStripMenuItem>(g, "menuItemFit").Checked);
      Assert.False(Ui.Get<ToolBar>(g, "ToolBar").Visible);
      Assert.False(Ui.Get<Label>(g, "labelFramerate").Visible);
      Assert.Equal(new Size(720, 560), g.Size);
      g.Close();
    }
  }
}
