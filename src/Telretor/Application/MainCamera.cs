/*
 * A follow-camera rig. The outer transform chases the player during gameplay, and a child node
 * (component) holds the view offset, pitch and field of view. Event handlers registered in
 * Subscribe tween that node between start, in-game and finish framings. Two flags decide whether
 * the per-frame follow and pitch updates in LateUpdate run. CameraReset snaps the rig instantly,
 * and Update publishes the rig position to shaders every frame.
 */
using System;
using DG.Tweening;
using Telretor;
using Telretor.Application.Entities;
using Telretor.Application.Managers;

using UnityEngine;

namespace Telretor.Application
{
	public class MainCamera : Telretor.Entities.Camera
	{
		#region Fields
		[Header("MainCamera References")]
		public Telretor.Entities.Node component ;
		#endregion
		
		#region Protected Fields 
		/// <summary>
		/// The rig's X follows only 75% of the player's X, so a player at x = 2 gives a target of
		/// 1.5.
		/// </summary>
		protected float positionSensitivityX       = 0.75f;
		/// <summary>
		/// Per-frame lerp fractions, multiplied by Time.timeScale. Z starts at 1, which means
		/// instant tracking, until OnGameState eases it down.
		/// </summary>
		protected float positionInterpolationFactorX = 0.5f;
		protected float positionInterpolationFactorY = 0.05f;
		protected float positionInterpolationFactorZ = 1f;

		/// <summary>
		/// The field of view that CameraReset applies and that the perfect-landing zoom returns to.
		/// </summary>
		protected float fieldDefault               = 70f;
		protected float fieldInterpolationFactor   = 0.5f;

		[Header("开场镜头角度")]
		public Vector3 cameraStartRot  = new Vector3( 27f, -21f, 0f);
		[Header("游戏镜头角度")]
		public Vector3 cameraGameRot   = new Vector3( 27f, -5f, 0f);
		[Header("结束镜头角度")]
		public Vector3 cameraFinishRot = new Vector3( 40f, -40f, 0f);

		[Header("开场镜头距离")]
		public Vector3 cameraStartPos  = new Vector3( 1.25f, 2.3f, -2.9f);
		[Header("游戏镜头距离")]
		public Vector3 cameraGamePos   = new Vector3( 1f, 4.5f, -5f);
		[Header("结束镜头距离")]
		public Vector3 cameraFinishPos = new Vector3( 1.85f, 3f, -2.1f);

		/// <summary>
		/// Set true only when the in-game rotate tween finishes. It gates UpdateRotation in
		/// LateUpdate so per-frame pitch does not fight that tween.
		/// </summary>
		protected bool isAllowCameraRotaion;
		/// <summary>
		/// MoveToward clears this while its own move tween runs, so UpdatePosition does not
		/// overwrite the tweened position.
		/// </summary>
		protected bool isFollowPlayer;

		#endregion

		#region Unity Property 
		Player player {
			get { return Telretor.Application.Managers.PlayerManager.player; }
		}
		#endregion

		public override void Subscribe() {
			base.Subscribe();
			Events.Reset                 += OnReset;
			Events.GameState             += OnGameState;
			Events.CameraResetRequest    += OnCameraResetRequest;

			Events.PlayerFinished        += OnPlayerFinished;

			Events.PlayerLanded          += OnPlayerLanded;
			Events.PlayerCrashed         += OnPlayerCrashed;

			Events.Pause                 += OnPause;
			Events.Resume                += OnResume;
			// The far clip plane is set here from the quality level, which is cast to an int to
			// index farClipPlaneArr.
			SetFarClipPlane(SingletonBase<SettingData>.Instance.QualityLevel);
		}


		public override void Unsubscribe(){
			base.Unsubscribe();
			Events.Reset                 -= OnReset;
			Events.GameState             -= OnGameState;
			Events.CameraResetRequest    -= OnCameraResetRequest;
			
			Events.PlayerFinished        -= OnPlayerFinished;
			
			Events.PlayerLanded          -= OnPlayerLanded;
			Events.PlayerCrashed         -= OnPlayerCrashed;

			Events.Pause                 -= OnPause;
			Events.Resume                -= OnResume;
		}
		
		protected override void OnCreate() {
			base.OnCreate();
			CameraReset();
		}

		#region Event Handling 
		// 监听玩家重置事件
		protected virtual void OnReset() {
			CameraReset();
		}

		protected virtual void OnApplicationLoaded() {
			CameraReset();
		}

		// 监听相机重置请求
		public virtual void OnCameraResetRequest() {
			CameraReset();
		}

		// 重置相机状态到默认值
		public virtual void CameraReset() {
			// Running tweens are stopped first so they cannot overwrite the snapped values on
			// later frames.
			StopTweens();

			isAllowCameraRotaion = false;
			isFollowPlayer       = true;

			component.StopTweens();			
			component.SetField(fieldDefault);

			Vector3 pPos = player.transform.position;
			UpdateRotation(pPos, true); 

			// After a successful level, the rig transform is left in place and the node takes the
			// finish framing. Otherwise the rig is zeroed and the node takes the start framing.
			if (!LevelsManager.currentLevelSucceed) {
				SetPosition(0, 0, 0);
				SetRotation(0, 0, 0);
				
				component.SetPosition(cameraStartPos);
				component.SetRotation(cameraStartRot);
			}
			else {
				component.SetPosition(cameraFinishPos);
				component.SetRotation(cameraFinishRot);
			}
			// Passing isInstant skips the forward-only Z clamp, so the reset can also move the rig
			// backward.
			UpdatePosition(pPos, true); 
		}


