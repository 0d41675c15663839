namespace Zalsatix.StrategyWizard.Interfaces
{
    //Defines possible project elements modification (modifying, adding or removing)
    public enum ProjectDataChangeKinds
    {
        /// <summary>
        /// Passed in both the changing and changed events so handlers can tell what kind of edit it
        /// is.
        /// </summary>
        Adding = 0,
        Removing = 1,
        Modifying = 2,
        /// <summary>
        /// A rename is reported on its own, separate from other content changes.
        /// </summary>
        NameChanging = 3
    }
}
