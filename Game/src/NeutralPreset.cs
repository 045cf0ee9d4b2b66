/*
 * Empty class: every region is blank, so it carries no data, no members and no behaviour at
 * runtime.
 */
using UnityEngine;
using System;

public class NeutralPreset
{

    #region Constants
    #endregion

    #region Delegate Events
    #endregion

    #region Public Fields
    #endregion

    #region Private Fields
    #endregion

    #region Properties
    #endregion

    #region Public Methods
    #endregion

    #region Protected & Private Methods
    #endregion
}
