using UnityEngine;

/// <summary>
/// Fades in from 0 to 1, then blinks between 1 and blinkingDownLimit. Hide fades out from the
/// current alpha and deactivates the object.
/// </summary>
public class LightingPath : MonoBehaviour
{
	[SerializeField]
	private float blinkingSpeed = 1f;

	[SerializeField]
	private float blinkingDownLimit = 0.25f;

	private Material pathMaterial;

	private float factor;

	private float from;

	private float to;

	private Material PathMaterial
	{
		get
		{
			// Renderer.material gives a per-object copy, so alpha changes do not touch the shared
			// material.
			return pathMaterial ?? (pathMaterial = GetComponent<Renderer>().material);
		}
	}

	private float Alpha
	{
		get
		{
			return PathMaterial.color.a;
		}
		set
		{
			Color color = PathMaterial.color;
			color.a = value;
			PathMaterial.color = color;
		}
	}

	private void OnEnable()
	{
		from = 0f;
		to = 1f;
		factor = 0f;
	}

	private void Update()
	{
		// Each leg lasts 1/blinkingSpeed seconds. At the default 1 that is 1 s, which matches the
		// 1 s destroy delay the quests use after Hide.
		factor += Time.deltaTime * blinkingSpeed;
		Alpha = from + (to - from) * Mathf.Clamp01(factor);
		if (factor > 1f)
		{
			factor = 0f;
			if (to == 0f)
			{
				base.gameObject.SetActive(false);
				return;
			}
			from = to;
			to = ((to == 1f) ? blinkingDownLimit : 1f);
		}
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void Hide()
	{
		from = Alpha;
		to = 0f;
		factor = 0f;
	}
}
