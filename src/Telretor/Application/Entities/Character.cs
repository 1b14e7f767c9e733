/*
 * Runs a racing character riding a bike along the level's z axis, spawning its bike, rider and
 * crown models from pools and choosing effect names from the bike name and car id. Each frame
 * outside pause and finish, Update calls UpdateStates, which runs a per-state hook and then, for
 * Start, Normal, Finish and Stop, a fixed pipeline: ground checks, animation, trail, speed, the
 * two ground Points, position, rotation and crown. Height and z come from the midpoint of a front
 * and a rear Point that speed, slope and gravity move, so ResetPoints must run before that
 * pipeline. SetState runs the On* handler and raises the public event for each state change. Speed
 * ramps are named tweens that later calls stop by name.
 */
using UnityEngine;
using DG.Tweening;
using System;
using PathologicalGames;
using Telretor.Entities;
using Telretor.Managers;
using Math = Telretor.Math;
using Telretor.Application.Managers;
using StatesManager = Telretor.Application.Managers.StatesManager;
using LevelsManager = Telretor.Application.Managers.LevelsManager;
using Telretor.Application.Entities;
using Newtonsoft.Json;
using System.Linq;

namespace Telretor.Application.Entities
{
    public abstract class Character : Entity
    {
        /// <summary>
        /// Move, Falling, Running and Jumping share Normal's value, so they are the same state.
        /// SetState(State.Move) behaves exactly like SetState(State.Normal), and any switch case on
        /// Normal also matches them.
        /// </summary>
        public enum State
        {
            None,
            Start,
            Normal,
            Move = Normal, Falling = Normal, Running = Normal, Jumping = Normal,
            Finish,
            Stop,
            Crash
        }

        /// <summary>
        /// Set in Spawn from the spawned rider, so pause, resume and animation calls need Spawn to
        /// have run first.
        /// </summary>
        protected AnimatorManager animator;
        /// <summary>
        /// Parent transform for the spawned bike and rider; Unsubscribe moves both back under it
        /// before they return to the pool.
        /// </summary>
        public Node flipTran = null;
        public Skeleton skeleton = null;
        /// <summary>
        /// Set in Spawn; its back wheel is the anchor for the trail position, and Unsubscribe
        /// resets its wheel.
        /// </summary>
        Bike bike = null;
        private Crown crown = null;
        [HideInInspector]
        private MaterialPropertyBlock block;

        [Header("Character Settings")]
        public float verticalVelocity = 0.0f;

        /// <summary>
        /// Per-frame gravity increment; OnStartFalling starts it at half of gravityMax and tweens
        /// it up to gravityMax over one second.
        /// </summary>
        protected float gravityCurrent = 0.0f;
        /// <summary>
        /// Multiplier on forward movement in UpdatePoints; ResetSpeed sets it to 1, a jump tweens
        /// it to 0.85 and landing tweens it back to 1.
        /// </summary>
        protected float speedModificationZ = 0.0f;
        public float flipInterpolationTimeFinish = 0.0f;
        public float flipInterpolationTimeStart = 0.0f;
        protected float flipAngle = 0.0f;
        protected int flipCount = 0;
        /// <summary>
        /// True between StartMove and StopMove; UpdateSpeed needs it before a platform can add
        /// boost.
        /// </summary>
        protected bool isMoved = false;
        protected bool isGrounded = false;
        protected bool isNearGround = false;
        /// <summary>
        /// Set by OnFirstGroundTouching when one Point touches ground while airborne, so that
        /// handler runs once per landing.
        /// </summary>
        protected bool isFirstGroundToching = false;

        /// <summary>
        /// Starts as None so the first SetState to any other value runs its handler.
        /// </summary>
        protected State state = State.None;

        protected float currentFlipInterpolation = 0.0f;

        /// <summary>
        /// Added to the Point midpoint in UpdatePosition; with 0 the character sits exactly at the
        /// midpoint.
        /// </summary>
        protected const float verticalOffset = 0.0f;
        protected const float horizontalOffset = 0.0f;
        protected const string perfectBoostTweenName = "PerfectBoost";
        protected const string zModificationTweenName = "ModZ";

        /// <summary>
        /// Its GameObject is where EnableCollider and DisableCollider toggle every Collider
        /// component.
        /// </summary>
        public Collider collider;
        protected Rigidbody rigidbody;
        public Point frontPoint = null;
        public Point rearPoint = null;
        /// <summary>
        /// Half the gap between the Points: ResetPoints places them this far ahead of and behind
        /// the character.
        /// </summary>
        const float pointOffset = 0.5f;
        const float pointStartPosY = 0.04f;
        protected Vector3 previousPosition;
        public const float rotationInterpolationY = 0.15f;
        public const float rotationInterpolationZ = 0.15f;
        public const float rotationInterpolationFactorY = 50.0f;
        public const float rotationInterpolationFactorZ = 90.0f;
        /// <summary>
        /// Base speed, ramped between 0 and speedRegularMax by the StartMove and StopMove tweens;
        /// GetSpeed adds the two boost speeds to it.
        /// </summary>
        public float currentRegularSpeed = 0.0f;
        protected float currentBoostSpeed = 0.0f;
        protected float currentPerfectBoostSpeed = 0.0f;
        protected const string startMoveTweenName = "StartMove";
        protected const string stopMoveTweenName = "StopMove";

        /// <summary>
        /// Minimum x change per frame that counts as steering for trail creation; at or below it,
        /// an existing trail is removed.
        /// </summary>
        protected const float trailCreationEpsilon = 0.005f;
        protected const float trailOffsetY = -0.2f;

        protected Transform trailTran;
        protected Trail trail;

        protected SpawnPool itemPool = null;
        protected SpawnPool psPool = null;
        protected SpawnPool uiPool = null;

        protected Transform bikeTran = null;
        protected Transform roleTran = null;
        protected Transform crownTran = null;
        protected Transform psTran = null;
        protected Transform smokeTran = null;
        protected Transform speedUpTran = null;

        protected string bikeName = string.Empty;
        protected string roleName = string.Empty;
        protected string smokeName = string.Empty;
        protected string speedUpName = string.Empty;
        protected string trialName = string.Empty;
        public string aiName = string.Empty;

        SkinnedMeshRenderer bodySkin = null;

        /// <summary>
        /// Applied by a subclass when bumping another bot or an obstacle; receives the x offset and
        /// a forward amount.
        /// </summary>
        protected abstract void Push(float horForce, float forwForce);

        /// <summary>
        /// Time for a full ramp from 0 to speedRegularMax; StartMove shortens it in proportion to
        /// the speed already reached.
        /// </summary>
        protected float accelerationTime
        {
            get
            {
                return SettingsManager.application.playerAccelerationTime;
            }
        }

        protected float speedRegularMax
        {
            get
            {
                return SettingsManager.application.playerRegularSpeed;
            }
        }

        protected float gravityMax
        {
            get
            {
                return SettingsManager.application.playerGravity;
            }
        }

