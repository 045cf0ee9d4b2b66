/*
 * Shows eight buttons, each of which asks RequestManager to activate the trouble id at the same
 * index in problemIds. A message label reports when a trouble starts or finishes. The buttons are
 * rebound on every Show, and the TroublesManager subscription lasts from Init to Relese.
 */
using UnityEngine;

public class UseProblemPanel : PanelControl
{
    [SerializeField]
    private UILabel             message;

    [SerializeField]
    private UIButton[]          problemButtons;
    [SerializeField]
    private string[]            problemIds;

    protected override void Init()
    {
        TroublesManager.OnTroublesActivityChanged += TroublesActivity;
    }

    protected override void Relese()
    {
        TroublesManager.OnTroublesActivityChanged -= TroublesActivity;
    }

    public override void Show()
    {
        base.Show();

        // Each button's handlers are cleared before a new one is added, so repeated Show calls
        // never stack duplicate activations. Both arrays need at least eight entries or indexing
        // throws.
        problemButtons[0].onClick.Clear();
        // Button index i maps to ActivateT(i+1), which sends problemIds[i]; the button label shows
        // that same id.
        problemButtons[0].onClick.Add(new EventDelegate(ActivateT1));
        problemButtons[0].GetComponentInChildren<UILabel>().text = problemIds[0];

        problemButtons[1].onClick.Clear();
        problemButtons[1].onClick.Add(new EventDelegate(ActivateT2));
        problemButtons[1].GetComponentInChildren<UILabel>().text = problemIds[1];

        problemButtons[2].onClick.Clear();
        problemButtons[2].onClick.Add(new EventDelegate(ActivateT3));
        problemButtons[2].GetComponentInChildren<UILabel>().text = problemIds[2];

        problemButtons[3].onClick.Clear();
        problemButtons[3].onClick.Add(new EventDelegate(ActivateT4));
        problemButtons[3].GetComponentInChildren<UILabel>().text = problemIds[3];

        problemButtons[4].onClick.Clear();
        problemButtons[4].onClick.Add(new EventDelegate(ActivateT5));
        problemButtons[4].GetComponentInChildren<UILabel>().text = problemIds[4];

        problemButtons[5].onClick.Clear();
        problemButtons[5].onClick.Add(new EventDelegate(ActivateT6));
        problemButtons[5].GetComponentInChildren<UILabel>().text = problemIds[5];

        problemButtons[6].onClick.Clear();
        problemButtons[6].onClick.Add(new EventDelegate(ActivateT7));
        problemButtons[6].GetComponentInChildren<UILabel>().text = problemIds[6];

        problemButtons[7].onClick.Clear();
        problemButtons[7].onClick.Add(new EventDelegate(ActivateT8));
        problemButtons[7].GetComponentInChildren<UILabel>().text = problemIds[7];
    }

    private void ActivateT1()
    {
        // The id is read at click time, so changes to problemIds after Show still take effect.
        SingletonMonoBehaviour<RequestManager>.Instance.ActivateTrouble(problemIds[0]);
    }
    private void ActivateT2()
    {
        SingletonMonoBehaviour<RequestManager>.Instance.ActivateTrouble(problemIds[1]);
    }
    private void ActivateT3()
    {
        SingletonMonoBehaviour<RequestManager>.Instance.ActivateTrouble(problemIds[2]);
    }
    private void ActivateT4()
    {
        SingletonMonoBehaviour<RequestManager>.Instance.ActivateTrouble(problemIds[3]);
    }
    private void ActivateT5()
    {
        SingletonMonoBehaviour<RequestManager>.Instance.ActivateTrouble(problemIds[4]);
    }
    private void ActivateT6()
    {
        SingletonMonoBehaviour<RequestManager>.Instance.ActivateTrouble(problemIds[5]);
    }
    private void ActivateT7()
    {
        SingletonMonoBehaviour<RequestManager>.Instance.ActivateTrouble(problemIds[6]);
    }
    private void ActivateT8()
    {
        SingletonMonoBehaviour<RequestManager>.Instance.ActivateTrouble(problemIds[7]);
    }

    private void ShowTrigger()
    {
        // Opening through this toggle also rebinds the buttons, since it calls Show.
        if (IsShow)
        {
            Hide();
        }
        else
        {
            Show();
        }
    }
    private void TroublesActivity(TroubleBase t)
    {
        // The message shows the trouble id followed by activated or finished, depending on
        // IsActive when the event fires.
        if (t.IsActive)
        {
            message.text = t.Id + " activated";
        }
        else
        {
            message.text = t.Id + " finished";
        }
    }
}
