// Stand-in for DevExpress.Utils (DevExpress WinForms, not served): appearances, image collections
// and tooltips, built on System.Windows.Forms.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
    }

    /// <summary>
    /// Colours of a control in one state.
    /// </summary>
    public class AppearanceObject
    {
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();
    }

    /// <summary>
    /// Serialized images of an ImageCollection.
    /// </summary>
    public class ImageCollectionStreamer
    {
        public List<Image> Images { get; } = new List<Image>();
    }

    public class ImageCollection : Component, ISupportInitialize
    {
        public ImageCollection(IContainer container)
        {
            container?.Add(this);
        }

        public List<Image> Images { get; } = new List<Image>();

        public ImageCollectionStreamer ImageStream
        {
            get
            {
                var streamer = new ImageCollectionStreamer();
                streamer.Images.AddRange(Images);
                return streamer;
            }
            set
            {
                Images.Clear();
                if (value != null)
                {
                    Images.AddRange(value.Images);
                }
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem
    {
    }

    public class SuperToolTip
    {
        public List<ToolTipItem> Items { get; } = new List<ToolTipItem>();
    }

    /// <summary>
    /// Shows titled tooltips through a WinForms ToolTip.
    /// </summary>
    public class ToolTipController : Component
    {
        private readonly ToolTip m_toolTip = new ToolTip();
        private readonly Dictionary<Control, SuperToolTip> m_superTips = new Dictionary<Control, SuperToolTip>();

        public ToolTipController(IContainer container)
        {
            container?.Add(this);
        }

        public void SetTitle(Control control, string title)
        {
            m_toolTip.ToolTipTitle = title;
        }

        public void SetSuperTip(Control control, SuperToolTip superTip)
        {
            m_superTips[control] = superTip;
            m_toolTip.ToolTipTitle = superTip.Items.OfType<ToolTipTitleItem>().Select(i => i.Text).FirstOrDefault() ?? string.Empty;
            m_toolTip.SetToolTip(control, string.Join("\n", superTip.Items.Where(i => !(i is ToolTipTitleItem)).Select(i => i.Text)));
        }

        public SuperToolTip GetSuperTip(Control control)
        {
            m_superTips.TryGetValue(control, out SuperToolTip superTip);
            return superTip;
        }

        /// <summary>
        /// The text the tooltip shows for the control.
        /// </summary>
        public string GetToolTip(Control control) => m_toolTip.GetToolTip(control);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.Portable
{
    public struct PortablePadding
    {
        public PortablePadding(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; }
        public int Top { get; }
        public int Right { get; }
        public int Bottom { get; }
    }
}
