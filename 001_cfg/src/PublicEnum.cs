#pragma warning disable
#region ENUM
/// <summary>
/// Values must stay equal to the protobuf wire numbers named in OriginalName; renumbering breaks
/// messages.
/// </summary>
public enum BATTLE_COMMAND_TYPE
{
	/// <summary>
	/// プレイヤー
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_COMMAND_TYPE_PLAYER")]
	BATTLE_COMMAND_TYPE_PLAYER = 0,
	/// <summary>
	/// ペットと仲魔
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_COMMAND_TYPE_CHAR")]
	BATTLE_COMMAND_TYPE_CHAR = 1,
	/// <summary>
	/// プレイヤー、ペット
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_COMMAND_TYPE_STATUS")]
	BATTLE_COMMAND_TYPE_STATUS = 2,
	/// <summary>
	/// 戦闘から退出
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_COMMAND_TYPE_EXIT")]
	BATTLE_COMMAND_TYPE_EXIT = 3,
	/// <summary>
	/// 戦闘動作
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_COMMAND_TYPE_ACTION")]
	BATTLE_COMMAND_TYPE_ACTION = 4,
}

/// <summary>
/// Implicit values follow declaration order, so new events go at the end or every later value
/// shifts.
/// </summary>
public enum ACTIVITY_TYPE_EVENT
{
	/// <summary>
	/// 日常开启/刷新
	/// </summary>
	DAILY_EXPAND,
	/// <summary>
	/// 日常活动状态改变
	/// </summary>
	DAILY_ACTIVITY,
	/// <summary>
	/// 活动更新
	/// </summary>
	ACTIVITY,

	CHEST_MESSAGE_BRIGHT,//闪光宝箱
	CHEST_MESSAGE_CRYSTAL,//水晶宝箱

	MONSTER_BREED,//育兽屋信息更新
	CHEST_WAREHOUSE_DATA_REFRESH,//百宝齐全仓库数据刷新
	SHOW_CHEST_AWARDS,//显示宝箱奖励
	CHEST_SEVENDAY,//宝箱数据刷新
	LAYER_BOX,//层数宝箱刷新
	LAYER_BOX_AWARDS,//层数宝箱单次领取刷新

	EASTER_EGG,//彩蛋活动

	MONSTER_SACRIFICE,//凯西斯的魔法术书活动

	FRUITY_BOX,//水果系列宝箱活动

	SUPER_SELL_OPEN,//巨划算开启
	SUPER_SELL_MSG,//巨划算数据更新
	WORLD_BOSS, //全民BOSS更新

	SUPER_SELL_SINGLE_OPEN,//巨划算little开启
	SUPER_SELL_SINGLE_MSG,//巨划算littldata更新
	FIVE_BLESSING,//五福数据
	FIVE_BLESSING_STATE,// 五福阶段状态

	AUTO_OPEN_ACTIVITY,//主界面左侧的自动打开活动

	wholePeople,//全民狂欢
	MagicalRuins,//伽玛拿遗迹活动
	MagicalRuinsTime,//伽玛拿遗迹倒计时
	SpaceTravel,////星际探索记活动

	SpaceTravelState,//星际探索记活动
}

/**
 * \enum	BANK_TYPE
 *
 * \brief	对银行操作类型
 */
public enum BANK_TYPE
{
	/// <summary>
	/// 个人银行
	/// </summary>
	PERSONAL_BANK,
	/// <summary>
	/// 账号银行
	/// </summary>
	ACCOUNT_BANK,
	/// <summary>
	/// 家族银行
	/// </summary>
	FAMILY_BANK,
};

/// <summary>
/// Bit 31 makes DAMAGE_DOWN the sign bit of int, so its value is negative; compare with a mask
/// test, not greater-than.
/// </summary>
[System.Flags]
public enum BM_FLAG
{
    NORMAL = (1 << 0), //!< 通常
    CRITICAL = (1 << 1), //!< 会心
    GUARD = (1 << 2), //!< ガード
    AVOIDANCE = (1 << 3), //!< 回避
    COUNTER = (1 << 4), //!< カウンター
    DEATH = (1 << 5), //!< 死亡
    AKO1 = (1 << 6), //!< あ行（麻痺・睡眠・毒）
    STONE = (1 << 7), //!< 石化
    MIKAWASHI = (1 << 8), //!< 見かわし
    BODYGUARD = (1 << 9), //!< 身代わり
    SPECIAL_GUARD = (1 << 10), //!< 特防
    MAGIC_GUARD = (1 << 11), //!< 魔防
    CROSS_COUNTER = (1 << 12), //!< クロスカウンター
    REFLECTION_PHYSICS = (1 << 13), //!< 物理反射
    ABSORB_PHYSICS = (1 << 14), //!< 物理吸収
    INEFFECTIVE_PHYSICS = (1 << 15), //!< 物理無効
    REFLECTION_MAGIC = (1 << 16), //!< 魔法反射
    ABSORB_MAGIC = (1 << 17), //!< 魔法吸収
    INEFFECTIVE_MAGIC = (1 << 18), //!< 魔法無効
    SUCCESS = (1 << 19), //!< 成功
    WAKE_UP = (1 << 20), //!< 目覚め
    INJURY = (1 << 21), //!< 負傷
    WEAPON_DAMAGE = (1 << 22), //!< 武器ダメージ
    WEAPON_BROKEN = (1 << 23), //!< 武器破壊
    EQUIP_DAMAGE = (1 << 24), //!< 装備ダメージ
    EQUIP_BROKEN = (1 << 25), //!< 装備破損
    EQUIP_HURT = (1 << 26), //!< 負傷
    PET_EXDAGAGE = (1 << 27), //!< ペットへの余剰ダメージ
    REBIRTH_GUARD = (1 << 28), //!< 自分の子供に蘇生
    BARRIER = (1 << 29), // npc极限守护
    DAMAGE_UP = (1 << 30), // 伤害增强(怒涛的两拳)
    /// <summary>
    /// 1 &lt;&lt; 31 equals int.MinValue (-2147483648) because the underlying type is int.
    /// </summary>
    DAMAGE_DOWN = (1 << 31),// 伤害减免(炎舞)
}

