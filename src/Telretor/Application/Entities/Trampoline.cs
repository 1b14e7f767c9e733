using UnityEngine;
using Telretor.Entities;

namespace Telretor.Application.Entities
{
    public class Trampoline : Node
    {
        /// <summary>
        /// The spelling "Hight" is the member name as used; renaming it changes the enum member.
        /// </summary>
        public enum Type { Low, Middle, Hight }

        public Type trampolineType;
    }
}
