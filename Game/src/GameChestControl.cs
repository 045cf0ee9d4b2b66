/*
 * A spawned chest that opens itself once delayBeforRunFlyEffect real seconds have passed since
 * Start. Opening launches a fly effect toward flyEffectTo, raises ChestOpened, shows the counter,
 * plays a sound and fades the meshes. When the fly effect finishes, or at once if none is found,
 * the counter drops by one. The object is destroyed 0.3 seconds later.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameChestControl : CachedMonoBehaviour
{
    [SerializeField]
    private GameObject[] meshes;
    [SerializeField]
    private HUDCounter counter;
    [SerializeField]
    private string flyEffectId;
    [SerializeField]
    private Transform flyEffectTo;
    [SerializeField]
    private float delayBeforRunFlyEffect;

    /// <summary>
    /// Makes the opening sequence in Update run only once.
    /// </summary>
    private bool isOpened;
    private float startTime;

    [SerializeField]
    private float range = 1f;

    private string chestId = string .Empty;

    public event Action<GameChestControl> ChestOpened;

    public string ChestId
    {
        get
        {
            return chestId;
        }
    }

    public void Init(string id)
    {
        chestId = id;
        gameObject.SetActive(true);
    }

    private void Start()
    {
        // Real time ignores Time.timeScale, so the delay also runs out while the game is slowed or
        // paused.
        startTime = Time.realtimeSinceStartup;
        SingletonMonoBehaviour <GamePlayEffectsManager>.Instance. PlayEffect(Vector3.zero, GamePlayEffectType.LevelUP, CachedTransform, 0.5f);
    }

    private void Update()
    {
        if (isOpened)
        {
            return;
        }

        if (Time.realtimeSinceStartup - startTime > delayBeforRunFlyEffect)
        {
            PlayFlyEffect();
            if (ChestOpened != null)
            {
                ChestOpened(this);
            }
            if (counter != null)
            {
                counter.Show(true);
            }
            AudioManager.PlayGUIsound(GuiSounds.WaveOver);

            foreach (GameObject mesh in meshes)
            {
                TweenAlpha.Begin(mesh, 0.2f, 0f);
            }
            isOpened = true;
        }
    }

    private void PlayFlyEffect()
    {
        TweensPlayer effectPrefab = FlyEffectsControl.GetFlyEffectById(flyEffectId);
        if (effectPrefab != null)
        {
            // The cast throws unless the prefab's first position tweening is a TransformTweening.
            TransformTweening tween = (TransformTweening)effectPrefab [TweeningParameter.Type.Position] [0];

            Vector3 fromPosition = UICamera.mainCamera.WorldToScreenPoint(transform .position);
            // Keeps the prefab's own z so the effect stays at its UI depth after moving to the
            // chest's screen position.
            fromPosition.z = effectPrefab.Position.z;
            effectPrefab.Position = fromPosition;

            tween.From = null;
            tween.To = flyEffectTo;
            effectPrefab.ResetForForwardPlaying();
            effectPrefab.PlayForward();
            effectPrefab.OnFinished += PlayEffectDone;
        }
        else
        {
            // With no fly effect, finishes at once so the counter and destruction still happen.
            PlayEffectDone(null);
        }
    }

    private void PlayEffectDone(TweensPlayer effect)
    {
        if (effect != null)
        {
            // Unsubscribes before destroying the effect object.
            effect.OnFinished -= PlayEffectDone;
            Destroy(effect.gameObject);
        }

        if (counter != null)
        {
            counter.UpdateCounter(-1);
        }

        StartCoroutine(WaitAndDestroy(0.3f));
    }

    IEnumerator WaitAndDestroy(float delay)
    {
        // WaitForSeconds uses scaled time, unlike the opening delay.
        yield return new WaitForSeconds(delay);
        Destroy(gameObject);
    }
}
