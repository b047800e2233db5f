/*
 * Gives the add-in tests a shared frame around a host form. The constructor routes every message
 * box through a hook that records its text and returns a chosen answer. Start opens the host with
 * an add-in type, and helpers build an Object Explorer tree, rebuild and walk the add-in menu,
 * render menus as text and read the log file. Start must run before the tree and menu helpers,
 * which all use m_host. Dispose clears the hook and disposes every open form, so no window or
 * answer carries into the next test.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Configuration;
using System.Windows.Forms;
using SelsaRen.Common.Extensibility;
using SelsaRen.Common.Extensibility.Enums;
using SelsaRen.Common.UI.Forms;
using SelsaRen.Decrypt.Integration;
using SelsaRen.Decrypt.UI.Forms;
using SelsaRen.Stubs.Host;
using Xunit;

namespace SelsaRen.Tests
{
    /// <summary>
    /// Starts an add-in in the host stand-in and reads its menus, messages and log.
    /// </summary>
    public abstract class HostTestBase : IDisposable
    {
        /// <summary>
        /// Port 1 on this machine has no server answering, so each connection fails within the
        /// five-second timeout.
        /// </summary>
        public const string ConnectionString = "Data Source=localhost,1;User ID=sa;Password=unused;Connect Timeout=5";

        protected readonly List<string> m_messages = new List<string>();
        /// <summary>
        /// Returned to every message box; Yes unless a test sets another answer before acting.
        /// </summary>
        protected DialogResult m_answer = DialogResult.Yes;
        protected HostForm m_host;

        protected HostTestBase()
        {
            // Set before any add-in starts, so every dialog the add-in raises returns at once
            // instead of waiting for a user.
            MetroMessage.TestAnswer = text =>
            {
                m_messages.Add(text);
                return m_answer;
            };
        }

        public void Dispose()
        {
            MetroMessage.TestAnswer = null;
            // ToList copies the open forms first, because disposing a form removes it from
            // Application.OpenForms while it would still be enumerated.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                form.Dispose();
            }
        }

        protected void Start(IDE ide, Type addin)
        {
            // The host reports version 14.0 and loads the add-in from its assembly path and full
            // type name. The log file name is built from the IDE and this version, as
            // SSMS14.0.log.
            m_host = new HostForm(ide, new Version(14, 0), addin.Assembly.Location, addin.FullName, ConnectionString);
            m_host.Show();
        }

        /// <summary>
        /// Shows a procedure of the database Sales in Object Explorer, as connecting would.
        /// </summary>
        protected SQLNode AddProcedure(ServerObjectType type = ServerObjectType.StoredProcedure)
        {
            // One session with a new id is shared by the server, database and object nodes, so all
            // three refer to the same connection.
            var session = new EFCurrentSession(ConnectionString, Guid.NewGuid());
            SQLNode server = m_host.Explorer.AddNode(new SQLNode { Name = "localhost,1", Type = "Server", Session = session });
            SQLNode database = m_host.Explorer.AddNode(new SQLNode { Name = "Sales", Type = "Database", Parent = server, Session = session });
            return m_host.Explorer.AddNode(new SQLNode { Schema = "dbo", Name = "Secret", Type = type.ToString(), ObjType = type, Parent = database, Session = session });
        }

        protected ToolStripItemCollection MainMenu()
        {
            // Rebuilt on each call, so each item's Available flag reflects the current Object
            // Explorer selection.
            m_host.BuildMenu(m_host.AddinMenu.DropDownItems, "MainMenu");
            return m_host.AddinMenu.DropDownItems;
        }

        protected ToolStripMenuItem MenuItem(string path)
        {
            ToolStripItemCollection items = MainMenu();
            ToolStripMenuItem item = null;
            // Walks a slash-separated path such as Resources/About level by level; Single throws
            // when a level has no item with that text, or more than one.
            foreach (string text in path.Split('/'))
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
                items = item.DropDownItems;
            }
            return item;
        }

        protected static string Describe(ToolStripItemCollection items)
        {
            // Writes each item as its text, "-" for a separator, "(hidden)" when not Available,
            // and its submenu in brackets, all comma-joined. A whole menu then compares as one
            // string, such as Resources[Help,...].
            return string.Join(",", items.Cast<ToolStripItem>().Select(i => (i is ToolStripSeparator ? "-" : i.Text)
                + (i.Available ? "" : "(hidden)") + (i is ToolStripMenuItem m && m.DropDownItems.Count > 0 ? "[" + Describe(m.DropDownItems) + "]" : "")));
        }

        protected static string LogText()
        {
            string file = Path.Combine(DecryptLogger.LogFolder, DecryptLogger.LogFileName);
            // A missing log reads as empty, so tests can compare the log before and after even
            // when nothing was written.
            return File.Exists(file) ? File.ReadAllText(file) : string.Empty;
        }
    }
}
