/*
 * Skeleton subclass for the player with no members of its own.
 */
using UnityEngine;
using Telretor.Application.Managers;

namespace Telretor.Application.Entities
{
    public class PlayerSkeleton : Skeleton
    {
        
    }
}
