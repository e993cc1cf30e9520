/// <summary>
/// The concert (popularity) state: filled by the concert replies in MainSceneController and
/// ConcertRankPanelController.
/// </summary>
public static class RM_ConcertProperty {

	/// <summary>
	/// One player's row in a concert ranking list.
	/// </summary>
	public class ConcertRankList {
		public int id;
		public string name;
		public int score;
		public byte roleId;
		public byte petId;
		public byte level;
		public short cityId;
	}

	/// <summary>
	/// The three ranking scopes, matching the three lists below.
	/// </summary>
	public enum ConcertRankListType {
		Province,
		Region,
		Country,
	}

	/// <summary>
	/// These stay null until a concert reply assigns them, so readers must allow for null.
	/// </summary>
	public static ConcertRankList[] provinceList;
	public static ConcertRankList[] regionList;
	public static ConcertRankList[] countryList;

	/// <summary>
	/// The player's own popularity value and ranking, kept apart from the lists.
	/// </summary>
	public static long _populationValue;
	public static int _populationRanking;
	public static short _cityId;
	public static byte _provinceId;
	public static short rewardPoint;

	/// <summary>
	/// The player's own position in each scope, which may not appear in the lists.
	/// </summary>
	public static int selfRankingValue;
	public static int selfProvinceRanking;
	public static int selfRegionRanking;
	public static int selfCountryRanking;

	// Concerts held today, per kind
	public static int areaDisplayProgress;
	public static int countryDisplayProgress;
	public static int worldDisplayProgress;

	public static int FlowerLevel;
	public static int bonusOneState;
	public static int bonusTwoState;
	public static int bonusThreeState;
}
