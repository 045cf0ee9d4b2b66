/*
 * Sets a row of stars to show a given number as full, with the rest shown empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarsControl : CachedMonoBehaviour
{
    [SerializeField]
    private List<GameObject> fullStars;

    [SerializeField]
    private List<GameObject> emptyStars;

    public void Show(int amount)
    {
        // Capped at the number of stars; a zero or negative amount shows every star empty.
        amount = Mathf.Min(fullStars.Count, amount);

        for (int i = 0; i < fullStars.Count; ++i)
        {
            // Each slot shows exactly one of its two objects; emptyStars needs at least as many
            // entries as fullStars.
            if (i >= amount)
            {
                ShowStar(emptyStars[i]);
                HideStar(fullStars[i]);
            }
            else
            {
                ShowStar(fullStars[i]);
                HideStar(emptyStars[i]);
            }
        }
    }

    private void ShowStar(GameObject star)
    {
        star.SetActive(true);
    }

    private void HideStar(GameObject star)
    {
        star.SetActive(false);
    }
}
