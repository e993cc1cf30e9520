/*
 * Shows the result dialog after a concert and plays its reveal animation. setInformation fills in
 * the tier title, the role name and the reward numbers. It also grants one configured reward to
 * the player's coins, diamonds or items, then starts the animation. playConcert fades in the hands
 * and shows the fire, then hands off to playFlower, which reveals flowers one by one and finally
 * schedules setTipsAppear. A click on the dialog destroys it and stops sound.
 */
using UnityEngine;
using System.Collections;

public class ConcertDiaplayDialogController : Dialog
{
	public UILabel ConcertName;
	public UILabel roleName;
	public UILabel flowerReward;
	public UILabel populationReward;
	public UILabel coinReward;
	public GameObject tipsLabel;
	public GameObject[] displayPerson;
	public GameObject reward;
	public Transform flowers;
	public GameObject labels;
	public GameObject backHand;
	public GameObject frontHand;
	public GameObject fire;
	public UIAtlas all;
	public UIAtlas eqp;
	
	void  Start ()
	{
		UIEventListener.Get(gameObject).onClick = destroyDialog;
	}

	void OnClick ()
	{
		destroyDialog (gameObject);
	}

	/// <summary>
	/// index is the concert tier, 1 to 3, and it also selects the displayPerson slot index-1. The
	/// id picks both the shown character and the role name.
	/// </summary>
	public void setInformation ( byte index , byte id , int populationValue , int coinValue , byte flower , short awardId)
	{
		RM_SoundManager.PlaySound("jiesuan",false);
		// Each tier's person object carries a different controller type, so the GetComponent type
		// must match the prefab placed in that slot.
		switch (index)
		{
		case 1: ConcertName.text = "地区巡回演唱会" ;displayPerson[index-1].GetComponent<ConcertOnePersonController>().setPersonName(id);break;
		case 2: ConcertName.text = "全国巡回演唱会" ;displayPerson[index-1].GetComponent<ConcertTwoPersonController>().setPersonName(id);break;
		case 3: ConcertName.text = "世界巡回演唱会" ;displayPerson[index-1].GetComponent<ConcertDisplayPersonController>().setPersonName(id); break;
		}
		roleName.text = RM_ConfigRole.GetConfigRole(id).name;
		populationReward.text = populationValue.ToString ();
		coinReward.text = coinValue.ToString ();
		flowerReward.text = flower.ToString ();
		// Only the first row of the reward config for awardId is used. The switch reads aw[0] as
		// the kind, aw[1] as the item id and aw[2] as the amount. For example {7, 3, 2} shows
		// sprite "Item3" with the item's name plus "x2", and adds 2 of item 3.
		uint[] aw = AccessoryMethod.findRewardConfig(awardId,0)[0];
		UISprite awardSprite = reward.GetComponent<UISprite >();
		UILabel awardLabel = reward.transform.FindChild("Label").GetComponent<UILabel>();
		// Kinds other than 1, 2 and 7 leave the sprite and label as they were and grant nothing.
		switch (aw[0])
		{
		case 1: awardSprite.atlas = all; awardSprite.spriteName = "C1";awardLabel.text = "x"+aw[2]; RM_Common.UserProperty.coin += aw[2];break;
		case 2: awardSprite.atlas = all; awardSprite.spriteName = "D1";awardLabel.text = "x"+aw[2];RM_Common.UserProperty.diamond += aw[2];break;
		case 7: awardSprite.atlas = eqp; awardSprite.spriteName = "Item"+aw[1];awardLabel.text = RM_ConfigItem.GetConfigItem((byte)aw[1]).Name + "x"+aw[2]; RM_ItemProperty.addItem((byte)aw[1],(int)aw[2]); break;
		}
		StartCoroutine(playConcert (flower));
		if (index <= displayPerson.Length)
			displayPerson[index-1].SetActive(true);
	}

	IEnumerator playConcert (byte flower)
	{
		// Every child of both hands fades to alpha 1 over 1 second. The fire appears 0.3 seconds
		// later, and the flowers start after a further second.
		backHand.SetActive (true);
		frontHand.SetActive (true);
		for (int i=0;i<backHand.transform.childCount;i++)
			TweenAlpha.Begin (backHand.transform.GetChild (i).gameObject , 1.0f , 1);
		for (int i=0;i<frontHand.transform.childCount;i++)
			TweenAlpha.Begin (frontHand.transform.GetChild (i).gameObject , 1.0f , 1);

		yield return  new WaitForSeconds (0.3f);
		fire.SetActive (true);
		yield return new WaitForSeconds (1.0f);
		StartCoroutine(playFlower ( flower));
	}

	IEnumerator playFlower (byte flower)
	{
		// flowers needs children named "1" up to the flower count. A count of 0 goes straight to
		// the labels, and 3 flowers take 0.9 seconds.
		for (int i=1;i<=flower;i++)
		{
			flowers.FindChild (i.ToString ()).gameObject.SetActive (true);
			yield return  new WaitForSeconds (0.3f);
		}
		labels.SetActive (true);
		// The method is invoked by name, so setTipsAppear must keep that exact name.
		Invoke ("setTipsAppear" , 1.0f);

	}

	public void setTipsAppear ()
	{
		tipsLabel.transform.parent.parent.gameObject.SetActive (true);
		tipsLabel.SetActive (true);
		// The collider grows to 1136 by 768 only once the tips are shown, so from then on a tap
		// anywhere on that area closes the dialog.
		gameObject.GetComponent<BoxCollider>().size = new Vector3 (1136, 768,1);
	}

	/// <summary>
	/// Destroys this dialog whichever object raised the click.
	/// </summary>
	void destroyDialog (GameObject obj)
	{
		Destroy (gameObject);
		RM_SoundManager.Stop();
	}
}
