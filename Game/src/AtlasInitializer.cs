/*
 * Keeps an atlas key, set in the inspector, on an object that must also carry a UISprite.
 */
using UnityEngine;

[RequireComponent(typeof(UISprite))]

public class AtlasInitializer : CachedMonoBehaviour
{
    [SerializeField] Atlases atlasKey;

    void Awake()
    {
    }

	void OnDestroy()
	{
	}
}
