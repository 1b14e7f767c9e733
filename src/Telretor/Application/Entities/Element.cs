/*
 * Base for placed elements; its length along Z is zero unless a subclass measures itself.
 */
namespace Telretor.Application.Entities
{
using UnityEngine;
using Newtonsoft.Json;
using Telretor.Entities;

public class Element : Entity
{
    public virtual float GetLength()
    {
        return 0f;
    }
}

}
