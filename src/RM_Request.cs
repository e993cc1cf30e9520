using UnityEngine;
using System;
using System.IO;
using ChannelSDK;
#if UNITY_ANDROID
#elif UNITY_IPAD || UNITY_IPHONE
using System.Runtime.InteropServices;
#endif

/// <summary>
/// 各种请求，合并请求逻辑在其它脚本中写，不要在这里进行；
/// </summary>
public class RM_Request : MonoBehaviour
{
    private static RM_NetworkManager instance = RM_Common.NetworkManager;
    private static RM_ByteBuffer buffer = new RM_ByteBuffer(256);
    private static RM_DataManager.Callback writeOfflineLoginData;

    /// <summary>
    /// 登录请求
    /// </summary>
    /// <param name="callback">返回的回调函数</param>
    public static void loginRequest(RM_NetworkManager.ReceivePacket callback, string newUser = "", string ACCESS_TOKEN = "")
    {
        Waiting._startWaiting(true);
        buffer.clear();
        buffer.writeString(SystemInfo.deviceUniqueIdentifier + newUser);
        if (ACCESS_TOKEN.Length == 0)
        {
            buffer.writeString(string.Empty);
        }
        else if (SdkChoice.instance.clientType == SdkType.SDK360)
        {
            buffer.writeString(RM_Common.instance.GetComponent<RM_SdkInvoker>().getPropStr(ConstProp.ACCESS_TOKEN));
        }
        else if (SdkChoice.instance.clientType == SdkType.SMS_SDK360
            || SdkChoice.instance.clientType == SdkType.IOS
            || SdkChoice.instance.clientType == SdkType.KUNLUN)
        {
            buffer.writeString(ACCESS_TOKEN);
        }
        else
        {
            buffer.writeString(string.Empty);
        }
        buffer.writeString(string.Empty);

        string filePath = string.Empty;
#if UNITY_EDITOR
        filePath = Application.dataPath + Config.SECOND_DATAPATH;
#elif UNITY_ANDROID
        filePath = Application.persistentDataPath + "/DataFile.dat";
#elif UNITY_IPAD || UNITY_IPHONE
        filePath = Application.persistentDataPath + "/DataFile.dat";
#endif

        if (!RM_Common.NetworkManager.OFFLINMODE)
        {
            if (!File.Exists(filePath))
            {
                buffer.writeUInt32(0);
                buffer.writeUInt16(0);	//离线订单长度
                buffer.writeUInt32(0);
                buffer.writeUInt32(0);
                buffer.writeUInt16(0);	//角色列表

                try
                {
                    RM_DataManager.CheckData(null);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.Log(e.Message);
                    RM_MessageBoxManager.showTextMessageBox("nodata:" + e.Message, 0);
                }
            }
            else
            {
                RM_DataManager.CheckData(null);
                writeOfflineLoginData = delegate
                {
                    //老登录数据
                    try
                    {
                        buffer.writeUInt32(RM_DataManager.userData.UserId);
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.Log(e.Message);
                    }
                    //离线标识 为1表示没同步成功数据
                    if (RM_DataManager.userData.OfflineState == 1)
                    {
                        try
                        {
                            //离线订单数
                            buffer.writeUInt16((ushort)(RM_DataManager.userData.OffLineOrders.Length));
                            for (int i = 0; i < RM_DataManager.userData.OffLineOrders.Length; ++i)
                            {
                                //订单号
                                buffer.writeString(RM_DataManager.userData.OffLineOrders[i].order);
                                //购买商品ID
                                buffer.writeString(RM_DataManager.userData.OffLineOrders[i].product);
                            }
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.Log(e.Message);
                        }
                        try
                        {
                            //技术大神、引导ID
                            buffer.writeUInt32((uint)((RM_DataManager.userData.MapId - 1) * 10 + (RM_DataManager.userData.LevelId - 1)));
                            buffer.writeUInt32((RM_DataManager.userData.ChunGeBiCost));
                            buffer.writeUInt16((ushort)(RM_DataManager.userData.RoleList.Length));
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.Log(e.Message);
                        }
                        //角色列表
                        try
                        {
                            foreach (RM_DataManager.RoleData roleData in RM_DataManager.userData.RoleList)
                            {
                                //角色ID
                                buffer.writeUInt8(roleData.id);
                                byte equipStatus = 0;
                                if (roleData.id == RM_DataManager.userData.CurrentRoleId) { equipStatus = 1; }
                                else if (roleData.id == RM_DataManager.userData.RelayRoleId) { equipStatus = 2; }
                                //1主角、2替补、0都不是
                                buffer.writeUInt8(equipStatus);
                                //服装
                                buffer.writeUInt8(roleData.clothId);
                                //宠物
                                buffer.writeUInt8(roleData.petId);
                                //装备列表
                                buffer.writeUInt16((ushort)roleData.equipments.Length);
                                foreach (RM_DataManager.EquipmentData equipmentData in roleData.equipments)
                                {
                                    buffer.writeUInt8(equipmentData.tampleId);
                                    buffer.writeBytes(equipmentData.guid.ToByteArray(), 0, uint.MaxValue);
                                    buffer.writeUInt8(equipmentData.position);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            UnityEngine.Debug.Log(e.Message);
                        }
                    }
                    else
                    {
                        buffer.writeUInt16(0);	//离线订单长度
                        buffer.writeUInt32(0);
                        buffer.writeUInt32(0);
                        buffer.writeUInt16(0);	//角色列表
                    }
                };
                RM_DataManager.CheckData(writeOfflineLoginData);
            }
        }
        instance.SendPacket(2, buffer.data, callback);
    }

    /// <summary>
    /// 绑定账号
    /// </summary>
    /// <param name="info"></param>
    /// <param name="callback"></param>
    public static void bindAccountRequest(string info, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeString(info);
        instance.SendPacket(3, buffer.data, callback);
    }

    /// <summary>
    /// 向服务器申请一些启动需要更新的信息数据
    /// </summary>
    /// <param name="callback"></param>
    public static void newInfoRequest(RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        instance.SendPacket(5, buffer.data, callback);
    }

    /// <summary>
    /// 商店商品信息请求
    /// </summary>
    /// <param name="id"></param>
    /// <param name="callback"></param>
    public static void getStoreGoods(byte id, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt8(id);
        instance.SendPacket(9, buffer.data, callback);
    }

    /// <summary>
    /// 角色技能加点
    /// </summary>
    public static void RoleLevelUpRequest(byte id, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt8(id);
        instance.SendPacket(10, buffer.data, callback);
    }

    /// <summary>
    /// 获取所有邮箱信息
    /// </summary>
    public static void getEmail(RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        instance.SendPacket(20, buffer.data, callback);
    }

    /// <summary>
    /// 删除等级不满的好友邀请邮件
    /// </summary>
    public static void cancelEmail(Guid emailGuid, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        //emailGuid
        byte[] guidBytes = emailGuid.ToByteArray();
        buffer.writeBytes(guidBytes, 0, uint.MaxValue);
        instance.SendPacket(22, buffer.data, callback);
    }

    /// <summary>
    /// 获得好友列表
    /// </summary>
    public static void getFriendListRequest(RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        instance.SendPacket(23, buffer.data, callback);
    }

    /// <summary>
    /// 添加好友邀请
    /// </summary>
    public static void inviteFriendRequest(uint nameId, RM_NetworkManager.ReceivePacket callback)
    {
        //本地响应
        if (RM_GlobalData.friendsInfo == null || RM_GlobalData.friendsInfo.Length < ((RM_Common.UserProperty.level >= 11) ? 50 : 20))
        {
            Waiting.instance.StartWaiting();
            buffer.clear();
            buffer.writeUInt32(nameId);
            instance.SendPacket(24, buffer.data, callback);
        }
        else
        {
            RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.AlreadyFriend).Substring(3, 2) + RM_StringEnum.text(StringEnum.ReachExpandCap).Substring(0, 4) + RM_StringEnum.text(StringEnum.ReachExpandCap).Substring(6, 2), 0);                
        }
    }

