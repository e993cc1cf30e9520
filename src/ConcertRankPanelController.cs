/*
 * Drives the concert ranking panel, which has province, region and country tabs. It shares the
 * static RankingType and the RM_ConcertProperty list arrays with ConcertRankWrapContent. Until a
 * location is known, only the locate button works: polling CheckIfGetLocation matches the device's
 * city and province names against the config and then sends a location request. On success,
 * setStateOfInition unlocks the tabs and the province list is requested. Each tab shows its cached
 * list or requests it, and rankingListCallback parses the reply into the list chosen by the
 * current RankingType. Disabling the panel drops all cached lists.
 */
using UnityEngine;

public class ConcertRankPanelController : MonoBehaviour
{
	public GameObject closeButton;
	public GameObject locationButton;
	public GameObject personSprite;
	public GameObject reLocationButton;
	public GameObject provinceListButton;
	public GameObject countryListButton;
	public GameObject worldListButton;
	
	public Transform provinceGrid;
	public Transform countryGrid;
	public Transform worldGrid;

	/// <summary>
	/// Static so that ConcertRankWrapContent can read which list to render. rankingListCallback
	/// also reads it when a reply arrives, so it must still name the tab that sent the request.
	/// </summary>
	public static RM_ConcertProperty.ConcertRankListType RankingType = RM_ConcertProperty.ConcertRankListType.Province;

	/// <summary>
	/// Counts the one-second polling ticks that ran without a location; it is reset to 0 on each
	/// locate attempt.
	/// </summary>
	private static byte iCheckCount = 0;
	/// <summary>
	/// Static, so a successful location carries over to later panels, and Start branches on it.
	/// </summary>
	public static bool located = false;

	public UILabel provinceName;
	public UILabel regionName;
	public UILabel countryName;

	public UIToggle provinceTurn;
	public UIToggle regionTurn;
	public UIToggle countryTurn;

	/// <summary>
	/// Written by CheckIfGetLocation and read back in Start when a later panel opens already
	/// located.
	/// </summary>
	public static byte provinceId;
	public static short cityId;
	
	/// <summary>
	/// With a location, the tabs are wired up at once and the province tab is shown from cache or
	/// fetched. Without one, everything but the locate button is switched off.
	/// </summary>
	private void Start()
	{
		UIEventListener.Get(closeButton).onClick = close;

		if(located)
		{
			locationButton.SetActive(false);
			personSprite.SetActive(false);
			UIEventListener.Get(provinceListButton).onClick = showProvinceList;
			UIEventListener.Get(countryListButton).onClick = showRegionList;
			UIEventListener.Get(worldListButton).onClick = showCountryList;
			UIEventListener.Get(reLocationButton).onClick = reLocation;
			// The region and country grids stay off until their tab's data arrives; the province
			// grid is configured below.
			countryGrid.GetComponent<ConcertRankWrapContent>().enabled = false;
			worldGrid.GetComponent<ConcertRankWrapContent>().enabled = false;

			foreach(RM_Config.CityName cityName in RM_Config.cityNames)
			{
				if(cityName.id == cityId)
				{
					// The city name goes into provinceName and the province name into regionName,
					// so each label serves one tab.
					provinceName.text = cityName.cityName;
					break;
				}
			}
			foreach( RM_Config.ProvinceName provinceName in RM_Config.provinceNames )
			{
				if(provinceName.id == provinceId)
				{
					regionName.text = provinceName.provinceName;
					break;
				}
			}
			countryName.text = "中国";

			if( RM_ConcertProperty.provinceList != null )
			{
				RankingType = RM_ConcertProperty.ConcertRankListType.Province;
				provinceTurn.startsActive = true;
				// Rows are laid out downward, so the last row sits at -(Length-1). For example, 20
				// entries give a minIndex of -19.
				provinceGrid.GetComponent<ConcertRankWrapContent>().minIndex = -(RM_ConcertProperty.provinceList.Length - 1);			
			}
			else
			{
				RankingType = RM_ConcertProperty.ConcertRankListType.Province;
				// The grid stays off while the list is requested with code 2; rankingListCallback
				// turns it back on.
				provinceGrid.GetComponent<ConcertRankWrapContent>().enabled = false;
				provinceTurn.startsActive = true;
				RM_Request.concertRankingListRequest(2, new RM_NetworkManager.ReceivePacket(rankingListCallback));	
			}
		}
		else
		{
			// Not located yet, so all grids and tabs are disabled and only the locate button gets
			// a handler.
			provinceGrid.GetComponent<ConcertRankWrapContent>().enabled = false;
			countryGrid.GetComponent<ConcertRankWrapContent>().enabled = false;
			worldGrid.GetComponent<ConcertRankWrapContent>().enabled = false;
			provinceTurn.enabled = false;
			regionTurn.enabled = false;
			countryTurn.enabled = false;
			reLocationButton.SetActive(false);
			UIEventListener.Get(locationButton).onClick = location;		
		}
	}
	
