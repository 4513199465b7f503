/*
 * Loads Resources assets by joining folder and name. Load returns the asset at once and can also
 * pass it to a callback. LoadAsync runs a coroutine on this singleton, so the callback comes on a
 * later frame. Every path logs a missing asset and still hands back null.
 */
using System.Collections;
using UnityEngine;

// Loads assets from Resources by folder and name, at once or spread over frames (LoadAsync waits its
// interval, loads, and hands the asset to the callback).
public class ResourceManager : SingletonBehaviour<ResourceManager>
{
    public delegate void AssetLoadCompletedCallback(string dir, string name, Object asset);

    public Object Load(string dir, string name)
    {
        // The path is a plain join, so dir needs its own trailing slash, as in "UI/Rooms/" +
        // "LaserRoom".
        Object asset = Resources.Load(dir + name);
        if (asset == null)
        {
            Debug.LogError("ResourceManager, Load: no asset " + dir + name);
        }
        return asset;
    }

    public Object Load(string dir, string name, AssetLoadCompletedCallback callback)
    {
        Object asset = Load(dir, name);
        if (callback != null)
        {
            // The callback runs even when the asset is null.
            callback(dir, name, asset);
        }
        return asset;
    }

    public void LoadAsync(string dir, string name, float interval, AssetLoadCompletedCallback callback)
    {
        StartCoroutine(LoadAsyncRoutine(dir, name, interval, callback));
    }

    private IEnumerator LoadAsyncRoutine(string dir, string name, float interval, AssetLoadCompletedCallback callback)
    {
        if (interval > 0f)
        {
            // Real time is used, so a zero timeScale does not stall the wait.
            yield return new WaitForSecondsRealtime(interval);
        }
        ResourceRequest request = Resources.LoadAsync(dir + name);
        yield return request;

        if (request.asset == null)
        {
            Debug.LogError("ResourceManager, LoadAsync: no asset " + dir + name);
        }
        if (callback != null)
        {
            // A missing asset reaches the callback as null, after the error log.
            callback(dir, name, request.asset);
        }
    }

    public void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
    }
}
