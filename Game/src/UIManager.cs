/*
 * Static screen metrics for UI code: the physical diagonal, a phone test (diagonal under 7
 * inches), a scale factor against a 768-unit UI height, and half the screen size. Each value is
 * computed on first read and cached.
 */
using UnityEngine;

public class UIManager : SingletonMonoBehaviour<UIGameManager> {

    #region  Constanst
    private const float UI_HEIGHT = 768f;
    #endregion Constants

    #region Variables
    private static float screenCoef = 0f;
    private static Vector2 halfScreen = Vector2.zero;
    private static float diagonalInches = -1f;
    #endregion Variables

    #region Getters 
    /// <summary>
    /// Pixel diagonal divided by dpi; for example, 1080 x 1920 at 440 dpi gives about 2203 / 440 ≈
    /// 5.0 inches. Once this replaces the -1 sentinel, later screen changes are not picked up.
    /// </summary>
    public static float DiagonalInches { get {
            float result = diagonalInches < 0f ? Mathf.Sqrt(Screen.width * Screen.width +
                                                Screen.height * Screen.height) / Screen.dpi
                                             : diagonalInches;
            diagonalInches = result;
            return result;
        }
    }

    public static bool ScreenOfMobile {
        get {
            return DiagonalInches < 7f;
        }

    }

    public static float ScreenCoef {
        get {
            if(screenCoef == 0f) {
                screenCoef = UI_HEIGHT / Screen.height;
            }
            return screenCoef;
        }
    }

    public static Vector2 HalfScreen {
        get {
            Vector2 result = halfScreen == Vector2.zero ? new Vector2(Screen.width / 2f, Screen.height / 2f)
                                                            : halfScreen;
            halfScreen = result;
            return result;
        }
    }
    #endregion Getters
}
