using System.Windows.Forms;

namespace Pritelio.CustomerService.Reporting
{
    /// <summary>
    /// MessageBox.Show that reads and aligns right to left when its owner does.
    /// </summary>
    internal static class RightToLeftAwareMessageBox
    {
        public static DialogResult Show( IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon )
        {
            MessageBoxOptions options = 0;
            Control control = owner as Control;
            if ( control != null && control.RightToLeft == RightToLeft.Yes )
            {
                options = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
            }

            return MessageBox.Show( owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, options );
        }
    }
}
