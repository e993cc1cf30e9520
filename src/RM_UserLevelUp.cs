/*
 * Plays a timed level-up popup. After a delay, it pops in each child element in turn, starts a
 * firework loop, fills up to two award slots from a reward config and finally lets a click close
 * it. awardId is read only when the award panel appears, so it must be set before then. Closing
 * resumes a running tutorial hand if one exists, then destroys the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RM_UserLevelUp : MonoBehaviour {

	public GameObject last;
	public GameObject now;
	public GameObject decs;
	public GameObject award;
	public GameObject label;
	public GameObject jian;
	public GameObject colorsPaper;
	public GameObject fireWork;
	public GameObject emptyObject;

	public UIAtlas all;
	public UIAtlas eqp;
	public UIAtlas pet;

	[HideInInspector]
	public short awardId;

	// Use this for initialization
	void Start () {
		StartCoroutine(relay());
	}

	IEnumerator relay()
	{
		yield return new WaitForSeconds(1.5f);

		last.SetActive(true);
		// ScaleFrom grows each element from 0.01 to its authored scale over 0.8 s, and the next
		// starts 0.5 s later, so the animations overlap.
		iTween.ScaleFrom(last, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.8f));
		yield return new WaitForSeconds(0.5f);

		jian.SetActive(true);
		iTween.ScaleFrom(jian, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.8f));
		yield return new WaitForSeconds(0.5f);

		now.SetActive(true);
		iTween.ScaleFrom(now, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.8f));
		yield return new WaitForSeconds(0.5f);

		// Runs alongside the rest of the sequence for about 60 s.
		StartCoroutine ("showFireWork");
		colorsPaper.SetActive(true);

		decs.SetActive(true);
		iTween.ScaleFrom(decs, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.8f));
		yield return new WaitForSeconds(0.5f);

		award.SetActive(true);
		// Fills the slots before the pop-in starts, so they appear with their final icons.
		setAwardInfo();
		iTween.ScaleFrom(award, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.8f));
		yield return new WaitForSeconds(0.5f);

		GameObject endLevelUpPanel = Instantiate(emptyObject) as GameObject;
		endLevelUpPanel.name = "endLevelUpPanel";
		endLevelUpPanel.transform.parent = label.transform;
		endLevelUpPanel.transform.localPosition = Vector3.zero;

		// AFTER TUROIAL ACTIVE DELEGATE
		UIEventListener.Get(endLevelUpPanel).onClick = tutorialOnly;

		label.SetActive(true);
		iTween.ScaleFrom(label, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.8f));

		// The close handler is attached only at the end, so clicks during the sequence do not
		// close the popup through this listener.
		UIEventListener.Get(gameObject).onClick = close;
	}

	IEnumerator showFireWork()
	{
		// Each round spawns two fireworks 0.1 s apart, then waits 1.9 s, so 30 rounds give 60
		// clones over about 60 s.
		for (int i = 0; i < 30; i++)
		{
			createFire();
			yield return new WaitForSeconds(0.1f);
			createFire();
			yield return new WaitForSeconds(1.9f);
		}
	}

	void createFire()
	{
		GameObject fireWorkClone = (GameObject) Instantiate(fireWork);
		fireWorkClone.transform.parent = transform;
		// The position is random, within 200 units either side horizontally and 100 vertically,
		// and each clone lives 1 s.
		fireWorkClone.transform.localPosition = new Vector3(Random.Range(-200f, 200f), Random.Range(-100f, 100f), 0);
		Destroy(fireWorkClone, 1.0f);
	}

	void close(GameObject g)
	{
		// A tutorial is detected by the name of the hand animation clone.
		if(GameObject.Find ("HandAnimation(Clone)") != null)
		{
			// for tutorial stage
			GameObject.Find ("HandAnimation(Clone)").GetComponent<mTutorialLight>().continueTutorial();
		}
		Destroy (gameObject);
	}

	void setAwardInfo()
	{
		// Entry fields: [0] is the reward type, [1] is the id used in the sprite name, [2] is the
		// count.
		List<uint[]> awardItemList = AccessoryMethod.findRewardConfig (awardId, 0);

		for (int i = 0; i < awardItemList.Count; i++)
		{
			// Only two slots exist, at award children 1 and 2; for example, a third reward is
			// ignored.
			if(i > 1) {
				return;
			}

			award.transform.GetChild (i + 1).gameObject.SetActive (true);
			UISprite item = award.transform.GetChild (i + 1).GetComponent<UISprite>();
			UILabel count = item.transform.GetChild (0).GetComponent<UILabel>();

			// 1: gold 2: topaz 6: usetItem 7: currency 9: accessory 10: pet
			switch(awardItemList[i][0]) // tpe
			{
			case 1:
				item.atlas = all;
				item.spriteName = "C1";
				count.text = "x" + awardItemList[i][2].ToString();
				break;
			case 2:
				item.atlas = all;
				item.spriteName = "D1";
				count.text = "x" + awardItemList[i][2].ToString();
				break;
			case 6:
				item.atlas = all;
				item.spriteName = "gift";
				count.text = "x" + awardItemList[i][2].ToString();
				break;
			case 7:
				item.atlas = eqp;
				item.spriteName = "Item" + awardItemList[i][1].ToString();
				count.text = "x" + awardItemList[i][2].ToString();
				break;
			case 9:
				item.atlas = eqp;
				item.spriteName = "Eqp" + awardItemList[i][1].ToString();
				count.text = "x" + awardItemList[i][2].ToString();
				break;
			case 10:
				item.atlas = pet;
				item.spriteName = "Pet" + awardItemList[i][1].ToString();
				count.text = "x" + awardItemList[i][2].ToString();
				break;
			}
		}
	}

	// AFTER TUROIAL ACTIVE DELEGATE
	void tutorialOnly()
	{
	}

	/// <summary>
	/// A no-op click handler for the end panel.
	/// </summary>
	void tutorialOnly(GameObject g)
	{
	}
}
