/*
 * Fades this prompt in when DownloadObb raises OnNeedDownloadContent and keeps the loader that
 * raised it. The button fades it out and starts that loader's download only when the fade ends.
 * Subscribing in Awake and unsubscribing in OnDestroy keeps the static event from calling a
 * destroyed panel.
 */
using UnityEngine;

public class NeedDownloadContentPanel : MonoBehaviour
{
    [SerializeField]
    UIButton startDownloadBtn;

    void Awake()
    {
        DownloadObb.OnNeedDownloadContent += NeedDownloadContent;
    }

    void Start()
    {
        startDownloadBtn.onClick.Add(new EventDelegate(StartDownload));
    }

    void StartDownload()
    {
        TweenAlpha.Begin(gameObject, 0.1f, 0.0f).SetOnFinished(new EventDelegate(()=>{
                                                                                      // loader is null until the event has fired once, so
                                                                                      // a press before that only fades the panel.
                                                                                      if (loader != null)
                                                                                          loader.StartDownload();
                                                                               }));
    }

    DownloadObb loader;
    void NeedDownloadContent(DownloadObb loader)
    {
        this.loader = loader;
        TweenAlpha.Begin(gameObject, 0.1f, 1.0f);
    }
    
    void OnDestroy()
    {
        DownloadObb.OnNeedDownloadContent -= NeedDownloadContent;
    }
}
