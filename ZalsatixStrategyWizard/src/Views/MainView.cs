/*
 * Hosts the main window: a menu whose items are bound through a ViewCommandsManager to the
 * MainViewCommands values, and a panel filling the rest, wrapped in a ChildViewPlacement, where
 * the controller places the project window. A menu click reaches CommandHandler, which passes it
 * through RaiseCommand to the OnCommand event, so the view only reports commands and the
 * controller decides what they do. A close from the title bar is cancelled and turned into a
 * deferred Exit command. The mExiting flag lets the Close that the controller issues while
 * handling Exit go through. SaveAs starts disabled until SetCommandState enables it.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Services;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Main window: a menu with the MainViewCommands and a workspace that holds the project window.
    /// </summary>
    internal class MainView : Form, IMainView
    {
        /// <summary>
        /// Raised once per command. With no subscriber, commands are dropped and a title-bar close
        /// is not intercepted.
        /// </summary>
        public event EventHandler<ViewCommandEventArgs<MainViewCommands>> OnCommand;

        private ViewCommandsManager<MainViewCommands> mCommandManager;
        private ChildViewPlacement mWorkspacePlacement;
        /// <summary>
        /// True while the Exit command is handled, so the Close it causes is let through.
        /// </summary>
        private bool mExiting;

        public MainView()
        {
            InitializeComponent();

            mWorkspacePlacement = new ChildViewPlacement(pnlWorkspace);

            mCommandManager = new ViewCommandsManager<MainViewCommands>();
            // Every enum value is registered with the same handler, so a new MainViewCommands
            // value is routed without changes here. Only the values below also get a menu item.
            foreach (MainViewCommands cmd in Enum.GetValues(typeof(MainViewCommands)))
            {
                mCommandManager.AddCommand(cmd, CommandHandler);
            }
            mCommandManager.AssociateControlWithCommand(MainViewCommands.New, mnuNew);
            mCommandManager.AssociateControlWithCommand(MainViewCommands.Open, mnuOpen);
            mCommandManager.AssociateControlWithCommand(MainViewCommands.SaveAs, mnuSaveAs);
            mCommandManager.AssociateControlWithCommand(MainViewCommands.Exit, mnuExit);
            mCommandManager.AssociateControlWithCommand(MainViewCommands.Options, mnuOptions);
            mCommandManager.AssociateControlWithCommand(MainViewCommands.About, mnuAbout);

            // Saving needs a project, which the controller enables once one is open.
            mCommandManager.SetupCommandState(MainViewCommands.SaveAs, ViewCommandStates.Disabled);
        }

        private void CommandHandler(object sender, CommandEventHandlerEventArgs<MainViewCommands> evArgs)
        {
            RaiseCommand(evArgs.Command);
        }

        private void RaiseCommand(MainViewCommands command)
        {
            if (OnCommand == null)
            {
                return;
            }
            // The previous value is saved and restored in finally rather than cleared, so a nested
            // call cannot reset the outer call's flag, and an exception from a handler cannot
            // leave the flag set.
            bool exiting = mExiting;
            // Once true, the flag stays true through nested calls. Exit sets it so that a Close
            // called from the Exit handler is not turned into another Exit.
            mExiting = mExiting || command == MainViewCommands.Exit;
            try
            {
                OnCommand(this, new ViewCommandEventArgs<MainViewCommands>(command, null));
            }
            finally
            {
                mExiting = exiting;
            }
        }

        /// <summary>
        /// Closing from the title bar is handled as the Exit command, so unsaved changes are asked
        /// about first; the controller closes the window when the user goes on.
        /// </summary>
        private void MainView_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Let the close go on while Exit is being handled, when no controller listens, or when
            // the close does not come from the user, such as a Windows shutdown or
            // Application.Exit.
            if (mExiting || OnCommand == null || e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            e.Cancel = true;
            // BeginInvoke runs Exit after this FormClosing handler returns, so the controller's
            // own Close happens outside this closing event rather than nested inside it.
            BeginInvoke(new MethodInvoker(delegate { RaiseCommand(MainViewCommands.Exit); }));
        }

        #region IMainView Members

        public void SetCommandState(MainViewCommands command, ViewCommandStates state)
        {
            mCommandManager.SetupCommandState(command, state);
        }

        public IChildViewPlacement WorkspacePlacement
        {
            get { return mWorkspacePlacement; }
        }

        #endregion

        #region IView Members

        public Control ViewControl
        {
            get { return this; }
        }

        public void ShowView()
        {
            Show();
        }

        public void HideView()
        {
            Hide();
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The command manager is owned by this view and released with it.
                mCommandManager.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mnuMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNew = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOptions = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlWorkspace = new System.Windows.Forms.Panel();
            this.mnuMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuFile,
                this.mnuTools,
                this.mnuHelp});
            this.mnuMain.Name = "mnuMain";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuNew,
                this.mnuOpen,
                this.mnuSaveAs,
                this.mnuSeparator,
                this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            // 
            // mnuNew
            // 
            this.mnuNew.Name = "mnuNew";
            this.mnuNew.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.N;
            this.mnuNew.Text = "&New";
            // 
            // mnuOpen
            // 
            this.mnuOpen.Name = "mnuOpen";
            this.mnuOpen.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O;
            this.mnuOpen.Text = "&Open...";
            // 
            // mnuSaveAs
            // 
            this.mnuSaveAs.Name = "mnuSaveAs";
            this.mnuSaveAs.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S;
            this.mnuSaveAs.Text = "Save &As...";
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Text = "E&xit";
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuOptions});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Text = "&Tools";
            // 
            // mnuOptions
            // 
            this.mnuOptions.Name = "mnuOptions";
            this.mnuOptions.Text = "&Options...";
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Text = "&Help";
            // 
            // mnuAbout
            // 
            this.mnuAbout.Name = "mnuAbout";
            this.mnuAbout.Text = "&About...";
            // 
            // pnlWorkspace
            // 
            this.pnlWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWorkspace.Name = "pnlWorkspace";
            // 
            // MainView
            // 
            this.ClientSize = new System.Drawing.Size(800, 560);
            this.Controls.Add(this.pnlWorkspace);
            this.Controls.Add(this.mnuMain);
            this.MainMenuStrip = this.mnuMain;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "MainView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FX Strategy Wizard";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainView_FormClosing);
            this.mnuMain.ResumeLayout(false);
            this.mnuMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region Controls

        private System.Windows.Forms.MenuStrip mnuMain;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuNew;
        private System.Windows.Forms.ToolStripMenuItem mnuOpen;
        private System.Windows.Forms.ToolStripMenuItem mnuSaveAs;
        private System.Windows.Forms.ToolStripSeparator mnuSeparator;
        private System.Windows.Forms.ToolStripMenuItem mnuExit;
        private System.Windows.Forms.ToolStripMenuItem mnuTools;
        private System.Windows.Forms.ToolStripMenuItem mnuOptions;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripMenuItem mnuAbout;
        private System.Windows.Forms.Panel pnlWorkspace;

        #endregion
    }
}
