namespace Drasalix.License {
    partial class LicenseEditor {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            Drasalix.RapidLayout.Connections connections9 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections10 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections11 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections12 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections13 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections14 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections15 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.Connections connections16 = new Drasalix.RapidLayout.Connections();
            Drasalix.RapidLayout.HorizontalAligner horizontalAligner3 = new Drasalix.RapidLayout.HorizontalAligner(Drasalix.RapidLayout.HorizontalAlignment.Right);
            Drasalix.RapidLayout.AlignerControl alignerControl5 = new Drasalix.RapidLayout.AlignerControl();
            Drasalix.RapidLayout.AlignerControl alignerControl6 = new Drasalix.RapidLayout.AlignerControl();
            Drasalix.RapidLayout.AlignerControl alignerControl7 = new Drasalix.RapidLayout.AlignerControl();
            Drasalix.RapidLayout.AlignerControl alignerControl8 = new Drasalix.RapidLayout.AlignerControl();
            this.verticalGuide1 = new Drasalix.RapidLayout.VerticalGuide();
            this.label1 = new System.Windows.Forms.Label();
            this.licenseTextBox = new System.Windows.Forms.TextBox();
            this.horizontalGuide1 = new Drasalix.RapidLayout.HorizontalGuide();
            this.licenseGridView = new System.Windows.Forms.DataGridView();
            this.LicensedTo = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Valid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.versionInformationDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.expiryInformationDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.serialInformationDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.drasalixLicenseRowBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label2 = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.demoButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.expressButton = new System.Windows.Forms.Button();
            this.rapidLayoutPanel1 = new Drasalix.RapidLayout.RapidLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.licenseGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.drasalixLicenseRowBindingSource)).BeginInit();
            this.rapidLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // verticalGuide1
            // 
            this.verticalGuide1.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.MaxOffset, Drasalix.RapidLayout.Side.Left);
            this.verticalGuide1.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Right);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            connections9.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.licenseTextBox, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Top);
            connections9.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            connections9.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Left);
            connections9.Right = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.MaxOffset, Drasalix.RapidLayout.Side.Left);
            connections9.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Bottom);
            connections9.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            this.rapidLayoutPanel1.SetConnections(this.label1, connections9);
            this.label1.Location = new System.Drawing.Point(6, 225);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(137, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Enter License or Key Below";
            // 
            // licenseTextBox
            // 
            connections10.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Bottom);
            connections10.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Offset);
            connections10.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Left);
            connections10.Right = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Left);
            connections10.Top = new Drasalix.RapidLayout.ExternalConnection(this.label1, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Bottom);
            connections10.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Offset);
            this.rapidLayoutPanel1.SetConnections(this.licenseTextBox, connections10);
            this.licenseTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.licenseTextBox.Location = new System.Drawing.Point(6, 241);
            this.licenseTextBox.Multiline = true;
            this.licenseTextBox.Name = "licenseTextBox";
            this.licenseTextBox.Size = new System.Drawing.Size(604, 158);
            this.licenseTextBox.TabIndex = 0;
            // 
            // horizontalGuide1
            // 
            this.horizontalGuide1.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Offset, Drasalix.RapidLayout.Side.Bottom, 0, 4);
            this.horizontalGuide1.Top = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.Offset, Drasalix.RapidLayout.Side.Top, 0, 5);
            // 
            // licenseGridView
            // 
            this.licenseGridView.AllowUserToAddRows = false;
            this.licenseGridView.AutoGenerateColumns = false;
            this.licenseGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.licenseGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.licenseGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.LicensedTo,
            this.Valid,
            this.dataGridViewTextBoxColumn1,
            this.versionInformationDataGridViewTextBoxColumn,
            this.expiryInformationDataGridViewTextBoxColumn,
            this.serialInformationDataGridViewTextBoxColumn});
            connections11.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Top);
            connections11.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Offset);
            connections11.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Left);
            connections11.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Right);
            connections11.Top = new Drasalix.RapidLayout.ExternalConnection(this.label2, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Bottom);
            connections11.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.Offset);
            this.rapidLayoutPanel1.SetConnections(this.licenseGridView, connections11);
            this.licenseGridView.DataSource = this.drasalixLicenseRowBindingSource;
            this.licenseGridView.Location = new System.Drawing.Point(6, 19);
            this.licenseGridView.MultiSelect = false;
            this.licenseGridView.Name = "licenseGridView";
            this.licenseGridView.ReadOnly = true;
            this.licenseGridView.Size = new System.Drawing.Size(727, 203);
            this.licenseGridView.TabIndex = 5;
            this.licenseGridView.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.licenseGridView_RowsRemoved);
            // 
            // LicensedTo
            // 
            this.LicensedTo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.LicensedTo.DataPropertyName = "LicensedTo";
            this.LicensedTo.HeaderText = "Licensed To";
            this.LicensedTo.Name = "LicensedTo";
            this.LicensedTo.ReadOnly = true;
            this.LicensedTo.Width = 91;
            // 
            // Valid
            // 
            this.Valid.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Valid.DataPropertyName = "Valid";
            this.Valid.HeaderText = "Valid";
            this.Valid.Name = "Valid";
            this.Valid.ReadOnly = true;
            this.Valid.Width = 55;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn1.DataPropertyName = "LicenseInformation";
            this.dataGridViewTextBoxColumn1.HeaderText = "License For";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 87;
            // 
            // versionInformationDataGridViewTextBoxColumn
            // 
            this.versionInformationDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.versionInformationDataGridViewTextBoxColumn.DataPropertyName = "VersionInformation";
            this.versionInformationDataGridViewTextBoxColumn.HeaderText = "Version";
            this.versionInformationDataGridViewTextBoxColumn.Name = "versionInformationDataGridViewTextBoxColumn";
            this.versionInformationDataGridViewTextBoxColumn.ReadOnly = true;
            this.versionInformationDataGridViewTextBoxColumn.Width = 67;
            // 
            // expiryInformationDataGridViewTextBoxColumn
            // 
            this.expiryInformationDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.expiryInformationDataGridViewTextBoxColumn.DataPropertyName = "ExpiryInformation";
            this.expiryInformationDataGridViewTextBoxColumn.HeaderText = "Expiry";
            this.expiryInformationDataGridViewTextBoxColumn.Name = "expiryInformationDataGridViewTextBoxColumn";
            this.expiryInformationDataGridViewTextBoxColumn.ReadOnly = true;
            this.expiryInformationDataGridViewTextBoxColumn.Width = 60;
            // 
            // serialInformationDataGridViewTextBoxColumn
            // 
            this.serialInformationDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.serialInformationDataGridViewTextBoxColumn.DataPropertyName = "SerialInformation";
            this.serialInformationDataGridViewTextBoxColumn.HeaderText = "Serial";
            this.serialInformationDataGridViewTextBoxColumn.Name = "serialInformationDataGridViewTextBoxColumn";
            this.serialInformationDataGridViewTextBoxColumn.ReadOnly = true;
            this.serialInformationDataGridViewTextBoxColumn.Width = 58;
            // 
            // drasalixLicenseRowBindingSource
            // 
            this.drasalixLicenseRowBindingSource.DataSource = typeof(DrasalixLicenseRow);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            connections12.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.licenseGridView, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Top);
            connections12.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            connections12.Left = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Left);
            connections12.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.MaxOffset, Drasalix.RapidLayout.Side.Right);
            connections12.Top = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Top);
            connections12.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            this.rapidLayoutPanel1.SetConnections(this.label2, connections12);
            this.label2.Location = new System.Drawing.Point(6, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(99, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "License Information";
            // 
            // closeButton
            // 
            this.closeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            connections13.Bottom = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Bottom);
            connections13.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            connections13.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.AbsOffsetDiff, Drasalix.RapidLayout.Side.Right, 4);
            connections13.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.MaxOffset, Drasalix.RapidLayout.Side.Right);
            connections13.Top = new Drasalix.RapidLayout.ExternalConnection(this.addButton, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Bottom);
            connections13.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            this.rapidLayoutPanel1.SetConnections(this.closeButton, connections13);
            this.closeButton.Location = new System.Drawing.Point(617, 376);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(116, 23);
            this.closeButton.TabIndex = 6;
            this.closeButton.Text = "Close";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // demoButton
            // 
            this.demoButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            connections14.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.addButton, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Top);
            connections14.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            connections14.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Right);
            connections14.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.MaxOffset, Drasalix.RapidLayout.Side.Right);
            connections14.Top = new Drasalix.RapidLayout.ExternalConnection(this.expressButton, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Bottom);
            connections14.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            this.rapidLayoutPanel1.SetConnections(this.demoButton, connections14);
            this.demoButton.Location = new System.Drawing.Point(616, 318);
            this.demoButton.Name = "demoButton";
            this.demoButton.Size = new System.Drawing.Size(116, 23);
            this.demoButton.TabIndex = 7;
            this.demoButton.Text = "Use Demo License";
            this.demoButton.UseVisualStyleBackColor = true;
            this.demoButton.Click += new System.EventHandler(this.demoButton_Click);
            // 
            // addButton
            // 
            this.addButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            connections15.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.closeButton, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Top);
            connections15.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            connections15.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Right);
            connections15.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.MaxOffset, Drasalix.RapidLayout.Side.Right);
            connections15.Top = new Drasalix.RapidLayout.ExternalConnection(this.demoButton, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Bottom);
            connections15.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            this.rapidLayoutPanel1.SetConnections(this.addButton, connections15);
            this.addButton.Location = new System.Drawing.Point(616, 347);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(116, 23);
            this.addButton.TabIndex = 2;
            this.addButton.Text = "Add License or Key";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // expressButton
            // 
            this.expressButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            connections16.Bottom = new Drasalix.RapidLayout.ExternalConnection(this.demoButton, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Top);
            connections16.Height = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsActual);
            connections16.Left = new Drasalix.RapidLayout.ExternalConnection(this.verticalGuide1, Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Right);
            connections16.Right = new Drasalix.RapidLayout.ExternalConnection(Drasalix.RapidLayout.Constraint.AbsActual, Drasalix.RapidLayout.Side.Right);
            connections16.Top = new Drasalix.RapidLayout.ExternalConnection(this.horizontalGuide1, Drasalix.RapidLayout.Constraint.MaxOffset, Drasalix.RapidLayout.Side.Bottom);
            connections16.Width = new Drasalix.RapidLayout.InternalConnection(Drasalix.RapidLayout.Constraint.AbsOffsetDiff, 116);
            this.rapidLayoutPanel1.SetConnections(this.expressButton, connections16);
            this.expressButton.Location = new System.Drawing.Point(616, 289);
            this.expressButton.Name = "expressButton";
            this.expressButton.Size = new System.Drawing.Size(116, 23);
            this.expressButton.TabIndex = 8;
            this.expressButton.Text = "Add Express License";
            this.expressButton.UseVisualStyleBackColor = true;
            this.expressButton.Click += new System.EventHandler(this.expressButton_Click);
            // 
            // rapidLayoutPanel1
            // 
            this.rapidLayoutPanel1.Controls.Add(this.expressButton);
            this.rapidLayoutPanel1.Controls.Add(this.demoButton);
            this.rapidLayoutPanel1.Controls.Add(this.closeButton);
            this.rapidLayoutPanel1.Controls.Add(this.licenseGridView);
            this.rapidLayoutPanel1.Controls.Add(this.label2);
            this.rapidLayoutPanel1.Controls.Add(this.addButton);
            this.rapidLayoutPanel1.Controls.Add(this.label1);
            this.rapidLayoutPanel1.Controls.Add(this.licenseTextBox);
            this.rapidLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            horizontalAligner3.Alignment = Drasalix.RapidLayout.HorizontalAlignment.Right;
            alignerControl5.Control = this.addButton;
            alignerControl6.Control = this.closeButton;
            alignerControl7.Control = this.demoButton;
            alignerControl8.Control = this.expressButton;
            horizontalAligner3.Controls.Add(alignerControl5);
            horizontalAligner3.Controls.Add(alignerControl6);
            horizontalAligner3.Controls.Add(alignerControl7);
            horizontalAligner3.Controls.Add(alignerControl8);
            this.rapidLayoutPanel1.HorizontalAligners.Add(horizontalAligner3);
            this.rapidLayoutPanel1.HorizontalGuides.Add(this.horizontalGuide1);
            this.rapidLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.rapidLayoutPanel1.Name = "rapidLayoutPanel1";
            this.rapidLayoutPanel1.SerialNumber = "0JA-00001-12";
            this.rapidLayoutPanel1.Size = new System.Drawing.Size(739, 405);
            this.rapidLayoutPanel1.TabIndex = 0;
            this.rapidLayoutPanel1.VerticalGuides.Add(this.verticalGuide1);
            // 
            // LicenseEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(739, 405);
            this.Controls.Add(this.rapidLayoutPanel1);
            this.Name = "LicenseEditor";
            this.Text = "Drasalix License Editor";
            ((System.ComponentModel.ISupportInitialize)(this.licenseGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.drasalixLicenseRowBindingSource)).EndInit();
            this.rapidLayoutPanel1.ResumeLayout(false);
            this.rapidLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private Drasalix.RapidLayout.RapidLayoutPanel rapidLayoutPanel1;
        private Drasalix.RapidLayout.HorizontalGuide horizontalGuide1;
        private Drasalix.RapidLayout.VerticalGuide verticalGuide1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button addButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox licenseTextBox;
        private System.Windows.Forms.DataGridView licenseGridView;
        private System.Windows.Forms.BindingSource drasalixLicenseRowBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn LicensedTo;
        private System.Windows.Forms.DataGridViewTextBoxColumn Valid;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn versionInformationDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn expiryInformationDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serialInformationDataGridViewTextBoxColumn;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Button demoButton;
        private System.Windows.Forms.Button expressButton;
    }
}
