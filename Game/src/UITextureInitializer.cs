/*
 * Assigns the texture chosen by the inspector key to this object's UITexture in Awake, through
 * AtlasesManager's cache, and clears it in OnDestroy.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class UITextureInitializer : CachedMonoBehaviour
{
    [SerializeField] UITextures textureKey;

    void Awake()
    {
        GetComponent<UITexture>().mainTexture = AtlasesManager.Instance.GetTexture(textureKey);
    }
    void OnDestroy()
    {
        GetComponent<UITexture>().mainTexture = null;
    }

}
