/*
 * One claim slot of the Physical tab. A claimed slot shows the finished sprite. Otherwise the
 * button is active only during the slot's daily window and greyed out at other times. A click
 * sends the claim request, unless the activity value has reached ActivityMAX, in which case a
 * message pops up instead.
 */
using UnityEngine;

public class physicalItem : MonoBehaviour
{
    public UILabel lblText;
    public UISprite sptFinish;
    public GameObject btnGet;

    private byte m_index;

    public void InitPhysical(int index)
    {
        m_index = (byte)index;
        if (Single<CAccountData>.Instance.GetBonusState(eRewardActivityType.eRAT_Physical, m_index))
        {
            IConManager.Instance.ChangeSpt("ChesButton", ref sptFinish);
            sptFinish.gameObject.SetActive(true);
            btnGet.gameObject.SetActive(false);
        }
        else
        {
            sptFinish.gameObject.SetActive(false);
            btnGet.gameObject.SetActive(true);
            // 255 marks a time outside the slot's window; 0 marks a time inside it.
            byte flag = 255;
            System.DateTime Today = new System.DateTime(GameGlobal.Now.Year,GameGlobal.Now.Month,GameGlobal.Now.Day, 0, 0, 0);
            // The windows are 12:00–14:00 for slot 0, 18:00–20:00 for slot 1 and 21:00–23:00 for
            // slot 2, with the start included and the end excluded. Any other index never opens.
            // For example, slot 0 is open at 13:59 and closed at 14:00.
            switch (m_index)
            {
                case 0:
                    if (GameGlobal.Now >= Today.AddHours(12) && GameGlobal.Now < Today.AddHours(14))
                    {
                        flag = 0;
                    }
                    break;
                case 1:
                    if (GameGlobal.Now >= Today.AddHours(18) && GameGlobal.Now < Today.AddHours(20))
                    {
                        flag = 0;
                    }
                    break;
                case 2:
                    if (GameGlobal.Now >= Today.AddHours(21) && GameGlobal.Now < Today.AddHours(23))
                    {
                        flag = 0;
                    }
                    break;
                default:
                    break;
            }
            // The window is checked only when InitPhysical runs, so the button does not change
            // state while the panel stays open.
            if (flag == 255)
            {
                ColorEffect.changeGrey(btnGet.GetComponent<UISprite>(), true);
                UIEventListener.Get(btnGet).onClick = null;
            }
            else
            {
                ColorEffect.changeGrey(btnGet.GetComponent<UISprite>(), false);
                UIEventListener.Get(btnGet).onClick = (GameObject go) =>
                {
                    if (Single<CAccountData>.Instance.m_usActivityValue >= GameGlobal.ActivityMAX)
                    {
                        Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
                        if (MessageWindow.Instance != null)
                        {
                            MessageWindow.Instance.PopupMessage(Language.Get("20074"));
                        }
                    }
                    else
                    {
                        LevelMusicManager.instance.PlayMusic(0, false, MusicTag.button);  
                        CMsgPacket packet = new CMsgPacket(eServerPrivate.MSG_CBM_REQ_ACTIVITY_EVENT_BONUS);
                        // The request carries no slot index.
                        packet.SendMsgToServer(true, 10f, null);
                    }
                 
                };
            }
        }
    }
    void OnDestroy()
    {
        // The click handler is removed before the button reference is dropped.
        UIEventListener.Get(btnGet).onClick = null;
        btnGet = null;
    }
}
