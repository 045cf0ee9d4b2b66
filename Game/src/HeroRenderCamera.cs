/*
 * Shows a 3D model of the selected hero on a turntable in front of a matching backdrop.
 * UpdateAvatar loads the hero prefab from Resources, instantiates it under basePivot and
 * crossfades to that hero's backdrop; a call repeating the last hero does nothing. Rotate turns
 * the turntable by hand and restarts the idle timer. Update auto-spins the turntable only after
 * freezTime seconds without manual rotation. Awake stores the rotation Reset returns to, shows the
 * selected hero and places mainPivot at the phone or tablet pivot.
 */
using UnityEngine;

public class HeroRenderCamera : CachedMonoBehaviour
{
    [SerializeField]
    private Transform heroPivot;

    [SerializeField]
    private Transform basePivot;

    [SerializeField]
    private GameObject foxBack;

    [SerializeField]
    private GameObject hawkBack;

    [SerializeField]
    private GameObject snakeBack;

    [SerializeField]
    private GameObject lionBack;

    [SerializeField]
    private GameObject salamanderBack;

    [SerializeField]
    private GameObject bearBack;

    [SerializeField]
    private GameObject crowBack;

    [SerializeField]
    private GameObject spiderBack;

    [SerializeField]
    private Transform pivotOfTablet;

    [SerializeField]
    private Transform pivotOfPhone;

    [SerializeField]
    private Transform mainPivot;

    /// <summary>
    /// Seconds since the last manual rotation; it stops growing once it reaches freezTime.
    /// </summary>
    private float currentTime;
    private Quaternion startRotation;
    private GameObject currentHero;
    private GameObject currentBack;

    /// <summary>
    /// autoRotateAngle is in degrees per frame, so spin speed depends on frame rate: at 60 fps it
    /// is 15 degrees a second.
    /// </summary>
    private float freezTime = 3f;
    private float autoRotateAngle = 0.25f;

    /// <summary>
    /// Starts as None so the first call with any other hero type is not skipped.
    /// </summary>
    private HeroType lastHero = HeroType.None;

    public void Rotate(float angle)
    {
        currentTime = 0f;
		basePivot.Rotate(Vector3.up, angle);
    }

	public void Reset()
	{
		basePivot.rotation = startRotation;
	}

    public void UpdateAvatar( HeroType hero )
    {
        if ( lastHero == hero )
        {
            return;
        }

        lastHero = hero;

        Destroy( currentHero );

        GameObject avatar = GetTempalteHeroByType( hero );

        SwitchBack( hero );

        // The model spawns at heroPivot's world position, then is parented. Its local rotation and
        // scale are copied from the prefab so it faces the same way whatever the turntable's
        // current angle.
        currentHero = (GameObject)Instantiate( avatar, heroPivot.position, Quaternion.identity );
        currentHero.transform.parent = basePivot;
        currentHero.transform.localRotation = avatar.transform.rotation;
        currentHero.transform.localScale = avatar.transform.localScale;
    }
    
    public void TurnOn()
    {
        gameObject.SetActive( true );
    }

    public void TurnOff()
    {
        gameObject.SetActive( false );
    }

    private void SwitchBack( HeroType hero )
    {
        if ( currentBack != null )
        {
            TweenAlpha.Begin( currentBack, 0.1f, 0f );
        }

        // Hero types without a case use the fox backdrop, while GetTempalteHeroByType falls back
        // to the lion model.
        switch ( hero )
        {
            case HeroType.Fox:
                currentBack = foxBack;
                break;
            case HeroType.Hawk:
                currentBack = hawkBack;
                break;
            case HeroType.Snake:
                currentBack = snakeBack;
                break;
            case HeroType.Lion:
                currentBack = lionBack;
                break;
            case HeroType.Salamander:
                currentBack = salamanderBack;
                break;
            case HeroType.Bear:
                currentBack = bearBack;
                break;
            case HeroType.Crow:
                currentBack = crowBack;
                break;
            case HeroType.Spider:
                currentBack = spiderBack;
                break;
            default:
                currentBack = foxBack;
                break;
        }

        TweenAlpha.Begin( currentBack, 0.1f, 1f );
    }

    private GameObject GetTempalteHeroByType( HeroType hero )
    {
        switch ( hero )
        {
            case HeroType.Fox:
                return Resources.Load< GameObject >( "HeroAvatars/Fox_avatar_3d" );
            case HeroType.Hawk:
                return Resources.Load< GameObject >( "HeroAvatars/Hawk_avatar_3d" );
            case HeroType.Snake:
                return Resources.Load< GameObject >( "HeroAvatars/Snake_avatar_3d" );
            case HeroType.Lion:
                return Resources.Load< GameObject >( "HeroAvatars/Lion_avatar_3d" );
            case HeroType.Salamander:
                return Resources.Load< GameObject >( "HeroAvatars/Salamander_avatar_3d" );
            case HeroType.Bear:
                return Resources.Load< GameObject >( "HeroAvatars/Bear_avatar_3d" );
            case HeroType.Crow:
                return Resources.Load< GameObject >( "HeroAvatars/Crow_avatar_3d" );
            case HeroType.Spider:
                return Resources.Load< GameObject >( "HeroAvatars/Spider_avatar_3d" );
            default:
                return Resources.Load< GameObject >( "HeroAvatars/Lion_avatar_3d" );
        }
    }

    void Awake()
    {
		startRotation = basePivot.rotation;
        UpdateAvatar( SelectHeroManager.SelectedHeroType );

        if ( UIManager.ScreenOfMobile )
        {
            mainPivot.position = pivotOfPhone.position;
        }
        else
        {
            mainPivot.position = pivotOfTablet.position;
        }
    }

    void Update()
    {
        if ( currentTime < freezTime )
        {
            currentTime += Time.deltaTime;
        }
        else
        {
            // Runs every frame once the idle time has passed, until Rotate resets the timer.
            basePivot.Rotate( Vector3.up, autoRotateAngle );
        }
    }
}
