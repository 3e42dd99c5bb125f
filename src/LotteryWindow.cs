/*
 * Runs the card-flip reward screen. Awake checks that the server reward list is not empty, records
 * the cards' resting x positions and the number of draws. It then calls InitUI, which lights
 * earned stars, fills the four cards face up from the local random reward table and slides them
 * in. Each AwardCard click is forwarded with its index, and each pick reveals the next server
 * reward on that card and flips it. When the last flip finishes, the unpicked cards flip too and
 * the home button appears. Tweens report back to this object by method name and are removed when
 * done.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class AwardCard : MonoBehaviour
{
    public UISprite backgroundSpirte;
    public GameObject backCardBar;
    public UISprite AwardCardIConSpirte;
    public UISprite AwardCardQualitySprite;
    public UILabel AwardCardLabel;
    /// <summary>
    /// Position of this card in LotteryWindow's card array, set by InitUI and passed back on click.
    /// </summary>
    public int index;

    /// <summary>
    /// Sets the award card I con.
    /// </summary>
    /// <param name="spriteName">Sprite name.</param>
    /// <param name="btQuality">Bt quality.</param>
    public void SetAwardCardICon(string spriteName, byte btQuality)
    {
        AwardCardIConSpirte.atlas = IConManager.Instance.ItemAtlas;
        AwardCardIConSpirte.spriteName = spriteName;
        AwardCardQualitySprite.spriteName = "quality" + btQuality;
    }
    /// <summary>
    /// Sets the name of the award card.
    /// 翻牌名字
    /// </summary>
    /// <param name="text">Text.</param>
    public void SetAwardCardName(string text)
    {
        AwardCardLabel.gameObject.SetActive(true);
        AwardCardLabel.text = text;
    }

    public void changeAwardCard(int width, int height)
    {
    }

    /// <summary>
    /// Raises the click event.
    /// </summary>
    private void OnClick()
    {
        // Clicks that arrive while no window exists, or after its OnDestroy cleared Instance, are
        // ignored.
        if (LotteryWindow.Instance != null)
        {
            LotteryWindow.Instance.OnSelectAwardCardEvent(this, index);
        }
    }

    private void ClearReference()
    {
        AwardCardIConSpirte = null;
        AwardCardLabel = null;
    }

    private void OnDestroy() { ClearReference(); }
}

public class LotteryWindow : MonoBehaviour
{

    public static LotteryWindow Instance { get; private set; }

    public AwardCard[] AwardCardItemArray = new AwardCard[4];
    public GameObject[] starObjArray = new GameObject[3];
    public Transform targetStartTransform;
    public UILabel extractCountLabel;
    private List<float> tmpPos = new List<float>(4);
    public int extractCount;
    public GameObject GoHomeButton;
    private List<int> SelectIndexList;
    private int extractIndex = 0;
    private bool flag = false;
    private bool isPlay = true;

    void Awake()
    {
        if (WinWindow.Instance != null)
        {
            WinWindow.Instance.gameObject.SetActive(false);
        }

        Instance = this;
        UIEventListener.Get(GoHomeButton).onClick = OnGoHome_ButtonEvent;
        // With no server rewards, Awake stops before InitUI, so the cards are never laid out.
        if (Single<CUIManager>.Instance.RewardArray == null || Single<CUIManager>.Instance.RewardArray.Count == 0)
        {
            Debug.LogError(" Reward List  is Null ");
            return;
        }
        for (int i = 0; i < AwardCardItemArray.Length; i++)
        {
            // Resting x positions are captured before InitUI moves the cards off to x 1400, and
            // the slide-in tweens return the cards to these values.
            tmpPos.Add(AwardCardItemArray[i].transform.localPosition.x);
        }
        extractCount = Single<CUIManager>.Instance.RewardArray.Count;
        extractCountLabel.text = Language.Get("20047") + extractCount;
        SelectIndexList = new List<int>(extractCount);

        InitUI();
    }

    /// <summary>
    /// 初始化翻牌界面
    /// </summary>
    public void InitUI()
    {

        for (int i = 0; i < starObjArray.Length; i++)
        {
            // Star i is lit when bit i of the evaluation value is on; stars already active stay
            // active.
            if (GameGlobal.BitIsOn(Single<CUIManager>.Instance.uiEvaluate, (ushort)i))
            {
                starObjArray[i].SetActive(true);
            }
        }

        // Entry 0 of LocalRewardArray is a key into the random reward table, and each later entry
        // is an index into that reward's list, shown on card i-1. The array can therefore hold at
        // most one more entry than there are cards.
        if (Single<GameConfig>.Instance.m_RandRewardDic.ContainsKey(Single<CUIManager>.Instance.LocalRewardArray[0]))
        {
            int i = 0;
            SRandReward packetInfo = Single<GameConfig>.Instance.m_RandRewardDic[Single<CUIManager>.Instance.LocalRewardArray[0]];

            for (i = 1; i < Single<CUIManager>.Instance.LocalRewardArray.Length; i++)
            {
                CItem itemConfig = Single<GameConfig>.Instance.GetItemInfo(packetInfo.RandRewardList[Single<CUIManager>.Instance.LocalRewardArray[i]].usItemId);
                if (itemConfig == null)
                {
                    Debug.LogError(" Local AwardCard Error  Item not find Id: " + packetInfo.RandRewardList[Single<CUIManager>.Instance.LocalRewardArray[i]].usItemId);
                    return;
                }
                AwardCardItemArray[i-1].transform.localPosition = new Vector3(1400, -80, 0);
                AwardCardItemArray[i-1].index = i - 1;
                AwardCardItemArray[i-1].SetAwardCardICon(itemConfig.PictureName, itemConfig.btQuality);
                // The preview always reads x 1; the real count appears only when a card is picked.
                AwardCardItemArray[i-1].SetAwardCardName(StringX.GetStringX(itemConfig.sName) + " x " + 1);
                tmpPos.Add(AwardCardItemArray[i-1].transform.localPosition.x);
            }
            Vector3 newPos = Vector3.zero;
            for (i = 0; i < AwardCardItemArray.Length; i++)
            {
                AwardCardItemArray[i].gameObject.SetActive(true);
                newPos = new Vector3(tmpPos[i], -80, 0);
                // Slide durations step up by card, from 0.5 s for card 0 to 0.8 s for card 3, so
                // the cards arrive one after another.
                OnCreateAwardCardEffects(AwardCardItemArray[i].gameObject, AwardCardItemArray[i].transform.localPosition, newPos, 0.5f + i*0.1f);
            }


        }
        else
        {
            Debug.LogError(" RandPacket Data Load Error Id " + Single<CUIManager>.Instance.LocalRewardArray[0]);
            return;
        }
    }
    /// <summary>
    /// 生成上方背景卡片
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="pos1"></param>
    /// <param name="pos2"></param>
    /// <param name="time"></param>
    private void OnCreateAwardCardEffects(GameObject obj, Vector3 pos1, Vector3 pos2, float time)
    {
        TweenPosition tp = obj.AddComponent<TweenPosition>();
        tp.from = pos1;
        tp.to = pos2;
        tp.duration = time;
        tp.eventReceiver = gameObject;
        tp.callWhenFinished = "OnAwardCardMoveEffect";
    }

    private void OnAwardCardMoveEffect(TweenPosition comp)
    {
        // The tween component is removed when it finishes, so no finished tween stays attached to
        // the card.
        DestroyImmediate(comp);
    }

    /// <summary>
    /// Raises the select award card event.
    /// </summary>
    public void OnSelectAwardCardEvent(AwardCard comp,int index)
    {
        // The reward shown depends only on how many picks came before, not on which card was
        // clicked. The card index is recorded so that the final reveal skips it, and once
        // extractIndex reaches extractCount further clicks do nothing.
        if (extractIndex < extractCount)
        {
            CItem itemConfig = Single<GameConfig>.Instance.GetItemInfo(Single<CUIManager>.Instance.RewardArray[extractIndex].usItemId);
            if (itemConfig == null)
            {
                Debug.LogError("  AwardCard Error  Item not find Id: " + Single<CUIManager>.Instance.RewardArray[extractIndex].usItemId);
                return;
            }
            AwardCardItemArray[index].SetAwardCardICon(itemConfig.PictureName, itemConfig.btQuality);
            AwardCardItemArray[index].SetAwardCardName(StringX.GetStringX(itemConfig.sName) + " x " + Single<CUIManager>.Instance.RewardArray[extractIndex].usCount);

            SelectIndexList.Add(index);
            OnSelectAwardCardEffects(comp.gameObject, 0.3f);
            extractIndex++;

        }
    }

    /// <summary>
    /// Raises the award card select effect finish event.
    /// </summary>
    /// <param name="comp">Comp.</param>
    private void OnAwardCardSelectEffectFinish(TweenRotation comp)
    {

        DestroyImmediate(comp);
        // This runs once per finished flip, so the remaining-count label updates only after each
        // 0.3 s flip.
        extractCountLabel.text = Language.Get("20047") + (extractCount - extractIndex);
        // isPlay lets this branch run once. For example, with 2 draws on cards 1 and 3, the second
        // finished flip turns cards 0 and 2, and their own finishes find isPlay false.
        if (extractIndex == extractCount && isPlay)
        {
            for (int i = 0; i < AwardCardItemArray.Length; i++)
            {
                if (!SelectIndexList.Contains(AwardCardItemArray[i].index))
                {
                    OnSelectAwardCardEffects(AwardCardItemArray[i].gameObject, 0.1f);
                }
            }
            isPlay = false;
            GoHomeButton.SetActive(true);
        }
    }

    /// <summary>
    /// Raises the create select award card effects event.
    /// </summary>
    private void OnSelectAwardCardEffects(GameObject obj, float time)
    {
        // A new rotation component is added for each flip and destroyed in
        // OnAwardCardSelectEffectFinish, whose name the tween calls on this object when done.
        TweenRotation tr = obj.AddComponent<TweenRotation>();
        tr.from = Vector3.one;
        tr.to = Vector3.zero; ;
        tr.to.y = 180;
        tr.duration = 0.3f;
        tr.eventReceiver = gameObject;
        tr.callWhenFinished = "OnAwardCardSelectEffectFinish";
    }

    /// <summary>
    /// Raises the go home_ button event.
    /// </summary>
    /// <param name="go">Go.</param>
    void OnGoHome_ButtonEvent(GameObject go)
    {
        // flag blocks a second GoHome from repeated clicks.
        if (flag)
            return;
        Single<CSceneManager>.Instance.GoHome();
        flag = true;
    }
    void ClearEvent()
    {
        UIEventListener.Get(GoHomeButton).onClick = null;
    }

    void ClearReference()
    {
        targetStartTransform = null;
        GoHomeButton = null;
        if (SelectIndexList != null)
        {
            SelectIndexList.Clear();
        }
        SelectIndexList = null;
        for (int i = 0; i < AwardCardItemArray.Length; i++)
        {
            AwardCardItemArray[i] = null;
        }
        AwardCardItemArray = null;
        // Clearing the static Instance is what makes AwardCard clicks stop forwarding.
        Instance = null;
    }

    void OnDestroy()
    {
        ClearEvent();
        ClearReference();
        AwardCardItemArray = null;
    }

}
