/*
 * Bike type for bots with no members of its own, so it behaves as Bike.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Telretor.Application.Entities
{
    public class BotBike : Bike
    {
        
    }
}
