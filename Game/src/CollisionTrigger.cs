using UnityEngine;

/// <summary>
/// Представляет триггерную коллизию
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class CollisionTrigger : MonoBehaviour {
    /// <summary>
    /// Событие на заход в триггер
    /// </summary>
    public event System.Action<GameObject> OnEnter = null;

    /// <summary>
    /// Событие на нахождение в триггере
    /// </summary>
    public event System.Action<GameObject> OnStay = null;

    /// <summary>
    /// Событие на уход из триггера
    /// </summary>
    public event System.Action<GameObject> OnExit = null;

    /// <summary>
    /// Маска объекта с которым происходит взаимодействие
    /// </summary>
    [SerializeField]
    private LayerMask detectByMask = 0;

    /// <summary>
    /// Срабатывает при входе объекта в триггер
    /// </summary>
    /// <param name="sacrifice">Объетк, который зашел в триггер</param>
    private void OnTriggerEnter(Collider sacrifice) {
        // Tests the object's layer bit in the mask. Example: layer 8 passes only if bit 1 << 8 =
        // 256 is set. With the default mask 0, nothing passes.
        if ((detectByMask.value & (1 << sacrifice.gameObject.layer)) != 0) {
            if (OnEnter != null) {
                OnEnter(sacrifice.gameObject);
            }
        }
    }

    /// <summary>
    /// Срабатывает при нахождении объекта в триггере
    /// </summary>
    /// <param name="sacrifice">Объект, который находится в триггере</param>
    private void OnTriggerStay(Collider sacrifice) {
        if ((detectByMask.value & (1 << sacrifice.gameObject.layer)) != 0) {
            if (OnStay != null) {
                OnStay(sacrifice.gameObject);
            }
        }
    }

    /// <summary>
    /// Срабатывает при выходе объекта из триггера
    /// </summary>
    /// <param name="sacrifice">Объект, который вышел из триггера</param>
    private void OnTriggerExit(Collider sacrifice) {
        if ((detectByMask.value & (1 << sacrifice.gameObject.layer)) != 0) {
            if (OnExit != null) {
                OnExit(sacrifice.gameObject);
            }
        }
    }

    /// <summary>
    /// Удалить все привязанные события.
    /// </summary>
    public void Reset() {
        // Unity also calls a method named Reset in the editor when the component is added or
        // reset, so subscribers are cleared then as well.
        OnEnter = null;
        OnStay = null;
        OnExit = null;
    }

    /// <summary>
    /// Делает триггер активным.
    /// </summary>
    public void Activate() {
        // While the GameObject is inactive, no trigger callbacks arrive.
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Делает триггер неактивным.
    /// </summary>
    public void Deactivate() {
        gameObject.SetActive(false);
    }
}
