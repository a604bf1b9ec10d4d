/*
 * Runs a Windows Forms wizard for installing, reinstalling, online-updating or removing a Maya
 * add-in, with a SetupControl object deciding the steps and this form only showing and reading
 * pages. Each wizard state maps to one full-size group box; UpdateState hides the previous box,
 * shows the new one and runs a per-state method that sets the buttons and fills the page from the
 * controller. Next and Previous only forward to the controller, which can call back into
 * VerifyState to check a page and into ProcessInformation to copy its values across. Installer
 * progress and completion arrive through InstallerUpdate and InstallerDone, which, like
 * UpdateState, marshal onto the UI thread with Invoke before touching controls. User actions,
 * errors and page changes are written to a log file beside the executable.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;

using Setup.Controllers;
using Setup.Data;

using Fenlenor.QCenter;


namespace Setup.UI
{
	/// <summary>
	/// Wizard window that holds every page's controls at once and reveals only the group box of the
	/// current state.
	/// </summary>
	public class Setup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button m_btnExit;
		private System.Windows.Forms.Button m_btnPrevious;
        private System.Windows.Forms.Button m_btnNext;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox grpStart;
        private System.Windows.Forms.Label m_lblWelcome;
        /// <summary>
        /// The page group box now visible; it starts null and is swapped by UpdateState, which
        /// hides the old one before showing the new one.
        /// </summary>
        private System.Windows.Forms.GroupBox m_grpCurrentGroup;
        private System.Windows.Forms.ComboBox m_cbxVersions;
        private System.Windows.Forms.Label m_lblVersion;
        private System.Windows.Forms.GroupBox grpPaths;
        private System.Windows.Forms.Button btnBrowsePlugin;
        private System.Windows.Forms.Button btnBrowseMEL;
        private System.Windows.Forms.TextBox m_tbxScriptsPath;
        private System.Windows.Forms.TextBox m_tbxPluginsPath;
        private System.Windows.Forms.GroupBox grpInstallation;
        private System.Windows.Forms.GroupBox grpEnd;
        /// <summary>
        /// One dialog shared by all four Browse buttons; each handler copies SelectedPath only when
        /// the dialog returns OK.
        /// </summary>
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_tbxInstall;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.CheckBox m_cbxVisitHomepage;
        private System.Windows.Forms.CheckBox m_cbxReadMe;
        private System.Windows.Forms.Label m_lblFinish;
        private System.Windows.Forms.GroupBox grpShelfButtons;
        private System.Windows.Forms.Label m_lblShelfButtons;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox m_cbxShelves;
        private System.Windows.Forms.TextBox m_tbxPrefsPath;
        private System.Windows.Forms.Button btnBrowsePrefs;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox m_cbxDontInstallSB;
        private System.Windows.Forms.PictureBox pbxLink;
        private System.Windows.Forms.GroupBox grpAddinManager;
        private CheckBox _cbxAddinManager;
        private Label _lblAddinManager;
        private TextBox _tbxAddinManagerPath;
        private Button _btnAddinManagerBrowse;
        /// <summary>
        /// Controller that owns the wizard flow and settings; created in the constructor after the
        /// controls exist.
        /// </summary>
        private SetupControl _control;
        private GroupBox _sGrpScriptsFolder;
        private Button _btnResetDefault;
        private GroupBox _sGrpPluginsFolder;
        private GroupBox _sGrpPrefsFolder;
        private GroupBox grpStartAddinManager;
        private Label _lblWelcomeAddin;
        private Label label9;
        private GroupBox grpMSXMissing;
        private Label label7;
        private Label label6;
        private PictureBox pbxMain;
        private PictureBox pictureBox1;
        private TextBox _tbxAddinNameGraphics;
        private Button _btnOnlineUpdate;
        private Button _btnReinstall;
        private Button _btnRemove;
        private GroupBox grpRemoval;
        private Label label3;
        private ListBox _lbxAddinVersions;
        private GroupBox grpOnlineUpdate;
        private Label label5;
        private ProgressBar _onlineProgress;
        private ToolTip toolTip;

		public Setup()
		{
            // The log file is placed in the executable's folder, so logging starts before any
            // control or controller is created.
            string path =
                System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Logger.Init("Setup", path + "\\msg.log", "msg_x_log");
            Logger.Log(this, "Initiating Setup");
			//
			// Required for WinForms Designer support
			//
			InitializeComponent();
            // The controls are built first so UpdateState and the other members the controller can
            // call find them in place; Initialize runs before the tool tips and the log line that
            // reads the working mode.
            _control = new SetupControl(this);
            _control.Initialize();
            InitToolTips();
            Logger.Log(this, "Application Set as " + _control.GetWorkingMode().ToString());
		}

        private void InitToolTips()
        {
            toolTip.SetToolTip(m_btnNext, "Proceed to next step");
            toolTip.SetToolTip(m_btnPrevious, "Go to previous step");
        }

        

        /// <summary>
        /// On the missing-files page Next is disabled and nothing else is set, so the user can only
        /// go back or exit.
        /// </summary>
        private void UpdateMSXMissing()
        {
            m_btnNext.Enabled = false;
        }

        /// <summary>
        /// Entry point for installer progress; each message is logged and appended as one line of
        /// the installation text box.
        /// </summary>
        public void InstallerUpdate(string updateString)
        {
            Logger.Log(this, "Installer Update " + updateString);
            SetGenerationText(updateString);
        }

        private delegate void SetTextCallback(string text);

        /// <summary>
        /// Calls from a non-UI thread re-enter this method through a synchronous Invoke, so the
        /// caller waits until the line is appended; on the UI thread the text gets the message plus
        /// CRLF at the end.
        /// </summary>
        private void SetGenerationText(String text)
        {
            if (m_tbxInstall.InvokeRequired)
            {
                SetTextCallback d = new SetTextCallback(SetGenerationText);
                Invoke(d, new object[] { text });
            }
            else
            {
                m_tbxInstall.Text = m_tbxInstall.Text + text + "\r\n";
            }
        }

        /// <summary>
        /// On failure Next stays disabled (UpdateInstallation turned it off), so only Exit becomes
        /// available; on success both come back.
        /// </summary>
        public void InstallerDone(bool success)
        {
            Logger.Log(this, "Install Done: " + success.ToString());
            if (success)
                EnableInstallationGUI(true);
            else
                EnableInstallationGUI(false);
        }

        private delegate void GUI_Invocation(bool enable);
        private void EnableInstallationGUI(bool enable)
        {
            Logger.Log(this, "Enabling Post Installation GUI: " + enable.ToString());
            // Checks both buttons for thread affinity and, if needed, re-invokes itself on the UI
            // thread with the same flag.
            if (m_btnExit.InvokeRequired || m_btnNext.InvokeRequired)
            {
                GUI_Invocation d = new GUI_Invocation(EnableInstallationGUI);
                Invoke(d, new object[] { enable});
            }
            else
            {
                if (enable)
                    m_btnNext.Enabled = true;
                // Exit is re-enabled whatever the outcome, so the user can always leave after an
                // installation ends.
                m_btnExit.Enabled = true;
            }
        }

        internal bool InstallAddinManager
        {
            get { return _cbxAddinManager.Checked; }
        }

        internal string AddinManagerPath
        {
            get { return _tbxAddinManagerPath.Text; }
        }

        internal bool ShowReadMe
        {
            get { return m_cbxReadMe.Checked; }
        }

        internal bool ShowHomepage
        {
            get { return m_cbxVisitHomepage.Checked; }
        }

        /// <summary>
        /// Maps each state to its page; any state not listed yields null, and UpdateState then
        /// leaves no page visible.
        /// </summary>
        private GroupBox GetStateGroup(SetupControl.States state)
        {
            switch (state)
            {
                case SetupControl.States.StartSetup: return grpStart; 
                case SetupControl.States.StartMSXMissing: return grpMSXMissing;
                case SetupControl.States.StartAddinManager: return grpStartAddinManager;
                case SetupControl.States.OnlineUpdate: return grpOnlineUpdate;
                case SetupControl.States.Removal: return grpRemoval;
                case SetupControl.States.Paths: return grpPaths;
                case SetupControl.States.ShelfButtons: return grpShelfButtons;
                case SetupControl.States.AddinManager: return grpAddinManager;
                case SetupControl.States.Installation: return grpInstallation;
                case SetupControl.States.End: return grpEnd;
            }

            return null;
        }

        /// <summary>
        /// Baseline applied before every state handler, which may then override these settings for
        /// its own page.
        /// </summary>
        private void UpdateDefault()
        {
            m_btnNext.Text = "Next >>";
            m_btnPrevious.Enabled = true;
        }

        private delegate void UpdateStateDelegate(SetupControl.States state);
        /// <summary>
        /// Marshals to the UI thread first, then resets the buttons, runs the state's handler and
        /// only afterwards swaps the visible group, so the page appears already filled.
        /// </summary>
        internal void UpdateState(SetupControl.States state)
        {
            if (this.InvokeRequired)
            {
                UpdateStateDelegate ud = new UpdateStateDelegate(UpdateState);
                this.Invoke(ud, new object[] { state });
                return;
            }
            Logger.Log(this, "Updating state group of: " + state.ToString());
            UpdateDefault();

            switch (state)
            {
                case SetupControl.States.Installation: UpdateInstallation(); break;
                case SetupControl.States.StartSetup: UpdateStartSetup(); break;
                case SetupControl.States.StartMSXMissing: UpdateMSXMissing(); break;
                case SetupControl.States.StartAddinManager: UpdateStartAddinManager(); break;
                case SetupControl.States.OnlineUpdate: UpdateOnlineUpdate(); break;
                case SetupControl.States.Removal: UpdateRemoval(); break;
                case SetupControl.States.Paths: UpdatePaths(); break;
                case SetupControl.States.AddinManager: UpdateAddinManager(); break;
                case SetupControl.States.ShelfButtons: UpdateShelfButtons(); break;
                case SetupControl.States.End: UpdateEnd(); break;
            }

            if (m_grpCurrentGroup != null)
                m_grpCurrentGroup.Visible = false;

            m_grpCurrentGroup = GetStateGroup(state);

            if (m_grpCurrentGroup != null)
                m_grpCurrentGroup.Visible = true;
        }

        /// <summary>
        /// Restores the marquee style on entry; the page has no other dynamic content.
        /// </summary>
        private void UpdateOnlineUpdate()
        {
            _onlineProgress.Style = ProgressBarStyle.Marquee;
        }

        /// <summary>
        /// Both wizard buttons are off here, so the page is left only through the Remove, Reinstall
        /// or Online Update buttons; the window title also changes to name the add-in manager.
        /// </summary>
        private void UpdateStartAddinManager()
        {
            m_btnPrevious.Enabled = false;
            m_btnNext.Enabled = false;
            
            this.Text = _control.GetAddinName() + " Add-in Manager";

            _lblWelcomeAddin.Text = "Welcome to " + _control.GetAddinName() + " Addin Manager.";
            // Centers the auto-sizing label horizontally in the group: with the 424-wide group and
            // a 142-wide label, x = 212 - 71 = 141.
            _lblWelcomeAddin.Location = new Point(
                (int)(grpStartAddinManager.Width / 2.0 - _lblWelcomeAddin.Width / 2.0),
                _lblWelcomeAddin.Location.Y);

            // Remove and Online Update are enabled per the controller's answer, while Reinstall is
            // always left enabled.
            _btnOnlineUpdate.Enabled = _control.IsOnlineUpdateEnabled();
            _btnRemove.Enabled = _control.IsRemoveEnabled();
        }

        /// <summary>
        /// All three buttons are disabled while installing; InstallerDone is what turns Exit and
        /// possibly Next back on.
        /// </summary>
        private void UpdateInstallation()
        {
            m_btnPrevious.Enabled = false;
            m_btnNext.Enabled = false;
            m_btnExit.Enabled = false;
            if (m_tbxInstall.Text != "" || m_tbxInstall.Text != null)
                m_tbxInstall.Text = "";
        }

        private void UpdateAddinManager()
        {
            m_btnNext.Enabled = true;
            m_btnPrevious.Enabled = true;
            
            _lblAddinManager.Text = "The Add-in Manager will allow you to Remove, Reinstall or Online Update " +
                _control.GetAddinName() + ".";
            _cbxAddinManager.Text = "Install " + _control.GetAddinName() + " Add-in Manager";
            _tbxAddinNameGraphics.Text = _control.GetAddinName();
            
            // A default under the user's Personal folder is filled in only while the box is empty,
            // so a path the user typed survives revisiting the page.
            if (_tbxAddinManagerPath.Text == "")
            {
                _tbxAddinManagerPath.Text = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                _tbxAddinManagerPath.Text += "\\maya\\Add-ins\\" + _control.GetAddinName();
            }
            // Calls the check-box handler directly with null arguments (it ignores them) so the
            // path box's enabled state matches the check box on entry.
            _cbxAddinManager_CheckedChanged(null, null);
        }

        /// <summary>
        /// Order matters: the shelf list must be filled before EnableShelfCombo tries to select the
        /// controller's preselected shelf in it.
        /// </summary>
        private void UpdateShelfButtons()
        {
            m_lblShelfButtons.Text = _control.GetAddinName() + " features Shelf Buttons.";
            PopulateShelves();
            EnableShelfCombo();
        }

        /// <summary>
        /// Reselects the controller's shelf by comparing display strings item by item; if no item
        /// matches, the current selection is left as it is, and with no preselected shelf the
        /// selection is cleared.
        /// </summary>
        private void EnableShelfCombo()
        {
            ShelfData preselectShelf = _control.GetShelf();
            if (preselectShelf != null)
            {
                int index = 0;
                for (;(index < (m_cbxShelves.Items.Count)) &&
                    (m_cbxShelves.Items[index].ToString() != preselectShelf.ToString()); index++) ;
                
                if (index < m_cbxShelves.Items.Count)
                    m_cbxShelves.SelectedIndex = index;
            }
            else
                m_cbxShelves.SelectedIndex = -1;

            // The shelf list is usable only while "Don't install shelf buttons" is unchecked; this
            // method also runs from that check box's CheckedChanged handler.
            if (m_cbxDontInstallSB.Checked)
            {
                m_cbxShelves.Enabled = false;
            }
            else
                m_cbxShelves.Enabled = true;
        }

        /// <summary>
        /// Reads the shelf files from the Shelves subfolder of the preferences path currently in
        /// the text box, so the Paths page must be filled before this runs.
        /// </summary>
        private void PopulateShelves()
        {
            Logger.Log(this, "Populating Shelves");
            String shelvesFolder = m_tbxPrefsPath.Text + "\\Shelves";
            if (!Directory.Exists(shelvesFolder))
            {
                Logger.Log(this, "The Shelves directory is missing: " + shelvesFolder);
                ShowError("The Shelves directory is missing, please recheck your preferences path", "Preference Directory");
                // Checking this box fires its CheckedChanged handler, which disables the shelf
                // list; disabling the box stops the user from undoing it while the folder is
                // missing.
                m_cbxDontInstallSB.Checked = true;
                m_cbxDontInstallSB.Enabled = false;
                return;
            }
            else
            {
                // Only files with the .mel extension directly in the folder are listed; each
                // becomes a ShelfData item built from its full path.
                string[] files = Directory.GetFiles(shelvesFolder, "*.mel");
                // Refilled on each visit, so the list holds the shelves of the folder now set.
                m_cbxShelves.Items.Clear();
                if (files.Length == 0)
                {
                    Logger.Log(this, "Unable to find shelf files in:\n\r" + shelvesFolder);
                    ShowError("Unable to find shelf files in:\n\r" + shelvesFolder);
                    m_cbxShelves.Text = "Error";
                }
                else
                {
                    foreach (string file in files)
                    {
                        Logger.Log(this, "Adding Shelf: " + file);
                        m_cbxShelves.Items.Add(new ShelfData(file));
                    }
                }
                // A disabled check box here means an earlier visit found no Shelves folder; now
                // that it exists, the box is unchecked and unlocked, while a choice made by the
                // user on an enabled box is kept.
                if (!m_cbxDontInstallSB.Enabled)
                {
                    m_cbxDontInstallSB.Checked = false;
                    m_cbxDontInstallSB.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Final page: Next becomes Finish and is the only way forward; the message says removed or
        /// integrated depending on the controller's removal flag.
        /// </summary>
        private void UpdateEnd()
        {
            m_btnNext.Text = "Finish";
            m_btnExit.Enabled = false;
            m_btnPrevious.Enabled = false;
            m_lblFinish.Text = _control.GetAddinName() + " has been succesfully ";
            if (_control.PerformingRemoval())
                m_lblFinish.Text += "removed from";
            else
                m_lblFinish.Text += "integrated with";
            m_lblFinish.Text += " your copy of Maya " + _control.GetSelectedVersion();

            // Homepage and readme options appear and start checked only when the add-in includes
            // them; ShowHomepage and ShowReadMe read these check boxes.
            if (_control.IncludesHomepage())
            {
                m_cbxVisitHomepage.Text = "Visit homepage of " + _control.GetAddinName();
                m_cbxVisitHomepage.Visible = true;
                m_cbxVisitHomepage.Checked = true;
            }
            else
                m_cbxVisitHomepage.Visible = false;

            if (_control.IncludesReadme())
            {
                m_cbxReadMe.Visible = true;
                m_cbxReadMe.Checked = true;
            }
            else
                m_cbxReadMe.Visible = false;
        }

        private void UpdatePaths()
        {
            m_btnPrevious.Enabled = true;

            // Stacks only the required folder groups from y = 66 in steps of 61; for example, with
            // scripts and plug-ins required but not preferences, scripts sit at 66 and plug-ins at
            // 127.
            int offset = 0;
            if (_control.ScriptsFolderRequired)
            {
                _sGrpScriptsFolder.Visible = true;
                _sGrpScriptsFolder.Location = new Point(15, 66 + offset);
                offset += 61;
            }

            if (_control.PrefsFolderRequired)
            {
                _sGrpPrefsFolder.Visible = true;
                _sGrpPrefsFolder.Location = new Point(15, 66 + offset);
                offset += 61;
            }

            if (_control.PluginsFolderRequired)
            {
                _sGrpPluginsFolder.Visible = true;
                _sGrpPluginsFolder.Location = new Point(15, 66 + offset);
                offset += 61;
            }

            // False asks the controller for its current paths; the Reset to Default button calls
            // the same method with true.
            PopulatePaths(false);
        }

        /// <summary>
        /// Each text box is overwritten with the controller's value, so any unsaved edits on the
        /// page are lost.
        /// </summary>
        private void PopulatePaths(bool reset)
        {
            Logger.Log(this, "Populating paths;");
            m_tbxScriptsPath.Text = _control.GetScriptsPath(reset);
            Logger.Log(this, "Populating Scripts Path: " + m_tbxScriptsPath.Text);
            m_tbxPrefsPath.Text = _control.GetPreferencesPath(reset);
            Logger.Log(this, "Populating Preferences Path: " + m_tbxPrefsPath.Text);
            m_tbxPluginsPath.Text = _control.GetPluginsPath(reset);
            Logger.Log(this, "Populating Plugins path: " + m_tbxPluginsPath.Text);
        }

        private void UpdateStartSetup()
        {
            // Previous is offered on the setup start page only in add-in manager mode.
            if (_control.GetWorkingMode() == SetupControl.WorkingMode.AddinManager)
                m_btnPrevious.Enabled = true;
            else
                m_btnPrevious.Enabled = false;

            m_btnNext.Enabled = true;
            this.Text = _control.GetAddinName() + " Setup Wizard";
            m_lblWelcome.Text =
                "This setup wizard will guide you through the installation of " + _control.GetAddinName() +
                ". \r\nIn a couple of minutes " + _control.GetAddinName() + " will be integrated with Maya.\r\n\r\n";
            m_lblVersion.Visible = true;
            m_cbxVersions.Visible = true;
            PopulateVersions();
        }

        /// <summary>
        /// Rebuilt on each visit, which also clears any earlier selection; each entry is shown as
        /// "Maya " followed by the version, the form ExtractVersionOnly later reverses.
        /// </summary>
        private void PopulateVersions()
        {
            Logger.Log(this, "Populating Versions");
            List<string> supportedVersions = _control.GetSupportedVersions();
            m_cbxVersions.Items.Clear();
            foreach (String ver in supportedVersions)
            {
                Logger.Log(this, "Adding Maya " + ver);
                m_cbxVersions.Items.Add("Maya " + ver);
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// All page group boxes share location (152, 8) and size 424 by 312 and start hidden, so
		/// UpdateState can show exactly one at a time in the same spot.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Setup));
			this.grpStart = new System.Windows.Forms.GroupBox();
			this.m_cbxVersions = new System.Windows.Forms.ComboBox();
			this.m_lblVersion = new System.Windows.Forms.Label();
			this.m_lblWelcome = new System.Windows.Forms.Label();
			this.m_btnExit = new System.Windows.Forms.Button();
			this.m_btnPrevious = new System.Windows.Forms.Button();
			this.m_btnNext = new System.Windows.Forms.Button();
			this.grpPaths = new System.Windows.Forms.GroupBox();
			this._btnResetDefault = new System.Windows.Forms.Button();
			this._sGrpPluginsFolder = new System.Windows.Forms.GroupBox();
			this.m_tbxPluginsPath = new System.Windows.Forms.TextBox();
			this.btnBrowsePlugin = new System.Windows.Forms.Button();
			this._sGrpPrefsFolder = new System.Windows.Forms.GroupBox();
			this.m_tbxPrefsPath = new System.Windows.Forms.TextBox();
			this.btnBrowsePrefs = new System.Windows.Forms.Button();
			this._sGrpScriptsFolder = new System.Windows.Forms.GroupBox();
			this.m_tbxScriptsPath = new System.Windows.Forms.TextBox();
			this.btnBrowseMEL = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.grpInstallation = new System.Windows.Forms.GroupBox();
			this.label22 = new System.Windows.Forms.Label();
			this.m_tbxInstall = new System.Windows.Forms.TextBox();
			this.grpEnd = new System.Windows.Forms.GroupBox();
			this.m_lblFinish = new System.Windows.Forms.Label();
			this.m_cbxReadMe = new System.Windows.Forms.CheckBox();
			this.m_cbxVisitHomepage = new System.Windows.Forms.CheckBox();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.grpShelfButtons = new System.Windows.Forms.GroupBox();
			this.m_cbxDontInstallSB = new System.Windows.Forms.CheckBox();
			this.label4 = new System.Windows.Forms.Label();
			this.m_cbxShelves = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.m_lblShelfButtons = new System.Windows.Forms.Label();
			this.pbxLink = new System.Windows.Forms.PictureBox();
			this.pbxMain = new System.Windows.Forms.PictureBox();
			this.grpAddinManager = new System.Windows.Forms.GroupBox();
			this._tbxAddinNameGraphics = new System.Windows.Forms.TextBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this._tbxAddinManagerPath = new System.Windows.Forms.TextBox();
			this._btnAddinManagerBrowse = new System.Windows.Forms.Button();
			this._cbxAddinManager = new System.Windows.Forms.CheckBox();
			this._lblAddinManager = new System.Windows.Forms.Label();
			this.grpStartAddinManager = new System.Windows.Forms.GroupBox();
			this._btnRemove = new System.Windows.Forms.Button();
			this._btnReinstall = new System.Windows.Forms.Button();
			this._btnOnlineUpdate = new System.Windows.Forms.Button();
			this.label9 = new System.Windows.Forms.Label();
			this._lblWelcomeAddin = new System.Windows.Forms.Label();
			this.grpMSXMissing = new System.Windows.Forms.GroupBox();
			this.label6 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.grpRemoval = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this._lbxAddinVersions = new System.Windows.Forms.ListBox();
			this.grpOnlineUpdate = new System.Windows.Forms.GroupBox();
			this._onlineProgress = new System.Windows.Forms.ProgressBar();
			this.label5 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.grpStart.SuspendLayout();
			this.grpPaths.SuspendLayout();
			this._sGrpPluginsFolder.SuspendLayout();
			this._sGrpPrefsFolder.SuspendLayout();
			this._sGrpScriptsFolder.SuspendLayout();
			this.grpInstallation.SuspendLayout();
			this.grpEnd.SuspendLayout();
			this.grpShelfButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbxLink)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxMain)).BeginInit();
			this.grpAddinManager.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.grpStartAddinManager.SuspendLayout();
			this.grpMSXMissing.SuspendLayout();
			this.grpRemoval.SuspendLayout();
			this.grpOnlineUpdate.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpStart
			// 
			this.grpStart.Controls.Add(this.m_cbxVersions);
			this.grpStart.Controls.Add(this.m_lblVersion);
			this.grpStart.Controls.Add(this.m_lblWelcome);
			this.grpStart.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpStart.Location = new System.Drawing.Point(152, 8);
			this.grpStart.Name = "grpStart";
			this.grpStart.Size = new System.Drawing.Size(424, 312);
			this.grpStart.TabIndex = 34;
			this.grpStart.TabStop = false;
			this.grpStart.Text = "Welcome";
			this.grpStart.Visible = false;
			// 
			// m_cbxVersions
			// 
			this.m_cbxVersions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbxVersions.Location = new System.Drawing.Point(124, 97);
			this.m_cbxVersions.Name = "m_cbxVersions";
			this.m_cbxVersions.Size = new System.Drawing.Size(104, 21);
			this.m_cbxVersions.TabIndex = 1;
			// 
			// m_lblVersion
			// 
			this.m_lblVersion.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblVersion.Location = new System.Drawing.Point(16, 99);
			this.m_lblVersion.Name = "m_lblVersion";
			this.m_lblVersion.Size = new System.Drawing.Size(112, 16);
			this.m_lblVersion.TabIndex = 2;
			this.m_lblVersion.Text = "Select Maya version:";
			// 
			// m_lblWelcome
			// 
			this.m_lblWelcome.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblWelcome.Location = new System.Drawing.Point(16, 32);
			this.m_lblWelcome.Name = "m_lblWelcome";
			this.m_lblWelcome.Size = new System.Drawing.Size(392, 48);
			this.m_lblWelcome.TabIndex = 0;
			// 
			// m_btnExit
			// 
			this.m_btnExit.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnExit.Location = new System.Drawing.Point(152, 328);
			this.m_btnExit.Name = "m_btnExit";
			this.m_btnExit.Size = new System.Drawing.Size(104, 24);
			this.m_btnExit.TabIndex = 30;
			this.m_btnExit.Text = "Exit";
			this.m_btnExit.Click += new System.EventHandler(this.m_btnExit_Click);
			// 
			// m_btnPrevious
			// 
			this.m_btnPrevious.Enabled = false;
			this.m_btnPrevious.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnPrevious.Location = new System.Drawing.Point(360, 328);
			this.m_btnPrevious.Name = "m_btnPrevious";
			this.m_btnPrevious.Size = new System.Drawing.Size(104, 24);
			this.m_btnPrevious.TabIndex = 22;
			this.m_btnPrevious.Text = "< Previous";
			this.m_btnPrevious.Click += new System.EventHandler(this.m_btnPrevious_Click);
			// 
			// m_btnNext
			// 
			this.m_btnNext.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_btnNext.Location = new System.Drawing.Point(472, 328);
			this.m_btnNext.Name = "m_btnNext";
			this.m_btnNext.Size = new System.Drawing.Size(104, 24);
			this.m_btnNext.TabIndex = 21;
			this.m_btnNext.Text = "Next >";
			this.m_btnNext.Click += new System.EventHandler(this.m_btnNext_Click);
			// 
			// grpPaths
			// 
			this.grpPaths.Controls.Add(this._btnResetDefault);
			this.grpPaths.Controls.Add(this._sGrpPluginsFolder);
			this.grpPaths.Controls.Add(this._sGrpPrefsFolder);
			this.grpPaths.Controls.Add(this._sGrpScriptsFolder);
			this.grpPaths.Controls.Add(this.label1);
			this.grpPaths.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpPaths.Location = new System.Drawing.Point(152, 8);
			this.grpPaths.Name = "grpPaths";
			this.grpPaths.Size = new System.Drawing.Size(424, 312);
			this.grpPaths.TabIndex = 35;
			this.grpPaths.TabStop = false;
			this.grpPaths.Text = "Folder Settings";
			this.grpPaths.Visible = false;
			// 
			// _btnResetDefault
			// 
			this._btnResetDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnResetDefault.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 177);
			this._btnResetDefault.Location = new System.Drawing.Point(15, 257);
			this._btnResetDefault.Name = "_btnResetDefault";
			this._btnResetDefault.Size = new System.Drawing.Size(116, 23);
			this._btnResetDefault.TabIndex = 49;
			this._btnResetDefault.Text = "Reset to Default";
			this._btnResetDefault.UseVisualStyleBackColor = true;
			this._btnResetDefault.Click += new System.EventHandler(this._btnResetDefault_Click);
			// 
			// _sGrpPluginsFolder
			// 
			this._sGrpPluginsFolder.Controls.Add(this.m_tbxPluginsPath);
			this._sGrpPluginsFolder.Controls.Add(this.btnBrowsePlugin);
			this._sGrpPluginsFolder.Location = new System.Drawing.Point(15, 188);
			this._sGrpPluginsFolder.Name = "_sGrpPluginsFolder";
			this._sGrpPluginsFolder.Size = new System.Drawing.Size(392, 47);
			this._sGrpPluginsFolder.TabIndex = 48;
			this._sGrpPluginsFolder.TabStop = false;
			this._sGrpPluginsFolder.Text = "Maya Plug-ins Folder";
			this._sGrpPluginsFolder.Visible = false;
			// 
			// m_tbxPluginsPath
			// 
			this.m_tbxPluginsPath.Location = new System.Drawing.Point(6, 19);
			this.m_tbxPluginsPath.Name = "m_tbxPluginsPath";
			this.m_tbxPluginsPath.Size = new System.Drawing.Size(304, 20);
			this.m_tbxPluginsPath.TabIndex = 40;
			// 
			// btnBrowsePlugin
			// 
			this.btnBrowsePlugin.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBrowsePlugin.Location = new System.Drawing.Point(316, 19);
			this.btnBrowsePlugin.Name = "btnBrowsePlugin";
			this.btnBrowsePlugin.Size = new System.Drawing.Size(70, 20);
			this.btnBrowsePlugin.TabIndex = 41;
			this.btnBrowsePlugin.Text = "Browse";
			this.btnBrowsePlugin.Click += new System.EventHandler(this.btnBrowsePlugin_Click);
			// 
			// _sGrpPrefsFolder
			// 
			this._sGrpPrefsFolder.Controls.Add(this.m_tbxPrefsPath);
			this._sGrpPrefsFolder.Controls.Add(this.btnBrowsePrefs);
			this._sGrpPrefsFolder.Location = new System.Drawing.Point(15, 127);
			this._sGrpPrefsFolder.Name = "_sGrpPrefsFolder";
			this._sGrpPrefsFolder.Size = new System.Drawing.Size(392, 47);
			this._sGrpPrefsFolder.TabIndex = 47;
			this._sGrpPrefsFolder.TabStop = false;
			this._sGrpPrefsFolder.Text = "Maya Preferences Folder";
			this._sGrpPrefsFolder.Visible = false;
			// 
			// m_tbxPrefsPath
			// 
			this.m_tbxPrefsPath.Location = new System.Drawing.Point(6, 19);
			this.m_tbxPrefsPath.Name = "m_tbxPrefsPath";
			this.m_tbxPrefsPath.Size = new System.Drawing.Size(304, 20);
			this.m_tbxPrefsPath.TabIndex = 44;
			// 
			// btnBrowsePrefs
			// 
			this.btnBrowsePrefs.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBrowsePrefs.Location = new System.Drawing.Point(316, 19);
			this.btnBrowsePrefs.Name = "btnBrowsePrefs";
			this.btnBrowsePrefs.Size = new System.Drawing.Size(70, 20);
			this.btnBrowsePrefs.TabIndex = 45;
			this.btnBrowsePrefs.Text = "Browse";
			this.btnBrowsePrefs.Click += new System.EventHandler(this.btnBrowsePrefs_Click);
			// 
			// _sGrpScriptsFolder
			// 
			this._sGrpScriptsFolder.Controls.Add(this.m_tbxScriptsPath);
			this._sGrpScriptsFolder.Controls.Add(this.btnBrowseMEL);
			this._sGrpScriptsFolder.Location = new System.Drawing.Point(15, 66);
			this._sGrpScriptsFolder.Name = "_sGrpScriptsFolder";
			this._sGrpScriptsFolder.Size = new System.Drawing.Size(392, 47);
			this._sGrpScriptsFolder.TabIndex = 46;
			this._sGrpScriptsFolder.TabStop = false;
			this._sGrpScriptsFolder.Text = "Maya Scripts Folder";
			this._sGrpScriptsFolder.Visible = false;
			// 
			// m_tbxScriptsPath
			// 
			this.m_tbxScriptsPath.Location = new System.Drawing.Point(6, 19);
			this.m_tbxScriptsPath.Name = "m_tbxScriptsPath";
			this.m_tbxScriptsPath.Size = new System.Drawing.Size(304, 20);
			this.m_tbxScriptsPath.TabIndex = 38;
			// 
			// btnBrowseMEL
			// 
			this.btnBrowseMEL.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.btnBrowseMEL.Location = new System.Drawing.Point(316, 19);
			this.btnBrowseMEL.Name = "btnBrowseMEL";
			this.btnBrowseMEL.Size = new System.Drawing.Size(70, 20);
			this.btnBrowseMEL.TabIndex = 39;
			this.btnBrowseMEL.Text = "Browse";
			this.btnBrowseMEL.Click += new System.EventHandler(this.btnBrowseMEL_Click);
			// 
			// label1
			// 
			this.label1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label1.Location = new System.Drawing.Point(16, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(392, 16);
			this.label1.TabIndex = 42;
			this.label1.Text = "Please verify the following folder(s)";
			// 
			// grpInstallation
			// 
			this.grpInstallation.Controls.Add(this.label22);
			this.grpInstallation.Controls.Add(this.m_tbxInstall);
			this.grpInstallation.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpInstallation.Location = new System.Drawing.Point(152, 8);
			this.grpInstallation.Name = "grpInstallation";
			this.grpInstallation.Size = new System.Drawing.Size(424, 312);
			this.grpInstallation.TabIndex = 36;
			this.grpInstallation.TabStop = false;
			this.grpInstallation.Text = "Installation";
			this.grpInstallation.Visible = false;
			// 
			// label22
			// 
			this.label22.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label22.Location = new System.Drawing.Point(16, 24);
			this.label22.Name = "label22";
			this.label22.Size = new System.Drawing.Size(392, 16);
			this.label22.TabIndex = 2;
			this.label22.Text = "Now performing installation:";
			// 
			// m_tbxInstall
			// 
			this.m_tbxInstall.BackColor = System.Drawing.Color.White;
			this.m_tbxInstall.Location = new System.Drawing.Point(16, 43);
			this.m_tbxInstall.Multiline = true;
			this.m_tbxInstall.Name = "m_tbxInstall";
			this.m_tbxInstall.ReadOnly = true;
			this.m_tbxInstall.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.m_tbxInstall.Size = new System.Drawing.Size(392, 241);
			this.m_tbxInstall.TabIndex = 0;
			// 
			// grpEnd
			// 
			this.grpEnd.Controls.Add(this.m_lblFinish);
			this.grpEnd.Controls.Add(this.m_cbxReadMe);
			this.grpEnd.Controls.Add(this.m_cbxVisitHomepage);
			this.grpEnd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpEnd.Location = new System.Drawing.Point(152, 8);
			this.grpEnd.Name = "grpEnd";
			this.grpEnd.Size = new System.Drawing.Size(424, 312);
			this.grpEnd.TabIndex = 37;
			this.grpEnd.TabStop = false;
			this.grpEnd.Text = "Finished";
			this.grpEnd.Visible = false;
			// 
			// m_lblFinish
			// 
			this.m_lblFinish.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblFinish.Location = new System.Drawing.Point(16, 24);
			this.m_lblFinish.Name = "m_lblFinish";
			this.m_lblFinish.Size = new System.Drawing.Size(392, 40);
			this.m_lblFinish.TabIndex = 3;
			// 
			// m_cbxReadMe
			// 
			this.m_cbxReadMe.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_cbxReadMe.Location = new System.Drawing.Point(15, 64);
			this.m_cbxReadMe.Name = "m_cbxReadMe";
			this.m_cbxReadMe.Size = new System.Drawing.Size(103, 17);
			this.m_cbxReadMe.TabIndex = 2;
			this.m_cbxReadMe.Text = "View readme file";
			// 
			// m_cbxVisitHomepage
			// 
			this.m_cbxVisitHomepage.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_cbxVisitHomepage.Location = new System.Drawing.Point(15, 88);
			this.m_cbxVisitHomepage.Name = "m_cbxVisitHomepage";
			this.m_cbxVisitHomepage.Size = new System.Drawing.Size(345, 17);
			this.m_cbxVisitHomepage.TabIndex = 1;
			this.m_cbxVisitHomepage.Text = "Visit home page of";
			// 
			// grpShelfButtons
			// 
			this.grpShelfButtons.Controls.Add(this.m_cbxDontInstallSB);
			this.grpShelfButtons.Controls.Add(this.label4);
			this.grpShelfButtons.Controls.Add(this.m_cbxShelves);
			this.grpShelfButtons.Controls.Add(this.label2);
			this.grpShelfButtons.Controls.Add(this.m_lblShelfButtons);
			this.grpShelfButtons.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpShelfButtons.Location = new System.Drawing.Point(152, 8);
			this.grpShelfButtons.Name = "grpShelfButtons";
			this.grpShelfButtons.Size = new System.Drawing.Size(424, 312);
			this.grpShelfButtons.TabIndex = 38;
			this.grpShelfButtons.TabStop = false;
			this.grpShelfButtons.Text = "Shelf Buttons";
			this.grpShelfButtons.Visible = false;
			// 
			// m_cbxDontInstallSB
			// 
			this.m_cbxDontInstallSB.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_cbxDontInstallSB.Location = new System.Drawing.Point(16, 88);
			this.m_cbxDontInstallSB.Name = "m_cbxDontInstallSB";
			this.m_cbxDontInstallSB.Size = new System.Drawing.Size(224, 16);
			this.m_cbxDontInstallSB.TabIndex = 7;
			this.m_cbxDontInstallSB.Text = "Don't install shelf buttons";
			this.m_cbxDontInstallSB.CheckedChanged += new System.EventHandler(this.m_cbxDontInstallSB_CheckedChanged);
			// 
			// label4
			// 
			this.label4.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label4.Location = new System.Drawing.Point(16, 56);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(392, 16);
			this.label4.TabIndex = 6;
			this.label4.Text = "Please choose a target Shelf to integrate these buttons with.";
			// 
			// m_cbxShelves
			// 
			this.m_cbxShelves.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cbxShelves.Location = new System.Drawing.Point(88, 118);
			this.m_cbxShelves.Name = "m_cbxShelves";
			this.m_cbxShelves.Size = new System.Drawing.Size(144, 21);
			this.m_cbxShelves.TabIndex = 5;
			// 
			// label2
			// 
			this.label2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label2.Location = new System.Drawing.Point(16, 120);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "Target Shelf:";
			// 
			// m_lblShelfButtons
			// 
			this.m_lblShelfButtons.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblShelfButtons.Location = new System.Drawing.Point(16, 32);
			this.m_lblShelfButtons.Name = "m_lblShelfButtons";
			this.m_lblShelfButtons.Size = new System.Drawing.Size(392, 24);
			this.m_lblShelfButtons.TabIndex = 3;
			// 
			// pbxLink
			// 
			this.pbxLink.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pbxLink.Image = ((System.Drawing.Image)(resources.GetObject("pbxLink.Image")));
			this.pbxLink.Location = new System.Drawing.Point(0, 316);
			this.pbxLink.Name = "pbxLink";
			this.pbxLink.Size = new System.Drawing.Size(145, 44);
			this.pbxLink.TabIndex = 40;
			this.pbxLink.TabStop = false;
			this.pbxLink.Click += new System.EventHandler(this.pbxLink_Click);
			// 
			// pbxMain
			// 
			this.pbxMain.Image = ((System.Drawing.Image)(resources.GetObject("pbxMain.Image")));
			this.pbxMain.Location = new System.Drawing.Point(0, 0);
			this.pbxMain.Name = "pbxMain";
			this.pbxMain.Size = new System.Drawing.Size(145, 316);
			this.pbxMain.TabIndex = 39;
			this.pbxMain.TabStop = false;
			// 
			// grpAddinManager
			// 
			this.grpAddinManager.Controls.Add(this._tbxAddinNameGraphics);
			this.grpAddinManager.Controls.Add(this.pictureBox1);
			this.grpAddinManager.Controls.Add(this._tbxAddinManagerPath);
			this.grpAddinManager.Controls.Add(this._btnAddinManagerBrowse);
			this.grpAddinManager.Controls.Add(this._cbxAddinManager);
			this.grpAddinManager.Controls.Add(this._lblAddinManager);
			this.grpAddinManager.Location = new System.Drawing.Point(152, 8);
			this.grpAddinManager.Name = "grpAddinManager";
			this.grpAddinManager.Size = new System.Drawing.Size(424, 312);
			this.grpAddinManager.TabIndex = 41;
			this.grpAddinManager.TabStop = false;
			this.grpAddinManager.Text = "Add-in Manager Installation";
			this.grpAddinManager.Visible = false;
			// 
			// _tbxAddinNameGraphics
			// 
			this._tbxAddinNameGraphics.BackColor = System.Drawing.Color.FromArgb(254, 234, 182);
			this._tbxAddinNameGraphics.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._tbxAddinNameGraphics.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 177);
			this._tbxAddinNameGraphics.Location = new System.Drawing.Point(310, 140);
			this._tbxAddinNameGraphics.Name = "_tbxAddinNameGraphics";
			this._tbxAddinNameGraphics.ReadOnly = true;
			this._tbxAddinNameGraphics.Size = new System.Drawing.Size(85, 14);
			this._tbxAddinNameGraphics.TabIndex = 49;
			this._tbxAddinNameGraphics.Text = "_____________";
			// 
			// pictureBox1
			// 
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(12, 64);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(404, 167);
			this.pictureBox1.TabIndex = 48;
			this.pictureBox1.TabStop = false;
			// 
			// _tbxAddinManagerPath
			// 
			this._tbxAddinManagerPath.Location = new System.Drawing.Point(12, 266);
			this._tbxAddinManagerPath.Name = "_tbxAddinManagerPath";
			this._tbxAddinManagerPath.Size = new System.Drawing.Size(318, 20);
			this._tbxAddinManagerPath.TabIndex = 46;
			// 
			// _btnAddinManagerBrowse
			// 
			this._btnAddinManagerBrowse.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnAddinManagerBrowse.Location = new System.Drawing.Point(336, 264);
			this._btnAddinManagerBrowse.Name = "_btnAddinManagerBrowse";
			this._btnAddinManagerBrowse.Size = new System.Drawing.Size(80, 24);
			this._btnAddinManagerBrowse.TabIndex = 47;
			this._btnAddinManagerBrowse.Text = "Browse";
			this._btnAddinManagerBrowse.Click += new System.EventHandler(this._btnAddinManagerBrowse_Click);
			// 
			// _cbxAddinManager
			// 
			this._cbxAddinManager.AutoSize = true;
			this._cbxAddinManager.Checked = true;
			this._cbxAddinManager.CheckState = System.Windows.Forms.CheckState.Checked;
			this._cbxAddinManager.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._cbxAddinManager.Location = new System.Drawing.Point(12, 241);
			this._cbxAddinManager.Name = "_cbxAddinManager";
			this._cbxAddinManager.Size = new System.Drawing.Size(161, 18);
			this._cbxAddinManager.TabIndex = 5;
			this._cbxAddinManager.Text = "Install ____ Addin-Manager";
			this._cbxAddinManager.UseVisualStyleBackColor = true;
			this._cbxAddinManager.CheckedChanged += new System.EventHandler(this._cbxAddinManager_CheckedChanged);
			// 
			// _lblAddinManager
			// 
			this._lblAddinManager.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lblAddinManager.Location = new System.Drawing.Point(12, 27);
			this._lblAddinManager.Name = "_lblAddinManager";
			this._lblAddinManager.Size = new System.Drawing.Size(404, 32);
			this._lblAddinManager.TabIndex = 1;
			this._lblAddinManager.Text = "The Add-in Manager will allow you to Remove, Reinstall or Online Update _____.";
			// 
			// grpStartAddinManager
			// 
			this.grpStartAddinManager.Controls.Add(this._btnRemove);
			this.grpStartAddinManager.Controls.Add(this._btnReinstall);
			this.grpStartAddinManager.Controls.Add(this._btnOnlineUpdate);
			this.grpStartAddinManager.Controls.Add(this.label9);
			this.grpStartAddinManager.Controls.Add(this._lblWelcomeAddin);
			this.grpStartAddinManager.Location = new System.Drawing.Point(152, 8);
			this.grpStartAddinManager.Name = "grpStartAddinManager";
			this.grpStartAddinManager.Size = new System.Drawing.Size(424, 312);
			this.grpStartAddinManager.TabIndex = 42;
			this.grpStartAddinManager.TabStop = false;
			this.grpStartAddinManager.Text = "Addin Manager";
			this.grpStartAddinManager.Visible = false;
			// 
			// _btnRemove
			// 
			this._btnRemove.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnRemove.Location = new System.Drawing.Point(97, 206);
			this._btnRemove.Name = "_btnRemove";
			this._btnRemove.Size = new System.Drawing.Size(229, 31);
			this._btnRemove.TabIndex = 13;
			this._btnRemove.Text = "Remove";
			this._btnRemove.UseVisualStyleBackColor = true;
			this._btnRemove.Click += new System.EventHandler(this._btnRemove_Click);
			// 
			// _btnReinstall
			// 
			this._btnReinstall.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnReinstall.Location = new System.Drawing.Point(97, 169);
			this._btnReinstall.Name = "_btnReinstall";
			this._btnReinstall.Size = new System.Drawing.Size(229, 31);
			this._btnReinstall.TabIndex = 13;
			this._btnReinstall.Text = "Reinstall";
			this._btnReinstall.UseVisualStyleBackColor = true;
			this._btnReinstall.Click += new System.EventHandler(this._btnReinstall_Click);
			// 
			// _btnOnlineUpdate
			// 
			this._btnOnlineUpdate.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._btnOnlineUpdate.Location = new System.Drawing.Point(97, 97);
			this._btnOnlineUpdate.Name = "_btnOnlineUpdate";
			this._btnOnlineUpdate.Size = new System.Drawing.Size(229, 67);
			this._btnOnlineUpdate.TabIndex = 12;
			this._btnOnlineUpdate.Text = "Online Update";
			this._btnOnlineUpdate.UseVisualStyleBackColor = true;
			this._btnOnlineUpdate.Click += new System.EventHandler(this._btnOnlineUpdate_Click);
			// 
			// label9
			// 
			this.label9.AutoSize = true;
			this.label9.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label9.Location = new System.Drawing.Point(144, 46);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(136, 13);
			this.label9.TabIndex = 9;
			this.label9.Text = "What would you like to do?";
			// 
			// _lblWelcomeAddin
			// 
			this._lblWelcomeAddin.AutoSize = true;
			this._lblWelcomeAddin.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._lblWelcomeAddin.Location = new System.Drawing.Point(141, 27);
			this._lblWelcomeAddin.Name = "_lblWelcomeAddin";
			this._lblWelcomeAddin.Size = new System.Drawing.Size(142, 13);
			this._lblWelcomeAddin.TabIndex = 8;
			this._lblWelcomeAddin.Text = "Welcome to Addin Manager,";
			// 
			// grpMSXMissing
			// 
			this.grpMSXMissing.Controls.Add(this.label6);
			this.grpMSXMissing.Controls.Add(this.label7);
			this.grpMSXMissing.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.grpMSXMissing.Location = new System.Drawing.Point(152, 8);
			this.grpMSXMissing.Name = "grpMSXMissing";
			this.grpMSXMissing.Size = new System.Drawing.Size(424, 312);
			this.grpMSXMissing.TabIndex = 35;
			this.grpMSXMissing.TabStop = false;
			this.grpMSXMissing.Text = "MSX Missing";
			this.grpMSXMissing.Visible = false;
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label6.Location = new System.Drawing.Point(16, 56);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(296, 13);
			this.label6.TabIndex = 1;
			this.label6.Text = "Installation files are missing. Please redownload this package.";
			// 
			// label7
			// 
			this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label7.Location = new System.Drawing.Point(16, 32);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(392, 19);
			this.label7.TabIndex = 0;
			this.label7.Text = "Unable to find .MSX file.";
			// 
			// grpRemoval
			// 
			this.grpRemoval.Controls.Add(this.label3);
			this.grpRemoval.Controls.Add(this._lbxAddinVersions);
			this.grpRemoval.Location = new System.Drawing.Point(152, 8);
			this.grpRemoval.Name = "grpRemoval";
			this.grpRemoval.Size = new System.Drawing.Size(424, 312);
			this.grpRemoval.TabIndex = 43;
			this.grpRemoval.TabStop = false;
			this.grpRemoval.Text = "Remove an Installation";
			this.grpRemoval.Visible = false;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label3.Location = new System.Drawing.Point(126, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(172, 13);
			this.label3.TabIndex = 9;
			this.label3.Text = "Please choose the desired version:";
			// 
			// _lbxAddinVersions
			// 
			this._lbxAddinVersions.FormattingEnabled = true;
			this._lbxAddinVersions.Location = new System.Drawing.Point(75, 91);
			this._lbxAddinVersions.Name = "_lbxAddinVersions";
			this._lbxAddinVersions.Size = new System.Drawing.Size(274, 95);
			this._lbxAddinVersions.TabIndex = 0;
			this._lbxAddinVersions.SelectedIndexChanged += new System.EventHandler(this._lbxAddinVersions_SelectedIndexChanged);
			// 
			// grpOnlineUpdate
			// 
			this.grpOnlineUpdate.Controls.Add(this._onlineProgress);
			this.grpOnlineUpdate.Controls.Add(this.label5);
			this.grpOnlineUpdate.Location = new System.Drawing.Point(152, 8);
			this.grpOnlineUpdate.Name = "grpOnlineUpdate";
			this.grpOnlineUpdate.Size = new System.Drawing.Size(424, 312);
			this.grpOnlineUpdate.TabIndex = 44;
			this.grpOnlineUpdate.TabStop = false;
			this.grpOnlineUpdate.Text = "Online Update";
			this.grpOnlineUpdate.Visible = false;
			// 
			// _onlineProgress
			// 
			this._onlineProgress.Location = new System.Drawing.Point(74, 139);
			this._onlineProgress.Name = "_onlineProgress";
			this._onlineProgress.Size = new System.Drawing.Size(277, 12);
			this._onlineProgress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this._onlineProgress.TabIndex = 10;
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label5.Location = new System.Drawing.Point(124, 111);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(177, 13);
			this.label5.TabIndex = 9;
			this.label5.Text = "Contacting Download, please wait...";
			// 
			// Setup
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(586, 360);
			this.Controls.Add(this.grpShelfButtons);
			this.Controls.Add(this.grpStart);
			this.Controls.Add(this.m_btnExit);
			this.Controls.Add(this.m_btnPrevious);
			this.Controls.Add(this.m_btnNext);
			this.Controls.Add(this.pbxLink);
			this.Controls.Add(this.pbxMain);
			this.Controls.Add(this.grpEnd);
			this.Controls.Add(this.grpPaths);
			this.Controls.Add(this.grpOnlineUpdate);
			this.Controls.Add(this.grpRemoval);
			this.Controls.Add(this.grpStartAddinManager);
			this.Controls.Add(this.grpAddinManager);
			this.Controls.Add(this.grpInstallation);
			this.Controls.Add(this.grpMSXMissing);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "Setup";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Setup Wizard";
			this.grpStart.ResumeLayout(false);
			this.grpPaths.ResumeLayout(false);
			this._sGrpPluginsFolder.ResumeLayout(false);
			this._sGrpPluginsFolder.PerformLayout();
			this._sGrpPrefsFolder.ResumeLayout(false);
			this._sGrpPrefsFolder.PerformLayout();
			this._sGrpScriptsFolder.ResumeLayout(false);
			this._sGrpScriptsFolder.PerformLayout();
			this.grpInstallation.ResumeLayout(false);
			this.grpInstallation.PerformLayout();
			this.grpEnd.ResumeLayout(false);
			this.grpShelfButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbxLink)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pbxMain)).EndInit();
			this.grpAddinManager.ResumeLayout(false);
			this.grpAddinManager.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.grpStartAddinManager.ResumeLayout(false);
			this.grpStartAddinManager.PerformLayout();
			this.grpMSXMissing.ResumeLayout(false);
			this.grpMSXMissing.PerformLayout();
			this.grpRemoval.ResumeLayout(false);
			this.grpRemoval.PerformLayout();
			this.grpOnlineUpdate.ResumeLayout(false);
			this.grpOnlineUpdate.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Navigation is left entirely to the controller; the form does not change pages itself.
		/// </summary>
		private void m_btnPrevious_Click(object sender, System.EventArgs e)
		{
            Logger.Log(this, "User Pressed the 'previous' button");
            _control.WizardPrevious();
		}

		private void m_btnNext_Click(object sender, System.EventArgs e)
		{
            Logger.Log(this, "User pressed the 'next' button");
            _control.WizardNext();
		}

        /// <summary>
        /// Copies the current page's input into the controller; it returns false only for
        /// StartAddinManager and true for every other state.
        /// </summary>
        internal bool ProcessInformation(SetupControl.States eCurrentState)
        {
            Logger.Log(this, "Processing State " + eCurrentState.ToString());
            switch (eCurrentState)
            {
                case SetupControl.States.StartAddinManager: return false;
                // On this page Next is enabled only while a version is selected, so a selected
                // item is expected here. The removal flag set here is cleared again at StartSetup.
                case SetupControl.States.Removal:
                    {
                        // Reads the version from the selected list item, which UpdateRemoval built
                        // from the controller's installed-version list.
                        string version = ((VersionListBoxItem)_lbxAddinVersions.SelectedItem).Version;
                        _control.SetCurrentInstallation(version);
                        _control.SetRemoval(true);
                        break;
                    }
                case SetupControl.States.StartSetup:
                    {
                        // Assumes a version is selected, which VerifyState checks for this state;
                        // the combo text is reduced to the bare version before it is stored.
                        _control.SetCurrentInstallation(ExtractVersionOnly(m_cbxVersions.SelectedItem.ToString()));
                        _control.SetRemoval(false);
                        return true;
                    }
                case SetupControl.States.Paths:
                    {
                        // Stores the box values even for folders this add-in does not require.
                        _control.SetScriptsPath(m_tbxScriptsPath.Text);
                        _control.SetPreferencesPath(m_tbxPrefsPath.Text);
                        _control.SetPluginsPath(m_tbxPluginsPath.Text);
                        break;
                    }
                case SetupControl.States.ShelfButtons:
                    {
                        // A checked "Don't install" box stores no shelf; otherwise the selected
                        // ShelfData, which may be null if the list was empty.
                        if (m_cbxDontInstallSB.Checked)
                            _control.SetShelf(null);
                        else
                            _control.SetShelf((ShelfData)m_cbxShelves.SelectedItem);
                        return true;
                    }
            }
            return true;
        }

        /// <summary>
        /// Returns the text after "Maya" and the following space: for an item built as "Maya " +
        /// ver, LastIndexOf gives 0, 0 + 4 + 1 = 5, and Substring(5) yields ver.
        /// </summary>
        private static string ExtractVersionOnly(string stringMayaVersion)
        {
            return stringMayaVersion.Substring(stringMayaVersion.LastIndexOf("Maya") + "Maya".Length + 1);
        }

        /// <summary>
        /// Returns false and shows a message when the page's input is unusable; states without a
        /// case always pass.
        /// </summary>
        internal bool VerifyState(SetupControl.States eState)
        {
            Logger.Log(this, "Verifying State " + eState.ToString());
            switch (eState)
            {
                case SetupControl.States.StartSetup:
                    {
                        if (m_cbxVersions.SelectedIndex == -1)
                        {
                            ShowError("Please select a Maya version");
                            return false;
                        }
                        return true;
                    }
                case SetupControl.States.Paths: return VerifyPaths();
                case SetupControl.States.ShelfButtons:
                    {
                        // The shelf check applies only when the add-in has shelf buttons at all;
                        // choosing not to install them also satisfies it.
                        if (_control.IncludesShelfButtons() && m_cbxShelves.SelectedItem == null && !m_cbxDontInstallSB.Checked)
                        {
                            ShowError("Please select a target shelf, or select 'Don't Install Shelf Buttons'");
                            return false;
                        }
                        break;
                    }
            }
            return true;
        }

        private bool VerifyPaths()
        {
            // Trailing backslashes are removed and written back into the boxes, so later reads
            // such as ProcessInformation see the trimmed path; "C:\Maya\scripts\\" becomes
            // "C:\Maya\scripts".
            m_tbxScriptsPath.Text = m_tbxScriptsPath.Text.TrimEnd(new char[] { '\\' });
            m_tbxPrefsPath.Text = m_tbxPrefsPath.Text.TrimEnd(new char[] { '\\' });
            m_tbxPluginsPath.Text = m_tbxPluginsPath.Text.TrimEnd(new char[] { '\\' });

            bool success = true;
            if (_control.ScriptsFolderRequired)
            {
                // Once one folder fails, the later ones are skipped, so at most one error message
                // appears per check.
                if (success) success = CheckFolder(m_tbxScriptsPath.Text);
            }
            if (_control.PrefsFolderRequired)
            {
                if (success) success = CheckFolder(m_tbxPrefsPath.Text);
            }
            if (_control.PluginsFolderRequired)
            {
                if (success) success = CheckFolder(m_tbxPluginsPath.Text);
            }

            return success;
        }

        /// <summary>
        /// An empty path and a path that is not an existing directory each get their own message
        /// before failing.
        /// </summary>
        private bool CheckFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder))
            {
                ShowError("Please fill in all required folders");
                return false;
            }
            if (!Directory.Exists(folder))
            {
                ShowError("The path \"" + folder + "\" does not exist", "Invalid path");
                return false;
            }
            return true;
        }

		/// <summary>
		/// Asks for confirmation before exiting; answering No leaves the wizard where it was.
		/// </summary>
		private void m_btnExit_Click(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show("Are you sure?", "Exit", 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if(result == DialogResult.Yes)
				Application.Exit();
		}

        /// <summary>
        /// Each user-facing message is logged before the warning dialog is shown.
        /// </summary>
        private void ShowError(string s)
        {
            Logger.Log(this, "USER MSG: " + s);
            MessageBox.Show(s, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Same as the single-argument form, but with a custom dialog title that is also logged.
        /// </summary>
        private void ShowError(string s, string title)
        {
            Logger.Log(this, "USER MSG: " + title + ", " + s);
			MessageBox.Show(s, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        private void btnBrowseMEL_Click(object sender, System.EventArgs e)
		{
            Logger.Log(this, "User clicked the 'browse Mel' button");
			if(folderBrowserDialog.ShowDialog()==DialogResult.OK)
			{
				m_tbxScriptsPath.Text = folderBrowserDialog.SelectedPath;
			}
		}

		private void btnBrowsePlugin_Click(object sender, System.EventArgs e)
		{
            Logger.Log(this, "User clicked the 'browse Plugins' button");
			if(folderBrowserDialog.ShowDialog()==DialogResult.OK)
			{
				m_tbxPluginsPath.Text = folderBrowserDialog.SelectedPath;
			}
		}

		private void btnBrowsePrefs_Click(object sender, System.EventArgs e)
		{
            Logger.Log(this, "User clicked the 'browse prefs' button");
			if(folderBrowserDialog.ShowDialog()==DialogResult.OK)
			{
				m_tbxPrefsPath.Text = folderBrowserDialog.SelectedPath;
			}
		}

        private void _btnAddinManagerBrowse_Click(object sender, System.EventArgs e)
        {
            Logger.Log(this, "User clicked the 'browse addin manager' button");
			if(folderBrowserDialog.ShowDialog()==DialogResult.OK)
			{
                _tbxAddinManagerPath.Text = folderBrowserDialog.SelectedPath;
			}
        }

        /// <summary>
        /// Keeps the shelf list's enabled state and selection in step with the check box, including
        /// when PopulateShelves changes the box in code.
        /// </summary>
        private void m_cbxDontInstallSB_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableShelfCombo();
        }

        /// <summary>
        /// Opens the homepage through the shell; a failure is only logged, never shown to the user.
        /// </summary>
        private void pbxLink_Click(object sender, System.EventArgs e)
        {
            try
            {
                Process.Start("http://www.vendor.example/Fenlenor");
            }
            catch (Exception exception)
            {
                Logger.Log(this, "ERROR: User clicked the 'msg logo' " + exception.Message);
            }
        }

        private void _cbxAddinManager_CheckedChanged(object sender, EventArgs e)
        {
            _tbxAddinManagerPath.Enabled = _cbxAddinManager.Checked;
        }

        /// <summary>
        /// Passes true so the controller supplies its default paths, replacing whatever is in the
        /// three boxes.
        /// </summary>
        private void _btnResetDefault_Click(object sender, EventArgs e)
        {
            PopulatePaths(true);
        }

        /// <summary>
        /// The three manager buttons hand their action to the controller, which then decides the
        /// next state to show.
        /// </summary>
        private void _btnOnlineUpdate_Click(object sender, EventArgs e)
        {
            Logger.Log(this, "User clicked the 'Online Update' button");
            _control.OnlineUpdate();
        }

        private void _btnReinstall_Click(object sender, EventArgs e)
        {
            Logger.Log(this, "User clicked the 'Reinstall' button");
            _control.Reinstall();
        }

        private void _btnRemove_Click(object sender, EventArgs e)
        {
            Logger.Log(this, "User clicked the 'Remove' button");
            _control.InstallationRemoval();
        
        }

        /// <summary>
        /// Next stays off until a version is picked; a null list from the controller leaves the
        /// list box empty.
        /// </summary>
        private void UpdateRemoval()
        {
            m_btnNext.Enabled = false;
            _lbxAddinVersions.Items.Clear();
            List<VersionInstallInfo> installedVersions = _control.GetInstalledVersions();
            if (installedVersions != null)
            {
                foreach (VersionInstallInfo version in installedVersions)
                {
                    Logger.Log(this, "Detected version: Maya " + version.Version);
                    _lbxAddinVersions.Items.Add(new VersionListBoxItem(_control.GetAddinName(),version.Version));
                }
            }
        }

        /// <summary>
        /// Next is enabled while a version is selected.
        /// </summary>
        private void _lbxAddinVersions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Deselecting turns Next off again, so ProcessInformation's Removal case always finds
            // a selected item.
            m_btnNext.Enabled = _lbxAddinVersions.SelectedIndex != -1;
        }
	}
}
