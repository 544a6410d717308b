// Stand-in for the system's property frame (OleCreatePropertyFrame in oleaut32.dll): a plain
// modal form listing the object's property pages with their current values.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DirectShowLib
{
    public static class OleAut32
    {
        public static int OleCreatePropertyFrame(IntPtr hwndOwner, int x, int y, string lpszCaption, int cObjects,
            ref object ppUnk, int cPages, IntPtr lpPageClsID, int lcid, int dwReserved, IntPtr lpvReserved)
        {
            Camera camera = ppUnk as Camera;
            using (Form frame = new Form())
            {
                frame.Text = lpszCaption;
                // x, y and lcid are ignored and the frame is centred, whereas the system frame is
                // placed at x, y; the result is always 0.
                frame.StartPosition = FormStartPosition.CenterParent;
                ListBox pages = new ListBox();
                pages.Dock = DockStyle.Fill;
                for (int i = 0; i < cPages; i++)
                {
                    byte[] clsid = new byte[16];
                    Marshal.Copy(lpPageClsID + 16 * i, clsid, 0, 16);
                    pages.Items.Add(camera != null ? camera.DescribePage(new Guid(clsid)) : new Guid(clsid).ToString());
                }
                Button ok = new Button();
                ok.Text = "OK";
                ok.Dock = DockStyle.Bottom;
                ok.DialogResult = DialogResult.OK;
                frame.Controls.Add(pages);
                frame.Controls.Add(ok);
                frame.ShowDialog(Control.FromHandle(hwndOwner));
            }
            return 0;
        }
    }
}
