/*
 * Places the single finish piece at the end of the level. Its Reset handler only clears the
 * generated flag and loads no tutorial. The first generate request within generationFinishEpsilon
 * of the level length creates the piece at exactly the level length. Later requests do nothing
 * until the next Reset.
 */
namespace Telretor.Application.Entities
{

using UnityEngine;
using Telretor.Managers;
using Telretor.Application.Managers;

public class GeneratorFinish : Generator
{
    protected bool generated;

    protected float generationFinishEpsilon => SettingsManager.application.generationFinishEpsilon;

    protected override void OnReset()
    {
        generated = false;
    }

    protected override void OnGenerationGenerateRequest()
    {
        if (!generated && GenerationManager.GetPosition() >= LevelsManager.GetLevelLength() - generationFinishEpsilon)
        {
            generated = true;

            latestGeneratedItem = PoolsManager.CreateElement<GenerationItemFinish>();
            latestGeneratedItem.SetPositionZ(LevelsManager.GetLevelLength());
            latestGeneratedItem.Combine();
        }
    }

    // 清理请求
    protected override void OnGenerationClearRequest()
    {
        ClearItems<GenerationItemFinish>();
    }
}

}
