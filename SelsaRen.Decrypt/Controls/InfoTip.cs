/*
 * Shows a 16-pixel information icon docked left in a user control, with a DevExpress tooltip
 * controller whose tooltip text callers supply through SetTooltip or SetHeader.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelsaRen.Common.UI;
using DevExpress.Utils;

namespace SelsaRen.Decrypt.Controls
{
    public class InfoTip : UserControl
    {
        private IContainer components;
        private PictureBox pboxInfoTip;
        /// <summary>
        /// Built with the components container, so Dispose releases it too.
        /// </summary>
        private ToolTipController toolTipController1;

        public InfoTip()
        {
            InitializeComponent();
            pboxInfoTip.Image = SelsaRen.Common.UI.Icons.Information.Small();
        }

        /// <summary>
        /// Sets the title on whatever control is passed, not on the icon.
        /// </summary>
        public void SetHeader(Control control, string value)
        {
            toolTipController1.SetTitle(control, value);
        }

        /// <summary>
        /// Each call builds a new tooltip holding a title item then a description item, and
        /// attaches it to the icon rather than the whole control.
        /// </summary>
        public void SetTooltip(string title, string description)
        {
            var tooltip = new SuperToolTip();

            var tooltipTitle = new ToolTipTitleItem {Text = title};
            var tooltipDescription = new ToolTipItem {Text = description};

            tooltip.Items.Add(tooltipTitle);
            tooltip.Items.Add(tooltipDescription);

            toolTipController1.SetSuperTip(pboxInfoTip, tooltip);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            pboxInfoTip = new PictureBox();
            toolTipController1 = new ToolTipController(components);
            ((ISupportInitialize)pboxInfoTip).BeginInit();
            SuspendLayout();
            // 
            // pboxInfoTip
            // 
            pboxInfoTip.Dock = DockStyle.Left;
            pboxInfoTip.Location = new Point(0, 0);
            pboxInfoTip.Name = "pboxInfoTip";
            pboxInfoTip.Size = new Size(16, 16);
            pboxInfoTip.TabIndex = 0;
            pboxInfoTip.TabStop = false;
            // 
            // InfoTip
            // 
            AutoScaleDimensions = new SizeF(96F, 96F);
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(pboxInfoTip);
            Name = "InfoTip";
            Size = new Size(16, 16);
            ((ISupportInitialize)pboxInfoTip).EndInit();
            ResumeLayout(false);
        }
    }
}
