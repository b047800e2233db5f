// Stand-in for the maker's SelsaRen.Common.UI library (not served): icons and overlays as blank
// placeholder images, and themes applied as the DevExpress skin.
using System.Drawing;
using DevExpress.LookAndFeel;

namespace SelsaRen.Common.UI
{
    /// <summary>
    /// One icon of the icon set; Small gives its 16x16 picture, drawn over the overlay if given.
    /// </summary>
    public class IconImage
    {
        public Image Small(Image overlay = null)
        {
            var image = new Bitmap(16, 16);
            if (overlay != null)
            {
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.DrawImage(overlay, 0, 0, 16, 16);
                }
            }
            return image;
        }
    }

    public static class Icons
    {
        public static readonly IconImage OpenBlackBackground = new IconImage();
        public static readonly IconImage CirclesCircleCancel = new IconImage();
        public static readonly IconImage Save = new IconImage();
        public static readonly IconImage Key = new IconImage();
        public static readonly IconImage SecurityUnknown = new IconImage();
        public static readonly IconImage ApplicationAddhighlightedTableJoin02 = new IconImage();
        public static readonly IconImage ForeignKey = new IconImage();
        public static readonly IconImage ToolsFxCalculator = new IconImage();
        public static readonly IconImage FrameStoredProcedure = new IconImage();
        public static readonly IconImage FrameToolboxView = new IconImage();
        public static readonly IconImage Information = new IconImage();
    }

    public static class Overlays
    {
        public static readonly Image layer_17 = new Bitmap(16, 16);
    }

    /// <summary>
    /// The theme to apply, by its skin name.
    /// </summary>
    public interface IThemeOptions
    {
        string Theme { get; }
    }

    public static class Theming
    {
        /// <summary>
        /// Makes the named theme the skin of every form.
        /// </summary>
        public static void ApplyThemes(IThemeOptions options)
        {
            UserLookAndFeel.Default.SkinName = options.Theme;
        }
    }
}
