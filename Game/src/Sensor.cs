/*
 * Finds game persons within a sphere around this object. Check overlaps colliders on the given
 * layers. It keeps those whose GamePerson matches the requested type flags, is not invisible and
 * can be seen without an obstacle in between, and returns them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Sensor : CachedMonoBehaviour
{
    [SerializeField]
    protected string    sensorName = "Sensor";
    [SerializeField]
    protected LayerMask mask = (LayerMask)(-1);
    [SerializeField]
    protected float     range = 3f;
    [SerializeField]
    protected Color     color = Color.white;
    [SerializeField]
    protected LayerMask lineOfSightObstacleMask = 0;
    [SerializeField]
    protected bool      invisibleMode;

    protected Collider[] colliders;
    protected Vector3   center;
    protected List<GamePerson> persons = new List<GamePerson>();


    public virtual string SensorName
    {
        get
        {
            return this.sensorName;
        }
    }

    public virtual float Range
    {
        get
        {
            return this.range;
        }

        set
        {
            this.range = value;
        }
    }

    public virtual LayerMask Mask
    {
        get
        {
            return this.mask;
        }
        set
        {
            this.mask = value;
        }
    }

    public virtual LayerMask LineOfSightObstacleMask
    {
        get
        {
            return this.lineOfSightObstacleMask;
        }
    }

    protected virtual Vector3 Center
    {
        get
        {
            this.center = this.Position;
            return this.center;
        }
    }

    public virtual List<GamePerson> Check(PersonType personType)
    {
        // The same list instance is returned by every call, so a caller's earlier result is
        // overwritten by the next Check.
        this.persons.Clear();
        this.colliders = Physics.OverlapSphere(this.Center, this.range, this.mask);
        foreach (Collider collider in this.colliders)
        {
            GamePerson person = collider.gameObject.GetComponent<GamePerson>();
            // The type test is a bitwise overlap, so a person whose PersonType shares no flag with
            // personType is skipped.
            if (person != null &&
                ((personType & person.PersonType) != 0 && this.CheckLineOfSight(person.CachedTransform)) &&
                !person.IsInvisible )
            {
                this.persons.Add(person);
            }
        }
        return this.persons;
    }

    public void SwitchInvisibleMode(bool state)
    {
        this.invisibleMode = state;
    }

    protected virtual bool CheckLineOfSight(Transform target)
    {
        RaycastHit hit = new RaycastHit();
        // Visible when no obstacle lies on the ray; obstacles farther than range from the center
        // are not tested.
        return !Physics.Raycast(this.Center, target.position - this.Center, out hit, this.range, this.lineOfSightObstacleMask);
    }

    protected virtual bool CheckLineOfSight(Vector3 pos)
    {
        RaycastHit hit = new RaycastHit();
        return !Physics.Raycast(this.Center, pos - this.Center, out hit, this.range, this.lineOfSightObstacleMask );
    }

    protected void OnDrawGizmosSelected()
    {
        Gizmos.color = this.color;
        Gizmos.DrawWireSphere(this.Center, this.range);
    }

    protected virtual void OnDestroy()
    {
        this.persons.Clear();
    }
}
