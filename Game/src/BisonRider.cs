/*
 * Fires the base shot, then hides the spear object for 0.15 seconds and shows it again; OnDestroy
 * stops that coroutine before base teardown.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Наездник на бизоне.
/// </summary>
public class BisonRider : Enemy
{
    [SerializeField]
    private GameObject spearObj;
	
	public override string Type
	{
		get { return EnemyType.BisonRider.ToString(); }
	}
    
    protected override void ShotActivate()
    {	
		base.ShotActivate();
		this.StartCoroutine("HideSpear");
    }

    IEnumerator HideSpear() 
    {
        this.spearObj.SetActive(false);

        yield return new WaitForSeconds(0.15f);

        this.spearObj.SetActive(true);
    }

    protected override void OnDestroy()
    {
		// Stopping coroutines first keeps the pending spear reactivation from running after the
		// object is torn down.
		base.StopAllCoroutines();
        base.OnDestroy();
    }
}
