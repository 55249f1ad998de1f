/*
 * A Windows Forms window that shows a timestamped log of the helper's work and can switch into a
 * chooser when several launchers are passed in. The constructor copies the permanent-check
 * settings into Helper, sets Helper.Parent to this form, forces handle creation and calls
 * Helper.StartByThread. It then starts a background thread that polls until Helper.IsFinish or the
 * static IsFinish is set, and then closes the form. Methods that may run on other threads
 * re-invoke themselves on the UI thread before touching controls. Closing is cancelled until one
 * of the two finish flags is true.
 */
using System.Linq;
using System.Runtime.InteropServices;

namespace Evvovik.Helper.Form
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Threading;
	using System.Windows.Forms;
	using System.Configuration;
	using Tools;
	using Helper = Evvovik.Helper.Tools.Helper;

	public class MainForm : System.Windows.Forms.Form
	{
		private string _saveText;
		/// <summary>
		/// RegisterWindowMessage returns the same id for the same string in every process, so
		/// another process registering these strings can send them to this window.
		/// </summary>
		private readonly uint RWM_SHOWVISIBLEIDENTIFIER = RegisterWindowMessage("ShowVisibleIdentifier");
		private readonly uint RWM_EXIT = RegisterWindowMessage("ExitIdentifier");

		[DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		private static extern uint RegisterWindowMessage(string lpString);

		public MainForm()
		{
			this.InitializeComponent();
			// Captured straight after InitializeComponent, so ShowVisible can restore the designer
			// size when it leaves chooser mode.
			this.MainSize = this.Size;
			this.Visible = false;
			IsFinish = false;

			if (ConfigurationManager.AppSettings["Evvovik:PermanentCheck"] is string value &&
				value.ToLower().Equals("true"))
			{
				_buttonStop.Visible = true;
				ShowVisible(true);

				Helper.PermanentCheck = true;
				string countstring = ConfigurationManager.AppSettings["Evvovik:PermanentCheckTime"];
				// The default is assigned before parsing because TryParse sets count to 0 when it
				// fails: "abc" leaves 5, while "10" gives 10.
				int count = 5;
				Helper.PermanentCheckTime = count;

				if (int.TryParse(countstring, out count))
					Helper.PermanentCheckTime = count;
			}

			this._listView.Items.Clear();
			Helper.Parent = this;
			// The handle must exist before Helper starts, because InvokeRequired reports false and
			// Invoke fails on a control without a handle, even while the form is hidden.
			if (!this.IsHandleCreated)
				this.CreateHandle();
			Helper.StartByThread();

			var thread = new Thread(this.ThreadToFinish) { IsBackground = true };
			thread.Start();
		}

		protected override void WndProc(ref Message m)
		{
			if (m.Msg == this.RWM_SHOWVISIBLEIDENTIFIER)
				this.ShowVisible(true);

			// Sets the static flag, which releases the closing guard and ends the polling thread.
			if (m.Msg == this.RWM_EXIT)
			{
				IsFinish = true;
				this.WriteLine("Closing is now possible");
			}

			base.WndProc(ref m);
		}

		internal void ShowComboBox(Helper.LauncherData[] launchers) => this.ShowVisible(true, launchers);

		internal void SetResult(string text, int id)
		{
			// The comparison ignores case, so only "ok" is logged as info and any other text is
			// logged as fatal.
			if (text.ToLower().Equals("ok"))
				WebApiHelper.Logger.Info(text);
			else
				WebApiHelper.Logger.Fatal(text);

			this.SubItem(text, id);
		}

		internal void ShowVisible(bool value, Helper.LauncherData[] launchers = null)
		{
			if (this.InvokeRequired)
			{
				var callback = new SetBooleanCallback(this.ShowVisible);
				this.Invoke(callback, new object[] { value, launchers });
				return;
			}

			this.Visible = value;
			this.ShowInTaskbar = value;
			this.WindowState = value ? FormWindowState.Normal : FormWindowState.Minimized;

			// Chooser mode: the current title is saved and the Exit button becomes an enabled OK
			// that confirms the selection.
			if (launchers != null)
			{
				this._saveText = this.Text;
				this.Text = "Multiple CEREC Units Found";
				this._comboBoxLauncher.Visible = true;
				this._labelLauncher.Visible = true;
				this._listView.Visible = false;
				this.Size = new Size(270, 180);
				this._buttonExit.Text = "&OK";
				this._buttonExit.Enabled = true;

				this._comboBoxLauncher.BeginUpdate();
				this._comboBoxLauncher.Items.Clear();

				foreach (Helper.LauncherData launcher in launchers)
				{
					string name = launcher.Name;
					var item = new ResourceObject<Helper.LauncherData>(launcher, name);
					this._comboBoxLauncher.Items.Add(item);
				}

				if (this._comboBoxLauncher.Items.Count > 0)
					this._comboBoxLauncher.SelectedIndex = 0;
				this._comboBoxLauncher.EndUpdate();
				return;
			}

			// Used when the form has never been in chooser mode, so the title would otherwise be
			// empty.
			if (string.IsNullOrEmpty(this._saveText))
				this._saveText = "RequestScanFromCERECOrtho";

			this.Text = this._saveText;
			this._comboBoxLauncher.Visible = false;
			this._labelLauncher.Visible = false;
			this._listView.Visible = true;
			this._buttonExit.Text = "&Exit";
			// Exit stays disabled in log mode until Helper reports that it is finished.
			this._buttonExit.Enabled = Helper.IsFinish;
			this.Size = new Size(this.MainSize.Width, this.MainSize.Height);
		}

		/// <summary>
		/// A default (empty) back colour marks a normal line and is logged as info, while any other
		/// colour is logged as fatal. The return value is the id that SetResult later uses to
		/// attach a result.
		/// </summary>
		internal int WriteLine(string text, Color backColor = new Color(), Color foreColor = new Color())
		{
			if (backColor == new Color())
				WebApiHelper.Logger.Info(text);
			else
				WebApiHelper.Logger.Fatal(text);

			var item = new ListViewItem
			{
				Text = DateTime.Now.ToLongTimeString(),
				BackColor = backColor,
				ForeColor = foreColor
			};

			return this.AddItem(item, text);
		}

		internal void ShowErrorArguments()
		{
			this.WriteLine("-appcommand -[Drive:][Path]xxx.ini -[Drive:][Path]xxx.ini true|false (Show)]",
				Color.Red, Color.White);
			this.WriteLine("[-dixd] appCommand");
			this.WriteLine("-path Inputfile", Color.Red, Color.White);
			this.WriteLine("-path Outfile", Color.Red, Color.White);
			this.WriteLine("true|false show or hide information", Color.Red, Color.White);
			this.WriteLine("error, check the arguments!", Color.Red, Color.White);
		}

		public string Outputfile { get; set; }

		/// <summary>
		/// Returns true only when Outputfile is set and the file was written without an exception.
		/// For example, a result of true with fileName "dir\scan.stl" writes "File = " followed by
		/// WebApiHelper.OutputPath\scan.stl.
		/// </summary>
		internal bool WriteOutputFile(bool result, string errorMsg, string fileName)
		{
			var retValue = false;

			try
			{
				if (!string.IsNullOrEmpty(this.Outputfile))
				{
					using (var writer = new StreamWriter(this.Outputfile))
					{
						writer.WriteLine("[info]");
						writer.WriteLine("Result = {0}", result);

						if (!result)
							writer.WriteLine("ErrorMsg = {0}", errorMsg);
						else if (!string.IsNullOrEmpty(fileName))
						{
							string path = Path.Combine(WebApiHelper.OutputPath, Path.GetFileName(fileName));
							writer.WriteLine("File = {0}", path);
						}
					}
					retValue = true;
				}
			}
			catch (Exception e)
			{
				WebApiHelper.Logger.Fatal(e);
			}

			return retValue;
		}

		private Size MainSize { get; set; }

		private static bool IsFinish { get; set; }

		public Helper.LauncherData LauncherData { get; set; }

		/// <summary>
		/// Checks both finish flags every 250 ms, so closing can lag the flag by up to that long.
		/// </summary>
		private void ThreadToFinish(object obj)
		{
			while (true)
			{
				if (Helper.IsFinish || IsFinish)
					break;

				Thread.Sleep(250);
			}

			this.CloseFormOrVisible();
		}

		private void CloseFormOrVisible()
		{
			if (this.InvokeRequired)
			{
				var callback = new SetCloseCallback(this.CloseFormOrVisible);
				this.Invoke(callback);
				return;
			}

			this._buttonExit.Enabled = true;
			this.Close();
		}

		/// <summary>
		/// Appends the result to the row whose Tag equals id. If no row matches, for example after
		/// the list was cleared, the result goes to the top row, which is the newest. An empty list
		/// is left unchanged.
		/// </summary>
		private void SubItem(string text, int id)
		{
			if (this._listView.InvokeRequired)
			{
				var callback = new SetTextCallback(this.SubItem);
				this._listView.Invoke(callback, new object[] { text, id });
				return;
			}

			if (this._listView.Items.Count < 1) return;

			foreach (ListViewItem item in
				this._listView.Items.Cast<ListViewItem>().Where(entry => (int)entry.Tag == id))
			{
				item.SubItems.Add(text);
				return;
			}

			var itemTmp = this._listView.Items[0];
			itemTmp.SubItems.Add(text);
		}

		/// <summary>
		/// The Tag is the row count before insertion, so ids run 0, 1, 2 and so on, with new rows
		/// placed at the top. With 5000 rows, the new row gets Tag 5000 and the list is cleared
		/// first, so the next row gets Tag 1.
		/// </summary>
		private int AddItem(ListViewItem item, string subText)
		{
			int counts = this._listView.Items.Count;
			if (this._listView.InvokeRequired)
			{
				var callback = new SetItemCallback(this.AddItem);
				this._listView.Invoke(callback, new object[] { item, subText });
			}
			else
			{
				item.Selected = true;
				item.Focused = true;

				if (!string.IsNullOrEmpty(subText))
					item.SubItems.Add(subText);

				item.Tag = counts;

				// Caps the log at 5000 rows by discarding all of them at once.
				if (this._listView.Items.Count >= 5000)
					this._listView.Items.Clear();

				this._listView.Items.Insert(0, item);
				this._listView.FocusedItem = item;
			}

			return counts;
		}

		private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Every close request, including one from the Exit button, is refused with a message
			// until a finish flag is set.
			if (Helper.IsFinish || IsFinish) return;
			this.WriteLine("not finished, please wait...");
			e.Cancel = true;
		}

		private void OnButtonExitClick(object sender, EventArgs e)
		{
			// While Helper waits for a user choice, the button acts as OK. It stores the selected
			// launcher in LauncherData and clears the flag instead of closing.
			if (Helper.WaitForUser)
			{
				if (this._comboBoxLauncher.SelectedItem is ResourceObject<Helper.LauncherData> item)
					this.LauncherData = item.Value;

				Helper.WaitForUser = false;
				return;
			}

			this.Close();
		}

		private void OnButtonStopClick(object sender, EventArgs e)
		{
			// Only clears the flag, so a check already in progress is not interrupted.
			Helper.PermanentCheck = false;
			this._buttonStop.Text = "Stopped at next time...";
			this.WriteLine("Stopped at next time...");
		}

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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources =
				new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this._listView = new System.Windows.Forms.ListView();
			this.columnHeaderTime = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderInfo = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderResult = new System.Windows.Forms.ColumnHeader();
			this._buttonExit = new System.Windows.Forms.Button();
			this._comboBoxLauncher = new System.Windows.Forms.ComboBox();
			this._labelLauncher = new System.Windows.Forms.Label();
			this._buttonStop = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// _listView
			this._listView.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
									  | System.Windows.Forms.AnchorStyles.Left)
									 | System.Windows.Forms.AnchorStyles.Right);
			this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[]
											{
												this.columnHeaderTime,
												this.columnHeaderInfo,
												this.columnHeaderResult
											});
			this._listView.FullRowSelect = true;
			this._listView.GridLines = true;
			this._listView.HideSelection = false;
			this._listView.Location = new System.Drawing.Point(12, 12);
			this._listView.MultiSelect = false;
			this._listView.Name = "_listView";
			this._listView.Size = new System.Drawing.Size(742, 618);
			this._listView.TabIndex = 2;
			this._listView.UseCompatibleStateImageBehavior = false;
			this._listView.View = System.Windows.Forms.View.Details;
			// columnHeaderTime
			this.columnHeaderTime.Text = "Time";
			this.columnHeaderTime.Width = 100;
			// columnHeaderInfo
			this.columnHeaderInfo.Text = "Info";
			this.columnHeaderInfo.Width = 558;
			// columnHeaderResult
			this.columnHeaderResult.Text = "Result";
			// _buttonExit
			this._buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
			this._buttonExit.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._buttonExit.Location = new System.Drawing.Point(679, 636);
			this._buttonExit.Name = "_buttonExit";
			this._buttonExit.Size = new System.Drawing.Size(75, 23);
			this._buttonExit.TabIndex = 4;
			this._buttonExit.Text = "&Exit";
			this._buttonExit.UseVisualStyleBackColor = true;
			this._buttonExit.Click += new System.EventHandler(this.OnButtonExitClick);
			// _comboBoxLauncher
			this._comboBoxLauncher.Anchor =
				((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms
					.AnchorStyles.Right);
			this._comboBoxLauncher.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._comboBoxLauncher.FormattingEnabled = true;
			this._comboBoxLauncher.Location = new System.Drawing.Point(12, 29);
			this._comboBoxLauncher.Name = "_comboBoxLauncher";
			this._comboBoxLauncher.Size = new System.Drawing.Size(742, 21);
			this._comboBoxLauncher.TabIndex = 1;
			// _labelLauncher
			this._labelLauncher.AutoSize = true;
			this._labelLauncher.Location = new System.Drawing.Point(12, 13);
			this._labelLauncher.Name = "_labelLauncher";
			this._labelLauncher.Size = new System.Drawing.Size(124, 13);
			this._labelLauncher.TabIndex = 0;
			this._labelLauncher.Text = "Choose CEREC AC Unit:";
			// _buttonStop
			this._buttonStop.Anchor =
				((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this._buttonStop.Location = new System.Drawing.Point(300, 636);
			this._buttonStop.Name = "_buttonStop";
			this._buttonStop.Size = new System.Drawing.Size(167, 23);
			this._buttonStop.TabIndex = 3;
			this._buttonStop.Text = "&Stop Permanent Check";
			this._buttonStop.UseVisualStyleBackColor = true;
			this._buttonStop.Visible = false;
			this._buttonStop.Click += new System.EventHandler(this.OnButtonStopClick);
			// MainForm
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(766, 671);
			this.Controls.Add(this._buttonStop);
			this.Controls.Add(this._labelLauncher);
			this.Controls.Add(this._comboBoxLauncher);
			this.Controls.Add(this._buttonExit);
			this.Controls.Add(this._listView);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(270, 180);
			this.Name = "MainForm";
			this.ShowInTaskbar = false;
			this.Text = "Evvovik.Helper";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#region Delegates

		/// <summary>
		/// These signatures match the methods they marshal, so Invoke can call them again on the UI
		/// thread.
		/// </summary>
		private delegate void SetBooleanCallback(bool value, Helper.LauncherData[] items = null);

		private delegate void SetCloseCallback();

		private delegate int SetItemCallback(ListViewItem item, string subText);

		private delegate void SetTextCallback(string text, int id);

		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ListView _listView;
		private System.Windows.Forms.ColumnHeader columnHeaderTime;
		private System.Windows.Forms.ColumnHeader columnHeaderInfo;
		private System.Windows.Forms.ColumnHeader columnHeaderResult;
		private Button _buttonExit;
		private System.Windows.Forms.ComboBox _comboBoxLauncher;
		private Label _labelLauncher;
		private Button _buttonStop;
	}
}
