/*
 * Controls the user's rider. Pointer events steer it sideways through targetX, and they also start
 * or stop movement on the ground or ramp flip interpolation in the air. Each frame Update lerps X
 * toward the clamped target, and LateUpdate probes the ground and advances the flip rotation
 * through CheckFlip, which raises pre-flip and flip events. On first ground contact the wrapped
 * landing angle decides perfect or crash, and OnGrounded then reports the landing with the flip
 * count. Subscribe and Unsubscribe must be paired.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class Player : Character, Telretor.Entities.IPoolable
    {                 
        /// <summary>
        /// Desired lateral position that ControlUpdate lerps toward; it is reset to the current X
        /// on pointer down and on Reset, so a new drag starts from the rider rather than from a
        /// stale target.
        /// </summary>
        private float targetX;
        /// <summary>
        /// Base lerp fraction per frame, scaled by speed factor and time scale: at factor 1 and
        /// time scale 1 the rider closes 6% of the remaining gap each frame.
        /// </summary>
        private const float lerpXFactor = 0.06f;

        /// <summary>
        /// Set on first ground contact when at least one flip was made and the wrapped angle is
        /// inside the perfect range; OnGrounded passes it with the landing event.
        /// </summary>
        protected bool perfect;
        protected bool isPerfectParticlesRunning;
        /// <summary>
        /// Lets PlayerPreFlipped fire once per rotation: armed when falling starts and after each
        /// full turn, and cleared when the accumulated angle passes 270.
        /// </summary>
        private bool isPreFlipAvailable = false;
        private bool isFlipStarted = false;
        private float flipDirection;

        /// <summary>
        /// Static, so the held state is shared by every Player instance and is not touched by
        /// Reset; AnimateRevive and Boost read it.
        /// </summary>
        private static bool pointerDown;

        public GameObject coinTip;
        public Text coinText;
        /// <summary>
        /// Coins gathered in the current tip window; cleared by CoinTipEnd two seconds after the
        /// last coin or on crash.
        /// </summary>
        private int coinCount;
        private float controlRangeX { get => SettingsManager.application.controlRangeX; }

        /// <summary>
        /// Acts only in the Game state: on the ground it starts moving, and in the air it starts
        /// raising flip interpolation.
        /// </summary>
        protected void OnPointerDown()
        {
            pointerDown = true;

            targetX = GetPositionX();

            if (StatesManager.currentState == StatesManager.State.Game)
            {
                if (IsGrounded())
                {
                    StartMove();
                }
                else
                {
                    StartFlipInterpotalionTween();
                }
            }
        }

        /// <summary>
        /// StopMove runs only when grounded in the Game state and IsStopMoveShouldCalled allows it;
        /// the flip tween is wound down in every case.
        /// </summary>
        protected virtual void OnPointerUp()
        {

            pointerDown = false;

            if (IsGrounded())
            {
                if (StatesManager.currentState == StatesManager.State.Game)
                {
                    if (IsStopMoveShouldCalled())
                        StopMove();
                }
            }

            StopFlipInterpotalionTween();
        }

        private void OnPointerMove(Vector2 delta)
        {
            // Drag is ignored unless moving or falling; e.g. a delta.x of 20 with a combined
            // sensitivity of 0.01 shifts targetX by 0.2.
            if (state == State.Move || state == State.Falling)
            {
                float sensitivity = SettingsManager.application.controlSensitivity * PlayerManager.GetSensitivity();
                targetX += delta.x * sensitivity;
            }
        }

        private void ControlUpdate()
        {
            // Clamping runs before the lerp, so the rider never heads toward a target outside the
            // range or inside a nearby obstacle.
            UpdatePositionX();
            LerpPositionX(targetX, lerpXFactor * GetSpeedFactor() * Time.timeScale);
        }

        private void UpdatePositionX()
        {
            targetX = Mathf.Clamp(targetX, -controlRangeX, controlRangeX);

            Vector3 position = GetPosition() + new Vector3(0f, 0.5f, 0f);

            //Player seudo collision
            RaycastHit hitR = new RaycastHit();
            // Rays of length 1 from 0.5 above the rider look for trampolines and boost platforms
            // on each side. A hit pulls that bound to 0.5 inside the hit point; e.g. a right hit
            // at x = 2 caps targetX at 1.5.
            bool rightHit = Physics.Raycast(new Ray(position, Vector3.right), out hitR, 1f, LayerMask.GetMask("Trampoline", "BoostPlatform"));

            RaycastHit hitL = new RaycastHit();
            bool leftHit = Physics.Raycast(new Ray(position, Vector3.left), out hitL, 1f, LayerMask.GetMask("Trampoline", "BoostPlatform"));

            targetX = Mathf.Clamp(targetX, leftHit ? hitL.point.x + 0.5f : -controlRangeX, rightHit ? hitR.point.x - 0.5f : controlRangeX);
        }

        public override void Subscribe()
        {
            // The bike comes from the current car id unless a non-zero TryCarId is set, which
            // takes precedence.
            bikeName = SingletonBase<CarData>.Instance.GetName(SingletonBase<PlayerData>.Instance.CurGameCarId.ToString());
            if (SingletonBase<PlayerData>.Instance.TryCarId != 0)
            {
                bikeName = SingletonBase<CarData>.Instance.GetName(SingletonBase<PlayerData>.Instance.TryCarId.ToString());
            }

            roleName = SingletonBase<RoleData>.Instance.GetModel(SingletonBase<PlayerData>.Instance.CurCharactorId);

            gameObject.GetComponent<Player>().enabled=true;

            coinTip.SetActive(false);
            coinCount = 0;
            coinText.GetComponent<MeshRenderer>().material.SetColor("_Color", new Color(220 / 255.0f, 220 / 255.0f, 220 / 255.0f));
            base.Subscribe();

            // Every handler added here is removed in Unsubscribe; calling Subscribe twice without
            // it would add each handler a second time.
            Events.PointerDown += OnPointerDown;
            Events.PointerUp += OnPointerUp;
            Events.PointerMove += OnPointerMove;
           
            Events.PlayerLanded += OnPlayerLanded;
            Events.PlayerFlipped += OnPlayerFlipped;
            Events.PlayerPerfectParticlesStart += OnPlayerPerfectParticlesStart;
            Events.PlayerPerfectParticlesEnd += OnPlayerPerfectParticlesEnd;
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();

            Events.PointerDown -= OnPointerDown;
            Events.PointerUp -= OnPointerUp;
            Events.PointerMove -= OnPointerMove;
            Events.PlayerLanded -= OnPlayerLanded;
            Events.PlayerFlipped -= OnPlayerFlipped;
            Events.PlayerPerfectParticlesStart -= OnPlayerPerfectParticlesStart;
            Events.PlayerPerfectParticlesEnd -= OnPlayerPerfectParticlesEnd;
        }

        public override void Reset()
        {
            base.Reset();
            targetX = GetPositionX();
            // Clears the flip and perfect flags so a new run does not inherit them, and restores
            // the opaque rider colour that AnimateRevive fades.
            isFlipStarted = false;
            perfect = false;
            isPerfectParticlesRunning = false;
            SetRiderColor(new Color32(197, 197, 197, 255));

            // Undoes the disable done in OnCrash, so Update and LateUpdate run again.
            gameObject.GetComponent<Player>().enabled = true;
        }

        protected override void OnMenuState()
        {

            base.OnMenuState();
            UpdatePoints();
            UpdatePosition();
            
            
            Events.OnCameraResetRequest();
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            aiName = SingletonBase<PlayerData>.Instance.UserName;
        }

        protected override void OnDestroy()
        {
        }

        public void AnimateRevive()
        {
            Events.OnAnimateRevive();

            // The speed restarts at 0.25 either way; a held pointer resumes moving, and otherwise
            // the rider is stopped.
            if (pointerDown)
            {
                currentRegularSpeed = 0.25f;
                StartMove();
            }
            else
            {
                currentRegularSpeed = 0.25f;
                StopMove();
            }

            float blinkTime = 0.1f;
            float fullAlpha = 255;
            // Six blinks, each fading alpha from 255 to 0 and back, with blinkTime per half.
            // blinkTime grows by 0.01 after each blink, and the start delay uses the current
            // value: blink 1 starts at 0 s and lasts 0.2 s, blink 2 at 0.22 s lasting 0.22 s,
            // blink 3 at 0.48 s.
            for (int i = 1; i <= 6; i++)
            {
                Sequence(
                    Delay((i - 1) * blinkTime * 2),
                    Value(blinkTime, fullAlpha, 0, (float v) => { SetRiderColor(new Color32(197, 197, 197, (byte)v)); }),
                    Value(blinkTime, 0, fullAlpha, (float v) => { SetRiderColor(new Color32(197, 197, 197, (byte)v)); })
                );

                blinkTime += 0.01f;
            }
        }

        protected void OnPlayerLanded(bool perfect, int flips)
        {
            // Landing particles and PerfectBoost follow only a landing with at least one flip; the
            // rotate tip is hidden on every landing.
            if (flips > 0)
            {
                ShowLuoDiPS();
                PerfectBoost(perfect, flips);
            }
            GamePanel.Instance.HideRotateTip();
        }

        protected void OnPlayerFlipped()
        {
            flipCount++;
        }

        public bool IsFlipStarted()
        {
            return isFlipStarted;
        }

        protected void OnPlayerPerfectParticlesStart()
        {
            isPerfectParticlesRunning = true;
            // While the particles run, IsTrailDestroyNeeded returns false, so this trail persists
            // until the end event destroys it.
            CreateTrail();
            trail.SetColor(new Color(1f, 0.5f, 0f));
        }

        protected void OnPlayerPerfectParticlesEnd()
        {
            isPerfectParticlesRunning = false;
            DestroyTrail();
        }

        protected override void StartMove()
        {
            base.StartMove();
            GamePanel.Instance.HideTip();
            Events.OnPlayerStartMove();
            animator.Gas();
            ShowSmokePS();

            Sequence(
                Delay(1,
                    () =>
                    {
                        Events.OnPlayerSpeedUp();
                    }));
        }

        protected override void StopMove()
        {
            base.StopMove();
            Events.OnPlayerStopMove();
            HideSmokePS();

            Sequence(
                Delay(1,
                    () =>
                    {
                        Events.OnPlayerSlowDown();
                    }));

            // After 1.5 s the tip appears only if the guide panel is hidden, the game is still
            // running and the speed is still zero, so moving again in between suppresses it.
            Sequence(
                Delay(1.5f,
                    () =>
                    {
                        if (!GamePlayGuidePanel.Instance.gameObject.activeSelf)
                            if (StatesManager.currentState == StatesManager.State.Game)
                            {
                                if (currentRegularSpeed == 0)
                                    GamePanel.Instance.ShowTip();
                            }
                    }));
        }

        protected override void OnGrounded()
        {
            base.OnGrounded();
            StopFlipInterpotalionTween();

            if (StatesManager.currentState == StatesManager.State.Game)
            {
                // A held action resumes moving; a released one stops the rider unless the tutorial
                // gate forbids it.
                if (!ControlManager.action)
                {
                    if (IsStopMoveShouldCalled())
                    {
                        StopMove();
                    }
                }
                else
                {
                    StartMove();
                }

                Events.OnPlayerLanded(perfect, flipCount);
                AudioManager.Instance.PlaySound(SoundName.Falling);
            }

            isFlipStarted = false;
        }

        protected override void OnFirstGroundTouching()
        {
            base.OnFirstGroundTouching();

            Events.OnPlayerFirstWheelLanded();
            perfect = false;

            float perfectAngle = SettingsManager.application.perfectAngle;
            if (BuildSetting.Instance.RotateTipTpye == TestType.B)
            { 
                  perfectAngle = SettingsManager.application.perfectAngle2;
            }

            float playerLandingDeathAngle = SettingsManager.application.playerLandingDeathAngle;
            if (BuildSetting.Instance.RotateTipTpye == TestType.B)
            {
                playerLandingDeathAngle = SettingsManager.application.playerLandingDeathAngle2;
            }

            // This local shadows the inherited flipAngle field, so the checks below use the
            // wrapped transform angle, not the accumulated spin.
            float flipAngle = Math.WrapAngle(flipTran.transform.localEulerAngles.x);
            if (isFlipStarted && flipCount > 0)
            {
                SetRotateAngle();
            }
            // Perfect needs a flip and an angle strictly inside the perfect range; e.g. a perfect
            // angle of 20 accepts -15 but not 20. Beyond the death angle in either direction the
            // rider crashes.
            if (Mathf.Abs(flipAngle) < perfectAngle && flipCount > 0)
            {
                perfect = true;
            }

            if (flipAngle > playerLandingDeathAngle || flipAngle < -playerLandingDeathAngle)
            {
                SetState(State.Crash);
            }
        }

        protected override void OnStartFalling()
        {
            base.OnStartFalling();
            // Ground movement tweens and effects stop as the rider leaves the ground, and a held
            // action immediately starts ramping flip interpolation.
            StopMoveTweens();
            HideSpeedUpPS();
            HideSmokePS();

            if (ControlManager.action)
            {
                StartFlipInterpotalionTween();
            }

            Events.OnPlayerFallStarted();

            isPreFlipAvailable = true;
            // Levels up to 4 always spin in direction -1; later levels take whatever
            // Math.Chance(50) returns.
            if (SingletonBase<PlayerData>.Instance.GameLevel > 4)
            {
                flipDirection = Math.Chance(50);
            }
            else
            {
                flipDirection = -1;
            }
        }

        protected override void OnFinish()
        {
            base.OnFinish();
            Events.OnPlayerFinished();

            if (CharactersManager.GetPlayerPosition() == 1)
            {
                StatesManager.ChangeState(StatesManager.State.Complete);
            }
            else
            {
                StatesManager.ChangeState(StatesManager.State.Lose);
            }
            GamePanel.Instance.CheckGameMissions(GameMissionsType.Rank, CharactersManager.GetPlayerPosition());
            AudioManager.Instance.PlaySound(SoundName.Finish);

            // SetUpdate(true) runs this 2 s delay on unscaled time. The panel choice ignores
            // finishing position: mode 2 shows the distance panel, tutorial runs under guide A or
            // levels up to 4 under guide B show the lose panel, and all other runs show the win
            // panel.
            var seq = DOTween.Sequence();
            seq.AppendInterval(2f);
            seq.OnComplete(() =>
            {
                if (SingletonBase<PlayerData>.Instance.GameMode == 2)
                {
                    GameUIManager.Instance.ShowPanel(PanelType.DistancePanel);
                }
                else
                {
                    if (LevelsManager.isTutorial && BuildSetting.Instance.GameGuideType == TestType.A)
                    {
                        GameUIManager.Instance.ShowPanel(PanelType.LosePanel);
                    }
                    else if (SingletonBase<PlayerData>.Instance.GameLevel <= 4 && BuildSetting.Instance.GameGuideType == TestType.B)
                    {
                        GameUIManager.Instance.ShowPanel(PanelType.LosePanel);
                    }
                    else
                    {
                        GameUIManager.Instance.ShowPanel(PanelType.WinPanel);
                    }
                }
            });
            seq.SetUpdate(true);
        }

        protected override void OnGameState()
        {
            base.OnGameState();

            isFlipStarted = false;
        }

        protected override void OnStop()
        {
            base.OnStop();
            HideCrown();
            StatesManager.ChangeState(StatesManager.State.Finish);
        }

        protected override void OnCrash()
        {
            base.OnCrash();
            CoinTipEnd();
            Events.OnPlayerCrashed();

            (gameObject.GetComponent<Player>()).enabled = false;

            // With the component disabled, Update and LateUpdate stop. Once PlayerFlipped is
            // unhooked, flipCount no longer rises until Subscribe runs again; the second removal
            // in Unsubscribe then has no effect.
            Events.PlayerFlipped -= OnPlayerFlipped;
        }

        protected override void OnTriggerEnter(Collider collider)
        {
            base.OnTriggerEnter(collider);

            // Looks up the Node on the collider or its parents, so child colliders of a coin still
            // resolve to the Coin.
            Node node = collider.gameObject.GetComponentInParent<Node>();
            if (node != null)
            {
                if (node is Coin)
                {
                    Coin coin = node as Coin;
                    OnTriggerEnterWithCoin(coin);
                }
            }
        }

        protected virtual void OnTriggerEnterWithCoin(Coin coin)
        {
            coin.AnimateCollect();
            ShowCoinTip();
            Events.OnPlayerCoinCollected();
            AudioManager.Instance.PlaySound(SoundName.Merge);
        }

        protected override void OnCollisionWithMisc(Node misc)
        {
            base.OnCollisionWithMisc(misc);

            if (LayerMask.LayerToName(misc.gameObject.layer) == "Box")
            {
                Events.OnPlayerCollidedWithBox();
            }
        }

        public float GetFlipAngle()
        {
            return flipAngle;
        }

        public float GetFlipCount()
        {
            return flipCount;
        }

        protected override void Boost()
        {
            base.Boost();

            Events.OnPlayerBoosted();

            // Speed-up particles need the pointer held; the camera effect also needs a point on a
            // flat boost platform.
            if (pointerDown)
            {
                ShowSpeedUpPS();
            }
            if (pointerDown && IsAnyPointsOnFlatBoostPlatform())
            {
                CameraSpeedUpEffects.Instance.ShowEffect(false);
            }
        }

        public virtual void StartFlipInterpotalionTween()
        {
            GamePanel.Instance.ShowPerfectTipArea();
            // Stopping the named tween first keeps a single interpolation tween, and the new one
            // ramps from the current value instead of jumping.
            StopTween("flipInterpolation");
            // The ramp takes the full start time when verticalVelocity exceeds 0.04 and 30% of it
            // otherwise; e.g. a start time of 1 s becomes 0.3 s.
            float flipFactor = verticalVelocity > 0.04 ? 1f : 0.3f;

            Sequence(
                Name("flipInterpolation"),
                Value(flipInterpolationTimeStart * flipFactor, currentFlipInterpolation, 1d,
                    (float value) => { currentFlipInterpolation = value; })
            );
        }

        public virtual void StopFlipInterpotalionTween()
        {
            StopTween("flipInterpolation");

            Sequence(
                Name("flipInterpolation"),
                Value(flipInterpolationTimeFinish, currentFlipInterpolation, 0d,
                    (float value) => { currentFlipInterpolation = value; })
            );
        }

        /// <summary>
        /// Empty override, so Push calls dispatched to the player have no effect.
        /// </summary>
        protected override void Push(float horForce, float forwForce)
        {
        }

        protected void CheckFlip(float flip)
        {
            // flipAngle accumulates unsigned steps whatever flipDirection is.
            isFlipStarted = true;

            // Prediction
            flipAngle += flip;
            // Pre-flip fires once per turn when the spin passes 270. For example, 355 plus a step
            // of 10 gives 365; the next block turns that into 5, raises one PlayerFlipped and
            // re-arms pre-flip.
            if (flipAngle > 270f && isPreFlipAvailable)
            {
                isPreFlipAvailable = false;
                Events.OnPlayerPreFlipped();
            }

            // One full rotation
            if (flipAngle > 360f)
            {
                flipAngle -= 360f;
                isPreFlipAvailable = true;
                Events.OnPlayerFlipped();
            }
        }


        
        protected override bool IsCrownShouldShowed()
        {
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                return !LevelsManager.isTutorial;
            }
            else
            {
                return SingletonBase<PlayerData>.Instance.GameLevel > 4;
            }
            
        }
        protected override bool IsStopMoveShouldCalled()
        {
            // False only in a tutorial at step 0, which keeps the rider moving through that step
            // when the pointer is released or the rider lands.
            return !LevelsManager.isTutorial || TutorialManager.tutorialStep != 0;
        }

        protected override bool IsTrailDestroyNeeded()
        {
            return base.IsTrailDestroyNeeded() && !isPerfectParticlesRunning;
        }

        protected void UpdateFlip()
        {
            if (IsAnyPointsGrounded())
            {
                // On the ground the flip transform eases to a lean of -60 times the boost factor
                // and a height of 0.5 plus 0.2 times it; without perfect particles the factor is
                // 0, giving an upright pose at 0.5.
                float rotateFactor = isPerfectParticlesRunning ? GetNormalizedBoostValue() : 0f;
                flipTran.LerpRotationX(-60f * rotateFactor, 0.15f);
                flipTran.LerpPositionY(0.2f * rotateFactor + 0.5f, 0.15f);

                if (isFlipStarted && flipCount > 0)
                {
                    SetRotateAngle();
                }
            }
            else
            {
                // A flip can begin only with the nose up (forward.y over 0.15) and a speed factor
                // above 0.5; once started, it continues whatever the pose.
                bool canFlip = transform.forward.y > 0.15f && GetSpeedFactor() > 0.5f;

                if (canFlip || isFlipStarted)
                {
                    // Step in degrees per frame; e.g. flipPower 10 at interpolation 0.5 and time
                    // scale 1 gives 5.
                    float step = flipPower * currentFlipInterpolation * Time.timeScale;
                    CheckFlip(step);
                    flipTran.transform.Rotate(new Vector3(flipDirection * step, 0, 0));
                    SetRotateAngle();
                }
            }
        }
        private void SetRotateAngle()
        {
            // Quaternion.Angle is unsigned, so the sign comes from the local X euler angle,
            // negative above 180.
            float tipValue = Quaternion.Angle(flipTran.transform.localRotation, Quaternion.FromToRotation(Vector3.right, flipTran.transform.right));
            if (flipTran.transform.localEulerAngles.x > 180)
            {
                GamePanel.Instance.ShowRotateTip(-tipValue);
            }
            else
            {
                GamePanel.Instance.ShowRotateTip(tipValue);
            }
        }
        /// <summary>
        /// Guide progress for guide type B. It moves from 1 to 2 the first time the rider reaches
        /// the trigger distance, so each guide shows once; Reset does not restore it.
        /// </summary>
        public int guideStep = 1;
        public void ShowCoinTip(int count = 1)
        {
            // No coin tip in tutorials or in guide-B levels up to 4, and those coins are not added
            // to the progress count either.
            if (LevelsManager.isTutorial == true
                || (BuildSetting.Instance.GameGuideType == TestType.B && SingletonBase<PlayerData>.Instance.GameLevel <= 4))
            {
                return;
            }
            // Restarting the 2 s timer lets coins collected within two seconds of each other pile
            // up; e.g. three quick coins show +3 before the tip hides.
            CancelInvoke("CoinTipEnd");
            coinCount += count;
            GamePanel.Instance.progress.coinCount += count;
            GamePanel.Instance.progress.SetCoinCount();

            coinText.SetText("+" + coinCount);

            coinTip.SetActive(true);
            Invoke("CoinTipEnd", 2f);
        }

        private void CoinTipEnd()
        {
            coinCount = 0;
            coinTip.SetActive(false);
        }

        protected void UpdateGroundDisnace()
        {
            // The ray starts 0.5 above the rider and reaches 3 below that, so isNearGround means
            // ground within 2.5 below the position.
            Ray ray = new Ray(transform.position + new Vector3(0f, 0.5f, 0f), Vector3.down);
            float rayDistance = 3f;
            isNearGround = Physics.Raycast(ray, rayDistance, LayerMask.GetMask("BoostPlatform", "Trampoline", "Ground"));
        }

        protected override void Update()
        {
            base.Update();

            // Lateral control runs only outside Start and Pause, and only while moving or falling.
            if (StatesManager.currentState != StatesManager.State.Start && StatesManager.currentState != StatesManager.State.Pause)
            {
                if (GetState() == State.Move || GetState() == State.Falling)
                {
                    ControlUpdate();
                }
            }

            // Applies only to guide type B in the Game state. Levels 1 and 2 trigger at local Z 60
            // and levels 3 and 4 at 75, each once per guideStep; levels 3 and 4 also call
            // TutorialManager.StartTimeScale(0.01f, 0f) before showing their guide.
            if (BuildSetting.Instance.GameGuideType == TestType.B)
            if (StatesManager.currentState == StatesManager.State.Game)
            {
                if(SingletonBase<PlayerData>.Instance.GameLevel==1)
                {
                    if (transform.localPosition.z >= 60)
                    {
                        if(guideStep == 1)
                        {
                            guideStep = 2;
                            GamePlayGuidePanel.Instance.ShowTestBGuide(2);
                            GameUIManager.Instance.ShowGuidePanel();
                        }
                    }
                }
                else if(SingletonBase<PlayerData>.Instance.GameLevel == 2)
                {
                    if (transform.localPosition.z >= 60)
                    {
                        if (guideStep == 1)
                        {
                            guideStep = 2;
                            GamePlayGuidePanel.Instance.ShowTestBGuide(3);
                            GameUIManager.Instance.ShowGuidePanel();
                        }
                    }
                }
                else if (SingletonBase<PlayerData>.Instance.GameLevel == 3)
                {
                    if (transform.localPosition.z >= 75)
                    {
                        if (guideStep == 1)
                        {
                            guideStep = 2;   
                            TutorialManager.StartTimeScale(0.01f, 0f);
                            GamePlayGuidePanel.Instance.ShowBGuide(7);
                            GameUIManager.Instance.ShowGuidePanel();
                        }
                    }
                }
                else if (SingletonBase<PlayerData>.Instance.GameLevel == 4)
                {
                    if (transform.localPosition.z >= 75)
                    {
                        if (guideStep == 1)
                        {
                            guideStep = 2;
                          
                            TutorialManager.StartTimeScale(0.01f, 0f);
                            GamePlayGuidePanel.Instance.ShowBGuide(8);
                            GameUIManager.Instance.ShowGuidePanel();
                        }
                    }
                }
            }
        }

        protected void LateUpdate()
        {
            // Runs after Update, so ground probing and flip rotation see the X position moved this
            // frame.
            if (StatesManager.currentState != StatesManager.State.Start && StatesManager.currentState != StatesManager.State.Pause)
            {
                if (GetState() == State.Move || GetState() == State.Falling)
                {
                    UpdateGroundDisnace();
                    UpdateFlip();
                }
            }
        }
    }
}
