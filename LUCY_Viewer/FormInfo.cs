/*
 * Fixed dialog that shows the product name and the assembly version, filled in after the designer
 * layout is built.
 */
using System;
using System.Windows.Forms;

namespace LUCY_Viewer
{
  /// <summary>
  /// Help > Info: the program's name and version
  /// </summary>
  public class FormInfo : Form
  {
    public FormInfo()
    {
      InitializeComponent();
      labelName.Text = Application.ProductName;
      labelVersion.Text = "Version " + typeof(FormInfo).Assembly.GetName().Version;
    }

    #region Separate components
    private void InitializeComponent()
    {
      this.labelName = new System.Windows.Forms.Label();
      this.labelVersion = new System.Windows.Forms.Label();
      this.buttonOK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // labelName
      // 
      this.labelName.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
      this.labelName.Location = new System.Drawing.Point(12, 12);
      this.labelName.Name = "labelName";
      this.labelName.Size = new System.Drawing.Size(236, 20);
      // 
      // labelVersion
      // 
      this.labelVersion.Location = new System.Drawing.Point(12, 36);
      this.labelVersion.Name = "labelVersion";
      this.labelVersion.Size = new System.Drawing.Size(236, 20);
      // 
      // buttonOK
      // 
      this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buttonOK.Location = new System.Drawing.Point(173, 66);
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Size = new System.Drawing.Size(75, 26);
      this.buttonOK.Text = "OK";
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // FormInfo
      // 
      this.AcceptButton = this.buttonOK;
      this.ClientSize = new System.Drawing.Size(260, 104);
      this.Controls.Add(this.labelName);
      this.Controls.Add(this.labelVersion);
      this.Controls.Add(this.buttonOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormInfo";
      this.Text = "Info";
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Close is needed when the form is shown modeless, because there the button's DialogResult
    /// does not close it.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
      Close();
    }

    private System.Windows.Forms.Label labelName;
    private System.Windows.Forms.Label labelVersion;
    private System.Windows.Forms.Button buttonOK;
    #endregion
  }
}
