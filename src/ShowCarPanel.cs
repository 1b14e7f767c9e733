/*
 * Shows the player's selected bike and character as 3D models in the UI. They are spawned from
 * "ItemPool" onto the "UICar" layer. OnEnable rebuilds either model only when the saved id differs
 * from the one shown, and schedules a repeating show pose for the character. When PlayerData's
 * isUnlock flag is set, a rebuild plays a delayed particle burst and a Fresnel fade on the new
 * model's materials. Update runs that fade and, once a bike is loaded, jitters its body and wheels
 * vertically.
 */
using UnityEngine;
using Telretor;
using Telretor.Application.Entities;
using DG.Tweening;
using PathologicalGames;

public class ShowCarPanel : MonoBehaviour
{
    public static ShowCarPanel Instance;
    public Transform carContainer;
    public Transform aoteManContainer;
    public Transform platformTranform;
    public Transform psParent;
    public Material _Fresnel;

    private Transform carTran;
    private Transform roleTran;
    private SpawnPool itemPool;
    private AnimatorManager animator;
    private Transform bodyTran;
    private Transform frontWheel;
    private Transform backWheel;
    private Vector3 bodyDefaultPos;
    private Vector3 frontWheelDefaultPos;
    private Vector3 backWheelDefaultPos;
    private Vector3 shakePos;

    /// <summary>
    /// -1 until a model is loaded; OnEnable compares the saved ids against these to decide whether
    /// to rebuild.
    /// </summary>
    private int charactorId = -1;
    private int carId = -1;

    private Material roleMaterial;

    private bool isShow = false;
    private bool carIsShow = false;
    private float showTime = 0;
    private float carShowTime = 0;
    /// <summary>
    /// One counter shared by the role and bike fades; it falls by one per frame for each running
    /// fade, and both refresh methods reset it to 0.
    /// </summary>
    private int materialFresnel = 0;
    private Material carBodyMaterial;
    private Material carFontMaterial;
    private Material carBackMaterial;

    private void Awake()
    {
        Instance = this;
        itemPool = PoolManager.Pools["ItemPool"];
    }

    void Start()
    {
    }

    void Update()
    {
        // The role fade runs for about one second of frames, after which its render queue is set
        // to 0.
        if (isShow && roleMaterial != null)
        {
            showTime += Time.deltaTime;
            materialFresnel--;
            roleMaterial.SetInt("_Fresnel", materialFresnel);
            if (showTime >= 1)
            {

                isShow = false;
                roleMaterial.renderQueue = 0;
            }
        }
        if (carIsShow && carBodyMaterial != null)
        {
            carShowTime += Time.deltaTime;
            materialFresnel--;
            carBodyMaterial.SetInt("_Fresnel", materialFresnel);
            carFontMaterial.SetInt("_Fresnel", materialFresnel);
            carBackMaterial.SetInt("_Fresnel", materialFresnel);
            if (carShowTime >= 1)
            {
                carIsShow = false;
                carBodyMaterial.renderQueue = 0;
                carFontMaterial.renderQueue = 0;
                carBackMaterial.renderQueue = 0;
            }
        }

        // The shake waits until RefreshCarModel has found the body and both wheels.
        if (bodyTran == null || frontWheel == null || backWheel == null)
        {
            return;
        }
		// Skips one frame in three, so positions change on two of every three frames.
		if (Time.frameCount % 3 == 0)
		{
			return;
		}

		// Only the y component is kept and scaled to within ±0.006 of the rest position, e.g. a
		// sampled y of 0.5 lifts the body by 0.003.
		shakePos = Random.insideUnitSphere;
		shakePos.x = 0;
		shakePos.y *= 0.006f;
		shakePos.z = 0;
		bodyTran.localPosition = bodyDefaultPos + shakePos;

		// The two wheels share one offset, separate from the body's, so they move together
		// relative to the body.
		shakePos = Random.insideUnitSphere;
		shakePos.x = 0;
		shakePos.y *= 0.006f;
		shakePos.z = 0;
		frontWheel.localPosition = frontWheelDefaultPos + shakePos;
		backWheel.localPosition = backWheelDefaultPos + shakePos;
	}

    void ActorShow()
    {
        // Stops any running tween on the platform before snapping it to 180 degrees, so a leftover
        // rotation tween cannot override the reset.
        platformTranform.DOKill();
        platformTranform.localEulerAngles = new Vector3(0, 180, 0);
        if (animator != null)
            animator.Show();
    }

    public void ActorShowEnd()
    {

    }

    public void ActorTurnBack()
    {

    }

    void OnEnable()
    {
        var playerInfo = SingletonBase<PlayerData>.Instance.GetPlayerInfo();
        if (playerInfo.gameCarId != carId)
        {
            RefreshCarModel(playerInfo.gameCarId);
        }
        if(playerInfo.charactorId != charactorId)
        {
            RefreshAoteModel(playerInfo.charactorId);
        }
        // Cancelling first keeps repeated enables from stacking schedules; ActorShow then runs 0.5
        // s after enable and every 10 s after that.
        CancelInvoke("ActorShow");
        InvokeRepeating("ActorShow", 0.5f, 10);
    }

