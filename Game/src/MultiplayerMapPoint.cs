/*
 * Shows one opponent person on the minimap and glides it between reported positions.
 * UpdatePosition converts the new world position through MapManager.GetPosition and restarts an
 * interpolation from the point's current spot. Update advances that interpolation each frame until
 * it reaches the target.
 */
using UnityEngine;

public class MultiplayerMapPoint : CachedMonoBehaviour
{
    [SerializeField]
    private PersonType type;

    private Vector3 targetPosition;

    private Vector3 startPosition;

    private float delta;

    private float coef;

    public PersonType Type
    {
        get
        {
            return type;
        }
    }

    public void Init(Vector3 pos, bool isHide = false)
    {
        if (isHide)
        {
            Hide();
        }
        LocalPosition = SingletonMonoBehaviour<MapManager>.Instance.GetPosition(pos);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void UpdatePosition(Vector3 target)
    {
        targetPosition = SingletonMonoBehaviour<MapManager>.Instance.GetPosition(target);
        startPosition = LocalPosition;
        // The step is the last frame time divided by the send interval, so a move takes about one
        // interval. With 0.02 s frames and a 0.2 s interval, the step is 0.1 per frame, or about
        // ten frames.
        delta = Time.deltaTime / SingletonMonoBehaviour<MultiplayerModeManager>.Instance.SendPositionInterval;
        coef = 0f;
    }

    private void Update()
    {
        if (coef >= 1f)
        {
            coef = 1f;
            return;
        }
        LocalPosition = Vector3.Lerp(startPosition, targetPosition, coef += delta);
    }
}
