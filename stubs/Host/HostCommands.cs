// Part of the IDE host stand-in: the host's command table, which the loader fills.
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Linq;

namespace SelsaRen.Stubs.Host
{
    internal class HostCommands : IMenuCommandService
    {
        private readonly List<MenuCommand> m_commands = new List<MenuCommand>();

        public IEnumerable<MenuCommand> Commands => m_commands;

        public DesignerVerbCollection Verbs { get; } = new DesignerVerbCollection();

        public void AddCommand(MenuCommand command)
        {
            m_commands.Add(command);
        }

        public void RemoveCommand(MenuCommand command)
        {
            m_commands.Remove(command);
        }

        public MenuCommand FindCommand(CommandID commandID)
        {
            return m_commands.FirstOrDefault(c => c.CommandID.Equals(commandID));
        }

        public bool GlobalInvoke(CommandID commandID)
        {
            MenuCommand command = FindCommand(commandID);
            command?.Invoke();
            return command != null;
        }

        public void AddVerb(DesignerVerb verb)
        {
            Verbs.Add(verb);
        }

        public void RemoveVerb(DesignerVerb verb)
        {
            Verbs.Remove(verb);
        }

        /// <summary>
        /// This shows nothing; the host's menu service would open the context menu at that point.
        /// </summary>
        public void ShowContextMenu(CommandID menuID, int x, int y)
        {
        }
    }
}
