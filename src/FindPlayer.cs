/*
 * Match-search panel. Enabling it sends a 1v1 battle request and starts a 15-second countdown,
 * which is shown in _waitTimeLabel. Pressing cancel, or letting the countdown end, sends the
 * cancel request, asks again for ranks 1 to 10 and hides the panel. On timeout, a message also
 * reports the compensation points if they are above zero. Disabling broadcasts "DeleteItem", so
 * AbattoirWindow drops its rank rows and resets paging.
 */
using UnityEngine;
using System.Collections;

public class FindPlayer : MonoBehaviour
{

    public GameObject CancelBtn;
    public UILabel _waitTimeLabel;

    private bool _isCancel;
    private uint _scroce;

    public  float _forgeTime = 3.0f;
    private CCalculagraph _waitTime = new CCalculagraph(false);
    void Start()
    {
        UIEventListener.Get(CancelBtn).onClick =delegate(GameObject go)
        {
            CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CANCEL_BATTLE_1V1);
            msg.SendMsgToServer(false, 1000f);
            CMsgPacket msg1 = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_PVP_RANKLIST);
            msg1.SetMsgExtra(9);
            msg1.PushU32(1);
            msg1.PushU32(10);
            msg1.SendMsgToServer();
            gameObject.SetActive(false);
        };
    }
    void OnEnable()
    {
        CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_BATTLE_1V1);
        msg.SendMsgToServer(false, 1000f);
        _waitTime.SetTime(15f);
        if (Single<GameConfig>.Instance.m_CAbattoirInfoData == null)
        {
           return;
        }
        // The points are read after the request is sent, so a missing config still lets the search
        // run, and _scroce keeps its previous value, which starts at 0.
        _scroce = Single<GameConfig>.Instance.m_CAbattoirInfoData.CompensationPoints;
    }
    void OnDisable()
    {
        EventManage.Instance.NotfyUI("DeleteItem");
    }
    IEnumerator TryMatePlayer()
    {
        while (_forgeTime <= 0)
        {
            _forgeTime -= Time.deltaTime;
            yield return 0;
        }
        _forgeTime = 3.0f;
    }
    void Update()
    {
        if (_waitTime != null)
        {
            // Once RUN goes false, the countdown is treated as finished, and the timeout branch
            // runs every frame until the panel is hidden.
            if (_waitTime.RUN)
            {
                // The label is rewritten only on frames where Update returns true.
                if (_waitTime.Update())
                {
                    _waitTimeLabel.text = Language.Get(15025)+_waitTime.FormatTimeS();
                }
            }
            else
            {
                CMsgPacket msg = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_CANCEL_BATTLE_1V1);
                msg.SendMsgToServer(false, 1000f);

                CMsgPacket msg1 = new CMsgPacket(eServerPrivate.MSG_CBMR_REQ_PVP_RANKLIST);
                msg1.SetMsgExtra(9);
                msg1.PushU32(1);
                msg1.PushU32(10);
                msg1.SendMsgToServer();
                // Zero compensation points produce no message.
                if (_scroce>0)
                {
                    MGUtility.Message(string.Format(Language.Get(15026), _scroce));
                }
                gameObject.SetActive(false);
            }
        }

    }
}
