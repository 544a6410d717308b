/*
 * Covers how the viewer looks for a camera and what it does when it finds none, a wrong one,
 * several, a busy one, or loses the one it had. Each case sets the device list, starts a search
 * through startup, Switch camera or removal, and checks the messages shown against the texts in
 * Exceptions. After a failed search the camera controls must be disabled; after a good one frames
 * must arrive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DirectShowLib;
using Xunit;

namespace LUCY_Viewer.Tests
{
  public class CameraSearchTests : UiTest
  {
    /// <summary>
    /// Two devices that differ only in their last path segment and name; the chosen one is
    /// recognised by its "#2" ending.
    /// </summary>
    const string Cam1 = @"\\?\usb#vid_1a5b&pid_0001&mi_00#1|Camera one";
    const string Cam2 = @"\\?\usb#vid_1a5b&pid_0001&mi_00#2|Camera two";

    static void AssertCameraControlsDisabled(MainForm f)
    {
      Assert.False(Ui.Get<ToolBarButton>(f, "ToolBarZoomPlus").Enabled);
      Assert.False(Ui.Get<ToolStripMenuItem>(f, "menuItemSaveImage").Enabled);
      Assert.False(Ui.Get<ToolStripMenuItem>(f, "menuItemFrameMode").Enabled);
    }

    [Fact]
    public void SearchOutcomes()
    {
      Ui.DefaultSettings();
      // Constructed but not shown, so the search runs inside Show.
      MainForm f = new MainForm();

      // No video device at all
      Ui.Devices();
      Assert.Equal(new List<string> { Exceptions.NoCaptureDevicesException }, Ui.Dialogs(f.Show));
      Assert.Null(f.cam);
      AssertCameraControlsDisabled(f);
      // The zoom and focus keys have no camera to move.
      f.MainForm_KeyPress(null, new KeyPressEventArgs('+'));
      f.MainForm_KeyPress(null, new KeyPressEventArgs('*'));
      f.MainForm_KeyUp(null, new KeyEventArgs(Keys.None));

      // Only another vendor's camera; Camera > Switch camera searches again.
      Ui.Devices(@"\\?\usb#vid_046d&pid_0825&mi_00#1|Other camera");
      Assert.Equal(new List<string> { Exceptions.NoPhx2Attached }, Ui.Dialogs(() => Ui.Click(f, "menuItemSwitchCamera_Click")));
      AssertCameraControlsDisabled(f);

      // Two cameras: the second one chosen runs.
      Ui.Devices(Cam1, Cam2);
      // The handler picks the second listed device, Cam2, and confirms the selector.
      Ui.Dialogs(() => Ui.Click(f, "menuItemSwitchCamera_Click"), d =>
      {
        ((ListBox)d.Controls["listBoxDevices"]).SelectedIndex = 1;
        d.DialogResult = DialogResult.OK;
      });
      Assert.EndsWith("#2", Ui.Get<DsDevice>(f.cam, "device").DevicePath);
      Assert.True(Ui.Until(() => f.cam.getAvgFramerate() > 0, 3000));
      Assert.True(Ui.Get<ToolBarButton>(f, "ToolBarZoomPlus").Enabled);

      // Cancel in the selector leaves the running camera as it was.
      object running = f.cam;
      Assert.Equal(new List<string> { "Choose a camera" }, Ui.Dialogs(() => Ui.Click(f, "menuItemSwitchCamera_Click")));
      Assert.Same(running, f.cam);
      // Frames must still arrive after the cancelled switch, so the old graph kept running.
      Ui.Pump(1200);
      Assert.True(f.cam.getAvgFramerate() > 0);
      f.Close();
    }

    [Fact]
    public void CameraInUseByAnotherProgram()
    {
      MainForm first = Ui.Start();
      MainForm second = new MainForm();
      Assert.Equal(new List<string> { Exceptions.DeviceInUseException }, Ui.Dialogs(second.Show));
      AssertCameraControlsDisabled(second);
      second.Close();
      Assert.True(first.cam.getAvgFramerate() > 0);
      first.Close();
    }

    [Fact]
    public void UnpluggingTheCameraSearchesAgain()
    {
      Ui.Devices(Cam1);
      MainForm f = Ui.Start();
      List<string> seen = Ui.Dialogs(() =>
      {
        Ui.Devices();
        Ui.Until(() => !Ui.Get<ToolBarButton>(f, "ToolBarZoomPlus").Enabled, 4000);
        Ui.Pump(300);
      });
      // Two messages in order: the removal, then the new search finding no device.
      Assert.Equal(new List<string> { Exceptions.CameraRemovedException, Exceptions.NoCaptureDevicesException }, seen);
      AssertCameraControlsDisabled(f);
      f.Close();
    }
  }
}
