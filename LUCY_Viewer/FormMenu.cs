/*
 * Tool window with a menu button and four direction buttons; each click forwards one SendKeyMsg
 * code to the main form's camera through DirectShowCam.sendKey, which throws if the camera rejects
 * the key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DirectShowCamera;

namespace LUCY_Viewer
{
  /// <summary>
  /// The camera's own menu: the buttons send Menu, Up, Down, Left and Right to the camera.
  /// </summary>
  public class FormMenu : Form
  {
    /// <summary>
    /// Set by whoever opens this window; while it is null, clicks do nothing.
    /// </summary>
    public MainForm myMainForm = null;

    public FormMenu()
    {
      InitializeComponent();
    }

    private void sendKey(DirectShowCam.SendKeyMsg key)
    {
      // The camera is looked up on each click and not kept here, so a main form without a camera
      // simply ignores the click.
      if (myMainForm != null && myMainForm.cam != null) { myMainForm.cam.sendKey(key); }
    }

    private void buttonMenu_Click(object sender, EventArgs e)
    {
      sendKey(DirectShowCam.SendKeyMsg.KEY_MENU);
    }

    private void buttonUp_Click(object sender, EventArgs e)
    {
      sendKey(DirectShowCam.SendKeyMsg.KEY_UP);
    }

    private void buttonDown_Click(object sender, EventArgs e)
    {
      sendKey(DirectShowCam.SendKeyMsg.KEY_DOWN);
    }

    private void buttonLeft_Click(object sender, EventArgs e)
    {
      sendKey(DirectShowCam.SendKeyMsg.KEY_LEFT);
    }

    private void buttonRight_Click(object sender, EventArgs e)
    {
      sendKey(DirectShowCam.SendKeyMsg.KEY_RIGHT);
    }

    #region Separate components
    private void InitializeComponent()
    {
      this.buttonMenu = new System.Windows.Forms.Button();
      this.buttonUp = new System.Windows.Forms.Button();
      this.buttonDown = new System.Windows.Forms.Button();
      this.buttonLeft = new System.Windows.Forms.Button();
      this.buttonRight = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // buttonMenu
      // 
      this.buttonMenu.Location = new System.Drawing.Point(76, 44);
      this.buttonMenu.Name = "buttonMenu";
      this.buttonMenu.Size = new System.Drawing.Size(64, 28);
      this.buttonMenu.Text = "Menu";
      this.buttonMenu.Click += new System.EventHandler(this.buttonMenu_Click);
      // 
      // buttonUp
      // 
      this.buttonUp.Location = new System.Drawing.Point(76, 10);
      this.buttonUp.Name = "buttonUp";
      this.buttonUp.Size = new System.Drawing.Size(64, 28);
      this.buttonUp.Text = "Up";
      this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
      // 
      // buttonDown
      // 
      this.buttonDown.Location = new System.Drawing.Point(76, 78);
      this.buttonDown.Name = "buttonDown";
      this.buttonDown.Size = new System.Drawing.Size(64, 28);
      this.buttonDown.Text = "Down";
      this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
      // 
      // buttonLeft
      // 
      this.buttonLeft.Location = new System.Drawing.Point(6, 44);
      this.buttonLeft.Name = "buttonLeft";
      this.buttonLeft.Size = new System.Drawing.Size(64, 28);
      this.buttonLeft.Text = "Left";
      this.buttonLeft.Click += new System.EventHandler(this.buttonLeft_Click);
      // 
      // buttonRight
      // 
      this.buttonRight.Location = new System.Drawing.Point(146, 44);
      this.buttonRight.Name = "buttonRight";
      this.buttonRight.Size = new System.Drawing.Size(64, 28);
      this.buttonRight.Text = "Right";
      this.buttonRight.Click += new System.EventHandler(this.buttonRight_Click);
      // 
      // FormMenu
      // 
      this.ClientSize = new System.Drawing.Size(216, 116);
      this.Controls.Add(this.buttonMenu);
      this.Controls.Add(this.buttonUp);
      this.Controls.Add(this.buttonDown);
      this.Controls.Add(this.buttonLeft);
      this.Controls.Add(this.buttonRight);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Name = "FormMenu";
      this.ShowInTaskbar = false;
      this.Text = "Camera menu";
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Button buttonMenu;
    private System.Windows.Forms.Button buttonUp;
    private System.Windows.Forms.Button buttonDown;
    private System.Windows.Forms.Button buttonLeft;
    private System.Windows.Forms.Button buttonRight;
    #endregion
  }
}
