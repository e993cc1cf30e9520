/*
 * Keeps one play session's running totals: distance, scores, jump, fever, tear and revive counts,
 * random tasks finished, coins by kind, NPCs and items. Each total is held in a SecretKeeper.FLOAT
 * or SecretKeeper.UINT object and exposed as a plain float or uint property that reads and writes
 * the object's Value. Awake replaces every holder with a fresh zero, so the totals reset whenever
 * the component wakes. Nameplate counts live in a separate dictionary keyed by id, filled by
 * nameplateAdd, queried by nameplateCount and packed into bytes by nameplates.
 */
using System.Collections.Generic;
using UnityEngine;

public class RM_GameManager_Property : MonoBehaviour
{
    //游戏过程累计数据
    public SecretKeeper.FLOAT _distance;          //总距离
    public SecretKeeper.FLOAT _distanceScore;     //距离积分
    SecretKeeper.FLOAT _score;            //总分数
    SecretKeeper.FLOAT _bonusScore;       //额外积分
    SecretKeeper.UINT _jumpTimes;         //跳跃次数
    SecretKeeper.UINT _feverTimes;
    SecretKeeper.UINT _tearTimes;
    SecretKeeper.UINT _reviveTimes;
    SecretKeeper.UINT _randomTaskFinish;	//完成的随机任务总数

    SecretKeeper.FLOAT _coin;          //总金币
    SecretKeeper.UINT _coinCopper;
    SecretKeeper.UINT _coinCopperFly;
    SecretKeeper.UINT _coinGemCopper;
    SecretKeeper.UINT _coinSilver;
    SecretKeeper.UINT _coinSilverFly;
    SecretKeeper.UINT _coinGemSilver;
    SecretKeeper.UINT _coinGold;
    SecretKeeper.UINT _coinGoldFly;
    SecretKeeper.UINT _coinGemGold;

    SecretKeeper.UINT _npcBlocker;
    SecretKeeper.UINT _npcBig;
    SecretKeeper.UINT _npcSmall;
    SecretKeeper.UINT _itemBig;
    SecretKeeper.UINT _itemCloud;
    SecretKeeper.UINT _itemGoldCvt;
    SecretKeeper.UINT _itemLife;
    SecretKeeper.UINT _itemMagnet;
    SecretKeeper.UINT _itemRush;
    SecretKeeper.UINT _itemShield;

    /// <summary>
    /// Each property is a pass-through to its holder's Value. The private holders are null until
    /// Awake, so reading or writing these properties before then throws.
    /// </summary>
    public float distance { get { return _distance.Value; } set { _distance.Value = value; } }
    public float distanceScore
    {
        get { return _distanceScore.Value; }
        set { _distanceScore.Value = value; }
    }
    public float score { get { return _score.Value; } set { _score.Value = value; } }
    public float bonusScore { get { return _bonusScore.Value; } set { _bonusScore.Value = value; } }   //额外积分（吃道具等等）
    public uint jumpTimes { get { return _jumpTimes.Value; } set { _jumpTimes.Value = value; } }          //跳跃次数
    public uint feverTimes { get { return _feverTimes.Value; } set { _feverTimes.Value = value; } }
    public uint tearTimes { get { return _tearTimes.Value; } set { _tearTimes.Value = value; } }
    public uint reviveTimes { get { return _reviveTimes.Value; } set { _reviveTimes.Value = value; } }
    public uint randomTaskFinish { get { return _randomTaskFinish.Value; } set { _randomTaskFinish.Value = value; } }

    public float coin
    {
        get { return _coin.Value; }
        set { _coin.Value = value; }
    }

    public uint coinCopper
    {
        get { return _coinCopper.Value; }
        set { _coinCopper.Value = value; }
    }
    public uint coinCopperFly
    {
        get { return _coinCopperFly.Value; }
        set { _coinCopperFly.Value = value; }
    }
    public uint coinGemCopper
    {
        get { return _coinGemCopper.Value; }
        set { _coinGemCopper.Value = value; }
    }
    public uint coinSilver
    {
        get { return _coinSilver.Value; }
        set { _coinSilver.Value = value; }
    }
    public uint coinSilverFly
    {
        get { return _coinSilverFly.Value; }
        set { _coinSilverFly.Value = value; }
    }
    public uint coinGemSilver
    {
        get { return _coinGemSilver.Value; }
        set { _coinGemSilver.Value = value; }
    }
    public uint coinGold
    {
        get { return _coinGold.Value; }
        set { _coinGold.Value = value; }
    }
    public uint coinGoldFly
    {
        get { return _coinGoldFly.Value; }
        set { _coinGoldFly.Value = value; }
    }
    public uint coinGemGold
    {
        get { return _coinGemGold.Value; }
        set { _coinGemGold.Value = value; }
    }
    public uint npcBlocker
    {
        get { return _npcBlocker.Value; }
        set { _npcBlocker.Value = value; }
    }
    public uint npcBig
    {
        get { return _npcBig.Value; }
        set { _npcBig.Value = value; }
    }
    public uint npcSmall
    {
        get { return _npcSmall.Value; }
        set { _npcSmall.Value = value; }
    }
    public uint itemBig
    {
        get { return _itemBig.Value; }
        set { _itemBig.Value = value; }
    }
    public uint itemCloud
    {
        get { return _itemCloud.Value; }
        set { _itemCloud.Value = value; }
    }
    public uint itemGoldCvt
    {
        get { return _itemGoldCvt.Value; }
        set { _itemGoldCvt.Value = value; }
    }
    public uint itemLife
    {
        get { return _itemLife.Value; }
        set { _itemLife.Value = value; }
    }
    public uint itemMagnet
    {
        get { return _itemMagnet.Value; }
        set { _itemMagnet.Value = value; }
    }
    public uint itemRush
    {
        get { return _itemRush.Value; }
        set { _itemRush.Value = value; }
    }
    public uint itemShield
    {
        get { return _itemShield.Value; }
        set { _itemShield.Value = value; }
    }

