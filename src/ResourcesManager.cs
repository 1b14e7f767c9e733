/*
 * Loads prefabs and textures from Resources folders and keeps car, road and road-texture assets in
 * dictionaries keyed by the asset name's hash code. Init preloads them in sequence: cars first,
 * then roads, then textures, with each load coroutine starting the next from its callback. Each
 * coroutine pauses 0.05 s after every newly added asset, so the work spreads over frames. LoadCar,
 * LoadRoad and LoadRoadTexture read the same dictionaries and load on a miss, so they work before
 * preloading ends. The UI and game loaders load and instantiate on every call, with no caching.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResourcesManager : MonoSingletonBase<ResourcesManager>
{
    private string roadTexturePath = "RoadTexture/";
    private string roadPath = "Road/";
    private string carPath = "Car/";

    /// <summary>
    /// Keys are string.GetHashCode values of asset names, not of paths; values are source assets,
    /// never instances.
    /// </summary>
    private Dictionary<int, Texture> roadTextureDict = new Dictionary<int, Texture>();
    private Dictionary<int, GameObject> roadDict = new Dictionary<int, GameObject>();
    private Dictionary<int, GameObject> carDict = new Dictionary<int, GameObject>();

    public override void Init()
    {
        // Only one loader runs at a time: for example, 10 newly loaded cars delay the start of
        // road loading by at least 0.5 s.
        StartCoroutine(LoadAllCar(() =>
        {
            StartCoroutine(LoadAllRoad(() =>
            {
                StartCoroutine(LoadAllRoadTexture(null));
            }));
        }));
    }

    public GameObject LoadUIPanel(string name)
    {
        string path = "UI/Panel/" + name;
        return Load(path, name);
    }

    public GameObject LoadUIItem(string name)
    {
        string path = "UI/Item/" + name;
        return Load(path, name);
    }

    public GameObject LoadGame(string name)
    {
        string path = "Game/" + name;
        return Load(path, name);
    }

    public GameObject LoadUICar(string name)
    {
        string path = "Car/" + name;
        return Load(path, name);
    }

    /// <summary>
    /// Returns a fresh instance on each call, named exactly as given rather than with Unity's
    /// "(Clone)" suffix; if the asset is missing, it logs the path and returns null.
    /// </summary>
    public GameObject Load(string path, string name)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if(prefab == null)
        {
            Debug.LogError(path + " load fail");
            return null;
        }

        GameObject clone = GameObject.Instantiate(prefab);
        clone.name = name;

        return clone;
    }

    /// <summary>
    /// Only prefabs are cached, so car instances are destroyed outright rather than kept for reuse.
    /// </summary>
    public void RecycleCar(GameObject car)
    {
        Destroy(car);
    }

    public GameObject LoadCar(string name)
    {
        int key = name.GetHashCode();
        GameObject prefab = null;
        // On a miss, the result is stored even when it is null, so a missing car is looked up in
        // Resources only once and later calls just log and return null.
        if(!carDict.TryGetValue(key,out prefab))
        {
            prefab = Resources.Load<GameObject>(carPath + name);
            carDict[key] = prefab;
        }

        if (prefab == null)
        {
            Debug.LogError("车不存在:" + name);
            return null;
        }

        return GameObject.Instantiate(prefab);
    }

    public Texture LoadRoadTexture(string name)
    {
        int key = name.GetHashCode();
        Texture texture = null;
        if (!roadTextureDict.TryGetValue(key,out texture))
        {
            texture = Resources.Load<Texture>(roadTexturePath + name);
            roadTextureDict[key] = texture;
        }

        if (texture == null)
        {
            Debug.LogError("贴图不存在:" + name);
            return null;
        }
        // The cached texture object itself is returned, the same one for every caller.
        return texture;
    }

    public GameObject LoadRoad(string name)
    {
        int key = name.GetHashCode();
        GameObject  prefab = null;
        if(!roadDict.TryGetValue(key,out prefab))
        {
            prefab = Resources.Load<GameObject>(roadPath + name);
            roadDict[key] = prefab;
        }
 
        if(prefab == null)
        {
            Debug.LogError("路块不存在:" + name);
            return null;
        }
        return  GameObject.Instantiate(prefab);
    }

    private IEnumerator LoadAllRoadTexture(System.Action LoadCallBack)
    {
        List<string> ids = SceneColorData.Instance.GetIDList();
        for (int i = 0; i < ids.Count; i++)
        {
            string assetName = SceneColorData.Instance.getTexture(ids[i]);
            int key = assetName.GetHashCode();

            // Names already cached, by an earlier load or by on-demand LoadRoadTexture, are
            // skipped without a pause.
            if (!roadTextureDict.ContainsKey(key))
            {
                var texture = Resources.Load<Texture>(roadTexturePath + assetName);
                // Unlike the on-demand loaders, this loop does not cache a missing asset, so a
                // later on-demand call tries Resources again.
                if (texture == null)
                {
                    Debug.LogError("路段贴图丢失：" + assetName);
                    continue;
                }
                roadTextureDict.Add(key, texture);
                yield return new WaitForSeconds(0.05f);
            }
        }

        // The callback runs once after the whole list, even if every asset failed to load.
        if (LoadCallBack != null)
            LoadCallBack();

        yield return null;
    }

    private IEnumerator LoadAllRoad(System.Action LoadCallBack)
    {
        List<string> ids = GridResData.Instance.GetIDList();
        for(int i = 0;i < ids.Count;i++)
        {
            string assetName = GridResData.Instance.GetGridResName(ids[i]);

            // Entries named "undefined" have no road asset and are skipped.
            if (assetName.CompareTo("undefined") == 0)
                continue;

            int key = assetName.GetHashCode();

            if (!roadDict.ContainsKey(key))
            {
                var prefab = Resources.Load<GameObject>(roadPath + assetName);
                if (prefab == null)
                {
                    Debug.LogError("路段丢失：" + assetName);
                    continue;
                }
                roadDict.Add(key, prefab);
                yield return new WaitForSeconds(0.05f);
            }
        }

        if (LoadCallBack != null)
            LoadCallBack();

        yield return null;
    }

    private IEnumerator LoadAllCar(System.Action LoadCallBack)
    {
        List<string> ids = CarData.Instance.GetIDList();
        for (int i = 0;i < ids.Count;i++)
        {
            string assetName = CarData.Instance.GetName(ids[i]);
            int key = assetName.GetHashCode();

            if (!carDict.ContainsKey(key))
            {
                var prefab = Resources.Load<GameObject>(carPath + assetName);
                if (prefab == null)
                {
                    Debug.LogError("路段丢失：" + assetName);
                    continue;
                }
                carDict.Add(key, prefab);
                yield return new WaitForSeconds(0.05f);
            }
        }

        if (LoadCallBack != null)
            LoadCallBack();

        yield return null;
    }
}
