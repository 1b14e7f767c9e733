/*
 * Configures application start-up by subclassing the framework's ApplicationManager. It hands the
 * base class an ordered list of manager types to initialize and turns on asynchronous
 * initialization, while the start hook just defers to the base behaviour.
 */
namespace Telretor.Application.Managers
{
    using System;
    using System.Collections.Generic;

    public class ApplicationManager : Telretor.Managers.ApplicationManager
    {
        protected override void OnApplicationStarted()
        {
            base.OnApplicationStarted();
        }

        protected override List<Type> GetInitializers()
        {
            // The entries come back in this fixed order. Several of these managers subscribe to
            // the same events, such as Reset, so moving an entry may change which one reacts
            // first.
            return new List<Type>()
            {
                typeof(InputManager),
                typeof(SceneManager),
                typeof(ElementsManager),
                typeof(SettingsManager),
                typeof(LevelsManager),
                typeof(TutorialManager),
                typeof(GenerationManager),
                typeof(PlayerManager),
                typeof(BotsManager),
                typeof(CharactersManager),
                typeof(ControlManager),
                typeof(VibrationManager),
                typeof(CurvatureManager),
                typeof(StatesManager),
                typeof(UpdatesManager),
                typeof(PauseManager),
                typeof(SoundManager),
                typeof(TrainManager)
            };
        }

        protected override bool IsUsingAsyncInitialization()
        {
            return true;
        }
    }
}
