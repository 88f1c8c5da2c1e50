// Game server stand-in: the character's titles and cosmetics — frames, skins, headgear, barrage
// frames, ride skins and halos, listed from the world's catalogue and worn from what the character owns.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class GameSession
    {
        /// <summary>The list request of each kind and the reply type the client's effects panel matches.</summary>
        private static readonly Dictionary<string, (string Kind, string Reply)> s_CosmeticLists = new Dictionary<string, (string, string)>
        {
            ["获取头像框数据"] = ("头像框", "发送头像框数据"),
            ["获取聊天框数据"] = ("聊天框", "发送聊天框数据"),
            ["获取称号框数据"] = ("称号框", "发送称号框数据"),
            ["获取皮肤数据"] = ("皮肤", "获取皮肤数据"),
            ["头饰列表"] = ("头饰", "发送头饰列表"),
            ["获取观战弹幕框"] = ("弹幕框", "发送观战弹幕列表"),
            ["骑宠皮肤列表"] = ("骑宠皮肤", "发送骑宠皮肤列表"),
            ["角色光环列表"] = ("光环", "发送角色光环列表"),
        };

        /// <summary>The wear (true) and take-off (false) requests of each kind.</summary>
        private static readonly Dictionary<string, (string Kind, bool Wear)> s_CosmeticUses = new Dictionary<string, (string, bool)>
        {
            ["使用头像框"] = ("头像框", true),
            ["使用聊天框"] = ("聊天框", true),
            ["使用称号框"] = ("称号框", true),
            ["装备皮肤"] = ("皮肤", true),
            ["卸下皮肤"] = ("皮肤", false),
            ["装备头饰"] = ("头饰", true),
            ["卸下头饰"] = ("头饰", false),
            ["使用观战弹幕框"] = ("弹幕框", true),
            ["卸下观战弹幕框"] = ("弹幕框", false),
            ["装备骑宠皮肤"] = ("骑宠皮肤", true),
            ["卸下骑宠皮肤"] = ("骑宠皮肤", false),
            ["装备角色光环"] = ("光环", true),
            ["卸下角色光环"] = ("光环", false),
        };

        /// <summary>The player field that shows what is worn of a kind (the barrage frame has none).</summary>
        private static readonly Dictionary<string, PROTO_PLAYER_TYPE> s_WornFields = new Dictionary<string, PROTO_PLAYER_TYPE>
        {
            ["头像框"] = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HEADID,
            ["聊天框"] = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_CHATID,
            ["称号框"] = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TITLEID,
            ["皮肤"] = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_SKINID,
            ["头饰"] = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_HEADDRESS,
            ["骑宠皮肤"] = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_RIDESKIN,
            ["光环"] = PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_ROLEHALO,
        };

        /// <summary>Id of the title whose text the character chooses.</summary>
        private const int CustomTitleId = 1000;

        private void RegisterCosmetics()
        {
            m_Handlers[LSSPROTO.LSSPROTO_TITLEEX_FUNC] = OnTitleEx;
            m_Handlers[LSSPROTO.LSSPROTO_FRAME_FUNC] = OnFrame;
        }

        /// <summary>What the character wears of a kind: the cosmetic's id, or 0.</summary>
        private static int Worn(Character c, string kind)
        {
            return c.Worn.TryGetValue(kind, out int id) ? id : 0;
        }

        /// <summary>The picture or animation of what the character wears of a kind, or 0 (headgear and halos are drawn by it).</summary>
        private int WornImage(Character c, string kind)
        {
            int id = Worn(c, kind);
            return m_World.Cosmetics.FirstOrDefault(x => x.Id == id && x.Kind == kind)?.Image ?? 0;
        }

        /// <summary>The cosmetics' ids worn, for the login push.</summary>
        private static readonly PROTO_PLAYER_TYPE[] s_WornTypes = s_WornFields.Values.ToArray();

        /// <summary>Titles: the list, showing one, hiding it, the custom title's text.</summary>
        private void OnTitleEx(byte[] data)
        {
            var msg = Proto_CS_TitleEx.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            switch (msg.Type)
            {
                case "使用称号":
                    if (c.Titles.All(t => t.Id != msg.Id))
                    {
                        SendNotice("未获得该称号");
                        return;
                    }
                    c.TitleUse = msg.Id;
                    SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TITLENAME);
                    break;
                case "关闭称号显示":
                    c.TitleUse = -1;
                    SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TITLENAME);
                    break;
                case "修改自定义称号":
                    Title custom = c.Titles.FirstOrDefault(t => t.Id == CustomTitleId);
                    string name = msg.Name.Trim();
                    if (custom == null)
                    {
                        SendNotice("未获得自定义称号");
                        return;
                    }
                    if (name.Length == 0 || name.Length > 6)
                    {
                        SendNotice("称号须为1到6个字");
                        return;
                    }
                    custom.Name = name;
                    if (c.TitleUse == CustomTitleId)
                    {
                        SendCharacter(c, PROTO_PLAYER_TYPE.PROTO_PLAYER_TYPE_TITLENAME);
                    }
                    break;
                case "获取称号数据":
                    break;
                default:
                    return;
            }
            var reply = new Proto_SC_TitleEx { Type = "发送称号数据", Use = c.TitleUse };
            foreach (Title t in c.Titles)
            {
                reply.Data.Add(new Proto_SC_TitleEx_Data { Id = t.Id, Name = t.Name, Describe = t.Describe, Obtain = t.Obtain });
            }
            Send(LSSPROTO.LSSPROTO_TITLEEX_FUNC, reply);
        }

        /// <summary>The title shown over the character.</summary>
        private static string TitleName(Character c)
        {
            return c.Titles.FirstOrDefault(t => t.Id == c.TitleUse)?.Name ?? "";
        }

        /// <summary>Frames and the other cosmetics: a kind's list, or wearing / taking off one (then the list again).</summary>
        private void OnFrame(byte[] data)
        {
            var msg = Proto_CS_Frame.Parser.ParseFrom(data);
            Character c = m_Role?.Character;
            if (c == null)
            {
                return;
            }
            if (s_CosmeticUses.TryGetValue(msg.Type, out (string Kind, bool Wear) use))
            {
                if (use.Wear && !c.Cosmetics.Contains(msg.Id))
                {
                    SendNotice("尚未拥有");
                    return;
                }
                if (use.Wear && m_World.Cosmetics.Any(x => x.Id == msg.Id && x.Kind == use.Kind))
                {
                    c.Worn[use.Kind] = msg.Id;
                }
                else if (!use.Wear)
                {
                    c.Worn.Remove(use.Kind);
                }
                else
                {
                    return;
                }
                if (s_WornFields.TryGetValue(use.Kind, out PROTO_PLAYER_TYPE field))
                {
                    SendCharacter(c, field);
                }
                if (use.Kind == "头饰" || use.Kind == "骑宠皮肤" || use.Kind == "光环")
                {
                    SendCharObj(true);
                }
                Send(LSSPROTO.LSSPROTO_FRAME_FUNC, CosmeticList(c, use.Kind, s_CosmeticLists.Values.First(l => l.Kind == use.Kind).Reply));
            }
            else if (s_CosmeticLists.TryGetValue(msg.Type, out (string Kind, string Reply) list))
            {
                Send(LSSPROTO.LSSPROTO_FRAME_FUNC, CosmeticList(c, list.Kind, list.Reply));
            }
        }

        /// <summary>Every cosmetic of the kind, owned or not, with what is worn.</summary>
        private Proto_SC_Frame CosmeticList(Character c, string kind, string type)
        {
            int worn = Worn(c, kind);
            var reply = new Proto_SC_Frame
            {
                Type = type,
                Usedata = new Proto_UseData { FaceFrame = Worn(c, "头像框"), TalkFrame = Worn(c, "聊天框"), TitleFrame = Worn(c, "称号框") },
                HeadUseIndex = worn > 0 ? worn : -1, BattleChatBoxUseIndex = worn, RideUseIndex = worn > 0 ? worn : -1,
                HaloUseIndex = worn > 0 ? worn : -1,
            };
            foreach (Cosmetic x in m_World.Cosmetics.Where(k => k.Kind == kind))
            {
                int owned = c.Cosmetics.Contains(x.Id) ? 1 : 0;
                switch (kind)
                {
                    case "皮肤":
                        var skin = new Proto_SkinData { Type = 1, Id = x.Id, Grano = x.Image, Flg = owned == 1, Source = x.Memo };
                        skin.ArrtList.AddRange(x.Attrs.Select(a => new Proto_AttrList { AttrType = a.Key, AttrValue = a.Value }));
                        reply.Skin.Add(skin);
                        break;
                    case "头饰":
                        reply.Heads.Add(new Proto_HeadGearData { Id = x.Id, Icon = x.Image, Name = x.Name, Status = owned, Grano = x.Image, Memo = x.Memo });
                        break;
                    case "弹幕框":
                        reply.Btchaboxs.Add(new Proto_BattleChatBoxFrame { Id = x.Id, Name = x.Name, Status = owned, Memo = x.Memo });
                        break;
                    case "骑宠皮肤":
                        reply.RideSkin.Add(new Proto_RideSkinData { Id = x.Id, Grano = x.Image, Status = owned, Memo = x.Memo });
                        break;
                    case "光环":
                        reply.RoleHalo.Add(new Proto_RoleHaloData { Id = x.Id, Icon = x.Image, Name = x.Name, Status = owned, Grano = x.Image, Memo = x.Memo });
                        break;
                    default:
                        reply.Data.Add(new Proto_FrameData { Id = x.Id, Image = x.Image, Name = x.Name, Flg = owned, Buff = x.Memo });
                        break;
                }
            }
            return reply;
        }
    }
}
