/*
 * Plays an NGUI sprite animation only when the sprite sits near the origin, and hides it when
 * stopped. StartAnimation shows the sprite, restarts the animation and raises OnStartAnimation.
 * Update stops it once a started animation is no longer playing, which raises OnEndAnimation.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(UISpriteAnimation))]
public class SpriteAnimationControl : CachedMonoBehaviour
{
    #region Fields
    private UISpriteAnimation spriteAnimation;
    private UISprite sprite;
    private bool isStarted;
    #endregion Fields

    #region Properties
    public bool IsVisible
    {
        get
        {
            Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(CachedTransform);

            // Visible means the absolute bounds centre lies within 1 unit of the origin on both x
            // and y.
            return Mathf.Abs(bounds.center.x) <= 1f && Mathf.Abs(bounds.center.y) <= 1f;
        }
    }
    #endregion Properties

    #region Events
    public event Action<SpriteAnimationControl> OnStartAnimation;
    public event Action<SpriteAnimationControl> OnEndAnimation;
    #endregion Events

    #region Properties
    private UISpriteAnimation SpriteAnimation
    {
        get
        {
            // Components are looked up once and cached on first use.
            return spriteAnimation ?? (spriteAnimation = GetComponent<UISpriteAnimation>());
        }
    }

    private UISprite Sprite
    {
        get
        {
            return sprite ?? (sprite = GetComponent<UISprite>());
        }
    }
    #endregion Properties

    #region Functions
    public bool StartAnimation(bool isLoop = false)
    {
        ///Do not animate if we not see it
        if (IsVisible)
        {
            Sprite.alpha = 1f;
            SpriteAnimation.loop = isLoop;
            SpriteAnimation.ResetToBeginning();
            isStarted = true;

            ///Invoke event
            if (OnStartAnimation != null)
                OnStartAnimation(this);
        }

        // Returns the current play state whether or not a start happened, so false signals the
        // sprite was off-screen or not playing.
        return SpriteAnimation.isPlaying;
    }

    public void StopAnimation()
    {
        Sprite.alpha = 0f;
        SpriteAnimation.Pause();
        isStarted = false;

        //Invoke event
        if (OnEndAnimation != null)
            OnEndAnimation(this);
    }
    #endregion Functions

    #region Unity functions
    private void Awake()
    {
        // Starts hidden with the animation paused.
        StopAnimation();
    }

    private void Update()
    {
        if (isStarted && !SpriteAnimation.isPlaying)
        {
            StopAnimation();
        }
    }
    #endregion Unity functions
}
