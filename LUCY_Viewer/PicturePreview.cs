using System;
using System.Drawing;
using System.Windows.Forms;

namespace LUCY_Viewer
{
  /// <summary>
  /// Shows the snapshot while the save dialog is open.
  /// </summary>
  public class PicturePreview : Form
  {
    public PicturePreview(Bitmap bm)
    {
      InitializeComponent();
      // The camera's rows come bottom-up. The bitmap is turned upright in place, as in
      // PicturePrintDialog, so the file saved from it is upright too.
      bm.RotateFlip(RotateFlipType.Rotate180FlipX);
      pictureBox.Image = bm;
    }

    #region Separate components
    private void InitializeComponent()
    {
      this.pictureBox = new System.Windows.Forms.PictureBox();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // pictureBox
      // 
      this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
      this.pictureBox.TabStop = false;
      // 
      // PicturePreview
      // 
      this.ClientSize = new System.Drawing.Size(320, 240);
      this.Controls.Add(this.pictureBox);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.Name = "PicturePreview";
      this.ShowInTaskbar = false;
      this.Text = "Preview";
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.PictureBox pictureBox;
    #endregion
  }
}
