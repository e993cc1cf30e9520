using UnityEngine;

/// <summary>
/// 信用卡(金币)皮肤信息。
/// </summary>
public class RM_CoinSkin : MonoBehaviour
{
    public Sprite[] skins;

    [HideInInspector]
    public string coinName;

    private SpriteRenderer spriteRenderer;

    private void init()
    {
        if (spriteRenderer == null)
        {
            spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// 改变当前信用卡在跑酷状态下的皮肤。
    /// </summary>
    /// <param name="coinName">金币名称，由于飞行状态和正常状态名称有后缀，需区别处理。</param>
    public void ChangeSkin(string coinName)
    {
        this.coinName = coinName;

        init();

        for (int i = 0; i < skins.Length; i++)
        {
            // Also matches the "Fly" variant of a skin name; the first match wins, and with no
            // match the current sprite stays.
            if (coinName == skins[i].name || coinName == skins[i].name + "Fly")
            {
                spriteRenderer.sprite = skins[i];

                break;
            }
        }

        //根据信用卡的名称查询对应的总金额，并赋值。
        RM_Config.CoinConfig coinConfig = getConfigCoin();
        if (coinConfig != null)
        {
            // Expects an RM_Coin component on the same object whenever a config entry exists.
            RM_Coin rm_Coin = gameObject.GetComponent<RM_Coin>();
            rm_Coin.coin = (float)coinConfig.coin;
            rm_Coin.score = coinConfig.score;
        }

    }

    /// <summary>
    /// 根据信用卡(金币)名称查询配置文件中对应的金额信息。
    /// </summary>
    private RM_Config.CoinConfig getConfigCoin()
    {
        for (int i = 0; i < RM_Config.coinConfigs.Length; i++)
        {
            RM_Config.CoinConfig currentCoinConfig = RM_Config.coinConfigs[i];

            if (currentCoinConfig.name == coinName)
            {
                return currentCoinConfig;
            }
        }

        return null;
    }
}
