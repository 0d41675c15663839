using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Services;
using Zalsatix.StrategyWizard.Views;
using Zalsatix.StrategyWizard.Dialogs;
using Zalsatix.StrategyWizard.Properties;
using Zalsatix.StrategyWizard.FXSWCore;

namespace Zalsatix.StrategyWizard.Controllers
{
  /// <summary>
  /// Controller of the main view
  /// </summary>
  class MainController : IController, IDisposable
  {
    /// <summary>
    /// Initalizes controller ansd put it into it's singleton pattern.
    /// </summary>
    /// <param name="view"></param>
    public static void Initialize(IMainView view)
    {
      // Each call replaces the singleton and subscribes a new controller to the view's OnCommand.
      msInstance = new MainController(view);
    }
    /// <summary>
    /// Returns the MainController instance. <see cref="Initialize(IMainView)"/> should be called before accessing to this property.
    /// </summary>
    public static MainController Instance
    {
      get { return msInstance; }
    }


    private AboutBoxDialog mAboutDlg;
    /// <summary>
    /// Singleton instance of the MainController
    /// </summary>
    private static MainController msInstance;
    /// <summary>
    /// Dialog to save project in the file.
    /// </summary>
    private SaveFileDialog mSaveDlg;
    /// <summary>
    /// Dialog to open project from file.
    /// </summary>
    private OpenFileDialog mOpenDlg;
    /// <summary>
    /// The main view
    /// </summary>
    private IMainView mView;
    /// <summary>
    /// Associated strategy wizard
    /// </summary>
    private IStrategyWizard mStrategyWizard;
    /// <summary>
    /// Project controller
    /// </summary>
    private ProjectController mProjectController;
    /// <summary>
    /// Private constructor.
    /// </summary>
    /// <param name="view">View instance</param>
    private MainController(IMainView view)
    {
      mStrategyWizard = StrategyWizard.FXSWCore.StrategyWizard.CreateStrategyWizard(System.Windows.Forms.Application.CurrentCulture);
      mProjectController = null;
      mView = view;
      mView.OnCommand += new EventHandler<ViewCommandEventArgs<MainViewCommands>>(mView_OnCommand);
      UserSettings us = UserSettings.Load();
      // The e-mail saved in user settings is copied into the wizard's EmailAddress option, so the
      // saved value is in place before any project is created.
      mStrategyWizard.UserOptions.GetByID(WizardOptions.EmailAddress).Value = us.Email;
    }

    public IWizardOptions UserOptions
    {
      get { return mStrategyWizard.UserOptions; }
    }

    public IPlatformAdapters AvailablePlatforms
    {
      get { return mStrategyWizard.AvailablePlatforms; }
    }



    #region UI event handling and event handlers
    /// <summary>
    /// Event handled for OnCommand of the mView.
    /// </summary>
    /// <param name="sender">ignored</param>
    /// <param name="e">View command event arguments: command id and command parameter (if any)</param>
    void mView_OnCommand(object sender, ViewCommandEventArgs<MainViewCommands> e)
    {
      // Any exception from a command is passed to ErrorHandlingService rather than escaping the UI
      // event.
      try
      {
        switch (e.Command)
        {
          case MainViewCommands.Exit:
            if (CheckSavingCurrentData())
              Deactivate();
            break;

          case MainViewCommands.New:
            if (CheckSavingCurrentData())
              NewProject();
            break;

          case MainViewCommands.Open:
            if (CheckSavingCurrentData())
              OpenProject();
            break;

          case MainViewCommands.SaveAs:
            // Saving needs an active project; without one the command is ignored.
            if (mProjectController != null)
              SaveProject();
            break;

          case MainViewCommands.Options:
            EditOptions();
            break;

          case MainViewCommands.About:
            // The about box is created once and reused on later About commands.
            if(mAboutDlg == null)
            {
              mAboutDlg = new AboutBoxDialog();
            }
            mAboutDlg.ShowDialog(); 
            break;
        }
      }
      catch(Exception ex)
      {
        ErrorHandlingService.Instance.HandleError(ex);
      }
    }
    #endregion

    #region Commands implementation.
    /// <summary>
    /// Activates the view of this controller and enter to a main "event loop".
    /// </summary>
    public void Activate()
    {
      // Application.Run is entered only when the view is a Form and no other form is open yet, so
      // a second call cannot start a nested message loop.
      if (mView is Form && Application.OpenForms.Count == 0)
      {
        ((Form)mView).Shown += new EventHandler(MainController_Shown);
        Application.Run((Form)mView);
        // Runs after the message loop ends, that is, after the main form has closed.
        HelpProcessController.Instance.Dispose();
      }
    }

    void MainController_Shown(object sender, EventArgs e)
    {
      // The new project starts when the welcome window is turned off, or when the user closes it
      // with OK.
      bool startNewProject = false;
      UserSettings us = UserSettings.Load();
      WelcomeDialog wd = new WelcomeDialog();
      wd.ShowNextTime = us.ShowWelcomeWindow;
      if (!us.ShowWelcomeWindow || wd.ShowDialog() == DialogResult.OK)
      {
        startNewProject = true;
      }
      try
      {
        // Settings are written only when the user changed the checkbox; a save failure is reported
        // but does not stop the new project from opening.
        if (us.ShowWelcomeWindow != wd.ShowNextTime)
        {
          us.ShowWelcomeWindow = wd.ShowNextTime;
          UserSettings.Save(us);
        }
      }
      catch(Exception ex)
      {
        ErrorHandlingService.Instance.HandleError(ex);
      }

      if (startNewProject)
      {
        NewProject();
      }
    }

