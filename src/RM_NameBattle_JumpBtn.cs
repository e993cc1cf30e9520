using UnityEngine;
using System.Collections;

public class RM_NameBattle_JumpBtn : MonoBehaviour 
{
	void OnClick ()
	{
		if (RM_NameplateBattleManager.instance.BattleModeFail) return; 
		RM_GameManager.instance.JumpButton (true);
		// Released after 0.1 s, so each tap becomes one short press.
		StartCoroutine (UpRelease ());
	}
	
	IEnumerator UpRelease ()
	{
		yield return new WaitForSeconds (.1f);
		RM_GameManager.instance.JumpButton (false);
	}
}
