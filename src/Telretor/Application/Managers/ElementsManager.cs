/*
 * On every Reset it clears each pool of Element objects, so elements from the previous run are
 * gone before the next one starts.
 */
using Telretor.Application.Entities;

namespace Telretor.Application.Managers
{
    using Telretor.Managers;

    public static class ElementsManager
    {
        public static void Initialize()
        {
            Subscribe();
        }

        private static void Subscribe()
        {
            Events.Reset += OnReset;
        }

        private static void OnReset()
        {
            var elementPools = PoolsManager.GetPools<Element>();
            foreach (Pool pool in elementPools)
            {
                pool.Clear();
            }
        }
    }
}
