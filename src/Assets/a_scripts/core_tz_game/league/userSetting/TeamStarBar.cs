/*
 * Draws a 0–10 rating as five star images, using full, half and empty sprites.
 */
using UnityEngine;
using UI = UnityEngine.UI;
using Mathf = UnityEngine.Mathf;

public class TeamStarBar : MonoBehaviour
{
    public Sprite fullStar;
    public Sprite halfStar;
    public Sprite emptyStar;
    public int star
    {
        set
        {
            // The value counts half stars. For 7, full = 3 with a remainder of 1, so stars 0–2 are
            // full, star 3 is half and star 4 is empty.
            value = Mathf.Clamp(value, 0, 10);
            int hasHalf = 0;
            int full = value / 2;
            if (value - full * 2 > 0)
            {
                hasHalf = 1;
            }

            // Expects the first five children to carry Image components.
            for (int i = 0; i < 5; i++)
            {
                if (i < full)
                {
                    transform.GetChild(i).GetComponent<UI.Image>().sprite = fullStar;
                }
                else if (i < full + hasHalf)
                {
                    transform.GetChild(i).GetComponent<UI.Image>().sprite = halfStar;
                }
                else
                {
                    transform.GetChild(i).GetComponent<UI.Image>().sprite = emptyStar;
                }
            }
        }
    }
}
