// Stand-in for the maker's SelsaRen.Common.UI.Forms library (not served): message boxes over the
// WinForms MessageBox. A test may set TestAnswer to answer instead of the user.
using System;
using System.Windows.Forms;

namespace SelsaRen.Common.UI.Forms
{
    public static class MetroMessage
    {
        /// <summary>
        /// When set, gets each message's text and gives the answer; no box is shown.
        /// </summary>
        public static Func<string, DialogResult> TestAnswer { get; set; }

        public static DialogResult Question(IWin32Window owner, string text, MessageBoxButtons buttons)
        {
            return Show(owner, text, buttons, MessageBoxIcon.Question);
        }

        public static DialogResult Warning(IWin32Window owner, string text, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return Show(owner, text, buttons, MessageBoxIcon.Warning);
        }

        public static DialogResult Info(IWin32Window owner, string text)
        {
            return Show(owner, text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static DialogResult Show(IWin32Window owner, string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (TestAnswer != null)
            {
                return TestAnswer(text);
            }
            return MessageBox.Show(owner, text, Application.ProductName, buttons, icon);
        }
    }
}
