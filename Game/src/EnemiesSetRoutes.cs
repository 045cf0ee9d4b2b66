/*
 * Inspector component holding a list of Routes values plus a defaultRoute initialised to
 * Routes.First.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemiesSetRoutes : MonoBehaviour
{

    #region Public Fields
    public List<Routes> routes = new List<Routes>();

    public Routes defaultRoute = Routes.First;
    #endregion
}
