/*
 * Shows a side panel of nine wizard step buttons, lets the user jump between steps, and marks the
 * current step in bold. A click raises OnCommand with GotoPage and the button's position in
 * mButtonsMap, so the subscriber decides what happens next. The selected index lives in
 * mSelectedStep and becomes visible only through the SelectedStep setter. Mouse enter and leave
 * add or drop an underline on top of the bold state. Fonts are changed by creating a new Font and
 * disposing the replaced one, unless the replaced one is the panel's own Font.
 */
namespace Zalsatix.StrategyWizard.Views
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Drawing;
    using System.Windows.Forms;

    using FXSWCore;
    using NLog;

    using Zalsatix.StrategyWizard.Interfaces;
    using Zalsatix.StrategyWizard.Utils;

	internal class StepPanelView : UserControl, IStepPanelView
	{
		#region Members

		public event EventHandler<ViewCommandEventArgs<StepPanelViewCommands>> OnCommand;

        /// <summary>
        /// Maps each step index to its button and is filled once in the constructor; every
        /// index-based member reads this list.
        /// </summary>
        private List<Button> mButtonsMap;

        /// <summary>
        /// Owns errProvider, which is created with this container, so Dispose releases both.
        /// </summary>
        private System.ComponentModel.IContainer components;

		#endregion

        public StepPanelView()
			: base()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			this.InitializeComponent();

            // The list order defines the step indices used by SelectedStep, EnableStep,
            // SetStepError and the GotoPage command. It differs from the order the buttons are
            // added to the panel, so reordering this list renumbers the steps.
            mButtonsMap = new List<Button>();
            mButtonsMap.Add(btnGeneral);
            mButtonsMap.Add(btnInstruments);
            mButtonsMap.Add(btnTimeframes);
            mButtonsMap.Add(btnDatasources);
            mButtonsMap.Add(btnCustomParameters);
            mButtonsMap.Add(btnIndicators);
            mButtonsMap.Add(btnEvaluatedExpressions);
            mButtonsMap.Add(btnActivationPoints);
            mButtonsMap.Add(btnCodeGeneration);

            // -1 means no step is selected yet. ShowView skips restyling while it stays -1.
            mSelectedStep = -1;
		}

        private int mSelectedStep;
        public int SelectedStep
        {
            get
            {
                return mSelectedStep;
            }
            set
            {
                // Any value outside 0..8, including -1, leaves every button in the regular font.
                int i = 0;
                // i tracks the list position so it can be compared with value, and the old font is
                // captured first so it can be released after the swap.
                foreach (Button btn in mButtonsMap)
                {
                    Font fnt = btn.Font;
                    if (i == value)
                    {
                        // Built from the panel's Font rather than the button's current font, so
                        // any hover underline is lost; for example, SelectedStep = 3 bolds
                        // btnDatasources.
                        btn.Font = new System.Drawing.Font(Font, FontStyle.Bold);
                    }
                    else
                    {
                        // Non-selected buttons share the panel's Font object itself, which is why
                        // the disposal check compares against Font.
                        btn.Font = Font;
                    }
                    // Only the fonts made for the buttons are released, never the panel's own.
                    if (fnt != Font)
                        fnt.Dispose();
                    i++;
                }

                // Stored after restyling; the getter returns the last assigned value, including an
                // out-of-range one.
                mSelectedStep = value;
            }
        }

        /// <summary>
        /// The index follows mButtonsMap order. A value outside 0..8 throws from the list indexer.
        /// </summary>
        public void EnableStep(int iStepIndex, bool Enabled)
        {
            mButtonsMap[iStepIndex].Enabled = Enabled;
        }

        public void SetStepError(int iStepIndex, string sErrorDescription)
        {
            // The error icon is attached to the step's button, and the same index range as
            // EnableStep applies.
            CommonUtils.SetErrorProvider(errProvider, mButtonsMap[iStepIndex], sErrorDescription);
        }

        #region IView Members

        public Control ViewControl
        {
            get { return this; }
        }

        public void ShowView()
        {
            Visible = true;
            // Reapplies the bold font to the stored step each time the panel is shown.
            if (mSelectedStep > -1)
                SelectedStep = mSelectedStep;
        }

        public void HideView()
        {
            Visible = false;
        }

        #endregion

        #region Handlers

        /// <summary>
        /// A click only records the step. Bolding happens when SelectedStep is next assigned, for
        /// example through ShowView.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs evArgs)
        {
            // The index of the sender in mButtonsMap becomes the page index sent with GotoPage.
            int index = mButtonsMap.IndexOf((Button)sender);
            mSelectedStep = index;
            // With no subscriber, a click only records the step.
            if (OnCommand != null)
                OnCommand(this, new ViewCommandEventArgs<StepPanelViewCommands>(StepPanelViewCommands.GotoPage, index));
        }

        #endregion

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepPanelView));
            this.gbxInputData = new System.Windows.Forms.GroupBox();
            this.btnInstruments = new System.Windows.Forms.Button();
            this.btnTimeframes = new System.Windows.Forms.Button();
            this.btnDatasources = new System.Windows.Forms.Button();
            this.btnCustomParameters = new System.Windows.Forms.Button();
            this.btnIndicators = new System.Windows.Forms.Button();
            this.gbxLogic = new System.Windows.Forms.GroupBox();
            this.btnEvaluatedExpressions = new System.Windows.Forms.Button();
            this.btnActivationPoints = new System.Windows.Forms.Button();
            this.btnCodeGeneration = new System.Windows.Forms.Button();
            this.btnGeneral = new System.Windows.Forms.Button();
            this.errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.gbxInputData.SuspendLayout();
            this.gbxLogic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // gbxInputData
            // 
            resources.ApplyResources(this.gbxInputData, "gbxInputData");
            this.gbxInputData.Controls.Add(this.btnInstruments);
            this.gbxInputData.Controls.Add(this.btnTimeframes);
            this.gbxInputData.Controls.Add(this.btnDatasources);
            this.gbxInputData.Controls.Add(this.btnCustomParameters);
            this.gbxInputData.Controls.Add(this.btnIndicators);
            this.gbxInputData.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gbxInputData.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gbxInputData.Name = "gbxInputData";
            this.gbxInputData.TabStop = false;
            // 
            // btnInstruments
            // 
            resources.ApplyResources(this.btnInstruments, "btnInstruments");
            this.btnInstruments.FlatAppearance.BorderSize = 0;
            this.btnInstruments.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnInstruments.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnInstruments.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnInstruments.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnInstruments.Name = "btnInstruments";
            this.btnInstruments.UseVisualStyleBackColor = true;
            this.btnInstruments.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.btnInstruments.Click += new System.EventHandler(this.OnButtonClick);
            this.btnInstruments.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            // 
            // btnTimeframes
            // 
            resources.ApplyResources(this.btnTimeframes, "btnTimeframes");
            this.btnTimeframes.FlatAppearance.BorderSize = 0;
            this.btnTimeframes.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnTimeframes.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnTimeframes.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnTimeframes.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnTimeframes.Name = "btnTimeframes";
            this.btnTimeframes.UseVisualStyleBackColor = true;
            this.btnTimeframes.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.btnTimeframes.Click += new System.EventHandler(this.OnButtonClick);
            this.btnTimeframes.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            // 
            // btnDatasources
            // 
            resources.ApplyResources(this.btnDatasources, "btnDatasources");
            this.btnDatasources.FlatAppearance.BorderSize = 0;
            this.btnDatasources.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnDatasources.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnDatasources.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnDatasources.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnDatasources.Name = "btnDatasources";
            this.btnDatasources.UseVisualStyleBackColor = true;
            this.btnDatasources.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.btnDatasources.Click += new System.EventHandler(this.OnButtonClick);
            this.btnDatasources.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            // 
            // btnCustomParameters
            // 
            resources.ApplyResources(this.btnCustomParameters, "btnCustomParameters");
            this.btnCustomParameters.FlatAppearance.BorderSize = 0;
            this.btnCustomParameters.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnCustomParameters.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnCustomParameters.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnCustomParameters.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnCustomParameters.Name = "btnCustomParameters";
            this.btnCustomParameters.UseVisualStyleBackColor = true;
            this.btnCustomParameters.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.btnCustomParameters.Click += new System.EventHandler(this.OnButtonClick);
            this.btnCustomParameters.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            // 
            // btnIndicators
            // 
            resources.ApplyResources(this.btnIndicators, "btnIndicators");
            this.btnIndicators.FlatAppearance.BorderSize = 0;
            this.btnIndicators.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnIndicators.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnIndicators.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnIndicators.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnIndicators.Name = "btnIndicators";
            this.btnIndicators.UseVisualStyleBackColor = true;
            this.btnIndicators.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.btnIndicators.Click += new System.EventHandler(this.OnButtonClick);
            this.btnIndicators.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            // 
            // gbxLogic
            // 
            resources.ApplyResources(this.gbxLogic, "gbxLogic");
            this.gbxLogic.Controls.Add(this.btnEvaluatedExpressions);
            this.gbxLogic.Controls.Add(this.btnActivationPoints);
            this.gbxLogic.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gbxLogic.ForeColor = System.Drawing.SystemColors.ControlText;
            this.gbxLogic.Name = "gbxLogic";
            this.gbxLogic.TabStop = false;
            // 
            // btnEvaluatedExpressions
            // 
            resources.ApplyResources(this.btnEvaluatedExpressions, "btnEvaluatedExpressions");
            this.btnEvaluatedExpressions.FlatAppearance.BorderSize = 0;
            this.btnEvaluatedExpressions.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnEvaluatedExpressions.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnEvaluatedExpressions.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnEvaluatedExpressions.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnEvaluatedExpressions.Name = "btnEvaluatedExpressions";
            this.btnEvaluatedExpressions.UseVisualStyleBackColor = true;
            this.btnEvaluatedExpressions.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.btnEvaluatedExpressions.Click += new System.EventHandler(this.OnButtonClick);
            this.btnEvaluatedExpressions.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            // 
            // btnActivationPoints
            // 
            resources.ApplyResources(this.btnActivationPoints, "btnActivationPoints");
            this.btnActivationPoints.FlatAppearance.BorderSize = 0;
            this.btnActivationPoints.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnActivationPoints.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnActivationPoints.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnActivationPoints.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnActivationPoints.Name = "btnActivationPoints";
            this.btnActivationPoints.UseVisualStyleBackColor = true;
            this.btnActivationPoints.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.btnActivationPoints.Click += new System.EventHandler(this.OnButtonClick);
            this.btnActivationPoints.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            // 
            // btnCodeGeneration
            // 
            resources.ApplyResources(this.btnCodeGeneration, "btnCodeGeneration");
            this.btnCodeGeneration.FlatAppearance.BorderSize = 0;
            this.btnCodeGeneration.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnCodeGeneration.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnCodeGeneration.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnCodeGeneration.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnCodeGeneration.Name = "btnCodeGeneration";
            this.btnCodeGeneration.UseVisualStyleBackColor = true;
            this.btnCodeGeneration.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.btnCodeGeneration.Click += new System.EventHandler(this.OnButtonClick);
            this.btnCodeGeneration.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            // 
            // btnGeneral
            // 
            resources.ApplyResources(this.btnGeneral, "btnGeneral");
            this.btnGeneral.FlatAppearance.BorderSize = 0;
            this.btnGeneral.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnGeneral.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlLightLight;
            this.btnGeneral.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnGeneral.ForeColor = System.Drawing.SystemColors.MenuHighlight;
            this.btnGeneral.Name = "btnGeneral";
            this.btnGeneral.UseVisualStyleBackColor = true;
            this.btnGeneral.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.btnGeneral.Click += new System.EventHandler(this.OnButtonClick);
            this.btnGeneral.MouseEnter += new System.EventHandler(this.OnMouseEnter);
            // 
            // errProvider
            // 
            this.errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errProvider.ContainerControl = this;
            resources.ApplyResources(this.errProvider, "errProvider");
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnGeneral);
            this.Controls.Add(this.gbxInputData);
            this.Controls.Add(this.gbxLogic);
            this.Controls.Add(this.btnCodeGeneration);
            this.MinimumSize = new System.Drawing.Size(190, 322);
            this.Name = "StepPanelView";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.StepPanelView_Paint);
            this.gbxInputData.ResumeLayout(false);
            this.gbxLogic.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errProvider)).EndInit();
            this.ResumeLayout(false);

		}

        #region Controls

        private System.Windows.Forms.GroupBox gbxInputData;
        private System.Windows.Forms.Button btnInstruments;
        private System.Windows.Forms.Button btnTimeframes;
        private System.Windows.Forms.Button btnDatasources;
        private System.Windows.Forms.Button btnCustomParameters;
        private System.Windows.Forms.Button btnIndicators;
        private System.Windows.Forms.GroupBox gbxLogic;
        private System.Windows.Forms.Button btnEvaluatedExpressions;
        private System.Windows.Forms.Button btnActivationPoints;
        private System.Windows.Forms.Button btnCodeGeneration;
        private System.Windows.Forms.Button btnGeneral;
        /// <summary>
        /// Set to NeverBlink and bound to this control, so error icons appear without blinking.
        /// </summary>
        private ErrorProvider errProvider;

        #endregion

        private void StepPanelView_Paint(object sender, PaintEventArgs e)
        {
            Pen panelPen = new Pen(SystemColors.InactiveBorder);

            // Clears the whole client area to BackColor, then draws the border line.
            Graphics g = CreateGraphics();
            // At the 190 by 322 minimum size, the line runs at x = 189 from y = 1 to y = 321,
            // since ClientRectangle starts at 0,0.
            g.Clear(BackColor);
            // Draws a one-pixel vertical line along the right edge as the panel's border.
            g.DrawLine(panelPen, new Point(ClientRectangle.Width - 1, ClientRectangle.Y + 1),
                new Point(ClientRectangle.Width - 1, ClientRectangle.Height - 1));
            // Both the Graphics and the pen are created in this handler, so both are released
            // before it returns.
            g.Dispose();
            panelPen.Dispose();
        }

        /// <summary>
        /// Drops the hover underline but keeps bold, so the selected step stays highlighted.
        /// </summary>
        private void OnMouseLeave(object sender, EventArgs e)
        {
            if (sender is Button)
            {
                // new Font(fnt, style) keeps fnt's family and size; passing only Bold or Regular
                // strips the Underline.
                Font fnt = ((Button)sender).Font;

                ((Button)sender).Font = new Font(fnt, fnt.Bold ? FontStyle.Bold : FontStyle.Regular);
                // The panel's own font is shared by the buttons and stays; fonts made here go.
                if (fnt != Font)
                    fnt.Dispose();
            }
        }

        /// <summary>
        /// Adds an underline while keeping any bold already set by SelectedStep.
        /// </summary>
        private void OnMouseEnter(object sender, EventArgs e)
        {
            if (sender is Button)
            {
                // A bold selected button becomes Bold with Underline and returns to Bold on leave;
                // a regular button goes from Regular to Regular with Underline and back.
                Font fnt = ((Button)sender).Font;

                ((Button)sender).Font = new Font(fnt, fnt.Bold ? FontStyle.Bold | FontStyle.Underline : FontStyle.Regular | FontStyle.Underline);
                // The replaced font is released unless it is the panel's shared Font, as in
                // OnMouseLeave.
                if (fnt != Font)
                    fnt.Dispose();
            }
        }

    }
}