    /// <summary>
    /// Closes the view
    /// </summary>
    public void Deactivate()
    {
      if (mView is Form)
      {
        ((Form)mView).Close();
      }
    }

    public void Dispose()
    {
    }

    public void NewProject()
    {
      IStrategyProject project = mStrategyWizard.NewProject();
      // ActivateProject replaces mProjectController, so the draft flag below applies to the new
      // project.
      ActivateProject(project, WizardMode.StraightFlow);
      mView.SetCommandState(MainViewCommands.SaveAs, ViewCommandStates.Enabled);
      mProjectController.IsProjectDraft = false;
    }

    public bool SaveProject()
    {
      if (!mProjectController.Project.Validate())
      {
        DialogService.ShowDialog(
            Resources.ERR_CANT_SAVE_PROJECT,
            DialogService.DialogTypes.Exclamation);
        return false;
      }
      if (mSaveDlg == null)
      {
        mSaveDlg = new SaveFileDialog();
        mSaveDlg.Filter = "FX Strategy Wizard Project|*.fxswproj";
        mSaveDlg.OverwritePrompt = true;
        mSaveDlg.ValidateNames = true;
        mSaveDlg.CheckPathExists = true;
        mSaveDlg.DefaultExt = "fxswproj";
      }
      // The suggested file name is built from the project name plus the default extension, e.g.
      // "Scalper" becomes "Scalper.fxswproj".
      mSaveDlg.FileName = String.Format("{0}.{1}", mProjectController.Project.Name, mSaveDlg.DefaultExt);
      if (mSaveDlg.ShowDialog() == DialogResult.OK)
      {
        string backupFileName = string.Empty;
        // When the target file already exists, a temporary copy is kept so a failed save can
        // restore the previous contents before the exception is rethrown; the copy is deleted
        // in every case.
        bool targetExists = File.Exists(mSaveDlg.FileName);
        if (targetExists)
        {
          backupFileName = Path.GetTempFileName();
          File.Copy(mSaveDlg.FileName, backupFileName, true);
        }
        try
        {
          if (mStrategyWizard.SaveProject(mProjectController.Project, mSaveDlg.FileName))
          {
            mProjectController.IsProjectDraft = false;
            return true;
          }
        }
        catch (Exception)
        {
          if (targetExists)
          {
            File.Copy(backupFileName, mSaveDlg.FileName, true);
          }
          // Rethrowing sends the failure on to the OnCommand handler, which hands it to
          // ErrorHandlingService; a save that returns false without throwing leaves the file as
          // the wizard left it.
          throw;
        }
        finally
        {
          if (targetExists)
            File.Delete(backupFileName);
        }
      }
      return false;
    }

    private void OpenProject()
    {
      if (mOpenDlg == null)
      {
        mOpenDlg = new OpenFileDialog();
        mOpenDlg.Filter = "FX Strategy Wizard Project|*.fxswproj";
        mOpenDlg.Multiselect = false;
        mOpenDlg.CheckFileExists = true;
        mOpenDlg.DefaultExt = "fxswproj";
      }
      if (mOpenDlg.ShowDialog() == DialogResult.OK)
      {
        IStrategyProject project = mStrategyWizard.LoadProject(mOpenDlg.FileName);
        ActivateProject(project, WizardMode.CustomFlow);
        mView.SetCommandState(MainViewCommands.SaveAs, ViewCommandStates.Enabled);
        mProjectController.IsProjectDraft = false;
      }
    }

    private void ActivateProject(IStrategyProject project, WizardMode mode)
    {
      ProjectView pv = new ProjectView();
      // The previous controller is closed as its Close event would close it.
      if (mProjectController != null)
        mProjectController_Close(mProjectController, EventArgs.Empty);
      mProjectController = new ProjectController(pv, mView.WorkspacePlacement, project, mode);
      mProjectController.Close += new EventHandler(mProjectController_Close);
      mProjectController.Activate();
    }

    void mProjectController_Close(object sender, EventArgs e)
    {
      // Unsubscribing before disposal stops a later Close from reaching this handler after the
      // field has been set to null.
      mProjectController.Close -= new EventHandler(mProjectController_Close);
      mProjectController.Deactivate();
      mProjectController.Dispose();
      mProjectController = null;
    }


    private void EditOptions()
    {
      UserSettings us = UserSettings.Load();
      OptionsDialog od = new OptionsDialog();
      od.ShowWelcome = us.ShowWelcomeWindow;
      od.Email = us.Email;
      if (od.ShowDialog() == DialogResult.OK)
      {
        us.Email = od.Email;
        us.ShowWelcomeWindow = od.ShowWelcome;
        UserSettings.Save(us);
        // Keeps the wizard's EmailAddress option in step with the newly saved e-mail without a
        // restart.
        mStrategyWizard.UserOptions.GetByID(WizardOptions.EmailAddress).Value = od.Email;
      }
    }

    /// <summary>
    /// Check if we have any modified data and ask user to save it if any.
    /// </summary>
    /// <returns></returns>
    private bool CheckSavingCurrentData()
    {
      // With no project, or one not marked as draft, there is nothing to lose and the command goes
      // ahead.
      if (mProjectController == null || !mProjectController.IsProjectDraft)
        return true;
      // Answering no to the prompt continues without saving; answering yes continues only if
      // SaveProject returns true, so a cancelled file dialog or invalid project keeps the current
      // project open.
      return 
          !DialogService.ShowDialog(
              Resources.STR_CONFIRM_SAVE_BEFORE_CONTINUE,
              DialogService.DialogTypes.Asking)
        || SaveProject();
    }

    #endregion

  }
}
