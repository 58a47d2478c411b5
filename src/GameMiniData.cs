/*
 * Fixed string key names for SDK account, server, role, payment and account-option data, with no
 * behaviour of their own.
 */
using System;
using UnityEngine;

public class GameMiniData
{
	public GameMiniData ()
	{
	}

	/// <summary>
	/// Every value up to EXCHANGE_GIFT_CODE starts with Game_, and only the test, SDK-tag and
	/// nickname keys differ. The fields are static but not readonly, so a reassignment anywhere
	/// changes the key for every later reader.
	/// </summary>
	public static String SDK_UID = "Game_Sdk_Uid";//Sdk的用户名
	public static String GAME_UID = "Game_Used_Uid";//每个sdk下的UID(玩家ID)
	public static String SERVER_ID = "Game_Server_Id";//服务器ID
	public static String SERVER_NAME = "Game_Server_Name";//服务器名
	public static String ROLE_NAME = "Game_Role_Name";//玩家名称
	public static String ROLE_LEVEL = "Game_Role_Level";//等级
	public static String ROLE_JOB = "Game_Role_Job";//职业
	public static String ROLE_SEX = "Game_Role_Sex";//性别（男，女）
	public static String ROLE_GUILD_NAME = "Game_Role_Guild_Name";//公会名称
	public static String ROLE_VIP_LEVEL = "Game_Role_Vip_Level";//vip等级
	public static String ROLE_GAME_MONEY = "Game_Role_Money";//元宝数
	public static String ROLE_ID = "Game_Role_Id";//角色ID
	public static String ROLE_CREATE_TIME = "Game_Role_Create_Time";//角色创建时间
	public static String ROLE_PREVIOUS_LEVEL_TIME = "Game_Role_Previous_Level_Time";//上一等级时间（yyyy-mm-dd hh:mm:ss@time）
	public static String ROLE_IS_CHILD = "Game_Role_Is_Child";//是否未成年
	//支付的回调中：
	public static String CHARGE_CPID = "Game_Charge_Cpid";//sdk支付cp下单时候生成的订单号
	public static String CHARGE_MONEY = "Game_Charge_Money";//充值人民币金额			
	public static String CHARGE_COINNUM = "Game_Charge_CoinNum";//充值虚拟币数量
	public static String GAME_CHARGE_COINTYPE = "Game_Charge_CoinType";//充值虚拟币类型
	public static String CHARGE_EXTRA_INFO = "Game_Charge_Extra_Info";//核外信息回传
	public static String SWITCH_ACCOUNT_OPTION = "Game_Switch_Account_Option";//账户设置项（游戏社区，实名验证，切换账户）
	public static String EXCHANGE_GIFT_CODE = "Game_Exchange_Gift_Code";//兑换的礼品码（兑换码）
	/// <summary>
	/// Its value is CHARGE_COINNUM's with Test_ in front, so the two keys stay distinct.
	/// </summary>
	public static String TEST_CHARGE_COINNUM = "Test_Game_Charge_CoinNum";//充值虚拟货币的数量
	public static String GET_SDK_TAG = "Sdk";//XGPlugin获取SDK的标识
	public static String ACCOUNT_NICK_NAME = "Account_Nick_Name";//账户的nickname名称
}