/// <summary>
/// 战斗参数表
/// </summary>
public enum BATTLE_ACTION_TYPE
{
	/// <summary>
	/// しゃべる
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_TALK")]
	BATTLE_ACTION_TYPE_TALK = 0,
	/// <summary>
	/// 装备变更
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_EQUIP")]
	BATTLE_ACTION_TYPE_EQUIP = 1,
	/// <summary>
	/// 逃跑
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_ESCAPE")]
	BATTLE_ACTION_TYPE_ESCAPE = 2,
	/// <summary>
	/// 宠物交换
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_CHANGE_PET")]
	BATTLE_ACTION_TYPE_CHANGE_PET = 3,
	/// <summary>
	/// 全员逃跑
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_ESCAPE_ALL")]
	BATTLE_ACTION_TYPE_ESCAPE_ALL = 4,
	/// <summary>
	/// ダブル退避・召喚
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_COMBINED")]
	BATTLE_ACTION_TYPE_COMBINED = 5,
	/// <summary>
	/// ペット逃亡
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_ESCAPE_PET")]
	BATTLE_ACTION_TYPE_ESCAPE_PET = 6,
	/// <summary>
	/// なーのー
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_NONO")]
	BATTLE_ACTION_TYPE_NONO = 7,
	/// <summary>
	/// 位置変更
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_POS")]
	BATTLE_ACTION_TYPE_POS = 8,
	/// <summary>
	/// 防御
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_DEFENSE")]
	BATTLE_ACTION_TYPE_DEFENSE = 9,
	/// <summary>
	/// Like the other members, this value is fixed by the protobuf name and number.
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_USE_ITEM")]
	BATTLE_ACTION_TYPE_USE_ITEM = 10,
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_BUFF")]
	BATTLE_ACTION_TYPE_BUFF = 11,
	/// <summary>
	/// buff驱散
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_CANCEL_BUFF")]
	BATTLE_ACTION_TYPE_CANCEL_BUFF = 12,
	/// <summary>
	/// 普通攻击
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_ATTACK")]
	BATTLE_ACTION_TYPE_ATTACK = 13,
	/// <summary>
	/// 技能更新
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_SKILL_UPDATE")]
	BATTLE_ACTION_TYPE_SKILL_UPDATE = 14,
	/// <summary>
	/// 合身攻击
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_FAMILY_MONSTER")]
	BATTLE_ACTION_TYPE_FAMILY_MONSTER = 15,
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_EQUIP_BAD")]
	BATTLE_ACTION_TYPE_EQUIP_BAD = 16,
	/// <summary>
	/// 消耗战宝
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_CONSUME_FP")]
	BATTLE_ACTION_TYPE_CONSUME_FP = 17,
	/// <summary>
	/// 骑宠
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_RIDE")]
	BATTLE_ACTION_TYPE_RIDE = 18,
	/// <summary>
	/// 降低等次行动
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_SECOND_ACTION")]
	BATTLE_ACTION_TYPE_SECOND_ACTION = 19,
	/// <summary>
	/// 降低下次行动
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_POWER_DOWN1")]
	BATTLE_ACTION_TYPE_POWER_DOWN1 = 20,
	/// <summary>
	/// 降低下下次行动
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_POWER_DOWN2")]
	BATTLE_ACTION_TYPE_POWER_DOWN2 = 21,
	/// <summary>
	/// 变身
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_TRANSFORM")]
	BATTLE_ACTION_TYPE_TRANSFORM = 22,
	/// <summary>
	/// 恢复转换时间
	/// </summary>
	[Google.Protobuf.Reflection.OriginalName("BATTLE_ACTION_TYPE_TRANSFORM_TIME")]
	BATTLE_ACTION_TYPE_TRANSFORM_TIME = 23,
}

/// <summary>
/// 战斗类型事件
/// </summary>
public enum BATTLE_TYPE_EVENT
{
	/// <summary>
	/// 启动操作面板
	/// </summary>
	OPEN_PLAYER,
    /// <summary>
    /// PK and WATCH take implicit values 1 and 2 after OPEN_PLAYER, so inserting above them
    /// renumbers them.
    /// </summary>
    PK,
	WATCH,
	/// <summary>
	/// 战斗重连
	/// </summary>
	RECONNECT,
	/// <summary>
	/// 强制从战斗中退出
	/// </summary>
	FORCE_EXIT,
    AUTO_SKILL_ONE,
    AUTO_SKILL_TWO,
    //战斗倒计时
    COUNTDOWN,
	SWITCH_BATTLE,//战斗切换
	ROUND,
	SHOW_ROUND,
	WATCH_UI,
	BATTLE_RUN,
	SHOW_PLAYER_UI,
	SHOW_PET_UI,
	SHOW_AUTO_UI,
	AUTO_OPERATION,// 战斗自动操作
	AUTO_COUNTDOWN_UI,  // 战斗倒计时
	ESCAPE_UI,
	// 显示各角色技能
	SHOW_SKILL_PLAYER,
	SHOW_SKILL_PET,
	SHOW_SKILL_ITEM,