	/// <summary>
	/// Unlocks the tabs after a successful location request. It copies the location into
	/// RM_ConcertProperty and sets located, so later panels open unlocked.
	/// </summary>
	private void setStateOfInition()
	{
		provinceTurn.enabled = true;
		regionTurn.enabled = true;
		countryTurn.enabled = true;
		this.locationButton.SetActive (false);
		this.personSprite.SetActive (false);
		UIEventListener.Get(reLocationButton).onClick = reLocation;
		UIEventListener.Get(provinceListButton).onClick = showProvinceList;
		UIEventListener.Get(countryListButton).onClick = showRegionList;
		UIEventListener.Get(worldListButton).onClick = showCountryList;

		RM_ConcertProperty._provinceId = provinceId;
		RM_ConcertProperty._cityId = cityId;

		located = true;
		provinceTurn.startsActive = true;
		
		foreach(RM_Config.CityName cityName in RM_Config.cityNames)
		{
			if(cityName.id == cityId)
			{
				provinceName.text = cityName.cityName;
				break;
			}
		}
		foreach( RM_Config.ProvinceName provinceName in RM_Config.provinceNames )
		{
			if(provinceName.id == provinceId)
			{
				regionName.text = provinceName.provinceName;
				break;
			}
		}
		countryName.text = "中国";
	}
	
	/// <summary>
	/// Polled once per second by InvokeRepeating until a location arrives or the tick limit is
	/// reached.
	/// </summary>
	private void CheckIfGetLocation()
	{
		if ( RMiOSLocation.singleLocation.located )
		{			
			// Waiting and polling stop as soon as a location arrives, even if no config city
			// matches it.
			Waiting.instance.StopWaiting(true);
			this.CancelInvoke("CheckIfGetLocation");

			for(int i = 0 ; i < RM_Config.cityNames.Length ; i ++)
			{
				// The first config city whose name is contained in the reported city string wins.
				// If none matches, no request is sent and the panel stays unlocated.
				if(RMiOSLocation.singleLocation.City.Contains(RM_Config.cityNames[i].cityName))
				{
					cityId = RM_Config.cityNames[i].id;

					// If no province name matches, provinceId keeps its previous value.
					foreach( RM_Config.ProvinceName province in RM_Config.provinceNames )
					{
						if(RMiOSLocation.singleLocation.Province.Contains(province.provinceName))
						{
							provinceId = province.id;
							break;
						}
					}

					//Send request to require the rank list with the address
					RM_Request.locationRequest((ushort)cityId, new RM_NetworkManager.ReceivePacket(locationCallback));

					// Only the first matching city sends a location request.
					break;
				}
			}
		}
		else
		{
			// The check tests equality, so the counter must be reset before each new poll, which
			// location and reLocation both do. With one tick per second, the GPS message appears
			// after LOCATION_MAX_TIMER seconds without a fix.
			iCheckCount ++;
			
			if( iCheckCount == RM_GlobalData.LOCATION_MAX_TIMER)
			{
				RM_MessageBoxManager.showTextMessageBox ("请打开手机的GPS功能来确保定位的成功" , 0);
				this.CancelInvoke("CheckIfGetLocation");
				Waiting.instance.StopWaiting (true);
			}
		}

	}
	
	/// <summary>
	/// Starts a locate attempt; it differs from reLocation only in the flag passed to GetLocation.
	/// </summary>
	public void location(GameObject obj)
	{
		Waiting.instance.StartWaiting();
		RMiOSLocation.singleLocation.GetLocation(true);
		iCheckCount = 0;
		// The first check runs immediately, and further checks follow every second.
		InvokeRepeating("CheckIfGetLocation",0 , 1);
	}
	
