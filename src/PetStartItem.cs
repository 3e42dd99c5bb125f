/*
 * One star icon: SetInfo swaps its sprite, and ShowEffece finds the child effect once and shows
 * it. After 1.5 seconds, it resumes the novice guide and hides the effect again.
 */
using UnityEngine;

public class PetStartItem : MonoBehaviour
{
    public UISprite startIcon;
    GameObject effece;

    public void SetInfo(string str)
    {
        startIcon.spriteName = str;
    }

    public void ShowEffece()
    {
        if (null == effece)
            effece = MGUtility.GetObj(gameObject, "Fire_UI_xingxingjihuo");
        effece.gameObject.SetActive(true);
        Single<CTimeDelayerManager>.Instance.SetTimeDelayer(1.5f, new TimeDelayer.TimeDelayerCallBack(delegate {
            Single<NoviceGuide>.Instance.Resume();
            effece.gameObject.SetActive(false);
        }), 1, false, true, new object[0]);
    }
}
