using System.ComponentModel.Design;

namespace SelsaRen.Common.Extensibility
{
    /// <summary>
    /// The host command of an add-in's menu item: invoking it clicks the item, and each status
    /// query asks the item for its state first.
    /// </summary>
    public class ItemCommand : MenuCommand
    {
        public ItemCommand(Item item, CommandID command)
            : base((sender, e) => item.Click(), command)
        {
            Item = item;
        }

        public Item Item { get; }

        public override int OleStatus
        {
            get
            {
                Item.QueryStatus();
                Visible = Item.Visible;
                Checked = Item.Checked;
                return base.OleStatus;
            }
        }
    }
}
