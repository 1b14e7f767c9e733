/*
 * Runs an AI rider on top of Character. On subscribe it picks a random bike near the player's
 * current car id and a random role. While grounded it eases its X position toward targetPositionX.
 * That target is re-rolled on each landing and nudged by a self-rescheduling "turn" loop every
 * 0.3–0.8 s, which also keeps clear of a nearly stopped player. Pushes shift the target, speed up
 * steering and briefly change speed. A name label floating above the bot swaps with the crown and
 * hides on crash or when the player finishes.
 */
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class Bot : Character, IPoolable
    {
        public Telretor.Entities.Text textPlace;

        [Space]
        public Node textParent;
        public Telretor.Entities.Text textPlaceShadow;

        /// <summary>
        /// Lateral position the bot steers toward, always clamped to ±controlRangeX after it is
        /// changed.
        /// </summary>
        protected float targetPositionX;
        protected const float basePositionLerpX = 0.04f;


        /// <summary>
        /// Per-frame lerp factor. A push raises it to 0.075, then it eases back to the 0.04 base.
        /// </summary>
        protected float positionLerpX = basePositionLerpX;

        private Player player
        {
            get
            {
                return PlayerManager.player;
            }
        }

        public override void Subscribe()
        {
            // The int Random.Range excludes its max, so the offset is -2..1. For example, car 10
            // gives 8..11, clamped to 1..50.
            int carId = SingletonBase<PlayerData>.Instance.CurGameCarId + UnityEngine.Random.Range(-2, 2);
            carId = Mathf.Clamp(carId, 1, 50);
            bikeName = SingletonBase<CarData>.Instance.GetName(carId.ToString());

            // The role id is 1..5, because the max of 6 is excluded.
            int roleId = UnityEngine.Random.Range(1, 6);
            roleName = SingletonBase<RoleData>.Instance.GetModel(roleId);

            base.Subscribe();
            Events.BotGameState += OnBotGameState;
            Events.PlayerFinished += OnPlayerFinished;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            Events.BotGameState -= OnBotGameState;
            Events.PlayerFinished -= OnPlayerFinished;
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            ResetPlaceLabel();
            aiName = SingletonBase<PlayerNameData>.Instance.getRandomName();
            int length = BuildSetting.Instance.languageType == LanguageType.English ? 5 : 10;
            // The name is cut to 5 characters in English and 10 in other languages. For example,
            // "Alexander" becomes "Alexa...".
            aiName = aiName.Length > length ? aiName.Substring(0, length) + "..." : aiName;
            textPlace.SetText(aiName);
            textPlace.transform.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(220.0f / 255.0f, 220.0f / 255.0f, 220.0f / 255.0f));
        }

        protected override void OnGameState()
        {
            if (state == State.Start)
            {
                // Each bot switches to Normal after its own random delay of 0 to 0.5 s.
                Sequence(
                    Delay(Math.Random(0f, 0.5f)),
                    Finish(() =>
                        {
                            SetState(State.Normal);
                        }));
            }
        }

        protected override void OnGrounded()
        {
            base.OnGrounded();

            // Every landing picks a fresh target anywhere in the allowed lateral range.
            targetPositionX = Math.Random(-Managers.SettingsManager.application.controlRangeX, Managers.SettingsManager.application.controlRangeX);
            DelayedTurn();
        }

        private void DelayedTurn()
        {
            // Any pending turn is cancelled first, so only one turn loop runs. Each step calls
            // DelayedTurn again, and the loop ends only through StopTween("turn").
            StopTween("turn");

            Sequence(
                Delay(0.3f, 0.8f),
                Finish(() =>
                {
                    // Jitters the target by -0.5..0.5.
                    targetPositionX = targetPositionX + Random.value - 0.5f;

                    // When the player is nearly stopped, a target within 2 units of the player is
                    // moved 2–3 units past the player. For example, with the player at 1 and the
                    // target at 2, difX is -1 and the target becomes -1 to -2.
                    if (player.GetSpeed() < 0.15f)
                    {
                        float difX = player.GetPositionX() - targetPositionX;

                        if (Mathf.Abs(difX) < 2f)
                        {
                            targetPositionX = player.GetPositionX() + (2 + UnityEngine.Random.value) * Mathf.Sign(difX);
                        }
                    }

                    targetPositionX = Mathf.Clamp(targetPositionX, -Managers.SettingsManager.application.controlRangeX, Managers.SettingsManager.application.controlRangeX);

                    DelayedTurn();
                }),
                Name("turn"));
        }

        public override float GetSpeed()
        {
            // A bot more than 150 units ahead of the player in Z reports speed 0.
            if (PlayerManager.player.GetPositionZ() - GetPositionZ() < -150)
            {
                return 0;
            }

            return base.GetSpeed() * Managers.SettingsManager.application.botsSpeedModification;
        }

        protected override void OnStart()
        {
            base.OnStart();
            DelayedTurn();
        }

        protected override void OnStartFalling()
        {
            base.OnStartFalling();
            StopTween("turn");

            // The required upward tilt shrinks as the speed modifier grows: 0.2 at 1, 0.1 at 2.
            bool canFlipForward = base.transform.forward.y > 0.2f / Managers.SettingsManager.application.botsSpeedModification;

            // Half the time, a bot tilted enough spins flipTran one full turn about X over 1 s.
            if (UnityEngine.Random.value < 0.5f && canFlipForward)
            {
                flipTran.Sequence(
                    flipTran.RotateBy(1, -360, 0, 0).SetEase(Ease.InOutQuad),
                    flipTran.Name("Flip"));
            }
        }

        protected override void OnFirstGroundTouching()
        {
            base.OnFirstGroundTouching();
        }

        protected override void UpdateNormal()
        {
            base.UpdateNormal();

            if (isGrounded)
            {
                // While grounded, any leftover flip rotation is eased back to zero each frame.
                flipTran.LerpRotation(Vector3.zero, 0.1f);
            }
        }

        protected override void OnCrash()
        {
            base.OnCrash();
            // Stops a mid-air flip so it does not keep spinning after the crash.
            flipTran.StopTween("Flip");
            HidePlaceLabel();
        }

        protected override void OnFinish()
        {
            Events.OnCharacterFinished();
        }

        /// <summary>
        /// The place label and the crown are shown one at a time, never together.
        /// </summary>
        public override void HideCrown()
        {
            base.HideCrown();
            ShowPlaceLabel();
        }

        public override void ShowCrown()
        {
            base.ShowCrown();
            HidePlaceLabel();
        }

        private void ResetPlaceLabel()
        {
            textParent.SetScale(1);
        }

        private void UpdatePlaceLabel()
        {
            var place = Managers.CharactersManager.GetCharacterPlace(this);
            // Writes the same place text to the label and its shadow so the two stay matched.
            string data = place + Math.Position(place);
            textPlace.SetData(data);
            textPlaceShadow.SetData(data);
        }

        private void ShowPlaceLabel()
        {
            textParent.StopTweens();
            textParent.Sequence(
                textParent.Scale(0.2f, 1, 1, 1).SetEase(Ease.OutBack));
        }

        private void HidePlaceLabel()
        {
            textParent.StopTweens();
            textParent.Sequence(
                textParent.Scale(0.2f, 0, 0, 0).SetEase(Ease.OutBack));
        }

        /// <summary>
        /// Only a bot still in Start is released to Normal, so bots already racing are unaffected.
        /// </summary>
        private void OnBotGameState()
        {
            if (state == State.Start)
            {
                SetState(State.Normal);
            }
        }

        private void OnPlayerFinished()
        {
            HidePlaceLabel();
        }

        protected override void Push(float sideForce, float forwForce)
        {
            if (StatesManager.currentState != StatesManager.State.Menu)
            {
                // The side force is raised to at least 1 in size, keeping its sign, plus -0.5..0.5
                // jitter. For example, 0.3 becomes about 1, which moves the target about 10 units.
                // Mathf.Sign(0) is 1, so a zero force pushes right.
                sideForce = Mathf.Max(1, Mathf.Abs(sideForce)) * Mathf.Sign(sideForce) + Random.value - 0.5f;
                targetPositionX = Mathf.Clamp(targetPositionX + sideForce * 10, -Managers.SettingsManager.application.controlRangeX, Managers.SettingsManager.application.controlRangeX);
                positionLerpX = 0.075f;
                // All three sequences share the name "push", so a new push cancels every step of
                // the previous one.
                StopTween("push");

                Sequence(Value(0.5f, positionLerpX, basePositionLerpX, (v) => { positionLerpX = v; }).SetEase(Ease.OutQuad), Name("push"));

                // The forward force size is clamped to 1..1.7. Speed jumps by a quarter of it,
                // then eases to speedRegularMax over 0.5 s.
                forwForce = Mathf.Clamp(Mathf.Abs(forwForce), 1, 1.7f) * Mathf.Sign(forwForce);

                Sequence(
                    Value(0.5f, currentRegularSpeed + forwForce * 0.25f, speedRegularMax, (v) => { currentRegularSpeed = v; }).SetEase(Ease.OutQuad),
                    Name("push"));

                Sequence(Delay(0.5f, () =>
                {
                    // After 0.5 s the target drifts by an int in -3..2, then is clamped again.
                    targetPositionX = Mathf.Clamp(targetPositionX + UnityEngine.Random.Range(-3, 3), -Managers.SettingsManager.application.controlRangeX, Managers.SettingsManager.application.controlRangeX);
                }), Name("push"));
            }
        }

        protected override void Update()
        {
            base.Update();

            // No steering happens in the menu or authorize states.
            if (StatesManager.currentState == StatesManager.State.Menu || StatesManager.currentState == StatesManager.State.Authorize)
            {
                return;
            }
            
            if (state == State.Normal && IsPointsGrounded())
            {
                // The lerp step scales with speed. For example, speed 1 moves the bot 4% of the
                // gap per frame, and speed 0 freezes it.
                LerpPositionX(targetPositionX, positionLerpX * GetSpeed());
            }
        }
    }
}
