/*
 * Shows a picture in a print preview, lets the user choose its size as a percentage, one of nine
 * page positions and the page orientation, and then prints it. Each option handler stores its
 * choice in a field (ratio, pos) or in printDocument's default page settings, then calls
 * InvalidatePreview. That call makes the preview control run the document again.
 * printDocument_BeginPrint records whether the run is a preview, and printDocument_PrintPage
 * scales and places the bitmap from the stored fields. Printing goes through the printer dialog;
 * if that dialog is cancelled, dontclose and FormClosing keep the form open.
 */
#region Using Directives

using System;
using System.Text;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Text.RegularExpressions;

#endregion

namespace LUCY_Viewer
{
    public partial class PicturePrintDialog : System.Windows.Forms.Form
    {

        /// <summary>
        /// Static, so NoPrinterFoundException can read its localized message without a form
        /// instance.
        /// </summary>
        static System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PicturePrintDialog));
        /// <summary>
        /// Picture size as a percent of the shorter side of the page's margin area. It starts at 50
        /// to match radioButton50p, which is checked at design time.
        /// </summary>
        private int ratio = 50;
        /// <summary>
        /// Nine cells of a 3×3 grid in row order, top row first. PrintPage turns each cell into a
        /// multiplier of 0, 1 or 2 on the horizontal and vertical free space.
        /// </summary>
        private enum PicturePosition
        {
            UpLeft,
            Up,
            UpRight,
            Left,
            Middle,
            Right,
            DownLeft,
            Down,
            DownRight
        }
        /// <summary>
        /// Starts as Middle to agree with radioButtonMiddle, which is checked at design time.
        /// </summary>
        private PicturePosition pos = PicturePosition.Middle;
        /// <summary>
        /// The caller's bitmap itself, not a copy, so the constructor's flip is visible to the
        /// caller as well.
        /// </summary>
        private Bitmap bm;
        /// <summary>
        /// Last custom-size text that passed validation; TextChanged puts it back when an edit
        /// produces an invalid value.
        /// </summary>
        private string old_text = "";
        /// <summary>
        /// Set when the printer dialog is cancelled, so buttonPrint's OK result does not close the
        /// form. FormClosing clears it after blocking one close.
        /// </summary>
        private bool dontclose = false;
        /// <summary>
        /// True only while the preview control renders, so the margin outline appears on screen and
        /// not on paper.
        /// </summary>
        private bool preview = false;

        public class NoPrinterFoundException : Exception
        {
            /// <summary>
            /// The message is looked up under the calling thread's current UI culture.
            /// </summary>
            public NoPrinterFoundException() : base(resources.GetString("NoPrinterFoundException", System.Threading.Thread.CurrentThread.CurrentUICulture)) { }
        }

        #region Constructors

        public PicturePrintDialog(Bitmap Cap)
        {
            InitializeComponent();

            bm = Cap;
            // RotateFlip changes this bitmap in place. Rotate180FlipX amounts to a top-to-bottom
            // flip, and every later draw uses the flipped image.
            bm.RotateFlip(RotateFlipType.Rotate180FlipX);

            // The check runs after the flip, so a caller that catches the exception is left
            // holding the already flipped bitmap.
            if (PrinterSettings.InstalledPrinters.Count == 0)
            {
                throw new NoPrinterFoundException();
            }
        }

        #endregion

        /// <summary>
        /// The designer checks neither orientation button. Checking one here shows the current
        /// setting and, through CheckedChanged, writes it back and refreshes the preview.
        /// </summary>
        private void PicturePrintDialog_Load(object sender, EventArgs e)
        {
            if (printDocument.DefaultPageSettings.Landscape == true)
            {
                radioButtonLandscape.Checked = true;
            }
            else
            {
                radioButtonPortrait.Checked = true;
            }
        }

        private void printDocument_PrintPage(System.Object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            int new_w;
            int new_h;
            int h_offset;
            int v_offset;
            int draw_x;
            int draw_y;

            // Scales against the shorter margin side and derives the other side from the bitmap's
            // aspect ratio. Example: margins 650 wide by 900 high, ratio 50, bitmap 640×480 gives
            // new_w 325, h_offset 162, new_h 243 and v_offset 328.
            if (e.MarginBounds.Width > e.MarginBounds.Height)
            {
                new_h = (int)(e.MarginBounds.Height / 100f * ratio);
                v_offset = (e.MarginBounds.Height - new_h) / 2;
                new_w = (int)(((float)new_h / bm.Height) * bm.Width);
                h_offset = (e.MarginBounds.Width - new_w) / 2;
            }
            else
            {
                new_w = (int)(e.MarginBounds.Width / 100f * ratio);
                h_offset = (e.MarginBounds.Width - new_w) / 2;
                new_h = (int)((float)new_w / bm.Width * bm.Height);
                v_offset = (e.MarginBounds.Height - new_h) / 2;
            }

            if (preview == true)
            {
                e.Graphics.DrawRectangle(Pens.Red, e.MarginBounds);
            }

            draw_x = 0;
            draw_y = 0;

            // Each offset is half the free space. Zero offsets put the picture against the top or
            // left margin, one offset centres it, and two reach the bottom or right margin, give
            // or take a unit lost to integer division.
            switch (pos)
            {
                case PicturePosition.UpLeft:
                    draw_x = e.MarginBounds.X;
                    draw_y = e.MarginBounds.Y;
                    break;
                case PicturePosition.Up:
                    draw_x = e.MarginBounds.X + h_offset;
                    draw_y = e.MarginBounds.Y;
                    break;
                case PicturePosition.UpRight:
                    draw_x = e.MarginBounds.X + 2 * h_offset;
                    draw_y = e.MarginBounds.Y;
                    break;
                case PicturePosition.Left:
                    draw_x = e.MarginBounds.X;
                    draw_y = e.MarginBounds.Y + v_offset;
                    break;
                case PicturePosition.Middle:
                    draw_x = e.MarginBounds.X + h_offset;
                    draw_y = e.MarginBounds.Y + v_offset;
                    break;
                case PicturePosition.Right:
                    draw_x = e.MarginBounds.X + 2 * h_offset;
                    draw_y = e.MarginBounds.Y + v_offset;
                    break;
                case PicturePosition.DownLeft:
                    draw_x = e.MarginBounds.X;
                    draw_y = e.MarginBounds.Y + 2 * v_offset;
                    break;
                case PicturePosition.Down:
                    draw_x = e.MarginBounds.X + h_offset;
                    draw_y = e.MarginBounds.Y + 2 * v_offset;
                    break;
                case PicturePosition.DownRight:
                    draw_x = e.MarginBounds.X + 2 * h_offset;
                    draw_y = e.MarginBounds.Y + 2 * v_offset;
                    break;
            }

            e.Graphics.DrawImage(bm, draw_x, draw_y, new_w, new_h);

        }

        /// <summary>
        /// Copies the dialog's settings back onto printDocument, then syncs the orientation
        /// buttons. If a button's state changes, groupBoxOrientation_changed runs too.
        /// </summary>
        private void buttonSetupPage_Click(object sender, System.EventArgs e)
        {
            if (pageSetupDialog.ShowDialog(this) == DialogResult.OK)
            {
                printDocument.PrinterSettings = pageSetupDialog.PrinterSettings;
                printDocument.DefaultPageSettings = pageSetupDialog.PageSettings;
                printPreviewControl.InvalidatePreview();

                if (printDocument.DefaultPageSettings.Landscape == true)
                {
                    radioButtonLandscape.Checked = true;
                }
                else
                {
                    radioButtonPortrait.Checked = true;
                }
            }
        }

        private void radioButton100p_CheckedChanged(object sender, System.EventArgs e)
        {
            sizeBoxAlign_CheckChanged();
        }

        private void radioButton75p_CheckedChanged(object sender, System.EventArgs e)
        {
            sizeBoxAlign_CheckChanged();
        }

        private void radioButton50p_CheckedChanged(object sender, System.EventArgs e)
        {
            sizeBoxAlign_CheckChanged();
        }

        private void radioButton25p_CheckedChanged(object sender, System.EventArgs e)
        {
            sizeBoxAlign_CheckChanged();
        }

        /// <summary>
        /// Checking the custom button focuses the text box and calls its Enter handler directly, so
        /// the Enter key submits the custom value and OK is enabled. Leaving the custom option
        /// disables OK again.
        /// </summary>
        private void radioButtonCustomp_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonCustomp.Checked)
            {
                textBoxCustom.Select();
                textBoxCustom_Enter(null, null);
            }
            else
            {
                buttonOK.Enabled = false;
            }
        }

        /// <summary>
        /// Focusing the box also checks the custom button. Setting Checked to a value it already
        /// has raises no CheckedChanged, so the two handlers do not loop.
        /// </summary>
        private void textBoxCustom_Enter(object sender, System.EventArgs e)
        {
            AcceptButton = buttonOK;
            radioButtonCustomp.Checked = true;
            buttonOK.Enabled = true;
        }

        /// <summary>
        /// CheckedChanged fires for both the button being cleared and the one being set, so this
        /// runs twice per switch and reads the current state each time. With the custom button
        /// checked, none of the four tests match; ratio keeps its last value until buttonOK applies
        /// the typed number.
        /// </summary>
        private void sizeBoxAlign_CheckChanged()
        {
            if (radioButton100p.Checked)
            {
                ratio = 100;
            }

            if (radioButton75p.Checked)
            {
                ratio = 75;
            }

            if (radioButton50p.Checked)
            {
                ratio = 50;
            }

            if (radioButton25p.Checked)
            {
                ratio = 25;
            }
            printPreviewControl.InvalidatePreview();
        }

        private void radioButtonPortrait_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxOrientation_changed();
        }

        private void radioButtonLandscape_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxOrientation_changed();
        }

        /// <summary>
        /// Only the document's default page setting changes; the preview rerun then builds its
        /// margin bounds from the new landscape flag.
        /// </summary>
        private void groupBoxOrientation_changed()
        {

            if (radioButtonPortrait.Checked)
            {
                printDocument.DefaultPageSettings.Landscape = false;
            }

            if (radioButtonLandscape.Checked)
            {
                printDocument.DefaultPageSettings.Landscape = true;
            }

            printPreviewControl.InvalidatePreview();
        }

        private void radioButtonUpLeft_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxAlign_CheckChanged();
        }

        private void radioButtonUp_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxAlign_CheckChanged();
        }

        private void radioButtonUpRight_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxAlign_CheckChanged();
        }

        private void radioButtonLeft_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxAlign_CheckChanged();
        }

        private void radioButtonMiddle_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxAlign_CheckChanged();
        }

        private void radioButtonRight_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxAlign_CheckChanged();
        }

        private void radioButtonDownLeft_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxAlign_CheckChanged();
        }

        private void radioButtonDown_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxAlign_CheckChanged();
        }

        private void radioButtonDownRight_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            groupBoxAlign_CheckChanged();
        }

        /// <summary>
        /// The buttons share one group box and so exclude each other; whichever one is checked
        /// decides pos.
        /// </summary>
        private void groupBoxAlign_CheckChanged()
        {
            if (radioButtonUpLeft.Checked)
            {
                pos = PicturePosition.UpLeft;
            }

            if (radioButtonUp.Checked)
            {
                pos = PicturePosition.Up;
            }

            if (radioButtonUpRight.Checked)
            {
                pos = PicturePosition.UpRight;
            }

            if (radioButtonLeft.Checked)
            {
                pos = PicturePosition.Left;
            }

            if (radioButtonMiddle.Checked)
            {
                pos = PicturePosition.Middle;
            }

            if (radioButtonRight.Checked)
            {
                pos = PicturePosition.Right;
            }

            if (radioButtonDownLeft.Checked)
            {
                pos = PicturePosition.DownLeft;
            }

            if (radioButtonDown.Checked)
            {
                pos = PicturePosition.Down;
            }

            if (radioButtonDownRight.Checked)
            {
                pos = PicturePosition.DownRight;
            }

            printPreviewControl.InvalidatePreview();
        }

        /// <summary>
        /// buttonPrint's DialogResult.OK closes the form after this handler returns. A cancelled
        /// printer dialog sets dontclose so FormClosing keeps the form open; a confirmed one prints
        /// with the current choices.
        /// </summary>
        private void buttonPrint_Click(object sender, EventArgs e)
        {
            DialogResult result = printDialog.ShowDialog(this);

            if (result == DialogResult.OK)
            {
                dontclose = false;
                // The preview control leaves its own print controller on the document.
                printDocument.PrintController = new StandardPrintController();
                printDocument.Print();
            }
            else
            {
                dontclose = true;
            }
        }

        /// <summary>
        /// Both the preview control and a real print raise BeginPrint; only PrintToPreview marks a
        /// preview run.
        /// </summary>
        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            if (e.PrintAction == PrintAction.PrintToPreview)
            {
                preview = true;
            }
            else
            {
                preview = false;
            }
        }

        /// <summary>
        /// Only digits and control keys reach the box. Enter is a control character, so it passes
        /// the filter and applies the value.
        /// </summary>
        private void textBoxCustom_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ((!char.IsDigit(e.KeyChar)) && (!char.IsControl(e.KeyChar)))       // discard
            {
                e.Handled = true;
            }

            if (e.KeyChar == 0x0D)        // ENTER
            {
                buttonOK_Click(null, null);
            }
        }

        /// <summary>
        /// Pasted text bypasses KeyPress, so this handler enforces the 1–100 range. Example: with
        /// "10" accepted, typing 5 gives "105", which fails the pattern and is reset to "10" with
        /// the caret at the end.
        /// </summary>
        private void textBoxCustom_TextChanged(object sender, EventArgs e)
        {
            string new_text = this.textBoxCustom.Text;

            // A lone 0 is cleared, so the value can never start with a zero; old_text keeps its
            // previous value.
            if (new_text == "0")
            {
                this.textBoxCustom.Text = "";
                this.textBoxCustom.SelectionStart = old_text.Length;
            }
            else if (new_text != "")
            {
                // Accepts 1–9, 10–99 or exactly 100; the anchors allow at most one match.
                Regex ex = new Regex(@"^([1-9]|[1-9]\d|100)$");

                if (ex.Matches(new_text).Count != 1)
                {
                    this.textBoxCustom.Text = old_text;
                    this.textBoxCustom.SelectionStart = old_text.Length;
                }
                else
                {
                    old_text = new_text;
                }
            }
        }

        /// <summary>
        /// TextChanged keeps the text empty or within 1–100, so the conversion only sees those
        /// values. Empty text leaves ratio unchanged.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (textBoxCustom.Text != "")
            {
                ratio = Convert.ToInt32(textBoxCustom.Text);
                printPreviewControl.InvalidatePreview();

            }
        }

        /// <summary>
        /// Blocks a single close after a cancelled printer dialog; resetting the flag lets the next
        /// close through.
        /// </summary>
        private void PicturePrintDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (dontclose == true)
            {
                e.Cancel = true;
                dontclose = false;
            }
        }

        /// <summary>
        /// Makes buttonPrint the target of the Enter key again once the custom box loses focus.
        /// </summary>
        private void textBoxCustom_Leave(object sender, EventArgs e)
        {
            AcceptButton = buttonPrint;
        }
    }
}
