/*
 * Loads each sprite atlas from Resources at most once, caches it by AtlasType and hands out
 * sprites by name. Init keeps the object across scene loads and preloads every atlas type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

/// <summary>
/// The sprite atlases, Resources/Atlas/&lt;AtlasType&gt;, loaded once and kept across scenes.
/// </summary>
public class AtlasManager : MonoSingletonBase<AtlasManager>
{
    private readonly Dictionary<AtlasType, SpriteAtlas> atlases = new Dictionary<AtlasType, SpriteAtlas>();

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.name = "AtlasManager";
        foreach (AtlasType type in Enum.GetValues(typeof(AtlasType)))
        {
            GetAtlas(type);
        }
    }

    public Sprite GetSprite(AtlasType type, string name)
    {
        return GetAtlas(type).GetSprite(name);
    }

    private SpriteAtlas GetAtlas(AtlasType type)
    {
        if (!atlases.TryGetValue(type, out SpriteAtlas atlas))
        {
            // Resources.Load gives null for a missing asset, and that null is cached too. Later
            // calls don't retry, and GetSprite on that type throws a NullReferenceException.
            atlas = Resources.Load<SpriteAtlas>("Atlas/" + type);
            atlases[type] = atlas;
        }
        return atlas;
    }
}
