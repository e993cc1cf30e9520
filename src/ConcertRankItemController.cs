/*
 * Fills one ranking row with rank, level, head, pet, nickname and score. The row gets a yellow
 * background when its id matches the local player's network guid and blue otherwise. The address
 * text is built as "province-city" from the config tables by city id.
 */
using UnityEngine;
using System.Text;

public class ConcertRankItemController : MonoBehaviour
{
	public UILabel rank;
	public UILabel level;
	public UISprite roleHead;
	public UISprite pet;
	public UILabel nickName;
	public UILabel score;
	public UISprite bgSprite;
	public UILabel address;

	public void setInfomation(int index,int id,byte level,byte roleId,byte petId,string nickName,int score , short cityId)
	{
		if (id == RM_Common.NetworkManager.guid) {
			this.bgSprite.spriteName = "Yellow-Pad";
		} else {
			this.bgSprite.spriteName = "Blue-Pad";
		}

		this.rank.text = index.ToString();
		this.level.text = level.ToString();
		this.roleHead.spriteName = RM_GlobalData.getRoleHeadName(roleId);
		this.pet.spriteName = "Pet" + petId;
		this.nickName.text = nickName.ToString();
		this.score.text = score.ToString();

		// Finds the city by cityId first, then its province by the city's provinceId. If no
		// province matches, the text starts with "-". If no city matches, s stays empty and the
		// fallback string at index 106 is shown.
		StringBuilder s = new StringBuilder (50);
		for (int i=0;i<RM_Config.cityNames.Length;i++) {
			if(RM_Config.cityNames[i].id == cityId){ 
				for(int j =0;j<RM_Config.provinceNames.Length;j++)
				{
					if(RM_Config.provinceNames[j].id == RM_Config.cityNames[i].provinceId) 
					{
				        s.Append(RM_Config.provinceNames[j].provinceName);
						break;
				    }
				} 
				s.Append("-");
				s.Append(RM_Config.cityNames[i].cityName);
				break;
			}
		}
		if (s.Length == 0) {
			s.Append(RM_Config.charStrings[106].characterString);
		}
		this.address.text = s.ToString ();

	}
}