    /// <summary>
    /// 接受好友请求
    /// </summary>
    public static void receiveFriendInvitation(Guid emailGuid, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        //emailGuid
        byte[] guidBytes = emailGuid.ToByteArray();
        buffer.writeBytes(guidBytes, 0, uint.MaxValue);
        instance.SendPacket(25, buffer.data, callback);
    }

    /// <summary>
    /// 给朋友赠送礼物
    /// </summary>
    /// <param name="friendId"></param>
    public static void giveFriendEnergy(uint friendId, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt32(friendId);
        instance.SendPacket(26, buffer.data, callback);
    }

    /// <summary>
    /// 好友赠送的礼品信箱
    /// </summary>
    /// <param name="emailGuid"></param>
    public static void getGift(Guid emailGuid, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        byte[] guidBytes = emailGuid.ToByteArray();
        buffer.writeBytes(guidBytes, 0, uint.MaxValue);
        instance.SendPacket(28, buffer.data, callback);
    }

    /// <summary>
    /// 演唱会主播
    /// </summary>
    public static void concertDisplayRequest(byte type, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt8(type);
        instance.SendPacket(29, buffer.data, callback);
    }

    public static void changeRole(byte id, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt8(id);
        instance.SendPacket(30, buffer.data, callback);
    }

    /// <summary>
    /// 获得角色列表
    /// </summary>
    public static void getRoleListRequest(RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        instance.SendPacket(32, buffer.data, callback);
    }

    /// <summary>
    /// 购买角色请求
    /// </summary>
    public static void BuyRoleRequest(byte id, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt8(id);
        instance.SendPacket(35, buffer.data, callback);
    }

    /// <summary>
    /// 演唱会排行榜
    /// </summary>
    public static void concertRankingListRequest(byte type, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt8(type);
        instance.SendPacket(36, buffer.data, callback);
    }

