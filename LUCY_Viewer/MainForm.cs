/*
 * Main window of a camera viewer: it finds a USB video device whose vendor id equals VID, builds a
 * DirectShowCam around it and lays out the picture box the video is rendered into. MainForm_Load
 * restores the saved window, layout and decoder settings and then calls build, which tears down
 * any previous camera, creates a new one, enables matching controls through AdjustGUItoCamera and
 * starts rendering. RefreshPosition recomputes image size, position and scroll bars from PS
 * whenever the window, scroll bars, toolbar or frame mode change, then has the camera resize its
 * video window. Toolbar, menu and key handlers run zoom and focus as press-and-hold motions that
 * ToolBar_MouseUp stops, and FormClosing writes the state back to Settings.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Resources;
using System.Threading;
using DirectShowLib;
using DirectShowCamera;
using LUCY_Viewer.Properties;

namespace LUCY_Viewer
{
  public class MainForm : Form
  {
    public enum PositionMode { LeftCorner, Fit, FitWidth };
    /// <summary>
    /// Current layout of the video inside the client area; read by RefreshPosition, changed through
    /// WindowFit, and stored as an int in Settings on close.
    /// </summary>
    PositionMode PS = PositionMode.Fit;
    public enum FindDevices { All, BelritoElectronics };

    private FormMenu formMenu = null;

    /// <summary>
    /// Fine focus step used by right-click, keyboard and menu focus; a left press on the toolbar
    /// uses the camera's maximum relative step instead.
    /// </summary>
    private const int FOCUS_MIN = 8;

    /// <summary>
    /// USB vendor id a capture device must carry to be picked by FindCaptureDevice.
    /// </summary>
    private const int VID = 0x1A5B, PID = 0x0000;

    /// <summary>
    /// The open camera, or null when there is none. Many handlers check it; others rely on their
    /// controls being disabled by DisableCameraRelatedControls while it is null.
    /// </summary>
    public DirectShowCam cam = null;
    private DirectShowCam.Language CurrentLanguage = DirectShowCam.Language.English;

    // Preferred MJPEG-Decoder:
    DirectShowCam.PreferredMJPEGDec curr_pref;

    /// <summary>
    /// Track Ctrl and then Shift within one key sequence for the Ctrl+Shift+M shortcut in
    /// MainForm_KeyDown; MainForm_KeyUp clears both.
    /// </summary>
    bool strg_pressed_=false, shift_pressed_=false;
    /// <summary>
    /// Flips on each timerRecord tick to choose the next record icon.
    /// </summary>
    private bool toggle_record_tick = true;

    /// <summary>
    /// Set when a zoom motion starts and cleared by ToolBar_MouseUp; it tells the release handler
    /// what to stop and keeps key autorepeat from restarting a running motion.
    /// </summary>
    bool zoom_plus_checked = false;
    bool zoom_minus_checked = false;

    /// <summary>
    /// Same role as the zoom flags, for focus motions.
    /// </summary>
    bool focus_minus_checked = false;
    bool focus_plus_checked = false;

    private System.ComponentModel.IContainer components;

    private static System.ComponentModel.ComponentResourceManager resources =
           new System.ComponentModel.ComponentResourceManager(typeof(LUCY_Viewer.Exceptions));


    public MainForm()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Adjust the Form width to the size of the Toolbar
    /// This means, if the user changes the language, the size of the button-text is different
    /// - we have to adjust the size in that case
    /// </summary>
    private void findMinimumSize(int add_y)
    {
      int last_toolbar_Button_idx = ToolBar.Buttons.Count - 1;


      // Width
      int rect_x_snd = ToolBar.Buttons[last_toolbar_Button_idx].Rectangle.X +
                       ToolBar.Buttons[last_toolbar_Button_idx].Rectangle.Width;
      // The right edge of the last toolbar button is the minimum client width; adding the
      // outer-minus-client width turns it into a form width. Example: button at X 300 with width
      // 40 and a form 16 px wider than its client area gives 356.
      int min_width  = rect_x_snd + Size.Width - this.ClientRectangle.Width;

      // Hight
      int min_height = Size.Height - this.ClientRectangle.Height +
                      (ToolBar.Height + menuStrip1.Height)+add_y;

      // The minimum height leaves room for the window frame, toolbar, menu strip and add_y extra
      // pixels, which MainForm_Load passes as the grip panel height.
      this.MinimumSize = new Size(min_width, min_height);
    }


    #region Form-events
    /// <summary>
    /// Any size change re-runs the layout; RefreshPosition returns at once while no camera exists.
    /// </summary>
    private void MainForm_Resize(object sender, EventArgs e)
    {
      RefreshPosition();
    }

    private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Everything the next MainForm_Load and build read back is saved here; the video mode is
      // written only while a camera is open, so the earlier stored mode survives a session without
      // one.
      Settings.Default.MainFormState = this.WindowState;
      Settings.Default.MainFormSize  = this.Size;
      if (cam != null)
      {
        Settings.Default.videoWidth  = cam.CurrWidth;
        Settings.Default.videoHeight = cam.CurrHeight;
        Settings.Default.videoAvgTimePerFrame = cam.CurrAvgTimePerFrame;
      }
      Settings.Default.ShowFramerate    = menuItemShowFrame.Checked;

      Settings.Default.PreferredMJPEGDec = (int)curr_pref;

      Settings.Default.videoWindowPosition = (int)PS;
      Settings.Default.MainLanguage = (int)CurrentLanguage;
      // The directory part of the snapshot dialog's file name becomes the start folder of both
      // save dialogs at the next start.
      if (saveFileDialog.FileName != "")
      {
        Settings.Default.SnapshotSavePath = Path.GetDirectoryName(saveFileDialog.FileName);
      }
      Settings.Default.Save();
    }

    private void MainForm_Move(object sender, EventArgs e)
    {
      RefreshPosition();
    }

    private void MainForm_Load(object sender, EventArgs e)
    {
      // Adjust form
      ToolBar.Visible      = Settings.Default.ShowToolbar;
      // Toolbar visibility is settled before RefreshPosition, which leaves out the toolbar height
      // when it is hidden.
      menuItemShowToolbar.Checked = ToolBar.Visible;
       
      // The grip panel height is the extra room below toolbar and menu; the maximum size is the
      // primary screen's working area.
      findMinimumSize(panelGray.Height);
      this.MaximumSize = new Size(Screen.PrimaryScreen.WorkingArea.Size.Width, Screen.PrimaryScreen.WorkingArea.Size.Height);

      // Set form size
      Size = Settings.Default.MainFormSize;
      // The window passes through Minimized before the saved state is assigned, so the saved state
      // is always applied as a change.
      WindowState = FormWindowState.Minimized;
      WindowState = Settings.Default.MainFormState;

      // Initial video window-position
      PS = (PositionMode)Settings.Default.videoWindowPosition;
      // Calling the menu handler routes the saved mode through WindowFit so the check marks match
      // PS; a stored value outside the enum matches no branch and PS keeps it.
      if (PS == PositionMode.Fit)
        menuItemFit_Click(null, null);
      else if (PS == PositionMode.LeftCorner)
        menuItemRelative_Click(null, null);
      else if (PS == PositionMode.FitWidth) menuItemFitWidth_Click(null, null);

      // Initial directories of the save dialogs
      string saveImageLocation, saveVideoLocation;
      // An empty stored path means the user's Pictures and Videos folders; otherwise both dialogs
      // start in the saved snapshot folder.
      if (Settings.Default.SnapshotSavePath == "")
      {
        saveImageLocation = System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        saveVideoLocation = System.Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
        saveFileDialog.InitialDirectory    = saveImageLocation;
        saveAviFileDialog.InitialDirectory = saveVideoLocation;
      }
      else
      {
        saveFileDialog.InitialDirectory    = Settings.Default.SnapshotSavePath;
        saveAviFileDialog.InitialDirectory = Settings.Default.SnapshotSavePath;
      }

      // Read preferred mjpeg-unpacker from settings
      curr_pref = (DirectShowCam.PreferredMJPEGDec) Settings.Default.PreferredMJPEGDec;
      if (curr_pref == DirectShowCam.PreferredMJPEGDec.Auto)
      {
        // It's not good to start with "Auto" - On my laptop it took 10% of the Cpu-Time 
        // (in a spying - mode - benchmark with all spy-attributes switched on)
        curr_pref = DirectShowCam.PreferredMJPEGDec.Morgan;
      }
      // Menu items are looked up by the enum's integer value, so the decoder submenu order
      // (Normal, Morgan, PIC, FFdshow, MainConcept) must match the enum order.
      ToolStripMenuItem mi = (ToolStripMenuItem)mJPEGDecToolStripMenuItem.DropDownItems[(int)curr_pref];
      mi.Checked = true;

      // One assignment chain keeps the menu check and the label visibility equal.
      menuItemShowFrame.Checked = labelFramerate.Visible = Settings.Default.ShowFramerate;

      // Controls start disabled; build re-enables those the found camera supports, and on any
      // failure they stay off.
      DisableCameraRelatedControls();
      build(FindDevices.BelritoElectronics);
      RefreshPosition();
    }
    #endregion

    #region Zoom, Focus, Scroll ...

    /// <summary>
    /// Lays out the image control for PS and the current video size; each mode sets the image
    /// bounds and scroll bars, then the camera resizes its video window to match.
    /// </summary>
    private void RefreshPosition()
    {
      if (cam == null) { return; }

      int hei, wid, tool_bar_height;
      // Toolbar and menu strip sit at the top of the client area; the free video height is
      // ClientRectangle.Height minus their heights.
      if (ToolBar.Visible) { tool_bar_height = ToolBar.Height; } else { tool_bar_height = 0; }

      switch (PS)
      {
        #region LeftCorner
        case PositionMode.LeftCorner:
          image.Width = cam.CurrWidth;
          image.Height = cam.CurrHeight;

          // The vertical bar is decided using the horizontal bar's state from the previous call,
          // and the horizontal bar then uses the new vertical state. Example: 640x480 video,
          // 800x520 client, 50 px of bars, no horizontal bar: 480 >= 470 shows the vertical bar,
          // and 640 >= 800 minus the bar width is false, so no horizontal bar.
          vScrollBar.Visible = hScrollBar.Visible ? (cam.CurrHeight >= this.ClientRectangle.Height - (tool_bar_height + menuStrip1.Height+hScrollBar.Height)) :
                                                    (cam.CurrHeight >= this.ClientRectangle.Height - (tool_bar_height + menuStrip1.Height));
          // wid and hei are the visible video width and height left after the bars take their
          // space.
          wid = vScrollBar.Visible ? (this.ClientRectangle.Width - vScrollBar.Width) : (this.ClientRectangle.Width);

          hScrollBar.Visible = vScrollBar.Visible ? (cam.CurrWidth >= this.ClientRectangle.Width - vScrollBar.Width) :
                                                    (cam.CurrWidth >= this.ClientRectangle.Width);
          hei = hScrollBar.Visible ? (this.ClientRectangle.Height - (tool_bar_height + menuStrip1.Height)-hScrollBar.Height) :
                                     (this.ClientRectangle.Height - (tool_bar_height + menuStrip1.Height));

          // The scroll range in pixels is the full video size.
          if (vScrollBar.Visible) { vScrollBar.Maximum = cam.CurrHeight; }
          if (hScrollBar.Visible) { hScrollBar.Maximum = cam.CurrWidth; }

          // bring scroll-bars to correct range
          if (vScrollBar.Value > vScrollBar.Maximum - vScrollBar.LargeChange + 1) { vScrollBar.Value = vScrollBar.Maximum - vScrollBar.LargeChange + 1; }
          // A Windows Forms scroll bar can reach only Maximum - LargeChange + 1 by user input, so
          // a value left beyond that after a resize is pulled back to it.
          if (hScrollBar.Value > hScrollBar.Maximum - hScrollBar.LargeChange + 1) { hScrollBar.Value = hScrollBar.Maximum - hScrollBar.LargeChange + 1; }

          // A video at least as wide as the view scrolls with hScrollBar.Value; a narrower one is
          // centred. Example: wid 800 and width 640 give Left 80.
          if (cam.CurrWidth >= wid) { image.Left = -hScrollBar.Value; } else { image.Left = (wid - cam.CurrWidth) / 2; }
          // Vertically the image starts right below the bars and scrolls, or is centred in the
          // area under them.
          if (cam.CurrHeight >= hei)
          {
            image.Top =  tool_bar_height + menuStrip1.Height - vScrollBar.Value ;
          }
          else
          {
            image.Top = (this.ClientRectangle.Height + (tool_bar_height+menuStrip1.Height) - cam.CurrHeight) / 2;
          }

          // In a very small window hei or wid can go negative, and a negative LargeChange throws
          // ArgumentOutOfRangeException; the catch then gives the vertical bar a minimal 0..1
          // range.
          try
          {
            vScrollBar.Top = tool_bar_height + menuStrip1.Height;
            vScrollBar.Left = this.ClientRectangle.Width - vScrollBar.Width;
            vScrollBar.Height = this.ClientRectangle.Height - panelGray.Height - vScrollBar.Top;

            vScrollBar.LargeChange = hei;
            vScrollBar.SmallChange = hei / 8;

            // The horizontal bar sits at the bottom and leaves the corner to panelGray, the resize
            // grip.
            hScrollBar.Top = this.ClientRectangle.Height - panelGray.Height;
            hScrollBar.Left = 0;
            hScrollBar.Width = this.ClientRectangle.Width - panelGray.Width;

            hScrollBar.LargeChange = wid;
            hScrollBar.SmallChange = wid / 8;

            panelGray.Top = hScrollBar.Top;
            panelGray.Left = vScrollBar.Left;

            // The grip is shown whenever either bar is.
            panelGray.Visible = (vScrollBar.Visible || hScrollBar.Visible);
          }
          catch (ArgumentOutOfRangeException){
            vScrollBar.Maximum = 1;
            vScrollBar.Minimum = 0;
            vScrollBar.LargeChange = 1;
            vScrollBar.SmallChange = 1;
          }
          break;
        #endregion
        #region Fit
        case PositionMode.Fit:
          // Comparing client width times video height with video width times free height compares
          // the aspect ratios without division: when smaller, the window is relatively narrower
          // and width limits the image, otherwise height does.
          double size = 1.0;
          if (this.ClientRectangle.Width * cam.CurrHeight < cam.CurrWidth * (this.ClientRectangle.Height - (tool_bar_height + menuStrip1.Height)))
          {
            image.Width = (int)(size * this.ClientRectangle.Width);
            image.Height = (int)((double)image.Width / (double)cam.CurrWidth * (double)cam.CurrHeight);
            image.Left = this.ClientRectangle.Width / 2 - image.Width / 2;
            image.Top = (this.ClientRectangle.Height + tool_bar_height + menuStrip1.Height) / 2 - image.Height / 2;
          }
          else
          {
            // Example: client 800x600, 50 px of bars, 640x480 video: 384000 is not below 352000,
            // so Height 550, Width 550/480*640 = 733, Top (600+50)/2 - 275 = 50, Left 400 - 366 =
            // 34.
            image.Height = (int)(size * (this.ClientRectangle.Height - (tool_bar_height + menuStrip1.Height)));
            image.Width = (int)((double)image.Height / (double)cam.CurrHeight * (double)cam.CurrWidth);
            image.Top = (this.ClientRectangle.Height + tool_bar_height + menuStrip1.Height) / 2 - image.Height / 2;
            image.Left = this.ClientRectangle.Width / 2 - image.Width / 2;
          }

          break;
        #endregion
        #region FitWidth
        case PositionMode.FitWidth:
          // The image fills the client width first; only if that makes it taller than the free
          // area does the vertical bar appear and the width shrink by the bar's width, the height
          // following the video's aspect ratio.
          image.Width = this.ClientRectangle.Width;
          image.Height = (int)((double)image.Width / (double)cam.CurrWidth * (double)cam.CurrHeight);
          hei = this.ClientRectangle.Height - (tool_bar_height + menuStrip1.Height);
          panelGray.Visible = vScrollBar.Visible = image.Height > hei;
          if (vScrollBar.Visible)
          {
            image.Width = this.ClientRectangle.Width - vScrollBar.Width;
            image.Height = (int)((double)image.Width / (double)cam.CurrWidth * (double)cam.CurrHeight);
          }
          try
          {
            vScrollBar.Left = this.ClientRectangle.Width - vScrollBar.Width;
            vScrollBar.Top = tool_bar_height + menuStrip1.Height;
            vScrollBar.Height = this.ClientRectangle.Height - panelGray.Height - (tool_bar_height + menuStrip1.Height);

            // The scroll range here is the scaled image height, not the video height as in
            // LeftCorner.
            vScrollBar.Maximum = image.Height;
            vScrollBar.LargeChange = hei;
            vScrollBar.SmallChange = hei / 8;

            panelGray.Top = vScrollBar.Top + vScrollBar.Height;
            panelGray.Left = vScrollBar.Left;
          }
          catch (ArgumentOutOfRangeException){
            vScrollBar.Maximum = 1;
            vScrollBar.Minimum = 0;
            vScrollBar.LargeChange = 1;
            vScrollBar.SmallChange = 1;
          }
          // bring scroll-bars to correct range
          if (vScrollBar.Value > vScrollBar.Maximum - vScrollBar.LargeChange + 1) { vScrollBar.Value = vScrollBar.Maximum - vScrollBar.LargeChange + 1; }
          // A tall image scrolls from just below the bars; a short one is centred vertically. Both
          // stay flush left.
          if (image.Height > hei)
          {
            image.Left = 0;
            image.Top = tool_bar_height + menuStrip1.Height - vScrollBar.Value;
          }
          else
          {
            image.Left = 0;
            image.Top = (this.ClientRectangle.Height + tool_bar_height + menuStrip1.Height) / 2 - image.Height / 2;
          }
          break;
        #endregion
      }
     
      // The camera is told only after the image control has its final bounds.
      cam.ResizeVideoWindow();

      // The frame-rate label stays at the top right, left of the vertical bar when that is shown.
      labelFramerate.Top = tool_bar_height + menuStrip1.Height;
      labelFramerate.Left = this.ClientRectangle.Width - labelFramerate.Width - (vScrollBar.Visible ? vScrollBar.Width : 0);
    }

    /// <summary>
    /// Scrolling moves the image by re-running the layout with the new Value.
    /// </summary>
    private void hScrollBar_ValueChanged(object sender, EventArgs e)
    {
      RefreshPosition();
    }

    private void vScrollBar_ValueChanged(object sender, EventArgs e)
    {
      RefreshPosition();
    }

    /// <summary>
    /// Unlike Rectangle.Contains, points on the right and bottom edges count as inside.
    /// </summary>
    private bool PointWithinRectangle(Point p, Rectangle rec)
    {
      if (p.X <= (rec.X + rec.Width) &&
          p.X >= rec.X &&
          p.Y <= (rec.Y + rec.Height) &&
          p.Y >= rec.Y)
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// WindowFit hides all three, and RefreshPosition then shows again only what LeftCorner or
    /// FitWidth needs.
    /// </summary>
    private void showScrollBar(bool visible)
    {
      vScrollBar.Visible = visible;
      hScrollBar.Visible = visible;
      panelGray.Visible = visible;
    }

    /// <summary>
    /// Starts a continuous zoom at the camera's maximum relative speed, which runs until
    /// ToolBar_MouseUp sends 0. The flag is set even when relative zoom is unsupported.
    /// </summary>
    private void zoom_plus()
    {
      zoom_plus_checked = true;
      if (cam.ZoomRelativeSupported) { cam.setZoomRelative_Value(cam.getZoomRelative_Max()); }
    }

    /// <summary>
    /// Same as zoom_plus with the speed negated.
    /// </summary>
    private void zoom_minus()
    {
      zoom_minus_checked = true;
      if (cam.ZoomRelativeSupported) { cam.setZoomRelative_Value(-cam.getZoomRelative_Max()); }
    }

    /// <summary>
    /// Focus plus
    /// </summary>
    /// <param name="value">Set a default-focus-step</param>
    private void focus_plus(int value)
    {
      // Any manual focus step clears the autofocus marks in toolbar and menu.
      ToolBarAutoFocus.Pushed = menuItemFocusAutofocus.Checked = false;
      focus_plus_checked = true;
      if (cam.FocusRelativeSupported) { cam.setFocusRelative_Value(value); }
    }

    /// <summary>
    /// Focus minus
    /// </summary>
    /// <param name="value">Set a default-focus-step</param>
    private void focus_minus(int value)
    {
      ToolBarAutoFocus.Pushed = menuItemFocusAutofocus.Checked = false;
      focus_minus_checked = true;
      if (cam.FocusRelativeSupported) { cam.setFocusRelative_Value(-value); }
    }
    #endregion

    #region ToolBar events
    /// <summary>
    /// Zoom and focus buttons are not handled here: they act on press and release in
    /// ToolBar_MouseDown and ToolBar_MouseUp.
    /// </summary>
    private void ToolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
    {
      // screenshot
      if (e.Button == ToolBarScreenshot) { menuItemSaveImage_Click(null, null); }

      // record
      if (e.Button == ToolBarRecord) { menuItemRecord_Click(null, null); }

      // autofocus
      if (e.Button == ToolBarAutoFocus) { menuItemAutofocus_Click(null, null); }

      // menu
      if (e.Button == toolBarMenu) { toolStripMenuItemMenu_Click(null, null); }
    }

    private void ToolBar_MouseDown(object sender, MouseEventArgs e)
    {
      // The toolbar reports only clicks per button, so presses are matched by hand against each
      // button's Rectangle; disabled buttons are skipped.
      if (e.Button == MouseButtons.Left)
      {
        if (PointWithinRectangle(e.Location, ToolBarZoomPlus.Rectangle) && ToolBarZoomPlus.Enabled)
        {
          // zoom plus
          zoom_plus();
        }
        if (PointWithinRectangle(e.Location, ToolBarZoomMinus.Rectangle) && ToolBarZoomMinus.Enabled)
        {
          // zoom minus
          zoom_minus();
        }

        // A left press focuses at the camera's maximum relative step.
        if (PointWithinRectangle(e.Location, ToolBarFocusPlus.Rectangle) && ToolBarFocusPlus.Enabled)
        {
          // focus plus
          focus_plus(cam.getFocusRelative_Max());
        }
        if (PointWithinRectangle(e.Location, ToolBarFocusMinus.Rectangle) && ToolBarFocusMinus.Enabled)
        {
          // focus minus
          focus_minus(cam.getFocusRelative_Max());
        }
      }
      else if (e.Button == MouseButtons.Right)
      {
        // A right press moves focus by the fine step FOCUS_MIN and keeps the button drawn pushed
        // until release.
        if (PointWithinRectangle(e.Location, ToolBarFocusPlus.Rectangle) && ToolBarFocusPlus.Enabled)
        {
          // focus plus
          ToolBarAutoFocus.Pushed = false;
          menuItemFocusAutofocus.Checked = false;
          ToolBarFocusPlus.Pushed = true;
          focus_plus(FOCUS_MIN);
        }
        if (PointWithinRectangle(e.Location, ToolBarFocusMinus.Rectangle) && ToolBarFocusMinus.Enabled)
        {
          // focus minus
          ToolBarAutoFocus.Pushed = false;
          menuItemFocusAutofocus.Checked = false;
          ToolBarFocusMinus.Pushed = true;
          focus_minus(FOCUS_MIN);
        }
      }
    }

    private void ToolBar_MouseUp(object sender, MouseEventArgs e)
    {
      // Sending 0 ends the relative motion started by zoom_plus/minus or focus_plus/minus. Key-up,
      // mouse-move and menu mouse-up handlers call this with null arguments, so it must not use
      // its parameters.
      if (zoom_plus_checked || zoom_minus_checked)
      {
        zoom_plus_checked = false;
        zoom_minus_checked = false;
        if (cam.ZoomRelativeSupported) { cam.setZoomRelative_Value(0); }
      }
      else if (focus_plus_checked || focus_minus_checked)
      {
        focus_plus_checked = false;
        focus_minus_checked = false;
        ToolBarFocusPlus.Pushed = false;
        ToolBarFocusMinus.Pushed = false;
        if (cam.FocusRelativeSupported) { cam.setFocusRelative_Value(0); }
      }
    }

    private void ToolBar_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // Dragging off the pressed button ends the motion as a release would.
        if ((zoom_plus_checked && !PointWithinRectangle(e.Location, ToolBarZoomPlus.Rectangle)) ||
            (zoom_minus_checked && !PointWithinRectangle(e.Location, ToolBarZoomMinus.Rectangle)) ||
            (focus_plus_checked && !PointWithinRectangle(e.Location, ToolBarFocusPlus.Rectangle)) ||
            (focus_minus_checked && !PointWithinRectangle(e.Location, ToolBarFocusMinus.Rectangle)))
        {
          ToolBar_MouseUp(null, null);
        }
      }
    }

    #endregion

    #region Frame Rate Tick (30fps)

    /// <summary>
    /// The label text is refreshed on every tick, even while the label is hidden.
    /// </summary>
    private void timerFrameRate_Tick(object sender, EventArgs e)
    {
      if (cam == null) { return; }
      // Set label too average frame rate
      labelFramerate.Text = cam.getAvgFramerate() + " fps";
    }
    #endregion

    #region panelGray move events
    private void panelGray_MouseMove(object sender, MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        // panelGray is the bottom-right grip; e.X and e.Y are relative to it, so the form grows by
        // how far the pointer is past the panel's size. Example: a 17 px panel and the pointer at
        // X 27 widen the form by 10 px.
        this.Width += (e.X - panelGray.Width);
        this.Height += (e.Y - panelGray.Height);
        this.Update();
      }
    }
    #endregion

    #region Form key(board) events
    /// <summary>
    /// Key-events: Plus / minus
    /// </summary>
    public void MainForm_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Without a camera the keys have nothing to move, as the disabled buttons and menus show.
      if (cam == null) { return; }
      // Key autorepeat raises KeyPress again while a key is held; the checked flags keep a running
      // motion from being restarted, and KeyUp ends it.
      switch (e.KeyChar)
      {
        case '+':
          if (!zoom_plus_checked) { zoom_plus(); }
          break;
        case '-':
          if (!zoom_minus_checked) { zoom_minus(); }
          break;

        // Autofocus
        case 'a':
          // This only switches autofocus on; nothing here switches it off.
          menuItemAutofocus_Click(null, null);
          break;
      
        // Focus plus / minus
        case '*':
          if (!focus_plus_checked) { focus_plus(FOCUS_MIN); }
          break;
        case '/':
          if (!focus_minus_checked) { focus_minus(FOCUS_MIN); }
          break;
      }
    }

    /// <summary>
    /// Key-events: Minus / Plus: Reset checked state.  So we don't have to "press twice"
    /// when changing the direction (pressing first 'plus' and then pressing the key 'minus')
    /// </summary>
    public void MainForm_KeyUp(object sender, KeyEventArgs e)
    {
      // Any key release ends a running motion and resets the Ctrl/Shift tracking.
      ToolBar_MouseUp(null, null);
      strg_pressed_=false;
      shift_pressed_=false;
    }

    /// <summary>
    /// Arrow keys would otherwise move focus between controls; marking them as input keys lets
    /// MainForm_KeyDown receive them.
    /// </summary>
    private void MainForm_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.Left:
        case Keys.Right:
        case Keys.Up:
        case Keys.Down:
          e.IsInputKey=true;
          break;
      }
    }

    private void MainForm_KeyDown(object sender, KeyEventArgs e)
    {
      // Send keys to camera
      if (cam != null)
      {
        // M and the arrow keys are forwarded to the camera as key messages.
        switch (e.KeyCode)
        {
          case Keys.M:		cam.sendKey(DirectShowCam.SendKeyMsg.KEY_MENU); break;
          case Keys.Up:		cam.sendKey(DirectShowCam.SendKeyMsg.KEY_UP);	break;
          case Keys.Down:	cam.sendKey(DirectShowCam.SendKeyMsg.KEY_DOWN);	break;
          case Keys.Left:	cam.sendKey(DirectShowCam.SendKeyMsg.KEY_LEFT); break;
          case Keys.Right:	cam.sendKey(DirectShowCam.SendKeyMsg.KEY_RIGHT); break;
        }
      }

      // Ctrl+Shift+M toggles whether the decoder submenu is in the menu; that M is also sent to
      // the camera above.
      if (e.Control) { strg_pressed_=true; }       // strg pressed
      if (strg_pressed_==true && e.Shift) { shift_pressed_ = true; }
      if (strg_pressed_==true && shift_pressed_==true && e.KeyCode == Keys.M)
      {
        mJPEGDecToolStripMenuItem.Available=!mJPEGDecToolStripMenuItem.Available;
      }
    }
    #endregion

    #region Message event
    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        // The video is repainted into the image control's handle with a device context taken from
        // its Graphics; the context is released before the Graphics is disposed.
        case 0x000F: //WM_PAINT
          if (cam != null && cam.windowlctl != null)
          {
            using (Graphics g = image.CreateGraphics())
            {
              IntPtr hdc = g.GetHdc();
              cam.windowlctl.RepaintVideo(image.Handle, hdc);
              g.ReleaseHdc(hdc);
            }
          }
          break;
        // WM_GRAPHNOTIFY is the message on which the camera reports graph events. Removal of the
        // camera is reported as an exception and leads to a fresh device search.
        case DirectShowCam.WM_GRAPHNOTIFY:
          try
          {
            if (cam != null) { cam.HandleGraphEvent(); }
          }
          catch (DirectShowCam.CameraRemovedException e)
          {
            MessageBox.Show(this, e.Message, Exceptions.WarningText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            DisableCameraRelatedControls();
            // After a removal the search runs again, so another matching camera is picked up;
            // without one, build shows its warning and the controls stay off.
            build(FindDevices.BelritoElectronics);

          }
          break;
      }
      // Every message, handled ones included, still reaches the base window procedure.
      base.WndProc(ref m);
    }
    #endregion

    #region Preparing for camera

    /// <summary>
    /// Lists video input devices, keeps those whose USB vendor id equals VID, and returns the only
    /// match directly or the user's choice from DeviceSelector when there are several.
    /// </summary>
    public DsDevice FindCaptureDevice(FindDevices find)
    {
      int device_count = 0;
      DsDevice device_found=null;
      ArrayList devices_found = new ArrayList();
      DsDevice[] systemCamereas = DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice);
      menuItemSwitchCamera.Enabled = true;
          menuItemSwitchCamera.Visible = true;
        toolStripSeparatorSwitchCamera.Visible = true;

      // With no video inputs at all it raises NoCaptureDevicesException, which build handles.
      if (systemCamereas.Length == 0)
      {
        menuItemSwitchCamera.Visible = true;
        toolStripSeparatorSwitchCamera.Visible = true;

        throw new DirectShowCam.NoCaptureDevicesException();
      }

      int vid;
      foreach (DsDevice dev in systemCamereas)
      {
        vid = 0;
        // Only paths containing "usb" are parsed; the four hex digits after "vid_" give the vendor
        // id, so "vid_1a5b" gives 0x1A5B. Other devices keep 0 and never match.
        if (dev.DevicePath.Contains("usb"))
        {
          // Retrieve USB PID
          vid = Convert.ToInt32(dev.DevicePath.Substring(dev.DevicePath.IndexOf("vid_") + 4, 4), 16);
          int pid = Convert.ToInt32(dev.DevicePath.Substring(dev.DevicePath.IndexOf("pid_") + 4, 4), 16);
        }
        if (vid == VID)
        {
          device_count++;
          device_found = dev;
          devices_found.Add(dev);
        }
      }
        // No match raises NoPhx2Attached, and so does FindDevices.All.
        if ((device_count == 0) || (find == FindDevices.All))
        {
          menuItemSwitchCamera.Visible = true;
          toolStripSeparatorSwitchCamera.Visible = true;

          throw new DirectShowCam.NoPhx2Attached();
        }

        // With several matches the dialog decides; build returns without change if SelectedDevice
        // is null.
        if ((device_count > 1))
        {
          menuItemSwitchCamera.Visible = true;
          toolStripSeparatorSwitchCamera.Visible = true;
            // Show a dialog with a list of all found devices
            DeviceSelector DS = new DeviceSelector(devices_found);
            DS.ShowDialog(this);
            return DS.SelectedDevice;
        }
      return device_found;
    }


    /// <summary>
    /// Disables all controlls, which depend on an available device
    /// </summary>
    private void DisableCameraRelatedControls()
    {
      // The frame-mode submenu is emptied too, so AdjustGUItoCamera rebuilds it for each camera.
      showScrollBar(false);

      ToolBarZoomPlus.Enabled    = ToolBarZoomMinus.Enabled  = ToolBarFocusPlus.Enabled =
      ToolBarAutoFocus.Enabled   = ToolBarFocusMinus.Enabled = ToolBarRecord.Enabled  = 
      ToolBarScreenshot.Enabled  = toolBarMenu.Enabled       = menuItemSaveImage.Enabled  = 
      menuItemRecord.Enabled     = menuItemPrint.Enabled     = menuItemZoom.Enabled       = 
      menuItemZoomPlus.Enabled   = menuItemZoomMinus.Enabled = toolStripMenuItemMenu.Enabled =
      toolStripMenuItemStoreToSD.Enabled =
      menuItemFocus.Enabled      = menuItemFocusAutofocus.Enabled = 
      menuItemFocusPlus.Enabled  = menuItemFocusMinus.Enabled = false;
     
      menuItemFrameMode.DropDownItems.Clear();
      menuItemFrameMode.Enabled  = false;
      menuItemPropertyPage.Enabled = false;
    }

    /// <summary>
    /// Opens the device FindCaptureDevice returns and replaces the current camera; each named
    /// failure disables camera controls and shows a warning, any other exception an error.
    /// </summary>
    public void build(MainForm.FindDevices find)
    {
      try
      {
        DsDevice camDevice = FindCaptureDevice(find);
        if (camDevice == null) { return; }
        // Since we are about to delete all controls which were linked to the cam, we got to
        // disable them first (GraphStructure needs them before disable them, thus
        // disabling them ourself):
        DisableCameraRelatedControls();

        // Store the latest resolution to be able to maintain it
        // (Only going to fallback to default resolution if it's not supported by the maybe new camera)
        int width = Settings.Default.videoWidth;
        int height = Settings.Default.videoHeight;
        long avgTimePerFrame = Settings.Default.videoAvgTimePerFrame;

        // An open camera's current mode overrides the stored one, so switching cameras or decoders
        // keeps size and rate. The old graph is stopped, emptied and disposed before the new
        // camera opens the device.
        if (cam != null)
        {
          width = cam.CurrWidth;
          height = cam.CurrHeight;
          avgTimePerFrame = cam.CurrAvgTimePerFrame;

          cam.StopRenderGraph();
          cam.RemoveAllFilter();
          cam.Dispose(); cam = null;
        }

        // curr_pref is passed by ref, so the constructor can change it; the decoder menu handlers
        // read it only after build returns.
        cam = new DirectShowCam(camDevice, this, image, width, height, avgTimePerFrame, ref curr_pref, DirectShowCam.ColorSpaceConvMode.BGR24, this.CurrentLanguage);
        // Controls are enabled from the new camera's capabilities before rendering starts;
        // RefreshPosition then sizes the image for the new mode.
        AdjustGUItoCamera();
        cam.RenderGraph();
        RefreshPosition();

      } 
      catch (DirectShowCam.DeviceInUseException e)
      {
        // A busy device still offers Switch Camera so the user can try again.
        menuItemSwitchCamera.Visible = true;
        toolStripSeparatorSwitchCamera.Visible = true;

        DisableCameraRelatedControls();
        MessageBox.Show(this, e.Message, Exceptions.WarningText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      catch (DirectShowCam.NoCaptureDevicesException e)
      {
        DisableCameraRelatedControls();
        MessageBox.Show(this, e.Message, Exceptions.WarningText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      
      catch (DirectShowCam.NoPhx2Attached e)
      {
        DisableCameraRelatedControls();
        MessageBox.Show(this, e.Message, Exceptions.WarningText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }

      catch (DirectShowCam.NoEMagAttached e)
      {
        DisableCameraRelatedControls();
        MessageBox.Show(this, e.Message, Exceptions.WarningText, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      
      catch (Exception e) 
      {
        DisableCameraRelatedControls();
          MessageBox.Show(this, e.Message, Exceptions.ErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }

    private void normalToolStripMenuItem_Click(object sender, EventArgs e)
    {
      uncheck_all_mjpeg_dec();
      curr_pref = DirectShowCam.PreferredMJPEGDec.Normal;
      build(FindDevices.BelritoElectronics);
      // The new decoder takes effect through the rebuild; the check mark comes from curr_pref
      // after build, which may have changed it.
      ToolStripMenuItem mi = (ToolStripMenuItem)mJPEGDecToolStripMenuItem.DropDownItems[(int)curr_pref];
      mi.Checked = true;
    }

    private void morganToolStripMenuItem_Click(object sender, EventArgs e)
    {
      uncheck_all_mjpeg_dec();
      curr_pref = DirectShowCam.PreferredMJPEGDec.Morgan;
      build(FindDevices.BelritoElectronics);
      ToolStripMenuItem mi = (ToolStripMenuItem)mJPEGDecToolStripMenuItem.DropDownItems[(int)curr_pref];
      mi.Checked = true;
    }

    private void pICToolStripMenuItem_Click(object sender, EventArgs e)
    {
      uncheck_all_mjpeg_dec();
      curr_pref = DirectShowCam.PreferredMJPEGDec.PIC;
      build(FindDevices.BelritoElectronics);
      ToolStripMenuItem mi = (ToolStripMenuItem)mJPEGDecToolStripMenuItem.DropDownItems[(int)curr_pref];
      mi.Checked = true;
    }

    private void fFdshowToolStripMenuItem_Click(object sender, EventArgs e)
    {
      uncheck_all_mjpeg_dec();
      curr_pref = DirectShowCam.PreferredMJPEGDec.FFdshow;
      build(FindDevices.BelritoElectronics);
      ToolStripMenuItem mi = (ToolStripMenuItem)mJPEGDecToolStripMenuItem.DropDownItems[(int)curr_pref];
      mi.Checked = true;
    }

    private void mainConceptToolStripMenuItem_Click(object sender, EventArgs e)
    {
      uncheck_all_mjpeg_dec();
      curr_pref = DirectShowCam.PreferredMJPEGDec.MainConcept;
      build(FindDevices.BelritoElectronics);
      ToolStripMenuItem mi = (ToolStripMenuItem)mJPEGDecToolStripMenuItem.DropDownItems[(int)curr_pref];
      mi.Checked = true;
    }

    private void uncheck_all_mjpeg_dec()
    {
      // Every item in the decoder submenu is a ToolStripMenuItem, which this loop's cast relies
      // on.
      foreach (ToolStripMenuItem mi in mJPEGDecToolStripMenuItem.DropDownItems)
      {
        mi.Checked = false;
      }
    }
    #endregion

    #region Menu handling
    private void menuItemShowToolbar_Click(object sender, EventArgs e)
    {
      // The toggle goes into Settings at once, and the layout re-runs because the free video
      // height changes.
      Settings.Default.ShowToolbar = !LUCY_Viewer.Properties.Settings.Default.ShowToolbar;
      menuItemShowToolbar.Checked = Settings.Default.ShowToolbar;
      ToolBar.Visible = Settings.Default.ShowToolbar;
      RefreshPosition();
    }
    private void menuItemSaveImage_Click(object sender, EventArgs e)
    {
      Bitmap bm;

      // cam.Cap returns a frame as a Bitmap, which this method disposes at the end on both paths.
      bm = cam.Cap();

      // The preview stays open only while the save dialog is shown.
      PicturePreview PP = new PicturePreview(bm);
      PP.Show();

      // The default name carries a five-digit counter, so 42 gives LUCY_Image_00042; it advances
      // only when a file is chosen and is shared with video names.
      saveFileDialog.FileName = "LUCY_Image_" + Settings.Default.SaveImageCount.ToString("00000");
      DialogResult result = saveFileDialog.ShowDialog();
      PP.Close();
      // Get Filename and write out!
      if (result == DialogResult.OK)
      {
        Settings.Default.SaveImageCount++;
        Cursor.Current = Cursors.WaitCursor;
        string filename = saveFileDialog.FileName;
        // The file type comes from the last three characters, in any case. Only "jpg" and "bmp"
        // lead to a write.
        string fileext = filename.Substring(filename.Length - 3, 3).ToLower();
        switch (fileext)
        {
          case "jpg": bm.Save(filename, ImageFormat.Jpeg); break;
          case "bmp": bm.Save(filename, ImageFormat.Bmp); break;
        }
        Cursor.Current = Cursors.Default;
      }
      bm.Dispose();
    }

    private void menuItemRecord_Click(object sender, EventArgs e)
    {
      // Menu check and toolbar push state are kept equal; while recording, snapshot and print are
      // disabled.
      menuItemRecord.Checked = !menuItemRecord.Checked;
      ToolBarRecord.Pushed = menuItemRecord.Checked;

      if (menuItemRecord.Checked)
      {
        menuItemPrint.Enabled = menuItemSaveImage.Enabled = ToolBarScreenshot.Enabled = false;

        saveAviFileDialog.FileName = "LUCY_Video_" + Settings.Default.SaveImageCount.ToString("00000");
        DialogResult result = saveAviFileDialog.ShowDialog(this);
        if (result == DialogResult.OK)
        {
          // Rendering is stopped before StartRecording is given the file.
          cam.StopRenderGraph();

          Settings.Default.SaveImageCount++;
          MessageBox.Show("Video is stored in MJPEG-format, large files\nmay result even with short recording time.", "Info Regarding File-Size", MessageBoxButtons.OK, MessageBoxIcon.Information);
          string filename = saveAviFileDialog.FileName;
          if (cam != null) { cam.StartRecording(filename);}
          // Icon 2 is the red record icon; timerRecord then alternates icons 2 and 1 every 300 ms.
          ToolBarRecord.ImageIndex = 2;
          timerRecord.Start();
        }
        else
        {
          // A cancelled dialog undoes the toggle and re-enables snapshot and print.
          menuItemRecord.Checked = false;
          ToolBarRecord.Pushed = menuItemRecord.Checked;
          menuItemPrint.Enabled = menuItemSaveImage.Enabled = ToolBarScreenshot.Enabled = true;
        }
      }
      else
      {
        // Stopping restores the plain icon and controls before the camera ends the recording.
        timerRecord.Stop();
        ToolBarRecord.ImageIndex = 1;
        menuItemPrint.Enabled = menuItemSaveImage.Enabled = ToolBarScreenshot.Enabled = true;

        cam.StopRecording();
      }
    }

    private void menuItemPrint_Click(object sender, EventArgs e)
    {
      PicturePrintDialog popd = null;
      Bitmap bm = cam.Cap();
      try
      {
        popd = new PicturePrintDialog(bm);
        popd.ShowDialog();
      }
      catch (PicturePrintDialog.NoPrinterFoundException error)
      {
        // The warning caption is read from MainForm's resources for the current UI culture.
        MessageBox.Show(this, error.Message, new System.Resources.ResourceManager(typeof(MainForm)).GetString("WarningText", Thread.CurrentThread.CurrentUICulture), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      bm.Dispose();
    }

    private void menuItemExit_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void menuInfo_Click(object sender, EventArgs e)
    {
      FormInfo fi = new FormInfo();
      fi.Show();
    }

    private void menuItemShowFrame_Click(object sender, EventArgs e)
    {
      // The label's current state decides, and the menu check is set to the same value.
      menuItemShowFrame.Checked = labelFramerate.Visible = !labelFramerate.Visible;
    }

    /// <summary>
    /// Sets PS and the three check marks as one choice; scroll bars are hidden first, and
    /// RefreshPosition shows again only those the new mode needs.
    /// </summary>
    public void WindowFit(PositionMode pm)
    {
      showScrollBar(false);
      menuItemRelative.Checked  = (pm == PositionMode.LeftCorner);
      menuItemFit.Checked       = (pm == PositionMode.Fit);
      menuItemFitWidth.Checked  = pm == PositionMode.FitWidth;
      PS = pm;
      RefreshPosition();
      this.Refresh();
    }

    private void menuItemRelative_Click(object sender, EventArgs e)
    {
      WindowFit(PositionMode.LeftCorner);
    }

    private void menuItemFit_Click(object sender, EventArgs e)
    {
      WindowFit(PositionMode.Fit);
    }

    private void menuItemFitWidth_Click(object sender, EventArgs e)
    {
      WindowFit(PositionMode.FitWidth);
    }

    private void menuItemPropertyPage_Click(object sender, EventArgs e)
    {
      cam.DisplayPropertyPage(this.Handle);
    }

    private void menuItemSwitchCamera_Click(object sender, EventArgs e)
    {
        // Running the search again lets the user choose anew when several cameras match.
        build(FindDevices.BelritoElectronics);
    }

    private void menuItemAutofocus_Click(object sender, EventArgs e)
    {
      if (cam != null)
      {
        // Autofocus is only switched on; toolbar and menu then show what the camera reports back.
        if (cam.FocusSupported || cam.FocusRelativeSupported)
        {
          cam.setFocus_Auto(true);
          ToolBarAutoFocus.Pushed = menuItemFocusAutofocus.Checked = cam.getFocus_Auto();
        }
      }
    }

    /// <summary>
    /// Menu zoom and focus items act on press and stop on release, as the toolbar buttons do; menu
    /// focus always uses FOCUS_MIN.
    /// </summary>
    private void menuItemZoomPlus_MouseDown(object sender, MouseEventArgs e)
    {
      zoom_plus();
    }

    private void menuItemZoomMinus_MouseDown(object sender, MouseEventArgs e)
    {
      zoom_minus();
    }

    private void menuItemFocusPlus_MouseDown(object sender, MouseEventArgs e)
    {
      focus_plus(FOCUS_MIN);
    }

    private void menuItemFocusMinus_MouseDown(object sender, MouseEventArgs e)
    {
      focus_minus(FOCUS_MIN);
    }

    private void menuItemZoomPlus_MouseUp(object sender, MouseEventArgs e)
    {
      ToolBar_MouseUp(null, null);
    }

    private void menuItemZoomMinus_MouseUp(object sender, MouseEventArgs e)
    {
      ToolBar_MouseUp(null, null);
    }

    private void menuItemFocusPlus_MouseUp(object sender, MouseEventArgs e)
    {
      ToolBar_MouseUp(null, null);
    }

    private void menuItemFocusMinus_MouseUp(object sender, MouseEventArgs e)
    {
      ToolBar_MouseUp(null, null);
    }
    #endregion

    #region Change camera-settings (framerate & size)
    private void framesize_Click(object sender, EventArgs e)
    {
      // Handles frame sizes that list a single rate; the sender is the clicked item.
      ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;

      // All sizes and their rate items are unchecked so that exactly one mode ends up checked.
      foreach (ToolStripMenuItem im in menuItemFrameMode.DropDownItems)
      {
        im.Checked = false;
        foreach (ToolStripMenuItem imm in im.DropDownItems)
        {
          imm.Checked = false;
        }
      }
      clickedItem.Checked = true;

      // Item text is "W x H"; splitting on 'x' leaves spaces that Convert.ToInt32 accepts, so "640
      // x 480" gives 640 and 480.
      string[] values = clickedItem.Text.Split('x');
      int width = Convert.ToInt32(values[0]);
      int height = Convert.ToInt32(values[1]);
      // A duration of 0 is passed here, where the size lists a single rate.
      cam.ChangeFrameMode(width, height, 0);
      RefreshPosition();

      this.Update();
      this.Refresh();
   	}
    
   	private void framerate_Click(object sender, EventArgs e)
    {
      ToolStripMenuItem clickedItem = (ToolStripMenuItem)sender;

      foreach (ToolStripMenuItem im in menuItemFrameMode.DropDownItems)
      {
        im.Checked = false;
        foreach (ToolStripMenuItem imm in im.DropDownItems)
        {
          imm.Checked = false;
        }
      }
      clickedItem.Checked = true;

      ToolStripItem parent = clickedItem.OwnerItem;
      // The rate text, such as "30.0  fps", becomes a frame duration in 100 ns units: 10,000,000 /
      // 30 truncates to 333,333. The size comes from the parent item's text.
      float fps  = Convert.ToSingle(clickedItem.Text.Replace("fps", ""));
      int   ldur = (int)(10000000.0f / fps);
      
      string[] values = parent.Text.Split('x');
      int width = Convert.ToInt32(values[0]);
      int height = Convert.ToInt32(values[1]);
      cam.ChangeFrameMode(width, height, ldur);
      RefreshPosition();

      this.Update();
      this.Refresh();
    }
    #endregion

    #region Adjust GUI to camera
    /// <summary>
    /// Enables only the controls the new camera supports and builds the frame-mode menu from
    /// cam.SupportedFrameModes; DisableCameraRelatedControls must run first, as it does in build.
    /// </summary>
    private void AdjustGUItoCamera()
    {
      // Zoom
      if (cam.ZoomSupported || cam.ZoomRelativeSupported)
      {
        menuItemZoom.Enabled = menuItemZoomPlus.Enabled = menuItemZoomMinus.Enabled = true;
        ToolBarZoomPlus.Enabled = true; ToolBarZoomMinus.Enabled = true;
      }
      // Focus
      if (cam.FocusSupported || cam.FocusRelativeSupported)
      {
        menuItemFocus.Enabled = menuItemFocusAutofocus.Enabled =
        menuItemFocusPlus.Enabled=  menuItemFocusMinus.Enabled = true;
        ToolBarFocusPlus.Enabled = true; ToolBarAutoFocus.Enabled = true; ToolBarFocusMinus.Enabled = true;
        ToolBarAutoFocus.Pushed = cam.getFocus_Auto();
      }
      // Frame Size
      if (cam.StreamConfigSupported)
      {
        menuItemFrameMode.Enabled = true;
        menuItemFrameMode.DropDownItems.Clear();
        // Each entry is an ArrayList with frame durations (long[]) at index 0 and a Size at index
        // 1. A size with one duration becomes a directly clickable item; with several, a submenu
        // of rates.
        foreach (ArrayList field in cam.SupportedFrameModes)
        {
          Size s = (Size)field[1];
          ToolStripMenuItem mi = null;
          if (((long[])field[0]).Length == 1)
          {
            mi = new ToolStripMenuItem(s.Width + " x " + s.Height, null, framesize_Click);
            // The item matching the current size is checked; in submenus the duration must match
            // the current one as well.
            if ((s.Width == cam.CurrWidth) && (s.Height == cam.CurrHeight)) { mi.Checked = true; }
          }
          else
          {
            mi = new ToolStripMenuItem(s.Width + " x " + s.Height);
            foreach (long avg_time_per_frame in ((long[])field[0]))
            {
              // The division keeps the fraction, so 1,333,333 is shown as "7.5  fps" and
              // 10,000,000 / 333,333 as "30.0  fps".
              float fps = 10000000.0f / avg_time_per_frame;

                ToolStripMenuItem mi2 = new ToolStripMenuItem(string.Format("{0:F1}", fps) + "  fps", null, framerate_Click);
              if ((s.Width == cam.CurrWidth) && (s.Height == cam.CurrHeight) && (avg_time_per_frame == cam.CurrAvgTimePerFrame))
              {
                mi2.Checked = true;
              }
              mi.DropDownItems.Add(mi2);
            }
          }
          menuItemFrameMode.DropDownItems.Add(mi);
        }
      }
      // Property-Page & Snapshot & Print
      if (cam.PropertyPageSupported) { menuItemPropertyPage.Enabled = true; }   
      menuItemSaveImage.Enabled  = true;
      // Recording controls follow cam.RecordBugFixed; snapshot, print, the camera menu and
      // store-to-SD are enabled whenever a camera is open.
      menuItemRecord.Enabled     = cam.RecordBugFixed;
      ToolBarRecord.Enabled      = cam.RecordBugFixed;
      ToolBarScreenshot.Enabled  = true;
      menuItemPrint.Enabled      = true;
      toolBarMenu.Enabled        = toolStripMenuItemMenu.Enabled = true;
      toolStripMenuItemStoreToSD.Enabled = true;
    }
    #endregion

    #region Record events
    /// <summary>
    /// Blinks the record button while recording by alternating icons 2 and 1.
    /// </summary>
    private void timerRecord_Tick(object sender, EventArgs e)
    {
      if (toggle_record_tick) { ToolBarRecord.ImageIndex=2; }
      else                    { ToolBarRecord.ImageIndex=1; }
      toggle_record_tick = !toggle_record_tick;
    }
    #endregion

    #region Menu (question to camera)
    /// <summary>
    /// Toggles the FormMenu window: a visible one is closed and dropped, while a hidden or closed
    /// one is replaced by a new instance owned by this form.
    /// </summary>
    private void toolStripMenuItemMenu_Click(object sender, EventArgs e)
    {
      if (formMenu != null)
      {
        if (!formMenu.Visible)
        {
          formMenu = new FormMenu();
          // myMainForm gives the menu form a reference back to this form.
          formMenu.myMainForm = this;
          formMenu.Show(this);
        }
        else
        {
          formMenu.Close();
          formMenu = null;
        }
      }
      else
      {
        formMenu = new FormMenu();
        formMenu.myMainForm = this;
        formMenu.Show(this);
      }
    }
    #endregion

    #region StoreToSD
    private void toolStripMenuItemStoreToSD_Click(object sender, EventArgs e)
    {
      // Sends the store-image key message to the camera.
      if (cam != null) { cam.sendKey(DirectShowCam.SendKeyMsg.KEY_STOREIMAGE); }
    }
    #endregion

    /// <summary>
    /// Re-applies localized texts from MainForm's resources to menu items three levels deep and to
    /// the toolbar buttons, then passes the language to the camera.
    /// </summary>
    private void applyLanguageChange()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      foreach (ToolStripMenuItem tstripItem in menuStrip1.Items)
      {
        resources.ApplyResources(tstripItem, tstripItem.Name);
        for (int i = 0; i < tstripItem.DropDownItems.Count; i++)
        {
          // Separators fail the cast to ToolStripMenuItem; the exception is swallowed so the loop
          // moves on to the next item.
          try
          {
            ToolStripMenuItem menustripItem = (ToolStripMenuItem)tstripItem.DropDownItems[i];
            resources.ApplyResources(menustripItem, menustripItem.Name);
            for (int ii = 0; ii < menustripItem.DropDownItems.Count; ii++)
            {
              try
              {
                ToolStripMenuItem menustripItem2 = (ToolStripMenuItem)menustripItem.DropDownItems[ii];
                resources.ApplyResources(menustripItem2, menustripItem2.Name);
              }
              catch (Exception) { };
            }
          }
          catch (Exception) { }
        }
      }
      foreach (ToolBarButton tbutton in ToolBar.Buttons)
      {
        resources.ApplyResources(tbutton, tbutton.Name);
      }
      // Without a camera, only the form's own texts change.
      if (cam == null) { return; }
      cam.setLanguage(this.CurrentLanguage);
    }

    #region Separate components
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The camera is disposed along with the designer components.
      if (disposing)
      {
        if (components != null)
          components.Dispose();
        if (cam != null)
          cam.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.ImageList imageList1;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.ToolBar = new System.Windows.Forms.ToolBar();
      this.ToolBarScreenshot = new System.Windows.Forms.ToolBarButton();
      this.ToolBarRecord = new System.Windows.Forms.ToolBarButton();
      this.ToolBarScreenshotSeperator = new System.Windows.Forms.ToolBarButton();
      this.ToolBarZoomPlus = new System.Windows.Forms.ToolBarButton();
      this.ToolBarZoomMinus = new System.Windows.Forms.ToolBarButton();
      this.ToolBarZoomSeperator = new System.Windows.Forms.ToolBarButton();
      this.ToolBarFocusPlus = new System.Windows.Forms.ToolBarButton();
      this.ToolBarAutoFocus = new System.Windows.Forms.ToolBarButton();
      this.ToolBarFocusMinus = new System.Windows.Forms.ToolBarButton();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.vScrollBar = new System.Windows.Forms.VScrollBar();
      this.hScrollBar = new System.Windows.Forms.HScrollBar();
      this.timerFrameRate = new System.Windows.Forms.Timer(this.components);
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemRecord = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemSaveImage = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemPrint = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemCamera = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemZoom = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemZoomPlus = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemZoomMinus = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemFocus = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemFocusAutofocus = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemFocusPlus = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemFocusMinus = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemMenu = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemFrameMode = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemSwitchCamera = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparatorSwitchCamera = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemPropertyPage = new System.Windows.Forms.ToolStripMenuItem();
      this.mJPEGDecToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.normalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.morganToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.pICToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.fFdshowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.mainConceptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemSettings = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemShowToolbar = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemShowFrame = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
      this.menuItemRelative = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemFit = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemFitWidth = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
      this.menuItemInfo = new System.Windows.Forms.ToolStripMenuItem();
      this.labelFramerate = new System.Windows.Forms.Label();
      this.panelGray = new System.Windows.Forms.Panel();
      this.image = new System.Windows.Forms.PictureBox();
      this.timerRecord = new System.Windows.Forms.Timer(this.components);
      this.saveAviFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.toolBarMenuSeperatur = new System.Windows.Forms.ToolBarButton();
      this.toolBarMenu = new System.Windows.Forms.ToolBarButton();
      this.toolStripMenuItemStoreToSD = new System.Windows.Forms.ToolStripMenuItem();
      imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.menuStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.image)).BeginInit();
      this.SuspendLayout();
      // 
      // imageList1
      // 
      imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      imageList1.TransparentColor = System.Drawing.Color.White;
      imageList1.Images.SetKeyName(0, "screenshot.png");
      imageList1.Images.SetKeyName(1, "record.png");
      imageList1.Images.SetKeyName(2, "record_red.png");
      imageList1.Images.SetKeyName(3, "zoom_plus.png");
      imageList1.Images.SetKeyName(4, "zoom_minus.png");
      imageList1.Images.SetKeyName(5, "focus_plus.png");
      imageList1.Images.SetKeyName(6, "af.png");
      imageList1.Images.SetKeyName(7, "focus_minus.png");
      imageList1.Images.SetKeyName(8, "menu.png");
      // 
      // ToolBar
      // 
      this.ToolBar.AllowDrop = true;
      resources.ApplyResources(this.ToolBar, "ToolBar");
      this.ToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.ToolBarScreenshot,
            this.ToolBarRecord,
            this.ToolBarScreenshotSeperator,
            this.ToolBarZoomPlus,
            this.ToolBarZoomMinus,
            this.ToolBarZoomSeperator,
            this.ToolBarFocusPlus,
            this.ToolBarAutoFocus,
            this.ToolBarFocusMinus,
            this.toolBarMenuSeperatur,
            this.toolBarMenu});
      this.ToolBar.Divider = false;
      this.ToolBar.ImageList = imageList1;
      this.ToolBar.Name = "ToolBar";
      this.ToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
      this.ToolBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ToolBar_MouseDown);
      this.ToolBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ToolBar_MouseMove);
      this.ToolBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ToolBar_MouseUp);
      // 
      // ToolBarScreenshot
      // 
      resources.ApplyResources(this.ToolBarScreenshot, "ToolBarScreenshot");
      this.ToolBarScreenshot.Name = "ToolBarScreenshot";
      // 
      // ToolBarRecord
      // 
      resources.ApplyResources(this.ToolBarRecord, "ToolBarRecord");
      this.ToolBarRecord.Name = "ToolBarRecord";
      this.ToolBarRecord.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
      // 
      // ToolBarScreenshotSeperator
      // 
      this.ToolBarScreenshotSeperator.Name = "ToolBarScreenshotSeperator";
      this.ToolBarScreenshotSeperator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // ToolBarZoomPlus
      // 
      resources.ApplyResources(this.ToolBarZoomPlus, "ToolBarZoomPlus");
      this.ToolBarZoomPlus.Name = "ToolBarZoomPlus";
      // 
      // ToolBarZoomMinus
      // 
      resources.ApplyResources(this.ToolBarZoomMinus, "ToolBarZoomMinus");
      this.ToolBarZoomMinus.Name = "ToolBarZoomMinus";
      // 
      // ToolBarZoomSeperator
      // 
      this.ToolBarZoomSeperator.Name = "ToolBarZoomSeperator";
      this.ToolBarZoomSeperator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // ToolBarFocusPlus
      // 
      resources.ApplyResources(this.ToolBarFocusPlus, "ToolBarFocusPlus");
      this.ToolBarFocusPlus.Name = "ToolBarFocusPlus";
      // 
      // ToolBarAutoFocus
      // 
      resources.ApplyResources(this.ToolBarAutoFocus, "ToolBarAutoFocus");
      this.ToolBarAutoFocus.Name = "ToolBarAutoFocus";
      // 
      // ToolBarFocusMinus
      // 
      resources.ApplyResources(this.ToolBarFocusMinus, "ToolBarFocusMinus");
      this.ToolBarFocusMinus.Name = "ToolBarFocusMinus";
      // 
      // saveFileDialog
      // 
      resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
      // 
      // vScrollBar
      // 
      resources.ApplyResources(this.vScrollBar, "vScrollBar");
      this.vScrollBar.Name = "vScrollBar";
      this.vScrollBar.ValueChanged += new System.EventHandler(this.vScrollBar_ValueChanged);
      // 
      // hScrollBar
      // 
      resources.ApplyResources(this.hScrollBar, "hScrollBar");
      this.hScrollBar.Name = "hScrollBar";
      this.hScrollBar.ValueChanged += new System.EventHandler(this.hScrollBar_ValueChanged);
      // 
      // timerFrameRate
      // 
      this.timerFrameRate.Enabled = true;
      this.timerFrameRate.Tick += new System.EventHandler(this.timerFrameRate_Tick);
      // 
      // menuStrip1
      // 
      this.menuStrip1.BackColor = System.Drawing.SystemColors.Control;
      resources.ApplyResources(this.menuStrip1, "menuStrip1");
      this.menuStrip1.GripMargin = new System.Windows.Forms.Padding(2);
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemCamera,
            this.menuItemSettings,
            this.menuItemHelp});
      this.menuStrip1.Name = "menuStrip1";
      // 
      // menuItemFile
      // 
      this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemRecord,
            this.menuItemSaveImage,
            this.menuItemPrint,
            this.toolStripSeparator1,
            this.menuItemExit});
      this.menuItemFile.Name = "menuItemFile";
      resources.ApplyResources(this.menuItemFile, "menuItemFile");
      // 
      // menuItemRecord
      // 
      this.menuItemRecord.Name = "menuItemRecord";
      resources.ApplyResources(this.menuItemRecord, "menuItemRecord");
      this.menuItemRecord.Click += new System.EventHandler(this.menuItemRecord_Click);
      // 
      // menuItemSaveImage
      // 
      this.menuItemSaveImage.Name = "menuItemSaveImage";
      resources.ApplyResources(this.menuItemSaveImage, "menuItemSaveImage");
      this.menuItemSaveImage.Click += new System.EventHandler(this.menuItemSaveImage_Click);
      // 
      // menuItemPrint
      // 
      this.menuItemPrint.Name = "menuItemPrint";
      resources.ApplyResources(this.menuItemPrint, "menuItemPrint");
      this.menuItemPrint.Click += new System.EventHandler(this.menuItemPrint_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
      // 
      // menuItemExit
      // 
      this.menuItemExit.Name = "menuItemExit";
      resources.ApplyResources(this.menuItemExit, "menuItemExit");
      this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
      // 
      // menuItemCamera
      // 
      this.menuItemCamera.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemZoom,
            this.menuItemFocus,
            this.toolStripMenuItemMenu,
            this.toolStripMenuItemStoreToSD,
            this.toolStripSeparator2,
            this.menuItemFrameMode,
            this.menuItemSwitchCamera,
            this.toolStripSeparatorSwitchCamera,
            this.menuItemPropertyPage,
            this.mJPEGDecToolStripMenuItem});
      this.menuItemCamera.Name = "menuItemCamera";
      resources.ApplyResources(this.menuItemCamera, "menuItemCamera");
      // 
      // menuItemZoom
      // 
      this.menuItemZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemZoomPlus,
            this.menuItemZoomMinus});
      this.menuItemZoom.Name = "menuItemZoom";
      resources.ApplyResources(this.menuItemZoom, "menuItemZoom");
      // 
      // menuItemZoomPlus
      // 
      this.menuItemZoomPlus.Name = "menuItemZoomPlus";
      resources.ApplyResources(this.menuItemZoomPlus, "menuItemZoomPlus");
      this.menuItemZoomPlus.Tag = "";
      this.menuItemZoomPlus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menuItemZoomPlus_MouseDown);
      this.menuItemZoomPlus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menuItemZoomPlus_MouseUp);
      // 
      // menuItemZoomMinus
      // 
      this.menuItemZoomMinus.Name = "menuItemZoomMinus";
      resources.ApplyResources(this.menuItemZoomMinus, "menuItemZoomMinus");
      this.menuItemZoomMinus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menuItemZoomMinus_MouseDown);
      this.menuItemZoomMinus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menuItemZoomMinus_MouseUp);
      // 
      // menuItemFocus
      // 
      this.menuItemFocus.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFocusAutofocus,
            this.toolStripSeparator3,
            this.menuItemFocusPlus,
            this.menuItemFocusMinus});
      this.menuItemFocus.Name = "menuItemFocus";
      resources.ApplyResources(this.menuItemFocus, "menuItemFocus");
      // 
      // menuItemFocusAutofocus
      // 
      this.menuItemFocusAutofocus.Name = "menuItemFocusAutofocus";
      resources.ApplyResources(this.menuItemFocusAutofocus, "menuItemFocusAutofocus");
      this.menuItemFocusAutofocus.Click += new System.EventHandler(this.menuItemAutofocus_Click);
      // 
      // toolStripSeparator3
      // 
      this.toolStripSeparator3.Name = "toolStripSeparator3";
      resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
      // 
      // menuItemFocusPlus
      // 
      this.menuItemFocusPlus.Name = "menuItemFocusPlus";
      resources.ApplyResources(this.menuItemFocusPlus, "menuItemFocusPlus");
      this.menuItemFocusPlus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menuItemFocusPlus_MouseDown);
      this.menuItemFocusPlus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menuItemFocusPlus_MouseUp);
      // 
      // menuItemFocusMinus
      // 
      this.menuItemFocusMinus.Name = "menuItemFocusMinus";
      resources.ApplyResources(this.menuItemFocusMinus, "menuItemFocusMinus");
      this.menuItemFocusMinus.MouseDown += new System.Windows.Forms.MouseEventHandler(this.menuItemFocusMinus_MouseDown);
      this.menuItemFocusMinus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.menuItemFocusMinus_MouseUp);
      // 
      // toolStripMenuItemMenu
      // 
      this.toolStripMenuItemMenu.Name = "toolStripMenuItemMenu";
      resources.ApplyResources(this.toolStripMenuItemMenu, "toolStripMenuItemMenu");
      this.toolStripMenuItemMenu.Click += new System.EventHandler(this.toolStripMenuItemMenu_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
      // 
      // menuItemFrameMode
      // 
      this.menuItemFrameMode.Name = "menuItemFrameMode";
      resources.ApplyResources(this.menuItemFrameMode, "menuItemFrameMode");
      // 
      // menuItemSwitchCamera
      // 
      this.menuItemSwitchCamera.Name = "menuItemSwitchCamera";
      resources.ApplyResources(this.menuItemSwitchCamera, "menuItemSwitchCamera");
      this.menuItemSwitchCamera.Click += new System.EventHandler(this.menuItemSwitchCamera_Click);
      // 
      // toolStripSeparatorSwitchCamera
      // 
      this.toolStripSeparatorSwitchCamera.Name = "toolStripSeparatorSwitchCamera";
      resources.ApplyResources(this.toolStripSeparatorSwitchCamera, "toolStripSeparatorSwitchCamera");
      // 
      // menuItemPropertyPage
      // 
      this.menuItemPropertyPage.Name = "menuItemPropertyPage";
      resources.ApplyResources(this.menuItemPropertyPage, "menuItemPropertyPage");
      this.menuItemPropertyPage.Click += new System.EventHandler(this.menuItemPropertyPage_Click);
      // 
      // mJPEGDecToolStripMenuItem
      // 
      this.mJPEGDecToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.normalToolStripMenuItem,
            this.morganToolStripMenuItem,
            this.pICToolStripMenuItem,
            this.fFdshowToolStripMenuItem,
            this.mainConceptToolStripMenuItem});
      this.mJPEGDecToolStripMenuItem.Name = "mJPEGDecToolStripMenuItem";
      resources.ApplyResources(this.mJPEGDecToolStripMenuItem, "mJPEGDecToolStripMenuItem");
      // 
      // normalToolStripMenuItem
      // 
      this.normalToolStripMenuItem.Name = "normalToolStripMenuItem";
      resources.ApplyResources(this.normalToolStripMenuItem, "normalToolStripMenuItem");
      this.normalToolStripMenuItem.Click += new System.EventHandler(this.normalToolStripMenuItem_Click);
      // 
      // morganToolStripMenuItem
      // 
      this.morganToolStripMenuItem.Name = "morganToolStripMenuItem";
      resources.ApplyResources(this.morganToolStripMenuItem, "morganToolStripMenuItem");
      this.morganToolStripMenuItem.Click += new System.EventHandler(this.morganToolStripMenuItem_Click);
      // 
      // pICToolStripMenuItem
      // 
      this.pICToolStripMenuItem.Name = "pICToolStripMenuItem";
      resources.ApplyResources(this.pICToolStripMenuItem, "pICToolStripMenuItem");
      this.pICToolStripMenuItem.Click += new System.EventHandler(this.pICToolStripMenuItem_Click);
      // 
      // fFdshowToolStripMenuItem
      // 
      this.fFdshowToolStripMenuItem.Name = "fFdshowToolStripMenuItem";
      resources.ApplyResources(this.fFdshowToolStripMenuItem, "fFdshowToolStripMenuItem");
      this.fFdshowToolStripMenuItem.Click += new System.EventHandler(this.fFdshowToolStripMenuItem_Click);
      // 
      // mainConceptToolStripMenuItem
      // 
      this.mainConceptToolStripMenuItem.Name = "mainConceptToolStripMenuItem";
      resources.ApplyResources(this.mainConceptToolStripMenuItem, "mainConceptToolStripMenuItem");
      this.mainConceptToolStripMenuItem.Click += new System.EventHandler(this.mainConceptToolStripMenuItem_Click);
      // 
      // menuItemSettings
      // 
      this.menuItemSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemShowToolbar,
            this.menuItemShowFrame,
            this.toolStripSeparator7,
            this.menuItemRelative,
            this.menuItemFit,
            this.menuItemFitWidth});
      this.menuItemSettings.Name = "menuItemSettings";
      resources.ApplyResources(this.menuItemSettings, "menuItemSettings");
      // 
      // menuItemShowToolbar
      // 
      this.menuItemShowToolbar.Checked = true;
      this.menuItemShowToolbar.CheckState = System.Windows.Forms.CheckState.Checked;
      this.menuItemShowToolbar.Name = "menuItemShowToolbar";
      resources.ApplyResources(this.menuItemShowToolbar, "menuItemShowToolbar");
      this.menuItemShowToolbar.Click += new System.EventHandler(this.menuItemShowToolbar_Click);
      // 
      // menuItemShowFrame
      // 
      this.menuItemShowFrame.Name = "menuItemShowFrame";
      resources.ApplyResources(this.menuItemShowFrame, "menuItemShowFrame");
      this.menuItemShowFrame.Click += new System.EventHandler(this.menuItemShowFrame_Click);
      // 
      // toolStripSeparator7
      // 
      this.toolStripSeparator7.Name = "toolStripSeparator7";
      resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
      // 
      // menuItemRelative
      // 
      this.menuItemRelative.Checked = true;
      this.menuItemRelative.CheckState = System.Windows.Forms.CheckState.Checked;
      this.menuItemRelative.Name = "menuItemRelative";
      resources.ApplyResources(this.menuItemRelative, "menuItemRelative");
      this.menuItemRelative.Click += new System.EventHandler(this.menuItemRelative_Click);
      // 
      // menuItemFit
      // 
      this.menuItemFit.Name = "menuItemFit";
      resources.ApplyResources(this.menuItemFit, "menuItemFit");
      this.menuItemFit.Click += new System.EventHandler(this.menuItemFit_Click);
      // 
      // menuItemFitWidth
      // 
      this.menuItemFitWidth.Name = "menuItemFitWidth";
      resources.ApplyResources(this.menuItemFitWidth, "menuItemFitWidth");
      this.menuItemFitWidth.Click += new System.EventHandler(this.menuItemFitWidth_Click);
      // 
      // menuItemHelp
      // 
      this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemInfo});
      this.menuItemHelp.Name = "menuItemHelp";
      resources.ApplyResources(this.menuItemHelp, "menuItemHelp");
      // 
      // menuItemInfo
      // 
      this.menuItemInfo.Name = "menuItemInfo";
      resources.ApplyResources(this.menuItemInfo, "menuItemInfo");
      this.menuItemInfo.Click += new System.EventHandler(this.menuInfo_Click);
      // 
      // labelFramerate
      // 
      this.labelFramerate.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.labelFramerate, "labelFramerate");
      this.labelFramerate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
      this.labelFramerate.Name = "labelFramerate";
      // 
      // panelGray
      // 
      this.panelGray.BackColor = System.Drawing.SystemColors.Control;
      resources.ApplyResources(this.panelGray, "panelGray");
      this.panelGray.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
      this.panelGray.Name = "panelGray";
      this.panelGray.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelGray_MouseMove);
      // 
      // image
      // 
      this.image.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(16)))), ((int)(((byte)(0)))), ((int)(((byte)(16)))));
      resources.ApplyResources(this.image, "image");
      this.image.Name = "image";
      this.image.TabStop = false;
      // 
      // timerRecord
      // 
      this.timerRecord.Interval = 300;
      this.timerRecord.Tick += new System.EventHandler(this.timerRecord_Tick);
      // 
      // saveAviFileDialog
      // 
      resources.ApplyResources(this.saveAviFileDialog, "saveAviFileDialog");
      // 
      // toolBarMenuSeperatur
      // 
      this.toolBarMenuSeperatur.Name = "toolBarMenuSeperatur";
      this.toolBarMenuSeperatur.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
      // 
      // toolBarMenu
      // 
      resources.ApplyResources(this.toolBarMenu, "toolBarMenu");
      this.toolBarMenu.Name = "toolBarMenu";
      // 
      // toolStripMenuItemStoreToSD
      // 
      this.toolStripMenuItemStoreToSD.Name = "toolStripMenuItemStoreToSD";
      resources.ApplyResources(this.toolStripMenuItemStoreToSD, "toolStripMenuItemStoreToSD");
      this.toolStripMenuItemStoreToSD.Click += new System.EventHandler(this.toolStripMenuItemStoreToSD_Click);
      // 
      // MainForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
      this.BackColor = System.Drawing.SystemColors.ControlText;
      this.CausesValidation = false;
      this.Controls.Add(this.ToolBar);
      this.Controls.Add(this.menuStrip1);
      this.Controls.Add(this.panelGray);
      this.Controls.Add(this.hScrollBar);
      this.Controls.Add(this.vScrollBar);
      this.Controls.Add(this.labelFramerate);
      this.Controls.Add(this.image);
      this.KeyPreview = true;
      this.MainMenuStrip = this.menuStrip1;
      this.Name = "MainForm";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.MainForm_KeyPress);
      this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyUp);
      this.Move += new System.EventHandler(this.MainForm_Move);
      this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.MainForm_PreviewKeyDown);
      this.Resize += new System.EventHandler(this.MainForm_Resize);
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.image)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private System.Windows.Forms.ToolBarButton ToolBarScreenshot;
    private System.Windows.Forms.ToolBarButton ToolBarScreenshotSeperator;
    private System.Windows.Forms.ToolBarButton ToolBarZoomPlus;
    private System.Windows.Forms.ToolBarButton ToolBarZoomMinus;
    private System.Windows.Forms.ToolBarButton ToolBarZoomSeperator;
    private System.Windows.Forms.ToolBarButton ToolBarFocusPlus;
    private System.Windows.Forms.ToolBarButton ToolBarAutoFocus;
    private System.Windows.Forms.ToolBarButton ToolBarFocusMinus;
    private System.Windows.Forms.ToolBar ToolBar;
    private System.Windows.Forms.SaveFileDialog saveFileDialog;
    private System.Windows.Forms.VScrollBar vScrollBar;
    private System.Windows.Forms.Panel panelGray;
    private System.Windows.Forms.HScrollBar hScrollBar;
    /// <summary>
    /// Drives the frame-rate label; it is enabled from construction.
    /// </summary>
    private System.Windows.Forms.Timer timerFrameRate;
    private System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem menuItemFile;
    private System.Windows.Forms.ToolStripMenuItem menuItemSaveImage;
    private System.Windows.Forms.ToolStripMenuItem menuItemPrint;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem menuItemExit;
    private System.Windows.Forms.ToolStripMenuItem menuItemCamera;
    private System.Windows.Forms.ToolStripMenuItem menuItemZoom;
    private System.Windows.Forms.ToolStripMenuItem menuItemZoomPlus;
    private System.Windows.Forms.ToolStripMenuItem menuItemFocus;
    private System.Windows.Forms.ToolStripMenuItem menuItemFocusAutofocus;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
    private System.Windows.Forms.ToolStripMenuItem menuItemFocusPlus;
    private System.Windows.Forms.ToolStripMenuItem menuItemFocusMinus;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem menuItemPropertyPage;
    private System.Windows.Forms.ToolStripMenuItem menuItemSettings;
    private System.Windows.Forms.ToolStripMenuItem menuItemRelative;
    private System.Windows.Forms.ToolStripMenuItem menuItemFit;
    private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
    private System.Windows.Forms.ToolStripMenuItem menuItemInfo;
    private System.Windows.Forms.Label labelFramerate;
    private System.Windows.Forms.ToolStripMenuItem menuItemSwitchCamera;
    private System.Windows.Forms.ToolStripMenuItem mJPEGDecToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem normalToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem morganToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem pICToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem mainConceptToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
    private System.Windows.Forms.ToolStripMenuItem menuItemShowFrame;
    private System.Windows.Forms.ToolStripMenuItem menuItemFitWidth;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparatorSwitchCamera;
    private System.Windows.Forms.ToolStripMenuItem menuItemShowToolbar;
    private System.Windows.Forms.ToolStripMenuItem menuItemFrameMode;
    private System.Windows.Forms.ToolStripMenuItem fFdshowToolStripMenuItem;
    /// <summary>
    /// Picture box the video is shown in; RefreshPosition sets its bounds, and WndProc uses its
    /// handle for repainting.
    /// </summary>
    private System.Windows.Forms.PictureBox image;
    private System.Windows.Forms.ToolBarButton ToolBarRecord;
        /// <summary>
        /// Ticks every 300 ms while recording to blink the record icon.
        /// </summary>
        private System.Windows.Forms.Timer timerRecord;
        private System.Windows.Forms.SaveFileDialog saveAviFileDialog;
        private System.Windows.Forms.ToolStripMenuItem menuItemRecord;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemMenu;
        private System.Windows.Forms.ToolStripMenuItem menuItemZoomMinus;
        private System.Windows.Forms.ToolBarButton toolBarMenuSeperatur;
        private System.Windows.Forms.ToolBarButton toolBarMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemStoreToSD;

    #endregion
  }
}
