using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SelsaRen.Common.Extensibility.Enums;

namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// The base of every add-in. The loader sets the host's state, calls Initialize and the menu
    /// building, and raises the events as the host reports them.
    /// </summary>
    public abstract class Wrapper
    {
        #region Events

        public event Action OnMainWindowShow;
        public event Action<Theme> OnThemeChanged;
        public event Action<EFCurrentSession> OnServerConnect;
        public event Action<EFCurrentSession> OnServerDisconnect;

        #endregion

        #region Properties

        public abstract Guid CmdSetGuid { get; }
        public abstract Guid WrapperGuid { get; }

        /// <summary>
        /// Flags of the hosts the product supports.
        /// </summary>
        public abstract uint ProductSupportedIde { get; }

        public virtual IProductInfo ProductInfo => null;
        public virtual SelsaRenProductId ProductId => SelsaRenProductId.APPRODUCTVALUE_NONE;
        public virtual Version ProductVersion => GetType().Assembly.GetName().Version;

        /// <summary>
        /// The host program and its version.
        /// </summary>
        public IDE IDE { get; internal set; }
        public Version Version { get; internal set; }

        public Theme Theme { get; internal set; }
        public IWin32Window MainWindow { get; internal set; }
        public ObjectExplorer ObjectExplorer { get; internal set; }

        /// <summary>
        /// The add-in's main menu and Object Explorer node menu.
        /// </summary>
        public List<Item> Menu { get; } = new List<Item>();
        public List<Item> NodeMenu { get; } = new List<Item>();

        /// <summary>
        /// Whether the host still has to be checked; cleared once it is known.
        /// </summary>
        public bool NeedMvoCheck { get; set; } = true;

        #endregion

        #region Methods

        public abstract void Initialize();

        /// <summary>
        /// Builds the menus afresh.
        /// </summary>
        public void InitializeMenu()
        {
            Menu.Clear();
            NodeMenu.Clear();
            InitializeMenuInternal();
        }

        protected abstract void InitializeMenuInternal();

        internal void RaiseMainWindowShow()
        {
            OnMainWindowShow?.Invoke();
        }

        internal void RaiseThemeChanged(Theme theme)
        {
            Theme = theme;
            OnThemeChanged?.Invoke(theme);
        }

        internal void RaiseServerConnect(EFCurrentSession session)
        {
            OnServerConnect?.Invoke(session);
        }

        internal void RaiseServerDisconnect(EFCurrentSession session)
        {
            OnServerDisconnect?.Invoke(session);
        }

        #endregion
    }
}
