/*
 * A segmented progress bar. Init places parts - 1 separators evenly between two pivots, parented
 * under the slider and drawn above its foreground. UpdateValue fills the slider with the completed
 * parts plus a fraction of the current part, and sizes a marker sprite covering the completed
 * parts.
 */
using System.Collections.Generic;

using UnityEngine;

public class CustomLevelProgressBar : CachedMonoBehaviour
{
	[SerializeField]
	private UISlider slider;
	
	[SerializeField]
	private GameObject separatorTemplate;
	
	[SerializeField]
	private UISprite completeWaveIndifierSprt;
	
	[SerializeField]
	private Transform beginingPivot;
	
	[SerializeField]
	private Transform endPivot;
	
	private float progressPerPart;
	
	private List<GameObject> segments = new List<GameObject>();
	
	public void Init(int parts)
	{
		// Each part's share of the bar; for example, 4 parts gives 0.25 each.
		this.progressPerPart = 1 / (float)parts;
		
		Vector3 progressLine = this.endPivot.position - this.beginingPivot.position;
		
		// Separators go only between parts, so 4 parts gives separators at 25%, 50% and 75% of the
		// line.
		for(int i = 1; i < parts; i++)
		{
			Vector3 instPosition = this.beginingPivot.position + progressLine * i * this.progressPerPart;
			GameObject instance = (GameObject)GameObject.Instantiate(this.separatorTemplate, instPosition, Quaternion.identity);
			
			instance.transform.parent = this.slider.cachedTransform;
			instance.transform.localScale = Vector3.one;
			instance.transform.localRotation = Quaternion.identity;
			
			instance.GetComponent<UIWidget>().depth = this.slider.foregroundWidget.depth + 1;
			
			this.segments.Add(instance);
		}
		
	} // Init()
	
	public void UpdateValue(int fullParts, float currentProgress)
	{
		// For example, with 4 parts, fullParts 2 and currentProgress 0.5, the value is 0.5 + 0.125
		// = 0.625.
		this.slider.value = fullParts * this.progressPerPart + this.progressPerPart * currentProgress;
		
		if(fullParts == 0)
		{
			this.completeWaveIndifierSprt.gameObject.SetActive(false);
		}
		else
		{
			this.completeWaveIndifierSprt.gameObject.SetActive(true);
			
			// The marker width covers only the completed parts; with 4 parts and fullParts 2, this
			// gives (int)(0.5 * 268) = 134.
			this.completeWaveIndifierSprt.width = (int)(fullParts * this.progressPerPart * 268f);
		}
	} // UpdateValue()
} // CustomLevelProgressBar class
