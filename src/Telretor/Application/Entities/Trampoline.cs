/*
 * Scene node that carries a trampoline strength: Low, Middle or Hight.
 */
using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Trampoline : Node
    {
        public enum Type { Low, Middle, Hight }

        public Type trampolineType;
    }
}
