/*
 * A toggle row for one resolve quality. Init sets its label, starts it off and routes clicks on
 * the row to OnClickSelect, which flips the flag and shows or hides the sptSelect child to match.
 */
using UnityEngine;

public class ResolveSet : MonoBehaviour
{
    UILabel lbl;
    GameObject select;
    bool bSelect = false;
    eResolveSet eSet;

    public bool IsSelect
    {
        get { return bSelect; }
    }

    public void OnClickSelect(GameObject go)
    {
        bSelect = !bSelect;
        select.gameObject.SetActive(bSelect);
    }

    internal void Init(eResolveSet eResolveSet, string p)
    {
        UIEventListener.Get(this.gameObject).onClick = OnClickSelect;
        lbl = transform.Find("Label").GetComponent<UILabel>();
        select = transform.Find("sptSelect").gameObject;
        bSelect = false;
        select.gameObject.SetActive(false);
        eSet = eResolveSet;
        lbl.text = p;
    }
}
