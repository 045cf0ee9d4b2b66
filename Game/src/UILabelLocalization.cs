/*
 * Sets a UILabel's text from a key and refreshes it whenever the language changes, subscribing in
 * Start and unsubscribing in OnDestroy.
 */
using System;
using UnityEngine;

public delegate String RemoteLocalization(String id);

public class UILabelLocalization : MonoBehaviour
{
	[SerializeField]
	private UpdateMode mode;

	[SerializeField]
	private String key;

	public event RemoteLocalization OnNeedUpdateLocalization = null;

	private UILabel target = null;

	private void Start()
	{
		LocalizationManager.OnLocalChanged += this.UpdateLocalization;

		// Only Auto mode fills the label at start, preferring the remote delegate when one is set.
		if(this.mode == UpdateMode.Auto)
			this.Target.text = this.OnNeedUpdateLocalization != null ? this.OnNeedUpdateLocalization(this.key) : this.key.Localized();
	}

	private void OnDestroy()
	{
		LocalizationManager.OnLocalChanged -= this.UpdateLocalization;
	}

	public UILabel Target
	{
		get
		{
			return this.target ?? (this.target = this.GetComponent<UILabel>());
		}
	}

	public UpdateMode Mode
	{
		get
		{
			return this.mode;
		}
		set
		{
			this.mode = value;
		}
	}

	public void UpdateLocalization()
	{
		// Auto mode here always uses the local lookup and ignores the delegate; Manual mode uses
		// the delegate only when one is attached.
		if(this.mode == UpdateMode.Auto)
			this.Target.text = this.key.Localized();
		else if(this.OnNeedUpdateLocalization != null)
			this.Target.text = this.OnNeedUpdateLocalization(this.key);
	}

	public void ResetRemoteLocalization()
	{
		this.OnNeedUpdateLocalization = null;
	}

	public enum UpdateMode
	{
		Auto,
		Manual
	};
}