	ATTACK_OPERATION,// 攻击命令
	PLAYER_POS_OPERATION,// 改变命令
	PLAYER_ATTACK_OPERATION,// 攻击
	PLAYER_ESCAPE_OPERATION,// 逃跑
	PLAYER_GUARD_OPERATION,// 防御
	PLAYER_TECH_OPERATION,// 特技
	PLAYER_PET_BACK_OPERATION,// 回纳
	PLAYER_PET_OUT_OPERATION,// 召唤
	PLAYER_PET_TECH_OPERATION,// 宠物特技
	PLAYER_ITEM_OPERATION,// 物品使用

	SETTING_AUTO_SWITCH, //切换战斗设置界面
	SELECT_SKILL_CLOSE, //关闭所有二级选择菜单
	END_SELECT,//退出预选操作
	AUTO_CHANGE_ATTACK,//将普通攻击切成自动战斗

	REPLAY_NEXT_ACTION,//录像战斗下一步
	ACTION_WITHOUT_SELECT,// 战斗操作不需要选中
	ENTER_BATTEL,//进入战斗
	OUT_BATTEL,//结束战斗
	TIME_SCALE,//3.5新增倍数战斗
	REPLAY_UI,

	PLAYER_VARIANT_OPERATION,// 变身
}

/// <summary>
/// Only one event, value 0.
/// </summary>
public enum BATTLE_WATCH_TYPE_EVENT
{
	ONUPDATE_WATCH_BATTLE,
}

/// <summary>
/// NORMAL is 0, so HasFlag(NORMAL) is true for every value; test it with equality instead.
/// </summary>
[System.Flags]
public enum BC_FIELD_FLAG
{
	NORMAL = 0,
	EARTH = (1 << 0),
	WATER = (1 << 1),
	FIRE = (1 << 2),
	WIND = (1 << 3),
	SILENCE = (1 << 4),
	/// <summary>
	/// END is the bit after the last element, 1 &lt;&lt; 5 = 32.
	/// </summary>
	END = (1 << 5),
}

/// <summary>
/// Bits 21 to 23 and bit 29 are not given names.
/// </summary>
[System.Flags]
public enum BC_FLAG
{
	APPEAR = (1 << 0),
	DEATH = (1 << 1),
	PLAYER = (1 << 2),
	MON = (1 << 3),
	ABNORMAL_POISON = (1 << 4),
	ABNORMAL_SLEEP = (1 << 5),
	ABNORMAL_STONE = (1 << 6),
	ABNORMAL_INEBRIETY = (1 << 7),
	ABNORMAL_CONFUSION = (1 << 8),
	ABNORMAL_FORGET = (1 << 9),
	/// <summary>
	/// A leading underscore is required because an identifier cannot start with a digit.
	/// </summary>
	_2ACT = (1 << 10),
	REVERSE_TYPE = (1 << 11),
	DAMAGE_UP = (1 << 12),
	MORPH = (1 << 13),
	DEF_UP = (1 << 14),
	DEF_DOWN = (1 << 15),
	ATK_UP = (1 << 16),
	ATK_DOWN = (1 << 17),
	AGL_UP = (1 << 18),
	AGL_DOWN = (1 << 19),
	RCV_UP = (1 << 20),
	ATTR_EARTH = (1 << 24),
	ATTR_WATER = (1 << 25),
	ATTR_FIRE = (1 << 26),
	ATTR_WIND = (1 << 27),
	REBIRTH = (1 << 28),
	PERFECT_PET = (1 << 30),
}

public enum BattleActivityType
{
	None = 0,
	PVPSky = 1,
}

/// <summary>
/// Each menu member marks a hidden menu when set.
/// </summary>
[System.Flags]
public enum BP_FLAG
{
	// プレイヤーの奇襲フラグ
	PLAYER_SURPRISAL = (1 << 0),
	// エネミーの奇襲フラグ
	ENEMY_SURPRISAL = (1 << 1),
	// プレイヤーメニューの表示/非表示フラグ
	PLAYER_MENU_NON = (1 << 2),
	// ペットメニューの表示/非表示フラグ
	PET_MENU_NON = (1 << 3),
	// プレイヤーメニューの表示/非表示フラグ２
	PLAYER_MENU2_NON = (1 << 4),
	// ペット戦闘フラグ
	PET = (1 << 5),
	// 仲魔参加フラグ
	JOIN = (1 << 6),
	// 直接攻撃
	WEAPON_DIRECT = (1 << 7),
	// 弓攻撃
	WEAPON_BOW = (1 << 8),
	// ブーメラン攻撃
	WEAPON_BOOMERANG = (1 << 9),
	// ナイフ攻撃
	WEAPON_KNIFE = (1 << 10),
};

// 特別攻撃
public enum B_DANCE
{
	/// <summary>
	/// Values follow order from 0, so NONE is 14, not 0.
	/// </summary>
	POISON,
	SLEEP,
	STONE,
	INEBRIETY,
	CONFUSION,
	FORGET,
	POWER,
	POSITION,
	PET_RETURN,
	DEATH,
	STATUS_RECOVER,
	REVIVE,
	BOMB,
	SACRIFICE,
	NONE,
}

