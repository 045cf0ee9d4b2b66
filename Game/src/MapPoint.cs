/*
 * Marks one tracked object on the minimap and places it each frame through MapManager.GetPosition
 * while its target exists. Init sets the target, whether the point follows the target's heading or
 * fades in and out, and then shows or hides the point. The point's type is set in the inspector,
 * and MapManager uses it to pool and find the point.
 */
using System;
using UnityEngine;

public class MapPoint : CachedMonoBehaviour
{
    [SerializeField]
    private MapManager.PointType type;

    private Transform target;

    private bool isTrackRotation;

    private bool isBlinking;

    private UIWidget widget;

    private float blinkingProgress;

    private float blinkingDirection = 1f;

    private UIWidget Widget
    {
        get
        {
            // The widget is looked up on first use and then cached.
            return widget ?? (widget = GetComponentInChildren<UIWidget>());
        }
    }

    public void Init(Transform target, bool isTrackRotation, bool isBlinking, bool isHide = false)
    {
        this.target = target;
        this.isTrackRotation = isTrackRotation;
        this.isBlinking = isBlinking;
        if (isHide)
        {
            HidePoint();
        }
        else
        {
            ShowPoint();
        }
    }

    public Transform Target
    {
        get
        {
            return target;
        }
    }

    public MapManager.PointType Type
    {
        get
        {
            return type;
        }
    }

    public void ShowPoint()
    {
        LocalPosition = SingletonMonoBehaviour<MapManager>.Instance.GetPosition(target.position);
        gameObject.SetActive(true);
    }

    public void HidePoint()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (target != null)
        {
            LocalPosition = SingletonMonoBehaviour<MapManager>.Instance.GetPosition(target.position);
            if (isTrackRotation)
            {
                Vector3 euler = target.rotation.eulerAngles;
                // The target's heading around y becomes a mirrored rotation around the map's z
                // axis, so 90 degrees turns into 270.
                euler.z = 360 - euler.y;
                euler.y = 0;
                LocalRotation = Quaternion.Euler(euler);
            }
            if (isBlinking)
            {
                // Alpha moves by one per second and reverses at 0 or 1, so a full fade out and in
                // takes two seconds.
                Widget.alpha = blinkingProgress = Mathf.Clamp01(blinkingProgress + Time.deltaTime * blinkingDirection);
                if ((blinkingProgress <= 0) || (blinkingProgress >= 1))
                {
                    blinkingDirection = -blinkingDirection;
                }
            }
        }
    }
}
