/*
 * Shows one playable character in the selection list as a 3D model spawned from the "ItemPool"
 * pool inside a UI item. SetData spawns the model, moves it and its unlock icon onto the
 * UICharactor layer, and tints it through a MaterialPropertyBlock: black while locked, light grey
 * once unlocked. RefreshData repeats the tint step and reuses the model and block that SetData
 * created, so SetData must run first. CheskShowRedPoint decides whether this character can be
 * unlocked now and shows or hides its red point.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using PathologicalGames;

public class CarSelectCharactorItem : MonoBehaviour
{
    public GameObject unlockIcon;//解锁图标
    public GameObject redPoint;

    /// <summary>
    /// This id is 1-based; PlayerData.CharactorList is indexed with charactorId - 1, where 0 means
    /// locked and 1 means unlocked.
    /// </summary>
    public int charactorId;//CharactorData表里的Id

    private SpawnPool itemPool;
    private Transform actorTran;
    private AnimatorManager animator;
    /// <summary>
    /// This block is created in SetData and reused by RefreshData, so the tint changes per renderer
    /// without editing the shared material.
    /// </summary>
    MaterialPropertyBlock block;
    public void SetData(int id)
    {
        itemPool = PoolManager.Pools["ItemPool"];

        charactorId = id;
        string model = RoleData.Instance.GetModel(charactorId);
        actorTran = itemPool.Spawn(model);
        animator = actorTran.GetComponent<AnimatorManager>();
        animator.Init();
        actorTran.SetParent(transform);
        actorTran.localPosition = new Vector3(0, -135, 0);
        // The model is scaled by 300 to appear at UI size and turned 180 degrees about Y.
        actorTran.localScale = new Vector3(300, 300, 300);
        actorTran.localEulerAngles = new Vector3(0, 180, 0);
        gameObject.layer = LayerMask.NameToLayer("UICharactor");
        // The icon is parented to the model so it moves and scales with it; its local position is
        // in the model's small units, not UI units.
        unlockIcon.transform.SetParent(actorTran);

        // Characters 2 and 5 get the icon nudged 0.06 along x; all others are centred.
        if(id == 2 || id == 5)
        {
            unlockIcon.transform.localPosition = new Vector3(0.06f,0.85f,0.2f);
        }
        else
        {
            unlockIcon.transform.localPosition = new Vector3(0f, 0.85f, 0.2f);
        }
        
        unlockIcon.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);

        //role layer
        foreach (Transform childTran in transform)
        {
            ChangeLayer(childTran, "UICharactor");
        }


        // The model prefab is expected to have at least two children. Child 0 is hidden, and child
        // 1 holds the SkinnedMeshRenderer that receives the tint.
        Transform roleTran = actorTran.GetChild(1);
        actorTran.GetChild(0).gameObject.SetActive(false);

        block = new MaterialPropertyBlock();

        //锁定
        if(PlayerData.Instance.CharactorList[id-1] == 0)
        {
            unlockIcon.SetActive(true);
            block.SetColor("_MainColor", Color.black);
            roleTran.GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(block);
        }
        else
        {
            unlockIcon.SetActive(false);
            block.SetColor("_MainColor", new Color(0.78f, 0.78f, 0.78f, 1f));
            roleTran.GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(block);
        }

        // English builds enlarge the red point to 150 by 50, presumably to fit its label.
        if(BuildSetting.Instance.languageType == LanguageType.English)
        {
            redPoint.GetComponent<RectTransform>().sizeDelta = new Vector2(150,50);
        }
    }

    /// <summary>  
    /// 将指定对象及所有孩子层级都改为指定图层  
    /// </summary>  
    /// <param name="trans">具体对象</param>  
    /// <param name="targetLayer">图层名字：需提前添加</param>  
    private void ChangeLayer(Transform trans, string targetLayer)
    {
        // NameToLayer returns -1 for an unknown layer name, so the method logs a message and
        // changes nothing.
        if (LayerMask.NameToLayer(targetLayer) == -1)
        {
            Debug.Log("Layer中不存在,请手动添加LayerName");
            return;
        }
        trans.gameObject.layer = LayerMask.NameToLayer(targetLayer);
        //遍历该节点下的所有子节点  
        foreach (Transform childTran in trans)
        {
            ChangeLayer(childTran, targetLayer);
        }
    }

    public void SetSelect(bool isSelect)
    {
        if(isSelect == true)
        {
            // The item grows to 1.3x over 0.1s.
            var seq = DOTween.Sequence();
            seq.Append(transform.DOScale(new Vector3(1.3f, 1.3f, 1.3f), 0.1f));
        }
        else
        {
            // DOKill stops any scale-up still running so the reset to 1 is not overwritten.
            transform.DOKill();
            transform.localScale = Vector3.one;
        }
    }

    public void RefreshData()
    {
        Transform roleTran = actorTran.GetChild(1);
        actorTran.GetChild(0).gameObject.SetActive(false);

        //锁定
        if(SingletonBase<PlayerData>.Instance.CharactorList[charactorId - 1] == 0)
        {
            unlockIcon.SetActive(true);
            block.SetColor("_MainColor", Color.black);
            roleTran.GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(block);
        }
        else
        {
            unlockIcon.SetActive(false);
            block.SetColor("_MainColor", new Color(0.78f, 0.78f, 0.78f, 1f));
            roleTran.GetComponent<SkinnedMeshRenderer>().SetPropertyBlock(block);
        }
    }

    public void SetShow()
    {
        animator.Show();
    }

    public void OnClick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
    }

    public bool CheskShowRedPoint()
    {
        int[] charactorList = SingletonBase<PlayerData>.Instance.CharactorList;

        // The point is hidden first, so every early return leaves it off unless a case turns it
        // on.
        redPoint.SetActive(false);

        // A character that is already unlocked never shows a red point.
        if(charactorList[charactorId - 1] == 1)
            return false;

        // While locked, character 2 always shows the point. Characters 3 to 6 show it once the ad
        // count reaches the number RoleData requires, for example AdCount 5 against a requirement
        // of 5. Other ids never show it.
        switch(charactorId)
        {
            case 2:
                redPoint.SetActive(true);
                return true;
            case 3:
            case 4:
            case 5:
            case 6:
                if(SingletonBase<PlayerData>.Instance.AdCount >= SingletonBase<RoleData>.Instance.GetNum(charactorId))
                {
                    redPoint.SetActive(true);
                    return true;
                }
                else
                {
                    redPoint.SetActive(false);
                    return false;
                }
            default:
                redPoint.SetActive(false);
                return false;
        }
    }
}