    void OnDisable()
    {
    }
    /// <summary>
    /// 刷新摩托车模型
    /// </summary>
    public void RefreshCarModel(int carId)
    {
        this.carId = carId;
        if (carTran != null)
        {
            // The old bike goes back to the pool before the new one is spawned under carContainer.
            itemPool.Despawn(carTran);
        }

        string carName = SingletonBase<CarData>.Instance.GetName(this.carId.ToString());
        carTran = itemPool.Spawn(carName, carContainer);
        carTran.gameObject.SetActive(true);

        // The bike's wheel, part and bike scripts are turned off so the display copy does not run
        // their logic.
        Bike bike = carTran.transform.GetComponent<Bike>();
        bike.backWheel.GetComponent<Wheel>().enabled = false;
        bike.backWheel.GetComponent<BikePart>().enabled = false;
        bike.frontWheel.GetComponent<Wheel>().enabled = false;
        bike.frontWheel.GetComponent<BikePart>().enabled = false;
        bike.enabled = false;
        carTran.GetComponent<BikePart>().enabled = false;

        carTran.localPosition = Vector3.zero;
        carTran.localScale = Vector3.one;
        carTran.localRotation = Quaternion.identity;
        Transform carModelTran = carTran.GetChild(0);

        Util.ChangeLayer(carTran, LayerMask.NameToLayer("UICar"));

        // Physics components are destroyed outright, so the display bike is not simulated or
        // collided with.
        Rigidbody rigidbody = carTran.GetComponent<Rigidbody>();
        if(rigidbody != null)
        {
            Destroy(rigidbody);
        }

        BoxCollider boxCollider = carTran.GetComponent<BoxCollider>();
        if(boxCollider != null)
        {
            Destroy(boxCollider);
        }

        // Every bike prefab must have children named "body", "FrontWheel" and "BackWheel"; their
        // rest positions anchor the shake in Update.
        bodyTran = carTran.Find("body");
        frontWheel = carTran.Find("FrontWheel");
        backWheel = carTran.Find("BackWheel");
        bodyDefaultPos = bodyTran.localPosition;
        frontWheelDefaultPos = frontWheel.localPosition;
        backWheelDefaultPos = backWheel.localPosition;

        if(SingletonBase<PlayerData>.Instance.isUnlock)
        {
            // Clearing the flag here means a RefreshAoteModel call later in the same OnEnable sees
            // it as false and skips its own unlock effect.
            SingletonBase<PlayerData>.Instance.isUnlock = false;
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.3f);
            sequence.OnComplete(() => {
                MonoSingletonBase<SceneParticleController>.Instance.PlayParticle("UI_Motor", psParent.TransformPoint(new Vector3(-33f, 22, -28)), 1, psParent);
            });

            // Renderer.materials returns per-renderer copies, so the fade on slot 1 affects only
            // this instance; the 3000 render queue is set to 0 when the fade ends.
            carBodyMaterial = bodyTran.GetComponent<MeshRenderer>().materials[1];
            carFontMaterial = frontWheel.GetChild(0).GetComponent<MeshRenderer>().materials[1];
            carBackMaterial = backWheel.GetChild(0).GetComponent<MeshRenderer>().materials[1];
            carBodyMaterial.SetInt("_Fresnel", 0);
            carBodyMaterial.renderQueue = 3000;
            carFontMaterial.SetInt("_Fresnel", 0);
            carFontMaterial.renderQueue = 3000;
            carBackMaterial.SetInt("_Fresnel", 0);
            carBackMaterial.renderQueue = 3000;
            carShowTime = 0;
            carIsShow = true;
            materialFresnel = 0;
        }
        
    }

    /// <summary>
    /// 刷新人物模型
    /// </summary>
    public void RefreshAoteModel(int aoteId)
    {
        this.charactorId = aoteId;
        if (roleTran != null)
        {
            itemPool.Despawn(roleTran);
        }

        this.charactorId = aoteId;
        string aoteName = SingletonBase<RoleData>.Instance.GetModel(this.charactorId) + "_Show";
        roleTran = itemPool.Spawn(aoteName, aoteManContainer);
        GameObject aoteObj = roleTran.gameObject;
        // Slot 1 of child 1's skinned mesh holds the material that the unlock fade in Update
        // drives.
        roleMaterial = roleTran.GetChild(1).GetComponent<SkinnedMeshRenderer>().materials[1];
        if(SingletonBase<PlayerData>.Instance.isUnlock)
        {
            roleMaterial.SetInt("_Fresnel", 0);
            roleMaterial.renderQueue = 3000;
            isShow = true;
            showTime = 0;
            materialFresnel = 0;
            SingletonBase<PlayerData>.Instance.isUnlock = false;
            Sequence sequence = DOTween.Sequence();
            sequence.AppendInterval(0.3f);
            sequence.OnComplete(() => {
                MonoSingletonBase<SceneParticleController>.Instance.PlayParticle("UI_Role", psParent.TransformPoint(Vector3.zero), 1, psParent);
            });

        }
        else
        {
            // Without an unlock, any running role fade is stopped and the render queue is set to 0
            // at once.
            isShow = false;
            roleMaterial.renderQueue = 0;
        }

        aoteObj.SetActive(true);
        roleTran.localPosition = Vector3.zero;
        roleTran.localScale = Vector3.one;
        roleTran.localRotation = Quaternion.identity;
		Transform aoteModelTran = roleTran.GetChild(1);

		// Child 0 of the show model is hidden here.
		aoteObj.transform.GetChild(0).gameObject.SetActive(false);

        animator = roleTran.GetComponent<AnimatorManager>();
        animator.Init();
        Util.ChangeLayer(roleTran, LayerMask.NameToLayer("UICar"));
    }

    public void OnClick()
    {
        // The tween is enabled before the panel is shown, and CarSelectPartOnclick is called only
        // after ShowPanel.
        CarSelectPanel.Instance.transform.GetComponent<UIPanelTween>().TweenEnabled = true;
        MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.CarSelectPanel);
        CarSelectPanel.Instance.CarSelectPartOnclick();
    }

}
