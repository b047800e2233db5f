// Stand-in for the maker's licensing service (not served, and not rebuilt): it always refuses, so
// no activation is ever valid.
using System.Windows.Forms;
using SelsaRen.Common.UI.Forms;

namespace SelsaRen.Common.Licensing
{
    public static class Activation
    {
        public static bool IsValid(string productName)
        {
            return false;
        }

        /// <summary>
        /// Asks the licence server to activate the product; it refuses, and the user is told.
        /// </summary>
        public static bool Activate(IWin32Window owner, string productName)
        {
            MetroMessage.Warning(owner, string.Format("The licence server refused to activate {0}.", productName));
            return false;
        }
    }
}
