/*
 * Gathers the trouble components on its own GameObject, relays their activation and deactivation
 * events through one static event, and finds troubles by id, exact type or group. Between Awake
 * and OnDestroy it also handles RequestManager.OnActivateTrouble by trying the trouble with the
 * received id when it is available.
 */
using UnityEngine;
using System.Collections.Generic;

public class TroublesManager : SingletonMonoBehaviour<TroublesManager> {
    public static System.Action<TroubleBase> OnTroublesActivityChanged = null;

    private List<TroubleBase> troubles = null;

    private List<TroubleBase> Troubles {
        get {
            if (troubles == null) {
                // The list is built on first access and cached, so trouble components added
                // afterwards are not picked up.
                troubles = new List<TroubleBase>(GetComponents<TroubleBase>());

                foreach (TroubleBase trouble in troubles) {
                    // Removing before adding keeps one subscription per trouble even if the
                    // handler was already attached.
                    trouble.OnTroubleActivated -= TroubleActivityChange;
                    trouble.OnTroubleActivated += TroubleActivityChange;
                    if (trouble is TroubleLongBase) {
                        TroubleLongBase troubleWithTime = (TroubleLongBase)trouble;
                        troubleWithTime.OnTroubleDeactivated -= TroubleActivityChange;
                        troubleWithTime.OnTroubleDeactivated += TroubleActivityChange;
                    }

                    trouble.hideFlags = HideFlags.HideInInspector;
                }
            }
            return troubles;
        }
    }

    private void TroubleActivityChange(TroubleBase trouble) {
        if (OnTroublesActivityChanged != null) {
            OnTroublesActivityChanged(trouble);
        }
    }

    protected override void Awake() {
        base.Awake();
        RequestManager.OnActivateTrouble -= ActivateTrouble;
        RequestManager.OnActivateTrouble += ActivateTrouble;
    }

    protected override void OnDestroy() {
        // The event is static and outlives this instance, so clearing it here drops every
        // subscriber along with the manager.
        OnTroublesActivityChanged = null;
        RequestManager.OnActivateTrouble -= ActivateTrouble;
        base.OnDestroy();
    }

    /// <summary>
    /// Активация проблемы по идентификатору
    /// </summary>
    private void ActivateTrouble(string troubleId) {
        TroubleBase trouble = GetTroubleById<TroubleBase>(troubleId);
        if (trouble != null && trouble.IsAvailableToUse) {
            trouble.TryUse();
        }
    }

    /// <summary>
    /// Получить проблему по уникальному идентификатору
    /// </summary>
    public T GetTroubleById<T>(string id) where T : TroubleBase {
        TroubleBase trouble = Troubles.Find((item) => {
            return item.Id.Equals(id);
        });
        // The cast is direct, so a trouble found by id that is not a T throws InvalidCastException
        // instead of returning null.
        return trouble == null ? null : (T)trouble;
    }

    /// <summary>
    /// Получить проблему по ее классу/типу
    /// </summary>
    public List<T> GetTroublesByType<T>() where T : TroubleBase {
        List<T> output = new List<T>();
        foreach (TroubleBase trouble in Troubles) {
            // Exact type comparison: a subclass of T is not included.
            if (trouble.GetType().Equals(typeof(T))) {
                output.Add(trouble as T);
            }
        }

        return output;
    }

    /// <summary>
    /// Получить проблему по группе
    /// </summary>
    public TroubleBase[] GetTroublesByGroup(string group) {
        return Troubles.FindAll((item) => {
            return item.Group.Equals(group);
        }).ToArray();
    }
}
