// Stand-in for the IDE hosts, SQL Server Management Studio and Visual Studio (host programs that
// are not rebuilt): a main window with the add-in's menu, an Object Explorer with its node menu,
// a theme switch and server connect/disconnect. It loads an add-in as the VS package does,
// through VsPackageLoader, and serves what the loader asks for.
using System;
using System.ComponentModel.Design;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using SelsaRen.Common.Extensibility;
using SelsaRen.Common.Extensibility.Enums;

namespace SelsaRen.Stubs.Host
{
    public class HostForm : Form, ILocalServiceProvider
    {
        #region Fields

        private static readonly string[] ModuleTypes = { "P", "V", "FN", "IF", "TF", "TR" };

        private readonly Version m_version;
        private readonly string m_connectionString;
        private readonly HostCommands m_commands = new HostCommands();
        private readonly VsPackageLoader m_loader = new VsPackageLoader();
        private Theme m_theme = Theme.BlueTheme;
        private EFCurrentSession m_session;

        #endregion

        public HostForm(IDE ide, Version version, string addinAssembly, string addinClass, string connectionString)
        {
            m_version = version;
            m_connectionString = connectionString;
            Text = string.Format("{0} {1}", ide, version);
            Width = 800;
            Height = 600;

            Explorer = new HostObjectExplorer(new TreeView { Dock = DockStyle.Fill, HideSelection = false });
            Explorer.Tree.ContextMenuStrip = NodeMenu;
            NodeMenu.Opening += (sender, e) => BuildMenu(NodeMenu.Items, "NodeMenu");
            AddinMenu.DropDownOpening += (sender, e) => BuildMenu(AddinMenu.DropDownItems, "MainMenu");
            AddinMenu.DropDownItems.Add("-");

            var themeMenu = new ToolStripMenuItem("Theme");
            foreach (Theme theme in Enum.GetValues(typeof(Theme)))
            {
                themeMenu.DropDownItems.Add(theme.ToString(), null, (sender, e) => ChangeTheme(theme));
            }
            var serverMenu = new ToolStripMenuItem("Server");
            serverMenu.DropDownItems.Add("Connect", null, (sender, e) => Connect());
            serverMenu.DropDownItems.Add("Disconnect", null, (sender, e) => Disconnect());
            var mainMenu = new MenuStrip();
            mainMenu.Items.AddRange(new ToolStripItem[] { serverMenu, themeMenu, AddinMenu });
            Controls.Add(Explorer.Tree);
            Controls.Add(mainMenu);
            MainMenuStrip = mainMenu;

            Addin = (Wrapper)Activator.CreateInstanceFrom(addinAssembly, addinClass).Unwrap();
            m_loader.InitializeLoader(this, Addin, ide);
        }

        #region Properties

        public ToolStripMenuItem AddinMenu { get; } = new ToolStripMenuItem("Add-in");
        public ContextMenuStrip NodeMenu { get; } = new ContextMenuStrip();
        public HostObjectExplorer Explorer { get; }
        public Wrapper Addin { get; }

        #endregion

        #region Methods

        public object GetServiceLocal(Type serviceType)
        {
            if (serviceType == typeof(Version))
            {
                return m_version;
            }
            if (serviceType == typeof(Theme))
            {
                return m_theme;
            }
            if (serviceType == typeof(IWin32Window))
            {
                return this;
            }
            if (serviceType == typeof(ObjectExplorer))
            {
                return Explorer;
            }
            // This stub serves only these five service types and gives null for any other.
            return serviceType == typeof(IMenuCommandService) ? m_commands : null;
        }

        public void ChangeTheme(Theme theme)
        {
            m_theme = theme;
            m_loader.OnThemeChanged(theme);
        }

