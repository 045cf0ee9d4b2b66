/*
 * Sets the attached UIWidget to the screen's pixel size at start, freeing its aspect ratio so both
 * dimensions apply.
 */
using UnityEngine;

public class SetFullUIWidgetScreenSize : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
        UIWidget vezel = GetComponent<UIWidget>();

        vezel.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        vezel.width = Screen.width;
        vezel.height = Screen.height;
	}
}
