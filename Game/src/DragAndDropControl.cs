/*
 * Moves a single drag icon after the touch point while one sender owns the drag, and finds drop
 * places under the touch by raycasting. Static methods forward to the instance stored in Awake, so
 * that instance must exist before any of them is called. BeginDrag claims ownership for a sender,
 * EndDrag lets only that sender end it, and Relese clears ownership whoever holds it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dragndrop control.
/// </summary>
public class DragAndDropControl : MonoBehaviour
{
    private static DragAndDropControl instance;

    /// <summary>
    /// Dragndrop icon.
    /// </summary>
    [SerializeField]
    private UISprite dradIcon;

    /// <summary>
    /// Dragndrop object owner.
    /// </summary>
    private object currentSender;

    /// <summary>
    /// Screen center.
    /// </summary>
    private Vector2 halfScreen;

    private void Awake()
    {
        instance = this;

        // Starts with no owner and a hidden icon.
        Relese();
    }

    private void Start()
    {
        // Half the screen size in UI units, used to shift touch positions so that they are
        // measured from the screen center.
        halfScreen = new Vector2(Screen.width * UIManager.ScreenCoef / 2f, Screen.height * UIManager.ScreenCoef / 2f);
    }

    private void Update()
    {
        // The component is enabled only between BeginDrag and EndDrag, and the icon follows the
        // touch only while a sender owns the drag.
        if (currentSender != null)
        {
            TouchItem touch = TouchManager.touchItem;
            touch.position *= UIManager.ScreenCoef;
            touch.position -= halfScreen;
            dradIcon.cachedTransform.localPosition = touch.position;
        }
    }

    private void BeginDrag(string iconName)
    {
        dradIcon.spriteName = iconName;
        // Places the icon at the touch point before it becomes visible.
        Update();
        Show();

        enabled = true;
    }

    private void EndDrag(bool relese)
    {
        if (relese)
        {
            currentSender = null;
            Hide();
        }

        // With relese false the sender keeps ownership and the icon stays visible where it was, so
        // other senders stay blocked until Relese.
        enabled = false;
    }

    private void Show()
    {
        dradIcon.alpha = 1f;
    }

    private void Hide()
    {
        dradIcon.alpha = 0f;
    }

    public static void BeginDrag(object sender, string iconName)
    {
        // A second sender cannot start a drag while one is in progress; its call is ignored.
        if (instance.currentSender == null)
        {
            instance.currentSender = sender;
            instance.BeginDrag(iconName);
        }
    }

    public static void EndDrag(object sender, bool needHide = true)
    {
        if (instance.currentSender == sender)
        {
            instance.EndDrag(needHide);
        }
    }

    public static DragAndDropPlace GetBottomObject(int filterMask, float distance = 1000f)
    {
        DragAndDropPlace[] objects = GetBottomObjects(filterMask, distance);
        return objects.Length > 0 ? objects[0] : null;
    }

    public static DragAndDropPlace[] GetBottomObjects(int filterMask, float distance = 1000f)
    {
        Ray ray = UICamera.mainCamera.ScreenPointToRay(TouchManager.touchItem.position);
        List<DragAndDropPlace> places = new List<DragAndDropPlace>();
        RaycastHit[] rayObjects = Physics.RaycastAll(ray, distance, filterMask);
        // Sorted nearest first, so the result runs from the top of the stack downward.
        System.Array.Sort(rayObjects, (a, b) => a.distance.CompareTo(b.distance));
        for (int i = 0; i < rayObjects.Length; i++)
        {
            DragAndDropPlace place = rayObjects[i].collider.gameObject.GetComponent<DragAndDropPlace>();
            if (place != null)
            {
                places.Add(place);
            }
            else
            {
                // A collider with a filter but no place stops the search, so places behind it are
                // not returned; colliders with neither component are skipped. Hits A (place), B
                // (filter), C (place) yield only A.
                if (rayObjects[i].collider.gameObject.GetComponent<DragAndDropFilter>() != null)
                    break;
            }
        }
        return places.ToArray();
    }

    public static T GetBottomObjectIs<T>(int filterMask, float distance = 1000f) where T : MonoBehaviour
    {
        DragAndDropPlace objectFind = GetBottomObject(filterMask, distance);
        return objectFind != null && objectFind.Owner != null ? objectFind.Owner.GetComponent<T>() : null;
    }

    public static T[] GetBottomObjectsIs<T>(int filterMask, float distance = 1000f) where T : MonoBehaviour
    {
        DragAndDropPlace[] objectsFind = GetBottomObjects(filterMask, distance);
        List<T> itemSelectors = new List<T>();
        for (int i = 0; i < objectsFind.Length; i++)
        {
            T check = objectsFind[i].Owner != null ? objectsFind[i].Owner.GetComponent<T>() : null;
            if (check != null)
            {
                itemSelectors.Add(check);
            }
        }
        return itemSelectors.ToArray();
    }

    public static void Relese()
    {
        instance.currentSender = null;
        instance.Hide();
    }
}
