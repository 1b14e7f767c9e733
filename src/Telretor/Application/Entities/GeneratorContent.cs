/*
 * Spawns the playable content pieces along the level. Generate requests are ignored before the
 * start offset and inside a window around the level's end. Otherwise the base logic either replays
 * the post-finish snapshot or spawns a regular piece. A regular piece comes from a list chosen by
 * the distance to the finish and the player's level, and tutorial pieces take priority while the
 * tutorial queue lasts. After a successful finish, the snapshot keeps only pieces that lie ahead
 * of the camera.
 */
using System.Collections.Generic;
using UnityEngine;
using Telretor.Managers;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{

public class GeneratorContent : Generator
{
    private const float tutorialGenerationStartEpsilon = 20f;
    private const float tutorialGenerationFinishEpsilon = 30f;

    private float rampsNearFinishRestrictedDistance => SettingsManager.application.generationRampsNearFinishRestrictedDistance;

    // 生成
    protected override void OnGenerationGenerateRequest()
    {
		if (GenerationManager.GetPosition() < GetGenerationStartEpsilon()) return;

        // For example, with a level length of 500, a finish epsilon of 30 and a start epsilon of
        // 20, requests above 460 and below 520 spawn nothing.
        if (GenerationManager.GetPosition() > LevelsManager.GetLevelLength() - GetGenerationFinishEpsilon() - 10f
			&& GenerationManager.GetPosition() < LevelsManager.GetLevelLength() + GetGenerationStartEpsilon())
		{

		}
        else
        {
            base.OnGenerationGenerateRequest();
        }
    }

    // 清理请求
    protected override void OnGenerationClearRequest()
    {
        ClearItems<Content>();
    }

    // 教程物体
    protected override void LoadTutorial()
    {
        tutorialItems = new List<System.Type>();

        if (BuildSetting.Instance.GameGuideType == TestType.A)
        {
             //教程关卡物体
             tutorialItems.Add(typeof(ContentTutorial1));
        }
        else if(BuildSetting.Instance.GameGuideType == TestType.B)
        {
            //教程关卡物体
            switch (SingletonBase<PlayerData>.Instance.GameLevel) {
                case 1: 
                    tutorialItems.Add(typeof(ContentTutorial3)); break;
                case 2: 
                    tutorialItems.Add(typeof(ContentTutorial4)); break;
                case 3:
                case 4: 
                    tutorialItems.Add(typeof(ContentTutorial5)); break;
            }
        }

        // Five ContentTutorial0 pieces always follow the guide-specific piece. When no case
        // matches, such as type B at level 0 or a guide type other than A or B, these five are the
        // whole queue.
        for (int i = 0; i < 5; i++)
        {
            tutorialItems.Add(typeof(ContentTutorial0));
        }
    }

    // 生成物体
    protected override void GenerateRegular()
    {
        base.GenerateRegular();

        GenerationItem[] t_items = GenerationManager.GetCurrentType().contents;

        // The near-finish list takes precedence over the player-level tiers. For example, player
        // level 7 uses contentsDict[10], and level 30 or above uses the full contents list.
        if (GenerationManager.GetPosition() > LevelsManager.GetLevelLength() - rampsNearFinishRestrictedDistance)
		{
            t_items = GenerationManager.GetCurrentType().contentsAllowedNearFinish;
        }
        else if (SingletonBase<PlayerData>.Instance.PlayerLevel < 5)
        {
            t_items = GenerationManager.GetCurrentType().contentsDict[5];
        } else if (SingletonBase<PlayerData>.Instance.PlayerLevel < 10)
        {
            t_items = GenerationManager.GetCurrentType().contentsDict[10];
        }
        else if (SingletonBase<PlayerData>.Instance.PlayerLevel < 20)
        {
            t_items = GenerationManager.GetCurrentType().contentsDict[20];
        }
        else if (SingletonBase<PlayerData>.Instance.PlayerLevel < 30)
        {
            t_items = GenerationManager.GetCurrentType().contentsDict[30];
        }
        else
        {
            t_items = GenerationManager.GetCurrentType().contents;
        }
        // An empty list spawns nothing and leaves latestGeneratedItem pointing at the previous
        // piece.
        if (t_items.Length > 0)
		{
            latestGeneratedItem = GenerateItem(t_items);
            latestGeneratedItem.SetPositionZ(GenerationManager.GetPosition());
        }
	}

	protected override GenerationItem GenerateItem(GenerationItem[] items)
	{
        // Tutorial pieces come first, whatever list was passed in, until the queue runs out.
        if (BuildSetting.Instance.GameGuideType == TestType.A)
        {
            if (LevelsManager.isTutorial && tutorialItems.Count > 0)
                return GenerateTutorialItem();
        }
        else if (SingletonBase<PlayerData>.Instance.GameLevel <= 4 && tutorialItems.Count > 0)
        {
            return GenerateTutorialItem();
        }

        return PoolsManager.CreateElement(items.Random().GetType()) as GenerationItem;
    }

    protected override float GetClearDistance()
    {
        return 50f;
    }

	protected virtual float GetGenerationStartEpsilon()
	{
		// Tutorial levels use fixed offsets of 20 and 30 instead of the application settings.
		if (LevelsManager.isTutorial) return tutorialGenerationStartEpsilon;
		return SettingsManager.application.generationContentStartEpsilon;
	}

	protected virtual float GetGenerationFinishEpsilon()
	{
		if (LevelsManager.isTutorial) return tutorialGenerationFinishEpsilon;
		return SettingsManager.application.generationContentFinishEpsilon;
	}

    protected override void ProcessGeneratedItemsAfterFinish()
    {
        base.ProcessGeneratedItemsAfterFinish();

        ProcessGeneratedItemsAfterFinish<Content>();

        GenerationItem[] t_arry = generationItems.ToArray();

        generationItems.Clear();

        foreach (var item in t_arry)
        {
            // Only pieces whose Z is greater than the camera's are kept, so the replay starts with
            // pieces that are still ahead.
            if(item.GetPositionZ() > CameraManager.camera.GetPositionZ())
			    generationItems.Add(item);
        }
    }
}
}
