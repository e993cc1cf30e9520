/*
 * Writes one ranking row, rank, level, role head, pet sprite, nickname and score, from a
 * CompetionList entry.
 */
using UnityEngine;

public class RM_CompetionUpdateItem : MonoBehaviour
{
    public GameObject itemObject;
    public string name;
    public UILabel rank;
    public UILabel level;
    public UISprite roleSprite;
    public UISprite petSprite;
    public UILabel nickName;
    public UILabel score;
    public void setInfomation(byte rank, RM_GlobalData.CompetionList info)
    {
        this.rank.text = rank + "";
        level.text = info.LEVEL + "";
        roleSprite.spriteName = RM_GlobalData.getRoleHeadName(info.roleId);
        // Pet sprites are named Pet followed by the id, e.g. Pet3.
        petSprite.spriteName = "Pet" + info.petId;
        nickName.text = info.roleNickName;
        score.text = info.score + "";
    }
}
