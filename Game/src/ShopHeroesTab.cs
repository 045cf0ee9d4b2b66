/*
 * Shows a render texture for the selected hero. HeroRenderData loads a texture from a Resources
 * path on first use, caches it and can unload it. HeroRenderControl puts the matching entry's
 * texture into a widget, sized from the entry's size, and shows or hides it through alpha.
 */
using System;
using UnityEngine;

[Serializable]
public class HeroRenderData
{
	#pragma warning disable 0649
	[SerializeField] private String fullPath;
	[SerializeField] private HeroType type;
    [SerializeField] private Vector2 size;
	#pragma warning restore 0649	
	
	private Texture render;
	
	public HeroType Type
	{
		get
		{
			return type;
		}
	}
	
	public Texture GetRender()
	{
		// Loads on the first call and caches the result. A failed load leaves render null, so the
		// next call tries again.
		return render ?? (render = LoadResource());
	}
	
	public Vector2 Size
	{
		get
		{
			return size;
		}
	}
	
	public void Clear()
	{
		if (render != null)
		{
			Resources.UnloadAsset(render);
			render = null;
		}
	}
	
	private Texture LoadResource()
	{
		return Resources.Load<Texture>(fullPath);
	}
}
public class HeroRenderControl : MonoBehaviour
{
	#pragma warning disable 0649
	[SerializeField] private UITexture view;
	[SerializeField] private HeroRenderData[] heroRenders;
	#pragma warning restore 0649	
	
	public void On()
	{
		foreach (HeroRenderData item in heroRenders)
		{
			if (item.Type == SelectHeroManager.SelectedHeroType)
			{
				view.mainTexture = item.GetRender();
                // The widget is first sized freely to the entry's size, then switched to
                // height-based aspect and given back its old height. It keeps its previous height
                // while taking its proportions from the entry.
                Int32 oldVal = view.height;
                view.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                view.height = (Int32)item.Size.y;
                view.width = (Int32)item.Size.x;
                view.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                view.height = oldVal;
				break;
			}
		}
		view.alpha = 1f;
	}

	public void Off()
	{
		view.alpha = 0f;
	}	
	
	private void OnDestroy()
	{
		// The texture is detached from the widget before each cached texture is unloaded.
		view.mainTexture = null;
		foreach (HeroRenderData item in heroRenders)
		{
			item.Clear();
		}
	}
}
