/*
 * Looks up the application, generation and trialcolor settings objects by key from the platform
 * settings table and keeps them in static fields. An entry of another type leaves its field null
 * because of the as cast.
 */
using Telretor.Application.Settings;

namespace Telretor.Application.Managers
{
    public static class SettingsManager
    {
        //Status
        public static ApplicationSettings application;
        public static GenerationSettings generation;
        public static TrialColorSettings trialcolor;

        public static void Initialize()
        {
            application = (Telretor.Platform.Settings.GetSettings()["settings.application"] as ApplicationSettings);
            generation = (Telretor.Platform.Settings.GetSettings()["settings.generation"] as GenerationSettings);
            trialcolor = (Telretor.Platform.Settings.GetSettings()["settings.trialcolor"] as TrialColorSettings);
        }
    }
}
