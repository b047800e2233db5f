using SelsaRen.Common.Extensibility;
using SelsaRen.Common.Extensibility.Enums;
using SelsaRen.Common.Extensibility.Windows;
using SelsaRen.Common.UI;
using SelsaRen.Decrypt.Integration;
using System;
using System.IO;
using System.Reflection;
using Window = SelsaRen.Common.Extensibility.Windows.Window;

namespace SelsaRen.Decrypt.Addin
{
    /// <summary>
    /// Decrypt addin wrapper class
    /// </summary>
    public class Addin : Wrapper
    {
        #region Class definitions

        /// <summary>
        /// Without a constructor argument, the theme defaults to the dark name; ApplyTheme always
        /// passes an explicit name.
        /// </summary>
        class GuiThemes : IThemeOptions
        {
            /// <summary>
            /// Value of the current theme
            /// </summary>
            public string Theme { get; set; } = THEME_VS_DARK;

            /// <summary>
            /// Class constructor
            /// </summary>
            public GuiThemes()
            {
            }

            /// <summary>
            /// Class constructor
            /// </summary>
            /// <param name="theme">Theme to be applied</param>
            public GuiThemes(string theme) => Theme = theme;
        }

        #endregion

        #region Instance fields

        private const string THEME_OFFICE_2013 = "Office 2013";
        private const string THEME_VS_BLUE = "Visual Studio 2013 Blue";
        private const string THEME_VS_DARK = "Visual Studio 2013 Dark";
        private AddinIntegrator m_decryptIntegrator;
        private Item m_miAbout;
        private Item m_miActivate;
        private Item m_miContactUs;
        private Item m_miGetUpdates;
        private Item m_miHelp;
        private Item m_miLaunchApplication;
        private Item m_miProductPage;
        private Item m_miResources;
        private Item m_miSendLogs;
        private Item m_miSupportCenter;
        private Item m_oiDecryptObject;
        private Theme m_theme;

        #endregion
        #region Instance events
        /// <summary>
        /// Represents the method that will be used to handle server connected event happens in Host IDE
        /// </summary>
        private event Action<Session> EFServerConnected;

        /// <summary>
        /// Represents the method that will be used to handle server disconnected event happens in Host IDE
        /// </summary>
        private event Action<Session> EFServerDisconnected;

        #endregion

        #region Instance properties
        /// <summary>
        /// Product Id for the current Addin
        /// </summary>
        public override SelsaRenProductId ProductId => SelsaRenProductId.APPRODUCTVALUE_DECRYPTMSSQL;

        /// <summary>
        /// Supported ide flag
        /// </summary>
        public override uint ProductSupportedIde => 8188u;

        /// <summary>
        /// A fixed command-set identity, returned unchanged on every access.
        /// </summary>
        public override Guid CmdSetGuid { get; } = new Guid("64899497-4170-4f7a-98a1-a5882366ac94");

        /// <summary>
        /// A fixed wrapper identity, returned unchanged on every access.
        /// </summary>
        public override Guid WrapperGuid { get; } = new Guid("2633E3ED-2971-4602-A052-9A1E612A7D37");

        /// <summary>
        /// Product version of the current Addin. Equal to AssemblyVersion of the current executing assembly
        /// </summary>
        public override Version ProductVersion => Assembly.GetExecutingAssembly().GetName().Version;
        #endregion

        #region Instance methods

