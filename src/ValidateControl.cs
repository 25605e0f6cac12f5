/*
 * Checks Windows Forms controls for empty text.
 */
using System.Windows.Forms;

namespace CYBEREL.Common.Lib.Helpers
{
    public class ValidateControl
    {
        public static bool ValidateEmptyText(string message, params Control[] ctrl )
        {
            foreach (Control c in ctrl)
            {
                // Controls are checked in argument order. The first one whose Text is null or
                // empty gets the message as its Text and gets focus, and the controls after it are
                // not checked.
                if (string.IsNullOrEmpty(c.Text))
                {
                    c.Text = message;
                    c.Focus();
                    return false;
                }
            }
            return true;
        }

        public static bool ValidateEmptyText(params Control[] ctrl)
        {
            return ValidateEmptyText("Nevyplněno", ctrl);
        }
    }
}
