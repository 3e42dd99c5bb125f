/*
 * Window for picking battle pets: a grid with one PetLvItem row per owned pet, plus two lineup
 * slots filled from CAccountData.currentPetID. OnEnable clears the selection and fills the slots.
 * UpDatePet rebuilds the rows, reusing earlier ones, and refreshes the slots. AddPetAndSendMessage
 * and SubPetAndSendMessage send the change-pet request with extra flag 1 or 0. The static Instance
 * is set in Awake and cleared in OnDestroy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PetGoBattle : BaseWindow
{

    #region Attribute
    public static PetGoBattle Instance { get; private set; }
    public UILabel m_titleText;
    public UILabel m_introductionText;
    public GameObject m_closeBtn;
    public UIScrollView m_scrollViewPet;
    public GameObject m_gridPet;
    public UIScrollView m_scrollViewCL;
    public GameObject m_gridCL;


    public GameObject m_petLvItem;
    public GameObject m_selectPet;
    public Shader m_shader;
    public Shader m_grayShader;

    /// <summary>
    /// Awake hides the third object, and OnEnable resets the first two as empty slots.
    /// </summary>
    public GameObject[] m_PetGoObj = new GameObject[3];

    /// <summary>
    /// Rows are kept between calls and reused by index.
    /// </summary>
    private List<PetLvItem> m_petLvItemList = new List<PetLvItem>();

    private int m_iPetShowCount;

    public ushort m_usPetID;
    public ushort m_usPetCLID;

    private Dictionary<ushort, CPetData> m_petDataDic = new Dictionary<ushort, CPetData>();
    private Dictionary<ushort, CPetData> m_petDataDicNew = new Dictionary<ushort, CPetData>();

    #endregion
    void Awake()
    {
        // Set before base.Awake so other code can reach the window once it exists.
        Instance = this;
        base.Awake(true);
        UIEventListener.Get(m_closeBtn).onClick = OncloseClick;
        m_PetGoObj[2].gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // Each opening starts with no pet or material chosen and the marker hidden.
        m_usPetID = 0;
        m_usPetCLID = 0;
        m_selectPet.SetActive(false);
        m_gridPet.GetComponent<UIGrid>().Reposition();
        m_scrollViewPet.ResetPosition();
        for (int i = 0; i < 2; i++)
        {
            m_PetGoObj[i].gameObject.SetActive(true);
            m_PetGoObj[i].GetComponent<PetCailiaoItem>().SetActivityPetBattle(null, i);
        }
        int x = 0;
        if (Single<CAccountData>.Instance.currentPetID.Count > 0)
        {
            // x follows lineup order, so the first battle pet fills slot 0.
            foreach (ushort item in Single<CAccountData>.Instance.currentPetID)
            {
                CItem petItem = Single<GameConfig>.Instance.GetItemInfo(item);
                m_PetGoObj[x].GetComponent<PetCailiaoItem>().SetActivityPetBattle(petItem, x);
                x++;
            }
        }
        else
        {
            for (int i = 0; i < 2; i++)
            {
                m_PetGoObj[i].GetComponent<PetCailiaoItem>().SetActivityPetBattle(null, i);
            }
        }
    }
    void Start()
    {

    }
    /// <summary>
    /// count is the starting row index and ends past the last row used. Rows are created only when
    /// the index reaches the list's size. Rows beyond the owned pets are not hidden here.
    /// </summary>
    public void UpDatePet(ref int count)
    {
        m_scrollViewPet.ResetPosition();

        if (Single<CAccountData>.Instance.m_PetDataDic == null)
        {
            return;
        }
        m_petDataDic = Single<CAccountData>.Instance.m_PetDataDic;
        foreach (KeyValuePair<ushort, CPetData> item in m_petDataDic)
        {
            if (count >= m_petLvItemList.Count)
            {
                GameObject petObj = Instantiate(m_petLvItem) as GameObject;
                MGUtility.Attach(m_gridPet, petObj);
                // A new row is filled here and again just below, the same as a reused row.
                petObj.GetComponent<PetLvItem>().SetPetItem(item.Value, 0, item.Key);
                m_petLvItemList.Add(petObj.GetComponent<PetLvItem>());
            }
            m_petLvItemList[count].gameObject.SetActive(true);
            m_petLvItemList[count].SetPetItem(item.Value, 0, item.Key);
            count++;
        }
        m_gridPet.GetComponent<UIGrid>().Reposition();

        if (Single<CAccountData>.Instance.currentPetID == null)
        {
            return;
        }
        for (int i = 0; i < Single<CAccountData>.Instance.currentPetID.Count; i++)
        {
            m_PetGoObj[i].SetActive(true);
            CItem petItem = Single<GameConfig>.Instance.GetItemInfo(Single<CAccountData>.Instance.currentPetID[i]);
            m_PetGoObj[i].GetComponent<PetCailiaoItem>().SetActivityPetBattle(petItem, i);
        }
        // Clears unused slots so a pet that has left the lineup no longer shows.
        if (Single<CAccountData>.Instance.currentPetID.Count == 0)
        {
            for (int i = 0; i < 2; i++)
            {
                m_PetGoObj[i].GetComponent<PetCailiaoItem>().SetActivityPetBattle(null, i);
            }
        }
        else if (Single<CAccountData>.Instance.currentPetID.Count == 1)
        {
            m_PetGoObj[1].GetComponent<PetCailiaoItem>().SetActivityPetBattle(null, 1);
        }
    }

    public void SetSelectPetIcon(Transform transform, bool bIsChoise)
    {
        // With two pets already in the lineup, a request with bIsChoise false shows message 30035
        // and leaves the marker where it was.
        if (Single<CAccountData>.Instance.currentPetID.Count == 2 && bIsChoise == false)
        {
            Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            if (MessageWindow.Instance != null) { MessageWindow.Instance.PopupMessage(Language.Get("30035")); }
            return;
        }
        m_selectPet.SetActive(true);
        m_selectPet.transform.position = transform.position;
    }
    public void AddPetAndSendMessage(ushort usPetId)
    {
        CMsgPacket m = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_CHANGE_PET);
        // Flag 1 marks this as adding; SubPetAndSendMessage sends the same request with flag 0.
        // Both send the m_usPetID field.
        m.SetMsgExtra(1);
        m.PushU16(m_usPetID);
        m.SendMsgToServer();
    }
    public void SubPetAndSendMessage(ushort usPetId)
    {
        CMsgPacket m = new CMsgPacket(eServerPrivate.MSG_C2SV_REQ_CHANGE_PET);
        m.SetMsgExtra(0);
        m.PushU16(m_usPetID);
        m.SendMsgToServer();
    }

    public void SendMsgToServer()
    {
        // Needs both a pet and a material selection, plus a PetLvItem that reports the pet can
        // level up.
        if (m_usPetCLID == 0 || m_usPetID == 0)
        {
            return;
        }
        if (PetLvItem.Instance == null) { return; }
        if (PetLvItem.Instance.PetCanLvUp() == false) { return; }
    }

    void Update()
    {
    }

    private void OncloseClick(GameObject obj)
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removes the close listener and the static reference so nothing reaches a destroyed window.
    /// </summary>
    void OnDestroy()
    {
        ClearEvent();
        ClearReference();
    }
    void ClearEvent()
    {
        UIEventListener.Get(m_closeBtn).onClick = null;
    }
    void ClearReference() { Instance = null; }
    public override void refresh()
    {
        base.refresh();
    }
}
