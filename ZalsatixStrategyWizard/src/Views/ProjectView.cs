/*
 * Lays out the project window as three ChildViewPlacement areas that the controller fills with
 * child views: the steps panel, the workspace and a navigation area inside the bottom panel. Four
 * buttons are bound to ProjectViewCommands. A button click goes from the ViewCommandsManager to
 * CommandHandler and out through OnCommand. Unlike the main window, this view exposes its command
 * manager, so the controller can change command states directly. ShowView and HideView only toggle
 * visibility.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Services;

namespace Zalsatix.StrategyWizard.Views
{
    /// <summary>
    /// Project window: the steps panel on the left, the current step in the workspace and the
    /// Previous, Next, Finish and Cancel buttons at the bottom.
    /// </summary>
    internal class ProjectView : UserControl, IProjectView
    {
        /// <summary>
        /// Without a subscriber, button clicks are dropped.
        /// </summary>
        public event EventHandler<ViewCommandEventArgs<ProjectViewCommands>> OnCommand;

        private ViewCommandsManager<ProjectViewCommands> mCommandManager;
        private ChildViewPlacement mWorkspacePlacement;
        private ChildViewPlacement mStepsPanelPlacement;
        private ChildViewPlacement mNavigationPanelPlacement;

        public ProjectView()
        {
            InitializeComponent();

            mWorkspacePlacement = new ChildViewPlacement(pnlWorkspace);
            mStepsPanelPlacement = new ChildViewPlacement(pnlSteps);
            mNavigationPanelPlacement = new ChildViewPlacement(pnlNavigation);

            // Every command the controller sets up must be added here, and each button is bound to
            // its command; the handler passes the command on through OnCommand.
            mCommandManager = new ViewCommandsManager<ProjectViewCommands>();
            mCommandManager.AddCommand(ProjectViewCommands.Finish, CommandHandler);
            mCommandManager.AddCommand(ProjectViewCommands.Cancel, CommandHandler);
            mCommandManager.AddCommand(ProjectViewCommands.GoNextStep, CommandHandler);
            mCommandManager.AddCommand(ProjectViewCommands.GoPreviousStep, CommandHandler);
            mCommandManager.AssociateControlWithCommand(ProjectViewCommands.Finish, btnFinish);
            mCommandManager.AssociateControlWithCommand(ProjectViewCommands.Cancel, btnCancel);
            mCommandManager.AssociateControlWithCommand(ProjectViewCommands.GoNextStep, btnNext);
            mCommandManager.AssociateControlWithCommand(ProjectViewCommands.GoPreviousStep, btnPrevious);
        }

        private void CommandHandler(object sender, CommandEventHandlerEventArgs<ProjectViewCommands> evArgs)
        {
            if (OnCommand != null)
            {
                OnCommand(this, new ViewCommandEventArgs<ProjectViewCommands>(evArgs.Command, null));
            }
        }

        #region IProjectView Members

        public IChildViewPlacement WorkspacePlacement
        {
            get { return mWorkspacePlacement; }
        }

        public IChildViewPlacement StepsPanelPlacement
        {
            get { return mStepsPanelPlacement; }
        }

        public IChildViewPlacement NavigationPanelPlacement
        {
            get { return mNavigationPanelPlacement; }
        }

        /// <summary>
        /// The controller uses this to enable or disable the buttons. The manager stays owned by
        /// this view and is disposed with it.
        /// </summary>
        public ViewCommandsManager<ProjectViewCommands> CommandManager
        {
            get { return mCommandManager; }
        }

        #endregion

        #region IView Members

        public Control ViewControl
        {
            get { return this; }
        }

        public void ShowView()
        {
            Visible = true;
        }

        public void HideView()
        {
            Visible = false;
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Releases the command manager this view created.
                mCommandManager.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlWorkspace = new System.Windows.Forms.Panel();
            this.pnlSteps = new System.Windows.Forms.Panel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlNavigation = new System.Windows.Forms.Panel();
            this.btnPrevious = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnFinish = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlWorkspace
            // 
            this.pnlWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWorkspace.Name = "pnlWorkspace";
            this.pnlWorkspace.Padding = new System.Windows.Forms.Padding(6);
            // 
            // pnlSteps
            // 
            this.pnlSteps.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnlSteps.Name = "pnlSteps";
            this.pnlSteps.Width = 200;
            // 
            // pnlNavigation
            // 
            this.pnlNavigation.Location = new System.Drawing.Point(0, 0);
            this.pnlNavigation.Name = "pnlNavigation";
            this.pnlNavigation.Size = new System.Drawing.Size(200, 40);
            // 
            // btnPrevious
            // 
            this.btnPrevious.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnPrevious.Location = new System.Drawing.Point(354, 8);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(90, 25);
            this.btnPrevious.TabIndex = 0;
            this.btnPrevious.Text = "< &Previous";
            // 
            // btnNext
            // 
            this.btnNext.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnNext.Location = new System.Drawing.Point(450, 8);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(90, 25);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "&Next >";
            // 
            // btnFinish
            // 
            this.btnFinish.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnFinish.Location = new System.Drawing.Point(556, 8);
            this.btnFinish.Name = "btnFinish";
            this.btnFinish.Size = new System.Drawing.Size(90, 25);
            this.btnFinish.TabIndex = 2;
            this.btnFinish.Text = "&Finish";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.Location = new System.Drawing.Point(652, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "&Cancel";
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.pnlNavigation);
            this.pnlBottom.Controls.Add(this.btnPrevious);
            this.pnlBottom.Controls.Add(this.btnNext);
            this.pnlBottom.Controls.Add(this.btnFinish);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(750, 40);
            // 
            // ProjectView
            // 
            this.Controls.Add(this.pnlWorkspace);
            this.Controls.Add(this.pnlSteps);
            this.Controls.Add(this.pnlBottom);
            this.Name = "ProjectView";
            this.Size = new System.Drawing.Size(750, 500);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Controls

        /// <summary>
        /// Docked Fill and added to Controls first, so it takes the space left over by the steps
        /// panel and the bottom panel.
        /// </summary>
        private System.Windows.Forms.Panel pnlWorkspace;
        private System.Windows.Forms.Panel pnlSteps;
        private System.Windows.Forms.Panel pnlBottom;
        /// <summary>
        /// Sits at the left of the bottom panel, as wide as the steps panel, while the buttons are
        /// anchored to the right.
        /// </summary>
        private System.Windows.Forms.Panel pnlNavigation;
        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnFinish;
        private System.Windows.Forms.Button btnCancel;

        #endregion
    }
}
