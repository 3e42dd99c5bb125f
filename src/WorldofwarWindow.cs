/*
 * Window that sets the UI state when it starts and, when Finish is called, swaps two tweened
 * objects and runs a timed chain ending in the version-check state.
 */
using UnityEngine;

public class WorldofwarWindow : BaseWindow {

	TweenAlpha alphaOne;
	TweenAlpha alphaSecond;
	TimeDelayer timeDelayer;

    GameObject bg3;
    TweenAlpha bg4;
    void Awake()
	{
		base.Awake(false);
		timeDelayer = new TimeDelayer();
	}
    void Start ()
	{
		Single<CUIManager>.Instance.UIState = eUIState.eUI_Languag;
	}
    void Finish()
    {
        alphaOne.gameObject.SetActive(false);
        alphaSecond.gameObject.SetActive(true);

        // After 2 seconds the second tween runs; 0.5 seconds after it finishes, the state changes.
        // The timing depends on Update calling timeDelayer.Update each frame.
        timeDelayer.Init(2f, delegate(object[] objs)
        {
            alphaSecond.enabled = true;
            bg3.gameObject.SetActive(false);
            GameMain.Instance.sb = new shabi();

            alphaSecond.SetOnFinished(delegate ()
            {
                timeDelayer.Init(0.5f, delegate (object[] objs1)
                {
                    Single<CUIManager>.Instance.UIState = eUIState.eUI_VersionCheck;

                });

            });
        });


    }
    void Update()
    {
        timeDelayer.Update();
    }

    void OnDestroy()
    {
        timeDelayer = null;
    }
	
}