public enum BATTLE_COM
{
	/// <summary>
	/// Explicit anchors at 1000, 2000, 2500, 2600, 3000 and 3500 start numbered groups; members
	/// after each anchor count up from it, e.g. S_RENZOKU is 1001.
	/// </summary>
	NONE = 0,	// 指定無し
	// 仲間用
	GUARD = (1),		// 防御
	POSITION,					// 陣形変更
	EQUIP,						// 装備品変更
	ATTACK,						// 攻撃
	CAPTURE,						// 捕獲
	ESCAPE,						// 逃げる
	PETIN,						// 戦闘準備
	PETOUT,						// 戦闘
	ITEM,						// アイテム
	BOOMERANG,					// ブーメラン
	COMBO,						// 防御
	COMBOEND,					// ダミー
	WAIT,						// 待機
	ALLESCAPE,					// 全員逃走
	CALL,						// 容量を超えたコマンドとして使用
	P_RENZOKU,					// 連続攻撃
	P_PARAMETER,					// パラメータ特別攻撃
	P_SPIRACLESHOT,				// 霊撃
	P_EDGE,						// エッジ
	P_CHARGEATTACK,				// チャージアタック
	P_BUSTATTACK,				// 爆裂攻撃
	P_GUARDBREAK,				// ガードブレイク
	P_FORCECUT,					// フォースカット
	P_RANDOMSHOT,				// ランダムショット
	P_PANIC,						// パニック
	P_ASSASSIN,					// 暗殺
	RANBU,						// 乱舞
	ATTACKALL,					// 全体攻撃
	DETECTENEMY,					// 感知
	URGENTALLOWANCE,				// 緊急避難
	URGENTMEDIC,					// 緊急医療
	INDIRECTSTATUSATTACK,		// 間接態度の悪さ攻撃
	AXEBOMBER,					// 斧ボンバー
	ULTIMATEATTACK,				// 終極攻撃
	PICKPOCKET,					// スリ
	RCVUP,						// 回復力アップ
	PARRYING,					// パリング
	THROWITEM,					// 投擲
	PROVOCATION,					// 誘
	P_BODYGUARD,					// 気魔防 兵士ガード
	P_DODGE,						// 退避
	P_CROSSCOUNTER,				// 突き斬りカウンター
	P_SPECIALGARD,				// 特防
	P_MAGICGARD,					// 魔防
	P_HEAL,						// 治療
	P_MAGIC,						// 白魔専用の特殊攻撃（念）
	P_DORAIN,					// 自分の子供以外に持たせても攻撃や念
	P_STATUSCHANGE,				// 態度変化
	P_STATUSRECOVER,				// 状態回復
	P_REVIVE,					// 蘇生
	P_REFLECTION_PHYSICS,		// 物理反射効果
	P_ABSORB_PHYSICS,			// 物理吸収効果
	P_INEFFECTIVE_PHYSICS,		// 物理無効効果
	P_ABSORB_MAGIC,				// 魔法反射効果
	P_REFLECTION_MAGIC,			// 魔法吸収効果
	P_INEFFECTIVE_MAGIC,			// 魔法無効効果
	P_LP_RECOVERY,				// LP回復・吸収効果
	P_TREAT_TYPE,				// ケアタイプ
	P_REVERSE_TYPE,				// リバースタイプ
	P_CONSENTRATION,				// インソル
	P_DRESSAGE,					// ダビン
	P_RAISE,						// ライズ
	P_EXTORTION,					// おどし
	P_STEAL,						// 盗み
	P_POSITIONATTACK,			// 位置変更魔法
	P_DANCE,						// 舞いタイプ
	P_DEFUP,						// 防御アップ
	P_DEFDOWN,					// 防御ダウン
	P_ATKUP,						// 攻撃アップ
	P_ATKDOWN,					// 攻撃ダウン
	P_AGLUP,						// 機敏さアップ
	P_AGLDOWN,					// 機敏さダウン
	M_DEATH,						// デス
	M_STATUSATTACK,				// 毒牙
	M_BREAKATTACK,				// ブレイク攻撃
	M_GOLDATTACK,				// 金絡み攻撃
	M_ENERGYDRAIN,				// エネドレ
	M_BOMB,						// ボム
	M_SACRIFICE,					// 生け贄
	M_BLOODATTACK,				// 血導(おかある)
	M_SUMMON,					// 召喚(カリン)
	M_EARTHQUAKE,				// 地震(カリン)
	// 対象選択攻撃魔法戦闘指定
	SEKIBAN = 1000,				// 石化魔法
	S_RENZOKU,					// 連続攻撃
	S_GBREAK,					// 防＆魔防破壊魔法
	S_GUARDIAN_ATTACK,			// 加護魔法(攻撃)
	S_GUARDIAN_GUARD,			// 加護魔法(防御)
	S_CHARGE,					// チャージ
	S_MIGHTY,					// 威力増加魔法
	S_POWERBALANCE,				// 職業プラスマイナス技能
	S_STATUSCHANGE,				// 態度変更魔法
	S_EARTHROUND0,				// 縁結び魔法雄
	S_EARTHROUND1,				// 縁結び魔法雌
	S_LOSTESCAPE,				// 逃走余裕上昇魔法傘
	S_ABDUCT,					// 拉致り魔法
	S_STEAL,						// 盗み魔法天
	S_NOGUARD,					// 防御不可物理攻撃体
	S_CHARGE_OK,					// 3ラウンド目チャージ攻撃達人
	// ３ラウンド目戦闘指定
	JYUJYUTU = 2000,				// 呪縛魔法
	/// <summary>
	/// DELAYATTACK is 2500, so the members after it count 2501 to 2508; RIDER_BREAK is 2508, below
	/// M_ACIDRAIN at 2600.
	/// </summary>
	DELAYATTACK = 2500,			// 隙撃ち
	BILLIARD,					// 玉撃ち
	KNIGHTGUARD,					// ナイトガード
	FIRSTATTACK,					// 先制攻撃
	REST,						// 休息
	COPY,						// コピー
	RETRIBUTION,					// 報い
	RIDER,						// 宠物骑手技
	RIDER_BREAK,					// 宠物骑手技 破甲
	// モンスター専用攻撃指定
	M_ACIDRAIN = 2600,			// 酸性雨
	M_TORNADE,					// 旋風
	M_BARRIER,					// バリア
	// 対象選択復活魔法戦闘指定
	REBIRTH = 3000,				// 復活魔法
	// 戦闘不発
	GUILDMONSTER = 3500,			// ギルド
}