    /// <summary>
    /// Nameplate counts by id. An id gets an entry only once nameplateAdd has been called for it.
    /// </summary>
    Dictionary<int, SecretKeeper.UINT> _nameplates;

    /// <summary>
    /// On first sight of an id, a zero entry is created and the count is then added. The cast and
    /// the sum are plain uint arithmetic, so in the default unchecked context a negative count
    /// wraps around. For example, 5 plus a count of -2 yields 3.
    /// </summary>
    public void nameplateAdd(int id, int count)
    {
        if (!_nameplates.ContainsKey(id))
            _nameplates.Add(id, new SecretKeeper.UINT(0));
        _nameplates[id].Value += (uint)(count);
    }

    /// <summary>
    /// Returns 0 for an unseen id without adding an entry for it.
    /// </summary>
    public uint nameplateCount(int id)
    {
        if (_nameplates.ContainsKey(id))
            return _nameplates[id].Value;
        return 0;
    }

    /// <summary>
    /// Packs two bytes per entry, the id and then its count, each cut to its low 8 bits, in the
    /// dictionary's enumeration order. For example, entries 3→2 and 7→260 give 3, 2, 7, 4. With no
    /// entries the result is an empty array.
    /// </summary>
    public byte[] nameplates
    {
        get
        {
            byte[] p = new byte[_nameplates.Count * 2];
            int index = 0;
            foreach (KeyValuePair<int, SecretKeeper.UINT> e in _nameplates)
            {
                p[index++] = (byte)(e.Key);
                p[index++] = (byte)(e.Value.Value);
            }
            return p;
        }
    }

    /// <summary>
    /// Starts every total at zero and creates the nameplate dictionary, which nameplateAdd and
    /// nameplateCount need before their first use.
    /// </summary>
    void Awake()
    {
        _distance = new SecretKeeper.FLOAT(0);
        _distanceScore = new SecretKeeper.FLOAT(0);
        _score = new SecretKeeper.FLOAT(0);
        _bonusScore = new SecretKeeper.FLOAT(0);
        _jumpTimes = new SecretKeeper.UINT(0);
        _feverTimes = new SecretKeeper.UINT(0);
        _tearTimes = new SecretKeeper.UINT(0);
        _reviveTimes = new SecretKeeper.UINT(0);
        _randomTaskFinish = new SecretKeeper.UINT(0);
        _coin = new SecretKeeper.FLOAT(0);
        _coinCopper = new SecretKeeper.UINT(0);
        _coinCopperFly = new SecretKeeper.UINT(0);
        _coinGemCopper = new SecretKeeper.UINT(0);
        _coinSilver = new SecretKeeper.UINT(0);
        _coinSilverFly = new SecretKeeper.UINT(0);
        _coinGemSilver = new SecretKeeper.UINT(0);
        _coinGold = new SecretKeeper.UINT(0);
        _coinGoldFly = new SecretKeeper.UINT(0);
        _coinGemGold = new SecretKeeper.UINT(0);
        _npcBlocker = new SecretKeeper.UINT(0);
        _npcBig = new SecretKeeper.UINT(0);
        _npcSmall = new SecretKeeper.UINT(0);
        _itemBig = new SecretKeeper.UINT(0);
        _itemCloud = new SecretKeeper.UINT(0);
        _itemGoldCvt = new SecretKeeper.UINT(0); ;
        _itemLife = new SecretKeeper.UINT(0);
        _itemMagnet = new SecretKeeper.UINT(0);
        _itemRush = new SecretKeeper.UINT(0);
        _itemShield = new SecretKeeper.UINT(0);
        _nameplates = new Dictionary<int, SecretKeeper.UINT>();
    }
}