        /// <summary>
        /// Applies theme for addin
        /// </summary>
        /// <param name="theme">Could be DarkTheme, BlueTheme or LightTheme</param>
        public void ApplyTheme(Theme theme)
        {
            GuiThemes themes;
            switch (theme)
            {
                case Theme.LightTheme:
                    themes = new GuiThemes(THEME_OFFICE_2013);
                    break;
                case Theme.DarkTheme:
                    themes = new GuiThemes(THEME_VS_DARK);
                    break;
                case Theme.BlueTheme:
                // Any theme value without its own case, not only BlueTheme, falls back to the blue
                // scheme.
                default:
                    themes = new GuiThemes(THEME_VS_BLUE);
                    break;
            }

            Theming.ApplyThemes(themes);
        }
        /// <summary>
        /// Initializes addin with host ide specific
        /// </summary>
        public override void Initialize()
        {
            OnMainWindowShow += Addin_OnMainWindowShow;
            Window.OnClose += WindowOnClose;
            // Removing the handler before adding it keeps a single subscription, so a repeated
            // Initialize call does not apply each theme change twice.
            OnThemeChanged -= Addin_OnThemeChanged;
            OnThemeChanged += Addin_OnThemeChanged;
            // The logger's file name and folder are set here, before the main window is shown, so
            // anything logged from then on goes to the per-IDE file.
            DecryptLogger.LogFileName = LogFileName();
            DecryptLogger.LogFolder = GetSettingsFolder();
        }

        /// <summary>
        /// Formats the name of the log file
        /// </summary>
        public string LogFileName()
        {
            return $"{GetIdeVersion()}.log";
        }

        /// <summary>
        /// Initializes menu items with host ide specific
        /// </summary>
        protected override void InitializeMenuInternal()
        {
            InitMainMenu();
            InitObjectExplorerMenu();
        }

        #region Addin event handlers

        /// <summary>
        /// Initializes the Addin GUI
        /// </summary>
        private void Addin_OnMainWindowShow()
        {
            //At this point IDE known, set the flag to false
            NeedMvoCheck = false;
            // Every menu handler below dereferences this integrator, so they assume the main
            // window has already been shown.
            m_decryptIntegrator = new AddinIntegrator(MainWindow);

            // The applied theme is stored so that Addin_OnThemeChanged can skip a theme that is
            // already in use.
            m_theme = Theme;
            ApplyTheme(m_theme);
            OnServerConnect += OnServerConnected;
            OnServerDisconnect += OnServerDisconnected;
        }

        /// <summary>
        /// Applies through host ide expected theme for addin
        /// </summary>
        /// <param name="theme">Theme like LightTheme, DarkTheme or BlueTheme</param>
        private void Addin_OnThemeChanged(Theme theme)
        {
            // An unchanged theme is not reapplied, which avoids restyling the whole UI for
            // nothing.
            if (m_theme == theme)
            {
                return;
            }

            m_theme = theme;
            ApplyTheme(m_theme);
        }

        #endregion

        /// <summary>
        /// Gets current active node
        /// </summary>
        /// <returns>Details for current active node formatted as SqlNode</returns>
        private SqlNode GetActiveNode()
        {
            string type = null;
            string parentType = null;
            string parentSchema = null;
            string parentName = null;

            // Without a selected node or its session there is nothing to describe, so null is
            // returned and the caller receives null.
            if (ObjectExplorer.SelectedSQLNode == null || ObjectExplorer.SelectedSQLNode.Session == null)
            {
                return null;
            }

            if (ObjectExplorer.SelectedSQLNode.Parent != null)
            {
                parentName = ObjectExplorer.SelectedSQLNode.Parent.Name;
                parentSchema = ObjectExplorer.SelectedSQLNode.Parent.Schema;
                parentType = ObjectExplorer.SelectedSQLNode.Parent.Type;
            }
            else
            {
                // Without a parent object, only the parent's name is known; parentSchema and
                // parentType stay null.
                parentName = ObjectExplorer.SelectedSQLNode.ParentName;
            }

            type = ObjectExplorer.SelectedSQLNode.Type;

            var schema = ObjectExplorer.SelectedSQLNode.Schema;
            // Only the host session object is carried over; the second argument is always null
            // here.
            var session =
                new Integration.Session(ObjectExplorer.SelectedSQLNode.Session.Session, null);

            return new SqlNode(ObjectExplorer.SelectedSQLNode.Name, schema, parentName, parentSchema, type, parentType, session);

        }