/*----戦闘中の対象取得----*/
[System.Flags]
public enum B_TARGET
{
	/// <summary>
	/// Bits are combined to describe a target set, e.g. IN_ENEMY | ALL is 32 | 512 = 544.
	/// </summary>
	WHO = (1 << 0),	   // 行動させた人
	IN_DEAD = (1 << 1),	   // 死んでいる敵
	IN_PET = (1 << 2),	   // ペット総称
	IN_ME = (1 << 3),	   // 自分
	IN_FRIEND = (1 << 4),	   // 味方陣営
	IN_ENEMY = (1 << 5),	   // 敵陣営
	SORO = (1 << 6),	   // 操られた場合
	CIRCUMFERENCE = (1 << 7),	   // 左右隣？
	SIDE = (1 << 8),	   // 左右
	ALL = (1 << 9),	   // 全体指示
	CHECK_WEAPON = (1 << 10),	   // 武器装備チェック
}

/// <summary>
/// 战斗类型
/// </summary>
public enum BATTLE_TYPE
{
	/// <summary>
	/// BATTLE_TYPE_END is a terminator and must stay last.
	/// </summary>
	NONE, //無し

	P_vs_E,//PLAYER VS 敵
	P_vs_P,//PLAYER VS PLAYER(PK)
	WATCH, //観戦
	ANCHORAGE_BATTLE,//停泊所モード
	BOSS_BATTLE,//BOTSバトル
	LASTBOSS_BATTLE,//いじめられたー
	DP_BATTLE,//対象選択式魔法使用バトル
	PVP_WATCH, //PVP観戦
	REPLAY_BATTLE, //录像战斗
	BATTLE_TYPE_END, //終了
}


/*****enum of struct****/
public enum CHAR_PARTS_PRIO
{
	/// <summary>
	/// Tells which priority rule decides drawing order.
	/// </summary>
	TYPE_CHAR = 0,	// 通常はキャラの優先順位により並び替え
	TYPE_PARTS = 1		// 初期装備ならギターを前面に持ってくる
}

public enum CharacterCategory
{
	/// <summary>
	/// NPC
	/// </summary>
	NPC,
	/// <summary>
	/// 道具
	/// </summary>
	Item,
	/// <summary>
	/// 钱
	/// </summary>
	Money,
	/// <summary>
	/// 用户创建NPC
	/// </summary>
	UserNPC,
	/// <summary>
	/// 注视
	/// </summary>
	LookAt,
	/// <summary>
	/// 组队允许
	/// </summary>
	PartyOK,
    /// <summary>
    /// 全部
    /// </summary>
    All
}

/*****name of struct****/

public static class CharacterDefine
{
	//  キャラクター数の最大値
	public const int MAX_CHARACTER = 5;
	//  キャラクター名の文字数（ヌル文字含む）
	public const int CHARACTER_NAME_LENGTH = 16;
	/// <summary>
	/// Half of the other name limits; the shown code gives no unit for it.
	/// </summary>
	public const int CHARACTER_FREE_NAME_LENGTH = 32;
	// ペットの最大数を5体に制限
	public const int MAX_PET = 5;
	//  仲間キャラクターの最大数（主人公含む）
	public const int MAX_PARTY_MEMBER = 5;
	// レベル上限値
	public const int MAX_LEVEL = 140;
	//  アクセサリーを除いたアイテムの数
	public const int PACK_ITEM_START_INDEX = 8;
	/// <summary>
	/// Counts item slots, including the 8 ahead of PACK_ITEM_START_INDEX, so the pack holds 68 - 8
	/// = 60.
	/// </summary>
	public const int MAX_ITEM_COUNT = 68;
	public const int ITEM_PROPERTY_COUNT = 22;
	public const int EQUIPMENT_COUNT = 8;

	//  キャラクターが持てる技能の数
	public const int PLAYER_SKILL_COUNT = 15;
	//  キャラクターがセット出来る技能の数（技能入れ替え時の受け取りバッファとして使用）
	public const int PLAYER_SKILL_SLOT_COUNT = 15;
	//  キャラクターのペットがもてる技能の数
	public const int PET_SKILL_COUNT = 10;
	//  キャラクターのペットがセット出来る技能の数（技能入れ替え時の受け取りバッファとして使用）
	public const int PET_SKILL_SLOT_COUNT = 15;

	// 道具欄は四分割
	public const int BACKPACK_ITEM_NUM_PER_PAGE = 20;

	// ペット預り所
	public const int PET_STROE_NUM = 20;
	/// <summary>
	/// Part of PET_STROE_NUM, which is 20.
	/// </summary>
	public const int PET_STROE_INITIAL_NUM = 5;
}

