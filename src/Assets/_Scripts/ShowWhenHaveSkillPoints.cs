/*
 * Hides its GameObject at start when StatisticsUtil.enableSkills is zero or less; otherwise the
 * object is left as placed.
 */
using UnityEngine;

public class ShowWhenHaveSkillPoints : MonoBehaviour
{
    private LeagueStatusVO vo;
    private string key = "addSkillPointsTuto";
    // Use this for initialization
    void Start()
    {
        if(StatisticsUtil.enableSkills <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
