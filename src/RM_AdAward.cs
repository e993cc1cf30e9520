using UnityEngine;

public class RM_AdAward : MonoBehaviour
{
    void Start()
    {
		gameObject.SetActive (false);
    }

	void OnClick()
	{

		RM_MessageBoxManager.showConfirmAndCancelMessageBox(
			
			delegate () {
				IOS_360SDK._clickInterstitial2();
				RM_SoundManager.StopMusic();
			}
			
			, null,
			
			"每天前三次观看广告\n可以获得钻石奖励～",
			
			RM_MessageBoxManager.Style.OK 
			
		);

	}

    

    void callback(int state, byte[] content)
    {
        // Stopped before the state check so failed replies also end the wait.
        Waiting._StopWaiting(true);

        if (!RM_NetworkManager.CheckState(state, content))
        {
            return;
        }

        RM_ByteBuffer bb = new RM_ByteBuffer(content.Length);
        bb.writeBytes(content, 0, uint.MaxValue);

        string str = bb.readString();

        // Only the second character is read; a reply shorter than two characters throws here, and
        // a quote there leaves the button unchanged.
        str = str.Substring(1, 1);
        if (str == "\"")
        {
            return;
        }

        int result = int.Parse(str);

        if (result == 1)
        {
     
			
			if (PlayerPrefs.HasKey("AdReward"))
            {
                // Compares only the day of year, so the same date in a later year counts as the
                // same day.
                if (PlayerPrefs.GetInt("AdReward") != System.DateTime.Now.DayOfYear)
                {
                    PlayerPrefs.SetInt("AdTimes", 0);
                }
            }
            else
            {
                //第一次
                PlayerPrefs.SetInt("AdTimes", 0);
            }

            if (PlayerPrefs.GetInt("AdTimes") >= 3)
            {
                gameObject.SetActive(false);
            }
            else {
                gameObject.SetActive(true);

            }

           
        }

    
    }

}
