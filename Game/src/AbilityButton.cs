/*
 * Runs one ability button in the UI. It shows the ability's icon, dims the button while the
 * ability is at level 0, and swaps the frame sprites and the mana marker. It also turns the press
 * state of the underlying button into either a short click or a pair of long-press events. Init
 * must run first, because until an ability is set Update does nothing. Each frame Update times how
 * long the button stays pressed, and the release frame decides which event fires.
 */
using System;
using UnityEngine;

public class AbilityButton : CachedMonoBehaviour
{
	public const float CLAMPED_TIME = 0.5f;

	[SerializeField]
	private GameObject manaIdentifier;

	[SerializeField]
	private UIButton bodyBtn;

	[SerializeField]
	private ProgressControl lockPrg;

	[SerializeField]
	private UISprite iconSprt;

	[SerializeField]
	private UILabel timerLbl;

	/// <summary>
	/// The button state from the previous frame, used to detect the frame on which a press ends.
	/// </summary>
	private UIButtonColor.State lastState;

	/// <summary>
	/// Set once OnClampedStarted has fired, so it fires only once per press.
	/// </summary>
	private bool wasEvent;

	private float pressedTime;

	private bool isEnable;

	private AbilityBase ability;

	[SerializeField]
	private string activeFrameName = "ic_task_base";

	[SerializeField]
	private string activeFrameOnclickName = "ic_task_base_onclick";

	[SerializeField]
	private string inactiveFrameName = "grey_frame";

	[SerializeField]
	private string inactiveFrameOnclickName = "grey_frame_onclick";

	public event Action<AbilityButton> OnClampedStarted;

	public event Action<AbilityButton> OnClampedEnded;

	public event Action OnClicked;

	public ProgressControl LockPrg
	{
		get
		{
			return lockPrg;
		}
	}

	public UILabel TimerLbl
	{
		get
		{
			return timerLbl;
		}
	}

	public AbilityBase CurrentAbility
	{
		get
		{
			return ability;
		}
	}

	public void Init(AbilityBase ability)
	{
		this.ability = ability;
		// UpgradeAbility runs after the ability is stored, because EnableButton reads
		// ability.EnoughMana.
		iconSprt.spriteName = ability.IconName;
		UpgradeAbility(ability);
	}

	public void UpgradeAbility(AbilityBase ability)
	{
		if (ability.Level == 0)
		{
			DisableButton();
		}
		else
		{
			EnableButton();
		}
	}

	public void UpdateManaIdentifier(bool isOn)
	{
		// A true isOn selects the grey frame pair and fades the marker in. A false isOn restores
		// the active frames and fades the marker out.
		bodyBtn.normalSprite = ((!isOn) ? activeFrameName : inactiveFrameName);
		bodyBtn.pressedSprite = ((!isOn) ? activeFrameOnclickName : inactiveFrameOnclickName);
		TweenAlpha.Begin(manaIdentifier, 0.1f, (float)(isOn ? 1 : 0));
	}

	public void SwitchState(bool state)
	{
		isEnable = state;
	}

	private void Awake()
	{
	}

	private void Update()
	{
		if (GameManager.IsGameOver || !(ability != null))
		{
			return;
		}
		if (bodyBtn.state == UIButtonColor.State.Pressed)
		{
			if (wasEvent)
			{
				return;
			}
			lastState = UIButtonColor.State.Pressed;
			// Example: with frames of 0.2 s, the third pressed frame brings pressedTime to 0.6, so
			// OnClampedStarted fires there. Later pressed frames then return early through
			// wasEvent.
			pressedTime += Time.deltaTime;
			// With no OnClampedStarted subscriber, wasEvent stays false and pressedTime keeps
			// growing until release.
			if (pressedTime >= CLAMPED_TIME && this.OnClampedStarted != null)
			{
				wasEvent = true;
				this.OnClampedStarted(this);
			}
		}
		else
		{
			// On release, a hold shorter than CLAMPED_TIME counts as a click and also needs
			// isEnable. A longer hold raises OnClampedEnded whatever isEnable is.
			if (lastState == UIButtonColor.State.Pressed)
			{
				if (pressedTime < CLAMPED_TIME)
				{
					if (isEnable && this.OnClicked != null)
					{
						this.OnClicked();
					}
				}
				else if (this.OnClampedEnded != null)
				{
					this.OnClampedEnded(this);
				}
			}
			// Resets the timer so that the next press is measured from zero.
			pressedTime = 0f;
			wasEvent = false;
		}
		lastState = bodyBtn.state;
	}

	private void EnableButton()
	{
		SwitchState(true);
		TweenAlpha.Begin(base.gameObject, 0.1f, 1f);
		// The grey frame and the marker are shown only while the ability lacks mana.
		UpdateManaIdentifier(ability != null && !ability.EnoughMana);
	}

	private void DisableButton()
	{
		SwitchState(false);
		// A level-0 button fades to 40% alpha, ignores clicks and hides the mana marker.
		TweenAlpha.Begin(base.gameObject, 0.1f, 0.4f);
		UpdateManaIdentifier(false);
	}

	private void OnDestroy()
	{
		this.OnClampedStarted = null;
	}
}
