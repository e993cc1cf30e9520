/*
 * Exposes the runner's per-run stats as properties, most of which read and write straight through
 * to the game manager's property object. Selected setters raise a no-argument callback after
 * storing so that listeners can refresh. Awake publishes the singleton and creates the health
 * store. SetGameManager must then run before any pass-through property is touched. Health and
 * feverTimeFinish are held on this component instead.
 */
using UnityEngine;

public class RM_Runner_Property : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it holds whichever instance woke last.
	/// </summary>
	public static RM_Runner_Property instance;

	/// <summary>
	/// Each delegate is a change hook: the matching setter invokes it after storing the value, on
	/// every write even if the value is unchanged, and skips it when nothing is subscribed. Some
	/// setters have no hook: score, bonusScore, feverTimes, tearTimes, reviveTimes,
	/// randomTaskFinish, the per-type coin counters and npcBlocker fire nothing.
	/// </summary>
	public delegate void Distance();
	public Distance mDistance;
	public delegate void Distancescore();
	public Distancescore mDistancescore;
	public delegate void Coin();
	public Coin mCoin;
	public delegate void Jumptimes();
	public Jumptimes mJumptimes;
	public delegate void Fevertimes();
	public Fevertimes mFevertimes;
	public delegate void BigNPC();
	public BigNPC mBigNPC;
	public delegate void SmallNPC();
	public SmallNPC mSmallNPC;
	public delegate void Itembig();
	public Itembig mItembig;
	public delegate void Itemcloud();
	public Itemcloud mItemcloud;
	public delegate void ItemgoldCvt();
	public ItemgoldCvt mItemgoldCvt;
	public delegate void Itemlife();
	public Itemlife mItemlife;
	public delegate void Itemmagnet();
	public Itemmagnet mItemmagnet;
	public delegate void Itemrush();
	public Itemrush mItemrush;
	public delegate void Itemsheild();
	public Itemsheild mItemsheild;

	/// <summary>
	/// Null until SetGameManager runs. Every pass-through property and each nameplate member
	/// dereferences it.
	/// </summary>
	private RM_GameManager_Property gameManagerProperty;

	/// <summary>
	/// Holds the health value. health reads and writes through its Value and never touches
	/// gameManagerProperty.
	/// </summary>
	public SecretKeeper.FLOAT	_health;
	/// <summary>
	/// Kept on this component rather than the game manager's property object, and starts at 0 for
	/// each runner instance.
	/// </summary>
	private uint _feverTimeFinish = 0;

	void Awake() {
		instance = this;
		_health = new SecretKeeper.FLOAT(0);
	}
		
	/// <summary>
	/// Takes the manager's gameManagerProperty, which the pass-through properties below use from
	/// then on.
	/// </summary>
	public void SetGameManager(RM_GameManager gameManager) {
		gameManagerProperty = gameManager.gameManagerProperty;
	}

	/** 血量*/
	public float health {
		// health works before SetGameManager, since it uses only _health.
		get	{ return _health.Value; }
		set	{ _health.Value = value; }
	}
	/** 距离（米）*/
	public float distance {
		get	{ return gameManagerProperty.distance; }
		set	{ 
			// The value is stored before the hook runs, so a listener that reads distance sees the
			// new value.
			gameManagerProperty.distance = value;
			if (mDistance != null) {
				mDistance ();
			}
		}
	}
    /** 距离积分*/
    public float distanceScore {
        get { return gameManagerProperty.distanceScore; }
        set { 
			gameManagerProperty.distanceScore = value;
			if (mDistancescore != null) {
				mDistancescore ();
			}
		}
    }
	/** 分数 */
	public float score {
		// bonusScore below wraps a separate field even though it has the same doc comment.
		get	{ return gameManagerProperty.score; }
		set	{ gameManagerProperty.score = value; }
	}
	/** 分数 */
	public float bonusScore {
		get	{ return gameManagerProperty.bonusScore; }
		set	{ gameManagerProperty.bonusScore = value; }
	}
    /** 跳跃次数*/
	public uint jumpTimes {
		get	{ return gameManagerProperty.jumpTimes; }
		set	{ 
			gameManagerProperty.jumpTimes = value;
			if (mJumptimes != null) {
				mJumptimes ();
			}
		}
	}
	/// <summary>
	/// No hook here. mFevertimes is raised by feverTimeFinish below instead.
	/// </summary>
	public uint feverTimes {
		get	{ return gameManagerProperty.feverTimes; }
		set	{ gameManagerProperty.feverTimes = value; }
	}
	public uint feverTimeFinish {
		get	{ return _feverTimeFinish; }
		set	{ 
			_feverTimeFinish = value;
			if (mFevertimes != null) {
				mFevertimes ();
			}
		}
	}
	public uint tearTimes {
		get	{ return gameManagerProperty.tearTimes; }
		set	{ gameManagerProperty.tearTimes = value; }
	}
    public uint reviveTimes {
        get { return gameManagerProperty.reviveTimes; }
        set { gameManagerProperty.reviveTimes = value; }
    }
    public uint randomTaskFinish {
        get { return gameManagerProperty.randomTaskFinish; }
        set{gameManagerProperty.randomTaskFinish = value;}
    }
	
	public float coin {
		get	{ return gameManagerProperty.coin; }
		set	{ 
			gameManagerProperty.coin = value;
			if (mCoin != null) {
				mCoin ();
			}
		}
	}
	/// <summary>
	/// These coin counters pass through without a hook; only the coin total above notifies
	/// listeners.
	/// </summary>
	public uint coinCopper {
		get	{ return gameManagerProperty.coinCopper; }
		set	{ gameManagerProperty.coinCopper = value; }
	}
	public uint coinCopperFly {
		get	{ return gameManagerProperty.coinCopperFly; }
		set	{ gameManagerProperty.coinCopperFly = value; }
	}
	public uint coinGemCopper {
		get	{ return gameManagerProperty.coinGemCopper; }
		set	{ gameManagerProperty.coinGemCopper = value; }
	}
	public uint coinSilver {
		get	{ return gameManagerProperty.coinSilver; }
		set	{ gameManagerProperty.coinSilver = value; }
	}
	public uint coinSilverFly {
		get	{ return gameManagerProperty.coinSilverFly; }
		set	{ gameManagerProperty.coinSilverFly = value; }
	}
	public uint coinGemSilver {
		get	{ return gameManagerProperty.coinGemSilver; }
		set	{ gameManagerProperty.coinGemSilver = value; }
	}
	public uint coinGold {
		get	{ return gameManagerProperty.coinGold; }
		set	{ gameManagerProperty.coinGold = value; }
	}
	public uint coinGoldFly {
		get	{ return gameManagerProperty.coinGoldFly; }
		set	{ gameManagerProperty.coinGoldFly = value; }
	}
	public uint coinGemGold {
		get	{ return gameManagerProperty.coinGemGold; }
		set	{ gameManagerProperty.coinGemGold = value; }
	}
	public uint npcBlocker {
		get	{ return gameManagerProperty.npcBlocker; }
		set	{ gameManagerProperty.npcBlocker = value; }
	}
	/// <summary>
	/// npcBig and npcSmall notify listeners; npcBlocker above does not.
	/// </summary>
	public uint npcBig {
		get	{ return gameManagerProperty.npcBig; }
		set	{ 
			gameManagerProperty.npcBig = value;
			if (mBigNPC != null) {
				mBigNPC ();
			}
			
		}
	}
	public uint npcSmall {
		get	{ return gameManagerProperty.npcSmall; }
		set	{ 
			gameManagerProperty.npcSmall = value;
			if (mSmallNPC != null) {
				mSmallNPC ();
			}
		}
	}
	
	/// <summary>
	/// Each item counter raises its own hook; itemShield raises mItemsheild.
	/// </summary>
	public uint itemBig {
		get	{ return gameManagerProperty.itemBig; }
		set	{ 
			gameManagerProperty.itemBig = value;
			if (mItembig != null) {
				mItembig ();
			}
		}
	}
	public uint itemCloud {
		get	{ return gameManagerProperty.itemCloud; }
		set	{ 
			gameManagerProperty.itemCloud = value;
			if (mItemcloud != null) {
				mItemcloud ();
			}
		}
	}
	public uint itemGoldCvt {
		get	{ return gameManagerProperty.itemGoldCvt; }
		set	{ 
			gameManagerProperty.itemGoldCvt = value;
			if (mItemgoldCvt != null) {
				mItemgoldCvt ();
			}
		}
	}
	public uint itemLife {
		get	{ return gameManagerProperty.itemLife; }
		set	{ 
			gameManagerProperty.itemLife = value;
			if (mItemlife != null) {
				mItemlife ();
			}
		}
	}
	public uint itemMagnet {
		get	{ return gameManagerProperty.itemMagnet; }
		set	{ 
			gameManagerProperty.itemMagnet = value;
			if (mItemmagnet != null) {
				mItemmagnet ();
			}
		}
	}
	public uint itemRush {
		get	{ return gameManagerProperty.itemRush; }
		set	{ 
			gameManagerProperty.itemRush = value;
			if (mItemrush != null) {
				mItemrush ();
			}
		}
	}
	public uint itemShield {
		get	{ return gameManagerProperty.itemShield; }
		set	{ 
			gameManagerProperty.itemShield = value;
			if (mItemsheild != null) {
				mItemsheild ();
			}
		}
	}

    /// <summary>
    /// Both nameplate calls and the nameplates getter forward unchanged to gameManagerProperty, so
    /// they need SetGameManager first.
    /// </summary>
    public void nameplateAdd(int id, int count) {
        gameManagerProperty.nameplateAdd(id, count);
    }

    public uint nameplateCount(int id) {
        return gameManagerProperty.nameplateCount(id);
    }

    public byte[] nameplates {
        get { return gameManagerProperty.nameplates; }
    }
}
