/*
 * Keeps the vibration on/off state, sends vibration requests only when enabled, and saves each
 * change to PlayerData with an enabled or disabled event.
 */
using UnityEngine.Events;

namespace Telretor
{
    public static class Vibration
    {
        /// <summary>
        /// This field is read from PlayerData when the class is first used. InitState reads it
        /// again.
        /// </summary>
        public static State state = (State) PlayerData.Instance.Vibration;

        #region Methods

        /// <summary>
        /// Style is passed as its int value: None 0, Light 1, Medium 2, Heavy 3.
        /// </summary>
        public static void Vibrate(Style style)
        {
            if (state == State.Enabled)
            {
                MonoSingletonBase<AndroidManager>.Instance.Vibrate((int) style);
            }
        }

        public static void InitState()
        {
            state = (State) SingletonBase<PlayerData>.Instance.Vibration;
        }

        /// <summary>
        /// Setting the current state again does nothing: no event and no save. The method returns
        /// the resulting state.
        /// </summary>
        public static State ChangeState(State state)
        {
            if (Vibration.state != state)
            {
                Vibration.state = state;

                switch (state)
                {
                    case State.Enabled:
                        Events.OnVibrationEnabled();
                        break;
                    case State.Disabled:
                        Events.OnVibrationDisabled();
                        break;
                }

                SaveState();
            }

            return Vibration.state;
        }

        /// <summary>
        /// Unlike ChangeState, this always flips the state, raises an event and saves.
        /// </summary>
        public static State ToggleState()
        {
            switch (state)
            {
                case State.Enabled:
                    state = State.Disabled;
                    Events.OnVibrationDisabled();
                    break;
                case State.Disabled:
                    state = State.Enabled;
                    Events.OnVibrationEnabled();
                    break;
            }

            SaveState();

            return state;
        }

        #endregion

        #region Private members

        /// <summary>
        /// Writes the state as its int value and saves PlayerData right away.
        /// </summary>
        private static void SaveState()
        {
            SingletonBase<PlayerData>.Instance.Vibration = (int) state;
            SingletonBase<PlayerData>.Instance.SaveData();
        }

        #endregion

        #region Enums

        public enum Style
        {
            None,
            Light,
            Medium,
            Heavy
        }

        /// <summary>
        /// Enabled is 0 and Disabled is 1, so a stored 0 means vibration is on.
        /// </summary>
        public enum State
        {
            Enabled,
            Disabled
        }

        #endregion
    }
}
