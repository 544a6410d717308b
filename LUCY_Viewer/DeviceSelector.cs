/*
 * Modal dialog that lists the names of the given DirectShow devices and returns the chosen device
 * object after OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DirectShowLib;

namespace LUCY_Viewer
{
  /// <summary>
  /// Lets the user choose one of several cameras found.
  /// </summary>
  public class DeviceSelector : Form
  {
    private ArrayList devices;

    public DeviceSelector(ArrayList devices)
    {
      InitializeComponent();
      // Kept so that a list box index maps back to its device, because the names are added below
      // in the same order.
      this.devices = devices;
      foreach (DsDevice dev in devices)
      {
        listBoxDevices.Items.Add(dev.Name);
      }
      // The first camera is preselected, so pressing OK without a click returns it.
      listBoxDevices.SelectedIndex = 0;
    }

    /// <summary>
    /// The chosen camera, null when the dialog was cancelled
    /// </summary>
    public DsDevice SelectedDevice
    {
      get
      {
        if (DialogResult != DialogResult.OK || listBoxDevices.SelectedIndex < 0) { return null; }
        return (DsDevice)devices[listBoxDevices.SelectedIndex];
      }
    }

    #region Separate components
    private void InitializeComponent()
    {
      this.listBoxDevices = new System.Windows.Forms.ListBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonCancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // listBoxDevices
      // 
      this.listBoxDevices.Location = new System.Drawing.Point(12, 12);
      this.listBoxDevices.Name = "listBoxDevices";
      this.listBoxDevices.Size = new System.Drawing.Size(296, 95);
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(152, 116);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 26);
      this.buttonOK.Text = "OK";
      // 
      // buttonCancel
      // 
      this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonCancel.Location = new System.Drawing.Point(233, 116);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(75, 26);
      this.buttonCancel.Text = "Cancel";
      // 
      // DeviceSelector
      // 
      this.AcceptButton = this.buttonOK;
      this.CancelButton = this.buttonCancel;
      this.ClientSize = new System.Drawing.Size(320, 154);
      this.Controls.Add(this.listBoxDevices);
      this.Controls.Add(this.buttonOK);
      this.Controls.Add(this.buttonCancel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DeviceSelector";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Choose a camera";
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.ListBox listBoxDevices;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonCancel;
    #endregion
  }
}
