/*
 * Starts the multi-IDE add-in in the host form, as SSMS and as Visual Studio, and checks that
 * menus, log naming, licence gating and theming follow the host. While activation is refused,
 * gated commands do nothing. The help and contact pages still open, and Activate reports the
 * refusal. The node-menu test walks every ServerObjectType to find where Decrypt object is
 * offered. The theme test counts StyleChanged events on the shared DevExpress look and feel, and
 * reads the wrapper's private event field to see how many handlers it holds.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using SelsaRen.Common.Extensibility;
using SelsaRen.Common.Extensibility.Enums;
using SelsaRen.Decrypt.Integration;
using SelsaRen.Decrypt.UI.Forms;
using Xunit;
using MultiIdeAddin = SelsaRen.Decrypt.Addin.Addin;

namespace SelsaRen.Tests
{
    /// <summary>
    /// The multi-IDE add-in in the host stand-in, started as SSMS and as Visual Studio.
    /// </summary>
    public class MultiIdeAddinTests : HostTestBase
    {
        private ToolStripItemCollection NodeMenu()
        {
            // Rebuilt before reading, so Available follows the current selection.
            m_host.BuildMenu(m_host.NodeMenu.Items, "NodeMenu");
            return m_host.NodeMenu.Items;
        }

        [Theory]
        [InlineData(IDE.SSMS)]
        [InlineData(IDE.VS)]
        public void MenusAndLogFileFollowTheIde(IDE ide)
        {
            Start(ide, typeof(MultiIdeAddin));

            // Launch is hidden, and About and Get updates end in "...", unlike in the single-IDE
            // add-in. The same menu is expected under both IDEs.
            Assert.Equal("Launch(hidden),-,Resources[Help,Send logs,Support center,Product page,-,About...,Contact us,-,Activate,Get updates...]",
                Describe(MainMenu()));
            // The IDE name starts the log file name, as SSMS14.0.log or VS14.0.log.
            Assert.Equal(ide + "14.0.log", DecryptLogger.LogFileName);
            Assert.Equal(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SelsaRen\\SelsaRenAddinsLogs"),
                DecryptLogger.LogFolder);
        }

        [Fact]
        public void GatedCommandsDoNothingWhileTheLicenceRefusesAndTheOthersRun()
        {
            Start(IDE.SSMS, typeof(MultiIdeAddin));
            m_host.Explorer.SelectedSQLNode = AddProcedure();
            // The log is captured before the gated clicks, so the test can show they wrote
            // nothing.
            string logBefore = LogText();

            MenuItem("Launch").PerformClick();
            foreach (string item in new[] { "About...", "Get updates...", "Send logs" })
            {
                MenuItem("Resources/" + item).PerformClick();
            }
            NodeMenu()[0].PerformClick();

            // No message box, no window and no new log line: each gated command returned before
            // doing anything.
            Assert.Empty(m_messages);
            Assert.Empty(Application.OpenForms.OfType<DecryptWindow>());
            Assert.Equal(logBefore, LogText());

            foreach (string item in new[] { "Help", "Contact us", "Product page", "Support center" })
            {
                MenuItem("Resources/" + item).PerformClick();
            }
            MenuItem("Resources/Activate").PerformClick();

            Assert.Contains("Opening https://www.selsaren.com/decrypt/help", LogText());
            Assert.Contains("Opening mailto:support@selsaren.com", LogText());
            // CR is removed and a newline is required after the product page address. A longer
            // address starting the same way, such as the help page, cannot satisfy the match.
            Assert.Contains("Opening https://www.selsaren.com/decrypt\n", LogText().Replace("\r", ""));
            Assert.Contains("Opening https://www.selsaren.com/support", LogText());
            // The refusal from Activate is the last message shown.
            Assert.Equal("The licence server refused to activate SelsaRen Decrypt.", m_messages.Last());
            // A new integrator on the same host also reports activation as not valid.
            Assert.False(new AddinIntegrator(m_host).IsActivationValid());
        }

        [Theory]
        [InlineData(IDE.SSMS)]
        [InlineData(IDE.VS)]
        public void DecryptObjectIsShownOnlyForModules(IDE ide)
        {
            Start(ide, typeof(MultiIdeAddin));
            foreach (ServerObjectType type in Enum.GetValues(typeof(ServerObjectType)))
            {
                // The tree is cleared before each kind, so one object node is selected at a time.
                m_host.Explorer.Tree.Nodes.Clear();
                m_host.Explorer.SelectedSQLNode = AddProcedure(type);

                // Functions, stored procedures, triggers, database triggers and views are the
                // kinds counted as modules.
                bool module = type == ServerObjectType.Function || type == ServerObjectType.StoredProcedure
                    || type == ServerObjectType.Trigger || type == ServerObjectType.DatabaseTrigger || type == ServerObjectType.View;
                Assert.True(module == NodeMenu()[0].Available, type.ToString());
            }

            m_host.Explorer.SelectedSQLNode = AddProcedure(ServerObjectType.View);
            NodeMenu();
            // The tree selection is removed after a menu build. The next build keeps the command
            // available under VS and hides it under SSMS.
            m_host.Explorer.Tree.SelectedNode = null;

            Assert.Equal(ide == IDE.VS, NodeMenu()[0].Available);
        }

        [Fact]
        public void ThemeFollowsTheHostAndIsAppliedOncePerChange()
        {
            int applied = 0;
            EventHandler count = (sender, e) => applied++;
            UserLookAndFeel.Default.StyleChanged += count;
            try
            {
                Start(IDE.VS, typeof(MultiIdeAddin));
                // Starting under VS applies the blue Visual Studio skin before any theme change.
                Assert.Equal("Visual Studio 2013 Blue", UserLookAndFeel.Default.SkinName);

                Wrapper addin = m_host.Addin;
                // Initialize runs again here; the single entry in the invocation list checked
                // below shows the theme handler was not added twice.
                addin.Initialize();
                m_host.ChangeTheme(Theme.DarkTheme);
                // The repeated dark change does not apply the skin again, so start, dark and light
                // give three style changes in all.
                m_host.ChangeTheme(Theme.DarkTheme);
                Assert.Equal("Visual Studio 2013 Dark", UserLookAndFeel.Default.SkinName);
                m_host.ChangeTheme(Theme.LightTheme);

                Assert.Equal("Office 2013", UserLookAndFeel.Default.SkinName);
                Assert.Equal(3, applied);
                // OnThemeChanged is a private delegate field of Wrapper, read by reflection.
                var handlers = (Delegate)typeof(Wrapper).GetField("OnThemeChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(addin);
                Assert.Single(handlers.GetInvocationList());
            }
            finally
            {
                // Removed in finally because UserLookAndFeel.Default is shared by every test in
                // the process.
                UserLookAndFeel.Default.StyleChanged -= count;
            }
        }
    }
}
