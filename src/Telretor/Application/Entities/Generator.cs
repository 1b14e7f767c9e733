/*
 * Shared logic for the content, decoration and finish generators. These are plain objects driven
 * only by global events, and they subscribe when constructed. On Reset they load a tutorial queue
 * when guide type A is in a tutorial level, or when any other guide type has a saved game level of
 * 4 or lower. After a successful level, subclasses take a snapshot of their active pieces sorted
 * by Z. Later generate requests recreate those types in order, and once the snapshot is empty they
 * fall back to regular generation. Clear requests destroy pieces that end far enough behind the
 * camera.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;

using Newtonsoft.Json;

namespace Telretor.Application.Entities
{

public abstract class Generator
{
    // 最近生成的物体
    protected GenerationItem latestGeneratedItem;

    // 是否成功完成上一个关卡
    protected bool isPreviousLevelSucceed;

    // 待生成物体
    protected List<GenerationItem> generationItems;
    /// <summary>
    /// Types to spawn first, taken from the front; it stays null until a subclass's LoadTutorial
    /// fills it.
    /// </summary>
    protected List<Type> tutorialItems;

    // 构造函数

    public Generator()
    {
        // Subscribing here means every instance listens for its whole lifetime; nothing ever
        // unsubscribes.
        Subscribe();
    }

    // Events

    protected virtual void Subscribe()
    {
        Events.Reset += OnReset;
        Events.LevelFinished += OnLevelFinished;
        Events.GenerationGenerateRequest += OnGenerationGenerateRequest;
        Events.GenerationUpdateRequest += OnGenerationUpdateRequest;
        Events.GenerationClearRequest += OnGenerationClearRequest;
    }

    protected virtual void OnReset()
    {
        // Guide type A checks the level's tutorial flag. Every other guide type checks whether the
        // saved game level is 4 or lower.
        if (BuildSetting.Instance.GameGuideType == TestType.A)
        {
            if (LevelsManager.isTutorial)
                LoadTutorial();
        }
        else
        {
            if (SingletonBase<PlayerData>.Instance.GameLevel <= 4)
                LoadTutorial(); 
        }
    }

    protected virtual void OnLevelFinished()
    {
        // Stored so that the next generate request knows whether to rebuild the finished layout or
        // spawn regular pieces.
        isPreviousLevelSucceed = LevelsManager.currentLevelSucceed;

		if (isPreviousLevelSucceed)
			ProcessGeneratedItemsAfterFinish();
    }

    protected virtual void OnGenerationGenerateRequest()
    {
        if (isPreviousLevelSucceed)
        {
            if (generationItems.Count > 0)
            {
                GenerateAfterComplete();
            }
            else
            {
                // An empty snapshot clears the flag and recurses once into the regular branch;
                // with the flag now false, the recursion cannot repeat.
                isPreviousLevelSucceed = false;
                OnGenerationGenerateRequest();
            }
        }
        else
        {
            GenerateRegular();
        }
    }


    protected virtual void OnGenerationUpdateRequest()
    {

    }
    protected abstract void OnGenerationClearRequest();

    // 教程物体
    protected virtual void LoadTutorial()
    {

    }

    // 清理物体
    protected virtual float GetClearDistance() 
    { 
        return 10f; 
    }

    // 生成物体
    protected virtual void GenerateRegular() { }
    protected virtual void GenerateAfterComplete()
    {
        // Creates a new piece of the same type as the lowest-Z remaining snapshot entry and places
        // it at the generator's current Z. The entry itself is only removed from the list.
        latestGeneratedItem = PoolsManager.CreateElement(generationItems[0].GetType()) as GenerationItem;
        generationItems.RemoveAt(0);

        latestGeneratedItem.SetPositionZ(GenerationManager.GetPosition());
    }

    // 生成物体
    protected virtual GenerationItem GenerateItem(GenerationItem[] items)
    {
        return PoolsManager.CreateElement(items.Random().GetType()) as GenerationItem;
    }
    // 生成教程物体
    protected virtual GenerationItem GenerateTutorialItem()
    {
        
        // Returns null once the queue is empty; the callers in this document check Count before
        // they call.
        if (tutorialItems.Count > 0)
        {
            Type type = tutorialItems[0];
            tutorialItems.RemoveAt(0);
            return PoolsManager.CreateElement(type) as GenerationItem;
        }
        
        return null;

    }

    protected virtual void ClearItems<T>() where T : Element
    {
        // For example, a camera at Z 120 with the default distance of 10 gives a cutoff of 110. A
        // piece at Z 95 with length 12 ends at 107, so it is destroyed.
        float t_clear_distance = CameraManager.camera.GetPositionZ() - GetClearDistance();

        foreach (var item in PoolsManager.GetPoolsActiveElements<T>())
        {
            if (item.GetPositionZ() + item.GetLength() < t_clear_distance)
            {
                item.Destroy();
            }
        }
    }

    protected virtual void ProcessGeneratedItemsAfterFinish()
    {

    }

    protected virtual void ProcessGeneratedItemsAfterFinish<T>() where T : GenerationItem
    {
        // Takes a snapshot of every active piece of type T at the moment the level ended, which
        // the sort below orders for replay.
        generationItems = PoolsManager.GetPoolsActiveElements<T>().ToList<GenerationItem>();

	    generationItems.Sort(
		    delegate (GenerationItem object1, GenerationItem object2)
		    {
                // Ascending Z; pieces at the same Z compare equal, so their order is not fixed.
                return object1.transform.position.z.CompareTo(object2.transform.position.z);
            }
	    );
    }
	
}

}
