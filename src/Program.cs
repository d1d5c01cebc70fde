/*
 * Starts the launcher: Main makes sure a desktop shortcut exists, then runs MainForm's message
 * loop. The same file holds a grid that scrolls by whole rows per wheel notch, a COM-based writer
 * that rewrites the shortcut only when its target, working folder or arguments differ, and a
 * dialog for editing one account. The dialog reports back through its DialogResult and the Status
 * it leaves on the uClientObject it was given.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace JXAutoUpdate
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // Runs before the message loop; EnsureCreated catches and traces its own exceptions,
            // so a shortcut failure never stops startup.
            DesktopShortcut.EnsureCreated();
            Application.Run(new MainForm());
        }
    }

    internal class AccountDataGridView : DataGridView
    {
        /// <summary>
        /// Keeps wheel delta too small for a full notch between events. For example, with a notch
        /// of 120, three events of 40 add up to one row of scrolling.
        /// </summary>
        private int wheelRemainder;

        public AccountDataGridView()
        {
            DoubleBuffered = true;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (e is HandledMouseEventArgs handledMouseEventArgs)
            {
                // base.OnMouseWheel is never called, so this method fully replaces the grid's
                // built-in wheel scrolling.
                handledMouseEventArgs.Handled = true;
            }

            // An empty grid, or one with no scrolling row, returns before accumulating, so that
            // delta is dropped.
            if (Rows.Count == 0 || FirstDisplayedScrollingRowIndex < 0)
            {
                return;
            }

            wheelRemainder += e.Delta;
            // Division and % both keep the sign of the dividend: a remainder of -200 with a notch
            // of 120 gives -1 row and keeps -80.
            int rows = wheelRemainder / SystemInformation.MouseWheelScrollDelta;
            wheelRemainder %= SystemInformation.MouseWheelScrollDelta;
            if (rows == 0)
            {
                return;
            }

            int displayedRows = Math.Max(1, DisplayedRowCount(false));
            int maximumFirstRow = Math.Max(0, Rows.Count - displayedRows);
            // Wheel-up gives positive rows, which moves the first row up. With first row 10, 5
            // rows, 20 rows and 8 shown: the rows clamp to 3, giving 7, which lies inside the
            // range 0..12.
            int clampedRows = Math.Clamp(rows, -3, 3);
            int targetRow = Math.Clamp(FirstDisplayedScrollingRowIndex - clampedRows, 0, maximumFirstRow);
            if (targetRow != FirstDisplayedScrollingRowIndex)
            {
                FirstDisplayedScrollingRowIndex = targetRow;
            }
        }
    }

    internal static partial class DesktopShortcut
    {
        /// <summary>
        /// COM calls go by vtable slot, so these methods must stay in this exact order, unused ones
        /// included.
        /// </summary>
        [ComImport]
        [Guid("000214F9-0000-0000-C000-000000000046")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IShellLinkW
        {
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder path, int capacity, IntPtr findData, uint flags);
            void GetIDList(out IntPtr pidl);
            void SetIDList(IntPtr pidl);
            void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder description, int capacity);
            void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string description);
            void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder directory, int capacity);
            void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string directory);
            void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder arguments, int capacity);
            void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string arguments);
            void GetHotkey(out short hotkey);
            void SetHotkey(short hotkey);
            void GetShowCmd(out int showCommand);
            void SetShowCmd(int showCommand);
            void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder icon, int capacity, out int index);
            void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string icon, int index);
            void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string path, uint reserved);
            void Resolve(IntPtr hwnd, uint flags);
            void SetPath([MarshalAs(UnmanagedType.LPWStr)] string path);
        }

        /// <summary>
        /// Finds the desktop folder, the launch target, the arguments and the icon, then passes
        /// them to EnsureShortcut. It returns without a shortcut if the desktop path or process
        /// path is unknown.
        /// </summary>
        internal static void EnsureCreated()
        {
            try
            {
                string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                string executable = Environment.ProcessPath;
                if (string.IsNullOrWhiteSpace(desktopPath) || string.IsNullOrWhiteSpace(executable))
                {
                    return;
                }

                string appDirectory = AppContext.BaseDirectory;
                string bundledLauncher = Path.Combine(appDirectory, "GaldeLix.exe");
                // When running as JXLauncher.exe with GaldeLix.exe beside it, the shortcut targets
                // GaldeLix.exe instead.
                if (Path.GetFileName(executable).Equals("JXLauncher.exe", StringComparison.OrdinalIgnoreCase) &&
                    File.Exists(bundledLauncher))
                {
                    executable = bundledLauncher;
                }

                string arguments = string.Empty;
                // Under the dotnet host the process path is dotnet itself, so the entry assembly
                // is passed as a quoted argument; without a location no shortcut is made.
                if (Path.GetFileNameWithoutExtension(executable).Equals("dotnet", StringComparison.OrdinalIgnoreCase))
                {
                    string? entryPath = Assembly.GetEntryAssembly()?.Location;
                    if (string.IsNullOrEmpty(entryPath))
                    {
                        return;
                    }

                    arguments = $"\"{entryPath}\"";
                }

                string icon = Path.Combine(appDirectory, "sword.ico");
                // Without sword.ico the executable's own icon is used. The appended ",0" is
                // removed again by EnsureShortcut.
                EnsureShortcut(Path.Combine(desktopPath, "GaldeLix.lnk"),
                    executable, appDirectory, arguments,
                    (File.Exists(icon) ? icon : executable) + ",0");
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"Cannot create launcher Desktop shortcut: {ex}");
            }
        }

        /// <summary>
        /// Loads an existing link and returns if the target (ignoring case), the working folder
        /// (ignoring case and trailing slashes) and the arguments (exact match) are the same. Icon
        /// and description are not compared, so a change to only those leaves the file as it is.
        /// Otherwise every field is set and the file is overwritten.
        /// </summary>
        internal static void EnsureShortcut(string path, string executable,
            string workingDirectory, string arguments, string iconLocation)
        {
            var link = (IShellLinkW)new ShellLink();
            try
            {
                var storage = (System.Runtime.InteropServices.ComTypes.IPersistFile)link;
                if (File.Exists(path))
                {
                    storage.Load(path, 0);
                    // Buffers of 32768 characters leave room for extended-length paths plus the
                    // terminator.
                    var currentTarget = new StringBuilder(32768);
                    var currentWorkDir = new StringBuilder(32768);
                    var currentArgs = new StringBuilder(32768);
                    link.GetPath(currentTarget, currentTarget.Capacity, IntPtr.Zero, 0x4);
                    link.GetWorkingDirectory(currentWorkDir, currentWorkDir.Capacity);
                    link.GetArguments(currentArgs, currentArgs.Capacity);
                    if (string.Equals(currentTarget.ToString(), executable, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(currentWorkDir.ToString().TrimEnd('\\', '/'),
                            workingDirectory.TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase) &&
                        currentArgs.ToString() == arguments)
                    {
                        return;
                    }
                }

                link.SetPath(executable);
                link.SetWorkingDirectory(workingDirectory);
                link.SetArguments(arguments);
                // A trailing ",0" is removed and index 0 passed separately; any other string is
                // passed whole as the icon path.
                link.SetIconLocation(iconLocation.EndsWith(",0") ?
                    iconLocation[..^2] : iconLocation, 0);
                link.SetDescription("Mở Auto Update GaldeLix");
                storage.Save(path, true);
            }
            finally
            {
                // Runs on the early return too, so the COM object is released on every path.
                Marshal.FinalReleaseComObject(link);
            }
        }
    }

    /// <summary>
    /// A modal dialog for adding, editing or deleting one account; the caller reads DialogResult
    /// and uClientObject.Status after it closes.
    /// </summary>
    public class frmSettingClient : Form
    {
        public frmSettingClient()
        {
            InitializeComponent();
            Text = "GaldeLix • Thiết lập tài khoản";
            Icon = new Icon(Path.Combine(AppContext.BaseDirectory, "sword.ico"));
            BackColor = MainForm.Ink;
            ForeColor = MainForm.Ivory;
            // Must follow InitializeComponent, because it styles the controls that call creates.
            StyleButtons(this);
        }

        /// <summary>
        /// Walks every nested control. Buttons become flat with a gold border; labels, group boxes
        /// and check boxes take the form's fore color; text boxes keep their defaults.
        /// </summary>
        private void StyleButtons(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is Button button)
                {
                    button.FlatStyle = FlatStyle.Flat;
                    button.FlatAppearance.BorderColor = MainForm.Gold;
                    button.BackColor = MainForm.Surface;
                    button.ForeColor = ForeColor;
                }
                else if (control is Label || control is GroupBox || control is CheckBox)
                {
                    control.ForeColor = ForeColor;
                }
                StyleButtons(control);
            }
        }

        /// <summary>
        /// Only this constructor attaches Load and Shown. A null argument is swapped for a new
        /// object so the handlers can write Status.
        /// </summary>
        public frmSettingClient(uClientObject _uClientObject) : this()
        {
            this.uClientObject = _uClientObject;
            if (this.uClientObject == null)
            {
                this.uClientObject = new uClientObject();
            }

            Load += FrmSettingClient_Load;
            Shown += FrmSettingClient_Shown;
        }

        private void FrmSettingClient_Shown(object? sender, EventArgs e)
        {
            txtAccountName.Focus();
        }

        /// <summary>
        /// A non-empty stored name locks the name box so an existing account cannot be renamed.
        /// Status resets to None, so closing the window directly reports no change.
        /// </summary>
        private void FrmSettingClient_Load(object? sender, EventArgs e)
        {
            if (this.uClientObject == null)
            {
                btOK.Enabled = false;
                btDelete.Enabled = false;
                return;
            }

            txtAccountName.Text = this.uClientObject.AccountName;
            if (!String.IsNullOrEmpty(txtAccountName.Text))
            {
                txtAccountName.Enabled = false;
            }

            txtPassword.Text = this.uClientObject.Password;
            this.uClientObject.Status = eClientObject.None;
        }

        /// <summary>
        /// Status stays Delete even when the name is empty and the result is Cancel.
        /// </summary>
        private void btXóa_Click(object? sender, EventArgs e)
        {
            this.uClientObject.Status = eClientObject.Delete;
            if (String.IsNullOrEmpty(txtAccountName.Text))
            {
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                this.DialogResult = DialogResult.OK;
            }

            Close();
        }

        /// <summary>
        /// Rejects empty fields or any space, then copies both values and marks Add. Edits to
        /// existing accounts also report Add.
        /// </summary>
        private void btOK_Click(object? sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(txtAccountName.Text) || String.IsNullOrEmpty(txtPassword.Text))
            {
                MessageBox.Show("Vui lòng nhập đầy đủ thông tin");
                return;
            }

            if (txtAccountName.Text.Contains(" ") || txtPassword.Text.Contains(" "))
            {
                MessageBox.Show("Thông tin không được có 'khoản trắng'");
                return;
            }

            this.DialogResult = DialogResult.OK;
            this.uClientObject.AccountName = txtAccountName.Text;
            this.uClientObject.Password = txtPassword.Text;
            this.uClientObject.Status = eClientObject.Add;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Both buttons have TabStop false, so Tab moves only between the two text
        /// boxes; the click handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            groupBox1 = new GroupBox();
            txtAccountName = new TextBox();
            groupBox2 = new GroupBox();
            txtPassword = new TextBox();
            btOK = new Button();
            btDelete = new Button();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox1
            // 
            groupBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox1.Controls.Add(txtAccountName);
            groupBox1.Location = new Point(12, 12);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new Size(189, 53);
            groupBox1.TabIndex = 1;
            groupBox1.TabStop = false;
            groupBox1.Text = "Tên tài khoản";
            // 
            // txtAccountName
            // 
            txtAccountName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtAccountName.Location = new Point(6, 22);
            txtAccountName.Name = "txtAccountName";
            txtAccountName.Size = new Size(177, 23);
            txtAccountName.TabIndex = 1;
            // 
            // groupBox2
            // 
            groupBox2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            groupBox2.Controls.Add(txtPassword);
            groupBox2.Location = new Point(12, 71);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new Size(189, 53);
            groupBox2.TabIndex = 2;
            groupBox2.TabStop = false;
            groupBox2.Text = "Mật Khẩu";
            // 
            // txtPassword
            // 
            txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            txtPassword.Location = new Point(6, 22);
            txtPassword.Name = "txtPassword";
            txtPassword.Size = new Size(177, 23);
            txtPassword.TabIndex = 2;
            // 
            // btOK
            // 
            btOK.Anchor = AnchorStyles.Bottom;
            btOK.Location = new Point(12, 135);
            btOK.Name = "btOK";
            btOK.Size = new Size(75, 23);
            btOK.TabIndex = 3;
            btOK.TabStop = false;
            btOK.Text = "Lưu";
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += btOK_Click;
            // 
            // btDelete
            // 
            btDelete.Anchor = AnchorStyles.Bottom;
            btDelete.Location = new Point(120, 135);
            btDelete.Name = "btDelete";
            btDelete.Size = new Size(75, 23);
            btDelete.TabIndex = 4;
            btDelete.TabStop = false;
            btDelete.Text = "Xóa";
            btDelete.UseVisualStyleBackColor = true;
            btDelete.Click += btXóa_Click;
            // 
            // frmSettingClient
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(213, 169);
            Controls.Add(btDelete);
            Controls.Add(btOK);
            Controls.Add(groupBox2);
            Controls.Add(groupBox1);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmSettingClient";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Thiết lập tài khoản";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Both input and output of the dialog: Load reads it, and the button handlers write the
        /// name, password and Status back into it.
        /// </summary>
        public uClientObject uClientObject;
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private TextBox txtAccountName;
        private GroupBox groupBox2;
        private TextBox txtPassword;
        private Button btOK;
        private Button btDelete;
    }
}