		// 监听玩家死亡事件
		protected virtual void OnPlayerCrashed() {
		}

		// 监听玩家着陆事件
		protected virtual void OnPlayerLanded(bool perfect, int flips) {
			// Only a perfect landing with at least one flip zooms the field of view out to 80 and
			// then back to the default.
			if (perfect && flips > 0) {
				float dur0 = SettingsManager.application.playerPerfectStartTime;
				float dur1 = SettingsManager.application.playerPerfectEndTime;
				
				component.Sequence(
					component.Field(dur0, 80).SetEase(DG.Tweening.Ease.InOutSine),
					component.Field(dur1, fieldDefault).SetEase(DG.Tweening.Ease.InOutSine)
				);
			}
		}

		// 监听游戏状态变化
		protected virtual void OnGameState() {
			// A transition out of Prepare is ignored here.
			if (StatesManager.previousState != StatesManager.State.Prepare) {
				// Any change to a state other than from Prepare eases the Z lerp factor from 0 to
				// 0.15 over 1 s (Value takes the time first), so the rig catches up with the
				// player smoothly.
				Sequence(
					Value(1f, 0f, 0.15f, (v) => positionInterpolationFactorZ = v).SetEase(Ease.OutSine)
				);
				
				component.Sequence(
					component.Move(2f, cameraGamePos).SetEase(Ease.InOutSine)
				);
				
				// The pitch target subtracts the player's height, the same term UpdateRotation
				// uses, so the handover to per-frame pitch has no jump.
				component.Sequence(
					component.Rotate(2f, cameraGameRot + new Vector3(player.transform.position.y * -1, 0, 0), false).SetEase(Ease.InOutSine),
					component.Finish(
						() => {
							isAllowCameraRotaion = true;
						}
					)
				);
			}
		}

		protected virtual void OnPlayerFinished() {
			// Pitch following is disabled so the finish rotate tween is not overridden every
			// frame.
			isAllowCameraRotaion = false;
			
			component.Sequence(
				component.Move(1, cameraFinishPos).SetEase(Ease.InOutSine)
			);
			component.Sequence(
				component.Rotate(1, cameraFinishRot, false).SetEase(Ease.InOutSine)
			);
		}

		// 监听暂停事件
		protected virtual void OnPause() {
			PauseTweens();
			component.PauseTweens();
		}

		// 监听恢复事件
		protected virtual void OnResume() {
			ResumeTweens();
			component.ResumeTweens();
		}
		#endregion

		#region Position, Rotation Methods 
		// 更新位置
		protected virtual void UpdatePosition(Vector3 target, bool isInstant = false) {
			if(isFollowPlayer) {
				float oZ = transform.position.z;
				// Boost pulls the rig back. With a boost factor of 2, the Z target sits 3 units
				// behind the player.
				float fZ = player.GetBoostFactor() * 1.5f;

				LerpPositionX(target.x * positionSensitivityX, isInstant ? 1f : positionInterpolationFactorX * Time.timeScale);
				LerpPositionY(target.y * 0.7f, isInstant ? 1f : positionInterpolationFactorY * Time.timeScale);
				LerpPositionZ(target.z  - fZ, isInstant ? 1f : positionInterpolationFactorZ * Time.timeScale);

				if (!isInstant) {
					// Z never moves backward while following. For example, an old z of 10 with a
					// lerp result of 9.6 stays at 10.
					SetPositionZ(Mathf.Max(oZ, GetPositionZ()));
				}
				
			}
		}

		// 更新旋转
		protected virtual void UpdateRotation(Vector3 target, bool isInstant = false) {

			float fX = player.GetBoostFactor() * 2f;

			// The pitch target is 27 − y − 2·boost. For y = 1 and boost 0.5 that gives 25, and the
			// pitch closes 10% of the gap per frame at timeScale 1.
			component.LerpRotationX(cameraGameRot.x + (target.y * -1) - fX, isInstant ? 1f : 0.1f * Time.timeScale);
		}

		// 移动相机到指定点
		public void MoveToward(float zPoint, Action finishAction) {
			isFollowPlayer = false;
			Sequence(
				Move(1, 0, 0, zPoint).SetEase(Ease.InOutQuad),
				Complete(() => {
					// Following resumes only after the callback runs, once the 1 s move completes.
					finishAction?.Invoke();
					isFollowPlayer = true;
				})
			);

			component.Sequence(
				component.Rotate(1, cameraGameRot, false).SetEase(Ease.InOutQuad)
			);
		}
		#endregion

		protected virtual void LateUpdate() {                 
			// Following runs only in states other than None, Load, Main and Page.
			if(StatesManager.currentState != StatesManager.State.None 
				&& StatesManager.currentState != StatesManager.State.Load
				&& StatesManager.currentState != StatesManager.State.Main
				&& StatesManager.currentState != StatesManager.State.Page) 
			{
				Vector3 pPos = Vector3.zero;

				if (player != null ) {
					// During a crash the camera tracks the head bone instead of the player root.
					pPos = (player.GetState() != Character.State.Crash) ? player.transform.position : player.skeleton.boneHead.transform.position;
					UpdatePosition(pPos);

					if(isAllowCameraRotaion) UpdateRotation(pPos);
				}
			}
		}

		void Update() {
			Shader.SetGlobalVector("_WorldBendPoint",new Vector4(transform.position.x,transform.position.y,transform.position.z,0));
		}

		public void SetFarClipPlane(DevicesQualityLevel level) {
			component.GetComponent<UnityEngine.Camera>().farClipPlane = Telretor.Application.Managers.SettingsManager.application.farClipPlaneArr[(int)level];
		}
	}
}
