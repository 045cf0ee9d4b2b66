/*
 * Keeps casts keyed by Id, at most one per Id, and folds their state into combined flags. Most
 * members take one lock object, and DoForAll runs a delegate over every cast under that lock, so
 * Attack, Hit and the flag getters walk a stable list. Each stored cast has its OnDestroyInstance
 * wired to the private Remove, so a cast destroyed elsewhere drops out of the list.
 */
using System.Collections.Generic;

public class CastsContainer
{
    private List<CastBase> casts = new List<CastBase>();

    private readonly object accesLocker = new object();

    public CastsContainer()
    {

    }

    public CastBase[] GetAllCasts()
    {
        return casts.ToArray();
    }

    public void Add(CastBase newCast)
    {
        lock (accesLocker)
        {
            // A cast whose Id is already present is ignored rather than replacing the stored one;
            // the rejected cast is neither subscribed nor destroyed.
            if (casts.Find(cast => cast.Id.Equals(newCast.Id)) == null)
            {
                newCast.OnDestroyInstance += Remove;
                casts.Add(newCast);
            }    
        }
    }

    public void Remove(string castId)
    {
        lock (accesLocker)
        {
            // Walks backwards so RemoveAt does not shift entries not yet visited; every cast with
            // a matching Id is destroyed and removed.
            for (int i = casts.Count - 1; i >= 0; i--)
            {
                if (casts[i].Id.Equals(castId))
                {
                    // The later OnDestroyInstance callback reaches the private Remove, which finds
                    // nothing because the entry is already gone.
                    casts[i].Destroy();
                    casts.RemoveAt(i);
                }
            }    
        }
    }
    
    public void StopAll()
    {
        lock (accesLocker)
            foreach (var cast in casts)
                cast.Stop();
            
    } 

    public bool Contains(string castId)
    {
        lock (accesLocker)
            return casts.Find(cast => cast.Id.Equals(castId)) != null;
    }

    public void Clear()
    {
        lock (accesLocker)
        {
            // Unity defers the destruction, so the OnDestroyInstance callbacks arrive after
            // casts.Clear and hit an empty list.
            foreach (var cast in casts)
                cast.Destroy();
            casts.Clear();    
        }
    }

    public bool IsFindTarget
    {
        get
        {
            var result = true;
            // An inactive cast and-combines result with itself, leaving it unchanged; only active
            // casts can turn it false. Example: an inactive cast plus an active InvisibleCast give
            // false, because the active one reports IsFindTarget as false.
            DoForAll(cast => result &= cast.IsActive ? cast.IsFindTarget : result);
            return result;
        }
    }

    public bool IsImmortal
    {
        get
        {
            var result = false;
            // Any active cast that reports true makes the result true; inactive casts leave it as
            // it is.
            DoForAll(cast => result |= cast.IsActive ? cast.IsImmortal : result);
            return result;
        }
    }

    public bool IsInvisible
    {
        get
        {
            var result = false;
            DoForAll(cast => result |= cast.IsActive ? cast.IsInvisible : result);
            return result;
        }
    }

    public void Attack(Damage attackInfo)
    {
        DoForAll(cast => cast.Attack(attackInfo));
    }

    public void Hit(DamageInfo hitInfo)
    {
        DoForAll(cast => cast.Hit(hitInfo));
    }

    private void Remove(CastBase removeCast)
    {
        lock (accesLocker)
            casts.Remove(removeCast);
    }

    /// <summary>
    /// C# locks are reentrant on one thread, so the delegate may call members that take the same
    /// lock again.
    /// </summary>
    private void DoForAll(System.Action<CastBase> action)
    {
        lock (accesLocker)
            for (int i = 0; i < casts.Count; i++)
                action(casts[i]);
    }
}
