/*
 * Every frame, refreshes the best-score panel from the BestRun and BestTime preferences, showing
 * the distance padded to six digits with an m suffix.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatistics : MonoBehaviour
{
    //BestScorePanel
    [Header("BestScorePanel")]
    public Text bestRun;
    public Text bestTime;


    // Update is called once per frame
    void Update()
    {
        bestRun.text = LeadingZero(PlayerPrefs.GetInt("BestRun", 0), 6) + 'm';
        bestTime.text = PlayerPrefs.GetString("BestTime", "00:00");
    }

    string LeadingZero(int n, int zeros)
    {
        return n.ToString().PadLeft(zeros, '0');
    }
}
