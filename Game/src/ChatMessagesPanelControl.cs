/*
 * A quick-chat panel. Six buttons each hide the panel and send one fixed ChatMessages value
 * through ChatManager. A seventh button opens and closes the panel. Show and Hide only switch the
 * body object. The body's active state is what the open button reads to decide which way to
 * toggle.
 */
using UnityEngine;

public class ChatMessagesPanelControl : PanelControl
{
	[SerializeField]
	private GameObject body;
	
	[SerializeField]
	private UIButton firstBtn;
	
	[SerializeField]
	private UIButton secondBtn;
	
	[SerializeField]
	private UIButton thirdBtn;
	
	[SerializeField]
	private UIButton fourthBtn;
	
	[SerializeField]
	private UIButton fifthBtn;
	
	[SerializeField]
	private UIButton sixthBtn;
	
	[SerializeField]
	private UIButton openMessagesBtn;
	
	#region Show, Hide
	
	/// <summary>
	/// Showing and hiding act only on the body child, so the panel object itself and its open
	/// button stay active.
	/// </summary>
	public override void Show()
	{
		this.body.SetActive(true);
	} // Show()
	
	public override void Hide()
	{
		this.body.SetActive(false);
	} // Hide()
	
	#endregion

	#region Init messages panel
	
	/// <summary>
	/// Each button's onClick list is cleared before adding, so repeated Init calls leave one
	/// handler per button.
	/// </summary>
	protected override void Init()
	{
		this.firstBtn.onClick.Clear();
		this.secondBtn.onClick.Clear();
		this.thirdBtn.onClick.Clear();
		this.fourthBtn.onClick.Clear();
		this.fifthBtn.onClick.Clear();
		this.sixthBtn.onClick.Clear();
		this.openMessagesBtn.onClick.Clear();
		
		this.firstBtn.onClick.Add(new EventDelegate(this.SayFirstMsg));
		this.secondBtn.onClick.Add(new EventDelegate(this.SaySecondMsg));
		this.thirdBtn.onClick.Add(new EventDelegate(this.SayThirdMsg));
		this.fourthBtn.onClick.Add(new EventDelegate(this.SayFourthMsg));
		this.fifthBtn.onClick.Add(new EventDelegate(this.SayFifthMsg));
		this.sixthBtn.onClick.Add(new EventDelegate(this.SaySixthMsg));
		
		this.openMessagesBtn.onClick.Add(new EventDelegate(this.ClickChatMessages));
	} // Init()
	
	#endregion
	
	#region Message handlers
	
	private void SayFirstMsg()
	{
		// The panel closes before the message is sent.
		this.Hide();
		
		SingletonMonoBehaviour<ChatManager>.Instance.Say(ChatMessages.First);
	} // SayFirstMsg()
	
	private void SaySecondMsg()
	{
		this.Hide();
		
		SingletonMonoBehaviour<ChatManager>.Instance.Say(ChatMessages.Second);
	} // SaySecondMsg()
	
	private void SayThirdMsg()
	{
		this.Hide();
		
		SingletonMonoBehaviour<ChatManager>.Instance.Say(ChatMessages.Third);
	} // SayThirdMsg()
	
	private void SayFourthMsg()
	{
		this.Hide();
		
		SingletonMonoBehaviour<ChatManager>.Instance.Say(ChatMessages.Fourth);
	} // SayFourthMsg()
	
	private void SayFifthMsg()
	{
		this.Hide();
		
		SingletonMonoBehaviour<ChatManager>.Instance.Say(ChatMessages.Fifth);
	} // SayFifthMsg()
	
	private void SaySixthMsg()
	{
		this.Hide();
		
		SingletonMonoBehaviour<ChatManager>.Instance.Say(ChatMessages.Sixth);
	} // SaySixthMsg()
	
	private void ClickChatMessages()
	{
		// The body's active flag is the only record of whether the panel is open.
		if(this.body.activeSelf)
			this.Hide();
		else
			this.Show();
	} // ClickChatMessages()
	
	#endregion
} // ChatMessagesPanelControl class
