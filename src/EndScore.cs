/*
 * Each frame copies the run distance and time from reference texts, stores a new best in
 * PlayerPrefs when the distance beats the saved one, and shows the zero-padded best results.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScore : MonoBehaviour
{
    public Text run, time, refRun, refTime, bestRun, bestTime;

    void Update()
    {
        run.text = refRun.text;
        time.text = refTime.text;

        // Drops the last character, so "000123m" becomes 123; the text must be digits followed by
        // one trailing character.
        int distance = int.Parse(run.text.Remove(run.text.Length - 1));

        if (PlayerPrefs.GetInt("BestRun", 0) < distance)
        {
            PlayerPrefs.SetInt("BestRun", distance);
            PlayerPrefs.SetString("BestTime", time.text);
        }

        bestRun.text = LeadingZero(PlayerPrefs.GetInt("BestRun"), 6) + "m";
        bestTime.text = PlayerPrefs.GetString("BestTime", "00:00");
    }

    string LeadingZero(int n, int zeros)
    {
        return n.ToString().PadLeft(zeros, '0');
    }
}
