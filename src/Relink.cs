using UnityEngine;

public class Relink : MonoBehaviour {
	void OnClick()
	{
        // All Role-tagged objects are destroyed and the request wait flag is cleared before
        // LoadingScene reloads.
        foreach (GameObject onr in GameObject.FindGameObjectsWithTag("Role"))
        {
            Destroy(onr);
        }
        RM_GameRequest.wait = false;
        Waiting.instance.StopWaiting(true);

		Application.LoadLevel("LoadingScene");
	}

    public static void RelinkGame ()
    {
         // Sets relink to true. The overload taking a message sets it to false and stores the
         // message in relinkInfo instead.
         RM_Common.instance.relink = true;
        foreach (GameObject onr in GameObject.FindGameObjectsWithTag("Role"))
        {
            Destroy(onr);
        }
        RM_GameRequest.wait = false;
        Waiting.instance.StopWaiting(true);
        Application.LoadLevel("LoadingScene");
    }

    public static void RelinkGame(string str)
    {
        RM_Common.instance.relink = false;
        RM_Common.instance.relinkInfo = str;
        foreach (GameObject onr in GameObject.FindGameObjectsWithTag("Role"))
        {
            Destroy(onr);
        }
        RM_GameRequest.wait = false;
        Waiting.instance.StopWaiting(true);
        Application.LoadLevel("LoadingScene");
    }
}
