/*
 * Main launcher window. It checks the local client against a server manifest and downloads
 * required files, keeps a tab-separated list of saved accounts shown in a grid, and starts, hides,
 * tiles and closes the game processes for those accounts. The constructor loads settings and
 * restyles the designer controls; the Shown handler loads the accounts, starts both timers and
 * runs the first update check. Every check or apply step takes a single-permit semaphore and
 * shares the HasNewVersion and requiredFilesReady flags; optional PAK downloads run in the
 * background between these steps. A 10-second timer drives automatic re-login, and game processes
 * report their map and PID back through a custom window message carrying an atom.
 */
using JXAutoUpdate.Properties;
using System.Diagnostics;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
namespace JXAutoUpdate
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Used together with ReleaseCapture so the borderless window can be dragged from any
        /// surface registered with Form1_MouseDown.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        public static extern bool ReleaseCapture();
        /// <summary>
        /// Non-client left-button-down message; sent with HT_CAPTION so Windows treats the click as
        /// a press on a title bar and starts a window move.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;
        public const int HT_CAPTION = 0x2;
        /// <summary>
        /// Game processes pass their status text as a global atom; WndProc reads the atom's name
        /// with this and then frees it with GlobalDeleteAtom.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "GlobalGetAtomName", CharSet = CharSet.Auto)]
        public static extern int GlobalGetAtomName(ushort nAtom, StringBuilder lpBuffer, int nSize);
        [DllImport("kernel32.dll", EntryPoint = "GlobalDeleteAtom")]
        public static extern ushort GlobalDeleteAtom(ushort nAtom);
        /// <summary>
        /// Used when the HOST_MAIN_SERVER setting is blank after trimming.
        /// </summary>
        private const string DEFAULT_HOST_MAIN_SERVER = "https://launcher.example";
        /// <summary>
        /// Filled once in the constructor, with trailing slashes removed, and then passed as the
        /// base address to every PcUpdateClient call.
        /// </summary>
        private static string HOST_MAIN_SERVER = "";
        /// <summary>
        /// Despite the extension, the file holds only the bare version text: SaveVersionConfig
        /// writes it and the readers Trim it.
        /// </summary>
        private const string VERSION_FILE_JSON = "_version.json";
        /// <summary>
        /// Tab-separated with a header row and seven columns per account; ReadClientData and
        /// WriteClientData must agree on this layout.
        /// </summary>
        private const string CLIENT_DATA_FILE_NAME = "ClientData.tsv";
        /// <summary>
        /// Also works as a state marker: timer_uClient_Tick compares an account's Info with this
        /// exact text to decide whether to launch on the next tick, so no other Info text may equal
        /// it.
        /// </summary>
        private const string MSG_AUTO_LOGIN = "Tự login sau 10s";
        /// <summary>
        /// Palette for the restyled window: Ink for backgrounds, Surface for inputs and grid cells,
        /// Gold for the title and the start button, Ivory for text.
        /// </summary>
        internal static readonly Color Ink = Color.FromArgb(23, 20, 18);
        internal static readonly Color Surface = Color.FromArgb(37, 31, 26);
        internal static readonly Color Gold = Color.FromArgb(212, 166, 74);
        internal static readonly Color Ivory = Color.FromArgb(242, 229, 201);
        /// <summary>
        /// Filled by ApplyBranding from the Branding folder; BrandLabel and ApplyCompactLayout take
        /// the first family from it for the calligraphic title.
        /// </summary>
        private readonly PrivateFontCollection brandFonts = new();
        /// <summary>
        /// Creates a transparent label on parent and returns it. The calligraphy font is used only
        /// when requested and when a private family is loaded; otherwise it is Segoe UI. Each label
        /// also forwards mouse-down to the window-drag handler.
        /// </summary>
        private Label BrandLabel(Control parent, string text, Rectangle bounds, float size, Color color, bool calligraphy = false)
        {
            var lbl = new Label { Text = text, Bounds = bounds, ForeColor = color, BackColor = Color.Transparent, AutoSize = false, Font = calligraphy && brandFonts.Families.Length > 0 ? new Font(brandFonts.Families[0], size, FontStyle.Bold) : new Font("Segoe UI", size) };
            parent.Controls.Add(lbl);
            lbl.MouseDown += Form1_MouseDown;
            return lbl;
        }
        /// <summary>
        /// Shared flat dark look for every button the branding creates or restyles; callers may
        /// override colours and font afterwards, as the start button does.
        /// </summary>
        private static void StyleBrandButton(Button button)
        {
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderColor = Color.FromArgb(66, 59, 49);
            button.FlatAppearance.MouseOverBackColor = Color.FromArgb(74, 51, 30);
            button.BackColor = Surface; button.ForeColor = Ivory; button.Font = new Font("Segoe UI", 9F); button.Cursor = Cursors.Hand; button.UseVisualStyleBackColor = false;
        }
        /// <summary>
        /// Turns the designer layout into the branded window. It hides the old picture controls,
        /// adds a header with link, minimize and close buttons, re-parents the three settings group
        /// boxes into a new panel, and swaps the picture start button for a plain brandStart
        /// button. Bounds set here are mostly placeholders that ApplyCompactLayout then overrides.
        /// Runs between SuspendLayout and ResumeLayout so the many bound changes lay out only once.
        /// </summary>
        private void ApplyBranding()
        {
            SuspendLayout();
            var brandDir = Path.Combine(AppContext.BaseDirectory, "Branding");
            // AddFontFile runs before any BrandLabel call, so the calligraphic title can find the
            // family.
            brandFonts.AddFontFile(Path.Combine(brandDir, "Charm-Bold.ttf"));
            // Clearing TransparencyKey matters because the designer uses DimGray as the key;
            // without this, areas in that colour would become see-through.
            Text = "GaldeLix"; TransparencyKey = Color.Empty; BackColor = Ink; AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(860, 640);
            pnMain.Size = ClientSize;
            // The local function is declared on the next line; it pins every descendant to
            // Top|Left so later ClientSize changes do not stretch or move the manually placed
            // controls.
            FixAnchors(pnMain);
            void FixAnchors(Control parent) { foreach (Control child in parent.Controls) { child.Anchor = AnchorStyles.Top | AnchorStyles.Left; FixAnchors(child); } }
            Font = new Font("Segoe UI", 9F); Icon = new Icon(Path.Combine(AppContext.BaseDirectory, "sword.ico")); notifyIcon1.Icon = Icon; notifyIcon1.Text = Text;
            pnMain.Dock = DockStyle.Fill; pnMain.BackColor = Ink;
            // The designer's background panel is kept only as a temporary parent; its contents are
            // moved to pnMain further down and it is then hidden.
            panelBackground.Dock = DockStyle.None; panelBackground.Bounds = new Rectangle(0, 82, 860, 558); panelBackground.BackgroundImage = null; panelBackground.BackColor = Ink; panelBackground.BackgroundImageLayout = ImageLayout.Stretch; panelBackground.SendToBack();
            picLeft.Visible = false; picButtonExit.Visible = false; picButtonMini.Visible = false; pictureBox1.Visible = false;
            var header = new Panel { Bounds = new Rectangle(0, 0, 860, 82), BackColor = Ink }; pnMain.Controls.Add(header); header.MouseDown += Form1_MouseDown;
            BrandLabel(header, "GaldeLix", new Rectangle(24, 0, 320, 65), 25, Gold, true);
            // Each link button opens its address through the shell; if starting it throws, the
            // message is shown in a box instead of escaping the click handler.
            void AddLinkButton(string text, string url, int x)
            {
                var b = new Button { Text = text, Bounds = new Rectangle(x, 24, 88, 32) }; StyleBrandButton(b);
                b.Click += (_, _) => { try { Process.Start(new ProcessStartInfo(url) { UseShellExecute = true }); } catch (Exception ex) { MessageBox.Show(this, ex.Message, Text); } };
                header.Controls.Add(b);
            }
            AddLinkButton("Đăng ký", "https://launcher.example/dang-ky", 462); AddLinkButton("Zalo", "https://zalo.me/g/examplegroup", 558); AddLinkButton("FB", "https://www.facebook.com/examplepage", 654);
            // The minimize and close buttons are added after the three link buttons;
            // ApplyCompactLayout relies on this order when it indexes the header's buttons.
            var min = new Button { Text = "—", Bounds = new Rectangle(760, 24, 32, 32) }; var close = new Button { Text = "×", Bounds = new Rectangle(800, 24, 32, 32) };
            foreach (var b in new[] { min, close }) { StyleBrandButton(b); header.Controls.Add(b); }
            // Close goes through OnFormClosing, so the deferred shutdown runs here too.
            min.Click += (_, _) => WindowState = FormWindowState.Minimized; close.Click += (_, _) => Close();
            var settings = new Panel { Bounds = new Rectangle(24, 368, 812, 70), BackColor = Ink };
            panelBackground.Controls.Add(settings);
            settings.Controls.Add(groupBox1); settings.Controls.Add(grGraphic); settings.Controls.Add(grWindowsMode);
            groupBox1.Bounds = new Rectangle(10, 9, 186, 52); grGraphic.Bounds = new Rectangle(205, 9, 165, 52); grWindowsMode.Bounds = new Rectangle(380, 9, 207, 52);
            foreach (var g in new[] { groupBox1, grGraphic, grWindowsMode }) { g.BackColor = Ink; g.ForeColor = Ivory; }
            grGraphic.Text = "Đồ họa"; txtCustomWindowsSize.SetBounds(10, 22, 164, 23); comboBox1.SetBounds(10, 22, 186, 23);
            rd2D.ForeColor = Ivory; rd3D.ForeColor = Ivory;
            rd2D.Location = new Point(14, 24); rd3D.Location = new Point(83, 24);
            pnProgress.BackgroundImage = null; pnProgress.BackColor = Ink; pnProgress.Bounds = new Rectangle(24, 444, 812, 106);
            lbProgress.AutoSize = false; lbProgress.SetBounds(14, 12, 550, 34); lbProgress.ForeColor = Ivory; lbProgress.Text = "Đang kiểm tra bản cập nhật…";
            lbVersion.Font = new Font("Segoe UI", 9F); lbProgress.Font = new Font("Segoe UI", 9F);
            lbVersion.Text = ""; lbVersion.AutoSize = false; lbVersion.SetBounds(14, 81, 560, 23); lbVersion.ForeColor = Gold;
            pgTong.SetBounds(14, 50, 580, 6); pgFile.SetBounds(14, 66, 580, 4);
            // The designer's picture start button stays alive but hidden: update code still
            // toggles its Enabled state and its pic.Click subscription, and the next lines mirror
            // that state onto brandStart.
            btnStartGame.Visible = false;
            brandStart = new Button { Text = "ĐANG KIỂM TRA", Bounds = new Rectangle(618, 17, 180, 58), Enabled = false }; StyleBrandButton(brandStart); brandStart.BackColor = Gold; brandStart.ForeColor = Ink; brandStart.Font = new Font("Segoe UI", 11, FontStyle.Bold);
            brandStart.Click += Pic_Click;
            // Keeps brandStart in step with btnStartGame, so update code that only touches
            // btnStartGame.Enabled still locks or unlocks the visible button.
            btnStartGame.EnabledChanged += (_, _) => brandStart.Enabled = btnStartGame.Enabled;
            pnProgress.Controls.Add(brandStart);
            BrandLabel(pnMain, "Tài khoản", new Rectangle(24, 103, 180, 32), 13, Ivory);
            btAddClient.Image = null; btAddClient.Text = "Auto Login"; btAddClient.Bounds = new Rectangle(698, 98, 138, 34); StyleBrandButton(btAddClient);
            txtSearchAccount.Bounds = new Rectangle(424, 103, 260, 28); txtSearchAccount.BackColor = Surface; txtSearchAccount.ForeColor = Ivory; txtSearchAccount.BorderStyle = BorderStyle.FixedSingle; txtSearchAccount.PlaceholderText = "Tìm tài khoản…";
            dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Left; dataGridView1.Bounds = new Rectangle(24, 148, 812, 228);
            dataGridView1.BackgroundColor = Surface; dataGridView1.GridColor = Color.FromArgb(65, 53, 39); dataGridView1.EnableHeadersVisualStyles = false;
            dataGridView1.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(57, 44, 30); dataGridView1.ColumnHeadersDefaultCellStyle.ForeColor = Gold;
            dataGridView1.DefaultCellStyle.BackColor = Surface; dataGridView1.DefaultCellStyle.ForeColor = Ivory; dataGridView1.DefaultCellStyle.SelectionBackColor = Color.FromArgb(92, 57, 35); dataGridView1.DefaultCellStyle.SelectionForeColor = Color.White;
            dataGridView1.RowTemplate.Height = 24; dataGridView1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None; dataGridView1.DefaultCellStyle.WrapMode = DataGridViewTriState.False; dataGridView1.ScrollBars = ScrollBars.Vertical; dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing; dataGridView1.ColumnHeadersHeight = 30;
            // The designer freezes every column; unfreezing lets colMapName fill the remaining
            // width and lets the grid scroll horizontally.
            foreach (DataGridViewColumn column in dataGridView1.Columns) column.Frozen = false;
            colMapName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill; colAccountName.HeaderText = "Tài khoản"; colAutoLogin.HeaderText = "Tự vào lại";
            colAccountName.Width = 190; colPassword.Width = 65; colAutoLogin.Width = 100; colMapName.Width = 125; colSetting.Width = 45; colAutoLogin.ToolTipText = "Tự đăng nhập lại khi mất kết nối"; colMapName.HeaderText = "Thông tin";
            lblGuide.AutoSize = false; lblGuide.SetBounds(24, 382, 812, 25); lblGuide.BackColor = Ink; lblGuide.ForeColor = Ivory; lblGuide.Text = "Nhấp đúp tài khoản để vào game hoặc ẩn / hiện cửa sổ đang chạy.";
            panel1.Bounds = new Rectangle(24, 410, 812, 36); panel1.BackColor = Ink;
            txtSideBySide.SetBounds(0, 7, 82, 26); btSideBySide.SetBounds(91, 3, 105, 34); btSideBySide.Text = "Xếp cửa sổ"; btHideAll.SetBounds(205, 3, 93, 34); btHideAll.Text = "Thu nhỏ"; btExitAll.SetBounds(307, 3, 95, 34); btExitAll.Text = "Thoát hết";
            foreach (var b in new[] { btSideBySide, btHideAll, btExitAll }) StyleBrandButton(b);
            // These controls sit on pnMain together with panelBackground, which is sent to the
            // back; bringing them forward keeps them above it.
            foreach (var c in new Control[] { dataGridView1, btAddClient, txtSearchAccount, lblGuide, panel1 }) c.BringToFront();
            // Moving settings and pnProgress to pnMain is what lets panelBackground be hidden on
            // the next line without hiding them too.
            pnMain.Controls.Add(settings); settings.Location = new Point(24, 450); pnMain.Controls.Add(pnProgress); pnProgress.Location = new Point(24, 526);
            panelBackground.Visible = false;
            header.BringToFront();
            ApplyCompactLayout(header, settings);
            ResumeLayout(true);
        }
        /// <summary>
        /// Reflows the branded window into a narrow 350-pixel column and hides the settings and
        /// window-tiling panels behind a toggle button. It indexes the header's children by
        /// creation order: label 0 is the title, buttons 0 to 2 are the link buttons, buttons 3 and
        /// 4 are minimize and close. Because it reads brandFonts.Families[0] directly, it needs the
        /// font file loaded in ApplyBranding.
        /// </summary>
        private void ApplyCompactLayout(Panel header, Panel settings)
        {
            ClientSize = new Size(350, 570);
            header.Size = new Size(350, 88);
            var titleLabel = header.Controls.OfType<Label>().ToArray();
            titleLabel[0].SetBounds(14, -3, 262, 38); titleLabel[0].Font = new Font(brandFonts.Families[0], 16, FontStyle.Bold); titleLabel[0].TextAlign = ContentAlignment.MiddleLeft;
            BrandLabel(header, "PC / Android / iOS", new Rectangle(18, 34, 240, 18), 9, Ivory);
            var iconButtons = header.Controls.OfType<Button>().ToArray();
            // Lays the three link buttons out in a row, 108 pixels apart: x = 16, 124 and 232.
            for (int i = 0; i < 3; i++) iconButtons[i].SetBounds(16 + i * 108, 56, 102, 26);
            iconButtons[3].SetBounds(286, 13, 26, 24); iconButtons[4].SetBounds(316, 13, 26, 24);
            // Hides the large account caption that ApplyBranding placed on pnMain; lblGuide is
            // skipped here and hidden separately below.
            foreach (var label in pnMain.Controls.OfType<Label>()) if (label != lblGuide) label.Visible = false;
            txtSearchAccount.SetBounds(16, 92, 218, 24);
            btAddClient.SetBounds(244, 90, 90, 28); btAddClient.Text = "+ Thêm";
            dataGridView1.SetBounds(16, 124, 318, 294);
            colAccountName.Width = 92; colAutoLogin.Width = 52; colAutoLogin.HeaderText = "Tự vào"; colSetting.Width = 32;
            lblGuide.Visible = false;
            lblGuide.Font = new Font("Segoe UI", 8F); lblGuide.Text = "Nhấp đúp tài khoản để vào game / ẩn hiện.";
            settings.SetBounds(16, 464, 318, 124);
            grWindowsMode.SetBounds(8, 4, 182, 54); comboBox1.SetBounds(8, 22, 164, 24);
            grGraphic.SetBounds(196, 4, 114, 54); rd2D.Location = new Point(8, 25); rd3D.Location = new Point(62, 25);
            groupBox1.SetBounds(8, 62, 302, 54); txtCustomWindowsSize.SetBounds(8, 22, 282, 24);
            panel1.SetBounds(16, 588, 318, 76); txtSideBySide.SetBounds(0, 4, 78, 24); btSideBySide.SetBounds(84, 0, 112, 30); btHideAll.SetBounds(202, 0, 116, 30); btExitAll.SetBounds(202, 38, 116, 30);
            // Both panels start hidden. settings shares its top (464) with pnProgress, so only one
            // of them can be visible at that position; the toggle handles the swap.
            settings.Visible = panel1.Visible = false;
            pnProgress.SetBounds(16, 464, 318, 100); lbProgress.SetBounds(0, 0, 318, 24); lbProgress.Font = new Font("Segoe UI", 8F); pgTong.SetBounds(0, 28, 318, 5); pgFile.SetBounds(0, 36, 318, 3);
            brandStart.SetBounds(0, 45, 318, 36); brandStart.Font = new Font("Segoe UI", 10, FontStyle.Bold); lbVersion.SetBounds(0, 83, 318, 17); lbVersion.Font = new Font("Segoe UI", 8F);
            // Collapsible settings section, hidden by default; one tap to open.
            var toggle = new Button { Text = "Thiết lập ▾", Bounds = new Rectangle(16, 430, 318, 26) };
            StyleBrandButton(toggle);
            pnMain.Controls.Add(toggle);
            // Opening shows settings (464–588) and panel1 (588–664), pushes the progress panel
            // down to 670, and grows the window from 570 to 776 pixels high; closing reverses all
            // four changes.
            toggle.Click += (_, _) =>
            {
                bool open = !settings.Visible;
                settings.Visible = panel1.Visible = open;
                toggle.Text = open ? "Thu gọn thiết lập ▴" : "Thiết lập ▾";
                pnProgress.Top = open ? 670 : 464;
                ClientSize = new Size(350, open ? 776 : 570);
            };
        }
        /// <summary>
        /// Game folder used for the client list, the version file, Game.exe and all downloads. A
        /// non-empty GAME_PATH setting wins as given; otherwise it is the startup path with one
        /// trailing slash or backslash removed.
        /// </summary>
        public static string DIR_RUN
        {
            get
            {
                if (!string.IsNullOrEmpty(Settings.Default.GAME_PATH)) return Settings.Default.GAME_PATH;
                var path = Application.StartupPath;
                if (path.EndsWith("\\")) path = path.Substring(0, path.Length - 1);
                if (path.EndsWith("/")) path = path.Substring(0, path.Length - 1);
                return path;
            }
        }
        /// <summary>
        /// Finds the running game for an account among processes named "Game". It first matches a
        /// main window title equal to AccountName, then falls back to the stored PID. A null
        /// account, or no match either way (including PID 0 with no title match), returns null.
        /// </summary>
        public Process? GetProcessClient(uClientObject? uClientObject)
        {
            if (uClientObject == null) return null;
            var procs = Process.GetProcessesByName("Game");
            Process? process = null;
            if (!string.IsNullOrEmpty(uClientObject.AccountName)) process = procs.FirstOrDefault(p => p.MainWindowTitle == uClientObject.AccountName);
            if (process == null && uClientObject.PID != 0) process = procs.FirstOrDefault(p => p.Id == uClientObject.PID);
            return process;
        }
        /// <summary>
        /// versionServer is the manifest version from the latest check; versionClient is what the
        /// version file held when last read.
        /// </summary>
        private string? versionServer;
        private string? versionClient;
        /// <summary>
        /// Latest fetched manifest; StartOptionalDownloads reads it to decide whether optional PAKs
        /// remain.
        /// </summary>
        private PcUpdateManifest? pcUpdateManifest;
        private System.Windows.Forms.Timer updateCheckTimer;
        /// <summary>
        /// True only after a check or apply found no required files pending; together with
        /// HasNewVersion it gates launching and optional downloads.
        /// </summary>
        private bool requiredFilesReady;
        /// <summary>
        /// Set once by OnFormClosing; every entry point checks it so no new update work or launch
        /// starts during shutdown.
        /// </summary>
        private bool closingRequested;
        private CancellationTokenSource? optionalDownloadCancellation;
        private bool HasNewVersion;
        /// <summary>
        /// Stays false during the first LoaduClient call from the Shown handler, so an empty list
        /// is not bound to the grid then; later reloads bind even an empty list.
        /// </summary>
        private bool FirstLoad;
        private bool shutdownComplete;
        private List<PcUpdateFile> pendingPcUpdates = new();
        /// <summary>
        /// One permit shared by the startup check, the user-triggered update and the two-hour
        /// check. They take it with WaitAsync(0), so a second request while one is running is
        /// skipped rather than queued.
        /// </summary>
        private readonly SemaphoreSlim updateOperationGate = new(1, 1);
        /// <summary>
        /// Cancelled only on close; its token flows into every manifest, check and download call,
        /// and optional downloads link to it.
        /// </summary>
        private readonly CancellationTokenSource launcherLifetime = new();
        /// <summary>
        /// Starts completed so the first StartOptionalDownloads call passes its "previous task
        /// finished" check.
        /// </summary>
        private Task optionalDownloadTask = Task.CompletedTask;
        /// <summary>
        /// The grid binds to this list directly (except while a search filter is active), so
        /// changes made to its objects show up after a Refresh.
        /// </summary>
        private List<uClientObject> ListuClientObject = new();
        /// <summary>
        /// With preview set, stored settings are not loaded and the Shown handler is not attached,
        /// so no account loading, timers or update checks run.
        /// </summary>
        public MainForm(bool preview = false)
        {
            Application.EnableVisualStyles();
            InitializeComponent();
            HOST_MAIN_SERVER = (Settings.Default.HOST_MAIN_SERVER?.Trim() ?? string.Empty).TrimEnd('/');
            if (HOST_MAIN_SERVER.Length == 0) HOST_MAIN_SERVER = DEFAULT_HOST_MAIN_SERVER;
            comboBox1.SelectedIndexChanged += comboBox1_SelectedIndexChanged;
            // These picture buttons are hidden by ApplyBranding; the header's own buttons replace
            // them.
            picButtonExit.pic.Click += (s, e) => Application.Exit();
            picButtonMini.pic.Click += (s, e) => WindowState = FormWindowState.Minimized;
            RegisterDragDrop();
            // comboBox1's change handler is already attached, so restoring the size here also
            // saves the normalised value back to settings.
            if (!preview) LoadSettingsConfig();
            // Two hours is 7,200,000 ms; the timer is started only in the Shown handler.
            updateCheckTimer = new System.Windows.Forms.Timer(components) { Interval = (int)TimeSpan.FromHours(2).TotalMilliseconds };
            updateCheckTimer.Tick += UpdateCheckTimer_Tick;
            notifyIcon1.BalloonTipClicked += (s, e) => RestoreAutoForm();
            ApplyBranding();
            if (!preview) Shown += MainForm_Shown;
        }
        /// <summary>
        /// Starts the per-account timer, loads the saved accounts, starts the two-hour check and
        /// then awaits the first update check. Because this is an async void event handler, the
        /// window stays responsive while the check awaits the network.
        /// </summary>
        private async void MainForm_Shown(object? sender, EventArgs e)
        {
            this.Text = "GaldeLix";
            timer1.Enabled = true;
            timer1.Interval = 10000;
            // Every 10 seconds timer_uClient_Tick drives the automatic re-login cycle.
            timer1.Tick += timer_uClient_Tick;
            dataGridView1.AutoGenerateColumns = false;
            LoaduClient();
            FirstLoad = true;
            updateCheckTimer.Start();
            // Checking for updates begins immediately but never blocks the UI.
            await MainForm_Shown_CheckNewUpdate();
        }
        /// <summary>
        /// Rebuilds the account list from the TSV file and rebinds the grid. Reading creates fresh
        /// objects, so each runtime PID and Info value held in memory is dropped; Info is cleared
        /// again here anyway. A missing or unreadable file gives an empty list. The usage hint is
        /// hidden once more than 8 accounts are listed.
        /// </summary>
        private void LoaduClient()
        {
            try
            {
                ListuClientObject = new List<uClientObject>();
                string csvFile = Path.Combine(DIR_RUN, CLIENT_DATA_FILE_NAME);
                if (File.Exists(csvFile))
                {
                    try { ListuClientObject = ReadClientData(csvFile); } catch (Exception) { }
                }
                if (ListuClientObject.Count == 0 && !FirstLoad) return;
                foreach (var uClient in ListuClientObject) uClient.Info = "";
                if (dataGridView1 != null)
                {
                    dataGridView1.DataSource = ListuClientObject;
                    dataGridView1.Refresh();
                    if (ListuClientObject.Count > 8)
                        lblGuide.Hide();
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Applies an add, update or delete from a settings dialog or the grid to the in-memory
        /// list, matching accounts by exact AccountName. An existing account takes only Train24h
        /// and Password from the incoming object; a new one is appended as is. A delete of an
        /// unknown name changes nothing but still saves. Add and delete reload from disk, which
        /// resets each account's PID and Info; update keeps them.
        /// </summary>
        public void ClientObjectCallBack(uClientObject uClientObject)
        {
            if (uClientObject.Status == eClientObject.None)
            {
                return;
            }
            var exist_uClient = ListuClientObject.FirstOrDefault(u => u.AccountName == uClientObject.AccountName);
            if (uClientObject.Status == eClientObject.Add || uClientObject.Status == eClientObject.Update)
            {
                if (exist_uClient != null)
                {
                    exist_uClient.Train24h = uClientObject.Train24h;
                    exist_uClient.Password = uClientObject.Password;
                }
                else ListuClientObject.Add(uClientObject);
            }
            else if (exist_uClient != null && uClientObject.Status == eClientObject.Delete)
            {
                ListuClientObject.Remove(exist_uClient);
            }
            SaveClientSetting();
            if (uClientObject.Status == eClientObject.Delete || uClientObject.Status == eClientObject.Add)
            {
                LoaduClient();
            }
        }
        /// <summary>
        /// Reads the account TSV, skipping the header and blank lines. Rows with fewer than seven
        /// tab-separated fields are dropped; only fields 0 (name), 1 (password) and 4 ("1" means
        /// Train24h) are used, and every other property is reset. A missing file gives an empty
        /// list.
        /// </summary>
        public static List<uClientObject> ReadClientData(string path)
        {
            var result = new List<uClientObject>();
            if (!File.Exists(path)) return result;
            var lines = File.ReadLines(path).Skip(1);
            foreach (var line in lines)
            {
                if (string.IsNullOrWhiteSpace(line)) continue;
                var parts = line.Split('\t');
                if (parts.Length >= 7)
                {
                    result.Add(new uClientObject
                    {
                        AccountName = parts[0],
                        Password = parts[1],
                        RoleName = "",
                        Status = eClientObject.None,
                        Train24h = parts[4] == "1",
                        Info = "",
                        PID = 0
                    });
                }
            }
            return result;
        }
        /// <summary>
        /// Overwrites the file with a header and one seven-field row per account, leaving unused
        /// fields empty so ReadClientData's seven-field check still passes. A null Train24h is
        /// written as "0" and so reads back as false.
        /// </summary>
        public static void WriteClientData(string path, List<uClientObject> data)
        {
            using var writer = new StreamWriter(path, false);
            writer.WriteLine(string.Join("\t", new[] { "User", "PW", "Role", "Status", "Train24h", "Info", "PID" }));
            foreach (var item in data)
            {
                var line = string.Join("\t",
                    item.AccountName ?? "",
                    item.Password ?? "",
                    "",
                    "",
                    item.Train24h == true ? "1" : "0",
                    "",
                    "");
                writer.WriteLine(line);
            }
        }
        /// <summary>
        /// Copies the current file to a .BAK first; if writing fails part way, the backup is copied
        /// back so the previous list survives, and the error is shown in a box.
        /// </summary>
        private void SaveClientSetting()
        {
            string csvFile = Path.Combine(DIR_RUN, CLIENT_DATA_FILE_NAME);
            string csvFileBack = csvFile + ".BAK";
            try
            {
                if (File.Exists(csvFile))
                {
                    File.Copy(csvFile, csvFileBack, true);
                }
                WriteClientData(csvFile, ListuClientObject);
            }
            catch (Exception ex)
            {
                try
                {
                    if (File.Exists(csvFileBack)) File.Copy(csvFileBack, csvFile, true);
                }
                catch (Exception) { }
                MessageBox.Show("Không lưu được danh sách tài khoản\nException Message:\n" + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void Rd3D_CheckedChanged(object? sender, EventArgs e)
        {
            Settings.Default.GraphicMode3D = true;
            Settings.Default.Save();
        }
        private void Rd2D_CheckedChanged(object? sender, EventArgs e)
        {
            Settings.Default.GraphicMode3D = false;
            Settings.Default.Save();
        }
        /// <summary>
        /// Restores the size, tiling size, custom size and graphics mode from settings. An unknown
        /// stored size falls back to the first list entry (1024x768). The radio handlers are
        /// detached while the buttons are set, so restoring the mode does not write it straight
        /// back to settings.
        /// </summary>
        private void LoadSettingsConfig()
        {
            comboBox1.Text = Settings.Default.WindowsSize;
            if (comboBox1.Text != comboBox1.Items[0].ToString() && comboBox1.Text != comboBox1.Items[1].ToString())
            {
                comboBox1.Text = comboBox1.Items[0].ToString();
            }

            txtSideBySide.Text = Settings.Default.SideBySide;
            txtCustomWindowsSize.Text = Settings.Default.CustomWindowsSize;
            rd2D.CheckedChanged -= Rd2D_CheckedChanged;
            rd3D.CheckedChanged -= Rd3D_CheckedChanged;
            if (Settings.Default.GraphicMode3D)
            {
                rd2D.Checked = false;
                rd3D.Checked = true;
            }
            else
            {
                rd2D.Checked = true;
                rd3D.Checked = false;
            }
            rd2D.CheckedChanged += Rd2D_CheckedChanged;
            rd3D.CheckedChanged += Rd3D_CheckedChanged;
        }
        /// <summary>
        /// Start-button action. It first checks the combo size; if no check has yet confirmed the
        /// required files and no update is known, it runs a check instead of launching. With the
        /// files confirmed it launches with default arguments, otherwise it applies the update.
        /// </summary>
        private async void StartGame_onClick()
        {
            if (!IsValidScreenSize(comboBox1.Text))
            {
                MessageBox.Show("Kích thước màn hình đang thiết lập không đúng", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (!requiredFilesReady && !HasNewVersion)
            {
                await CheckNewUpdate();
                return;
            }
            if (!HasNewVersion)
            {
                try
                {
                    BtnVaoGame_Click();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Can't sync Windows Mode files please contact admin!\nException: " + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else await BtnCapNhat_Click();
        }
        /// <summary>
        /// Builds DIR_RUN\dir\fileName.
        /// </summary>
        public static string GetFullPathImage(string fileName, string dir = "img")
        {
            return Path.Combine(DIR_RUN, dir, fileName);
        }
        private async Task MainForm_Shown_CheckNewUpdate()
        {
            CompleteProgressbar();
            await CheckNewUpdate();
        }
        /// <summary>
        /// Adds val to the bar's value on the UI thread; val 0 resets it, and a sum outside
        /// Minimum..Maximum also drops to 0. For example, with Maximum 100 the check steps 10, then
        /// +75 gives 85, and the later +85 gives 170, which drops to 0 before CompleteProgressbar
        /// fills the bar.
        /// </summary>
        private void UpdateNextProgress(ProgressBar pg, int val = -1)
        {
            this.Invoke(new MethodInvoker(delegate
            {
                try
                {
                    if (val == 0) pg.Value = 0;
                    else
                    {
                        var newVal = pg.Value + val;
                        if (newVal < pg.Minimum || newVal > pg.Maximum) pg.Value = 0;
                        else pg.Value = newVal;
                    }
                    pg.Update();
                }
                catch (Exception) { }
            }));
        }
        private void CompleteProgressbar()
        {
            this.Invoke(new MethodInvoker(delegate
            {
                pgTong.Value = pgTong.Maximum;
                pgTong.Update();
            }));
        }
        /// <summary>
        /// Starts Game.exe from DIR_RUN. The arguments are the given ones followed by the graphics
        /// flag (1 for 3D, 0 for 2D), then width and height; for example "acc pw EMPTY 1 1024 768".
        /// The custom size text wins over the combo when not empty. With an account, its PID is
        /// recorded so the process can be found again. Does nothing while required files are
        /// unconfirmed, an update is pending or the window is closing.
        /// </summary>
        public void BtnVaoGame_Click(string Arguments = "1 2 3", uClientObject? objClientObject = null)
        {
            if (!requiredFilesReady || HasNewVersion || closingRequested) return;
            var CustomWindowsSize = !string.IsNullOrEmpty(txtCustomWindowsSize.Text) ? txtCustomWindowsSize.Text : comboBox1.Text;
            if (!IsValidScreenSize(CustomWindowsSize))
            {
                MessageBox.Show(this, "Kích thước màn hình đang thiết lập không đúng", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                if (!File.Exists(Path.Combine(DIR_RUN, "Game.exe")))
                {
                    // Missing Game.exe ends the whole launcher; the account timer is stopped first
                    // so it cannot try to launch again.
                    timer1.Enabled = false;
                    MessageBox.Show("Không tìm thấy file [Game.exe]\nVui lòng liên hệ admin", "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Application.Exit();
                    return;
                }
                var WindowsResolutionSize = CustomWindowsSize.Split('x');
                var p = new Process();
                p.StartInfo.FileName = Path.Combine(DIR_RUN, "Game.exe");
                p.StartInfo.Arguments = $"{Arguments} {(rd3D.Checked ? "1" : "0")} {WindowsResolutionSize[0]} {WindowsResolutionSize[1]}";
                p.StartInfo.WorkingDirectory = DIR_RUN;
                if (p.Start())
                {
                    if (objClientObject != null)
                    {
                        objClientObject.Info = "Bắt đầu vào game";
                        objClientObject.PID = p.Id;
                        dataGridView1.Refresh();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Không tìm thấy file Game.exe\nHãy coppy folder game vào ổ D hoặc C, không để bên ngoài destop hoặc trong folder Download\nException Message:\n" + ex.Message, "GaldeLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Runs the required-file update under the operation gate, or returns at once if another
        /// operation holds it. Optional downloads are stopped first so they do not write to the
        /// folder during the update, and they are restarted afterwards whether or not the update
        /// succeeded.
        /// </summary>
        private async Task BtnCapNhat_Click()
        {
            if (closingRequested || !await updateOperationGate.WaitAsync(0)) return;
            try
            {
                requiredFilesReady = false;
                await StopOptionalDownloadsAsync();
                await ApplyUpdateCoreAsync();
            }
            finally { updateOperationGate.Release(); StartOptionalDownloads(); }
        }
        /// <summary>
        /// Fetches the manifest, lists the required files that differ locally, downloads them with
        /// one progress-bar step per file, then records the server version. If a Game process from
        /// this folder is running it stops before touching any file. Every exit path, including
        /// that early return and any error, ends in the finally block that sets HasNewVersion and
        /// requiredFilesReady from the outcome, so a failed update leaves launching blocked and the
        /// button showing the update label.
        /// </summary>
        private async Task ApplyUpdateCoreAsync()
        {
            bool updateCompleted = false;
            try
            {
                var gameExe = Path.GetFullPath(Path.Combine(DIR_RUN, "Game.exe"));
                foreach (var process in Process.GetProcessesByName("Game"))
                {
                    // Each Process from GetProcessesByName is disposed after its path is compared;
                    // the comparison uses full paths and ignores case.
                    using var p = process;
                    if (string.Equals(p.MainModule?.FileName, gameExe, StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show("Vui lòng thoát hết game trước khi cập nhật file bắt buộc", "Cập nhật", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                }
                this.Invoke(new MethodInvoker(() => { btnStartGame.Enabled = false; }));
                UpdateLabelMessage("Đang kiểm tra tài nguyên cần cập nhật.......");
                var checkClock = Stopwatch.StartNew();
                UpdateLabelMessage("Đang tải manifest từ máy chủ...");
                pcUpdateManifest = await PcUpdateClient.FetchManifestAsync(HOST_MAIN_SERVER, launcherLifetime.Token);
                var manifestTime = checkClock.Elapsed.TotalSeconds;
                UpdateLabelMessage($"Đã tải manifest ({manifestTime:0.0}s) — đang kiểm tra file trên máy...");
                // Progress<T> posts its callbacks to the UI thread asynchronously, so some may
                // arrive after the check has finished; the flag drops them so a late file-check
                // message cannot overwrite later status text.
                bool checkingLocal = true;
                var checkProgress = new Progress<PcUpdateProgress>(item =>
                {
                    if (!closingRequested && checkingLocal) UpdateLabelMessage($"Kiểm tra file ({item.Current}/{item.Total}): {item.FileName}");
                });
                try
                {
                    pendingPcUpdates = await PcUpdateClient.GetPendingFilesAsync(PcUpdateClient.SelectFiles(pcUpdateManifest, false), DIR_RUN, launcherLifetime.Token, checkProgress);
                }
                finally { checkingLocal = false; }
                versionServer = pcUpdateManifest.Version;
                // At least 1, so the bar keeps a valid range when nothing is pending.
                ResetProgressBar(Math.Max(1, pendingPcUpdates.Count));
                var updateProgress = new Progress<PcUpdateProgress>(item =>
                {
                    UpdateLabelMessage($"Đang cập nhật ({item.Current}/{item.Total}): {item.FileName}");
                    UpdateNextProgress(pgTong, 1);
                });
                await PcUpdateClient.ApplyAsync(DIR_RUN, pendingPcUpdates, HOST_MAIN_SERVER, updateProgress, launcherLifetime.Token);
                UpdateLabelMessage("Đồng bộ dữ liệu.......");
                SaveVersionConfig();
                pendingPcUpdates.Clear();
                updateCompleted = true;
            }
            catch (OperationCanceledException) when (closingRequested)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show("Quá trình cập nhật phiên bản mới gặp lỗi không rõ, vui lòng liên hệ admin để được hỗ trợ.\n\nException Message:\n" + ex.Message, "GaldeLix", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    UpdateLabelMessage(updateCompleted ? "Hoàn Tất - Bạn Có thể Vào Game" : "Cập nhật chưa hoàn tất - vui lòng thử lại");
                    CompleteProgressbar();
                    btnStartGame.Enabled = true;
                    // Removing before adding keeps exactly one Pic_Click subscription however many
                    // times this runs.
                    btnStartGame.pic.Click -= Pic_Click;
                    btnStartGame.pic.Click += Pic_Click;
                    HasNewVersion = !updateCompleted;
                    requiredFilesReady = updateCompleted;
                    UpdateImageButtonStartGame();
                    if (updateCompleted) UpdateLabelVersion(versionServer);
                    CompleteProgressbar();
                }));
            }
        }

        /// <summary>
        /// Cancels the background optional download and waits for it to end; the task catches its
        /// own cancellation, so the await does not throw for it. Safe to call when nothing is
        /// running, since the task field then holds a completed task.
        /// </summary>
        private async Task StopOptionalDownloadsAsync()
        {
            optionalDownloadCancellation?.Cancel();
            await optionalDownloadTask;
            optionalDownloadCancellation?.Dispose();
            optionalDownloadCancellation = null;
        }

        /// <summary>
        /// Starts background PAK downloads only when the required files are confirmed, no update is
        /// pending, the manifest lists optional PAKs that are not yet complete, and the previous
        /// run has finished. The manifest and folder are copied into locals so the task keeps
        /// working with the values from its start. Status text goes through UpdateLabelMessage,
        /// which marshals to the UI thread; messages stop once the token is cancelled.
        /// </summary>
        private void StartOptionalDownloads()
        {
            if (closingRequested || !requiredFilesReady || HasNewVersion || pcUpdateManifest == null || !optionalDownloadTask.IsCompleted) return;
            if (!pcUpdateManifest.Files.Any(PcUpdateClient.IsOptionalPak) || PcUpdateClient.IsOptionalVersionComplete(pcUpdateManifest, DIR_RUN)) return;
            optionalDownloadCancellation?.Dispose();
            optionalDownloadCancellation = CancellationTokenSource.CreateLinkedTokenSource(launcherLifetime.Token);
            var token = optionalDownloadCancellation.Token;
            var manifest = pcUpdateManifest;
            var clientRoot = DIR_RUN;
            optionalDownloadTask = Task.Run(async () =>
            {
                try
                {
                    var remaining = await PcUpdateClient.ApplyOptionalAsync(manifest, clientRoot, HOST_MAIN_SERVER, message =>
                    {
                        if (!token.IsCancellationRequested) UpdateLabelMessage(message);
                    }, token);
                    // A non-zero remaining count is left for the next run; StartOptionalDownloads
                    // is called again after each check or update.
                    if (!token.IsCancellationRequested)
                        UpdateLabelMessage(remaining == 0 ? "Có thể vào game — đã tải đủ PAK tùy chọn" : $"Có thể vào game — còn {remaining} PAK tùy chọn, sẽ thử lại ở lượt kiểm tra sau");
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                }
                catch (Exception)
                {
                    if (!token.IsCancellationRequested) UpdateLabelMessage("Có thể vào game — tải PAK tùy chọn chưa hoàn tất, sẽ thử lại sau");
                }
            });
        }

        /// <summary>
        /// Defers closing until background work stops. The first close is cancelled, timers stop,
        /// the lifetime token is cancelled, optional downloads are awaited, and the gate is taken
        /// and released to wait out any running check or update. Then shutdownComplete is set and
        /// Close is queued again, and that second pass closes normally. Close requests during
        /// shutdown are cancelled and ignored.
        /// </summary>
        protected override async void OnFormClosing(FormClosingEventArgs e)
        {
            if (shutdownComplete)
            {
                base.OnFormClosing(e);
                return;
            }
            e.Cancel = true;
            base.OnFormClosing(e);
            if (closingRequested) return;
            closingRequested = true;
            timer1.Stop();
            updateCheckTimer.Stop();
            launcherLifetime.Cancel();
            await StopOptionalDownloadsAsync();
            await updateOperationGate.WaitAsync();
            updateOperationGate.Release();
            shutdownComplete = true;
            BeginInvoke(new MethodInvoker(() => Close()));
        }
        private void Pic_Click(object? sender, EventArgs e)
        {
            StartGame_onClick();
        }
        /// <summary>
        /// Exceptions from Invoke are swallowed, so a status update after the window is gone does
        /// not fail the calling background task.
        /// </summary>
        private void UpdateLabelMessage(string message)
        {
            try
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    lbProgress.Text = message;
                }));
            }
            catch { }
        }
        private void ResetProgressBar(int maxStep)
        {
            this.Invoke(new MethodInvoker(delegate
            {
                pgTong.Minimum = 0;
                pgTong.Value = 0;
                pgTong.Maximum = maxStep;
                pgTong.Update();
            }));
        }
        /// <summary>
        /// Can be called from any thread: it re-posts itself to the UI thread when needed and does
        /// nothing once the window is disposed or has no handle.
        /// </summary>
        private void ShowUpdateNotification()
        {
            if (this.IsDisposed || this.Disposing || !this.IsHandleCreated)
                return;
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(ShowUpdateNotification));
                return;
            }
            notifyIcon1.Visible = true;
            notifyIcon1.ShowBalloonTip(10000, "Đã có bản cập nhật [ " + versionServer + " ]", "Update ngay để tránh các lỗi vặt", ToolTipIcon.Info);
        }
        /// <summary>
        /// Silent two-hour recheck. It updates the same flags and button label as the startup
        /// check, shows only a status line and tray balloon when an update is found, and saves the
        /// server version when nothing is pending but the stored version differs. Skipped when
        /// another operation holds the gate. Errors are ignored, and optional downloads restart
        /// afterwards.
        /// </summary>
        private async void UpdateCheckTimer_Tick(object? sender, EventArgs e)
        {
            if (closingRequested || !await updateOperationGate.WaitAsync(0)) return;
            try
            {
                await StopOptionalDownloadsAsync();
                pcUpdateManifest = await PcUpdateClient.FetchManifestAsync(HOST_MAIN_SERVER, launcherLifetime.Token);
                pendingPcUpdates = await PcUpdateClient.GetPendingFilesAsync(PcUpdateClient.SelectFiles(pcUpdateManifest, false), DIR_RUN, launcherLifetime.Token);
                if (this.IsDisposed || Disposing || !this.IsHandleCreated)
                    return;
                var versionFile = Path.Combine(DIR_RUN, VERSION_FILE_JSON);
                var currentClientVersion = File.Exists(versionFile) ? File.ReadAllText(versionFile).Trim() : string.Empty;
                versionClient = currentClientVersion;
                versionServer = pcUpdateManifest.Version;
                HasNewVersion = pendingPcUpdates.Count > 0;
                requiredFilesReady = !HasNewVersion;
                if (!HasNewVersion && !string.Equals(versionServer, versionClient, StringComparison.Ordinal)) SaveVersionConfig();
                UpdateImageButtonStartGame();
                if (HasNewVersion)
                {
                    UpdateLabelMessage("Đã có bản cập nhật mới - vui lòng cập nhật trước khi vào game.");
                    ShowUpdateNotification();
                }
            }
            catch (Exception) { }
            finally { updateOperationGate.Release(); StartOptionalDownloads(); }
        }
        /// <summary>
        /// Startup and on-demand check under the operation gate; skipped if another operation is
        /// running, and optional downloads restart when it ends.
        /// </summary>
        private async Task CheckNewUpdate()
        {
            if (closingRequested || !await updateOperationGate.WaitAsync(0)) return;
            try
            {
                await StopOptionalDownloadsAsync();
                await CheckNewUpdateCoreAsync();
            }
            finally { updateOperationGate.Release(); StartOptionalDownloads(); }
        }
        /// <summary>
        /// Reads the local version, fetches the manifest and lists the required files that differ.
        /// Any pending file marks an update and shows the tray balloon; none means the client is
        /// current and the server version is saved when the stored one differs. The start button is
        /// re-enabled on every path. A failure leaves both flags unchanged from before and shows
        /// the error text as the status.
        /// </summary>
        private async Task CheckNewUpdateCoreAsync()
        {
            this.Invoke(new MethodInvoker(() => { btnStartGame.Enabled = false; }));
            string finalMessage = "";
            try
            {
                UpdateLabelVersion("...");
                ResetProgressBar(100);
                UpdateNextProgress(pgTong, 10);
                UpdateLabelMessage("Đang lấy resource-manifest.tsv mới nhất........");
                var versionFile = Path.Combine(DIR_RUN, VERSION_FILE_JSON);
                // The version file is only shown here; whether an update is needed depends solely
                // on the pending file list.
                versionClient = File.Exists(versionFile) ? File.ReadAllText(versionFile).Trim() : string.Empty;
                if (!string.IsNullOrEmpty(versionClient)) UpdateLabelVersion(versionClient);
                var checkClock = Stopwatch.StartNew();
                UpdateLabelMessage("Đang tải manifest từ máy chủ...");
                pcUpdateManifest = await PcUpdateClient.FetchManifestAsync(HOST_MAIN_SERVER, launcherLifetime.Token);
                var manifestTime = checkClock.Elapsed.TotalSeconds;
                UpdateLabelMessage($"Đã tải manifest ({manifestTime:0.0}s) — đang kiểm tra file trên máy...");
                bool checkingLocal = true;
                var checkProgress = new Progress<PcUpdateProgress>(item =>
                {
                    if (!closingRequested && checkingLocal) UpdateLabelMessage($"Kiểm tra file ({item.Current}/{item.Total}): {item.FileName}");
                });
                try
                {
                    pendingPcUpdates = await PcUpdateClient.GetPendingFilesAsync(PcUpdateClient.SelectFiles(pcUpdateManifest, false), DIR_RUN, launcherLifetime.Token, checkProgress);
                }
                finally { checkingLocal = false; }
                versionServer = pcUpdateManifest.Version;
                HasNewVersion = pendingPcUpdates.Count > 0;
                requiredFilesReady = !HasNewVersion;
                UpdateNextProgress(pgTong, 75);
                if (HasNewVersion)
                {
                    finalMessage = $"Có {pendingPcUpdates.Count} file cần cập nhật - phiên bản {versionServer}.";
                    ShowUpdateNotification();
                }
                else
                {
                    if (!string.Equals(versionServer, versionClient, StringComparison.Ordinal)) SaveVersionConfig();
                    finalMessage = "Hoàn tất - bạn có thể vào game";
                }
                UpdateImageButtonStartGame();
                UpdateNextProgress(pgTong, 85);
            }
            catch (OperationCanceledException) when (closingRequested)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show("CheckNewUpdate: " + ex.Message, "ERROR", MessageBoxButtons.OK, MessageBoxIcon.Error);
                UpdateLabelMessage("[ERROR] " + ex.Message);
                finalMessage = "[ERROR] " + ex.Message;
            }
            finally
            {
                this.Invoke(new MethodInvoker(delegate
                {
                    UpdateLabelMessage(finalMessage);
                    btnStartGame.Enabled = true;
                    btnStartGame.pic.Click -= Pic_Click;
                    btnStartGame.pic.Click += Pic_Click;
                }));
                CompleteProgressbar();
            }
        }
        private void UpdateLabelVersion(string title)
        {
            this.Invoke(new MethodInvoker(delegate
            {
                lbVersion.Text = title;
            }));
        }
        private void UpdateImageButtonStartGame()
        {
            this.Invoke(new MethodInvoker(delegate
            {
                brandStart.Text = HasNewVersion ? "CẬP NHẬT" : "VÀO GIANG HỒ";
            }));
        }
        /// <summary>
        /// Replaces the version file with versionServer; nothing is written while no manifest has
        /// been read. Write errors are ignored, so the displayed version may differ from the file.
        /// </summary>
        private void SaveVersionConfig()
        {
            try
            {
                if (versionServer != null)
                {
                    if (File.Exists(Path.Combine(DIR_RUN, VERSION_FILE_JSON))) File.Delete(Path.Combine(DIR_RUN, VERSION_FILE_JSON));
                    File.WriteAllText(Path.Combine(DIR_RUN, VERSION_FILE_JSON), versionServer);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Hooks the window-drag handler onto the surfaces of the borderless window; ApplyBranding
        /// and BrandLabel add more.
        /// </summary>
        private void RegisterDragDrop()
        {
            pnMain.MouseDown += Form1_MouseDown;
            picLeft.MouseDown += Form1_MouseDown;
            lbProgress.MouseDown += Form1_MouseDown;
            lbVersion.MouseDown += Form1_MouseDown;
            panelBackground.MouseDown += Form1_MouseDown;
            btnStartGame.MouseDown += Form1_MouseDown;
            pgTong.MouseDown += Form1_MouseDown;
            pnProgress.MouseDown += Form1_MouseDown;
        }
        /// <summary>
        /// Releasing the mouse capture and sending the caption hit-test message makes Windows start
        /// a normal window move on a form that has no title bar.
        /// </summary>
        private void Form1_MouseDown(object? sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ReleaseCapture();
                SendMessage(Handle, WM_NCLBUTTONDOWN, HT_CAPTION, 0);
            }
        }
        private void btShowAutoUpdate_Click(object sender, EventArgs e)
        {
            RestoreAutoForm();
        }
        private void NotiForm_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;
            RestoreAutoForm();
        }
        /// <summary>
        /// Briefly making the window TopMost forces it in front of other windows; switching it off
        /// again lets later windows cover it. The tray icon is hidden once the window is shown.
        /// </summary>
        private void RestoreAutoForm()
        {
            Show();
            TopMost = true;
            WindowState = FormWindowState.Normal;
            BringToFront();
            Update();
            notifyIcon1.Visible = false;
            TopMost = false; // Tắt chế độ nổi lên trên tất cả các cửa sổ, để bị các cửa sổ khác đè
        }
        private void comboBox1_SelectedIndexChanged(object? sender, EventArgs e)
        {
            Settings.Default.WindowsSize = comboBox1.Text;
            Settings.Default.Save();
        }
        /// <summary>
        /// Accepts "WIDTHxHEIGHT" with 1 to 5 digits per side, both above zero and at most
        /// 7680x4320. "1024x768" passes; "0x768", "8000x600" and "1024 x 768" fail.
        /// </summary>
        private bool IsValidScreenSize(string input)
        {
            string pattern = @"^(\d{1,5})x(\d{1,5})$";
            var match = Regex.Match(input, pattern);
            if (!match.Success)
                return false;

            int width = int.Parse(match.Groups[1].Value);
            int height = int.Parse(match.Groups[2].Value);

            if (width <= 0 || height <= 0) return false;
            if (width > 7680 || height > 4320) return false;

            return true;
        }
        /// <summary>
        /// Case-insensitive substring match on account names, bound as a new filtered list; an
        /// empty key shows every account that has a name. The filtered list holds the same objects,
        /// so edits and timer changes still appear, but a later reload rebinds the full list.
        /// </summary>
        private void txtSearchAccount_TextChanged(object sender, EventArgs e)
        {
            string szKey = txtSearchAccount.Text.ToLower();
            var accounts = ListuClientObject.Where(x => x.AccountName != null && x.AccountName.ToLower().Contains(szKey)).ToList();
            dataGridView1.DataSource = accounts;
        }
        private void btAddClient_Click(object sender, EventArgs e)
        {
            var uClientObject = new uClientObject();
            var frmSetting = new frmSettingClient(uClientObject);
            frmSetting.ShowDialog();
            if (frmSetting.DialogResult == DialogResult.Cancel) return;
            uClientObject = frmSetting.uClientObject;
            uClientObject.Status = eClientObject.Add;
            ClientObjectCallBack(uClientObject);
        }
        /// <summary>
        /// Handles the two clickable columns. The "..." column remembers the row's account for the
        /// context menu and opens it at the cursor. The auto-login checkbox stores the negation of
        /// the value the cell held when clicked (a non-bool value gives null) and saves it as an
        /// update.
        /// </summary>
        private void dataGridView1_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var uClientObject = dataGridView1.Rows[e.RowIndex].DataBoundItem as uClientObject;
            if (uClientObject == null) return;
            if (dataGridView1.Columns[e.ColumnIndex].Name == colSetting.Name)
            {
                workingClientObject = uClientObject;
                contextMenuStrip2.Show(Cursor.Position);
            }
            else if (dataGridView1.Columns[e.ColumnIndex].Name == colAutoLogin.Name && uClientObject != null)
            {
                bool? train24h = null;
                var value = dataGridView1.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                if (value is bool b) train24h = !b;
                uClientObject.Train24h = train24h;
                uClientObject.Status = eClientObject.Update;
                ClientObjectCallBack(uClientObject);
            }
        }
        /// <summary>
        /// Automatic re-login, one step per 10-second tick, for accounts with no running game. An
        /// account whose Info is empty and whose Train24h is true is marked with MSG_AUTO_LOGIN and
        /// the tick stops there. On a later tick that marker launches the game and the tick
        /// returns, so at most one account starts per tick. Any other Info text becomes the marker
        /// when Train24h is true and is cleared otherwise, so a window that exits with auto-login
        /// on restarts about two ticks later.
        /// </summary>
        private void timer_uClient_Tick(object? sender, EventArgs e)
        {
            if (ListuClientObject == null) return;
            try
            {
                var needRefresh = false;
                foreach (var item in ListuClientObject)
                {
                    if (!string.IsNullOrEmpty(item.AccountName))
                    {
                        if (item.PID == 0 || GetProcessClient(item) == null)
                        {
                            if (item.Info != "")
                            {
                                if (item.Info == MSG_AUTO_LOGIN)
                                {
                                    // Login arguments are account, password and role, with "EMPTY"
                                    // standing in for a blank role so the argument count stays
                                    // fixed.
                                    var gLogin = $"{item.AccountName} {item.Password} {(string.IsNullOrEmpty(item.RoleName) ? "EMPTY" : item.RoleName)}";
                                    BtnVaoGame_Click(gLogin, item);
                                    return;
                                }
                                if (item.Train24h.HasValue)
                                {
                                    if (item.Train24h.Value && item.Info != MSG_AUTO_LOGIN)
                                        item.Info = MSG_AUTO_LOGIN;
                                    else item.Info = "";
                                }
                                else item.Info = "";
                                needRefresh = true;
                            }
                            else if (item.Train24h.HasValue)
                            {
                                if (item.Train24h.Value)
                                {
                                    item.Info = MSG_AUTO_LOGIN;
                                    needRefresh = true;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (needRefresh && dataGridView1 != null && !dataGridView1.IsDisposed)
                    dataGridView1.Refresh();
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Status reports from game processes arrive as this custom message with an atom in WParam.
        /// The atom's text is read into a 255-character buffer and deleted at once, even if the
        /// window is closing, and the update runs later on the UI thread. The text has the form
        /// "account:mapId:pid"; for example "acc01:12:4120" sets Info to MapHelper's name for map
        /// 12 and PID to 4120.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x4C8)
            {
                ushort atom = (ushort)m.WParam;
                StringBuilder message = new StringBuilder(255);
                GlobalGetAtomName(atom, message, message.Capacity);
                var msg = message.ToString();
                GlobalDeleteAtom(atom);
                if (IsDisposed || !IsHandleCreated) return;
                BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        if (ListuClientObject == null) return;
                        var parts = msg.Split(':');
                        if (parts.Length < 3) return;
                        var sAccount = parts[0];
                        var sMapId = parts[1];
                        var sPid = parts[2];
                        var uClient = ListuClientObject
                            .FirstOrDefault(c => c.AccountName.Equals(sAccount, StringComparison.OrdinalIgnoreCase));
                        if (uClient != null)
                        {
                            bool needRefresh = false;
                            // A non-numeric map id puts the account name in Info; mapId is still 0
                            // then, which the exit check below relies on.
                            if (int.TryParse(sMapId, out int mapId))
                            {
                                var newInfo = MapHelper.GetMapName(mapId) ?? "";
                                if (uClient.Info != newInfo)
                                {
                                    uClient.Info = newInfo;
                                    needRefresh = true;
                                }
                            }
                            else
                            {
                                uClient.Info = sAccount;
                                needRefresh = true;
                            }
                            if (int.TryParse(sPid, out int pid))
                                uClient.PID = pid;
                            else uClient.PID = 0;
                            // A PID of 0 with map 0 (or an unparseable map) means the game has
                            // ended.
                            if (uClient.PID == 0 && mapId == 0)
                                uClient.Info = "Đã thoát game";
                            if (needRefresh && dataGridView1 != null && !dataGridView1.IsDisposed)
                                dataGridView1.Refresh();
                        }
                    }
                    catch { }
                }));
                return;
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Double-click toggles an account's game. With no running game it launches one with that
        /// account's login arguments. A game with a visible main window is marked hidden and sent
        /// message 1025. A game without one is restored through any of its windows, polled up to 10
        /// times at 100 ms (about one second, on the UI thread) until a main window appears, then
        /// sent 1026. An error box follows only when no window handle was found.
        /// </summary>
        private void DataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var uClientObject = dataGridView1.Rows[e.RowIndex].DataBoundItem as uClientObject;
            if (uClientObject == null) return;
            var process = GetProcessClient(uClientObject);
            if (process == null)
            {
                var gLogin = $"{uClientObject.AccountName} {uClientObject.Password} {(string.IsNullOrEmpty(uClientObject.RoleName) ? "EMPTY" : uClientObject.RoleName)}";
                BtnVaoGame_Click(gLogin, uClientObject);
                return;
            }
            IntPtr hWnd = process.MainWindowHandle;
            if (hWnd == IntPtr.Zero)
            {
                hWnd = Win32.GetAnyWindowHandleOfProcess(process.Id);
                if (hWnd != IntPtr.Zero)
                {
                    Win32.ShowWindow(hWnd, Win32.SW_RESTORE);
                    for (int i = 0; i < 10; i++)
                    {
                        Thread.Sleep(100);
                        process = GetProcessClient(uClientObject);
                        if (process != null && process.MainWindowHandle != IntPtr.Zero)
                        {
                            Win32.PostMessage(hWnd, 1026u, IntPtr.Zero, IntPtr.Zero);
                            break;
                        }
                    }
                }
            }
            else
            {
                uClientObject.Info = "Đã ẩn game";
                dataGridView1.Refresh();
                Win32.PostMessage(hWnd, 1025u, IntPtr.Zero, IntPtr.Zero);
            }
            if (hWnd == IntPtr.Zero)
                MessageBox.Show("Lỗi! không tìm thấy thông tin cửa sổ game");
        }
        /// <summary>
        /// Tiles every running game window in columns, stepping by the side-by-side size; each
        /// window keeps its current size and takes the combo size only when its rectangle cannot be
        /// read. A column wraps when the next slot plus 50 pixels would reach the primary screen
        /// height: with 100x100 on a 1080-pixel screen, windows sit at y = 0 to 900, ten per
        /// column, before x moves on by 100.
        /// </summary>
        private void btSideBySide_Click(object sender, EventArgs e)
        {
            var listProcess = Process.GetProcessesByName("game");
            if (listProcess.Length == 0)
            {
                MessageBox.Show("Không tìm thấy game.exe nào đang chạy.");
                return;
            }
            string pattern = @"^(\d{1,5})x(\d{1,5})$";
            var match = Regex.Match(comboBox1.Text, pattern);
            // Only the combo size is checked here, and a bad value just returns; it is used solely
            // as the fallback window size.
            if (!match.Success) return;
            int screenWidth = int.Parse(match.Groups[1].Value);
            int screenHeight = int.Parse(match.Groups[2].Value);

            match = Regex.Match(txtSideBySide.Text, pattern);
            if (!match.Success)
            {
                MessageBox.Show("Kích thước Side by side không đúng định dạng\nNhập theo dạng: 100x100 100x200 200x300 ...");
                return;
            }
            int windowWidth = int.Parse(match.Groups[1].Value);
            int windowHeight = int.Parse(match.Groups[2].Value);
            int col = 0;
            int row = 0;
            foreach (var item in listProcess)
            {
                IntPtr hWnd = item.MainWindowHandle;
                if (hWnd != IntPtr.Zero)
                {
                    Win32.ShowWindow(hWnd, Win32.SW_RESTORE);
                    Win32.BringWindowToTop(hWnd);
                    Win32.SetForegroundWindow(hWnd);
                    int x = col * windowWidth;
                    int y = row * windowHeight;

                    //thay doi kich thước
                    int w = screenWidth; // Giữ nguyên chiều rộng
                    int h = screenHeight; // Giữ nguyên chiều cao
                    if (Win32.GetWindowRect(hWnd, out var _r))
                    {
                        w = _r.Right - _r.Left; // Chiều rộng cửa sổ
                        h = _r.Bottom - _r.Top; // Chiều cao cửa sổ
                    }
                    Win32.MoveWindow(hWnd, x, y, w, h, true);


                    row += 1;
                    y = row * windowHeight;
                    if ((y + windowHeight + 50) >= Screen.PrimaryScreen.Bounds.Height)
                    {
                        row = 0;
                        col += 1;
                    }
                }
            }
        }
        /// <summary>
        /// Minimizes every game process that has a main window; hidden games with no main window
        /// are skipped.
        /// </summary>
        private void btHideAll_Click(object sender, EventArgs e)
        {
            var listProcess = Process.GetProcessesByName("game");
            if (listProcess.Length == 0)
            {
                MessageBox.Show("Không tìm thấy game.exe nào đang chạy.");
                return;
            }
            foreach (var item in listProcess)
            {
                IntPtr hWnd = item.MainWindowHandle;
                if (hWnd != IntPtr.Zero)
                {
                    Win32.ShowWindow(hWnd, Win32.SW_MINIMIZE);
                }
            }
        }
        /// <summary>
        /// Saves the tiling size only when it matches WIDTHxHEIGHT, so partial input while typing
        /// is never stored.
        /// </summary>
        private void txtSideBySide_TextChanged(object sender, EventArgs e)
        {
            string pattern = @"^(\d{1,5})x(\d{1,5})$";
            var match = Regex.Match(txtSideBySide.Text, pattern);
            if (!match.Success)
            {
                return;
            }
            Settings.Default.SideBySide = txtSideBySide.Text;
            Settings.Default.Save();
        }
        /// <summary>
        /// Account of the row whose "..." button was clicked last; both context-menu items act on
        /// it.
        /// </summary>
        private uClientObject? workingClientObject;
        private void thoátToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (workingClientObject == null) return;
            ExitGameClient(workingClientObject);
            dataGridView1.Refresh();
        }
        /// <summary>
        /// The dialog's returned object goes to ClientObjectCallBack with whatever Status it
        /// carries; None is ignored there.
        /// </summary>
        private void thiếtLậpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (workingClientObject == null) return;
            var frmSetting = new frmSettingClient(workingClientObject);
            frmSetting.ShowDialog();
            if (frmSetting.DialogResult == DialogResult.Cancel) return;
            var uClientObject = frmSetting.uClientObject;
            ClientObjectCallBack(uClientObject);
        }
        /// <summary>
        /// Sends the exit request to every listed account's game; accounts without a PID or process
        /// are skipped inside ExitGameClient.
        /// </summary>
        private void btExitAll_Click(object sender, EventArgs e)
        {
            foreach (var item in ListuClientObject)
            {
                ExitGameClient(item);
            }
            dataGridView1.Refresh();
        }
        /// <summary>
        /// Asks one account's game to quit by posting message 1027 to its window, following the
        /// same restore-and-poll path as the double-click handler when the main window is hidden.
        /// Only an account with a non-zero PID and a running process found by GetProcessClient is
        /// acted on; Info is set only when the message is posted.
        /// </summary>
        private void ExitGameClient(uClientObject uClientObject)
        {
            if (uClientObject == null || uClientObject.PID == 0) return;
            var process = GetProcessClient(uClientObject);
            if (process == null) return;
            IntPtr hWnd = process.MainWindowHandle;
            if (hWnd == IntPtr.Zero)
            {
                hWnd = Win32.GetAnyWindowHandleOfProcess(process.Id);
                if (hWnd != IntPtr.Zero)
                {
                    Win32.ShowWindow(hWnd, Win32.SW_RESTORE);
                    for (int i = 0; i < 10; i++)
                    {
                        Thread.Sleep(100);
                        process = GetProcessClient(uClientObject);
                        if (process != null && process.MainWindowHandle != IntPtr.Zero)
                        {
                            uClientObject.Info = "Đã thoát game";
                            Win32.PostMessage(hWnd, 1027u, IntPtr.Zero, IntPtr.Zero);
                            break;
                        }
                    }
                }
            }
            else
            {
                uClientObject.Info = "Đã thoát game";
                Win32.PostMessage(hWnd, 1027u, IntPtr.Zero, IntPtr.Zero);
            }
        }
        /// <summary>
        /// Saved on every keystroke without checking the format; BtnVaoGame_Click checks it before
        /// launching and uses the combo size when the text is empty.
        /// </summary>
        private void txtCustomWindowsSize_TextChanged(object sender, EventArgs e)
        {
            Settings.Default.CustomWindowsSize = txtCustomWindowsSize.Text;
            Settings.Default.Save();
        }
    }
}
