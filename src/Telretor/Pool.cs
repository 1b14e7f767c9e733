/*
 * Recycles Node clones of one reference instead of instantiating a new one each time. The elements
 * list holds every clone: slots 0 through index are in use and the slots above index are free.
 * Create advances index and instantiates only when every slot is taken, and Destroy keeps the
 * split by swapping the freed node into the last in-use slot. Each node learns its slot through
 * SetPoolIndex. A separate activeElements list, which the swap does not reorder, drives Pause,
 * Resume and Clear.
 */
using Telretor.Entities;
using Telretor.Platform;
using System.Collections.Generic;
using UnityEngine;

namespace Telretor
{
    public class Pool
    {
        /// <summary>
        /// Must be set before a pause or resume arrives when both hierarchy-hiding settings are on,
        /// because the callbacks use it without a null check.
        /// </summary>
        public Node parent;

        protected Node reference;
        protected int count;
        /// <summary>
        /// Clones instantiated so far, always equal to elements.Count; CreateElement uses it as the
        /// new clone's slot.
        /// </summary>
        protected int capacity;
        /// <summary>
        /// Slot of the last in-use node; -1 means none are in use, so the first Create takes slot
        /// 0.
        /// </summary>
        protected int index = -1;

        protected List<Node> elements = new List<Node>();
        protected List<Node> activeElements = new List<Node>();


        /// <summary>
        /// reference is stored first because CreateStartElements clones it. Subscribe is virtual
        /// and runs here, so a derived override executes before the derived constructor body.
        /// </summary>
        public Pool(Node reference)
        {
            this.reference = reference;

            CreateStartElements();
            Subscribe();
        }


        #region Subscriptions

        protected virtual void Subscribe()
        {
            Events.ApplicationPaused += OnApplicationPaused;
            Events.ApplicationResumed += OnApplicationResumed;
        }

        protected virtual void Unsubscribe()
        {
        }
        #endregion Subscriptions

        #region Callbacks

        /// <summary>
        /// While paused, makes every pooled node, whether in use or free, visible in the hierarchy;
        /// OnApplicationResumed hides them again.
        /// </summary>
        protected virtual void OnApplicationPaused(bool audio)
        {
            if (Platform.Settings.hideElementsInHierarchy)
            {
                foreach (Node element in GetElements())
                {
                    element.ShowInHierarchy();
                }

                if (Platform.Settings.hideElementsInGroups)
                {
                    parent.ShowInHierarchy();
                }
            }
        }

        protected virtual void OnApplicationResumed()
        {
            if (Platform.Settings.hideElementsInHierarchy)
            {
                foreach (Node element in GetElements())
                {
                    element.HideInHierarchy();
                }

                if (Platform.Settings.hideElementsInGroups)
                {
                    parent.HideInHierarchy();
                }
            }
        }
        #endregion Callbacks

        #region Creates

        /// <summary>
        /// Prefills capacity but leaves index at -1, so none of these clones count as in use.
        /// </summary>
        protected virtual void CreateStartElements()
        {
            for (int i = 0; i < reference.GetPoolStartElementsCount(); i++)
            {
                CreateElement();
            }
        }

        /// <summary>
        /// Example: with capacity 3 and index 1, index becomes 2 and slot 2 is reused; with index 2
        /// it becomes 3, which equals capacity, so a clone is appended at slot 3 first.
        /// </summary>
        public Node Create()
        {
            index++;
            count++;
            if (index >= capacity)
            {
                CreateElement();
            }

            // Pool assignment and Subscribe happen on every hand-out, not once per clone.
            var element = Element().Create(true);
            element.SetPool(this);
            activeElements.Add(element);

            element.Subscribe();

            return element;
        }
        #endregion Creates

        #region Destroys

        /// <summary>
        /// All three Element(index) calls must precede Swap, since afterwards that slot holds a
        /// different node. Example: with slots 0..2 in use, Destroy(0) swaps slots 0 and 2,
        /// renumbers both nodes, and drops this.index to 1, so the next Create reuses slot 2.
        /// </summary>
        public void Destroy(int index)
        {
            Element(index).SetParent(null, false);
            Element(index).Unsubscribe();
            activeElements.Remove(Element(index));

            if (this.index >= 0)
            {
                Swap(index, this.index);

                Element(index).SetPoolIndex(index);
                Element(this.index).SetPoolIndex(this.index);

                count -= 1;
                this.index -= 1;
            }
        }
        #endregion Destroys

        #region Pools

        public void CreateElement()
        {
            var element = Object.Instantiate<Node>(reference);
            element.SetPoolIndex(capacity);

            elements.Add(element);

            capacity += 1;
        }

        public void DestroyElement()
        {
        }
        #endregion Pools

        #region Elements

        public Node Element()
        {
            return Element(index);
        }

        public Node Element(int index)
        {
            return elements[index];
        }

        /// <summary>
        /// Returns the live list, so reordering it breaks the slot numbers that Destroy relies on.
        /// </summary>
        public List<Node> GetElements()
        {
            return elements;
        }

        public List<Node> GetActiveElements()
        {
            return activeElements;
        }
        #endregion Elements

        #region Getters

        public Node GetReference()
        {
            return reference;
        }
        #endregion Getters

        #region Controls

        /// <summary>
        /// Iterates a snapshot so element.Destroy can change activeElements mid-loop; the list is
        /// then emptied and count zeroed regardless.
        /// </summary>
        public void Clear()
        {
            foreach (var element in activeElements.ToArray())
            {
                element.Destroy();
            }

            activeElements.Clear();

            count = 0;
        }

        /// <summary>
        /// Swaps only list positions; the caller must renumber the nodes, as Destroy does.
        /// </summary>
        protected void Swap(int index1, int index2)
        {
            var value = elements[index1];

            elements[index1] = elements[index2];
            elements[index2] = value;
        }
        #endregion Controls

        #region Branches

        public virtual void Pause()
        {
            foreach (var element in GetActiveElements())
            {
                element.Pause();
            }
        }

        public virtual void Resume()
        {
            foreach (var element in GetActiveElements())
            {
                element.Resume();
            }
        }
        #endregion Branches
    }
}
