using System.Drawing;
using System.Windows.Forms;

namespace LibraryTracker
{
    /// <summary>
    /// The cards' text box: .NET Framework 4.8's TextBox has no PlaceholderText, so the hint is
    /// drawn in grey here while the box is empty.
    /// </summary>
    public class TextBox : System.Windows.Forms.TextBox
    {
        private const int WM_PAINT = 0x000F;
        private string placeholderText = "";

        public string PlaceholderText
        {
            get { return placeholderText; }
            set { placeholderText = value; Invalidate(); }
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The hint is painted over the empty box after the base control has drawn itself.
            if (m.Msg == WM_PAINT && Text.Length == 0 && placeholderText.Length > 0)
            {
                using var g = CreateGraphics();
                TextRenderer.DrawText(g, placeholderText, Font, ClientRectangle, Color.Gray, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }
    }
}