        /// <summary>
        /// Formats IDE name
        /// </summary>
        /// <returns>Formatted IDE name and version number</returns>
        private string GetIdeVersion()
        {
            // The IDE and version are joined with no separator; the result also forms the log file
            // name.
            return $"{IDE}{Version}";
        }

        /// <summary>
        /// Provides path to settings folder
        /// </summary>
        /// <returns>Path to settings folder</returns>
        private string GetSettingsFolder()
        {
            var relativePath = "SelsaRen\\SelsaRenAddinsLogs";
            // The result is always LocalApplicationData\SelsaRen\SelsaRenAddinsLogs, whatever the
            // IDE.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), relativePath);
        }

        #region Instance methods

        /// <summary>
        /// Launch is created hidden and starts a new group; the Resources entry gets its submenu
        /// before both are added to the main menu.
        /// </summary>
        private void InitMainMenu()
        {
            //This group is specially changed for correct work under IDEs
            m_miLaunchApplication = new Item("Launch", Images.Launch, MifLaunch, "",
                itemVisibility: false, isChecked: false, isBeginGroup: true);
            m_miResources = new Item("Resources", null);
            m_miHelp = new Item("Help", Images.Help, MifHelp);
            m_miSendLogs = new Item("Send logs", Images.SendLogs, MifSendLogs);
            m_miSupportCenter = new Item("Support center", Images.SupportCenter, MifSupportCenter);
            m_miProductPage = new Item("Product page", Images.ProductPage, MifProductPage);
            m_miAbout = new Item("About...", Images.About, MifAbout);
            m_miContactUs = new Item("Contact us", Images.ContactUs, MifContactUs);
            m_miActivate = new Item("Activate", Images.Activate, MifActivate);
            m_miGetUpdates = new Item("Get updates...", Images.GetUpdates, MifGetUpdates);

            //Inner carets building
            m_miResources.Items.Add(m_miHelp);
            m_miResources.Items.Add(m_miSendLogs);
            m_miResources.Items.Add(m_miSupportCenter);
            m_miResources.Items.Add(m_miProductPage);
            // Separators split the submenu into help and support links, about and contact, then
            // licensing.
            m_miResources.Items.Add(Item.SEPARATOR);
            m_miResources.Items.Add(m_miAbout);
            m_miResources.Items.Add(m_miContactUs);
            m_miResources.Items.Add(Item.SEPARATOR);
            m_miResources.Items.Add(m_miActivate);
            m_miResources.Items.Add(m_miGetUpdates);

            //Main menu building
            Menu.Add(m_miLaunchApplication);
            Menu.Add(Item.SEPARATOR);
            Menu.Add(m_miResources);
        }

        private void InitObjectExplorerMenu()
        {
            //Object explorer menu building
            m_oiDecryptObject = new Item("Decrypt object", Images.DecryptObject, OefDecryptObject, "",
                itemVisibility: false, isChecked: false, isBeginGroup: true);
            // Visibility is recomputed each time the host queries the item's status, so it follows
            // the node currently selected.
            m_oiDecryptObject.OnQueryStatus += SetObjectExplorerMenuItemsVisibility;

            NodeMenu.Add(m_oiDecryptObject);
        }

        #region Object explorer methods

        /// <summary>
        /// Decrypts an encrypted object
        /// </summary>
        private void OefDecryptObject(Item obj)
        {
            // Decryption runs only with valid activation; with invalid activation the click does
            // nothing here.
            if (m_decryptIntegrator.IsActivationValid())
            {
                m_decryptIntegrator.DecryptObject(GetActiveNode());
            }
        }
        #endregion

        #region Main menu methods

        /// <summary>
        /// Leads user to the application About screen
        /// </summary>
        private void MifAbout(Item obj)
        {
            if (m_decryptIntegrator.IsActivationValid())
            {
                m_decryptIntegrator.About();
            }
        }

        /// <summary>
        /// Starts Activation dialog
        /// </summary>
        private void MifActivate(Item item)
        {
            // Activate has no activation check, so the user can always reach the activation
            // dialog.
            m_decryptIntegrator.Activate();
        }

