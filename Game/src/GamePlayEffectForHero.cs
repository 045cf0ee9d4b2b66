/*
 * Hero-owned effect that pauses when its owner dies and resumes on respawn. The owner must be a
 * Hero, since the casts are unchecked.
 */
using UnityEngine;

public class GamePlayEffectForHero : GamePlayEffect
{
    public override void Play()
    {
        base.Play();
        if (owner != null)
        {
            ((Hero)owner).OnRespawn -= RespawnHero;
            ((Hero)owner).OnRespawn += RespawnHero;
        }
    }

    private void RespawnHero(Hero hero)
    {
        Debug.Log("RespawnHero");
        Resume();
    }

    public override void Stop()
    {
        base.Stop();
        if (owner != null)
        {
            Debug.Log("Stop");
            ((Hero)owner).OnRespawn -= RespawnHero;
        }
    }

    /// <summary>
    /// Does not call the base method, so the effect only pauses and the OnDeath subscription stays.
    /// </summary>
    protected override void OwnerKilled(GamePerson owner)
    {
        Pause();
    }
}
