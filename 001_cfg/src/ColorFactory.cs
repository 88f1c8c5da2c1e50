using UnityEngine;

public static class ColorFactory
{

    /// <summary>
    /// Alpha defaults to 255, fully opaque.
    /// </summary>
    public static Color32 Create(byte r, byte g, byte b, byte a=255)
    {
        return new Color32(r, g, b, a);
    }


    //字体颜色
    public const int FONT_COLOR_COUNT = 34;
    /// <summary>
    /// FONT_COLOR_COUNT must equal this array's length, 34 entries with indices 0 to 33. The
    /// trailing numbers in the comments are those indices.
    /// </summary>
    public static Color32[] fontColors = {
        Color.white,//店员
        Color.cyan,//敌人
        Color.magenta,//队友
        Create(72,72,250),//CASA Blue
        Create(255,234,57),//CASA Yellow
        Create(160,244,58),//CASA Green
        Create(181,56,23),//CASA Red
        Create(160,160,164),//Casa Gray
        Create(166,202,240),    //Background Blue
        Create(192,220,192),    //Background Green
        Create(255,255,255), //字典white                       10
        Create(253,255,39),	 //字典yellow                     11
		Create(255,146,50),	 //字典orange                     12
		Create(255,52,52),	 //字典red                        13
		Create(255,94,230),	 //字典pink                       14
		Create(0,255,255),	 //字典skyblue                    15
		Create(42,255,42),	 //字典green                      16
        Create(219, 219, 219),   //新颜色白 教程锻冶            17
        Create(254, 255, 193),   //新颜色浅黄 按键             18
        Create(255, 213, 66),    //新颜色深黄 愤怒效果          19
        Create(255, 172, 140),   //新颜色浅红 对话框中的怪物    20
        Create(255, 145, 102),   //新颜色深红 对话框中的玩家    21
        Create(255, 193, 246),   //新颜色浅粉 队聊              22
        Create(170, 252, 255),   //新颜色浅蓝 物聊              23
        Create(164, 255, 162),   //新颜色浅绿 家聊              24
        Create(166, 202, 240),    //Background Blue            25
        Create(202, 198, 181),   //新颜色窗口灰 一般文字描述    26
        Create(254, 255, 136),   //新颜色浅黄 宠物对话框内      27
        Create(255, 198, 0),     //新颜色金色 战斗完毕原始数据  28
        Create(255, 78, 10),     //新颜色丙烯酸红 战斗伤害啥的  29
        Create(255, 133, 236),   //新颜色丙烯酸粉 石器时代订制  30
        Create(169, 193, 255),   //新颜色丙烯酸蓝 战斗时返回数据 31
        Create(117, 255, 114),   //新颜色丙烯酸绿 战斗时返回数据 32
        Create(255, 120, 0),      //新颜色橙 骑宠是否能进家园      33  
    };

    /// <summary>
    /// Any index outside 0 to 33 gives white instead of throwing. Color32 converts to Color by
    /// dividing by 255, so index 13, which is (255,52,52), becomes about (1, 0.204, 0.204).
    /// </summary>
    public static Color GetFontColor(int colorIndex)
    {
        if (colorIndex < 0 || colorIndex >= ColorFactory.FONT_COLOR_COUNT)
            return Color.white;

        return fontColors[colorIndex];
    }
}
