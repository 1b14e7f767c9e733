/*
 * Scene picker bar: on Start it chooses which scene the player is in, and SetData shows one scene
 * at a time with its lock state, images and a progress bar toward unlocking the next scene. Scene
 * ids are 1-based while SceneFinishCountList is 0-based, so scene n reads index n-1. The arrow
 * buttons wrap through 1..sceneCount and rerun SetData, which also writes PlayerData.GameScene
 * whenever the shown scene is unlocked. The private unlock check compares stored unlock flags with
 * current finish counts to report newly unlocked scenes.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameSceneBar : MonoBehaviour
{
    public GameObject bgMask;
    public TextMeshProUGUI descText;
    public TextMeshProUGUI progressText;
    public Image titleImage;
    public Image platformImage;
    public Image fontImage;
    public Transform progress;
    /// <summary>
    /// Starts at 4 and is replaced by the length of SceneFinishCountList on each SetData.
    /// </summary>
    private int sceneCount = 4;
    private int showSceneId;

    private void Awake()
    {
    }

    void Start()
    {
        // Hiding does not stop this method, so the scene choice below still runs.
        gameObject.SetActive(false);
        if (BuildSetting.Instance.GameGuideType == TestType.A)
        {
            // 第一关必是森林
            if (SingletonBase<PlayerData>.Instance.GameLevel == 0)
            {
                SingletonBase<PlayerData>.Instance.GameScene = 1;
            }
            else
            {
                // The int overload of Random.Range excludes the max, giving scenes 1 to 4.
                SingletonBase<PlayerData>.Instance.GameScene = UnityEngine.Random.Range(1, 5);
            }
        }
        else
        {
            // 处于引导阶段玩家从森林开始游玩
            if (SingletonBase<PlayerData>.Instance.GameLevel < 5)
            {
                SingletonBase<PlayerData>.Instance.GameScene = 1;
            }
            else
            {
                int random_scene = UnityEngine.Random.Range(1, 5);
                // Rerolls until the pick differs from the current scene, so from level 5 on the
                // same scene never comes twice in a row.
                while (SingletonBase<PlayerData>.Instance.GameScene == random_scene)
                {
                    random_scene = UnityEngine.Random.Range(1, 5);
                }

                SingletonBase<PlayerData>.Instance.GameScene = random_scene;
            }
        }

        platformImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas,
            SingletonBase<SceneData>.Instance.GetPlatformImage(SingletonBase<PlayerData>.Instance.GameScene));
        platformImage.SetNativeSize();
    }


    private void OnEnable()
    {
    }

    public void SetData(int showId)
    {
        // 显示到第几关ID
        sceneCount = SingletonBase<PlayerData>.Instance.SceneFinishCountList.Count;
        showSceneId = showId;

        titleImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas,
            SingletonBase<SceneData>.Instance.GetTitleImage(showSceneId) + "-2");
        fontImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas,
            SingletonBase<SceneData>.Instance.GetFontImage(showSceneId));
        fontImage.SetNativeSize();
        // 解锁所需完成次数
        float unLockCount = 1;
        // 当前完成次数
        float haveCount = 1;

        // 对应解锁次数
        int requiredCount = SingletonBase<SceneData>.Instance.GetUnlockCount(showSceneId);
        // 对应当前玩家所有场景的完成次数
        int tempFinishCount = SingletonBase<PlayerData>.Instance.SceneFinishCountList[showSceneId - 1];
        // A scene counts as unlocked once its finish count reaches its unlock count; locked scenes
        // get the mask and hide the font image.
        bgMask.SetActive(requiredCount > tempFinishCount);
        fontImage.gameObject.SetActive(requiredCount <= tempFinishCount);
        // 如果玩家大于或等于场景解锁值
        if (tempFinishCount >= requiredCount)
        {
            // Simply viewing an unlocked scene makes it the current game scene.
            SingletonBase<PlayerData>.Instance.GameScene = showSceneId;
        }

        // 当前展示场景小于场景总数
        if (showSceneId < sceneCount)
        {
            // 获得下一个场景解锁值
            unLockCount = SingletonBase<SceneData>.Instance.GetUnlockCount(showSceneId + 1);
            // 当前场景完成次数
            haveCount = SingletonBase<PlayerData>.Instance.SceneFinishCountList[showSceneId];
            // The bar compares the count stored at index showSceneId, the slot of scene
            // showSceneId + 1, with that scene's unlock count. Example: 3 of 10 gives width 155 *
            // 0.3 = 46.5 and text 30%; reaching or passing 10 leaves the full 155 and 100%.
            float width = 155;
            // 当前完成场景小于下一个需要达到的场景解锁值
            if (haveCount < unLockCount)
            {
                // 当前场景完成次数/下一个解锁场景次数
                width = 155 * (haveCount / unLockCount);
                // 更新进度文本显示
                progressText.text = ((int) ((haveCount / unLockCount) * 100)) + "%";
            }
            else
            {
                progressText.text = "100%";
            }

            descText.text = string.Format(SingletonBase<LanguageData>.Instance.GetText("FinishCount"),
                SingletonBase<SceneData>.Instance.GetUnlockCount(showSceneId + 1));
            descText.fontSize = BuildSetting.Instance.languageType == LanguageType.English ? 12 : 18; 
            progress.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 8);
        }
        else
        {
            // The last scene has no next one to unlock, so the bar is full and the coming-soon
            // text is shown.
            progressText.text = "100%";
            progress.GetComponent<RectTransform>().sizeDelta = new Vector2(155, 8);
            descText.text = SingletonBase<LanguageData>.Instance.GetText("ComingSoon");
        }


        platformImage.sprite = MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas,
            SingletonBase<SceneData>.Instance.GetPlatformImage(showSceneId));
        platformImage.SetNativeSize();
    }


    private void ChecKUnlockNewScene()
    {
        for (int i = 0; i < SingletonBase<PlayerData>.Instance.SceneFinishCountList.Count; i++)
        {
            int requiredCount = SingletonBase<SceneData>.Instance.GetUnlockCount(i + 1);
            int tempFinishCount = SingletonBase<PlayerData>.Instance.SceneFinishCountList[i];
            // On a first run the unlock list is shorter than the finish list and gets one flag per
            // scene; after that, a flag differing from the current unlock state makes that scene
            // current and sends its unlock event.
            if (SingletonBase<PlayerData>.Instance.sceneUnlockList.Count <
                SingletonBase<PlayerData>.Instance.SceneFinishCountList.Count)
            {
                SingletonBase<PlayerData>.Instance.sceneUnlockList.Add(tempFinishCount >= requiredCount);
            }
            else
            {
                if (SingletonBase<PlayerData>.Instance.sceneUnlockList[i] != (tempFinishCount >= requiredCount))
                {
                    SingletonBase<PlayerData>.Instance.GameScene = i + 1;
                    // Forest is the default, so a scene id outside the four cases reports a forest
                    // unlock.
                    CollectEventType type = CollectEventType.Unlock_Forest;
                    switch ((SceneType) SingletonBase<PlayerData>.Instance.GameScene)
                    {
                        case SceneType.Forest:
                            type = CollectEventType.Unlock_Forest;
                            break;
                        case SceneType.Cave:
                            type = CollectEventType.Unlock_Cave;
                            break;
                        case SceneType.Beach:
                            type = CollectEventType.Unlock_Beach;
                            break;
                        case SceneType.West:
                            type = CollectEventType.Unlock_West;
                            break;
                    }

                    CollectInfoEvent.SendEvent(type);
                }
            }
        }
    }

    public void RightBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        showSceneId++;
        // Wraps past the last scene back to 1; LeftBtnOnclick wraps 0 to sceneCount.
        if (showSceneId > sceneCount)
        {
            showSceneId = 1;
        }

        SetData(showSceneId);
    }

    public void LeftBtnOnclick()
    {
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        showSceneId--;
        if (showSceneId < 1)
        {
            showSceneId = sceneCount;
        }

        SetData(showSceneId);
    }

    public void SceneSelectBtnOnclick()
    {
        MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.SelectScenePanel);
        AudioManager.Instance.PlaySound(SoundName.umenucl01);
        // The panel is shown before being told which scene to display.
        SelectScenePanel.Instance.ChangeSceneUI(showSceneId);
    }
}