    /// <summary>
    /// 获取演唱会物品列表
    /// </summary>
    public static void concertRequest(RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        instance.SendPacket(38, buffer.data, callback);
    }

    /// <summary>
    /// 响应演唱会省份
    /// </summary>
    public static void locationRequest(ushort provinceId, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt16(provinceId);
        instance.SendPacket(39, buffer.data, callback);
    }

    /// <summary>
    /// 获取演唱会奖励
    /// </summary>
    /// <param name="bonusType"></param>
    /// <param name="callback"></param>
    public static void getConcertBonus(byte bonusType, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();

        buffer.writeUInt8(bonusType);
        instance.SendPacket(40, buffer.data, callback);
	}

    /// <summary>
    /// 获取全部关注主播
    /// </summary>
    public static void getAllHeartRequest(RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        instance.SendPacket(45, buffer.data, callback);
    }

    /// <summary>
    /// 服装商店
    /// </summary>
    public static void getClothList(RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        instance.SendPacket(46, buffer.data, callback);
    }

    /// <summary>
    /// 刷新装备商店
    /// </summary>
    /// <param name="Ifrefresh"></param>
    /// <param name="callback"></param>
    public static void RandomStore(byte Ifrefresh, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt8(Ifrefresh);
        instance.SendPacket(51, buffer.data, callback);
    }

    /// <summary>
    /// 购买物品
    /// </summary>
    /// <param name="Num"></param>
    /// <param name="callback"></param>
    public static void GoodsHadbought(byte Num, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt8(Num);
        instance.SendPacket(52, buffer.data, callback);
    }

    /// <summary>
    /// 获取VIP信息
    /// </summary>
    public static void getVIPInfo(RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        instance.SendPacket(54, buffer.data, callback);
    }

    /// <summary>
    /// 获取对应商品名称
    /// </summary>
    /// <param name="name"></param>
    /// <param name="callback"></param>
    public static void getOrderName(string name, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeString(name);
        
        //写入 简讯SDK 支持字段
        if (SdkChoice.instance.clientType == SdkType.KUNLUN)
        {
            buffer.writeUInt8(10);
            buffer.writeString(string.Empty);
            buffer.writeString(string.Empty);
        }
        else
        {
            buffer.writeUInt8(byte.Parse(RM_GlobalData.simOperator));
            buffer.writeString(RM_GlobalData.macAddress);
            buffer.writeString(RM_GlobalData.IMEI);
        }
        instance.SendPacket(56, buffer.data, callback);
    }

    /// <summary>
    /// 简讯的返回值，标记订单
    /// </summary>
    /// <param name="name"></param>
    /// <param name="callback"></param>
    public static void setSMS(string name, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeString(name);
        instance.SendPacket(57, buffer.data, callback);
    }

    /// <summary>
    /// 查询钻石数量
    /// </summary>
    /// <param name="callback"></param>
    public static void getDiamondNum(string orderName, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeString(orderName);
        instance.SendPacket(58, buffer.data, callback);
    }

    public static void getServerConfig(string projectName, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting._startWaiting(true);
        buffer.clear();
        buffer.writeString(projectName);
        instance.SendPacket(63, buffer.data, callback);
    }

    public static void getDownloadPath(string packageName, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeString(packageName);
        instance.SendPacket(64, buffer.data, callback);
    }

    public static void deleteFriend(uint uid, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt32(uid);
        instance.SendPacket(68, buffer.data, callback);
    }

    /// <summary>
    /// 查看投资信息
    /// </summary>
    public static void getInvestState(RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        instance.SendPacket(69, buffer.data, callback);
    }

    /// <summary>
    /// 领取投资奖励
    /// </summary>
    /// <param name="type"></param>
    /// <param name="id"></param>
    /// <param name="callback"></param>
    public static void getInvestAward(byte type, byte id, RM_NetworkManager.ReceivePacket callback)
    {
        Waiting.instance.StartWaiting();
        buffer.clear();
        buffer.writeUInt8(type);
        buffer.writeUInt8(id);
        instance.SendPacket(70, buffer.data, callback);
    }

    /// <summary>
    /// 获取演唱会提示内容
    /// </summary>
    /// <param name="callback"></param>
    public static void getWangzheListRequest(RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        instance.SendPacket(71, buffer.data, callback);
    }

    public static void exchangeCar(byte carId, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        buffer.writeUInt8(carId);
        instance.SendPacket(72, buffer.data, callback);
    }

    public static void carLevelUp(byte carId, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        buffer.writeUInt8(carId);
        instance.SendPacket(73, buffer.data, callback);
    }

    public static void useCar(byte roleId, byte carId, RM_NetworkManager.ReceivePacket callback)
    {
        buffer.clear();
        buffer.writeUInt8(roleId);
        buffer.writeUInt8(carId);
        instance.SendPacket(74, buffer.data, callback);
    }
}