public enum CHAR_PET_BATTLE
{
	REST,	//  休んでいる 
	STANDBY,	//  出陣待機中
	FIGHT,	//  戦闘中
	FIELD,	//  待機中
	/// <summary>
	/// WALK is 16; it jumps past the implicit values 0 to 3.
	/// </summary>
	WALK = 16	//  追従中（ＦＳなど）（同じ７以上のペットが存在しない時）
}

public enum CHAT_PANEL_TYPE
{
	NORMAL,
	FRIEND,
	GMCHAT,
}

public enum CHAT_REDPOINT_TYPE
{
	/// <summary>
	/// 邮件
	/// </summary>
	MAIL,
	/// <summary>
	/// 好友申请
	/// </summary>
	FRIEND,
	/// <summary>
	/// 主聊天界面
	/// </summary>
	CHAT_MAIN
}

public enum CHAT_TYPE_EVENT
{
	NEWMESSAGE,// 新消息通知
	BATTLEMORESTATUS,// 活动中状态改变
	HISTORY_RECORDED,//聊天记录完成回调
	RUN,// 走路
	FRIEND_MESSAGE,// 好友消息
	SWITCH_CHANNEL,// 切换聊天页签
	NEW_FRIEND_MESSAGE,  // 好友申请消息
	REFRESH_FIREND_LIST,// 刷新好友列表
	JUMP_TO_FRIEND_MSG, // 跳转到好友私聊
	CHANNEL_FILTER_CHANGED,  // 频道过滤数据发生变化
	MAIL_MESSAGE,		// 收到邮件信息
	OPEN_MESSAGE,		// 局部聊天消息打开(和移动端)
	MINI_MESSAGE_RESIZE_START,//迷你聊天框改变大小开始
	MINI_MESSAGE_RESIZE_END,//迷你聊天框改变大小结束
	CHARACTER_SPEAK,//角色说话
	MESSAGE_MIN_ADD,//添加一条新消息（移动端）
	ATTACH,//清除所有UI上的附件(移动端)
	SPRINT_STATUS,//角色疾跑状态
	REFRESH_MAIL_ALL,//刷新聊天界面邮件数据
	REFRESH_MAIL_DELONE,//刷新聊天界面单份邮件信息
	REFRESH_MAIL_DELALL,//刷新聊天界面邮件数据

	SHOW_BATTLEWATCH_EMOJ_UI, //添加新表情按钮
	SHOW_BATTLEBULLET, //聊天栏弹幕
}

public enum CharacterEffectType
{
	Leader		,//队长
	Battle		,//战斗中
	Dual		,//二人转
	Injury		,//负伤
	Watch		,//观战中
	FamilyBadge	,//家族徽章
	NPCEvent	,//NPC事件
	TalkToNpc	,//对话NPC
	GuardEffect	,//守护之盾
	Mind,//气泡效果
	CountTime,//倒计时(表示刚刚被重置的玩家是谁)
	ChangeBody,
}

public enum CharacterEntityType
{
	/// <summary>
	/// Values are explicit and shared with other data; new types need unused numbers, and the 997
	/// to 1000 range is kept separate.
	/// </summary>
	None = 0,
	Player = 1,
	Enemy = 2,
	Pet = 3,
	Door = 4,
	Box = 5,
	Msg = 6,
	Warp = 7,
	Shop = 8,
	Healer = 9,
	Oldman = 10,
	RoomAdmin = 11,
	TownPeople = 12,
	Adm = 13,
	Temple = 14,
	StoryTeller = 15,
	OtherNpc = 16,
	Printpassman = 17,
    NpcEnemy = 18,
    Action = 19,
    Windowman = 20,
	WindowHealer = 21,
    Itemshop = 22,
    Stoneshop = 23,
    Warpman = 24,
    Event = 25,
    Mic = 26,
	Luckyman = 27,
	Bus = 28,
    Charm = 29,
    JobsMaster = 30,
	InjuryDoctor = 31,
	JudgeMan = 32,
	RepairMan = 33,
	StandEnemy = 34,
	BossBox = 35,
	Pilot = 36,			//飞空艇服务员
	MineMaster = 37,
	HouseMaster = 38,	//房屋卖手
    HouseWarp = 39,  //房屋内传送
    BillBoard = 40,   //通知栏公告
	TitleMan = 41,		//称号商人
	SpiritMan = 42,
	BrushMan = 43, //代刷商人
	TimeCard = 44, //点卡商人
    Disemployment = 45, //解职NPC
    EquipMan = 46,  //装备商人
    WindowHealer2 = 47,   //窗口治疗
	HouseWarp2 = 48, //房屋传送
	WatchEvent = 49, //宝箱观摩事件
	ItemCount = 50,		//统计npc
	Seplay = 51,		//语音径演出
	Watchex = 52,		//观战兑换
	ItemBox = 53, //道具宝箱
	FoodBox = 54, //料理宝箱
	Exchanger = 55,		//钞票兑换npc
    
    /// <summary>
    /// 56 is the last value in the continuous block starting at 0.
    /// </summary>
    LuaNpc = 56,

    PlayerNpc = 997,
	PlayerPetNpc = 998,
	Vender = 999,
    /// <summary>
    /// Num 1000 sits above every real type.
    /// </summary>
    Num = 1000,
}

