/*
 * Skeleton type for bots with no members of its own, so it behaves as Skeleton.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class BotSkeleton : Skeleton
    {
        
    }
}