        protected float flipPower
        {
            get
            {
                return SettingsManager.application.playerFlipPower;
            }
        }

        public event Action stateStart;
        public event Action stateNormal;
        public event Action stateFinish;
        public event Action stateStop;
        public event Action stateCrash;
        public event Action characterJumped;

        /// <summary>
        /// Freezes the rider animation; OnResume sets its speed back to 1.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            this.animator.SetSpeed(0);
        }

        protected override void OnResume()
        {
            base.OnResume();
            this.animator.SetSpeed(1);
        }

        /// <summary>
        /// Turns on the animator and calls Wait a tenth of a second later through Invoke by name,
        /// so Wait has to keep that exact method name.
        /// </summary>
        protected virtual void OnStartAnimations()
        {
            this.animator.SetEnabled(true);
            this.animator.SetSpeed(1);
            Invoke("Wait", 0.1f);

        }

        void Wait()
        {
            this.animator.Wait();
        }

        protected virtual void OnCrashAnimations()
        {
            this.animator.SetEnabled(false);
        }

        /// <summary>
        /// Only None, Normal (with its aliases), Finish and Stop toggle the run animation; Start
        /// and Crash leave it as it is. Run is on whenever GetSpeed is above zero, boosts included.
        /// </summary>
        protected virtual void UpdateAnimations()
        {
            var state = this.GetState();

            switch (state)
            {
                case State.None:
                case State.Normal:
                case State.Finish:
                case State.Stop:
                    this.animator.IsRun(this.GetSpeed() > 0);
                    break;
            }
        }

        /// <summary>
        /// Finds every Bone and BikePart under this object, including those in the spawned bike and
        /// rider, so it must run after Spawn.
        /// </summary>
        protected virtual void SubscribeBones()
        {
            var bones = GetComponentsInChildren<Bone>();

            foreach (var bone in bones)
            {
                bone.Subscribe();
            }

            var bikeParts = GetComponentsInChildren<BikePart>();

            foreach (var bikePart in bikeParts)
            {
                bikePart.Subscribe();
            }
        }

        protected virtual void UnsubscribeBones()
        {
            var bones = GetComponentsInChildren<Bone>();

            foreach (var bone in bones)
            {
                bone.Unsubscribe();
            }

            var bikeParts = GetComponentsInChildren<BikePart>();

            foreach (var bikePart in bikeParts)
            {
                bikePart.Unsubscribe();
            }
        }

        /// <summary>
        /// Gets the Rigidbody and creates the property block once, before any Subscribe or
        /// SetRiderColor.
        /// </summary>
        protected virtual void Awake()
        {
            this.InitializePhysics();
            block = new MaterialPropertyBlock();
        }

        /// <summary>
        /// Spawn comes first so the bike, rider and crown exist when the base class, child and bone
        /// subscriptions run; SubscribeBones would find no Bone or BikePart in them otherwise.
        /// </summary>
        public override void Subscribe()
        {
            Spawn();
            base.Subscribe();
            this.SubscribeChildren();
            this.SubscribeBones();

            Events.MenuState += this.OnMenuState;
            Events.GameState += this.OnGameState;
            Events.Pause += this.OnPause;
            Events.Resume += this.OnResume;
        }

        /// <summary>
        /// Resets the bike wheel and puts bike and rider back under flipTran before the
        /// unsubscribes, and returns them to the pool only at the end with Despawn. This is the
        /// reverse of Subscribe.
        /// </summary>
        public override void Unsubscribe()
        {
            bikeTran.GetComponent<Bike>().ResetWheel();
            bikeTran.SetParent(this.flipTran.transform);
            roleTran.SetParent(this.flipTran.transform);
            base.Unsubscribe();
            this.UnsubscribeChildren();
            this.UnsubscribeBones();

            Events.MenuState -= this.OnMenuState;
            Events.GameState -= this.OnGameState;
            Events.Pause -= this.OnPause;
            Events.Resume -= this.OnResume;
            Despawn();
        }

