/*
 * Component whose damage, start and update handlers all have empty bodies.
 */
using UnityEngine;

public class Trainer : CachedMonoBehaviour
{
    private void TakeDamage(Damage damage)
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
