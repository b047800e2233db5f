using System;
using System.Collections.Generic;
using System.Drawing;

namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// A menu item of an add-in; Items holds its submenu.
    /// </summary>
    public class Item
    {
        #region Fields

        /// <summary>
        /// Stands for a separator wherever it is added.
        /// </summary>
        public static readonly Item SEPARATOR = new Item("-");

        private readonly Action<Item> m_onClick;

        #endregion

        public Item(string text, Image image = null, Action<Item> onClick = null, string toolTip = "",
            bool itemVisibility = true, bool isChecked = false, bool isBeginGroup = false)
        {
            Text = text;
            Image = image;
            m_onClick = onClick;
            ToolTip = toolTip;
            Visible = itemVisibility;
            Checked = isChecked;
            IsBeginGroup = isBeginGroup;
        }

        #region Properties

        public string Text { get; }
        public Image Image { get; }
        public string ToolTip { get; }
        public bool Visible { get; set; }
        public bool Checked { get; set; }

        /// <summary>
        /// Whether a separator comes before the item.
        /// </summary>
        public bool IsBeginGroup { get; }

        public List<Item> Items { get; } = new List<Item>();

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the host asks for the item's state before showing it.
        /// </summary>
        public event EventHandler OnQueryStatus;

        #endregion

        #region Methods

        internal void Click()
        {
            m_onClick?.Invoke(this);
        }

        internal void QueryStatus()
        {
            OnQueryStatus?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