        /// <summary>
        /// Pools are looked up once and kept; Spawn runs on every Subscribe, so bike, rider and
        /// crown are fresh pool instances each time, and bikeName and roleName must be set before
        /// then.
        /// </summary>
        protected void Spawn()
        {
            if (itemPool == null)
            {
                itemPool = PoolManager.Pools["ItemPool"];
            }
            if (psPool == null)
            {
                psPool = PoolManager.Pools["PSPool"];
            }
            if (uiPool == null)
            {
                uiPool = PoolManager.Pools["UIPool"];
            }
            // Both bike and rider hang 0.5 below flipTran with zero local rotation and unit scale,
            // whatever the pooled instance held before.
            bikeTran = itemPool.Spawn(bikeName, this.flipTran.transform);
            bikeTran.localPosition = new Vector3(0, -0.5f,0);
            bikeTran.localEulerAngles = Vector3.zero;
            bikeTran.localScale = Vector3.one;
            // One array is reused for the body and both wheels: each renderer's materials are
            // replaced by a single entry holding its own first material.
            Material[] materials = new Material[1];
            materials[0]= bikeTran.Find("body").GetComponent<MeshRenderer>().materials[0];
            bikeTran.Find("body").GetComponent<MeshRenderer>().materials = materials;
            materials[0] = bikeTran.Find("FrontWheel").GetChild(0).GetComponent<MeshRenderer>().materials[0];
            bikeTran.Find("FrontWheel").GetChild(0).GetComponent<MeshRenderer>().materials = materials;
            materials[0] = bikeTran.Find("BackWheel").GetChild(0).GetComponent<MeshRenderer>().materials[0];
            bikeTran.Find("BackWheel").GetChild(0).GetComponent<MeshRenderer>().materials = materials;
            bike = bikeTran.GetComponent<Bike>();
            bike.character = this;
            
            roleTran = itemPool.Spawn(roleName, this.flipTran.transform);
            roleTran.localPosition = new Vector3(0, -0.5f,0);
            roleTran.localEulerAngles = Vector3.zero;
            roleTran.localScale = Vector3.one;
            this.animator = roleTran.GetComponent<AnimatorManager>();
            this.animator.Init();
            // The rider's body mesh is expected as the second child of the rider; SetRiderColor
            // colours this renderer.
            bodySkin = roleTran.GetChild(1).GetComponent<SkinnedMeshRenderer>();
            // The two characters after the first '_' in bikeName are parsed as a number. With
            // "X_12abc" that gives "12", then 12, which the switch below maps to 5. Without '_'
            // IndexOf gives -1, so the first two characters are used; a shorter string or
            // non-digits make Substring or float.Parse throw.
            string speedType = bikeName.Substring(bikeName.IndexOf('_')+1);
            speedType = speedType.Substring(0,2);
            float type = float.Parse(speedType);
            // Several values collapse onto one blend value: 24 becomes 1; 6, 10, 12 and 21 become
            // 5; 18 and 19 become 9; 23 becomes 22. Other values pass through unchanged.
            switch (type)
            {
                case 1:
                case 24:
                    type = 1;
                    break;
                case 5:
                case 6:
                case 10:
                case 12:
                case 21:
                    type = 5;
                    break;
                case 9:
                case 18:
                case 19:
                    type = 9;
                    break;
                case 22:
                case 23:
                    type = 22;
                    break;
            }
            // The same value drives both the wait and the run blend, so bikes in one group share
            // one pose.
            animator.SetWaitBlend(type);
            animator.SetRunBlend(type);
            skeleton = roleTran.GetComponent<Skeleton>();
            skeleton.character = this;
           

            // The crown sits on the rider's head bone, so Spawn needs the Skeleton set on the line
            // before it.
            crownTran = itemPool.Spawn("Crown", skeleton.boneHead.transform);
            crownTran.localPosition = Vector3.zero;
            crownTran.localEulerAngles = new Vector3(0,0,90);
            crownTran.localScale = Vector3.one;
            crown = crownTran.GetComponent<Crown>();
            crown.Init(roleName);

            // Both ids come from CarData icon strings parsed as int; a non-zero TryCarId replaces
            // the current car id.
            curCarId = int.Parse(CarData.Instance.GetIcon(PlayerData.Instance.CurGameCarId));
            if (PlayerData.Instance.TryCarId != 0)
            {
                curCarId = int.Parse(CarData.Instance.GetIcon(PlayerData.Instance.TryCarId));
            }
            // Groups ids by ten. Ids 1 to 10 give level 0 ("One") and 41 to 50 give level 4
            // ("Five"). Id 0 also gives 0, because integer division truncates -1/10 to 0. Ids
            // above 50 hit the default case, keeping "One" with a level of 5 or more.
            curCarLevel = (curCarId-1) / 10;
            string curCarGrade = "One";
            switch (curCarLevel)
            {
                case 0:
                    curCarGrade = "One";
                    
                    break;
                case 1:
                    curCarGrade = "Two";
                    
                    break;
                case 2:
                    curCarGrade = "Three";
                    
                    break;
                case 3:
                    curCarGrade = "Four";
                    
                    break;
                case 4:
                    curCarGrade = "Five";
                    
                    break;
                default:
                    
                    break;
            }
            // trialName and speedUpName always take the grade and, for speedUpName, the
            // two-character text parsed above; only levels of 2 and up get a smoke name.
            trialName = string.Format("TX_{0}_Trail", curCarGrade);
            speedUpName = string.Format("TX_{0}_speed_{1}", curCarGrade,speedType);
            if (curCarLevel == 0)
            {
                // An empty smokeName makes ShowSmokePS return without spawning, so levels 0 and 1
                // show no smoke.
                smokeName = string.Empty;
            }
            else if (curCarLevel == 1)
            {
                smokeName = string.Empty;
            }
            else
            {
                smokeName = string.Format("TX_{0}_{1}", curCarGrade, speedType);
                if (curCarLevel == 4 )
                {
                    trialName = string.Format("TX_{0}_Trail_{1}", curCarGrade,speedType);
                    if (bikeName.LastIndexOf("_2") == bikeName.Length - 2&& type != 25)
                    {
                        trialName += "_2";
                    }
                }
            }
            // Trail offsets below and behind the back wheel; UpdateTrailPosition scales both by
            // the cosine of the pitch.
            trailPosY = bike.backWheelDefaultPosition.y-0.1f;
            trailPosZ = -0.3f;
        }

        /// <summary>
        /// Each instance is reparented to the pool before despawning, so it no longer follows the
        /// character's hierarchy while pooled.
        /// </summary>
        protected void Despawn()
        {
            bikeTran.SetParent(itemPool.transform);
            itemPool.Despawn(bikeTran);
            roleTran.SetParent(itemPool.transform);
            itemPool.Despawn(roleTran);
            crownTran.SetParent(itemPool.transform);
            itemPool.Despawn(crownTran);
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            this.ResetRotation();
        }

        protected override void OnDestroy()
        {
        }

        /// <summary>
        /// Entering the menu always restarts the Start state; OnGameState then moves only from
        /// Start to Normal.
        /// </summary>
        protected virtual void OnMenuState()
        {
            this.SetState(State.Start);
        }

        protected virtual void OnGameState()
        {
            if (this.state == State.Start)
            {
                this.SetState(State.Normal);
            }
        }

        /// <summary>
        /// Starts the animator before any stateStart listeners run, so they see it enabled.
        /// </summary>
        protected virtual void OnStart()
        {
            this.OnStartAnimations();
            this.OnStartPhysics();

            if (this.stateStart != null)
            {
                this.stateStart.Invoke();
            }
        }

        /// <summary>
        /// Speeds are zeroed before StartMove, so a race always ramps from standstill over the full
        /// accelerationTime.
        /// </summary>
        protected virtual void OnNormal()
        {
            this.ResetSpeed();
            this.OnNormalPhysics();

            if (this.stateNormal != null)
            {
                this.stateNormal.Invoke();
            }

            this.StartMove();
        }

        /// <summary>
        /// Any running perfect-boost and start/stop ramps are stopped, so they cannot overwrite the
        /// speeds. Then all three speeds ease to zero over accelTime, and Stop is set at 80 percent
        /// of it: with accelTime 2 that is after 1.6 seconds, while the speeds are still winding
        /// down.
        /// </summary>
        protected virtual void OnFinish()
        {
            this.OnFinishPhysics();

            if (this.stateFinish != null)
            {
                this.stateFinish.Invoke();
            }

            // Read once so every tween below uses the same duration even if the setting changes
            // meanwhile.
            var accelTime = this.accelerationTime;

            if (this.IsStopMoveShouldCalled())
            {
                this.StopMove();
            }

            StopTween(perfectBoostTweenName);
            StopMoveTweens();

            Sequence(Value(accelTime, currentRegularSpeed, 0, (v) => currentRegularSpeed = v).SetEase(Ease.OutSine));
            Sequence(Value(accelTime, currentPerfectBoostSpeed, 0, (v) => currentPerfectBoostSpeed = v).SetEase(Ease.OutSine));
            Sequence(Value(accelTime, currentBoostSpeed, 0, (v) => currentBoostSpeed = v).SetEase(Ease.OutSine));
            // Sets Stop when the delay ends; if the character has crashed by then, the state still
            // switches to Stop because SetState only skips identical states.
            Sequence(Delay(accelTime * 0.8f), Finish(() => this.SetState(State.Stop)));
            Events.OnCharacterFinished();
        }

        protected virtual void OnStop()
        {
            this.OnStopPhysics();

            if (this.stateStop != null)
            {
                this.stateStop.Invoke();
            }
        }

        /// <summary>
        /// Effects and crown are hidden before the physics handler disables the colliders and
        /// before stateCrash listeners run.
        /// </summary>
        protected virtual void OnCrash()
        {
            HideCrown();
            HideSpeedUpPS();
            HideSmokePS();
            this.OnCrashAnimations();
            this.OnCrashPhysics();

            if (this.stateCrash != null)
            {
                this.stateCrash.Invoke();
            }
        }

