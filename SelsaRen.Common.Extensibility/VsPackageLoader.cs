using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Common.Extensibility.Enums;
using SelsaRen.Common.Extensibility.Windows;

namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// Joins an add-in to its host: the host serves its version (Version), theme (Theme), main
    /// window (IWin32Window), Object Explorer (ObjectExplorer) and commands (IMenuCommandService),
    /// and reports theme changes, connections and closing through the loader.
    /// </summary>
    public class VsPackageLoader
    {
        #region Fields

        /// <summary>
        /// Placement property of a command: "MainMenu" or "NodeMenu" for top-level items, none for
        /// submenu items.
        /// </summary>
        public const string PlacementProperty = "Placement";

        /// <summary>
        /// Set on a top-level command that a separator comes before.
        /// </summary>
        public const string SeparatorBeforeProperty = "SeparatorBefore";

        private readonly List<Window> m_toolWindows = new List<Window>();
        private Wrapper m_addin;
        private int m_nextCommandId = 0x0100;

        #endregion

        #region Methods

        public void InitializeLoader(ILocalServiceProvider host, Wrapper addin, IDE ide)
        {
            m_addin = addin;
            addin.IDE = ide;
            addin.Version = host.GetServiceLocal(typeof(Version)) as Version;
            addin.Theme = host.GetServiceLocal(typeof(Theme)) is Theme theme ? theme : Theme.LightTheme;
            addin.MainWindow = host.GetServiceLocal(typeof(IWin32Window)) as IWin32Window;
            addin.ObjectExplorer = host.GetServiceLocal(typeof(ObjectExplorer)) as ObjectExplorer;

            addin.Initialize();
            addin.InitializeMenu();
            if (host.GetServiceLocal(typeof(IMenuCommandService)) is IMenuCommandService commands)
            {
                AddCommands(commands, addin.Menu, "MainMenu");
                AddCommands(commands, addin.NodeMenu, "NodeMenu");
            }
            addin.RaiseMainWindowShow();
        }

        public void OnThemeChanged(Theme theme)
        {
            m_addin.RaiseThemeChanged(theme);
        }

        public void OnServerConnect(EFCurrentSession session)
        {
            m_addin.RaiseServerConnect(session);
        }

        public void OnServerDisconnect(EFCurrentSession session)
        {
            m_addin.RaiseServerDisconnect(session);
        }

        /// <summary>
        /// The host is closing: the tool windows it handed over close with it.
        /// </summary>
        public void QueryCloseLoader(out bool canClose)
        {
            foreach (Window window in m_toolWindows)
            {
                window.Close();
            }
            m_toolWindows.Clear();
            canClose = true;
        }

        public void OnToolWindowCreated(object toolWindow)
        {
            if (toolWindow is Window window)
            {
                m_toolWindows.Add(window);
            }
        }

        private void AddCommands(IMenuCommandService commands, IEnumerable<Item> items, string placement)
        {
            Item previous = null;
            foreach (Item item in items)
            {
                if (item == Item.SEPARATOR)
                {
                    previous = item;
                    continue;
                }
                var command = new ItemCommand(item, new CommandID(m_addin.CmdSetGuid, m_nextCommandId++));
                if (placement != null)
                {
                    command.Properties[PlacementProperty] = placement;
                    command.Properties[SeparatorBeforeProperty] = previous == Item.SEPARATOR;
                }
                previous = item;
                commands.AddCommand(command);
                AddCommands(commands, item.Items, null);
            }
        }

        #endregion
    }
}