	private void reLocation(GameObject obj)
	{
		Waiting.instance.StartWaiting();
		RMiOSLocation.singleLocation.GetLocation(false);
		iCheckCount = 0;
		InvokeRepeating("CheckIfGetLocation",0 , 1);
	}
	
	private void close(GameObject obj)
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// On a failed state the panel stays unlocated. On success the tabs are unlocked and the
	/// province list is requested with code 2.
	/// </summary>
	private void locationCallback(int state,byte[] content)
	{
		Waiting.instance.StopWaiting (true);
			
		if ( ! RM_NetworkManager.CheckState (state , content)) {
			return;		
		}

		setStateOfInition ();
		RankingType = RM_ConcertProperty.ConcertRankListType.Province;

		//Send request to get the ranking list of province
		RM_Request.concertRankingListRequest(2, new RM_NetworkManager.ReceivePacket(rankingListCallback));
	}
	
	/// <summary>
	/// Reads the reply in a fixed order. It starts with a 4-byte self rank for the current tab, a
	/// 4-byte self ranking value and a 2-byte count. Each entry is a 4-byte id, a string name, a
	/// 4-byte score, 1-byte roleId, petId and level, and a 2-byte cityId. The order of reads must
	/// match the reply layout exactly.
	/// </summary>
	private void rankingListCallback(int state,byte[] content)
	{
		Waiting.instance.StopWaiting (true);
		
		if ( ! RM_NetworkManager.CheckState (state , content)) {
			return;		
		}
		
		RM_ByteBuffer buffer = new RM_ByteBuffer(256);
		buffer.writeBytes(content,0,uint.MaxValue);
		
		if(RankingType == RM_ConcertProperty.ConcertRankListType.Country)
		{
			RM_ConcertProperty.selfCountryRanking = (int)buffer.readUInt32();
		}
		else if(RankingType == RM_ConcertProperty.ConcertRankListType.Region)
		{
			RM_ConcertProperty.selfRegionRanking = (int)buffer.readUInt32();
		}
		else if(RankingType == RM_ConcertProperty.ConcertRankListType.Province)
		{
			RM_ConcertProperty.selfProvinceRanking = (int)buffer.readUInt32();
		}
		RM_ConcertProperty.selfRankingValue = (int)buffer.readUInt32();
		
		// A count of 0 gives an empty list, and the grid's minIndex becomes -(0-1) = 1.
		short rankSize = (short)buffer.readUInt16();
		if(RankingType == RM_ConcertProperty.ConcertRankListType.Country)
		{
			RM_ConcertProperty.countryList = new RM_ConcertProperty.ConcertRankList[rankSize];
			
			for(int i=0;i<rankSize;i++)
			{
				RM_ConcertProperty.countryList[i] = new RM_ConcertProperty.ConcertRankList();
				RM_ConcertProperty.countryList[i].id = (int)buffer.readUInt32();
				RM_ConcertProperty.countryList[i].name = buffer.readString();
				RM_ConcertProperty.countryList[i].score = (int)buffer.readUInt32();
				RM_ConcertProperty.countryList[i].roleId = buffer.readUInt8();
				RM_ConcertProperty.countryList[i].petId = buffer.readUInt8();
				RM_ConcertProperty.countryList[i].level = buffer.readUInt8();
				RM_ConcertProperty.countryList[i].cityId = (short)buffer.readUInt16();
			}
			
			// Country data is shown in worldGrid.
			worldGrid.GetComponent<ConcertRankWrapContent>().enabled = true;
			worldGrid.GetComponent<ConcertRankWrapContent>().minIndex = -(rankSize - 1);
		}
		else if(RankingType == RM_ConcertProperty.ConcertRankListType.Region)
		{
			RM_ConcertProperty.regionList = new RM_ConcertProperty.ConcertRankList[rankSize];
			
			for(int i=0;i<rankSize;i++)
			{
				RM_ConcertProperty.regionList[i] = new RM_ConcertProperty.ConcertRankList();
				RM_ConcertProperty.regionList[i].id = (int)buffer.readUInt32();
				RM_ConcertProperty.regionList[i].name = buffer.readString();
				RM_ConcertProperty.regionList[i].score = (int)buffer.readUInt32();
				RM_ConcertProperty.regionList[i].roleId = buffer.readUInt8();
				RM_ConcertProperty.regionList[i].petId = buffer.readUInt8();
				RM_ConcertProperty.regionList[i].level = buffer.readUInt8();
				RM_ConcertProperty.regionList[i].cityId = (short)buffer.readUInt16();
			}
			
			// Region data is shown in countryGrid.
			countryGrid.GetComponent<ConcertRankWrapContent>().enabled = true;
			countryGrid.GetComponent<ConcertRankWrapContent>().minIndex = -(rankSize - 1);
		}
		else if(RankingType == RM_ConcertProperty.ConcertRankListType.Province)
		{
			RM_ConcertProperty.provinceList = new RM_ConcertProperty.ConcertRankList[rankSize];
			
			for(int i=0;i<rankSize;i++)
			{
				RM_ConcertProperty.provinceList[i] = new RM_ConcertProperty.ConcertRankList();
				RM_ConcertProperty.provinceList[i].id = (int)buffer.readUInt32();
				RM_ConcertProperty.provinceList[i].name = buffer.readString();
				RM_ConcertProperty.provinceList[i].score = (int)buffer.readUInt32();
				RM_ConcertProperty.provinceList[i].roleId = buffer.readUInt8();
				RM_ConcertProperty.provinceList[i].petId = buffer.readUInt8();
				RM_ConcertProperty.provinceList[i].level = buffer.readUInt8();
				RM_ConcertProperty.provinceList[i].cityId = (short)buffer.readUInt16();
			}
			
			// Province data is shown in provinceGrid.
			provinceGrid.GetComponent<ConcertRankWrapContent>().enabled = true;
			provinceGrid.GetComponent<ConcertRankWrapContent>().minIndex = -(rankSize - 1);
		}
	}
	
