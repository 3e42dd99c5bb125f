/*
 * Shows a gold cost and an item requirement; SetActive fills both labels and stores the values,
 * and the add button opens the source of whichever item was stored last.
 */
using UnityEngine;



public class UICost : MonoBehaviour 
{
	public UISprite bgSprite;
	public UILabel costValue;
	public UILabel materialValue;
	public UISprite mask;
	public UILabel btnName;

    public GameObject addBtn;
    public GameObject materialObj;
    public GameObject goldObj;

	public uint m_value;
	public uint m_materValue;
	public ushort m_itemID;

	void Awake()
	{
        UIEventListener.Get(addBtn).onClick = (go) => { MGUtility.ShowMaterialOrigin(m_itemID); };
	}

	public void SetBtnName(string str)
	{
		btnName.text = str;
	}

	public void ShowMaterialInfo(bool active)
	{
        materialObj.SetActive(active);
        if (active)
        {
            SetBtnName(Language.Get(10377));
            // Showing the material block renames the button and moves gold to x -120; hiding it
            // returns gold to x -40.
            goldObj.transform.localPosition = new Vector3(-120, -160, 0);
        }
        else
        {
            goldObj.transform.localPosition = new Vector3(-40, -160, 0);
        }
	}

	public void SetActive(bool t, uint value, uint material, ushort itemID)
	{
		costValue.text = value.ToString();

		// A shortfall is wrapped in NGUI colour markup: owning 3 of 5 gives [ED1C24]3[-]/5, owning
		// 7 gives 7/5.
		if(Single<CAccountData>.Instance.m_ItemMap.ContainsKey(itemID))
		{
			if(Single<CAccountData>.Instance.m_ItemMap[itemID] >= material)
			{
				materialValue.text = Single<CAccountData>.Instance.m_ItemMap[itemID] +"/"+ material.ToString();
			}
			else
			{
				materialValue.text = "[ED1C24]" + Single<CAccountData>.Instance.m_ItemMap[itemID] + "[-]/" + material.ToString();
			}

		}
		else
		{
			materialValue.text = "[ED1C24]0[-]/" + material.ToString();
		}
		m_itemID = itemID;
		m_value = value;
		m_materValue = material;



	}


	void OnCostClickEvent(GameObject obj)
	{
	}
}
