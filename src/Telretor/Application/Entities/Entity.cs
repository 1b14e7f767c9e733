/*
 * Nodes that pause and resume their tweens on the global Pause and Resume events, on top of Node's
 * own subscriptions. A subclass that overrides Subscribe or Unsubscribe must call base to keep
 * this behaviour.
 */
namespace Telretor.Application.Entities
{

using Telretor.Entities;

public class Entity : Node
{
    public override void Subscribe()
    {
        base.Subscribe();

        Events.Pause += OnPause;
        Events.Resume += OnResume;
    }

    public override void Unsubscribe()
    {
        base.Unsubscribe();

        Events.Pause -= OnPause;
        Events.Resume -= OnResume;
    }

    protected virtual void OnPause()
    {
        PauseTweens();
    }

    protected virtual void OnResume()
    {
        ResumeTweens();
    }
}

}
