/*
 * Carries one server window message for the UI: the message and window types, text, sequence and
 * object indices, NPC details, extension bytes, a UID and up to ten buttons. Both Set overloads
 * fill an instance in place. Each resets all ten button slots, then parses a pipe-separated
 * value|name string into them in order.
 */
using Google.Protobuf;

public class UI_WMDataBundle
{
    public LSSPROTO msgType;
    public WindowsMessageType windowType;
    public int windowNum;
    public int seqno;
    public int objindex;
    public string data;
    public buttonString[] buttonData;
    public int buttonNum;
    public string npcName;    //npc名字
    public int npcAniID;//npc图片id
    public ByteString Extensions;
    public string m_Uid;

    public UI_WMDataBundle()
    {
        // The ten slot objects are created once and reused by every Set.
        this.buttonData = new buttonString[10];
        for(int i=0; i<10; i++)
        {
            this.buttonData[i] = new buttonString();
        }
    }

    /// <summary>
    /// Copies the scalar fields, the NPC fields, Extensions and the UID only. windowNum and
    /// buttonNum stay 0 and buttonData stays null.
    /// </summary>
    public UI_WMDataBundle(UI_WMDataBundle uiwmb)
    {
        msgType = uiwmb.msgType;
        windowType = uiwmb.windowType;
        seqno = uiwmb.seqno;
        objindex = uiwmb.objindex;
        data = uiwmb.data;
        this.npcName = uiwmb.npcName;
        this.npcAniID = uiwmb.npcAniID;
        this.Extensions = uiwmb.Extensions;
        m_Uid = uiwmb.m_Uid;
    }

    public void Set(LSSPROTO msgType, WindowsMessageType windowType, string data, string buttonType, int seqno, int objindex,string uid,string name = "", int aniID = 0,ByteString _Extensions = null)
    {
        this.msgType = msgType;
        this.windowType = windowType;
        this.data = data;
        this.seqno = seqno;
        this.objindex = objindex;
        this.npcName = name;
        this.npcAniID = aniID;
        this.Extensions = _Extensions;
        this.m_Uid = uid;

        // Every slot is reset so that buttons from an earlier Set do not linger.
        for(int i=0; i<10; i++)
        {
            this.buttonData[i].value = -1;
            this.buttonData[i].name = "";
        }

        if (buttonType != "")
        {
            // "1|Yes|2|No" fills slot 0 with (1,Yes) and slot 1 with (2,No). An odd trailing piece
            // is ignored, a non-numeric value makes int.Parse throw, more than ten pairs overrun
            // the array, and buttonNum is not set.
            string[] s = buttonType.Split('|');
            int num = s.Length / 2;
            for (int i = 0; i < num; i++)
            {
                this.buttonData[i].value = int.Parse(s[i * 2]);
                this.buttonData[i].name = s[i * 2 + 1];
            }
        }
    }

    /// <summary>
    /// Unlike the other overload, this one sets windowNum but leaves the NPC fields and Extensions
    /// as they were.
    /// </summary>
    public void Set(LSSPROTO msgType, WindowsMessageType windowType,int _windowNum,string data, string buttonType, int seqno, int objindex,string uid)
    {
        this.msgType = msgType;
        this.windowType = windowType;
        this.windowNum = _windowNum;
        this.data = data;
        this.seqno = seqno;
        this.objindex = objindex;
        this.m_Uid = uid;

        for (int i = 0; i < 10; i++)
        {
            this.buttonData[i].value = -1;
            this.buttonData[i].name = "";
        }

        if (buttonType != "")
        {
            string[] s = buttonType.Split('|');
            int num = s.Length / 2;
            for (int i = 0; i < num; i++)
            {
                this.buttonData[i].value = int.Parse(s[i * 2]);
                this.buttonData[i].name = s[i * 2 + 1];
            }
        }
    }

    public class buttonString
    {
        public int value;
        public string name;
    }
}
