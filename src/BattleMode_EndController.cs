/*
 * Reports the finished nameplate battle to the server and then animates the rewards. Start reads
 * the runner's nameplates as byte pairs of (id, count), credits them locally, and sends a packet
 * with the game guid, the used items, those pairs and the tear count. When the reply arrives,
 * responseEnd lays out the star cards and starts playAll to scale them in. It then credits the
 * remaining tears to item 161 and, if there are any, runs cardConvert to count the progress bar up
 * and trade each full mingpaiConvertNum for one item 19. The fields set in Start (nameplates,
 * count, RoadNameplateNum) are read by responseEnd and both coroutines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleMode_EndController : MonoBehaviour {

	public Transform starCards;
	public Transform normalCards;
	public GameObject okBtn;
	public GameObject cardEffect;
	public GameObject colorPaper;

	private RM_Runner_Property runnerProperty;
	/// <summary>
	/// Count of item 161 taken before this battle's gain is added, so the counter animation starts
	/// from the old value.
	/// </summary>
	private int RoadNameplateNum;
	/// <summary>
	/// Computed in responseEnd as tearTimes minus the star-card total; it can be zero or negative.
	/// </summary>
	private int RoadNameplateGot;
	/// <summary>
	/// Flat pairs: even index is an id, the following odd index is its count.
	/// </summary>
	private byte[] nameplates;
	private int count;
	private int starNameCards; 
	
	void Start () {
		
		UIEventListener.Get(okBtn).onClick = backToMainScene;
		
		//隐藏之前弹出的所有东西
		RM_NameplateBattleManager.instance.signBattleStarFailed.SetActive(false);
		RM_NameplateBattleManager.instance.signBattleFailed.SetActive(false);
		RM_NameplateBattleManager.instance.signBattleSuccessful.SetActive(false);
		RM_NameplateBattleManager.instance.signBattleStarSuccessful.SetActive(false);
		RM_NameplateBattleManager.instance.nameCard.gameObject.SetActive(false);
		RM_NameplateBattleManager.instance.nameStarCard.gameObject.SetActive(false);
				
		runnerProperty = RM_GameManager.instance.runner.runnerProperty;
		nameplates = runnerProperty.nameplates;
		// Integer division drops an odd trailing byte; for example, 5 bytes give 2 pairs.
		count = nameplates.Length/2;
		starNameCards = 0;
		RoadNameplateNum = RM_ItemProperty.GetItem(161).itemCount;
		
		// The wait indicator is stopped in responseEnd, on both the failure and success paths.
		Waiting.instance.StartWaiting();
		RM_ByteBuffer bb = new RM_ByteBuffer(256);
		// Packet layout: 16-byte guid, a ushort item count with (id, count) byte pairs, a ushort
		// pair count with the nameplate pairs, then one byte of tear times.
		bb.writeBytes(RM_Common.GameProperty.gameGuid.ToByteArray());

		//写入进来本局使用的异常道具
		List<RM_ItemProperty.Item> usedItemList = RM_Common.ItemProperty.usedItemToList();
		bb.writeUInt16((ushort)usedItemList.Count);
		foreach (RM_ItemProperty.Item item in usedItemList) {
			bb.writeUInt8(item.itemId);
			// Item counts above 255 are truncated by the byte cast.
			bb.writeUInt8((byte)item.itemCount);
		}		

		//写入进来本局带出来的路人牌
		bb.writeUInt16((ushort)count);
		for(int i=0; i<count; i++){
			byte id = (byte)(nameplates[i*2]);
			byte value = nameplates[i*2+1];
			bb.writeUInt8(id);
			bb.writeUInt8(value);
			
			//更新本地路人牌数据
			RM_ItemProperty.addItem((byte)(id + 200), value);
		}
		
		//计算撕牌次数
		bb.writeUInt8((byte)runnerProperty.tearTimes);
		RM_Common.NetworkManager.SendPacket(
			(byte)RM_NetworkManager.Packet.NameplateBattleResult,
			bb.data,
			responseEnd
			);
	}
	
	void responseEnd(int state, byte[] content){
		
		// Analytics are sent before the state check, so they are also recorded for failed replies.
		RM_Common.TalkingDataGA.TearAnalysis("撕名牌局数",0);
		RM_Common.TalkingDataGA.TearAnalysis("单局撕名牌次数",RM_GameManager.instance.runner.runnerProperty.tearTimes);
		
		// On a failed state the result panel stays hidden and only the wait indicator is removed.
		if (!RM_NetworkManager.CheckState(state,content)){
			Waiting.instance.StopWaiting(true);
			return;
		}
		Waiting.instance.StopWaiting(true);
	
		//把子节点全激活
		for (int i = 0;i < transform.FindChild("Panel").childCount ;++i){
			transform.FindChild("Panel").GetChild(i).gameObject.SetActive(true);
		}
		//按键显示
		okBtn.SetActive(true);
		
		if (!RM_NameplateBattleManager.instance.BattleModeFail){
			colorPaper.SetActive(true);
		}
		
		//遍历星卡，做该激活的激活，该隐藏的隐藏
		for (int i = 0; i < count; i++){
			
			TaskTool.checkMainAchivement(TaskTool.mainTaskType.TearCards,nameplates[i*2+1],nameplates[i*2]);
			
			starNameCards += nameplates[i*2+1];
			// For example, id 3 shows sprite "Item203". starCards needs at least count children,
			// or GetChild throws.
			starCards.GetChild(i).GetComponent<UISprite>().spriteName = "Item" + (200 + nameplates[i*2]).ToString();
			starCards.GetChild(i).FindChild("Label").GetComponent<UILabel>().text = "x" + nameplates[i*2+1].ToString();
			starCards.GetChild(i).gameObject.SetActive(true);
			// Scale zero hides the card until playAll grows it.
			starCards.GetChild(i).localScale = Vector3.zero;
		}
		
		//确定星卡的排放位置
		if (count == 1){
			starCards.GetChild(0).localPosition = new Vector3(3,8,0);
		}else if (count == 2){
			starCards.GetChild(1).localPosition = new Vector3(90,-1.8f,0);
			starCards.GetChild(0).localPosition = new Vector3(-90,-1.8f,0);
		}
		
		//做星卡的动画
		StartCoroutine("playAll");
		
		//统计路人牌数量
		RoadNameplateGot = (int)runnerProperty.tearTimes - starNameCards;
		
		//更新路人牌物品数量
		RM_ItemProperty.addItem(161, RoadNameplateGot);
		
		//转牌数值从老的路人牌数量开始显示
		normalCards.FindChild("Label").GetComponent<UILabel>().text = (RoadNameplateNum + RoadNameplateGot).ToString() + "/" + RM_Config.initializeUsers[0].mingpaiConvertNum;
		normalCards.transform.FindChild("Sprite").GetComponent<UISlider>().value = (RoadNameplateNum + RoadNameplateGot)*1.0f/RM_Config.initializeUsers[0].mingpaiConvertNum*1.0f;
		
		// Zero or negative skips the conversion animation and moves the counter into its resting
		// position directly.
		if (RoadNameplateGot >= 1){
			normalCards.FindChild("Luren").FindChild("Label").GetComponent<UILabel>().text = "x" + RoadNameplateGot.ToString();
			normalCards.FindChild("Luren").gameObject.SetActive(true);
			StartCoroutine("cardConvert");
		}
		
		else{
			normalCards.FindChild("Luren").gameObject.SetActive(false);
			normalCards.transform.localPosition = new Vector3(-130,-170,0);
		}
		
		
		
	}
		
	/// <summary>
	/// After 0.8 s, each active star card scales to 0.7 over 0.3 s, one after another; inactive
	/// children are skipped.
	/// </summary>
	IEnumerator playAll(){
		yield return new WaitForSeconds(0.8f);
		for (int i = 0; i < starCards.transform.childCount; i++){
			
			if (starCards.transform.GetChild(i).gameObject.activeSelf){
				iTween.ScaleTo(starCards.transform.GetChild(i).gameObject,iTween.Hash("scale",new Vector3(0.7f,0.7f,0.7f),"time",0.3f));
				yield return new WaitForSeconds(0.3f);
			}	
		}
	}
	
	/// <summary>
	/// First steps the counter up by one every 0.05 s while draining the "x" label. Then, while the
	/// slider is full, it counts down mingpaiConvertNum steps and grants one item 19. Trace: 8 + 4
	/// with a convert number of 10 counts up to 12, counts down to 2, adds one item, and ends at
	/// "2/10" with the slider at 0.2.
	/// </summary>
	IEnumerator cardConvert(){
		int temp = 1;
		int lastCount = RM_Config.initializeUsers[0].mingpaiConvertNum;
		yield return new WaitForSeconds(1.0f);
		
		cardEffect.SetActive(true);
		cardEffect.GetComponent<ParticleSystem>().Play();
		while (temp <= RoadNameplateGot){
			normalCards.FindChild("Label").GetComponent<UILabel>().text = (RoadNameplateNum + temp).ToString() + "/" + RM_Config.initializeUsers[0].mingpaiConvertNum;
			normalCards.FindChild("Sprite").GetComponent<UISlider>().value = (RoadNameplateNum + temp)*1.0f/RM_Config.initializeUsers[0].mingpaiConvertNum*1.0f;
			normalCards.FindChild("Luren").FindChild("Label").GetComponent<UILabel>().text = "x" + (RoadNameplateGot - temp).ToString();
			
			yield return new WaitForSeconds(0.05f);
			temp++;
		}
		
		normalCards.FindChild("Luren").gameObject.SetActive(false);
		normalCards.transform.localPosition = new Vector3(-130,-170,0);
		
		yield return new WaitForSeconds(2.0f);
		int converted = 0;
		// The slider value is the loop condition, so it must be refreshed at the end of each pass.
		while (normalCards.FindChild("Sprite").GetComponent<UISlider>().value >= 1.0f){
			int changeCount = RoadNameplateNum + RoadNameplateGot - converted;
			// lastCount starts at mingpaiConvertNum and is reset after each conversion.
			while (lastCount > 0){
				changeCount --;
				normalCards.FindChild("Label").GetComponent<UILabel>().text = changeCount.ToString() + "/" + RM_Config.initializeUsers[0].mingpaiConvertNum;
				normalCards.FindChild("Sprite").GetComponent<UISlider>().value = changeCount*1.0f/RM_Config.initializeUsers[0].mingpaiConvertNum*1.0f;
					
				yield return new WaitForSeconds(0.05f);
				lastCount--;
			}
			
			//加一张道具牌
			GameObject temporayCards = normalCards.FindChild("+1").gameObject;
			temporayCards.SetActive(true);
			RM_ItemProperty.addItem(19, 1);
			// Local stock of item 161 drops by one full conversion's worth for each item granted.
			RM_ItemProperty.GetItem(161).itemCount -= RM_Config.initializeUsers[0].mingpaiConvertNum;
			TweenPosition.Begin(temporayCards,1.0f,new Vector3(0,60,0));
			TweenAlpha.Begin(temporayCards,1.0f,1.0f);
			yield return new WaitForSeconds(2.0f);

			temporayCards.SetActive(false);
			lastCount = RM_Config.initializeUsers[0].mingpaiConvertNum;
			// converted accumulates whole conversions so that the remainder can be shown.
			converted += lastCount;
			changeCount = RoadNameplateNum + RoadNameplateGot - converted;
			normalCards.FindChild("Label").GetComponent<UILabel>().text = changeCount.ToString() + "/" + RM_Config.initializeUsers[0].mingpaiConvertNum.ToString();
			normalCards.FindChild("Sprite").GetComponent<UISlider>().value = changeCount*1.0f/RM_Config.initializeUsers[0].mingpaiConvertNum*1.0f;
				
		}
		
		
	}
	

	void backToMainScene(GameObject btn){
		Application.LoadLevel("MainScene");
	}
	
}
