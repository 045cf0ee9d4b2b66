/*
 * Plays a sequence of comic images when the panel is shown, then closes the panel. Show starts the
 * image at currentIndexImage. Each TweensPlayer's OnFinished calls PlayAnimationDone, which starts
 * the next image in list order. Clicking an image calls ResetDelay on it. After the last image
 * finishes, the panel hides itself after showAllImagesDuration, or sooner on a background click.
 */
using System.Collections.Generic;
using UnityEngine;


public class ComicsPanelControl : PanelControl
{
    [SerializeField]
    private GameObject background;

    [SerializeField]
    private List< TweensPlayer > images;

    [SerializeField]
    private float showImageDuration;

    [SerializeField]
    private float showAllImagesDuration;

    [SerializeField]
    private float animateDuration;

    private int currentIndexImage;

    protected override void Init()
    {
        foreach ( var image in images )
        {
            UIEventListener.Get( image.gameObject ).onClick = ForcePlayAnimation;
            // PlayAnimationDone unsubscribes itself when it runs, so each image can advance the
            // sequence only once.
            image.OnFinished += PlayAnimationDone;
        }
    }

    public override void Show()
    {
        PlayAnimatin( currentIndexImage );        
        base.Show();
    }

    private void ForcePlayAnimation( GameObject target )
    {
        var player = target.GetComponent< TweensPlayer >();
        player.ResetDelay();
        // Removing the collider stops further clicks on an image whose delay was already reset.
        Destroy( player.GetComponent< BoxCollider >() );
    }

    private void PlayAnimatin( int indexImage )
    {
        images[ indexImage ].gameObject.SetActive( true );
        images[ indexImage ].Delay = showImageDuration;
        images[indexImage].Duration = animateDuration;
        images[ indexImage ].PlayForward();
    }

    private void PlayAnimationDone( TweensPlayer image )
    {
        image.OnFinished -= PlayAnimationDone;

        int indexOfImage = images.IndexOf( image );

        if ( indexOfImage < ( images.Count - 1 ) )
        {
            Destroy( image.GetComponent< BoxCollider >() );
            currentIndexImage = indexOfImage + 1;
            PlayAnimatin( currentIndexImage );
        }
        else
        {
            Invoke( "Hide", showAllImagesDuration );
            UIEventListener.Get( background ).onClick = ForceHide;
        }
    }

    private void ForceHide( GameObject target )
    {
        Hide();
    }
}
