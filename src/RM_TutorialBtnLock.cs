/*
 * Each frame, keeps a tutorial overlay, and an optional hand, at the world position of the target
 * given to setTarget. The overlay uses fixed scales for certain named buttons and otherwise copies
 * the target's local scale.
 */
using UnityEngine;

public class RM_TutorialBtnLock : MonoBehaviour {
	private Transform target;
	private Transform hand;
	public void setTarget(Transform target,Transform hand){
		this.target = target;
		this.hand = hand;
	}
	
	void Update()
	{
		if (target != null)
		{
			this.transform.position = target.position;
			if(target.name.Equals("UpgradeButton"))
			{
				this.transform.localScale = new Vector3(0.83f, 1.15f, 1f);
			}
			else if (target.name.Equals("Button") && target.parent.parent.name.Equals("Upgrate(Clone)"))
			{
				this.transform.localScale = new Vector3(1.4f, 1.44f, 1f);
			}
			else if (target.name.Equals("SkillBtn")){
				this.transform.localScale = new Vector3(1f, 1f, 1f);
			}
			else
			{
				this.transform.localScale = target.localScale;
			}
		}
		if(hand != null && target != null)
		{
			hand.position = target.position;
		}
	}
}
