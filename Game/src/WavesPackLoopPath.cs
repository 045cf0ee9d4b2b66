using UnityEngine;

/*! \brief Направление коэффициентов волн.
 * 
 * Класс, определяющий коэффициенты волн при их перезапуске. Может использоваться для увеличения сложности со временем.
 */

public class WavesPackLoopPath : CachedMonoBehaviour
{
	[SerializeField]
	private float baseCoef = 0f;

    [SerializeField]
    private float iterationStep = 0f;

	private int stepCount = 0;
    
	public float BaseCoef
	{
		get { return baseCoef; }
	}

	/// <summary>
	/// Every call moves one step further, so the n-th call returns baseCoef + n * iterationStep.
	/// With base 1 and step 0.25 the calls give 1.25, 1.5, 1.75.
	/// </summary>
	public float CalculateCoef()
	{
		stepCount++;

		return baseCoef + iterationStep * stepCount;
	}
}
