/*
 * Runs a diamond-purchase panel. On start it labels or hides the VIP badges according to the
 * player's VIP progress. goodscallback reads a server reply that lists purchased goods, stores
 * them in the shared static goods array, and hides offers and effects already bought. Start needs
 * an RM_VIPController two parents up and RM_Config.userVIPs to be filled. goodscallback needs the
 * Sell, Extra and Partical references to be assigned.
 */
using UnityEngine;

public class AddDiamond : MonoBehaviour {

	public UILabel[] VIP;
	public GameObject[] Sell;
	public GameObject Extra1;
	public GameObject Extra2;
	public GameObject[] Partical;
	public static good[] goods;
	ushort VIPnum;
	byte VIPlevel;
	byte goodsellID;
	byte  packID;
	
	/// <summary>
	/// One parsed entry of the goods reply, filled in goodscallback in the byte order it is read.
	/// </summary>
	public struct good
	{
		public byte goodID;
		public byte Ifsend;
		public int buyNum;	
	}
	
	void Start () 
	{
		VIPnum =((RM_VIPController)transform.parent.parent.GetComponent("RM_VIPController")).getVIPProcess();
		VIPlevel = RM_GlobalData.vipLevel;
		// Walks each level above the current one up to 15, so RM_Config.userVIPs must have indices
		// up to 15. For example, at VIP 2, tmp runs from 3 to 15. Later matches overwrite earlier
		// ones, so each label ends at the last level in that walk whose total the progress plus
		// the badge's offset reaches.
		for(int i = 1 ; i < (16-VIPlevel );i++){
			byte tmp = (byte)(VIPlevel + i);
			
			// VIP[0] and VIP[5] share the offset 6. Each badge is hidden only when its sum is
			// below the very next level's total.
			if((VIPnum+6) >= RM_Config.userVIPs[tmp].total){
				VIP[0].text = "VIP"+tmp;
				VIP[5].text = "VIP"+tmp;
			}
			else if((VIPnum+6) < RM_Config.userVIPs[VIPlevel+1].total){
					VIP[0].gameObject.SetActive(false);
					VIP[5].gameObject.SetActive(false);
				}
			if((VIPnum+328) >= RM_Config.userVIPs[tmp].total){
				VIP[1].text = "VIP"+tmp;
			}
			else if((VIPnum+328) < RM_Config.userVIPs[VIPlevel+1].total){
					VIP[1].gameObject.SetActive(false);
				}
			if((VIPnum+168) >= RM_Config.userVIPs[tmp].total){
				VIP[2].text = "VIP"+tmp;
			}
			else if((VIPnum+168) < RM_Config.userVIPs[VIPlevel+1].total){
					VIP[2].gameObject.SetActive(false);
				}
			if((VIPnum+68) >= RM_Config.userVIPs[tmp].total){
				VIP[3].text = "VIP"+tmp;
			}
			else if((VIPnum+68) < RM_Config.userVIPs[VIPlevel+1].total){
					VIP[3].gameObject.SetActive(false);
				}
			if((VIPnum+30) >= RM_Config.userVIPs[tmp].total){
				VIP[4].text = "VIP"+tmp;
			}
			else if((VIPnum+30) < RM_Config.userVIPs[VIPlevel+1].total){
					VIP[4].gameObject.SetActive(false);
				}
		}
				
	}
	
	void Update ()
	{
	
	}

	
	/// <summary>
	/// Returns early, with the waiting indicator still running, when RM_NetworkManager.CheckState
	/// rejects the reply. The payload is read in this order: a ushort count, the sale id byte, the
	/// pack id byte, then for each good a byte id, a byte flag and a uint count cast to int.
	/// </summary>
	public void goodscallback(int state, byte[] content)
	{		
		if (!RM_NetworkManager.CheckState(state, content)) {
			return;
		}
		RM_ByteBuffer buff = new RM_ByteBuffer(content.Length);
		buff.writeBytes(content,0,0xffffffff);
		
		
		Waiting.instance.StopWaiting(true);
		ushort goodsnum = buff.readUInt16();
		goodsellID = buff.readUInt8();
		packID = buff.readUInt8();
			
		goods = new good[(int)goodsnum];
		// Any nonzero sale id shows all six Sell markers. This happens before the goods loop, so
		// the hides in the loop win for goods already bought.
		if(goodsellID > 0){
			for (int i = 0; i < 6;i++)
			{
		     	Sell[i].SetActive(true);
			} 	
		}
		
		
		for (int i = 0; i < goodsnum;i++)
		{
		      goods[i].goodID = buff.readUInt8();
		      goods[i].Ifsend = buff.readUInt8();
		      goods[i].buyNum = (int)buff.readUInt32();
			  // Good 4 controls Extra1, Sell[2] and Partical[1], and good 2 controls Extra2,
			  // Sell[4] and Partical[2]. A buy count above zero hides that set.
			  if(goods[i].goodID == 4)
		      {	
		      	if(goods[i].buyNum > 0)
		      	{
		       	Extra1.SetActive(false);
					Sell[2].SetActive(false);
					Partical[1].SetActive(false);
		      	}
		      }else if(goods[i].goodID == 2)
		      {
		      	if(goods[i].buyNum > 0)
		      	{
		       	Extra2.SetActive(false);
					Sell[4].SetActive(false);
					Partical[2].SetActive(false);
		      	}
		      	
		      }
		}
				
	}
}
