/*
 * Switches the role description area between an owned view, whose tick icon and label show whether
 * the role is selected, and a locked view with a fixed not-unlocked message.
 */
using UnityEngine;

public class RMRoleExplationController : MonoBehaviour 
{
	public GameObject explationL;
	public GameObject explation;
	public UILabel buiedExplationLabel;
	public GameObject buiedYesIconSprite;
	public UILabel unbuyCoinLabel;
	public UILabel isULock;
	
	public void setBuiedState(bool isSelected)
	{
		explationL.SetActive(true);
		explation.SetActive(false);
		if (isSelected)
		{
			buiedYesIconSprite.SetActive(true);
			buiedExplationLabel.text = "已选择";
		}
		else
		{
			buiedYesIconSprite.SetActive(false);
			buiedExplationLabel.text = "未选择";
		}
	}
	
	public void setUBuiedState()
	{
		explationL.SetActive(false);
		explation.SetActive(true);
		
		isULock.text = "角色未解锁";
	}
}
