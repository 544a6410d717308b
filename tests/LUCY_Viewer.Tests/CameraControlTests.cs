/*
 * Drives the viewer's key handlers and menu items directly and checks what reaches the camera.
 * Zoom and focus are read back from the camera's IAMCameraControl, so a held key must move the
 * value and a key-up must stop it. Autofocus is checked on the camera and on the toolbar and menu
 * state that should mirror it. Key codes are read back through the capture filter's
 * IKsPropertySet, using the camera's own property set and key id.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectShowCamera;
using DirectShowLib;
using Xunit;

namespace LUCY_Viewer.Tests
{
  public class CameraControlTests : UiTest
  {
    static int Control(MainForm f, CameraControlProperty property)
    {
      int value;
      CameraControlFlags flags;
      Ui.Get<IAMCameraControl>(f.cam, "cameraControl").Get(property, out value, out flags);
      return value;
    }

    /// <summary>Holds a key for a while, as KeyPress repeats it, then releases it.</summary>
    static void Hold(MainForm f, char key)
    {
      for (int i = 0; i < 5; i++)
      {
        f.MainForm_KeyPress(null, new KeyPressEventArgs(key));
        Ui.Pump(60);
      }
      // The release carries Keys.None, so stopping the zoom or focus movement must not depend on
      // which key comes up.
      f.MainForm_KeyUp(null, new KeyEventArgs(Keys.None));
    }

    [Fact]
    public void ZoomMovesWhileAKeyIsHeldAndStopsOnRelease()
    {
      MainForm f = Ui.Start();
      int start = Control(f, CameraControlProperty.Zoom);
      Hold(f, '+');
      int zoomed = Control(f, CameraControlProperty.Zoom);
      Assert.True(zoomed > start, start + " -> " + zoomed);
      Ui.Pump(200);
      // An equal value after a further wait shows the movement ended at the key-up and did not
      // carry on.
      Assert.Equal(zoomed, Control(f, CameraControlProperty.Zoom));
      Hold(f, '-');
      Assert.True(Control(f, CameraControlProperty.Zoom) < zoomed);
    }

    [Fact]
    public void AutofocusIsShownAndEndedByAManualFocusStep()
    {
      MainForm f = Ui.Start();
      ToolBarButton af = Ui.Get<ToolBarButton>(f, "ToolBarAutoFocus");
      f.MainForm_KeyPress(null, new KeyPressEventArgs('a'));
      Assert.True(f.cam.getFocus_Auto());
      Assert.True(af.Pushed && Ui.Get<ToolStripMenuItem>(f, "menuItemFocusAutofocus").Checked);

      int start = Control(f, CameraControlProperty.Focus);
      // Holding '/' must lower focus and, as a manual step, clear autofocus and release the
      // toolbar button.
      Hold(f, '/');
      Assert.True(Control(f, CameraControlProperty.Focus) < start);
      Assert.False(f.cam.getFocus_Auto());
      Assert.False(af.Pushed);
      int stopped = Control(f, CameraControlProperty.Focus);
      Ui.Pump(200);
      Assert.Equal(stopped, Control(f, CameraControlProperty.Focus));
    }

    static int LastKey(MainForm f)
    {
      IKsPropertySet ks = Ui.Get<IBaseFilter>(f.cam, "capFilter") as IKsPropertySet;
      IntPtr data = Marshal.AllocCoTaskMem(4);
      int returned;
      // Reads one 4-byte int, the last key the camera got; the HRESULT and returned byte count are
      // not checked.
      ks.Get(Camera.PropertySet, Camera.PropertyKey, IntPtr.Zero, 0, data, 4, out returned);
      int key = Marshal.ReadInt32(data);
      Marshal.FreeCoTaskMem(data);
      return key;
    }

    [Fact]
    public void KeysReachTheCamera()
    {
      MainForm f = Ui.Start();
      Ui.Click(f, "MainForm_KeyDown", new KeyEventArgs(Keys.Left));
      Assert.Equal((int)DirectShowCam.SendKeyMsg.KEY_LEFT, LastKey(f));
      Ui.Click(f, "toolStripMenuItemStoreToSD_Click");
      Assert.Equal((int)DirectShowCam.SendKeyMsg.KEY_STOREIMAGE, LastKey(f));

      // The camera's menu window opens and closes with each click; its buttons send the keys.
      Ui.Click(f, "toolStripMenuItemMenu_Click");
      // The menu form is held in a MainForm field; after the second click that field reads null.
      FormMenu menu = Ui.Get<FormMenu>(f, "formMenu");
      Assert.True(menu.Visible);
      Ui.Get<Button>(menu, "buttonUp").PerformClick();
      Assert.Equal((int)DirectShowCam.SendKeyMsg.KEY_UP, LastKey(f));
      Ui.Click(f, "toolStripMenuItemMenu_Click");
      Assert.Null(Ui.Get<FormMenu>(f, "formMenu"));
    }
  }
}
