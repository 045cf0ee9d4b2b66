/*
 * Plays a one-second flight of a chest sprite from a given position to the hero icon and raises
 * ChestsEffectFinished when the tween ends. The sprite stays hidden from Awake until
 * PlayChestAnimation shows it, and it is hidden again right after the event.
 */
using System;
using UnityEngine;

public class ChestsEffectControl : SingletonMonoBehaviour<ChestsEffectControl>
{
    [SerializeField]
    UISprite chestBody;
    [SerializeField]
    Transform heroIcon;


    public event Action ChestsEffectFinished;

    public void PlayChestAnimation(string spriteName, Vector3 startPosition)
    {
        chestBody.cachedTransform.position = startPosition;
        chestBody.cachedGameObject.SetActive(true);

        var tween = TweenTransform.Begin(chestBody.cachedGameObject, 1f, chestBody.cachedTransform, heroIcon);
        tween.AddOnFinished(EndEffect);
    }

    protected override void Awake()
    {
        base.Awake();
        chestBody.cachedGameObject.SetActive(false);
    }
    void EndEffect()
    {
        if (ChestsEffectFinished != null)
        {
            ChestsEffectFinished();
        }
        chestBody.cachedGameObject.SetActive(false);
    }
}