        /// <summary>
        /// Landing zeroes the fall speed and replaces any running ModZ tween with one that brings
        /// speedModificationZ back to 1 over one second.
        /// </summary>
        protected virtual void OnGrounded()
        {
            this.verticalVelocity = 0.0f;
            this.isGrounded = true;
            StopTween(zModificationTweenName);
            Sequence(Value(1, speedModificationZ, 1, (v) => speedModificationZ = v), Name(zModificationTweenName));
        }

        /// <summary>
        /// characterJumped fires only while StatesManager is in Game, so takeoffs in the menu or
        /// during finish are not reported.
        /// </summary>
        protected virtual void OnStartFalling()
        {

            if (StatesManager.currentState == StatesManager.State.Game && characterJumped != null)
            {
                
                characterJumped();
            }
            // Flip tracking and fall speed start over on every takeoff, and the trail is removed
            // while airborne.
            this.flipAngle = 100.0f;
            this.flipCount = 0;
            this.verticalVelocity = 0.0f;
            this.isGrounded = false;
            this.isFirstGroundToching = false;
            this.currentFlipInterpolation = 0.0f;

            DestroyTrail();

            // Gravity starts at half strength and grows to full over one second; with gravityMax
            // 0.02 the per-frame increment goes from 0.01 to 0.02.
            gravityCurrent = gravityMax / 2;
            Sequence(Value(1, gravityCurrent, gravityMax, (v) => gravityCurrent = v));
            StopTween(zModificationTweenName);
            // Forward movement slows to 0.85 of normal over 1.5 seconds while in the air; the
            // tween is named so OnGrounded can cancel it.
            Sequence(Value(1.5, speedModificationZ, 0.85f, (v) => speedModificationZ = v), Name(zModificationTweenName));
        }

        protected virtual void OnFirstGroundTouching()
        {
            this.isFirstGroundToching = true;
        }

        public virtual float GetVerticalVelocity()
        {
            return this.verticalVelocity;
        }

        public virtual float GetVerticalOffset()
        {
            return verticalOffset;
        }

        /// <summary>
        /// Skipped entirely in endless mode and when GameMode equals 2; otherwise shown only if the
        /// subclass allows it and it is not already visible.
        /// </summary>
        public virtual void ShowCrown()
        {
            if (PlayerData.Instance.GameMode == GameMode.EndLessMode)
            {
                return;
            }
            if (PlayerData.Instance.GameMode == 2)
            {
                return;
            }
            if (this.IsCrownShouldShowed() && !this.crown.IsShowed())
            {
                this.crown.ShowCrown();
            }
        }

        public virtual void HideCrown()
        {
            if (this.crown.IsShowed())
            {
                this.crown.HideCrown();
            }
        }

        /// <summary>
        /// Needs Awake (for block) and Spawn (for bodySkin) to have run; the colour goes to the
        /// "_MainColor" property of the body renderer only.
        /// </summary>
        public void SetRiderColor(Color32 color)
        {
            block.SetColor("_MainColor", color);
            bodySkin.SetPropertyBlock(block);
        }

        protected virtual bool IsCrownShouldShowed()
        {
            return true;
        }

        protected virtual bool IsStopMoveShouldCalled()
        {
            return true;
        }

        /// <summary>
        /// Tweens stop first so running ramps cannot overwrite the reset speeds. Points are rebuilt
        /// before UpdatePosition, which reads them, and previousPosition is stored after it so the
        /// next rotation step sees no sideways change. Setting None before Start forces OnStart
        /// even if the state was already Start.
        /// </summary>
        public virtual void Reset()
        {
            this.StopTweens();
            this.verticalVelocity = 0.0f;
            this.isGrounded = true;
            this.isFirstGroundToching = true;
            this.ResetPhysics();
            this.ResetTrail();
            this.ResetSpeed();
            this.ResetPoints();
            this.UpdatePosition();
            this.UpdatePreviousPosition();
            this.ResetRotation();
            this.SetState(State.None);
            this.SetState(State.Start);
        }

        public virtual bool IsGrounded()
        {
            return this.isGrounded;
        }

        /// <summary>
        /// Handlers run only on a real change; repeating the current state, or setting None, runs
        /// nothing.
        /// </summary>
        public virtual void SetState(State state)
        {
            if (this.state != state)
            {
                this.state = state;

                switch (this.state)
                {
                    case State.Start:
                        this.OnStart();
                        break;

                    case State.Normal:
                        this.OnNormal();
                        break;

                    case State.Finish:
                        this.OnFinish();
                        break;

                    case State.Stop:
                        this.OnStop();
                        break;

                    case State.Crash:
                        this.OnCrash();
                        break;
                }
            }
        }

        public virtual State GetState()
        {
            return this.state;
        }

        protected virtual void UpdateStart()
        {

        }

        /// <summary>
        /// Finishes once both Points are grounded past the level length. The second check applies
        /// when GameMode equals 2 and time is up, but waits until both Points are grounded and
        /// neither is on a trampoline. If both hold in one frame, the second SetState is ignored.
        /// </summary>
        protected virtual void UpdateNormal()
        {
            if (IsPointsGrounded() && GetPositionZ() > LevelsManager.GetLevelLength())
            {
                SetState(State.Finish);
            }
            if (PlayerData.Instance.GameMode == 2 && IsPointsGrounded() && !IsAnyPointsOnTrampoline() && GamePanel.Instance.progress.GetGameTime() <= 0)
            {
                
                SetState(State.Finish);
            }
        }

        protected virtual void UpdateFinish()
        {
           
        }

        protected virtual void UpdateStop()
        {

        }

        protected virtual void UpdateCrash()
        {

        }

        /// <summary>
        /// Crown follows race position each Normal frame: shown in first place, hidden otherwise.
        /// </summary>
        protected virtual void UpdateCrown()
        {
            if (CharactersManager.GetCharacterPlace(this) == 1)
            {
                this.ShowCrown();
            }
            else
            {
                this.HideCrown();
            }
        }

