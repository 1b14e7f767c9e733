/*
 * Produces road segments for the level. GenerateRegular picks a road item, places it at the
 * generation manager's current Z position, combines it and records its type as the manager's
 * current type. While a tutorial applies, the item comes from the tutorial list; otherwise it
 * depends on the player's scene, with Road1 forced while the generation position is negative. Road
 * items are cleared and post-processed through the generic base helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Telretor.Managers;
using Telretor.Entities;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class GeneratorRoad : Generator
    {
        protected override void OnGenerationUpdateRequest()
        {
            // Hands the latest item's length to the generation manager, so GenerateRegular must
            // have set latestGeneratedItem before an update request arrives.
            GenerationManager.SetPosition(latestGeneratedItem.GetLength());
        }

        protected override void OnGenerationClearRequest()
        {
            ClearItems<Road>();
        }

        protected override void LoadTutorial()
        {
            {
                // Tutorial sequence in order: two Road1 segments, then Road2, then Road3.
                tutorialItems = new List<Type>();

                tutorialItems.Add(typeof(Road1));
                tutorialItems.Add(typeof(Road1));
                tutorialItems.Add(typeof(Road2));
                tutorialItems.Add(typeof(Road3));                
            }
        }

        protected override void GenerateRegular()
        {
            base.GenerateRegular();

            latestGeneratedItem = GenerateItem();
            latestGeneratedItem.SetPositionZ(GenerationManager.GetPosition());
            latestGeneratedItem.Combine();
            UpdateGenerator();
        }

        protected GenerationItem GenerateItem()
        {
            // Guide type A uses the tutorial flag and any other guide type uses game levels 1 to
            // 4; an empty tutorial list falls through to the scene rules below.
            if (BuildSetting.Instance.GameGuideType == TestType.A)
            {
                if (LevelsManager.isTutorial)
                {
                    if (tutorialItems.Count > 0)
                        return GenerateTutorialItem();
                }
            }
            else
            {
                if (SingletonBase<PlayerData>.Instance.GameLevel <= 4)
                {
                    if (tutorialItems.Count > 0)
                        return GenerateTutorialItem();
                }
            }

            switch ((SceneType)SingletonBase<PlayerData>.Instance.GameScene)
            {
                case SceneType.Beach:
                    // Range(0, 10) yields an integer from 0 to 9, so once the position is
                    // non-negative Road1 comes 7 times in 10 and Road2 3 times; First throws if no
                    // pool of that type exists.
                    if (GenerationManager.GetPosition() < 0f ||UnityEngine.Random.Range(0, 10)<7)
                        return PoolsManager.GetPools<Road1>().ToList().First().Create() as GenerationItem;
                    else
                        return PoolsManager.GetPools<Road2>().ToList().First().Create() as GenerationItem;

                case SceneType.West:
                case SceneType.Forest:
                    if (GenerationManager.GetPosition() < 0f )
                        return PoolsManager.GetPools<Road1>().ToList().First().Create() as GenerationItem;
                    else
                        return List_Random.Random(PoolsManager.GetPools<Road>().ToList()).Create() as GenerationItem;

                default:
                    return List_Random.Random(PoolsManager.GetPools<Road>().ToList()).Create() as GenerationItem;

            }

        }

        protected override void ProcessGeneratedItemsAfterFinish()
        {
            base.ProcessGeneratedItemsAfterFinish();

            ProcessGeneratedItemsAfterFinish<Road>();
        }

        protected virtual void UpdateGenerator()
        {
            GenerationManager.SetCurrentType(GenerationManager.GetType(latestGeneratedItem.GetType()));
        }
    }
}
