namespace LUCY_Viewer
{
    partial class PicturePrintDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PicturePrintDialog));
            this.printPreviewControl = new System.Windows.Forms.PrintPreviewControl();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.buttonSetupPage = new System.Windows.Forms.Button();
            this.buttonPrint = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.printDialog = new System.Windows.Forms.PrintDialog();
            this.pageSetupDialog = new System.Windows.Forms.PageSetupDialog();
            this.groupBoxSize = new System.Windows.Forms.GroupBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.textBoxCustom = new System.Windows.Forms.TextBox();
            this.radioButtonCustomp = new System.Windows.Forms.RadioButton();
            this.radioButton25p = new System.Windows.Forms.RadioButton();
            this.radioButton50p = new System.Windows.Forms.RadioButton();
            this.radioButton75p = new System.Windows.Forms.RadioButton();
            this.radioButton100p = new System.Windows.Forms.RadioButton();
            this.groupBoxAlign = new System.Windows.Forms.GroupBox();
            this.radioButtonUpLeft = new System.Windows.Forms.RadioButton();
            this.radioButtonDownLeft = new System.Windows.Forms.RadioButton();
            this.radioButtonDownRight = new System.Windows.Forms.RadioButton();
            this.radioButtonUpRight = new System.Windows.Forms.RadioButton();
            this.radioButtonMiddle = new System.Windows.Forms.RadioButton();
            this.radioButtonDown = new System.Windows.Forms.RadioButton();
            this.radioButtonRight = new System.Windows.Forms.RadioButton();
            this.radioButtonLeft = new System.Windows.Forms.RadioButton();
            this.radioButtonUp = new System.Windows.Forms.RadioButton();
            this.radioButtonPortrait = new System.Windows.Forms.RadioButton();
            this.radioButtonLandscape = new System.Windows.Forms.RadioButton();
            this.groupBoxOrientation = new System.Windows.Forms.GroupBox();
            this.groupBoxSize.SuspendLayout();
            this.groupBoxAlign.SuspendLayout();
            this.groupBoxOrientation.SuspendLayout();
            this.SuspendLayout();
            // 
            // printPreviewControl
            // 
            this.printPreviewControl.AccessibleDescription = null;
            this.printPreviewControl.AccessibleName = null;
            resources.ApplyResources(this.printPreviewControl, "printPreviewControl");
            this.printPreviewControl.AutoZoom = false;
            this.printPreviewControl.BackgroundImage = null;
            this.printPreviewControl.Document = this.printDocument;
            this.printPreviewControl.Font = null;
            this.printPreviewControl.Name = "printPreviewControl";
            this.printPreviewControl.Zoom = 0.3515825491873396;
            // 
            // printDocument
            // 
            this.printDocument.DocumentName = "Picture";
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            this.printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_BeginPrint);
            // 
            // buttonSetupPage
            // 
            this.buttonSetupPage.AccessibleDescription = null;
            this.buttonSetupPage.AccessibleName = null;
            resources.ApplyResources(this.buttonSetupPage, "buttonSetupPage");
            this.buttonSetupPage.BackgroundImage = null;
            this.buttonSetupPage.Font = null;
            this.buttonSetupPage.Name = "buttonSetupPage";
            this.buttonSetupPage.UseVisualStyleBackColor = true;
            this.buttonSetupPage.Click += new System.EventHandler(this.buttonSetupPage_Click);
            // 
            // buttonPrint
            // 
            this.buttonPrint.AccessibleDescription = null;
            this.buttonPrint.AccessibleName = null;
            resources.ApplyResources(this.buttonPrint, "buttonPrint");
            this.buttonPrint.BackgroundImage = null;
            this.buttonPrint.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonPrint.Font = null;
            this.buttonPrint.Name = "buttonPrint";
            this.buttonPrint.UseVisualStyleBackColor = true;
            this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleDescription = null;
            this.buttonCancel.AccessibleName = null;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.BackgroundImage = null;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = null;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // printDialog
            // 
            this.printDialog.Document = this.printDocument;
            this.printDialog.UseEXDialog = true;
            // 
            // pageSetupDialog
            // 
            this.pageSetupDialog.Document = this.printDocument;
            this.pageSetupDialog.EnableMetric = true;
            // 
            // groupBoxSize
            // 
            this.groupBoxSize.AccessibleDescription = null;
            this.groupBoxSize.AccessibleName = null;
            resources.ApplyResources(this.groupBoxSize, "groupBoxSize");
            this.groupBoxSize.BackgroundImage = null;
            this.groupBoxSize.Controls.Add(this.buttonOK);
            this.groupBoxSize.Controls.Add(this.textBoxCustom);
            this.groupBoxSize.Controls.Add(this.radioButtonCustomp);
            this.groupBoxSize.Controls.Add(this.radioButton25p);
            this.groupBoxSize.Controls.Add(this.radioButton50p);
            this.groupBoxSize.Controls.Add(this.radioButton75p);
            this.groupBoxSize.Controls.Add(this.radioButton100p);
            this.groupBoxSize.Font = null;
            this.groupBoxSize.Name = "groupBoxSize";
            this.groupBoxSize.TabStop = false;
            // 
            // buttonOK
            // 
            this.buttonOK.AccessibleDescription = null;
            this.buttonOK.AccessibleName = null;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.BackgroundImage = null;
            this.buttonOK.Font = null;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // textBoxCustom
            // 
            this.textBoxCustom.AccessibleDescription = null;
            this.textBoxCustom.AccessibleName = null;
            resources.ApplyResources(this.textBoxCustom, "textBoxCustom");
            this.textBoxCustom.BackgroundImage = null;
            this.textBoxCustom.Font = null;
            this.textBoxCustom.Name = "textBoxCustom";
            this.textBoxCustom.Enter += new System.EventHandler(this.textBoxCustom_Enter);
            this.textBoxCustom.Leave += new System.EventHandler(this.textBoxCustom_Leave);
            this.textBoxCustom.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxCustom_KeyPress);
            this.textBoxCustom.TextChanged += new System.EventHandler(this.textBoxCustom_TextChanged);
            // 
            // radioButtonCustomp
            // 
            this.radioButtonCustomp.AccessibleDescription = null;
            this.radioButtonCustomp.AccessibleName = null;
            resources.ApplyResources(this.radioButtonCustomp, "radioButtonCustomp");
            this.radioButtonCustomp.BackgroundImage = null;
            this.radioButtonCustomp.Font = null;
            this.radioButtonCustomp.Name = "radioButtonCustomp";
            this.radioButtonCustomp.UseVisualStyleBackColor = true;
            this.radioButtonCustomp.CheckedChanged += new System.EventHandler(this.radioButtonCustomp_CheckedChanged);
            // 
            // radioButton25p
            // 
            this.radioButton25p.AccessibleDescription = null;
            this.radioButton25p.AccessibleName = null;
            resources.ApplyResources(this.radioButton25p, "radioButton25p");
            this.radioButton25p.BackgroundImage = null;
            this.radioButton25p.Font = null;
            this.radioButton25p.Name = "radioButton25p";
            this.radioButton25p.UseVisualStyleBackColor = true;
            this.radioButton25p.CheckedChanged += new System.EventHandler(this.radioButton25p_CheckedChanged);
            // 
            // radioButton50p
            // 
            this.radioButton50p.AccessibleDescription = null;
            this.radioButton50p.AccessibleName = null;
            resources.ApplyResources(this.radioButton50p, "radioButton50p");
            this.radioButton50p.BackgroundImage = null;
            this.radioButton50p.Checked = true;
            this.radioButton50p.Font = null;
            this.radioButton50p.Name = "radioButton50p";
            this.radioButton50p.TabStop = true;
            this.radioButton50p.UseVisualStyleBackColor = true;
            this.radioButton50p.CheckedChanged += new System.EventHandler(this.radioButton50p_CheckedChanged);
            // 
            // radioButton75p
            // 
            this.radioButton75p.AccessibleDescription = null;
            this.radioButton75p.AccessibleName = null;
            resources.ApplyResources(this.radioButton75p, "radioButton75p");
            this.radioButton75p.BackgroundImage = null;
            this.radioButton75p.Font = null;
            this.radioButton75p.Name = "radioButton75p";
            this.radioButton75p.UseVisualStyleBackColor = true;
            this.radioButton75p.CheckedChanged += new System.EventHandler(this.radioButton75p_CheckedChanged);
            // 
            // radioButton100p
            // 
            this.radioButton100p.AccessibleDescription = null;
            this.radioButton100p.AccessibleName = null;
            resources.ApplyResources(this.radioButton100p, "radioButton100p");
            this.radioButton100p.BackgroundImage = null;
            this.radioButton100p.Font = null;
            this.radioButton100p.Name = "radioButton100p";
            this.radioButton100p.UseVisualStyleBackColor = true;
            this.radioButton100p.CheckedChanged += new System.EventHandler(this.radioButton100p_CheckedChanged);
            // 
            // groupBoxAlign
            // 
            this.groupBoxAlign.AccessibleDescription = null;
            this.groupBoxAlign.AccessibleName = null;
            resources.ApplyResources(this.groupBoxAlign, "groupBoxAlign");
            this.groupBoxAlign.BackgroundImage = null;
            this.groupBoxAlign.Controls.Add(this.radioButtonUpLeft);
            this.groupBoxAlign.Controls.Add(this.radioButtonDownLeft);
            this.groupBoxAlign.Controls.Add(this.radioButtonDownRight);
            this.groupBoxAlign.Controls.Add(this.radioButtonUpRight);
            this.groupBoxAlign.Controls.Add(this.radioButtonMiddle);
            this.groupBoxAlign.Controls.Add(this.radioButtonDown);
            this.groupBoxAlign.Controls.Add(this.radioButtonRight);
            this.groupBoxAlign.Controls.Add(this.radioButtonLeft);
            this.groupBoxAlign.Controls.Add(this.radioButtonUp);
            this.groupBoxAlign.Font = null;
            this.groupBoxAlign.Name = "groupBoxAlign";
            this.groupBoxAlign.TabStop = false;
            // 
            // radioButtonUpLeft
            // 
            this.radioButtonUpLeft.AccessibleDescription = null;
            this.radioButtonUpLeft.AccessibleName = null;
            resources.ApplyResources(this.radioButtonUpLeft, "radioButtonUpLeft");
            this.radioButtonUpLeft.BackgroundImage = null;
            this.radioButtonUpLeft.Font = null;
            this.radioButtonUpLeft.Name = "radioButtonUpLeft";
            this.radioButtonUpLeft.UseVisualStyleBackColor = true;
            this.radioButtonUpLeft.CheckedChanged += new System.EventHandler(this.radioButtonUpLeft_CheckedChanged);
            // 
            // radioButtonDownLeft
            // 
            this.radioButtonDownLeft.AccessibleDescription = null;
            this.radioButtonDownLeft.AccessibleName = null;
            resources.ApplyResources(this.radioButtonDownLeft, "radioButtonDownLeft");
            this.radioButtonDownLeft.BackgroundImage = null;
            this.radioButtonDownLeft.Font = null;
            this.radioButtonDownLeft.Name = "radioButtonDownLeft";
            this.radioButtonDownLeft.UseVisualStyleBackColor = true;
            this.radioButtonDownLeft.CheckedChanged += new System.EventHandler(this.radioButtonDownLeft_CheckedChanged);
            // 
            // radioButtonDownRight
            // 
            this.radioButtonDownRight.AccessibleDescription = null;
            this.radioButtonDownRight.AccessibleName = null;
            resources.ApplyResources(this.radioButtonDownRight, "radioButtonDownRight");
            this.radioButtonDownRight.BackgroundImage = null;
            this.radioButtonDownRight.Font = null;
            this.radioButtonDownRight.Name = "radioButtonDownRight";
            this.radioButtonDownRight.UseVisualStyleBackColor = true;
            this.radioButtonDownRight.CheckedChanged += new System.EventHandler(this.radioButtonDownRight_CheckedChanged);
            // 
            // radioButtonUpRight
            // 
            this.radioButtonUpRight.AccessibleDescription = null;
            this.radioButtonUpRight.AccessibleName = null;
            resources.ApplyResources(this.radioButtonUpRight, "radioButtonUpRight");
            this.radioButtonUpRight.BackgroundImage = null;
            this.radioButtonUpRight.Font = null;
            this.radioButtonUpRight.Name = "radioButtonUpRight";
            this.radioButtonUpRight.UseVisualStyleBackColor = true;
            this.radioButtonUpRight.CheckedChanged += new System.EventHandler(this.radioButtonUpRight_CheckedChanged);
            // 
            // radioButtonMiddle
            // 
            this.radioButtonMiddle.AccessibleDescription = null;
            this.radioButtonMiddle.AccessibleName = null;
            resources.ApplyResources(this.radioButtonMiddle, "radioButtonMiddle");
            this.radioButtonMiddle.BackgroundImage = null;
            this.radioButtonMiddle.Checked = true;
            this.radioButtonMiddle.Font = null;
            this.radioButtonMiddle.Name = "radioButtonMiddle";
            this.radioButtonMiddle.TabStop = true;
            this.radioButtonMiddle.UseVisualStyleBackColor = true;
            this.radioButtonMiddle.CheckedChanged += new System.EventHandler(this.radioButtonMiddle_CheckedChanged);
            // 
            // radioButtonDown
            // 
            this.radioButtonDown.AccessibleDescription = null;
            this.radioButtonDown.AccessibleName = null;
            resources.ApplyResources(this.radioButtonDown, "radioButtonDown");
            this.radioButtonDown.BackgroundImage = null;
            this.radioButtonDown.Font = null;
            this.radioButtonDown.Name = "radioButtonDown";
            this.radioButtonDown.UseVisualStyleBackColor = true;
            this.radioButtonDown.CheckedChanged += new System.EventHandler(this.radioButtonDown_CheckedChanged);
            // 
            // radioButtonRight
            // 
            this.radioButtonRight.AccessibleDescription = null;
            this.radioButtonRight.AccessibleName = null;
            resources.ApplyResources(this.radioButtonRight, "radioButtonRight");
            this.radioButtonRight.BackgroundImage = null;
            this.radioButtonRight.Font = null;
            this.radioButtonRight.Name = "radioButtonRight";
            this.radioButtonRight.UseVisualStyleBackColor = true;
            this.radioButtonRight.CheckedChanged += new System.EventHandler(this.radioButtonRight_CheckedChanged);
            // 
            // radioButtonLeft
            // 
            this.radioButtonLeft.AccessibleDescription = null;
            this.radioButtonLeft.AccessibleName = null;
            resources.ApplyResources(this.radioButtonLeft, "radioButtonLeft");
            this.radioButtonLeft.BackgroundImage = null;
            this.radioButtonLeft.Font = null;
            this.radioButtonLeft.Name = "radioButtonLeft";
            this.radioButtonLeft.UseVisualStyleBackColor = true;
            this.radioButtonLeft.CheckedChanged += new System.EventHandler(this.radioButtonLeft_CheckedChanged);
            // 
            // radioButtonUp
            // 
            this.radioButtonUp.AccessibleDescription = null;
            this.radioButtonUp.AccessibleName = null;
            resources.ApplyResources(this.radioButtonUp, "radioButtonUp");
            this.radioButtonUp.BackgroundImage = null;
            this.radioButtonUp.Font = null;
            this.radioButtonUp.Name = "radioButtonUp";
            this.radioButtonUp.UseVisualStyleBackColor = true;
            this.radioButtonUp.CheckedChanged += new System.EventHandler(this.radioButtonUp_CheckedChanged);
            // 
            // radioButtonPortrait
            // 
            this.radioButtonPortrait.AccessibleDescription = null;
            this.radioButtonPortrait.AccessibleName = null;
            resources.ApplyResources(this.radioButtonPortrait, "radioButtonPortrait");
            this.radioButtonPortrait.BackgroundImage = null;
            this.radioButtonPortrait.Font = null;
            this.radioButtonPortrait.Name = "radioButtonPortrait";
            this.radioButtonPortrait.TabStop = true;
            this.radioButtonPortrait.UseVisualStyleBackColor = true;
            this.radioButtonPortrait.CheckedChanged += new System.EventHandler(this.radioButtonPortrait_CheckedChanged);
            // 
            // radioButtonLandscape
            // 
            this.radioButtonLandscape.AccessibleDescription = null;
            this.radioButtonLandscape.AccessibleName = null;
            resources.ApplyResources(this.radioButtonLandscape, "radioButtonLandscape");
            this.radioButtonLandscape.BackgroundImage = null;
            this.radioButtonLandscape.Font = null;
            this.radioButtonLandscape.Name = "radioButtonLandscape";
            this.radioButtonLandscape.TabStop = true;
            this.radioButtonLandscape.UseVisualStyleBackColor = true;
            this.radioButtonLandscape.CheckedChanged += new System.EventHandler(this.radioButtonLandscape_CheckedChanged);
            // 
            // groupBoxOrientation
            // 
            this.groupBoxOrientation.AccessibleDescription = null;
            this.groupBoxOrientation.AccessibleName = null;
            resources.ApplyResources(this.groupBoxOrientation, "groupBoxOrientation");
            this.groupBoxOrientation.BackgroundImage = null;
            this.groupBoxOrientation.Controls.Add(this.radioButtonPortrait);
            this.groupBoxOrientation.Controls.Add(this.radioButtonLandscape);
            this.groupBoxOrientation.Font = null;
            this.groupBoxOrientation.Name = "groupBoxOrientation";
            this.groupBoxOrientation.TabStop = false;
            // 
            // PicturePrintDialog
            // 
            this.AcceptButton = this.buttonPrint;
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBoxOrientation);
            this.Controls.Add(this.groupBoxAlign);
            this.Controls.Add(this.groupBoxSize);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonPrint);
            this.Controls.Add(this.buttonSetupPage);
            this.Controls.Add(this.printPreviewControl);
            this.Font = null;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PicturePrintDialog";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PicturePrintDialog_FormClosing);
            this.Load += new System.EventHandler(this.PicturePrintDialog_Load);
            this.groupBoxSize.ResumeLayout(false);
            this.groupBoxSize.PerformLayout();
            this.groupBoxAlign.ResumeLayout(false);
            this.groupBoxAlign.PerformLayout();
            this.groupBoxOrientation.ResumeLayout(false);
            this.groupBoxOrientation.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PrintPreviewControl printPreviewControl;
        private System.Windows.Forms.Button buttonSetupPage;
        private System.Windows.Forms.Button buttonPrint;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.PrintDialog printDialog;
        private System.Windows.Forms.PageSetupDialog pageSetupDialog;
        private System.Drawing.Printing.PrintDocument printDocument;
        private System.Windows.Forms.GroupBox groupBoxSize;
        private System.Windows.Forms.RadioButton radioButton25p;
        private System.Windows.Forms.RadioButton radioButton50p;
        private System.Windows.Forms.RadioButton radioButton75p;
        private System.Windows.Forms.RadioButton radioButton100p;
        private System.Windows.Forms.GroupBox groupBoxAlign;
        private System.Windows.Forms.RadioButton radioButtonDown;
        private System.Windows.Forms.RadioButton radioButtonRight;
        private System.Windows.Forms.RadioButton radioButtonLeft;
        private System.Windows.Forms.RadioButton radioButtonUp;
        private System.Windows.Forms.RadioButton radioButtonCustomp;
        private System.Windows.Forms.TextBox textBoxCustom;
        private System.Windows.Forms.RadioButton radioButtonUpLeft;
        private System.Windows.Forms.RadioButton radioButtonDownLeft;
        private System.Windows.Forms.RadioButton radioButtonDownRight;
        private System.Windows.Forms.RadioButton radioButtonUpRight;
        private System.Windows.Forms.RadioButton radioButtonMiddle;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.RadioButton radioButtonPortrait;
        private System.Windows.Forms.RadioButton radioButtonLandscape;
        private System.Windows.Forms.GroupBox groupBoxOrientation;
    }
}
