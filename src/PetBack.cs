/*
 * Pet list panel built on MBase from the Pet/PetBack resource. InitUI caches its mask, return
 * button, title and scroll view and configures the scroll view's grid, and each OnEnable rebuilds
 * the list.
 */
using UnityEngine;

public class PetBack : MBase
{
    Transform m_Mask;
    GameObject m_Return;
    UILabel m_LabelTitle;
    ScrollExtend m_ScrollView;

    public PetBack()
    {
        resPath = "Pet/PetBack";
        Show();
    }

    protected override void InitUI()
    {
        m_Mask = m_ts.Find("Stretch/Mask");
        m_Return = m_ts.Find("Stretch/Return").gameObject;
        m_LabelTitle = m_ts.Find("Stretch/_TopTitleBar/_TopTitle/LabelTitle").GetComponent<UILabel>();
        m_ScrollView = m_ts.Find("ScrollView").GetComponent<ScrollExtend>();

        m_ScrollView.Init(m_Mask, 2, UIGrid.Arrangement.Horizontal,new Vector2(140,140), 7, new Vector2(66,66), new Vector2(8, 8));

        m_LabelTitle.text = "宠物";
    }

    public override void OnEnable()
    {
        // Clears the old rows before adding ten PetItem2 entries with ids 0 through 9, then lays
        // them out.
        m_ScrollView.ClearObjList();
        for (ushort i = 0; i < 10; i++)
        {
            m_ScrollView.Create(new PetItem2(i));
        }
        m_ScrollView.Reposition();
    }

    protected override void InitBtnEvent()
    {
        UIEventListener.Get(m_Return).onClick = onClickReturn;
    }

    void onClickReturn(GameObject go)
    {

    }
}
