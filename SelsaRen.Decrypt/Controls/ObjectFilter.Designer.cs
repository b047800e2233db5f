namespace SelsaRen.Decrypt.Controls
{
    partial class ObjectFilter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ObjectFilter));
			this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
			this.label9 = new System.Windows.Forms.Label();
			this.pboxUnencrypted = new System.Windows.Forms.PictureBox();
			this.label8 = new System.Windows.Forms.Label();
			this.pboxEncrypted = new System.Windows.Forms.PictureBox();
			this.label7 = new System.Windows.Forms.Label();
			this.pboxViews = new System.Windows.Forms.PictureBox();
			this.label6 = new System.Windows.Forms.Label();
			this.pboxProcedures = new System.Windows.Forms.PictureBox();
			this.label5 = new System.Windows.Forms.Label();
			this.pboxFunctions = new System.Windows.Forms.PictureBox();
			this.label4 = new System.Windows.Forms.Label();
			this.pboxDMLTriggers = new System.Windows.Forms.PictureBox();
			this.cbDdlTriggers = new DevExpress.XtraEditors.CheckEdit();
			this.typeIcons = new DevExpress.Utils.ImageCollection(this.components);
			this.label3 = new System.Windows.Forms.Label();
			this.pboxDDLTriggers = new System.Windows.Forms.PictureBox();
			this.cbFunctions = new DevExpress.XtraEditors.CheckEdit();
			this.cbProcedures = new DevExpress.XtraEditors.CheckEdit();
			this.cbViews = new DevExpress.XtraEditors.CheckEdit();
			this.cbDmlTriggers = new DevExpress.XtraEditors.CheckEdit();
			this.cbNotEncrypted = new DevExpress.XtraEditors.CheckEdit();
			this.cbEncrypted = new DevExpress.XtraEditors.CheckEdit();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.btnClearFilter = new DevExpress.XtraEditors.SimpleButton();
			this.btnSaveFilter = new DevExpress.XtraEditors.SimpleButton();
			this.btnOpenFilter = new DevExpress.XtraEditors.SimpleButton();
			this.xtraScrollableControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pboxUnencrypted)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxEncrypted)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxViews)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxProcedures)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxFunctions)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxDMLTriggers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDdlTriggers.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.typeIcons)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxDDLTriggers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbFunctions.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbProcedures.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbViews.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDmlTriggers.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbNotEncrypted.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEncrypted.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// xtraScrollableControl1
			// 
			this.xtraScrollableControl1.Controls.Add(this.label9);
			this.xtraScrollableControl1.Controls.Add(this.pboxUnencrypted);
			this.xtraScrollableControl1.Controls.Add(this.label8);
			this.xtraScrollableControl1.Controls.Add(this.pboxEncrypted);
			this.xtraScrollableControl1.Controls.Add(this.label7);
			this.xtraScrollableControl1.Controls.Add(this.pboxViews);
			this.xtraScrollableControl1.Controls.Add(this.label6);
			this.xtraScrollableControl1.Controls.Add(this.pboxProcedures);
			this.xtraScrollableControl1.Controls.Add(this.label5);
			this.xtraScrollableControl1.Controls.Add(this.pboxFunctions);
			this.xtraScrollableControl1.Controls.Add(this.label4);
			this.xtraScrollableControl1.Controls.Add(this.pboxDMLTriggers);
			this.xtraScrollableControl1.Controls.Add(this.cbDdlTriggers);
			this.xtraScrollableControl1.Controls.Add(this.label3);
			this.xtraScrollableControl1.Controls.Add(this.pboxDDLTriggers);
			this.xtraScrollableControl1.Controls.Add(this.cbFunctions);
			this.xtraScrollableControl1.Controls.Add(this.cbProcedures);
			this.xtraScrollableControl1.Controls.Add(this.cbViews);
			this.xtraScrollableControl1.Controls.Add(this.cbDmlTriggers);
			this.xtraScrollableControl1.Controls.Add(this.cbNotEncrypted);
			this.xtraScrollableControl1.Controls.Add(this.cbEncrypted);
			this.xtraScrollableControl1.Controls.Add(this.label2);
			this.xtraScrollableControl1.Controls.Add(this.label1);
			this.xtraScrollableControl1.Controls.Add(this.btnClearFilter);
			this.xtraScrollableControl1.Controls.Add(this.btnSaveFilter);
			this.xtraScrollableControl1.Controls.Add(this.btnOpenFilter);
			this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
			this.xtraScrollableControl1.Name = "xtraScrollableControl1";
			this.xtraScrollableControl1.Size = new System.Drawing.Size(245, 276);
			this.xtraScrollableControl1.TabIndex = 0;
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(58, 91);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(69, 13);
			this.label9.TabIndex = 68;
			this.label9.Text = "Unencrypted";
			// 
			// pboxUnencrypted
			// 
			this.pboxUnencrypted.Location = new System.Drawing.Point(42, 89);
			this.pboxUnencrypted.Name = "pboxUnencrypted";
			this.pboxUnencrypted.Size = new System.Drawing.Size(16, 16);
			this.pboxUnencrypted.TabIndex = 67;
			this.pboxUnencrypted.TabStop = false;
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(58, 71);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(56, 13);
			this.label8.TabIndex = 66;
			this.label8.Text = "Encrypted";
			// 
			// pboxEncrypted
			// 
			this.pboxEncrypted.Location = new System.Drawing.Point(42, 69);
			this.pboxEncrypted.Name = "pboxEncrypted";
			this.pboxEncrypted.Size = new System.Drawing.Size(16, 16);
			this.pboxEncrypted.TabIndex = 65;
			this.pboxEncrypted.TabStop = false;
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(58, 221);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(34, 13);
			this.label7.TabIndex = 64;
			this.label7.Text = "Views";
			// 
			// pboxViews
			// 
			this.pboxViews.Location = new System.Drawing.Point(43, 220);
			this.pboxViews.Name = "pboxViews";
			this.pboxViews.Size = new System.Drawing.Size(16, 16);
			this.pboxViews.TabIndex = 63;
			this.pboxViews.TabStop = false;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(58, 203);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(61, 13);
			this.label6.TabIndex = 62;
			this.label6.Text = "Procedures";
			// 
			// pboxProcedures
			// 
			this.pboxProcedures.Location = new System.Drawing.Point(42, 202);
			this.pboxProcedures.Name = "pboxProcedures";
			this.pboxProcedures.Size = new System.Drawing.Size(16, 16);
			this.pboxProcedures.TabIndex = 61;
			this.pboxProcedures.TabStop = false;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(58, 185);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(53, 13);
			this.label5.TabIndex = 60;
			this.label5.Text = "Functions";
			// 
			// pboxFunctions
			// 
			this.pboxFunctions.Location = new System.Drawing.Point(42, 184);
			this.pboxFunctions.Name = "pboxFunctions";
			this.pboxFunctions.Size = new System.Drawing.Size(16, 16);
			this.pboxFunctions.TabIndex = 59;
			this.pboxFunctions.TabStop = false;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(58, 166);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(67, 13);
			this.label4.TabIndex = 58;
			this.label4.Text = "DML triggers";
			// 
			// pboxDMLTriggers
			// 
			this.pboxDMLTriggers.Location = new System.Drawing.Point(42, 165);
			this.pboxDMLTriggers.Name = "pboxDMLTriggers";
			this.pboxDMLTriggers.Size = new System.Drawing.Size(16, 16);
			this.pboxDMLTriggers.TabIndex = 57;
			this.pboxDMLTriggers.TabStop = false;
			// 
			// cbDdlTriggers
			// 
			this.cbDdlTriggers.EditValue = true;
			this.cbDdlTriggers.Location = new System.Drawing.Point(25, 144);
			this.cbDdlTriggers.Name = "cbDdlTriggers";
			this.cbDdlTriggers.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
			this.cbDdlTriggers.Properties.Appearance.BackColor2 = System.Drawing.Color.Transparent;
			this.cbDdlTriggers.Properties.Appearance.ForeColor = System.Drawing.Color.Transparent;
			this.cbDdlTriggers.Properties.Appearance.Options.UseBackColor = true;
			this.cbDdlTriggers.Properties.Appearance.Options.UseForeColor = true;
			this.cbDdlTriggers.Properties.Caption = "";
			this.cbDdlTriggers.Properties.ImageOptions.ImageIndexChecked = 2;
			this.cbDdlTriggers.Properties.ImageOptions.ImageIndexGrayed = 2;
			this.cbDdlTriggers.Properties.ImageOptions.ImageIndexUnchecked = 2;
			this.cbDdlTriggers.Properties.ImageOptions.Images = this.typeIcons;
			this.cbDdlTriggers.Size = new System.Drawing.Size(16, 19);
			this.cbDdlTriggers.TabIndex = 52;
			this.cbDdlTriggers.Tag = "1";
			this.cbDdlTriggers.CheckStateChanged += new System.EventHandler(this.ObjectTypesStateChanged);
			// 
			// typeIcons
			// 
			this.typeIcons.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("typeIcons.ImageStream")));
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(58, 147);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(66, 13);
			this.label3.TabIndex = 56;
			this.label3.Text = "DDL triggers";
			// 
			// pboxDDLTriggers
			// 
			this.pboxDDLTriggers.Location = new System.Drawing.Point(42, 146);
			this.pboxDDLTriggers.Name = "pboxDDLTriggers";
			this.pboxDDLTriggers.Size = new System.Drawing.Size(16, 16);
			this.pboxDDLTriggers.TabIndex = 55;
			this.pboxDDLTriggers.TabStop = false;
			// 
			// cbFunctions
			// 
			this.cbFunctions.EditValue = true;
			this.cbFunctions.Location = new System.Drawing.Point(25, 182);
			this.cbFunctions.Name = "cbFunctions";
			this.cbFunctions.Properties.Caption = "";
			this.cbFunctions.Size = new System.Drawing.Size(16, 19);
			this.cbFunctions.TabIndex = 54;
			this.cbFunctions.Tag = "3";
			this.cbFunctions.CheckStateChanged += new System.EventHandler(this.ObjectTypesStateChanged);
			// 
			// cbProcedures
			// 
			this.cbProcedures.EditValue = true;
			this.cbProcedures.Location = new System.Drawing.Point(25, 201);
			this.cbProcedures.Name = "cbProcedures";
			this.cbProcedures.Properties.Caption = "";
			this.cbProcedures.Size = new System.Drawing.Size(16, 19);
			this.cbProcedures.TabIndex = 53;
			this.cbProcedures.Tag = "4";
			this.cbProcedures.CheckStateChanged += new System.EventHandler(this.ObjectTypesStateChanged);
			// 
			// cbViews
			// 
			this.cbViews.EditValue = true;
			this.cbViews.Location = new System.Drawing.Point(25, 219);
			this.cbViews.Name = "cbViews";
			this.cbViews.Properties.Caption = "";
			this.cbViews.Size = new System.Drawing.Size(16, 19);
			this.cbViews.TabIndex = 51;
			this.cbViews.Tag = "5";
			this.cbViews.CheckStateChanged += new System.EventHandler(this.ObjectTypesStateChanged);
			// 
			// cbDmlTriggers
			// 
			this.cbDmlTriggers.EditValue = true;
			this.cbDmlTriggers.Location = new System.Drawing.Point(25, 163);
			this.cbDmlTriggers.Name = "cbDmlTriggers";
			this.cbDmlTriggers.Properties.Caption = "";
			this.cbDmlTriggers.Size = new System.Drawing.Size(16, 19);
			this.cbDmlTriggers.TabIndex = 50;
			this.cbDmlTriggers.Tag = "2";
			this.cbDmlTriggers.CheckStateChanged += new System.EventHandler(this.ObjectTypesStateChanged);
			// 
			// cbNotEncrypted
			// 
			this.cbNotEncrypted.EditValue = true;
			this.cbNotEncrypted.Location = new System.Drawing.Point(25, 88);
			this.cbNotEncrypted.Name = "cbNotEncrypted";
			this.cbNotEncrypted.Properties.Caption = "";
			this.cbNotEncrypted.Size = new System.Drawing.Size(16, 19);
			this.cbNotEncrypted.TabIndex = 49;
			this.cbNotEncrypted.Tag = "2";
			this.cbNotEncrypted.CheckStateChanged += new System.EventHandler(this.EncryptionStatesStateChanged);
			// 
			// cbEncrypted
			// 
			this.cbEncrypted.EditValue = true;
			this.cbEncrypted.Location = new System.Drawing.Point(25, 68);
			this.cbEncrypted.Name = "cbEncrypted";
			this.cbEncrypted.Properties.Caption = "";
			this.cbEncrypted.Size = new System.Drawing.Size(16, 19);
			this.cbEncrypted.TabIndex = 48;
			this.cbEncrypted.Tag = "1";
			this.cbEncrypted.CheckStateChanged += new System.EventHandler(this.EncryptionStatesStateChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.label2.Location = new System.Drawing.Point(4, 118);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(86, 20);
			this.label2.TabIndex = 47;
			this.label2.Text = "Object type";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Segoe UI", 11F);
			this.label1.Location = new System.Drawing.Point(4, 43);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(115, 20);
			this.label1.TabIndex = 46;
			this.label1.Text = "Encryption state";
			// 
			// btnClearFilter
			// 
			this.btnClearFilter.Appearance.BorderColor = System.Drawing.Color.Transparent;
			this.btnClearFilter.Appearance.Options.UseBorderColor = true;
			this.btnClearFilter.Appearance.Options.UseTextOptions = true;
			this.btnClearFilter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.btnClearFilter.AppearanceHovered.BackColor = System.Drawing.Color.DimGray;
			this.btnClearFilter.AppearanceHovered.BackColor2 = System.Drawing.Color.DimGray;
			this.btnClearFilter.AppearanceHovered.Options.UseBackColor = true;
			this.btnClearFilter.AppearancePressed.BackColor = System.Drawing.Color.Silver;
			this.btnClearFilter.AppearancePressed.BackColor2 = System.Drawing.Color.Silver;
			this.btnClearFilter.AppearancePressed.Options.UseBackColor = true;
			this.btnClearFilter.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this.btnClearFilter.Location = new System.Drawing.Point(147, 3);
			this.btnClearFilter.MaximumSize = new System.Drawing.Size(65, 25);
			this.btnClearFilter.MinimumSize = new System.Drawing.Size(65, 25);
			this.btnClearFilter.Name = "btnClearFilter";
			this.btnClearFilter.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
			this.btnClearFilter.Size = new System.Drawing.Size(65, 25);
			this.btnClearFilter.TabIndex = 45;
			this.btnClearFilter.Text = "Clear";
			this.btnClearFilter.Click += new System.EventHandler(this.btnClearFilter_Click);
			// 
			// btnSaveFilter
			// 
			this.btnSaveFilter.Appearance.BorderColor = System.Drawing.Color.White;
			this.btnSaveFilter.Appearance.Options.UseBorderColor = true;
			this.btnSaveFilter.Appearance.Options.UseTextOptions = true;
			this.btnSaveFilter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.btnSaveFilter.AppearanceHovered.BackColor = System.Drawing.Color.DimGray;
			this.btnSaveFilter.AppearanceHovered.BackColor2 = System.Drawing.Color.DimGray;
			this.btnSaveFilter.AppearanceHovered.Options.UseBackColor = true;
			this.btnSaveFilter.AppearancePressed.BackColor = System.Drawing.Color.Silver;
			this.btnSaveFilter.AppearancePressed.BackColor2 = System.Drawing.Color.Silver;
			this.btnSaveFilter.AppearancePressed.Options.UseBackColor = true;
			this.btnSaveFilter.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this.btnSaveFilter.Location = new System.Drawing.Point(77, 3);
			this.btnSaveFilter.MaximumSize = new System.Drawing.Size(65, 25);
			this.btnSaveFilter.MinimumSize = new System.Drawing.Size(65, 25);
			this.btnSaveFilter.Name = "btnSaveFilter";
			this.btnSaveFilter.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
			this.btnSaveFilter.Size = new System.Drawing.Size(65, 25);
			this.btnSaveFilter.TabIndex = 44;
			this.btnSaveFilter.Text = "Save";
			this.btnSaveFilter.Click += new System.EventHandler(this.btnSaveFilter_Click);
			// 
			// btnOpenFilter
			// 
			this.btnOpenFilter.Appearance.BorderColor = System.Drawing.Color.Transparent;
			this.btnOpenFilter.Appearance.Options.UseBorderColor = true;
			this.btnOpenFilter.Appearance.Options.UseTextOptions = true;
			this.btnOpenFilter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.btnOpenFilter.AppearanceHovered.BackColor = System.Drawing.Color.DimGray;
			this.btnOpenFilter.AppearanceHovered.BackColor2 = System.Drawing.Color.DimGray;
			this.btnOpenFilter.AppearanceHovered.Options.UseBackColor = true;
			this.btnOpenFilter.AppearancePressed.BackColor = System.Drawing.Color.Silver;
			this.btnOpenFilter.AppearancePressed.BackColor2 = System.Drawing.Color.Silver;
			this.btnOpenFilter.AppearancePressed.Options.UseBackColor = true;
			this.btnOpenFilter.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
			this.btnOpenFilter.Location = new System.Drawing.Point(7, 3);
			this.btnOpenFilter.MaximumSize = new System.Drawing.Size(65, 25);
			this.btnOpenFilter.MinimumSize = new System.Drawing.Size(65, 25);
			this.btnOpenFilter.Name = "btnOpenFilter";
			this.btnOpenFilter.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.True;
			this.btnOpenFilter.Size = new System.Drawing.Size(65, 25);
			this.btnOpenFilter.TabIndex = 43;
			this.btnOpenFilter.Text = "Open";
			this.btnOpenFilter.Click += new System.EventHandler(this.btnOpenFilter_Click);
			// 
			// ObjectFilter
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.xtraScrollableControl1);
			this.Name = "ObjectFilter";
			this.Size = new System.Drawing.Size(245, 276);
			this.xtraScrollableControl1.ResumeLayout(false);
			this.xtraScrollableControl1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pboxUnencrypted)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxEncrypted)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxViews)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxProcedures)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxFunctions)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxDMLTriggers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDdlTriggers.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.typeIcons)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pboxDDLTriggers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbFunctions.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbProcedures.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbViews.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbDmlTriggers.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbNotEncrypted.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEncrypted.Properties)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.PictureBox pboxUnencrypted;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.PictureBox pboxEncrypted;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.PictureBox pboxViews;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pboxProcedures;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.PictureBox pboxFunctions;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox pboxDMLTriggers;
        private DevExpress.XtraEditors.CheckEdit cbDdlTriggers;
        private DevExpress.Utils.ImageCollection typeIcons;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox pboxDDLTriggers;
        private DevExpress.XtraEditors.CheckEdit cbFunctions;
        private DevExpress.XtraEditors.CheckEdit cbProcedures;
        private DevExpress.XtraEditors.CheckEdit cbViews;
        private DevExpress.XtraEditors.CheckEdit cbDmlTriggers;
        private DevExpress.XtraEditors.CheckEdit cbNotEncrypted;
        private DevExpress.XtraEditors.CheckEdit cbEncrypted;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private DevExpress.XtraEditors.SimpleButton btnClearFilter;
        private DevExpress.XtraEditors.SimpleButton btnSaveFilter;
        private DevExpress.XtraEditors.SimpleButton btnOpenFilter;
    }
}
