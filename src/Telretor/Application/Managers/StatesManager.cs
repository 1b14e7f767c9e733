/*
 * Holds the game's current and previous state and turns each change into events. ChangeState
 * ignores a switch to the state that is already current. Otherwise it records the old state,
 * raises StateChanged and then one event for the new state. Before Menu it raises Reset when
 * coming from None, Finish or Pause, and it always raises Reset before MenuTutorial. The first
 * state is chosen on application start from the guide test type and either the tutorial flag or
 * the saved level.
 */
using UnityEngine;

namespace Telretor.Application.Managers
{
    public class StatesManager
    {
        public enum State
        {
            None,
            Menu,
            Game,
            Finish,
            Lose,
            Complete,
            Settings,
            Pause,
            Prepare,
            Gift,
            MenuTutorial,
            Start, Load, Main, Page, Loading, Authorize, GarageMenu,
            Exchange
        }

        //Statues
        public static State currentState;
        /// <summary>
        /// Overwritten on every real change, so ChangeStateToPrevious steps back only one state.
        /// For example, Game then Pause then back gives Game, and a second call returns to Pause.
        /// </summary>
        public static State previousState;


        //Main Methods
        public static void Initialize()
        {
            Subscribe();
            currentState = State.None;
        }
        private static void Subscribe()
        {
            Telretor.Events.ApplicationStarted += OnApplicationStarted;
            Telretor.Events.ApplicationPaused += OnApplicationPaused;
        }
        private static void Unsubscribe()
        {
            Telretor.Events.ApplicationStarted -= OnApplicationStarted;
            Telretor.Events.ApplicationPaused -= OnApplicationPaused;
        }

        private static void OnApplicationStarted()
        {

            // Test type A follows LevelsManager.isTutorial. Other types show the tutorial menu
            // while GameLevel is 4 or less, so level 5 goes to Menu.
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                if (LevelsManager.isTutorial)
                {
                    ChangeState(State.MenuTutorial);
                }
                else
                {
                    ChangeState(State.Menu);
                }
            }
            else
            {
                if (SingletonBase<PlayerData>.Instance.GameLevel <= 4)
                {
                    ChangeState(State.MenuTutorial);
                }
                else
                {
                    ChangeState(State.Menu);
                }
            }
        }
        private static void OnApplicationPaused(bool audio)
        {
        }
        public static void ChangeState(State state)
        {
            if (currentState == state)
            {
                return;
            }

            previousState = currentState;
            currentState = state;

            Events.OnStateChanged();

            // States without a case, such as Start, Load or GarageMenu, raise no event of their
            // own beyond StateChanged.
            switch (currentState)
            {
                case State.Menu:

                    if (previousState == State.None || previousState == State.Finish || previousState == State.Pause)
                    {
                        Events.OnReset();
                    }

                    Events.OnMenu();
                    break;

                case State.Game:
                    Events.OnGame();
                    break;

                case State.Finish:
                    Events.OnFinish();
                    break;

                case State.Lose:
                    Events.OnLose();
                    break;

                case State.Pause:
                    Events.OnPause();
                    break;

                case State.Prepare:
                    Events.OnPrepareState();
                    break;

                case State.Settings:
                    Events.OnSettings();
                    break;

                case State.Complete:
                    Events.OnComplete();
                    break;
                case State.Gift:
                    Events.OnGift();
                    break;
                case State.MenuTutorial:
                    Events.OnReset();
                    Events.OnMenuTutorialState();
                    break;
                case State.Exchange:
                    Events.OnExchangeState();
                    break;
            }

            // Checked after the switch, so every state entered from Prepare, Pause included, is
            // followed by a Resume event.
            if (previousState == State.Prepare)
            {
                Events.OnResume();
            }
        }

        public static void ChangeStateToPrevious()
        {
            ChangeState(previousState);
        }
    }
}
