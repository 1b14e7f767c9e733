/*
 * Declares the road segment types: Road is an empty GenerationItem base, and Road1 to Road7 are
 * empty subclasses told apart only by type for pool lookups.
 */
using UnityEngine;
using Telretor.Managers;

namespace Telretor.Application.Entities
{
    public class Road : GenerationItem
    {
        
    }

    public class Road1 : Road
    {
    }

    public class Road2 : Road
    {
    }

    public class Road3 : Road
    {
    }

    public class Road4 : Road
    {
    }

    public class Road5 : Road
    {
    }

    public class Road6 : Road
    {
    }


    public class Road7 : Road
    {
    }
}
