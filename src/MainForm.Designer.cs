using System.Windows.Forms;

namespace JXAutoUpdate
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;
        private Button brandStart;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            colAccountName = new DataGridViewTextBoxColumn();
            colPassword = new DataGridViewTextBoxColumn();
            colAutoLogin = new DataGridViewCheckBoxColumn();
            colMapName = new DataGridViewTextBoxColumn();
            colSetting = new DataGridViewButtonColumn();
            pnMain = new Panel();
            panel1 = new Panel();
            btExitAll = new Button();
            txtSideBySide = new TextBox();
            btHideAll = new Button();
            btSideBySide = new Button();
            lblGuide = new Label();
            pictureBox1 = new PictureBox();
            txtSearchAccount = new TextBox();
            btAddClient = new Button();
            panelBackground = new Panel();
            groupBox1 = new GroupBox();
            txtCustomWindowsSize = new TextBox();
            grGraphic = new GroupBox();
            rd3D = new RadioButton();
            rd2D = new RadioButton();
            grWindowsMode = new GroupBox();
            comboBox1 = new ComboBox();
            picButtonExit = new PictureButton();
            picButtonMini = new PictureButton();
            pnProgress = new Panel();
            pgFile = new ProgressBar();
            btnStartGame = new PictureButton();
            lbVersion = new Label();
            lbProgress = new Label();
            pgTong = new ProgressBar();
            picLeft = new PictureBox();
            timer1 = new System.Windows.Forms.Timer(components);
            notifyIcon1 = new NotifyIcon(components);
            contextMenuStrip1 = new ContextMenuStrip(components);
            btShowAutoUpdate = new ToolStripMenuItem();
            contextMenuStrip2 = new ContextMenuStrip(components);
            thoátToolStripMenuItem = new ToolStripMenuItem();
            thiếtLậpToolStripMenuItem = new ToolStripMenuItem();
            dataGridView1 = new AccountDataGridView();
            pnMain.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).BeginInit();
            panelBackground.SuspendLayout();
            groupBox1.SuspendLayout();
            grGraphic.SuspendLayout();
            grWindowsMode.SuspendLayout();
            pnProgress.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picLeft).BeginInit();
            contextMenuStrip1.SuspendLayout();
            contextMenuStrip2.SuspendLayout();
            SuspendLayout();
            // 
            // colAccountName
            // 
            colAccountName.DataPropertyName = "AccountName";
            colAccountName.Frozen = true;
            colAccountName.HeaderText = "TK";
            colAccountName.Name = "colAccountName";
            colAccountName.ReadOnly = true;
            colAccountName.ToolTipText = "Tài khoản";
            colAccountName.Width = 150;
            // 
            // colPassword
            // 
            colPassword.DataPropertyName = "Password";
            colPassword.Frozen = true;
            colPassword.HeaderText = "Mật Khẩu";
            colPassword.Name = "colPassword";
            colPassword.Visible = false;
            colPassword.Width = 65;
            // 
            // colAutoLogin
            // 
            colAutoLogin.DataPropertyName = "Train24h";
            colAutoLogin.Frozen = true;
            colAutoLogin.HeaderText = "Tự login lại khi bị diss game";
            colAutoLogin.Name = "colAutoLogin";
            colAutoLogin.ToolTipText = "Tự Login Khi diss game";
            colAutoLogin.Width = 70;
            // 
            // colMapName
            // 
            colMapName.DataPropertyName = "Info";
            colMapName.Frozen = true;
            colMapName.HeaderText = "Tìm kiếm\n";
            colMapName.Name = "colMapName";
            colMapName.ReadOnly = true;
            colMapName.Resizable = DataGridViewTriState.True;
            colMapName.SortMode = DataGridViewColumnSortMode.NotSortable;
            colMapName.ToolTipText = "Thông tin hỗ trợ";
            colMapName.Width = 130;
            // 
            // colSetting
            // 
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle.NullValue = "...";
            colSetting.DefaultCellStyle = dataGridViewCellStyle;
            colSetting.Frozen = true;
            colSetting.HeaderText = "";
            colSetting.Name = "colSetting";
            colSetting.ToolTipText = "Thiết lập";
            colSetting.Width = 25;
            // 
            // pnMain
            // 
            pnMain.BackgroundImageLayout = ImageLayout.Stretch;
            pnMain.Controls.Add(panel1);
            pnMain.Controls.Add(lblGuide);
            pnMain.Controls.Add(pictureBox1);
            pnMain.Controls.Add(txtSearchAccount);
            pnMain.Controls.Add(btAddClient);
            pnMain.Controls.Add(dataGridView1);
            pnMain.Controls.Add(panelBackground);
            pnMain.Dock = DockStyle.Fill;
            pnMain.Location = new System.Drawing.Point(0, 0);
            pnMain.Margin = new Padding(0);
            pnMain.Name = "pnMain";
            pnMain.Size = new System.Drawing.Size(998, 500);
            pnMain.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.White;
            panel1.Controls.Add(btExitAll);
            panel1.Controls.Add(txtSideBySide);
            panel1.Controls.Add(btHideAll);
            panel1.Controls.Add(btSideBySide);
            panel1.Location = new System.Drawing.Point(605, 467);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(393, 33);
            panel1.TabIndex = 14;
            // 
            // btExitAll
            // 
            btExitAll.BackColor = System.Drawing.Color.White;
            btExitAll.FlatStyle = FlatStyle.Flat;
            btExitAll.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            btExitAll.Location = new System.Drawing.Point(323, 9);
            btExitAll.Margin = new Padding(0);
            btExitAll.Name = "btExitAll";
            btExitAll.Size = new System.Drawing.Size(66, 23);
            btExitAll.TabIndex = 15;
            btExitAll.Text = "Exit all";
            btExitAll.UseVisualStyleBackColor = false;
            btExitAll.Click += btExitAll_Click;
            // 
            // txtSideBySide
            // 
            txtSideBySide.BorderStyle = BorderStyle.FixedSingle;
            txtSideBySide.Location = new System.Drawing.Point(4, 9);
            txtSideBySide.Name = "txtSideBySide";
            txtSideBySide.Size = new System.Drawing.Size(56, 23);
            txtSideBySide.TabIndex = 14;
            txtSideBySide.Text = "100x100";
            txtSideBySide.TextAlign = HorizontalAlignment.Center;
            txtSideBySide.TextChanged += txtSideBySide_TextChanged;
            // 
            // btHideAll
            // 
            btHideAll.BackColor = System.Drawing.Color.White;
            btHideAll.FlatStyle = FlatStyle.Flat;
            btHideAll.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            btHideAll.Location = new System.Drawing.Point(142, 9);
            btHideAll.Margin = new Padding(0);
            btHideAll.Name = "btHideAll";
            btHideAll.Size = new System.Drawing.Size(80, 23);
            btHideAll.TabIndex = 13;
            btHideAll.Text = "Minimize all";
            btHideAll.UseVisualStyleBackColor = false;
            btHideAll.Click += btHideAll_Click;
            // 
            // btSideBySide
            // 
            btSideBySide.BackColor = System.Drawing.Color.White;
            btSideBySide.FlatStyle = FlatStyle.Flat;
            btSideBySide.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            btSideBySide.Location = new System.Drawing.Point(61, 9);
            btSideBySide.Margin = new Padding(0);
            btSideBySide.Name = "btSideBySide";
            btSideBySide.Size = new System.Drawing.Size(80, 23);
            btSideBySide.TabIndex = 13;
            btSideBySide.Text = "Side by side";
            btSideBySide.UseVisualStyleBackColor = false;
            btSideBySide.Click += btSideBySide_Click;
            // 
            // lblGuide
            // 
            lblGuide.BackColor = System.Drawing.Color.White;
            lblGuide.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            lblGuide.Location = new System.Drawing.Point(608, 376);
            lblGuide.Name = "lblGuide";
            lblGuide.Size = new System.Drawing.Size(387, 70);
            lblGuide.TabIndex = 12;
            lblGuide.Text = "Double-click vào [tên nhân vật] để [Vào Game]\r\nNếu đã vào game rồi, sẽ [ẩn/hiện] game";
            lblGuide.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBox1.BackColor = System.Drawing.Color.White;
            pictureBox1.Location = new System.Drawing.Point(956, 101);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(24, 27);
            pictureBox1.TabIndex = 11;
            pictureBox1.TabStop = false;
            // 
            // txtSearchAccount
            // 
            txtSearchAccount.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            txtSearchAccount.Location = new System.Drawing.Point(827, 128);
            txtSearchAccount.Name = "txtSearchAccount";
            txtSearchAccount.Size = new System.Drawing.Size(152, 23);
            txtSearchAccount.TabIndex = 10;
            txtSearchAccount.TextChanged += txtSearchAccount_TextChanged;
            // 
            // btAddClient
            // 
            btAddClient.BackColor = System.Drawing.Color.White;
            btAddClient.FlatStyle = FlatStyle.Flat;
            btAddClient.ForeColor = System.Drawing.Color.White;
            btAddClient.Image = Properties.Resources.add;
            btAddClient.Location = new System.Drawing.Point(605, 102);
            btAddClient.Name = "btAddClient";
            btAddClient.Size = new System.Drawing.Size(70, 50);
            btAddClient.TabIndex = 9;
            btAddClient.UseVisualStyleBackColor = false;
            btAddClient.Click += btAddClient_Click;
            // 
            // dataGridView1
            // 
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AllowUserToResizeColumns = false;
            dataGridView1.AllowUserToResizeRows = false;
            dataGridView1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView1.BackgroundColor = System.Drawing.Color.White;
            dataGridView1.BorderStyle = BorderStyle.None;
            dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView1.Columns.AddRange(new DataGridViewColumn[] { colAccountName, colPassword, colAutoLogin, colMapName, colSetting });
            dataGridView1.GridColor = System.Drawing.Color.Gainsboro;
            dataGridView1.Location = new System.Drawing.Point(605, 100);
            dataGridView1.Name = "dataGridView1";
            dataGridView1.RowHeadersVisible = false;
            dataGridView1.Size = new System.Drawing.Size(393, 370);
            dataGridView1.TabIndex = 0;
            dataGridView1.CellContentClick += dataGridView1_CellContentClick;
            dataGridView1.CellDoubleClick += DataGridView1_CellDoubleClick;
            // 
            // panelBackground
            // 
            panelBackground.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelBackground.BackgroundImageLayout = ImageLayout.Center;
            panelBackground.Controls.Add(groupBox1);
            panelBackground.Controls.Add(grGraphic);
            panelBackground.Controls.Add(grWindowsMode);
            panelBackground.Controls.Add(picButtonExit);
            panelBackground.Controls.Add(picButtonMini);
            panelBackground.Controls.Add(pnProgress);
            panelBackground.Controls.Add(picLeft);
            panelBackground.Location = new System.Drawing.Point(0, 0);
            panelBackground.Margin = new Padding(4, 3, 4, 3);
            panelBackground.Name = "panelBackground";
            panelBackground.Size = new System.Drawing.Size(652, 500);
            panelBackground.TabIndex = 7;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            groupBox1.BackColor = System.Drawing.Color.Transparent;
            groupBox1.Controls.Add(txtCustomWindowsSize);
            groupBox1.ForeColor = System.Drawing.Color.Sienna;
            groupBox1.Location = new System.Drawing.Point(264, 408);
            groupBox1.Margin = new Padding(4, 3, 4, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(4, 3, 4, 3);
            groupBox1.Size = new System.Drawing.Size(124, 43);
            groupBox1.TabIndex = 12;
            groupBox1.TabStop = false;
            groupBox1.Text = "Kích thước tùy biến";
            // 
            // txtCustomWindowsSize
            // 
            txtCustomWindowsSize.Location = new System.Drawing.Point(7, 15);
            txtCustomWindowsSize.Name = "txtCustomWindowsSize";
            txtCustomWindowsSize.Size = new System.Drawing.Size(110, 23);
            txtCustomWindowsSize.TabIndex = 0;
            txtCustomWindowsSize.TextChanged += txtCustomWindowsSize_TextChanged;
            // 
            // grGraphic
            // 
            grGraphic.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            grGraphic.BackColor = System.Drawing.Color.Transparent;
            grGraphic.Controls.Add(rd3D);
            grGraphic.Controls.Add(rd2D);
            grGraphic.ForeColor = System.Drawing.Color.Sienna;
            grGraphic.Location = new System.Drawing.Point(390, 408);
            grGraphic.Margin = new Padding(4, 3, 4, 3);
            grGraphic.Name = "grGraphic";
            grGraphic.Padding = new Padding(4, 3, 4, 3);
            grGraphic.Size = new System.Drawing.Size(102, 43);
            grGraphic.TabIndex = 0x6F;
            grGraphic.TabStop = false;
            grGraphic.Text = "Graphic Mode";
            // 
            // rd3D
            // 
            rd3D.AutoSize = true;
            rd3D.BackColor = System.Drawing.Color.Transparent;
            rd3D.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            rd3D.ForeColor = System.Drawing.Color.DarkRed;
            rd3D.Location = new System.Drawing.Point(61, 18);
            rd3D.Margin = new Padding(4, 3, 4, 3);
            rd3D.Name = "rd3D";
            rd3D.Size = new System.Drawing.Size(41, 19);
            rd3D.TabIndex = 1;
            rd3D.TabStop = true;
            rd3D.Text = "3D";
            rd3D.UseVisualStyleBackColor = true;
            // 
            // rd2D
            // 
            rd2D.AutoSize = true;
            rd2D.BackColor = System.Drawing.Color.Transparent;
            rd2D.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            rd2D.ForeColor = System.Drawing.Color.DarkRed;
            rd2D.Location = new System.Drawing.Point(6, 19);
            rd2D.Margin = new Padding(4, 3, 4, 3);
            rd2D.Name = "rd2D";
            rd2D.Size = new System.Drawing.Size(41, 19);
            rd2D.TabIndex = 0;
            rd2D.TabStop = true;
            rd2D.Text = "2D";
            rd2D.UseVisualStyleBackColor = true;
            // 
            // grWindowsMode
            // 
            grWindowsMode.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            grWindowsMode.BackColor = System.Drawing.Color.Transparent;
            grWindowsMode.Controls.Add(comboBox1);
            grWindowsMode.ForeColor = System.Drawing.Color.Sienna;
            grWindowsMode.Location = new System.Drawing.Point(497, 408);
            grWindowsMode.Margin = new Padding(4, 3, 4, 3);
            grWindowsMode.Name = "grWindowsMode";
            grWindowsMode.Padding = new Padding(4, 3, 4, 3);
            grWindowsMode.Size = new System.Drawing.Size(101, 43);
            grWindowsMode.TabIndex = 11;
            grWindowsMode.TabStop = false;
            grWindowsMode.Text = "Kích thước";
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] { "1024x768", "800x600" });
            comboBox1.Location = new System.Drawing.Point(7, 15);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new System.Drawing.Size(89, 23);
            comboBox1.TabIndex = 0;
            // 
            // picButtonExit
            // 
            picButtonExit.Anchor = AnchorStyles.Right;
            picButtonExit.BackColor = System.Drawing.Color.Transparent;
            picButtonExit.BackgroundImageLayout = ImageLayout.None;
            picButtonExit.Cursor = Cursors.Hand;
            picButtonExit.Location = new System.Drawing.Point(574, 100);
            picButtonExit.Margin = new Padding(4, 3, 4, 3);
            picButtonExit.Name = "picButtonExit";
            picButtonExit.Size = new System.Drawing.Size(24, 24);
            picButtonExit.TabIndex = 6;
            // 
            // picButtonMini
            // 
            picButtonMini.Anchor = AnchorStyles.Right;
            picButtonMini.BackColor = System.Drawing.Color.Transparent;
            picButtonMini.Cursor = Cursors.Hand;
            picButtonMini.Location = new System.Drawing.Point(542, 100);
            picButtonMini.Margin = new Padding(4, 3, 4, 3);
            picButtonMini.Name = "picButtonMini";
            picButtonMini.Size = new System.Drawing.Size(24, 24);
            picButtonMini.TabIndex = 6;
            // 
            // pnProgress
            // 
            pnProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pnProgress.Controls.Add(pgFile);
            pnProgress.Controls.Add(btnStartGame);
            pnProgress.Controls.Add(lbVersion);
            pnProgress.Controls.Add(lbProgress);
            pnProgress.Controls.Add(pgTong);
            pnProgress.Location = new System.Drawing.Point(100, 430);
            pnProgress.Margin = new Padding(0);
            pnProgress.Name = "pnProgress";
            pnProgress.Size = new System.Drawing.Size(502, 70);
            pnProgress.TabIndex = 2;
            // 
            // pgFile
            // 
            pgFile.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pgFile.Location = new System.Drawing.Point(14, 57);
            pgFile.Margin = new Padding(4, 3, 4, 3);
            pgFile.Name = "pgFile";
            pgFile.Size = new System.Drawing.Size(383, 10);
            pgFile.TabIndex = 4;
            // 
            // btnStartGame
            // 
            btnStartGame.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            btnStartGame.BackColor = System.Drawing.Color.Transparent;
            btnStartGame.BackgroundImageLayout = ImageLayout.None;
            btnStartGame.Cursor = Cursors.Hand;
            btnStartGame.Location = new System.Drawing.Point(401, 26);
            btnStartGame.Margin = new Padding(0);
            btnStartGame.Name = "btnStartGame";
            btnStartGame.Size = new System.Drawing.Size(101, 39);
            btnStartGame.TabIndex = 0;
            // 
            // lbVersion
            // 
            lbVersion.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lbVersion.BackColor = System.Drawing.Color.Transparent;
            lbVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            lbVersion.ForeColor = System.Drawing.Color.Peru;
            lbVersion.Location = new System.Drawing.Point(327, 19);
            lbVersion.Margin = new Padding(4, 0, 4, 0);
            lbVersion.Name = "lbVersion";
            lbVersion.Size = new System.Drawing.Size(70, 27);
            lbVersion.TabIndex = 2;
            lbVersion.Text = "6.2.20";
            lbVersion.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbProgress
            // 
            lbProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lbProgress.BackColor = System.Drawing.Color.Transparent;
            lbProgress.ForeColor = System.Drawing.Color.SaddleBrown;
            lbProgress.Location = new System.Drawing.Point(14, 26);
            lbProgress.Margin = new Padding(4, 0, 4, 0);
            lbProgress.Name = "lbProgress";
            lbProgress.Size = new System.Drawing.Size(323, 15);
            lbProgress.TabIndex = 3;
            lbProgress.Text = "https://abc.example";
            lbProgress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pgTong
            // 
            pgTong.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pgTong.Location = new System.Drawing.Point(14, 46);
            pgTong.Margin = new Padding(4, 3, 4, 3);
            pgTong.Name = "pgTong";
            pgTong.Size = new System.Drawing.Size(383, 10);
            pgTong.TabIndex = 1;
            // 
            // picLeft
            // 
            picLeft.Location = new System.Drawing.Point(0, 0);
            picLeft.Margin = new Padding(0);
            picLeft.Name = "picLeft";
            picLeft.Size = new System.Drawing.Size(300, 425);
            picLeft.SizeMode = PictureBoxSizeMode.AutoSize;
            picLeft.TabIndex = 8;
            picLeft.TabStop = false;
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Interval = 10000;
            // 
            // notifyIcon1
            // 
            notifyIcon1.BalloonTipText = "Đã ẩn cửa sổ auto update";
            notifyIcon1.BalloonTipTitle = "GaldeLix";
            notifyIcon1.ContextMenuStrip = contextMenuStrip1;
            notifyIcon1.Icon = (System.Drawing.Icon)resources.GetObject("notifyIcon1.Icon");
            notifyIcon1.Text = "GaldeLix";
            notifyIcon1.Visible = true;
            notifyIcon1.MouseClick += NotiForm_MouseClick;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { btShowAutoUpdate });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(170, 26);
            // 
            // btShowAutoUpdate
            // 
            btShowAutoUpdate.Image = Properties.Resources.settings;
            btShowAutoUpdate.Name = "btShowAutoUpdate";
            btShowAutoUpdate.Size = new System.Drawing.Size(169, 22);
            btShowAutoUpdate.Text = "Hiện cửa sổ game";
            btShowAutoUpdate.Click += btShowAutoUpdate_Click;
            // 
            // contextMenuStrip2
            // 
            contextMenuStrip2.Items.AddRange(new ToolStripItem[] { thoátToolStripMenuItem, thiếtLậpToolStripMenuItem });
            contextMenuStrip2.Name = "contextMenuStrip2";
            contextMenuStrip2.Size = new System.Drawing.Size(121, 48);
            // 
            // thoátToolStripMenuItem
            // 
            thoátToolStripMenuItem.Name = "thoátToolStripMenuItem";
            thoátToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            thoátToolStripMenuItem.Text = "Thoát";
            thoátToolStripMenuItem.Click += thoátToolStripMenuItem_Click;
            // 
            // thiếtLậpToolStripMenuItem
            // 
            thiếtLậpToolStripMenuItem.Name = "thiếtLậpToolStripMenuItem";
            thiếtLậpToolStripMenuItem.Size = new System.Drawing.Size(120, 22);
            thiếtLậpToolStripMenuItem.Text = "Thiết lập";
            thiếtLậpToolStripMenuItem.Click += thiếtLậpToolStripMenuItem_Click;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.Color.DimGray;
            ClientSize = new System.Drawing.Size(998, 500);
            Controls.Add(pnMain);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(4, 3, 4, 3);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Auto Update - GaldeLix";
            TransparencyKey = System.Drawing.Color.DimGray;
            pnMain.ResumeLayout(false);
            pnMain.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ((System.ComponentModel.ISupportInitialize)dataGridView1).EndInit();
            panelBackground.ResumeLayout(false);
            panelBackground.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            grGraphic.ResumeLayout(false);
            grGraphic.PerformLayout();
            grWindowsMode.ResumeLayout(false);
            pnProgress.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picLeft).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            contextMenuStrip2.ResumeLayout(false);
            ResumeLayout(false);
        }
        private PictureButton picButtonExit;
        private PictureButton picButtonMini;
        private Panel pnMain;
        private Panel pnProgress;
        private ProgressBar pgTong;
        private Label lbProgress;
        private PictureButton btnStartGame;
        private Panel panelBackground;
        private PictureBox picLeft;
        protected System.Windows.Forms.Timer timer1;
        private Label lbVersion;
        private GroupBox grWindowsMode;
        private GroupBox grGraphic;
        private RadioButton rd3D;
        private RadioButton rd2D;
        private NotifyIcon notifyIcon1;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem btShowAutoUpdate;
        private ComboBox comboBox1;
        private DataGridView dataGridView1;
        private Button btAddClient;
        private DataGridViewTextBoxColumn colAccountName;
        private DataGridViewTextBoxColumn colPassword;
        private DataGridViewCheckBoxColumn colAutoLogin;
        private DataGridViewTextBoxColumn colMapName;
        private DataGridViewButtonColumn colSetting;
        private TextBox txtSearchAccount;
        private ProgressBar pgFile;
        private PictureBox pictureBox1;
        private Label lblGuide;
        private Button btSideBySide;
        private Button btHideAll;
        private Panel panel1;
        private TextBox txtSideBySide;
        private Button btExitAll;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem thoátToolStripMenuItem;
        private ToolStripMenuItem thiếtLậpToolStripMenuItem;
        private GroupBox groupBox1;
        private TextBox txtCustomWindowsSize;
    }
}
