/*
 * Raises the player-box collision event when a player's collider hits a Box-layer object that is
 * not itself another ColliderForBoxes.
 */
namespace Telretor.Application.Entities
{

using UnityEngine;
using Telretor.Entities;

public class ColliderForBoxes : Node
{
	public Character character;

	private void OnCollisionEnter(Collision collision)
	{
		if (LayerMask.LayerToName(collision.gameObject.layer) == "Box" && character != null && character is Player && !collision.gameObject.GetComponent<ColliderForBoxes>())
		{
			Events.OnPlayerCollidedWithBox();
        }
	}
}

}
