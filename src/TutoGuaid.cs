using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class TutoGuaid : MonoBehaviour
{
	private GameObject TutorialRM;
	private GameObject GameMC;
	private GameObject Dialog;

	public GameObject npcCollider;
	public GameObject camera;
	public GameObject leftJT;
	public GameObject rightJT;

	private int i = 1;
	private bool Firststart = true;
	private bool Firstend = true;
	public float ExitCamerasize = 2.8f;

	// Use this for initialization
	void Start ()
	{
	
		RM_SoundManager.Stop ();
		RM_SoundManager.PlayMusic("ClipStageIntro","ClipStageLoop");
		// Dialog is cached as the parent's child at index 14, and later steps toggle GetChild(14)
		// directly as the same object, so the sibling order under the parent must not change.
		Dialog = transform.parent.GetChild (14).gameObject;
		transform.parent.FindChild ("TutorialCon").GetComponent<BoxCollider> ().enabled = false;
		transform.parent.FindChild ("Slip Button").gameObject.SetActive (false);
		transform.parent.FindChild ("Jump Button").gameObject.SetActive (false);
		Dialog.SetActive (false);
	
		TutorialRM = GameObject.FindGameObjectWithTag ("TutorailRM");
		GameMC = GameObject.FindGameObjectWithTag ("GameController");
	}
	
	// Update is called once per frame
	void Update ()
   {
		// Both triggers are held back while fever mode is on and fire on the first frame after it
		// ends.
		if (RM_GameManager.instance.GetComponent<RM_FeverTimeController> ().IsFeverMode == false) {
			// Firststart makes this block run once, even though EffectCome may stay true on later
			// frames.
			if (camera.GetComponent<RM_CameraController> ().EffectCome && Firststart) {
				Firststart = false;
				RM_Tutorial_RunManager.instance.IsLockJummp = false;
				RM_Tutorial_RunManager.instance.IsLockSlide = false;
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
				// From and to get the same x, so the hint tween keeps the button's horizontal
				// position and moves only on the other axes.
				leftJT.GetComponent<TweenPosition> ().from.x = transform.parent.FindChild ("Controller Buttons").GetChild (0).GetChild (0).localPosition.x;
				leftJT.GetComponent<TweenPosition> ().to.x = transform.parent.FindChild ("Controller Buttons").GetChild (0).GetChild (0).localPosition.x;
				rightJT.GetComponent<TweenPosition> ().from.x = transform.parent.FindChild ("Controller Buttons").GetChild (1).GetChild (0).localPosition.x;
				rightJT.GetComponent<TweenPosition> ().to.x = transform.parent.FindChild ("Controller Buttons").GetChild (1).GetChild (0).localPosition.x;
				leftJT.gameObject.SetActive (true);
				rightJT.gameObject.SetActive (true);
				transform.parent.GetChild (14).gameObject.SetActive (true);
				// NGUI only sends OnClick to an enabled collider. Each step turns it off while the
				// dialog is hidden, so taps cannot advance the tutorial until it is turned back on
				// here or by a coroutine.
				transform.GetComponent<BoxCollider> ().enabled = true;
			}
			// Waits for Exitout and for the camera to zoom out to at least ExitCamerasize (2.8 by
			// default).
			if (GameMC.transform.GetChild (0).GetComponent<RM_NameplateBattleManager> ().Exitout && Firstend &&
			   camera.GetComponent<Camera> ().orthographicSize >= ExitCamerasize) {
				Firstend = false;
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
				transform.parent.FindChild ("Controller Buttons").GetChild (0).GetChild (0).gameObject.SetActive (true);
				transform.parent.FindChild ("Controller Buttons").GetChild (1).GetChild (0).gameObject.SetActive (true);
				leftJT.gameObject.SetActive (false);
				rightJT.gameObject.SetActive (false);
				transform.parent.GetChild (14).gameObject.SetActive (true);
				transform.GetComponent<BoxCollider> ().enabled = true;
			}
		}
	}
   
	void OnClick()
	{
	 if(i<17)
	 {
			// Text index equals the step counter before it advances, so the first tap shows entry
			// 1 and TutorialTextEnums needs entries 1 through 16.
			GetDialogAndRole.ShowDialog (RM_TutorialTextEnum.TutorialTextEnums [i], Dialog);
			if (i == 1) {
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
			} else if (i == 3) {
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				// Steps 3 to 5 show panel 15 and reveal child 0, 1 and 2 in turn.
				transform.parent.GetChild (15).gameObject.SetActive (true);
				transform.parent.GetChild (15).GetChild (1).gameObject.SetActive (false);
				transform.parent.GetChild (15).GetChild (2).gameObject.SetActive (false);
			} else if (i == 4) {
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				transform.parent.GetChild (15).gameObject.SetActive (true);
				transform.parent.GetChild (15).GetChild (0).gameObject.SetActive (false);
				transform.parent.GetChild (15).GetChild (1).gameObject.SetActive (true);
				transform.parent.GetChild (15).GetChild (2).gameObject.SetActive (false);
			} else if (i == 5) {
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				transform.parent.GetChild (15).gameObject.SetActive (true);
				transform.parent.GetChild (15).GetChild (0).gameObject.SetActive (false);
				transform.parent.GetChild (15).GetChild (1).gameObject.SetActive (false);
				transform.parent.GetChild (15).GetChild (2).gameObject.SetActive (true);
			} else if (i == 6) {
				transform.parent.FindChild ("Normal Mode").GetChild (0).GetChild (8).gameObject.SetActive (true);
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
			} else if (i == 7) {
				transform.parent.FindChild ("Normal Mode").GetChild (0).GetChild (8).gameObject.SetActive (false);
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
			} else if (i == 8) {
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				transform.parent.FindChild ("TaskBoard").gameObject.SetActive (true);
				transform.parent.FindChild ("TaskBoard").GetChild(0).GetChild(1).gameObject.SetActive (false);
			} else if (i == 9) {
			
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
			} else if (i == 10) {
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				transform.parent.FindChild ("Normal Mode").GetChild (0).GetChild (4).gameObject.SetActive (true);
				transform.parent.FindChild ("Normal Mode").GetChild (0).GetChild (8).gameObject.SetActive (false);
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
			
				RM_Tutorial_GameManager_Player.instance.palyanimation();
				// After 0.8 s the coroutine pauses the run and reopens the dialog, so the
				// animation plays before the next text.
				StartCoroutine (pausetime3());
			}else if(i==11) {
				// Health is set to 0 before FRelay appears 0.5 s later.
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager>().SetRunnerHealth(0);
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				transform.parent.FindChild ("Normal Mode").GetChild (0).GetChild (4).gameObject.SetActive (false);
				// Started by name as a string, so renaming pausetime4 is not caught at compile
				// time.
				StartCoroutine ("pausetime4");
			}else if(i==12) {
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
				GameMC.transform.GetChild (0).GetComponent<RM_NameplateBattleManager> ().TutorialStart ();
				transform.parent.GetChild (1).gameObject.SetActive (false);
				transform.parent.GetChild (2).gameObject.SetActive (false);
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
			}
			else if(i==15)
			{
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;

			}
			else if(i==16)
			{
				TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
				transform.parent.GetChild (14).gameObject.SetActive (false);
				transform.GetComponent<BoxCollider> ().enabled = false;
				// WaitForSeconds runs on scaled time, so the coroutines above stall whenever
				// timeScale is 0.
				Time.timeScale = 1;
			}
				
              
		
			 // The counter advances only below 17. Steps 2, 13 and 14 only change the text. From
			 // 17 on, every tap hides the dialog and shows EndBoard.
			 i++;
	 }else
	 {
		transform.parent.GetChild (14).gameObject.SetActive (false);
		transform.GetComponent<BoxCollider> ().enabled = false;
		transform.parent.FindChild ("EndBoard").gameObject.SetActive (true);
	 }
	}


	IEnumerator pausetime()
	{
		yield return new WaitForSeconds (0.5f);
		TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
		transform.parent.GetChild (14).gameObject.SetActive (true);
		transform.GetComponent<BoxCollider> ().enabled = true;
	}

	IEnumerator pausetime2()
	{
		yield return new WaitForSeconds (1);
		TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
		transform.parent.GetChild (14).gameObject.SetActive (true);
		transform.GetComponent<BoxCollider> ().enabled = true;
	}
	IEnumerator pausetime3()
	{
		yield return new WaitForSeconds (0.8f);
		TutorialRM.transform.GetComponent<RM_Tutorial_RunManager> ().PauseRun ();
		transform.parent.GetChild (14).gameObject.SetActive (true);
		transform.GetComponent<BoxCollider> ().enabled = true;
	}
	IEnumerator pausetime4()
	{
		yield return new WaitForSeconds (0.5f);
		transform.parent.FindChild ("FRelay").gameObject.SetActive (true);
	}

	/// <summary>
	/// This replaces all entries in the shared NpcPlayerProperty with four non-friend players with
	/// ids 1 to 4. The name and id arrays must have at least as many items as addnpc.
	/// </summary>
	public static void addNpcplayer()
	{
		RM_NpcPlayerProperty npcPlayerProperty = RM_Common.NpcPlayerProperty;
		npcPlayerProperty.Clear ();
		RM_NpcPlayerProperty.NpcPlayer[] addnpc = new RM_NpcPlayerProperty.NpcPlayer[4];
		String[] name = new string[]{"Min Ho Park","Tae Yang Cho","Su-ah Han","Dex"};
		Byte[] id = new Byte[]{1,2,3,4};
		for(int i=0;i<addnpc.Length;i++)
		{
			addnpc[i] = new RM_NpcPlayerProperty.NpcPlayer ();
			addnpc [i].friend = false;
			addnpc [i].id = id [i];
			addnpc [i].name = name [i];
			npcPlayerProperty.npcPlayers.Add (addnpc [i]);
		}
	}

	private void addNpcCollider()
	{
		Transform RMtransform = RM_GameManager.instance.transform;
		// Children 0 to 5 of the manager get no collider, and each later child gets one.
		for (int i = 6; i < RMtransform.childCount; i++) 
		{
			Transform collider = Instantiate(npcCollider).transform;
			collider.parent = RMtransform.GetChild (i);
			// Setting parent keeps the world position, so this resets the collider to the child's
			// origin.
			collider.transform.localPosition = Vector3.zero;
		}
	}
}
