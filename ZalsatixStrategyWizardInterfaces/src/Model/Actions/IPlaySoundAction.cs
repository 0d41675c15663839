namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    /// <summary>
    /// This interface describes action, which is performed on strategy event- playing sound signal (for example buzzer sound or custom audiofile playing).
    /// </summary>
    public interface IPlaySoundAction : IAction
    {
        /// <summary>
        /// Chooses the user's sound file or the one chosen for the activation point.
        /// </summary>
        SoundFileOptions SoundFileOption
        {
            get;
            set;
        }
    }
}
