/*
 * Scrolls a broadcast message right to left across a mask, repeating it talkCount times.
 * InitTextMove writes the text, prefixed with the talker when there is one, into a Text and/or a
 * LinkImageText. If both are given, the LinkImageText is the one moved. The text starts just past
 * the mask's right edge, and Update then steps it left at speed units per second. When it has
 * fully left on the left side it restarts at the right, and after the last pass StopMove clears
 * isMove and invokes the completion callback.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;

public class TextMove : MonoBehaviour
{
    public float speed = 50;//速度
    private RectTransform maskRec;//遮罩框
    private RectTransform showMsgTxtrec;//文字信息框
    private Transform showMsgTxtTran;//文字信息位置
    private float localX;
    private float localY;
    private float localZ;
    private float txtWidth;
    private int msgCount = 3;
    private int nowCount = 0;
    private bool isMove = false;
    private Action moveOverCallBack;

    public void InitTextMove(BroadcastMsg broadcastMsg, RectTransform _maskRec,Action _moveOverCallBack, LinkImageText linkImageText = null, Text _showMsgTxt = null)
    {
        isMove = true;
        nowCount = 0;
        msgCount = broadcastMsg.talkCount;
        maskRec = _maskRec;
        // At least one text target must be passed, as the position reads below need the chosen
        // transform.
        if (_showMsgTxt)
        {
            if (string.IsNullOrEmpty(broadcastMsg.talker))
                _showMsgTxt.text = broadcastMsg.talkmsg;
            else
                _showMsgTxt.text = broadcastMsg.talker + "：" + broadcastMsg.talkmsg;
            showMsgTxtrec = _showMsgTxt.transform.GetComponent<RectTransform>();
            showMsgTxtTran = _showMsgTxt.transform;
        }
        if (linkImageText)
        {
            if (string.IsNullOrEmpty(broadcastMsg.talker))
                linkImageText.text = broadcastMsg.talkmsg;
            else
                linkImageText.text = broadcastMsg.talker + "：" + broadcastMsg.talkmsg;
            showMsgTxtrec = linkImageText.transform.GetComponent<RectTransform>();
            showMsgTxtTran = linkImageText.transform;
        }
        moveOverCallBack = _moveOverCallBack;
        // Movement is stepped once per frame from Update while isMove is set.
        localY = showMsgTxtTran.localPosition.y;
        localZ = showMsgTxtTran.localPosition.z;
        // Starting 20 units past the mask's width keeps the text out of view for its first frame.
        showMsgTxtrec.anchoredPosition = new Vector2(maskRec.rect.width + 20, 0);
    }

    void StarMove()
    {
        TxtMove();
    }

    private void Update()
    {
        StarMove();
    }

    public void StopMove()
    {
        CancelInvoke("StarMove");
        isMove = false;
        moveOverCallBack?.Invoke();
    }

    private void TxtMove()
    {
        // A speed of 0 holds the text in place without ending the broadcast.
        if (speed != 0 && isMove)
        {
            txtWidth = showMsgTxtrec.rect.width;
            // Example with talkCount 3: the first two full passes send the text back to the right,
            // and the third calls StopMove; a talkCount of 0 or 1 stops after one pass.
            if (showMsgTxtrec.anchoredPosition.x < -txtWidth)
            {
                nowCount++;
                if (nowCount >= msgCount)
                {
                    StopMove();
                    return;
                }
                else
                {
                    showMsgTxtrec.anchoredPosition = new Vector2(maskRec.rect.width + 20, 0);
                }
               
            }
            // Movement changes only local x and keeps the y and z saved at init, while the bounds
            // check uses anchoredPosition; at speed 50 and 60 fps each frame moves about 0.83
            // units.
            localX = showMsgTxtTran.localPosition.x - speed * Time.deltaTime;
            showMsgTxtTran.localPosition = new Vector3(localX, localY, localZ);
        }
    }

   
}
