/*
 * Unity component holding an armor type plus physical and magic resist values, each defaulting to
 * 0.01.
 */
using UnityEngine;

public class ArmorClass : MonoBehaviour
{
  public ArmorType armorType;
  public float physicalAttackResist = 0.01f;
  public float magicAttackResist = 0.01f;
}