        /// <summary>
        /// Contact us mail configuration
        /// </summary>
        private void MifContactUs(Item obj)
        {
            // Like Help, Product page and Support center, this has no activation check.
            m_decryptIntegrator.ContactUs();
        }

        /// <summary>
        /// Provides option for additional product updates
        /// </summary>
        private void MifGetUpdates(Item obj)
        {
            if (m_decryptIntegrator.IsActivationValid())
            {
                m_decryptIntegrator.GetUpdates();
            }
        }

        /// <summary>
        /// Lead users where correct and sufficient help for addin is provided
        /// </summary>
        private void MifHelp(Item obj)
        {
            m_decryptIntegrator.Help();
        }

        /// <summary>
        /// Starts decrypt tool
        /// </summary>
        private void MifLaunch(Item obj)
        {
            if (m_decryptIntegrator.IsActivationValid())
            {
                m_decryptIntegrator.Launch(GetActiveNode());
            }
        }

        /// <summary>
        /// By user request provide leading to the addin product page
        /// </summary>
        private void MifProductPage(Item obj)
        {
            m_decryptIntegrator.ProductPage();
        }

        /// <summary>
        /// Sends the addin log file to support so that potential problems can be investigated.
        /// All required information is mentioned in the next confirmation popup
        /// </summary>
        private void MifSendLogs(Item obj)
        {
            if (m_decryptIntegrator.IsActivationValid())
            {
                // This repeats the format of LogFileName, so the file sent is the one the logger
                // writes to; if either format changes, the other must change with it.
                var logFile = $"{GetIdeVersion()}.log";
                m_decryptIntegrator.SendLogs(logFile);
            }
        }

        /// <summary>
        /// Lead users directly to the support center section on web
        /// </summary>
        private void MifSupportCenter(Item obj)
        {
            m_decryptIntegrator.SupportCenter();
        }

        #endregion


        /// <summary>
        /// Server disconnected event handler
        /// </summary>
        private void OnServerDisconnected(EFCurrentSession efSession)
        {
            // The host session is wrapped in a new Session with a null second argument; nothing
            // happens when no one is subscribed.
            EFServerDisconnected?.Invoke(new Session(efSession.Session, null));
        }

        /// <summary>
        /// Server connected event handler
        /// </summary>
        private void OnServerConnected(EFCurrentSession efSession)
        {
            EFServerConnected?.Invoke(new Session(efSession.Session, null));
        }

        /// <summary>
        /// Method for showing appropriate menu items Decrypt Object on context menu
        /// </summary>
        private void SetObjectExplorerMenuItemsVisibility(object s, EventArgs e)
        {
            var visible = false;
            ServerObjectType sqlType = ServerObjectType.Unknown;

            // An early return leaves the item's visibility as it was, not hidden.
            if (s == null || ObjectExplorer == null)
            {
                return;
            }

            var item = s as Item;
            if (item == null)
            {
                return;
            }

            // SSMS gives the node type directly; the other IDEs need the selected SQL node, and
            // without one the visibility is left unchanged.
            if (IDE == IDE.SSMS)
            {
                sqlType = ObjectExplorer.SelectedNodeType;
            }
            else
            {
                var sqlNode = ObjectExplorer.SelectedSQLNode;
                if (sqlNode == null)
                {
                    return;
                }

                sqlType = sqlNode.ObjType;
            }

            // Only functions, procedures, triggers, database triggers and views can carry
            // encrypted definitions; any other type hides the item.
            switch (sqlType)
            {
                case ServerObjectType.Function:
                case ServerObjectType.StoredProcedure:
                case ServerObjectType.Trigger:
                case ServerObjectType.DatabaseTrigger:
                case ServerObjectType.View:
                    visible = true;
                    break;
            }
            item.Visible = visible;
        }

        private void WindowOnClose(Window window)
        {
        }
        #endregion
        #endregion
    }
}
