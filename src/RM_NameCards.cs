/*
 * Plays a card-collection animation. showNameCards flies a single card along a path while the
 * counter panel slides in. When the card vanishes, the particles burst and the count rises, and
 * then the panel slides back out. Start caches the in/out anchors and path points from child
 * transforms, so it must run before showNameCards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RM_NameCards : MonoBehaviour 
{
	Vector3 moveIn;
	Vector3 moveOut;

	Vector3 path1;
	Vector3 path2;
	Vector3 path3;
	Vector3 path4;

	public GameObject   nameCards;
	public GameObject   nameCard;
	public ParticleSystem particle1;
	public ParticleSystem particle2;
    public ParticleSystem bao1;
    public ParticleSystem bao2;
    public ParticleSystem particle3;
    public ParticleSystem particle4;

	/// <summary>
	/// Index 0 is left for the start point, which is set on every showNameCards call; indices 1 to
	/// 4 hold the p1 to p4 anchors.
	/// </summary>
	Vector3[] path;

	// Use this for initialization
	void Start() 
	{
		moveIn = transform.FindChild("in").position;
		moveOut = transform.FindChild("out").position;

		path1 = transform.FindChild("path").FindChild("p1").position;
		path2 = transform.FindChild("path").FindChild("p2").position;
		path3 = transform.FindChild("path").FindChild("p3").position;
		path4 = transform.FindChild("path").FindChild("p4").position;

		path = new Vector3[5];
		path[1] = path1;
		path[2] = path2;
		path[3] = path3;
		path[4] = path4;

		nameCard.SetActive(false);
		nameCards.transform.parent.localScale = Vector3.one;
		nameCards.transform.parent.position = moveOut;
	}

	public void showNameCards(Transform target, byte id)
    {
        nameCards.GetComponent<UISprite>().spriteName = id == 0 ? "mingpian" : "Item" + (200 + id);
        // Shows one fewer than the stored count first, so the label can tick up to the real amount
        // once the card arrives.
        nameCards.transform.FindChild("Label").GetComponent<UILabel>().text = "x" + (getCardAmount(id) - 1);
        nameCard.SetActive(true);
		path[0] = new Vector3(-0.8f, -0.36f, 0f);
		iTween.MoveFrom(nameCard, iTween.Hash("position", Vector3.zero, "path", path, "time", 6.0f));
        StartCoroutine(play(id));
	}

	/// <summary>
	/// Timing: the panel moves in over 2 s, the card hides and effects start at 1.2 s, the label
	/// updates at 2.2 s, and the panel leaves at 4.2 s.
	/// </summary>
	IEnumerator play(byte id)
	{
		iTween.MoveTo(nameCards.transform.parent.gameObject, iTween.Hash("position", moveIn, "time", 2.0f));
        yield return new WaitForSeconds(1.2f);
		nameCard.SetActive(false);
		particle1.Play();
		particle2.Play();
        particle3.Play();
        particle4.Play();
        bao1.Play();
        bao2.Play();
        yield return new WaitForSeconds(1f);
        nameCards.transform.FindChild("Label").GetComponent<UILabel>().text = "x" + getCardAmount(id);
        yield return new WaitForSeconds(2);
        iTween.MoveTo(nameCards.transform.parent.gameObject, iTween.Hash("position", moveOut, "time", 2.0f));
	}

    /// <summary>
    /// nameplates holds (id, count) byte pairs; an odd trailing byte is ignored. For id 0 the
    /// result is tearTimes minus the counts of every id. E.g. pairs {5,2, 7,1} give 2 for id 5, and
    /// with tearTimes 10 they give 10 - 3 = 7 for id 0.
    /// </summary>
    private int getCardAmount(byte id)
    {
        RM_Runner_Property rp = RM_GameManager.instance.runner.runnerProperty;
        byte[] cardInfo = rp.nameplates;
        int arrayLength = cardInfo.Length / 2;
        int cardCount = 0;
        int total = 0;
        for (int i = 0; i < arrayLength; i++)
        {
            if (cardInfo[i * 2] == id)
            {
                cardCount += cardInfo[i * 2 + 1];
            }
            total += cardInfo[i * 2 + 1];
        }
        if (id == 0)
        {
            cardCount = (int)rp.tearTimes - total;
        }
        return cardCount;
    }
}
