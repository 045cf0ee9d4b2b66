/*
 * Abstract Unity component tying a character to its class settings, its view object and a sensor
 * detection range.
 */
using UnityEngine;

public abstract class BaseCharacter : MonoBehaviour
{
  public CharacterClass preferencesLink;
  public GameObject modelView;
  public float sensorDetectRange;
}
