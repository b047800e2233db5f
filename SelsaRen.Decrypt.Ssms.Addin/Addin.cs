/*
 * Hooks a decryption tool into an IDE through a wrapper base class, adding a main-menu tree and an
 * Object Explorer context item. Initialize subscribes to window events and points the logger at a
 * per-IDE-version file under local application data. When the main window appears, it creates the
 * integrator that every menu handler delegates to, and subscribes to server connect and
 * disconnect. Handlers that act on a selection first turn the Object Explorer's selected node into
 * an SqlNode snapshot. The context item's visibility is recalculated from the selected node type
 * on every status query.
 */
using System;
using System.IO;
using SelsaRen.Common.Extensibility;
using SelsaRen.Common.Extensibility.Enums;
using SelsaRen.Common.Extensibility.Windows;
using SelsaRen.Decrypt.Integration;

namespace SelsaRen.Decrypt.Ssms.Addin
{
    public class Addin : SelsaRen.Common.Extensibility.Wrapper
    {
        #region Constants

        private readonly Guid m_cmdSetGuid =
            new Guid("64899497-4170-4f7a-98a1-a5882366ac94");
        private readonly Guid m_wrapperGuid =
            new Guid("2633E3ED-2971-4602-A052-9A1E612A7D37");
        #endregion

        #region Integrator

        /// <summary>
        /// Stays null until Addin_OnMainWindowShow runs, and every click handler dereferences it,
        /// so the handlers depend on the main window having been shown first.
        /// </summary>
        private AddinIntegrator m_decryptIntegrator;

        #endregion

        #region Fields

        private Item m_miLaunchApplication;
        private Item m_miResources;
        private Item m_miHelp;
        private Item m_miSendLogs;
        private Item m_miSupportCenter;
        private Item m_miProductPage;
        private Item m_miAbout;
        private Item m_miContactUs;
        private Item m_miGetUpdates;
        /// <summary>
        /// Its text "Decrypt object" is also the key that SetObjectExplorerMenuItemsVisibility
        /// matches on, so renaming the item means changing that comparison too.
        /// </summary>
        private Item m_oiDecryptObject;

        #endregion

        #region Properties

        public override Guid CmdSetGuid
        {
            get { return m_cmdSetGuid; }
        }

        public override IProductInfo ProductInfo
        {
            get { return DecryptInfo.Instance; }
        }

        public override uint ProductSupportedIde
        {
            get { return 15360u; }
        }

        public override Guid WrapperGuid
        {
            get { return m_wrapperGuid; }
        }

        #endregion

        #region Methods

        #region Helper

        /// <summary>
        /// String concatenation calls ToString on the IDE value, so the result is that value's name
        /// directly followed by the version text, with no separator.
        /// </summary>
        private string GetIdeVersion()
        {
            return IDE + Version.ToString();
        }

        /// <summary>
        /// Only event wiring and log location happen here. The logger properties are set before any
        /// later handler runs, so logging has its path from the start.
        /// </summary>
        public override void Initialize()
        {
            OnMainWindowShow += Addin_OnMainWindowShow;
            Window.OnClose += WindowOnClose;

            DecryptLogger.LogFileName = LogFileName();
            DecryptLogger.LogFolder = GetSettingsFolder();

        }

