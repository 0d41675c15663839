/*
 * Runs the optional wizard step where the strategy's expressions are edited, wiring the project
 * model, a step view and the host area that displays it. The constructor subscribes to the
 * project's expression changing event and to the view's data-changed and invalid-data events.
 * Those handlers reset the validity flag and pass the news on to the wizard through
 * OnStepDataChanged or NeedValidation. Entry needs a platform adapter and a non-empty, valid
 * timeframe list. When an expression is about to be removed, the step scans the project's
 * activation points and warns only if one of their conditions depends on that expression.
 */
using System;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Utils;
using Zalsatix.StrategyWizard.Properties;

namespace Zalsatix.StrategyWizard.Controllers
{
    class ExpressionsStepController : IWizardStep, IController
    {
        #region Model

        IStrategyProject mProject;

        #endregion

        #region View

        IExpressionsStepView mView;
        IChildViewPlacement mPlacement;

        #endregion

        #region Constructor

        string mStepID;
        string mTitle;

        public ExpressionsStepController( IStrategyProject projectData, IExpressionsStepView view, string sStepID, string sTitle, IChildViewPlacement placement )
        {
            mProject = projectData;
            mView = view;
            mPlacement = placement;
            mStepID = sStepID;
            mTitle = sTitle;
            mProject.OnExpressionsChanging += new EventHandler<OnProjectDataChangingEventArgs<IExpressionDefinition>>( mProject_OnExpressionsChanging );
            mView.OnDataChanged += new EventHandler( mView_OnDataChanged );
            mView.OnInvalidData += new EventHandler( mView_OnInvalidData );
        }

        #endregion

        #region Event Handlers

        void mView_OnInvalidData( object sender, EventArgs e )
        {
            // Forces the step invalid and asks the wizard to re-check, forwarding the view's event
            // args.
            mIsValidCache = false;
            if( NeedValidation != null )
                NeedValidation( this, e );
        }

        #endregion

        #region Events

        public event EventHandler OnStepDataChanged;
        public event EventHandler NeedValidation;

        #endregion Events

        #region IWizardStep Members

        /// <summary>
        /// Null means unknown. It is set false on invalid view data, null on activation and on data
        /// changes, and otherwise holds the last IsValid result.
        /// </summary>
        bool? mIsValidCache = null;
        public bool IsValid()
        {
            // There is no count check, so an empty expression list is valid when the model and
            // view report no errors. This fits the step being optional.
            mIsValidCache = mProject.Expressions.Validate() && !mView.HasErrors();
            return mIsValidCache.Value;
        }

        public bool HasData()
        {
            return mProject.Expressions.Count > 0;
        }

        public string StepID
        {
            get { return mStepID; }
        }

        public string Title
        {
            get { return mTitle; }
        }

        public bool IsAllowed()
        {
            // Timeframes are validated only after an adapter is found and the list is non-empty.
            return WizardUtils.GetPlatformAdapter( mProject ) != null && mProject.Timeframes.Count > 0 && mProject.Timeframes.Validate();
        }

        public bool IsOptional()
        {
            return true;
        }

        public bool IsInterruptable()
        {
            return true;
        }

        public void Activate()
        {
            mPlacement.PlaceChildView(mView);
            mView.ShowView();
            // Clears the validity flag after showing the view, so the next check starts from
            // unknown.
            mIsValidCache = null;
        }

        public void Deactivate()
        {
            mView.HideView();
            // The view is removed only while it is still the placed child, so another step's view
            // is not taken down.
            if (mPlacement.ChildView == mView)
                mPlacement.RemoveChildView();
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Deactivate();
            mPlacement = null;
        }

        #endregion

        #region Event handlers

        void mProject_OnExpressionsChanging( object sender, OnProjectDataChangingEventArgs<IExpressionDefinition> e )
        {
            // The warning appears only for a removal whose expression some activation point
            // depends on. If the user declines, the removal is cancelled. Removing an unreferenced
            // expression, or making any other change, just clears the validity flag.
            if( e.ChangeKind == ProjectDataChangeKinds.Removing && HasActivationPointsWithExpression(e.ChangedObject) 
                 && !DialogService.ShowDialog( Properties.Resources.STR_EXPRESSION_REMOVE_WARNING, DialogService.DialogTypes.Warning ) )
                 e.Cancel = true;
            else
                mIsValidCache = null;
        }

        void mView_OnDataChanged( object sender, EventArgs e )
        {
            mIsValidCache = null;
            if( OnStepDataChanged != null )
                OnStepDataChanged( this, EventArgs.Empty );
        }

        #endregion

        #region Data Transfer between Model and View

        void UpdateViewFromModel()
        {

        }

        void UpdateModelFromView()
        {

        }

        #endregion

        /// <summary>
        /// Returns true at the first activation point whose condition lists this expression's ID
        /// among its dependencies. It returns false when no point does, including when there are no
        /// activation points.
        /// </summary>
        private bool HasActivationPointsWithExpression( IExpressionDefinition inDef )
        {
            foreach( IActivationPointDefinition def in mProject.ActivationPoints )
            {
                // A dependency is matched by the expression's ID, and a non-null lookup result
                // counts as a use.
                if( def.Condition.Dependencies.GetByModelEntityID( inDef.ID ) != null )
                    return true;
            }
            return false;
        }
    }

}
