/*
 * Spawns effect prefabs from the PathologicalGames pool named GamePSPool and drives their delayed
 * start and timed return through a per-frame call made elsewhere. Init must run before PlayPS
 * because it fetches the pool. PlayPS spawns the object, stores the ParticleSystem and Animator on
 * the caller's GamePSParam and queues that same object in PSList. LateUpdateFrame first waits out
 * each delay, then parents, places and plays the effect, and afterwards counts up to recycleTime
 * and despawns it through Recycle. GamePause freezes or resumes every queued effect, and
 * TryRecycle returns the first queued effect with a given name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

/// <summary>
/// 游戏PS对象池，控制游戏PS表现
/// </summary>
public class GamePSPool : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to the last GamePSPool that woke; nothing here clears it.
    /// </summary>
    public static GamePSPool Instance;

    /// <summary>
    /// 游戏PS对象池
    /// </summary>
    private SpawnPool gamePSPool;

    /// <summary>
    /// 播放中的PS列表
    /// </summary>
    private List<GamePSParam> PSList = new List<GamePSParam>();

    /// <summary>
    /// 游戏内容摄像机
    /// </summary>
    private Camera mainCamera;

    /// <summary>
    /// 屏幕大小
    /// </summary>
    private Vector2 screenSize;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 粒子特效对象池初始化
    /// </summary>
    public void Init()
    {
        // The lookup is by name, so a SpawnPool called GamePSPool must be registered with
        // PoolManager before Init runs.
        gamePSPool = PoolManager.Pools["GamePSPool"];

        mainCamera = Camera.main;

        // Taken once, so it holds the resolution as it was when Init ran.
        screenSize = new Vector2(Screen.width, Screen.height);
    }

    /// <summary>
    /// 播放PS特效
    /// </summary>
    /// <param name="psParam">PS特效参数</param>
    public void PlayPS(ref GamePSParam psParam)
    {
        // Nothing is placed or played here. LateUpdateFrame later parents, positions, activates and
        // plays the effect, at the earliest on its next call; a negative delayTime (play now)
        // counts as zero.
        Transform psTrans = null;

        // 获取目标PS特效
        psTrans = gamePSPool.Spawn(psParam.psName);

        // A null spawn leaves the param unqueued, so LateUpdateFrame never touches it.
        if (psTrans == null)
        {
            Debug.LogError("No this PS : " + psParam.psName);
            return;
        }

        // PSList keeps this same GamePSParam reference, so later placement, timers and the reset
        // in Recycle all change the caller's object.
        psParam.psTrans = psTrans;

        // 如果有粒子特效，则获取一次
        psParam.ps = psTrans.GetComponent<ParticleSystem>();

        // The speed set here is also what GamePause puts back on resume.
        psParam.anim = psTrans.GetComponent<Animator>();
        if (psParam.anim != null)
        {
            // 修改动画速度
            psParam.anim.speed = psParam.animSpeed;
        }

        // 重置计时器
        psParam.recycleCountTime = 0;
        // Both timers restart, so a param that was queued before starts its countdowns from zero
        // again.
        psParam.delayCountTime = 0;
        // LateUpdateFrame reads a negative delayTime as already played, so a negative value has to
        // become 0 to get the effect placed and played at all.
        if (psParam.delayTime < 0)
        {
            psParam.delayTime = 0;
        }

        // 添加到列表进行帧循环
        PSList.Add(psParam);
    }

    /// <summary>
    /// 回收PS特效
    /// </summary>
    /// <param name="psParam">PS特效参数</param>
    public void Recycle(GamePSParam psParam)
    {
        // Recycle resets psTrans to null, so a second Recycle on the same param returns here and
        // does nothing.
        if (psParam == null || psParam.psTrans == null)
        {
            return;
        }

        // The object goes back under this component's transform as its parent.
        gamePSPool.Despawn(psParam.psTrans, transform);
        // Removal is by reference and takes out the one queued entry for this param.
        PSList.Remove(psParam);

        // 重置PSParam
        psParam.delayTime = -1;
        psParam.ps = null;
        psParam.psParent = null;
        psParam.psTrans = null;
        psParam.followTrans = null;
        psParam.isFirstFollow = true;
        psParam.childPSDict = null;
        // This only clears the method's own parameter; the caller and any other holder keep the
        // now-reset object.
        psParam = null;
    }

    /// <summary>
    /// 回收psName名称的特效
    /// </summary>
    /// <param name="psName"></param>
    /// <returns>是否回收成功</returns>
    public bool TryRecycle(string psName)
    {
        for (int i = 0; i < PSList.Count; i++)
        {
            // Only the first match in list order is recycled, so a name that is playing several
            // times needs one call per copy.
            if (PSList[i].psName.CompareTo(psName) == 0)
            {
                Recycle(PSList[i]);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 游戏暂停
    /// </summary>
    /// <param name="isPause">是否暂停</param>
    public void GamePause(bool isPause)
    {
        if (isPause)
        {
            // Pausing covers effects still waiting on their delay too, since every queued entry is
            // visited.
            for (int i = PSList.Count - 1; i >= 0; i--)
            {
                if (PSList[i].ps != null)
                {
                    PSList[i].ps.Pause();
                }

                if (PSList[i].anim != null)
                {
                    // Speed 0 freezes the Animator without losing its state; resuming restores the
                    // animSpeed given at spawn.
                    PSList[i].anim.speed = 0;
                }
            }
        }
        else
        {
            for (int i = PSList.Count - 1; i >= 0; i--)
            {
                if (PSList[i].ps != null)
                {
                    // Play resumes a paused system; it runs for every queued entry that has a
                    // ParticleSystem, whether or not its delay has passed.
                    PSList[i].ps.Play();
                }

                if (PSList[i].anim != null)
                {
                    PSList[i].anim.speed = PSList[i].animSpeed;
                }
            }
        }
    }

    /// <summary>
    /// 每帧执行,主要用于PS延迟播放以及回收计时
    /// </summary>
    /// <param name="dt">deltaTime</param>
    public void LateUpdateFrame(float dt)
    {
        // Recycle removes entries from PSList during this loop, so the loop runs backwards and a
        // removal never shifts an entry that has not been visited.
        for (int i = PSList.Count - 1; i >= 0; i--)
        {
            // A non-negative delayTime means the effect is still waiting to start.
            if (PSList[i].delayTime >= 0)
            {
                // Example with delayTime 0.5 and dt 0.2: the count goes 0.2, 0.4, 0.6 over three
                // calls, and the fourth call plays the effect because 0.5 is no longer greater
                // than 0.6.
                if (PSList[i].delayTime > PSList[i].delayCountTime)
                {
                    PSList[i].delayCountTime += dt;
                }
                else
                {
                    // 如果到时间了，则加入父留，设置位置，播放。
                    if (PSList[i].psParent != null)
                    {
                        // Without a psParent the object keeps its current parent, and the local
                        // values below are taken relative to that parent.
                        PSList[i].psTrans.SetParent(PSList[i].psParent);
                    }
                    PSList[i].psTrans.localPosition = PSList[i].m_pos;
                    PSList[i].psTrans.localScale = PSList[i].m_scale;
                    PSList[i].psTrans.localEulerAngles = PSList[i].m_rotate;
                    // Activation waits until here, after placement, so the pooled object does not
                    // show at a stale position.
                    PSList[i].psTrans.gameObject.SetActive(true);

                    // 如果有粒子特效，则播放
                    if (PSList[i].ps != null)
                    {
                        PSList[i].ps.Play();
                    }

                    // 如果存在拖尾特效，则进行清除
                    if (PSList[i].needClearTrail)
                    {
                        // Trails on a reused object would otherwise still hold points from where
                        // it was before, so each TrailRenderer found is cleared.
                        Util.DoForAllChild(PSList[i].psTrans, child =>
                        {
                            TrailRenderer trail = null;
                            if ((trail = child.GetComponent<TrailRenderer>()) != null)
                            {
                                trail.Clear();
                            }
                        });
                    }

                    // 延迟结束后设为负数，防止之后循环再次进行此操作。
                    PSList[i].delayTime = -1;
                }
            }
            // 倒计时回收
            else if (PSList[i].recycleTime >= 0)
            {
                // The recycle countdown starts only after the effect has played, because this
                // branch is skipped while a delay is pending; a negative recycleTime keeps the
                // effect until Recycle or TryRecycle is called. Example with recycleTime 1 and dt
                // 0.4: the count reaches 0.4, 0.8, then 1.2, and the effect is recycled on that
                // third call.
                PSList[i].recycleCountTime += dt;
                if (PSList[i].recycleTime <= PSList[i].recycleCountTime)
                {
                    // Recycle removes index i here, which is why the loop runs backwards.
                    Recycle(PSList[i]);
                }
            }
        }
    }
}

/// <summary>
/// PS特效参数类
/// </summary>
public class GamePSParam
{
    /// <summary>
    /// 特效名字
    /// </summary>
    public string psName;

    /// <summary>
    /// 特效父留
    /// </summary>
    public Transform psParent;

    /// <summary>
    /// 回收时间：小于0则为不回收
    /// </summary>
    public float recycleTime = -1f;

    /// <summary>
    /// 延迟播放时间：小于0则为现在播放
    /// </summary>
    public float delayTime;

    /// <summary>
    /// 特效缓存
    /// </summary>
    public Transform psTrans;

    /// <summary>
    /// 特效组件
    /// </summary>
    public ParticleSystem ps;

    /// <summary>
    /// 特效动画组件
    /// </summary>
    public Animator anim;

    /// <summary>
    /// 动画速度
    /// </summary>
    public float animSpeed = 1;

    /// <summary>
    /// 一开始的相对坐标
    /// </summary>
    public Vector3 m_pos = Vector3.zero;

    /// <summary>
    /// 一开始的相对缩放
    /// </summary>
    public Vector3 m_scale = Vector3.zero;

    /// <summary>
    /// 一开始的旋转
    /// </summary>
    public Vector3 m_rotate = Vector3.zero;

    /// <summary>
    /// 回收计时器
    /// </summary>
    public float recycleCountTime = -1f;

    /// <summary>
    /// 延迟计时器
    /// </summary>
    public float delayCountTime;

    /// <summary>
    /// 是否清空拖尾
    /// </summary>
    public bool needClearTrail;

    /// <summary>
    /// 跟随目标
    /// </summary>
    public Transform followTrans = null;

    /// <summary>
    /// 是否为第一次跟随
    /// </summary>
    public bool isFirstFollow = true;

    /// <summary>
    /// 各个子物体粒子组件引用
    /// </summary>
    public Dictionary<string, ParticleSystem> childPSDict;

    /// <summary>
    /// 当前激活物体的key名
    /// </summary>
    public string curKey;

    /// <summary>
    /// 跟随玩家
    /// </summary>
    public Transform playerTrans;

    /// <summary>
    /// 跟随距离文本
    /// </summary>
    public TMPro.TextMeshProUGUI distanceText;
    
    /// <summary>
    /// 是否解锁技能点
    /// </summary>
    public bool isUnlockSkillPoint = false;

    /// <summary>
    /// Every other constructor chains to this one, so all instances get an explicit scale here
    /// rather than the field default of zero.
    /// </summary>
    public GamePSParam(string name, float recycletime, Transform psParent, float delaytime, Vector3 pos, Vector3 scale, Vector3 rotate, float animspeed, Transform followTrans)
    {
        this.psName = name;
        this.recycleTime = recycletime;
        this.delayTime = delaytime;
        this.psParent = psParent;
        this.m_pos = pos;
        this.m_scale = scale;
        this.m_rotate = rotate;
        this.animSpeed = animspeed;
        this.followTrans = followTrans;
    }

    /// <summary>
    /// Uses no follow target and an animation speed of 1.
    /// </summary>
    public GamePSParam(string name, float recycletime, Transform psParent, float delaytime, Vector3 pos, Vector3 scale, Vector3 rotate) : this(name, recycletime, psParent, delaytime, pos, scale, rotate, 1, null)
    {

    }

    /// <summary>
    /// Uses no delay, zero position and rotation, and scale one.
    /// </summary>
    public GamePSParam(string name, float recycletime, Transform psParent) : this(name, recycletime, psParent, 0, Vector3.zero, Vector3.one, Vector3.zero, 1, null)
    {

    }

    /// <summary>
    /// Leaves the parent unset, so the position is applied under whatever parent the object already
    /// has.
    /// </summary>
    public GamePSParam(string name, float recycletime, Vector3 pos) : this(name, recycletime, null, 0, pos, Vector3.one, Vector3.zero, 1, null)
    {

    }

    public GamePSParam(string name, float recycletime, Transform psParent, Vector3 pos) : this(name, recycletime, psParent, 0, pos, Vector3.one, Vector3.zero, 1, null)
    {

    }

    /// <summary>
    /// Sets only the animation speed; the effect plays at zero local position under psParent.
    /// </summary>
    public GamePSParam(string name, float recycletime, Transform psParent, float animspeed) : this(name, recycletime, psParent, 0, Vector3.zero, Vector3.one, Vector3.zero, animspeed, null)
    {

    }
}
