/*
 * Source of the sound file a play-sound action uses.
 */
namespace Zalsatix.StrategyWizard.Interfaces.Model.Actions
{
    public enum SoundFileOptions
    {
        SelectedByUser = 0,
        SelectedByUserForActivationPoint = 1
    }
}
