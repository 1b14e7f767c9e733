/*
 * Spawns scenery pieces on each generate request that the post-finish replay does not serve, and
 * clears them once they are behind the camera. A tutorial run starts with a fixed queue of four
 * decorations. Regular pieces are picked at random from the current generation type's decorations.
 * After a successful finish the snapshot holds every active decoration sorted by Z, without the
 * camera filter that content uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{

    public class GeneratorDecoration : Generator
    {
        protected List<Decoration> decorations;

        // 清理请求
        protected override void OnGenerationClearRequest()
        {
            ClearItems<Decoration>();
        }

        // 教程物体
        protected override void LoadTutorial()
        {
            tutorialItems = new List<System.Type>();

            // 教程关卡物体
            tutorialItems.Add(typeof(Decoration11));
            // The spawn order is Decoration11 twice, then Decoration21, then Decoration31.
            tutorialItems.Add(typeof(Decoration11));
            tutorialItems.Add(typeof(Decoration21));
            tutorialItems.Add(typeof(Decoration31));
        }

        protected override void GenerateRegular()
        {
            base.GenerateRegular();

            GenerationItem[] t_items = GenerationManager.GetCurrentType().decorations;
            latestGeneratedItem = GenerateItem(t_items);
            latestGeneratedItem.SetPositionZ(GenerationManager.GetPosition());
            // Runs the shadow setup and static batching from GenerationItem.Combine again, now
            // with the piece at its Z.
            latestGeneratedItem.Combine();

        }

        // 生成物体
        protected override GenerationItem GenerateItem(GenerationItem[] items)
        {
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
        protected override void ProcessGeneratedItemsAfterFinish()
        {
            base.ProcessGeneratedItemsAfterFinish();

            ProcessGeneratedItemsAfterFinish<Decoration>();
        }
    }

}