        /// <summary>
        /// Connects to the configured server and lists its databases and their modules.
        /// </summary>
        public void Connect()
        {
            m_session = new EFCurrentSession(m_connectionString, Guid.NewGuid());
            var builder = new SqlConnectionStringBuilder(m_connectionString);
            SQLNode server = Explorer.AddNode(new SQLNode { Name = builder.DataSource, Type = "Server", Session = m_session });
            try
            {
                using (var connection = new SqlConnection(m_connectionString))
                {
                    connection.Open();
                    // Only databases with database_id above 4 are listed, so the system databases
                    // that SSMS shows in their own folder are left out, and every database and
                    // module is loaded at once rather than when its node is expanded.
                    foreach (string database in Query(connection, "SELECT name FROM sys.databases WHERE database_id > 4").Select(r => r[0]))
                    {
                        SQLNode databaseNode = Explorer.AddNode(new SQLNode { Name = database, Type = "Database", Parent = server, Session = m_session });
                        connection.ChangeDatabase(database);
                        foreach (string[] module in Query(connection, "SELECT SCHEMA_NAME(schema_id), name, type FROM sys.objects " +
                            "UNION ALL SELECT NULL, name, 'DT' FROM sys.triggers WHERE parent_class = 0"))
                        {
                            AddModule(databaseNode, module[0], module[1], module[2].Trim());
                        }
                    }
                }
            }
            catch (SqlException exception)
            {
                // A failed connection appears as a node holding the error text under the server,
                // where SSMS reports it in a message box; the loader is still told of the
                // connection afterwards.
                Explorer.AddNode(new SQLNode { Name = exception.Message, Type = "Error", Parent = server });
            }
            m_loader.OnServerConnect(m_session);
        }

        public void Disconnect()
        {
            if (m_session != null)
            {
                Explorer.Tree.Nodes.Clear();
                m_loader.OnServerDisconnect(m_session);
                m_session = null;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            m_loader.QueryCloseLoader(out bool canClose);
            e.Cancel = !canClose;
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Fills a menu from the add-in's commands of the placement, asking each for its state.
        /// </summary>
        public void BuildMenu(ToolStripItemCollection menu, string placement)
        {
            menu.Clear();
            AddItems(menu, m_commands.Commands.OfType<ItemCommand>()
                .Where(c => (string)c.Properties[VsPackageLoader.PlacementProperty] == placement).Select(c => c.Item).ToList());
        }

        private void AddItems(ToolStripItemCollection menu, System.Collections.Generic.List<Item> items)
        {
            foreach (Item item in items)
            {
                ItemCommand command = m_commands.Commands.OfType<ItemCommand>().FirstOrDefault(c => c.Item == item);
                if (command == null)
                {
                    menu.Add(new ToolStripSeparator());
                    continue;
                }
                int status = command.OleStatus;
                if ((item.IsBeginGroup || Equals(command.Properties[VsPackageLoader.SeparatorBeforeProperty], true)) && menu.Count > 0)
                {
                    menu.Add(new ToolStripSeparator());
                }
                var menuItem = new ToolStripMenuItem(item.Text, item.Image, (sender, e) => command.Invoke())
                {
                    Available = command.Visible,
                    Checked = command.Checked,
                    ToolTipText = item.ToolTip
                };
                AddItems(menuItem.DropDownItems, item.Items);
                menu.Add(menuItem);
            }
        }

        private void AddModule(SQLNode database, string schema, string name, string type)
        {
            int kind = Array.IndexOf(ModuleTypes, type);
            ServerObjectType objType = type == "DT" ? ServerObjectType.DatabaseTrigger : kind < 0 ? ServerObjectType.Unknown
                : new[] { ServerObjectType.StoredProcedure, ServerObjectType.View, ServerObjectType.Function, ServerObjectType.Function,
                    ServerObjectType.Function, ServerObjectType.Trigger }[kind];
            // Modules sit directly under their database, without the folders SSMS uses, and any
            // sys.objects type outside ModuleTypes, tables among them, gets no node.
            if (objType != ServerObjectType.Unknown)
            {
                Explorer.AddNode(new SQLNode { Schema = schema, Name = name, Type = objType.ToString(), ObjType = objType, Parent = database, Session = m_session });
            }
        }

        private static System.Collections.Generic.List<string[]> Query(SqlConnection connection, string sql)
        {
            var rows = new System.Collections.Generic.List<string[]>();
            using (var command = new SqlCommand(sql, connection))
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    rows.Add(Enumerable.Range(0, reader.FieldCount).Select(i => reader.IsDBNull(i) ? null : reader.GetString(i)).ToArray());
                }
            }
            return rows;
        }

        #endregion
    }
}