        private string GetSettingsFolder()
        {
            // The separator is a hard-coded backslash. The result is
            // LocalApplicationData\<CompanyName>\SelsaRenAddinsLogs.
            string logDirectory = string.Format("{0}\\{1}", ProductInfo.CompanyName, "SelsaRenAddinsLogs");
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), logDirectory);
        }

        /// <summary>
        /// The name is GetIdeVersion plus ".log", so each IDE and version combination writes its
        /// own file in the folder from GetSettingsFolder.
        /// </summary>
        public string LogFileName()
        {
            return string.Format("{0}.log", GetIdeVersion());
        }

        /// <summary>
        /// The integrator is built from MainWindow, so it cannot be created earlier in Initialize.
        /// The server subscriptions are also made here, so no connect or disconnect events are
        /// handled before the window shows.
        /// </summary>
        private void Addin_OnMainWindowShow()
        {
            m_decryptIntegrator = new AddinIntegrator(MainWindow);
            OnServerConnect += OnServerConnected;
            OnServerDisconnect += OnServerDisconnected;
        }

        /// <summary>
        /// Rewraps the inner session object in a new Session. The null check is needed because a
        /// private event with no handlers attached is null.
        /// </summary>
        private void OnServerDisconnected(EFCurrentSession efSession)
        {
            if (EFServerDisconnected != null)
            {
                EFServerDisconnected(new Session(efSession.Session, null));
            }
        }

        /// <summary>
        /// Mirrors OnServerDisconnected for connections, raising EFServerConnected with a freshly
        /// wrapped Session.
        /// </summary>
        private void OnServerConnected(EFCurrentSession efSession)
        {
            if (EFServerConnected != null)
            {
                EFServerConnected(new Session(efSession.Session, null));
            }
        }

        private void WindowOnClose(Window window)
        {

        }

        #endregion

        #region Menus

        /// <summary>
        /// The main menu is built first, then the Object Explorer item. Both store items in fields
        /// that later handlers rely on.
        /// </summary>
        protected override void InitializeMenuInternal()
        {
            InitMainMenu();
            InitObjectExplorerMenu();
        }

        private void InitObjectExplorerMenu()
        {
            m_oiDecryptObject = new Item("Decrypt object", Images.DecryptObject, OefDecryptObject);
            m_oiDecryptObject.OnQueryStatus += SetObjectExplorerMenuItemsVisibility;
            NodeMenu.Add(m_oiDecryptObject);
        }

        private void OefDecryptObject(Item obj)
        {
            // GetActiveNode yields null when nothing usable is selected, and that null is passed
            // to the integrator unchanged.
            m_decryptIntegrator.DecryptObject(GetActiveNode());
        }

        private void InitMainMenu()
        {
            // Only Launch sits at the top level. The rest hang under Resources, which is created
            // without an image or handler and only serves as a submenu.
            m_miLaunchApplication = new Item("Launch", Images.Launch, MifLaunch);
            m_miResources = new Item("Resources");
            m_miHelp = new Item("Help", Images.Help, MifHelp);
            m_miSendLogs = new Item("Send logs", Images.SendLogs, MifSendLogs);
            m_miSupportCenter = new Item("Support center", Images.SupportCenter, MifSupportCenter);
            m_miProductPage = new Item("Product page", Images.ProductPage, MifProductPage);
            m_miAbout = new Item("About", null, MifAbout);
            m_miContactUs = new Item("Contact us", Images.ContactUs, MifContactUs);
            m_miGetUpdates = new Item("Get updates", Images.GetUpdates, MifGetUpdates);

            m_miResources.Items.Add(m_miHelp);
            m_miResources.Items.Add(m_miSendLogs);
            m_miResources.Items.Add(m_miSupportCenter);
            m_miResources.Items.Add(m_miProductPage);
            // The separators split the Resources submenu into three groups: help and support
            // links, About, then contact and updates.
            m_miResources.Items.Add(Item.SEPARATOR);
            m_miResources.Items.Add(m_miAbout);
            m_miResources.Items.Add(Item.SEPARATOR);
            m_miResources.Items.Add(m_miContactUs);
            m_miResources.Items.Add(m_miGetUpdates);


            // The top-level order is Launch, a separator, then the Resources submenu.
            Menu.Add(m_miLaunchApplication);
            Menu.Add(Item.SEPARATOR);
            Menu.Add(m_miResources);
        }

        #region Menu click events

        private void MifGetUpdates(Item obj)
        {
            m_decryptIntegrator.GetUpdates();
        }

        private void MifContactUs(Item obj)
        {
            m_decryptIntegrator.ContactUs();
        }

        private void MifAbout(Item obj)
        {
            m_decryptIntegrator.About();
        }

        private void MifProductPage(Item obj)
        {
            m_decryptIntegrator.ProductPage();
        }

        private void MifSupportCenter(Item obj)
        {
            m_decryptIntegrator.SupportCenter();
        }

        private void MifLaunch(Item obj)
        {
            m_decryptIntegrator.Launch(GetActiveNode());
        }

        private void MifSendLogs(Item obj)
        {
            m_decryptIntegrator.SendLogs();
        }

        private void MifHelp(Item obj)
        {
            m_decryptIntegrator.Help();
        }
        #endregion

        #endregion

        #region Other

        /// <summary>
        /// Returns null when there is no selection or the selection has no session. Otherwise it
        /// copies the node's fields into a new SqlNode, so later changes to the selection do not
        /// affect the snapshot.
        /// </summary>
        private SqlNode GetActiveNode()
        {
            string type = null;
            string parentType = null;
            string parentSchema = null;
            string parentName = null;
            string schema = null;

            if (ObjectExplorer.SelectedSQLNode == null ||
                ObjectExplorer.SelectedSQLNode.Session == null)
            {
                return null;
            }

            // With a Parent object, all three parent fields come from it. Without one, only the
            // node's own ParentName is used, and parentSchema and parentType stay null.
            if (ObjectExplorer.SelectedSQLNode.Parent != null)
            {
                parentName = ObjectExplorer.SelectedSQLNode.Parent.Name;
                parentSchema = ObjectExplorer.SelectedSQLNode.Parent.Schema;
                parentType = ObjectExplorer.SelectedSQLNode.Parent.Type;
            }
            else
            {
                parentName = ObjectExplorer.SelectedSQLNode.ParentName;
            }

            type = ObjectExplorer.SelectedSQLNode.Type;
            schema = ObjectExplorer.SelectedSQLNode.Schema;

            return new SqlNode(ObjectExplorer.SelectedSQLNode.Name, schema, parentName, parentSchema, type, parentType,
                 new Session(ObjectExplorer.SelectedSQLNode.Session.Session, null));

        }

        /// <summary>
        /// Works in reverse of GetActiveNode: it looks a node up by type, schema, name and parent
        /// name. The selection changes only if the lookup finds a node, and a null argument does
        /// nothing.
        /// </summary>
        private void SetActiveNode(SqlNode node)
        {
            if (node == null)
            {
                return;
            }

            EFCurrentSession session = new EFCurrentSession(node.Session.CurrentSession, Guid.Empty);
            SQLNode selectedNode = ObjectExplorer.GetNode(session, node.Type, node.SchemaName, node.ObjectName, node.ParentName);

            if (selectedNode != null)
            {
                ObjectExplorer.SelectedSQLNode = selectedNode;
            }


        }

        /// <summary>
        /// Runs on each status query for the item. A null sender, missing ObjectExplorer or
        /// non-Item sender returns early and leaves Visible as it was.
        /// </summary>
        private void SetObjectExplorerMenuItemsVisibility(object s, EventArgs e)
        {
            ServerObjectType selectedObject = ServerObjectType.Unknown;

            if (s == null || ObjectExplorer == null)
            {
                return;
            }

            var item = s as Item;
            if (item == null)
            {
                return;
            }
            // Outside SSMS the type stays Unknown, which matches none of the types below, so the
            // item is hidden.
            if (IDE == SelsaRen.Common.Extensibility.Enums.IDE.SSMS)
            {
                selectedObject = ObjectExplorer.SelectedNodeType;
            }

            if (string.Equals(item.Text, "Decrypt object"))
            {
                // The item is shown only for parameters, stored procedures, user-defined
                // functions, views and triggers.
                item.Visible = selectedObject == ServerObjectType.Parameter ||
                               selectedObject == ServerObjectType.StoredProcedure
                               || selectedObject == ServerObjectType.UserDefinedFunction ||
                               selectedObject == ServerObjectType.View ||
                               selectedObject == ServerObjectType.Trigger;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Raised only by OnServerConnected and OnServerDisconnected, each with a newly wrapped
        /// Session. They are null while no handler is attached.
        /// </summary>
        private event Action<Session> EFServerConnected;
        private event Action<Session> EFServerDisconnected;
        #endregion



        #endregion
    }
}
