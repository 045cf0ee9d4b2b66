/*
 * Caches one parsed behaviour tree Root per asset in a static map, parsing serializedNodes only on
 * the first request, and hands out clones; Release empties the cache.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIAsset : ScriptableObject {
    [SerializeField]
    private string[] serializedNodes;

    private static Dictionary<AIAsset, Root> preloadedRoots = new Dictionary<AIAsset, Root>();

    public Root GetTreeRootInstance()
    {
        Root root;
        if (!preloadedRoots.TryGetValue(this, out root))
        {
            root = new Root();
            root.LoadTree(serializedNodes);
            preloadedRoots.Add(this, root);
        }
        // Callers get a clone, never the cached root itself.
        return root.Clone();
    }

    public static void Release()
    {
        foreach (Root item in preloadedRoots.Values)
        {
            if(item != null) item.Release();
        }
        preloadedRoots.Clear();
    }
}
