/*
 * Looks up shop and price entries by linear scans over the static RM_Config.stores and
 * RM_Config.pricePools arrays, returning the first match. A miss gives null, zero or an empty
 * PricePool, depending on the method.
 */
using System;
using UnityEngine;
using LitJson;

public class RM_GoodsProperty : MonoBehaviour
{
    public static RM_Config.Store GetConfigStore(byte id)
    {
        foreach (RM_Config.Store store in RM_Config.stores)
        {
            if (store.id == id)
            {
                return store;
            }
        }
        return null;
    }

    public static RM_Config.Store[] GetConfigStoreByType(StoreGoodsType type)
    {
        // Starts empty and grows by one slot per match, so the result keeps config order and is an
        // empty array, not null, when nothing matches.
        RM_Config.Store[] ret = new RM_Config.Store[0];
        foreach (RM_Config.Store store in RM_Config.stores)
        {
            byte value = (byte)type;
            if (store.goodsType == value)
            {
                Array.Resize<RM_Config.Store>(ref ret, ret.Length + 1);
                ret[ret.Length - 1] = store;
            }
        }
        return ret;
    }

    public static byte GetGoodsId(StoreGoodsType type, uint number)
    {
        foreach (RM_Config.Store store in RM_Config.stores)
        {
            byte value = (byte)type;
            // Both the goods type and the exact amount must match, so one type can map to several
            // store ids by amount.
            if (store.goodsType == value && store.goodsAmount == number)
            {
                return store.id;
            }
        }
        
        // Zero is what callers get when no store matches.
        return 0;
    }

    public static RM_Config.PricePool getGoodsPrice(string goodsName)
    {
        foreach (RM_Config.PricePool item in RM_Config.pricePools)
        {
            if (item.id.Equals(goodsName))
            {
                return item;
            }
        }
        // A miss returns a fresh default PricePool rather than null, so callers can read fields
        // without a null check.
        return new RM_Config.PricePool();
    }
}
