using System;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Properties;

namespace Zalsatix.StrategyWizard.Controllers
{
	internal class GeneralStepController : IWizardStep, IController, IDisposable
	{
		#region declaration

		// data members
		private IStrategyProject mProject;
		private IGeneralStepView mView;
		private IChildViewPlacement mPlacement;
		/// <summary>
		/// Set while Activate copies the model into the view, so view change events raised by that
		/// copy are not written back to the model.
		/// </summary>
		private bool mIsActivation;

		//events dellegates
		public event EventHandler OnStepDataChanged;
		public event EventHandler NeedValidation;

		// caches
		private bool? mIsValidCache = null;

		// wizard step data members
		private string mStepID;
		private string mTitle;

		/// <summary>
		/// Project Properties list.
		/// This list is accumulated in order ro speed up loop (see below)
		/// </summary>
		private static ProjectProperties[] msProjectPropertiesList =
		{
			ProjectProperties.Author,
			ProjectProperties.Copyright,
			ProjectProperties.Description
		};

		#endregion

		#region constructor

		public GeneralStepController(IStrategyProject projectData, IGeneralStepView view, string sStepID, string sTitle, IChildViewPlacement placement)
		{
			mProject = projectData;
			mView = view;
			mPlacement = placement;

			mStepID = sStepID;
			mTitle = sTitle;

			// subscribe to events
			mProject.OnTargetPlatformChanging += new EventHandler<OnProjectDataChangingEventArgs<string>>(mProject_OnTargetPlatformChanging);
			mView.OnDataChanged += new EventHandler(mView_OnDataChanged);
		}

		#endregion

		#region IWizardStep methods implementation

		/// <summary>
		/// IWizardStep use
		/// </summary>
		public bool IsValid()
		{
			// return cache, if any
			if (mIsValidCache.HasValue)
				return mIsValidCache.Value;

			// validate
			mIsValidCache = mProject.Validate();

			// return the result
			return mIsValidCache.Value;
		}

		/// <summary>
		/// IWizardStep use
		/// </summary>
		public bool HasData()
		{
			// The step counts as having data once either the name or the target platform is set.
			return !string.IsNullOrEmpty(mProject.Name) || !string.IsNullOrEmpty(mProject.TargetPlatformID);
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
			return true;
		}

		public bool IsOptional()
		{
			return false;
		}

		/// <summary>
		/// IWizardStep use
		/// </summary>
		public bool IsInterruptable()
		{
			return true;
		}

		public void Activate()
		{
			mIsActivation = true;
			try
			{
				mPlacement.PlaceChildView(mView);
				UpdateViewFromModel();
			}
			finally
			{
				mIsActivation = false;
			}
		}

		public void Deactivate()
		{
			// Only removes the view if it is still the one placed, so another step's view is never
			// taken down.
			if (mPlacement.ChildView == mView)
				mPlacement.RemoveChildView();
		}

		public void Dispose()
		{
			this.Deactivate();
			mPlacement = null;
			mProject.OnTargetPlatformChanging -= new EventHandler<OnProjectDataChangingEventArgs<string>>(mProject_OnTargetPlatformChanging);
		}

		#endregion

		#region private members

		/// <summary>
		/// Handles the change in Target Platform ID.
		/// Check if an exist Target Platform ID has been changed. If so then warn user that chages of platform restart strategy creation
		/// </summary>
		private void mProject_OnTargetPlatformChanging(object sender, OnProjectDataChangingEventArgs<string> e)
		{
			// Changing an already chosen platform needs the user's confirmation; cancelling the
			// event keeps the old platform and leaves the cache untouched. The first choice, from
			// a blank platform, needs no warning.
			if (!string.IsNullOrEmpty(mProject.TargetPlatformID) && !DialogService.ShowDialog(Resources.STR_PLATFORM_CHANGE_WARNING, DialogService.DialogTypes.Warning)) // is not a blank?
			{
				e.Cancel = true;
				return;
			}
			mIsValidCache = null;
		}

		/// <summary>
		/// Handles the event randed by IView wgen input data is altered
		/// </summary>
		private void mView_OnDataChanged(object sender, EventArgs e)
		{
			// Changes raised while the view is being filled from the model would otherwise write
			// the same values back and fire OnStepDataChanged during activation.
			if (mIsActivation) // input event while wizard activation ?
				return;

			UpdateModelFromView();

			if (OnStepDataChanged != null)
				OnStepDataChanged(this, EventArgs.Empty);
		}

		private void UpdateViewFromModel()
		{
			mView.StrategyName = mProject.Name;
			mView.PlatformID = mProject.TargetPlatformID;

			// loop thru the project properties list and show the substitute the view placeholder with the appropriate properties
			foreach (ProjectProperties projectProperty in msProjectPropertiesList)
				mView.SetProjectProperty(projectProperty, mProject.Properties.GetByID(projectProperty).Value);
		}

		private void UpdateModelFromView()
		{
			mProject.Name = mView.StrategyName;
			mProject.TargetPlatformID = mView.PlatformID;
			// A vetoed platform change keeps the old platform, so the view shows it again.
			if (mProject.TargetPlatformID != mView.PlatformID)
				mView.PlatformID = mProject.TargetPlatformID;

			// loop thru the project properties list and show the substitute the view placeholder with the appropriate properties
			foreach (ProjectProperties projectProperty in msProjectPropertiesList)
				mProject.Properties.GetByID(projectProperty).Value = mView.GetProjectProperty(projectProperty);

			mIsValidCache = null;
		}
		#endregion
	}
}
