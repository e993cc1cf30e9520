/*
 * Timed text tip that destroys itself after three ticks of CountSecond, with the first tick
 * running right away.
 */
using UnityEngine;

public class WraningTimeMB : MonoBehaviour
{

    private byte seconds;
    public UILabel tips;


    public void setTips(string str, float time = 1f)
    {
        this.tips.text = str;
        seconds = 0;
        // Ticks fire at 0, time and 2×time, so with the default of 1 second the tip closes after 2
        // seconds.
        InvokeRepeating("CountSecond", 0, time);
    }

    private void CountSecond()
    {
        if (seconds < 3)
        {
            ++seconds;
        }
        if (seconds == 3)
        {
            Destroy(gameObject);
            CancelInvoke("CountSecond");
        }
    }
}