/* 二进制按位与|或，|=,&=; */
[System.Flags]
public enum CharacterStatus
{
	/// <summary>
	/// Flags are set and cleared with |= and &amp;=~; bits 0 to 7 have one-letter names.
	/// </summary>
	CHR_STATUS_P = (1 << 0),
	CHR_STATUS_N = (1 << 1),
	CHR_STATUS_Q = (1 << 2),
	CHR_STATUS_S = (1 << 3),
	CHR_STATUS_D = (1 << 4),
	CHR_STATUS_C = (1 << 5),
	CHR_STATUS_W = (1 << 6), // 协力狀態 W->現在は二人転職中判定に使用中	原合用狀態 P、N、Q、S、D、C、H、W
	CHR_STATUS_H = (1 << 7), // ヘルプﾓｰﾄﾞﾌﾗｸﾞ
	CHR_STATUS_LEADER = (1 << 8), // パーティーリーダ
	CHR_STATUS_PARTY = (1 << 9), // パーティー中（タメ）
	CHR_STATUS_BATTLE = (1 << 10), // バトル中（タメ）
	CHR_STATUS_USE_MAGIC = (1 << 11), // スキルを使った直後（同時に相手に魔法をかける為）
	CHR_STATUS_HELP = (1 << 12),	// 家系判別用（self）
	CHR_STATUS_FUKIDASHI = (1 << 13), // 吹き出し
	CHR_STATUS_WATCH = (1 << 14), // 観戦中
    CHR_STATUS_TRADE = (1 << 15), // 交易中

    /// <summary>
    /// Bit 16; do not reuse bits 16 or 17 for new states.
    /// </summary>
    CHR_STATUS_ANGEL = (1 << 16), // 天使の誓約 id=118
	CHAR_STATUS_TEMP_LEAVE = (1 << 17),  //暂离中
}

public enum CharacterUse
{
	Free,
	Stay,
	View
}

/// <summary>
/// 坐标
/// </summary>
public struct Coordinate
{
	/// <summary>
	/// 图片顺序编号
	/// </summary>
	public uint AmineNo;
	/// <summary>
	/// 数据位置
	/// </summary>
	public int DataPosition;
	/// <summary>
	/// 动画帧数
	/// </summary>
	public short AnimeCount;
}

/// <summary>
/// 坐标信息
/// </summary>
public struct CoordinateInfo
{
	/// <summary>
	/// ビットマップ番号
	/// </summary>
	public uint BitmapNo;
	/// <summary>
	/// オフセットＸ座標
	/// </summary>
	public short OffsetX;
	/// <summary>
	/// オフセットＹ座標
	/// </summary>
	public short OffsetY;
}

/// <summary>
/// doseq表
/// </summary>
public enum CHAROBJ_TYPE
{
	/// <summary>
	/// 未使用
	/// </summary>
	OBJTYPE_NOUSE = 0,
	/// <summary>
	/// 生き物
	/// </summary>
	OBJTYPE_CHARA,
	/// <summary>
	/// 物品
	/// </summary>
	OBJTYPE_ITEM,
	/// <summary>
	/// 金
	/// </summary>
	OBJTYPE_GOLD,
	/// <summary>
	/// ワープポイント
	/// </summary>
	OBJTYPE_WARP,
	/// <summary>
	/// 船舶
	/// </summary>
	OBJTYPE_SHIP,
	/// <summary>
	/// 不明
	/// </summary>
	OBJTYPE_PIER,
	/// <summary>
	/// 總數
	/// </summary>
	OBJTYPE_NUM
};

/// <summary>
/// NONE is 0, so test it with equality.
/// </summary>
[System.Flags]
public enum EShowTile
{
	NONE		= 0,
	TITLE		= 1 << 0,
	BOX			= 1 << 1,
}
public enum EMapTileType
{
	MapTile = 0,
	Warp,
	BuildObj,
}
public enum EMapDatType
{
	None,
	AMAP_FLAG,
	BMAP_FLAG,
}

/// <summary>
/// Bit 5 is unused; All is ~0, so every bit is set, including bits not named here.
/// </summary>
[System.Flags]
public enum DataRefreshType
{
    None = 0,
    PlayerData = 1 << 0,
    ItemData = 1 << 1,
    PetData = 1 << 2,
    MagicData = 1 << 3,
    PartyInfo = 1 << 4,
    Currency = 1 << 6,
    PetSkill = 1 << 7,
    FS = 1 << 8,
    /// <summary>
    /// ~0 is -1 as an int.
    /// </summary>
    All = ~0,
}

/// <summary>
/// direction
/// </summary>
public enum Direction : byte
{
	/// <summary>
	/// 左上
	/// </summary>
	LeftUp = 0,
	/// <summary>
	/// 上
	/// </summary>
	Up = 1,
	/// <summary>
	/// 右上
	/// </summary>
	RightUp = 2,
	/// <summary>
	/// 右
	/// </summary>
	Right = 3,
	/// <summary>
	/// 右下
	/// </summary>
	RightDown = 4,
	/// <summary>
	/// 下
	/// </summary>
	Down = 5,
	/// <summary>
	/// 左下
	/// </summary>
	LeftDown = 6,
	/// <summary>
	/// 左
	/// </summary>
	Left = 7,
}

/// <summary>
/// Values are explicit, so order in the source does not matter.
/// </summary>
public enum EAttachType
{
	Root = 0,
	CharacterRoot = 1,
	Middle = 2,
	Head = 3,
}


/// <summary>
/// Draw order for character parts follows this listing.
/// </summary>
enum ECharacterLayer
{
	Character,
	Ride,
	Accessory,
	Halo
}
//方向
enum ECharacterLayerDirection
{
	/// <summary>
	/// Sign of the value gives the side: -1 is behind, 1 is in front.
	/// </summary>
	Back = -1,
	Front = 1
}


