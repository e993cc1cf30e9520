using UnityEngine;
using System.Collections;

public class RM_NameBattle_UpBtn : MonoBehaviour 
{
	void OnClick ()
	{
		if (RM_NameplateBattleManager.instance.BattleModeFail) return; 
		RM_GameManager.instance.UpButton (true);
		// Released after 0.1 s, turning each tap into one short press.
		StartCoroutine (UpRelease ());
	}
	
	IEnumerator UpRelease ()
	{
		yield return new WaitForSeconds (.1f);
		RM_GameManager.instance.UpButton (false);
	}
}
