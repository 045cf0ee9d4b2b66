/*
 * Animates scenery by replaying tween settings on its own transform every frame. Init rebuilds the
 * parameter list from any position, rotation and scale tween components on the object. Start
 * records the starting local transform and rolls random durations. Update applies each parameter,
 * either always or only while the renderer is visible, and passes the recorded start values to the
 * delta modes.
 */
using System;
using UnityEngine;

public class EnvironmentAnimation : CachedMonoBehaviour
{
	[SerializeField]
	private AnimatePlayMode playMode;
	
	[SerializeField]
	private AnimateParameters[] parameters;
	
	// local transform
	private Vector3 startPosition;
	private Vector3 startRotation;
	private Vector3 startScale;
	
	private Renderer Renderer
	{
		get
		{
			if (this.render == null)
			{
				this.render = this.GetComponent<Renderer>();
			}

			return this.render;
		}
	}

	private Renderer render;
	
	public void Init()
	{
		// Init discards any parameters set in the Inspector and marks the object as non-static
		// before rebuilding.
		this.gameObject.isStatic = false;
		
		this.parameters = null;
		
		this.render = this.GetComponent<Renderer>();
		
		TweenPosition tweenPosition = this.GetComponent<TweenPosition>();
		if (tweenPosition != null)
		{
			// The array grows by one for each tween found, so the order is position, rotation,
			// scale, with a length from 0 to 3.
			Array.Resize(ref this.parameters, (this.parameters != null ? this.parameters.Length : 0) + 1);
			this.parameters[parameters.Length - 1] = new AnimateParameters(tweenPosition);
		}
		
		TweenRotation tweenRotation = this.GetComponent<TweenRotation>();
		if (tweenRotation != null)
		{
			Array.Resize(ref this.parameters, (this.parameters != null ? this.parameters.Length : 0) + 1);
			this.parameters[parameters.Length - 1] = new AnimateParameters(tweenRotation);
		}
		
		TweenScale tweenScale = this.GetComponent<TweenScale>();
		if (tweenScale != null)
		{
			Array.Resize(ref this.parameters, (this.parameters != null ? this.parameters.Length : 0) + 1);
			this.parameters[parameters.Length - 1] = new AnimateParameters(tweenScale);
		}
	}
	
	private void Start()
	{
		// Start values are captured once, so delta modes keep moving around the placement the
		// object had at Start.
		this.startPosition = this.LocalPosition;
		this.startRotation = this.LocalRotation.eulerAngles;
		this.startScale = this.LocalScale;
		
		foreach (AnimateParameters parameter in this.parameters)
		{
			parameter.InitDuration();
		}
	}
	
	private void Update()
	{
		// In any mode other than Always, the Renderer component must exist; isVisible is true when
		// any camera sees it.
		if (this.playMode == AnimatePlayMode.Always || this.Renderer.isVisible)
		{
			foreach (AnimateParameters parameter in parameters)
			{
				parameter.ApplySample(this.CachedTransform, Time.deltaTime, this.GetStartValue(parameter.Parameter));
			}
		}
	}
	
	/// <summary>
	/// Absolute modes ignore startValue, so zero is returned for them.
	/// </summary>
	private Vector3 GetStartValue(Parameter parameter)
	{
		switch (parameter) 
		{
			case Parameter.DeltaPosition:
				return this.startPosition;
				
			case Parameter.DeltaRotation:
				return this.startRotation;
				
			case Parameter.DeltaScale:
				return this.startScale;
				
			default:
				return Vector3.zero;
		}
	}
}
