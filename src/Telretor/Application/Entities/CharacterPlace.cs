/*
 * Shows a character's place as a text label, turned to face the camera. Awake finds the parent
 * Character and the camera once. On each frame, while the character is in the Normal state, the
 * label is created, filled with the place number followed by the string Math.Position returns for
 * it, and rotated. In any other state the label is destroyed. Creation and the global Reset event
 * both blank the text.
 */
namespace Telretor.Application.Entities
{

using UnityEngine;
using Telretor.Entities;
using Telretor.Managers;
using Telretor.Application.Managers;

public class CharacterPlace : Entity
{
    public Text text;

    protected Character character;
    protected Transform cameraTransform;

    protected virtual void Awake()
    {
        character = GetComponentInParent<Character>();
        cameraTransform = CameraManager.camera.GetCamera().transform;
    }

    // Events

    public override void Subscribe()
    {
        Events.Reset += OnReset;
    }

    public override void Unsubscribe()
    {
        Events.Reset -= OnReset;
    }

    // Logic

    protected override void OnCreate()
    {
        base.OnCreate();

        ResetText();
    }

    protected virtual void OnReset()
    {
        ResetText();
    }

    // Text

    protected virtual void ResetText()
    {
        text.SetText("");
    }

    protected virtual void UpdatePlace()
    {
        int place = CharactersManager.GetCharacterPlace(character);
        text.SetText(place.ToString() + Math.Position(place));
    }

    protected virtual void UpdateRotation()
    {
        // Copying the camera's rotation each frame keeps the label's face parallel to the view
        // wherever the character turns.
        text.transform.rotation = cameraTransform.rotation;
    }

    // Mono

    protected virtual void Update()
    {
        if (character.GetState() == Character.State.Normal)
        {
            text.Create(true);

            UpdatePlace();
            UpdateRotation();
        }
        else
        {
            text.Destroy();
        }
    }
}

}
