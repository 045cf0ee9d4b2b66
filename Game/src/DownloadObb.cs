using UnityEngine;

public class DownloadObb : MonoBehaviour
{
    #region Input Variables

    [SerializeField]
    private UIProgressBar progress;

    [SerializeField]
    private bool autoDownloadContent = false;
    [SerializeField]
    private string targetScene = "MenuScene";

    #endregion

    #region Private Variables

    private AsyncOperation asyncLoading;

    /// <summary>
    /// Duaration for shown progress bar.
    /// </summary>
    private float showProgressBarDuaration = 0.5f;

    #endregion

    #region Events

    /// <summary>
    /// Action calls when don't availeble external storage.
    /// </summary>
    public static event System.Action OnExternalStorageIsntAvailable;

    /// <summary>
    /// Action calls when need to download of google play content and downloading is not started automatically.
    /// </summary>
    public static event System.Action <DownloadObb> OnNeedDownloadContent;

    #endregion

    #region Private Methods

    private void Start()
    {
        // Off Android nothing runs, so this component never loads targetScene there.
        if (!GooglePlayDownloader.IsRunningOnAndroid)
            return;

        string expPath = GooglePlayDownloader.GetExpansionFilePath();

        // A null path means external storage is unavailable; no wait is started, so the scene is
        // never loaded from here.
        if (expPath == null) {
            if (OnExternalStorageIsntAvailable != null)
                OnExternalStorageIsntAvailable();
        }

        else {
            // Started before the OBB check so it also covers an OBB already present; it then
            // proceeds at once.
            StartCoroutine(WaitDownloadContentAndLoadLevel(expPath));

            if (!GooglePlayDownloader.IsExistMainOBB(expPath)) {
                // With autoDownloadContent off and no subscriber, nothing starts the download and
                // the wait never ends.
                if (autoDownloadContent)
                    StartDownload();

                else if (OnNeedDownloadContent != null)
                {
                    OnNeedDownloadContent(this);
                }
            }
        }
    }

    private void Update()
    {
        if (asyncLoading != null) {
            progress.value = asyncLoading.progress;
        }
    }

    /// <summary>
    /// Waits for the downloaded content, then loads the new scene async and shows the loading progress.
    /// </summary>
    /// <returns>Wait.</returns>
    /// <param name="expansionPath">Path for download folder - used for checking, when download complete.</param>
    private System.Collections.IEnumerator WaitDownloadContentAndLoadLevel(string expansionPath)
    {
        // Polls every 0.5 s until the main OBB appears.
        while (!GooglePlayDownloader.IsExistMainOBB(expansionPath)) {
            yield return new WaitForSeconds(0.5f);
        }

        // Guards against starting a second scene load.
        if (asyncLoading == null)
        {
            float elapsedTime = 0;

            // Fade-in: at 60 fps alpha rises about 0.033 per frame, reaching 1 after about 30
            // frames for 0.5 s.
            while (elapsedTime < showProgressBarDuaration) {
                elapsedTime += Time.deltaTime;
                progress.alpha = elapsedTime / showProgressBarDuaration;
                yield return null;
            }

            // The last step can overshoot 1, so alpha is set exactly.
            progress.alpha = 1;

            // Assigning this makes Update start driving the bar from the load progress.
            asyncLoading = Application.LoadLevelAsync(targetScene);
            yield return asyncLoading;
        }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Start content downloading.
    /// </summary>
    public void StartDownload()
    {
        GooglePlayDownloader.FetchOBB();
    }

    #endregion
}