        /// <summary>
        /// Uses the Points' ground flags to switch between air and ground. A grounded character
        /// with neither Point on ground starts falling. An airborne one first marks the first touch
        /// when one Point lands, and counts as landed only when both do.
        /// </summary>
        protected virtual void UpdateGroundState()
        {
            switch (this.state)
            {
                case State.Start:
                case State.Normal:
                case State.Finish:
                    if (this.IsGrounded())
                    {
                        if (!this.IsAnyPointsGrounded())
                        {
                            OnStartFalling();
                        }
                    }
                    else
                    {
                        if (this.IsAnyPointsGrounded() && !this.isFirstGroundToching)
                        {
                            this.OnFirstGroundTouching();
                        }

                        if (this.IsPointsGrounded())
                        {
                            this.OnGrounded();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs the per-state hook first, then the shared pipeline for every state except None and
        /// Crash. Ground state comes before the Points move, position is taken from the moved
        /// Points, rotation compares it with the last position, and previousPosition is stored last
        /// for the next frame.
        /// </summary>
        protected virtual void UpdateStates()
        {
            switch (this.state)
            {
                case State.Start:
                    this.UpdateStart();
                    break;

                case State.Normal:
                    this.UpdateNormal();
                    break;

                case State.Finish:
                    this.UpdateFinish();
                    break;

                case State.Stop:
                    this.UpdateStop();
                    break;

                case State.Crash:
                    this.UpdateCrash();
                    break;
            }

            switch (this.state)
            {
                case State.Start:
                case State.Normal:
                case State.Finish:
                case State.Stop:
                    this.UpdateGroundState();
                    this.UpdateAnimations();
                    this.UpdateTrail();
                    this.UpdateSpeed();
                    this.UpdatePoints();
                    this.UpdatePosition();
                    this.UpdateRotation();
                    // The crown is updated only during Normal, so it stays as last set after
                    // finishing or stopping.
                    if (this.state == State.Normal)
                    {
                        this.UpdateCrown();
                    }
                    this.UpdatePreviousPosition();
                    break;
            }
        }

        /// <summary>
        /// Nothing runs while StatesManager is paused or finished, including taunts, so characters
        /// freeze in place.
        /// </summary>
        protected virtual void Update()
        {
            if (StatesManager.currentState != StatesManager.State.Pause &&
                StatesManager.currentState != StatesManager.State.Finish)
            {
                UpdateStates();
                if (!(this is Player))
                {
                    //出现说话
                    wasAheadOfPlayer = isAheadOfPlayer;
                    // isAheadOfPlayer is true while this bot is ahead of the player in z. A taunt
                    // fires only on the frame the bot falls from ahead to behind. The bubble side
                    // follows which side of the player the bot is on in x.
                    isAheadOfPlayer = this.transform.position.z > PlayerManager.player.transform.position.z;
                    if (wasAheadOfPlayer != isAheadOfPlayer)
                    {
                        if (isAheadOfPlayer == false)
                        {
                            // A positive x difference means the bot is on the player's right; the
                            // bubble side flag is set to the opposite.
                            if ((transform.position - PlayerManager.player.transform.position).x > 0)
                            {
                                ShowTalk(this, TalkType.Pass, false);

                            }
                            else
                            {
                                
                                ShowTalk(this, TalkType.Pass, true);
                            }
                        }
                    }
                }


            }
        }


        protected virtual void InitializePhysics()
        {
            this.rigidbody = this.GetComponent<Rigidbody>();
        }

        protected virtual void OnStartPhysics()
        {
        }

        protected virtual void OnNormalPhysics()
        {
        }

        protected virtual void OnFinishPhysics()
        {

        }

        protected virtual void OnStopPhysics()
        {
        }

        /// <summary>
        /// Disabling every collider on crash stops further collision handlers from firing for this
        /// character.
        /// </summary>
        protected virtual void OnCrashPhysics()
        {
            this.DisableCollider();
        }

        protected virtual void OnCollisionWithPickup(Node pickup)
        {
        }

        /// <summary>
        /// Pushes the box with an explosion of force 20 and radius 8 centred three units behind the
        /// character, so it is thrown mostly away from the character.
        /// </summary>
        protected virtual void OnCollisionWithMisc(Node misc)
        {
            Rigidbody rigidbody = misc.GetComponent<Rigidbody>();
            
            if (rigidbody != null)
            {
                rigidbody.AddExplosionForce(20.0f, this.transform.position + Vector3.back * 3.0f, 8.0f);
              
            }
        }

        /// <summary>
        /// A missing Character component ends here. If either side is airborne and the other is the
        /// player, this character crashes and the player gets the kill reward. With both grounded,
        /// the player again makes this one crash, while another bot is pushed aside by the position
        /// difference. An airborne bump with a non-player does nothing.
        /// </summary>
        protected virtual void OnCollisionWithCharacter(Character character)
        {
            if (character==null)
            {
                return;
            }
            if (!this.isGrounded || !character.isGrounded)
            {
                if (character is Player)
                {
                    // The two bubbles go on opposite sides, following which side of the other
                    // character this one is on in x.
                    if ((transform.position - character.transform.position).x > 0)
                    {
                        character.ShowTalk(character, TalkType.Attack, true);
                        ShowTalk(this, TalkType.BeAttack, false);
                    }
                    else
                    {
                        character.ShowTalk(character, TalkType.Attack, false);
                        ShowTalk(this, TalkType.BeAttack, true);
                    }
                    this.SetState(State.Crash);
                    Events.OnBotCollidedWithPlayer(true);
                    PlayerManager.player.ShowCoinTip(2);
                    GamePanel.Instance.CheckGameMissions(GameMissionsType.Kill, 1);
                    AudioManager.Instance.PlaySound(SoundName.BeAttack);
                }
            }
            else
            {
                Vector3 diff = this.transform.position - character.transform.position;

                if (character is Player)
                {
                    if (diff.x > 0)
                    {
                        character.ShowTalk(character, TalkType.Attack, true);
                        ShowTalk(this, TalkType.BeAttack, false);
                    }
                    else
                    {
                        character.ShowTalk(character, TalkType.Attack, false);
                        ShowTalk(this, TalkType.BeAttack, true);
                    }
                    this.SetState(State.Crash);
                    Events.OnBotCollidedWithPlayer(true);
                    PlayerManager.player.ShowCoinTip(2);
                    GamePanel.Instance.CheckGameMissions(GameMissionsType.Kill, 1);
                    AudioManager.Instance.PlaySound(SoundName.BeAttack);

                }
                else
                {
                    this.Push(diff.x, diff.z);
                }
            }
        }

        /// <summary>
        /// The Ground layer also routes here, so a player touching ground-layer geometry while not
        /// grounded crashes. Anything else is pushed sideways away from the obstacle's centre with
        /// a small fixed forward amount of 0.1.
        /// </summary>
        protected virtual void OnCollisionWithObstacle(GameObject obstacle)
        {
            if (this is Player && !IsGrounded())
            {
                this.SetState(State.Crash);
            }
            else
            {
               
            Vector3 direction = this.transform.position - obstacle.transform.position;

            this.Push(direction.x, 0.1f);
            }
        }

        protected virtual void OnTriggerEnter(Collider collider)
        {
        }

        /// <summary>
        /// Dispatch is by the collided object's layer name; objects on other layers are ignored.
        /// </summary>
        public virtual void OnCollisionEnter(Collision collision)
        {
            
            string layerName = LayerMask.LayerToName(collision.gameObject.layer);
            switch (layerName)
            {
                case "Pickups":
                    OnCollisionWithPickup(collision.gameObject.GetComponent<Node>());
                    break;
                case "Character":
                    OnCollisionWithCharacter(collision.gameObject.GetComponent<Character>());
                    break;
                case "Box":
                    OnCollisionWithMisc(collision.gameObject.GetComponent<Node>());
                    break;
                case "Ground":
                case "Obstacles":
                case "Trampoline":
                case "BoostPlatform":
                    
                    OnCollisionWithObstacle(collision.gameObject);
                    break;
                default:
                    break;
            };
        }

        protected virtual void ResetPhysics()
        {
            this.EnableCollider();
        }

        /// <summary>
        /// Toggles every Collider on the GameObject that holds the collider field, not only that
        /// one component.
        /// </summary>
        protected virtual void EnableCollider()
        {
            foreach (var collider in collider.gameObject.GetComponents<Collider>())
            {
                collider.enabled = true;
            }
        }

        protected virtual void DisableCollider()
        {
            foreach (var collider in collider.gameObject.GetComponents<Collider>())
            {
                collider.enabled = false;
            }

        }

        /// <summary>
        /// Any old Points are destroyed first, then two new ones are placed 0.5 ahead of and behind
        /// the character at height 0.04; at z 20 they sit at 20.5 and 19.5.
        /// </summary>
        protected virtual void ResetPoints()
        {
            this.ClearPoints();

            this.frontPoint = PoolsManager.CreateElement<Point>();
            this.frontPoint.SetPosition(0, pointStartPosY, this.GetPositionZ() + pointOffset);
            this.frontPoint.SetCharacter(this);

            this.rearPoint = PoolsManager.CreateElement<Point>();
            this.rearPoint.SetPosition(0, pointStartPosY, this.GetPositionZ() - pointOffset);
            this.rearPoint.SetCharacter(this);
        }

        public Point GetFrontPoint()
        {
            return this.frontPoint;
        }

        public Point GetRearPoint()
        {
            return this.rearPoint;
        }

        /// <summary>
        /// Both Points must be grounded; this is the condition for landing, finishing and trail
        /// creation.
        /// </summary>
        public bool IsPointsGrounded()
        {
            return this.GetFrontPoint().IsGrounded() && this.GetRearPoint().IsGrounded();
        }

        public bool IsAnyPointsGrounded()
        {
            return this.GetFrontPoint().IsGrounded() || this.GetRearPoint().IsGrounded();
        }

        public bool IsAnyPointsOnPlatform()
        {
            return this.GetFrontPoint().IsOnPlatform() || this.GetRearPoint().IsOnPlatform();
        }
        public bool IsAnyPointsOnFlatBoostPlatform()
        {
            return this.GetFrontPoint().IsOnFlatBoostPlatform() || this.GetRearPoint().IsOnFlatBoostPlatform();
        }
        public bool IsAnyPointsOnTrampoline()
        {
            return this.GetFrontPoint().IsOnTrampoline() || this.GetRearPoint().IsOnTrampoline();
        }

        /// <summary>
        /// Destroy is called only on Points that exist, so the first ResetPoints with null fields
        /// is fine.
        /// </summary>
        private void ClearPoints()
        {
            this.frontPoint?.Destroy();
            this.rearPoint?.Destroy();
            this.frontPoint = null;
            this.rearPoint = null;
        }

        /// <summary>
        /// Gravity and movement are per frame scaled by Time.timeScale, not by frame time, so
        /// speeds and gravity are distances per frame.
        /// </summary>
        protected virtual void UpdatePoints()
        {
            switch (this.state)
            {
                case State.None:
                case State.Start:
                case State.Normal:
                case State.Finish:
                case State.Stop:

                    if (!this.IsPointsGrounded())
                    {
                        // Fall speed grows only while at least one Point is off the ground, and
                        // resets to 0 once both are grounded.
                        verticalVelocity += gravityCurrent * Time.timeScale;
                    }
                    else
                    {
                        this.verticalVelocity = 0.0f;
                    }

                    // This local shadows the horizontalOffset constant. Both Points advance by
                    // speed times the forward z component times speedModificationZ; at speed 0.5,
                    // facing straight ahead, in the air (0.85) they move 0.425.
                    float horizontalOffset = this.GetSpeed() * this.transform.forward.z * Time.timeScale * speedModificationZ;

                    this.frontPoint.SetPositionZ(this.frontPoint.GetPositionZ() + horizontalOffset);
                    this.rearPoint.SetPositionZ(this.rearPoint.GetPositionZ() + horizontalOffset);

                    // Climbing or descending follows the forward y component at 70 percent of
                    // speed, moving both Points equally so their gap stays fixed.
                    var slopeDelta = this.GetSpeed() * this.transform.forward.y * 0.7f * Time.timeScale;
                    this.frontPoint.SetPositionY(this.frontPoint.GetPositionY() + slopeDelta);
                    this.rearPoint.SetPositionY(this.rearPoint.GetPositionY() + slopeDelta);

                    // Only positive fall speed lowers the Points; being grounded sets it to 0
                    // above.
                    if (this.verticalVelocity > 0)
                    {
                        var verticalDelta = this.verticalVelocity * Time.timeScale;
                        this.frontPoint.SetPositionY(this.frontPoint.GetPositionY() - verticalDelta);
                        this.rearPoint.SetPositionY(this.rearPoint.GetPositionY() - verticalDelta);
                    }

                    break;

                default:
                    break;
            }
        }


        protected virtual void UpdatePreviousPosition()
        {
            this.previousPosition = this.GetPosition();
        }

        /// <summary>
        /// Height and z are the Points' midpoint plus the two class constants. With front (y 1, z
        /// 10.5) and rear (y 0, z 9.5) the character sits at y 0.5, z 10. x is never set here.
        /// </summary>
        protected virtual void UpdatePosition()
        {
            switch (this.state)
            {
                case State.Start:
                case State.Normal:
                case State.Finish:
                case State.Stop:
                    var frontPosition = this.frontPoint.transform.position;
                    var rearPosition = this.rearPoint.transform.position;

                    this.SetPositionY(((frontPosition.y + rearPosition.y) * 0.5f) + verticalOffset);
                    this.SetPositionZ(((frontPosition.z + rearPosition.z) * 0.5f) + horizontalOffset);
                    break;

                default:
                    break;
            }
        }

        protected virtual void ResetRotation()
        {
            this.SetRotation(0, 0, 0);
        }

        /// <summary>
        /// Yaw and roll lean into sideways motion: the x change since last frame, passed through
        /// Math.Range with bounds -0.3 and 0.3, is scaled by 50 for yaw (negated) and 90 for roll.
        /// If Math.Range leaves a change of 0.1 as is, the targets are -5 and 9 degrees.
        /// </summary>
        protected virtual void UpdateRotation()
        {
            float interpolationFactorY = rotationInterpolationFactorY * Math.Range(previousPosition.x - this.GetPositionX(), -0.3f, 0.3f);
            float interpolationFactorZ = rotationInterpolationFactorZ * Math.Range(previousPosition.x - this.GetPositionX(), -0.3f, 0.3f);
            this.LerpRotationY(-interpolationFactorY, rotationInterpolationY * Time.timeScale);
            this.LerpRotationZ(interpolationFactorZ, rotationInterpolationZ * Time.timeScale);

            switch (this.state)
            {
                case State.Start:
                case State.Normal:
                case State.Finish:
                case State.Stop:
                    var frontPosition = this.frontPoint.transform.position;
                    var rearPosition = this.rearPoint.transform.position;
                    var rearToFront = (frontPosition - rearPosition);

                    if (this.IsPointsGrounded())
                    {
                        // Pitch follows the line from the rear to the front Point. Level ground
                        // gives Atan2(1, 0) = 90 degrees, minus 90 = 0, and an equal rise and run
                        // gives 45 - 90 = -45. The turn rate goes from 0.1 at standstill to 0.5 at
                        // full regular speed.
                        this.LerpRotationX(Mathf.Atan2(rearToFront.z, rearToFront.y) * Mathf.Rad2Deg - rotationInterpolationFactorZ, 0.1f + 0.4f * this.GetSpeedFactor());
                    }
                    else
                    {
                        // In the air the pitch eases slowly back to level.
                        this.LerpRotationX(0, 0.01f * Time.timeScale);
                    }

                    break;

                default:
                    break;
            }
        }

        protected virtual void ResetSpeed()
        {
            speedModificationZ = 1;
            this.currentPerfectBoostSpeed = 0.0f;
            this.currentRegularSpeed = 0.0f;
            this.currentBoostSpeed = 0.0f;
        }

        /// <summary>
        /// Total speed used for movement and the run animation; it can exceed speedRegularMax while
        /// boosted.
        /// </summary>
        public virtual float GetSpeed()
        {
            return this.currentRegularSpeed + this.currentBoostSpeed + this.currentPerfectBoostSpeed;
        }

        /// <summary>
        /// 1 at full regular speed; boosts are excluded. A zero speed setting gives an infinite or
        /// NaN float result, not an exception.
        /// </summary>
        public virtual float GetSpeedFactor()
        {
            return this.currentRegularSpeed / this.speedRegularMax;
        }

        public virtual float GetBoostedSpeedFactor()
        {
            return (this.currentRegularSpeed + this.currentBoostSpeed) / this.speedRegularMax;
        }

        /// <summary>
        /// Can pass 1, since the perfect boost is not limited by playerMaxBoostSpeed.
        /// </summary>
        public virtual float GetBoostFactor()
        {
            return (this.currentBoostSpeed + this.currentPerfectBoostSpeed) / SettingsManager.application.playerMaxBoostSpeed;
        }

        public virtual float GetNormalizedBoostValue()
        {
            return this.currentBoostSpeed / SettingsManager.application.playerMaxBoostSpeed;
        }

        /// <summary>
        /// Each call adds playerBoostSpeed and clamps the result to between 0 and
        /// playerMaxBoostSpeed.
        /// </summary>
        protected virtual void Boost()
        {
            this.currentBoostSpeed = Mathf.Clamp(this.currentBoostSpeed + SettingsManager.application.playerBoostSpeed, 0, SettingsManager.application.playerMaxBoostSpeed);
        }

        /// <summary>
        /// Boost builds every frame on a platform while moving, or on a trampoline whether moving
        /// or not; otherwise it decays by 0.001 per frame to 0.
        /// </summary>
        protected virtual void UpdateSpeed()
        {
            if (((this.IsAnyPointsOnPlatform() && isMoved) || this.IsAnyPointsOnTrampoline()))
            {
                Boost();
            }
            else
            {
                this.currentBoostSpeed = Math.Max(this.currentBoostSpeed - 0.001f, 0);
            }
        }

        /// <summary>
        /// A perfect landing shows the speed-up effect and uses the perfect settings; otherwise the
        /// common ones. The boost rises to power over timeStart and then falls to 0 over
        /// timeFinish.
        /// </summary>
        protected void PerfectBoost(bool perfect,int flips)
        {

            float power = 0;
            float timeStart = 0;
            float timeFinish = 0;

            if (perfect)
            {
                this.ShowSpeedUpPS();
                power = SettingsManager.application.playerPerfectBoostSpeed;
                timeStart = SettingsManager.application.playerPerfectStartTime;
                timeFinish = SettingsManager.application.playerPerfectEndTime;
            }
            else
            {
                power = SettingsManager.application.playerCommonBoostSpeed;
                timeStart = SettingsManager.application.playerCommonStartTime;
                timeFinish = SettingsManager.application.playerCommonEndTime;
            }
            power *= Mathf.Pow(flips,0);
            StopTween(perfectBoostTweenName);
         // Both the rise and the fall carry the same name, so the StopTween call above, and the
         // one in OnFinish, cancel whichever stage is running.
         Sequence(Value(timeStart, currentPerfectBoostSpeed, power, (v) => currentPerfectBoostSpeed = v), Finish(() => Sequence(Value(timeFinish, currentPerfectBoostSpeed, 0, (v) => currentPerfectBoostSpeed = v), Name(perfectBoostTweenName))), Name(perfectBoostTweenName));
        }

        /// <summary>
        /// Ramps only while StatesManager is in Game, Pause or Finish. The remaining time is
        /// proportional to the missing speed: with accelerationTime 2 and half of max reached, the
        /// ramp takes 1 second.
        /// </summary>
        protected virtual void StartMove()
        {
            var state = StatesManager.currentState;

            switch (state)
            {
                case StatesManager.State.Game:
                case StatesManager.State.Pause:
                case StatesManager.State.Finish:
                    this.StopMoveTweens();
                    this.isMoved = true;
                    var accelerationTime = this.accelerationTime * (1 - this.currentRegularSpeed / speedRegularMax);
                    Sequence(Value(accelerationTime, this.currentRegularSpeed, this.speedRegularMax, (v) => this.currentRegularSpeed = v).SetEase(Ease.InSine), Name(startMoveTweenName));
                    break;
            }
        }

        /// <summary>
        /// Slows regular speed to 0 in a fixed 1.5 seconds, whatever the current speed.
        /// </summary>
        protected virtual void StopMove()
        {
            this.StopMoveTweens();
            this.isMoved = false;

            Sequence(Value(1.5, this.currentRegularSpeed, 0, (v) => this.currentRegularSpeed = v).SetEase(Ease.Linear), Name(stopMoveTweenName));
        }

        /// <summary>
        /// Both ramps write currentRegularSpeed, so each new ramp stops the other first.
        /// </summary>
        protected virtual void StopMoveTweens()
        {

            StopTween(startMoveTweenName);
            StopTween(stopMoveTweenName);
        }

        /// <summary>
        /// Only the player gets a trail; for bots trailTran stays null, so UpdateTrail keeps asking
        /// and nothing is spawned. Levels below 4 tint the trail by car id, while level 4 relies on
        /// its own prefab.
        /// </summary>
        protected virtual void CreateTrail()
        {
            if (this is Player)
            {
                trailTran = psPool.Spawn(trialName);
                trail = trailTran.GetComponent<Trail>();
                if (trail==null)
                {
                    trail = trailTran.gameObject.AddComponent<Trail>();
                }
                if (curCarLevel<4)
                {
                    trailTran.GetChild(0).GetComponent<TrailRenderer>().material.SetColor("_TintColor", SettingsManager.trialcolor.GetTrialColor(curCarId));

                }
                // Places the trail at the wheel before clearing it, so the first segment does not
                // stretch from wherever the pooled instance last was.
                UpdateTrailPosition();
                ClearTrailPosition();
            }

        }

        protected virtual void DestroyTrail()
        {
            if (trailTran!=null)
            {
                psPool.Despawn(trailTran);
            }
            trailTran = null;

        }

        protected virtual void ResetTrail()
        {
            if (trailTran != null)
            {
                psPool.Despawn(trailTran);
            }
            trailTran = null;
        }

        protected virtual bool IsTrailCreated()
        {
            return trailTran != null;
        }

        /// <summary>
        /// At exactly trailCreationEpsilon both this and IsTrailCreateNeeded are true, so a trail
        /// is both created and removed at that value.
        /// </summary>
        protected virtual bool IsTrailDestroyNeeded()
        {
            return Math.Abs(this.transform.position.x - previousPosition.x) <= trailCreationEpsilon;
        }

        protected virtual bool IsTrailCreateNeeded()
        {
            return Math.Abs(this.transform.position.x - previousPosition.x) >= trailCreationEpsilon;
        }
        protected virtual void ClearTrailPosition()
        {
            trail?.ClearTrail();
        }
        float trailPosY = 0;
        float trailPosZ = 0;
        private string luodiName = "TX_LuoDi";
        private int curCarId;
        private int curCarLevel;
        private Transform luodiTran;
        private Transform talkItem;
        private Sequence sequence;

        /// <summary>
        /// At level pitch the trail sits trailPosY below and trailPosZ behind the back wheel; at 60
        /// degrees both offsets are halved.
        /// </summary>
        protected virtual void UpdateTrailPosition()
        {
            float rotationX = Mathf.Abs(transform.localEulerAngles.x) * Mathf.Deg2Rad;
            float posY = Mathf.Cos(rotationX) * trailPosY;
            float posZ = Mathf.Cos(rotationX) * trailPosZ;
            trail?.SetPosition(bike.backWheel.transform.position - new Vector3(0, posY, posZ));
        }

        /// <summary>
        /// In Normal a trail appears only while steering with both Points grounded, and is removed
        /// when sideways motion stops. In Finish it is created once grounded and then kept. The
        /// position is updated every frame whatever the state.
        /// </summary>
        protected virtual void UpdateTrail()
        {
            switch (this.state)
            {
                case State.Normal:
                    if (this.IsTrailCreated())
                    {
                        if (this.IsTrailDestroyNeeded())
                        {
                            this.DestroyTrail();
                        }
                    }
                    else
                    {
                        if (this.IsPointsGrounded() && this.IsTrailCreateNeeded())
                        {
                            this.CreateTrail();
                        }
                    }
                    break;

                case State.Finish:
                    if (this.IsPointsGrounded() && !this.IsTrailCreated())
                    {
                        this.CreateTrail();
                    }
                    break;
            }
            this.UpdateTrailPosition();
        }

        /// <summary>
        /// Shown only during Normal, only once at a time, and only when Spawn gave a smoke name.
        /// </summary>
        public void ShowSmokePS()
        {
            if (this.state != State.Normal)
            {
                return;
            }
            if (this.smokeTran != null)
            {
                return;
            }
            if (string.IsNullOrEmpty(smokeName))
            {
                return;
            }
            this.smokeTran = this.psPool.Spawn(this.smokeName, this.transform);
            this.smokeTran.localPosition = Vector3.zero;
        }
        public void HideSmokePS()
        {
            if (this.smokeTran == null)
            {
                return;
            }
            this.psPool.Despawn(this.smokeTran);
            this.smokeTran = null;
        }
        public void ShowSpeedUpPS()
        {
            if (this.state != State.Normal)
            {
                return;
            }
            if (this.speedUpTran != null)
            {
                return;
            }
            if (string.IsNullOrEmpty(speedUpName))
            {
                return;
            }
            // Spawned under the character so it follows it, and hidden after two seconds.
            this.speedUpTran = this.psPool.Spawn(this.speedUpName, this.transform);
            this.speedUpTran.localPosition = Vector3.zero;

            Invoke("HideSpeedUpPS", 2f);
        }
        public void HideSpeedUpPS()
        {
            // Cancels the pending timed hide so an earlier timer cannot remove a later effect.
            CancelInvoke("HideSpeedUpPS");
            if (this.speedUpTran == null)
            {
                return;
            }
            this.psPool.Despawn(this.speedUpTran);
            this.speedUpTran = null;
        }
        public void ShowLuoDiPS()
        {
            if (this.state != State.Normal)
            {
                return;
            }
            if (this.luodiTran != null)
            {
                return;
            }
            if (string.IsNullOrEmpty(luodiName))
            {
                return;
            }
            this.luodiTran = this.psPool.Spawn(this.luodiName, this.transform);
            this.luodiTran.localPosition = Vector3.zero;

            // Hidden after one second; HideLuoDiPS cancels that timer when called directly.
            Invoke("HideLuoDiPS", 1f);
        }
        public void HideLuoDiPS()
        {
            CancelInvoke("HideLuoDiPS");
            if (this.luodiTran == null)
            {
                return;
            }
            this.psPool.Despawn(this.luodiTran);
            this.luodiTran = null;
        }

        /// <summary>
        /// Skipped when talk is disabled in BuildSetting. Only one bubble per character is kept: an
        /// existing one is despawned and its tween killed first. The new one scales up in 0.3 s,
        /// stays 1 s and shrinks in 0.3 s, then is despawned 1.6 s after the call.
        /// </summary>
        private void ShowTalk(Character character, TalkType talkType, bool isRight)
        {
            if (!BuildSetting.Instance.IsShowTalk)
            {
                return;
            }
            if (talkItem != null)
            {
                uiPool.Despawn(talkItem);
                talkItem = null;
                sequence.Kill();
            }
            talkItem = uiPool.Spawn("DialogueItem");
            talkItem.GetComponent<DialogueItem>().Init(isRight, talkType, character);
            talkItem.localScale = Vector3.zero;
            sequence = DOTween.Sequence();
            sequence.Append(talkItem.DOScale(Vector3.one, 0.3f));
            sequence.AppendInterval(1);
            sequence.Append(talkItem.DOScale(Vector3.zero, 0.3f));
           
            sequence.OnComplete(() => {
                uiPool.Despawn(talkItem);
                talkItem = null;
            });
        }

        /// <summary>
        /// Compared each frame in Update so the pass taunt fires only on the frame the bot drops
        /// behind the player.
        /// </summary>
        bool wasAheadOfPlayer = false;
        bool isAheadOfPlayer = false;
    }
}