/// <summary>
/// Each pause state comes right after its running state.
/// </summary>
public enum EInnerUpdateState
{
	/// <summary>
	/// 等待下载
	/// </summary>
	WaitDownLoad,
	/// <summary>
	/// 下载中
	/// </summary>
	DownLoading,
	/// <summary>
	/// 下载暂停
	/// </summary>
	PauseDownLoading,

	/// <summary>
	/// 解压中
	/// </summary>
	Decompressing,
	/// <summary>
	/// 解压暂停
	/// </summary>
	PauseDecompressing,

	/// <summary>
	/// 校验中
	/// </summary>
	AssetVerifing,
	/// <summary>
	/// 校验暂停
	/// </summary>
	PauseAssetVerifing,
	/// <summary>
	/// 完成
	/// </summary>
	Complete,
	/// <summary>
	/// 异常
	/// </summary>
	Exception
}

/// <summary>
/// Values 0 to 2 in order.
/// </summary>
public enum ENRER_GAME_TYPE
{
	SWITCH_GAME,//切换游戏
	FRONT,//进入前台
	BACK,//回到后台
}


/// <summary>
/// Ids look like nested groups: the top group is a multiple of 10000, subgroups add 100s, and the
/// last digits number entries, e.g. List_Partner0 is 270000 + 101.
/// </summary>
public enum ERedDot
{
	Stall_Main = 110000,
    Stall_Second = 110100,

    Role = 120000,
	Panter = 270000,
    List_Partner0 = 270101,
    List_Partner1 = 270102,
    List_Partner2 = 270103,
    List_Partner3 = 270104,
    List_Partner4 = 270105,
    List_Partner5 = 270106,
    List_Partner6 = 270107,
    List_Partner7 = 270108,
    List_Partner8 = 270109,
    List_Partner9 = 270110,
    /// <summary>
    /// Ids must be unique; the order in the source does not matter.
    /// </summary>
    AutoBattle = 230000,
	Friend	= 290000,
	Friend_TempMessage = 290100,
	Friend_Channel_Group = 290101,
	Friend_Add = 290200,
	Friend_Add_Group = 290201,

	Mail	= 300000,
	Mail_Group = 300100,
	/// <summary>
	/// 活动
	/// </summary>
	Activity = 310000,
	Activity_Group = 310100,
    Family = 180000,
    Family_Group = 180100,
    /// <summary>
    /// 福利
    /// </summary>
    Welfare = 320000,
	/// <summary>
	/// 签到福利
	/// </summary>
	Welfare_SignIn = 320100,
	Welfare_SignIn_Group = 320101,

	Welfare_Level = 320200,
	Welfare_Level_Group = 320201,

	Welfare_DailyDeal = 320300,
	Welfare_DailyDeal_Group = 320301,

	Welfare_LaiJiKa = 320400,
	Welfare_LaiJiKa_Group = 320401,

	Welfare_Mobilization = 320500,
	Welfare_Mobilization_Group = 320501,

	Welfare_Rankings = 320600,  //排行榜
	Welfare_Rankings_Group = 320601,  //排行榜组

	FirstRecharge = 320700, //首次充值礼包组
	FirstRecharge_Group = 320701, //首次充值礼包组

    // 常驻活动
    Permanent = 330000,//常驻
    Permanent_Group = 330100,

	/// <summary>
	/// Shares the 3208xx range with the Welfare block although it is listed after Permanent.
	/// </summary>
	PrivilegeView = 320800, //特权查看组
	PrivilegeView_Group = 320801, //特权查看组

	RotaryTable = 320900, //转盘
	RotaryTable_Group = 320901, //转盘组

	ShareFriend = 321000, //分享给好友
	ShareFriend_Group = 321001, //分享给好友组

	Welfare_Continuous = 321100, //连续兑换
	Welfare_Continuous_Group = 321101, //连续兑换

	Welfare_Recharge = 321200, //充值
	Welfare_Recharge_Group = 321201, //充值 

	Welfare_SevenDayLogin = 321300, //七天连续登录
	Welfare_SevenDayLogin_Group = 321301, //七天连续登录 

	Welfare_EachdayLimitBuy = 321400, //每日限购 
	Welfare_EachdayLimitBuy_Group = 321401, //每日限购  

	Welfare_SacredDragon = 321500, //灵龙
	Welfare_SacredDragon_Group = 321501, //灵龙

	/// <summary>
	/// Stands alone in the 36xxxx range.
	/// </summary>
	RedBag  = 360000, //年兽红包
}

public enum ESimpleAnimatorType
{
	CharacterAnimator,
	EffectAnimator
}

public enum ERenderSysMode
{
	None,
	SpriteRenderer,
	Image
}

public enum APPLY_TYPE
{
	TRADE = 0, //通过交易申请加好友 
	
	TEAM_APPLY, //通过申请入队加好友 
	
	TEAM_INVITE, //通过邀请入队加好友 
	
	FRIEND, //通过好友申请加好友
}

public enum ACTIVITY_OPEN_TYPE
{
	normal,
	pvpSky,
	wholePeople,
}

/// <summary>
/// 自動対戦ターゲット変更モード
/// </summary>
public enum AutoSelectMode
{
	/// <summary>
	/// ターゲットlきく
	/// </summary>
	Default = 0,
	/// <summary>
	/// LPが低い
	/// </summary>
	LowHP,
	/// <summary>
	/// 死
	/// </summary>
	Death,
	/// <summary>
	/// 随机
	/// </summary>
	Random,
}

public enum BATTLE_SKILL_OPERATION
{
	PLAYER,
    PET,
    AUTO_ONE,
    AUTO_TWO,
}

#endregion
