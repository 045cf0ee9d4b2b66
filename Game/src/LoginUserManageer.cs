/*
 * Proceeds to hero selection only when the input field exists and holds non-empty text.
 */
using UnityEngine;

public class LoginUserManageer : MonoBehaviour
{
	public UIInput inputField;

	public void InitUser()
	{
		if(inputField == null || inputField.value.IsNullOrEmpty())
			return;

		MenuManager.Instance.OnShowChooseHero();
	}
}