	/// <summary>
	/// Shows the cached province list or requests it with code 2. The grid is kept off until the
	/// data arrives.
	/// </summary>
	private void showProvinceList(GameObject obj)
	{
		RankingType = RM_ConcertProperty.ConcertRankListType.Province;
		
		if( RM_ConcertProperty.provinceList == null )
		{
			provinceGrid.GetComponent<ConcertRankWrapContent>().enabled = false;
			RM_Request.concertRankingListRequest(2, new RM_NetworkManager.ReceivePacket(rankingListCallback));	
		}
		else
		{
			provinceGrid.GetComponent<ConcertRankWrapContent>().minIndex = -(RM_ConcertProperty.provinceList.Length - 1);
			provinceGrid.GetComponent<ConcertRankWrapContent>().enabled = true;
		}
	}
	
	/// <summary>
	/// The region tab uses countryGrid and regionList and requests with code 1.
	/// </summary>
	private void showRegionList(GameObject obj)
	{		
		RankingType = RM_ConcertProperty.ConcertRankListType.Region;
		
		if( RM_ConcertProperty.regionList == null )
		{
			countryGrid.GetComponent<ConcertRankWrapContent>().enabled = false;
			RM_Request.concertRankingListRequest(1, new RM_NetworkManager.ReceivePacket(rankingListCallback));	
		}
		else
		{
			countryGrid.GetComponent<ConcertRankWrapContent>().minIndex = -(RM_ConcertProperty.regionList.Length - 1);
			countryGrid.GetComponent<ConcertRankWrapContent>().enabled = true;
		}
	}
	
	/// <summary>
	/// The country tab uses worldGrid and countryList and requests with code 0.
	/// </summary>
	private void showCountryList(GameObject obj)
	{		
		RankingType = RM_ConcertProperty.ConcertRankListType.Country;
		
		if( RM_ConcertProperty.countryList == null )
		{
			worldGrid.GetComponent<ConcertRankWrapContent>().enabled = false;
			RM_Request.concertRankingListRequest(0, new RM_NetworkManager.ReceivePacket(rankingListCallback));	
		}
		else
		{
			worldGrid.GetComponent<ConcertRankWrapContent>().minIndex = -(RM_ConcertProperty.countryList.Length - 1);
			worldGrid.GetComponent<ConcertRankWrapContent>().enabled = true;
		}
	}

	//当关闭Panel时,清空缓存数据
	private void OnDisable()
	{
		// Clearing the lists makes the next panel request fresh data. located, provinceId and
		// cityId are static and are not cleared.
		RM_ConcertProperty.provinceList = null;
		RM_ConcertProperty.regionList = null;
		RM_ConcertProperty.countryList = null;
	}
}
