/*
 * A screen-wide input button that turns pointer down, up and move into global events. A press can
 * also change the game state: from Prepare it goes back to the state PauseManager recorded, and
 * from Menu or MenuTutorial it starts Game. A move reports the pointer delta in screen pixels
 * since the last press or move.
 */
namespace Telretor.Application.Entities
{
using UnityEngine;
using Telretor.Application.Managers;
using Telretor.Entities;

public class Control : Button
{
    protected Vector3 targetPlayerPosition;

    protected Vector3 prevPointerPosition;
    protected Vector3 currentPointerDelta;
	
    protected override void OnPointerDown()
    {
		prevPointerPosition = Input.mousePosition;

        switch (StatesManager.currentState)
        {
            case StatesManager.State.Prepare:
                StatesManager.ChangeState(PauseManager.previousState);
                break;

            case StatesManager.State.Menu:
            case StatesManager.State.MenuTutorial:
                StatesManager.ChangeState(StatesManager.State.Game);
                break;
        }

        Events.OnPointerDown();
	}

    protected override void OnPointerUp()
    {
		Events.OnPointerUp();
	}

    protected override void OnPointerMove()
    {
        Vector2 t_delta = Input.mousePosition - prevPointerPosition;
        prevPointerPosition = Input.mousePosition;

        Events.OnPointerMove(t_delta);
	}

    public override void SetParent(Node parent, bool transform = false)
    {
        base.SetParent(parent, transform);

        // Index 0 puts this control first among the new parent's children, whatever order it was
        // added in.
        this.transform.SetSiblingIndex(0);
    }
}

}
