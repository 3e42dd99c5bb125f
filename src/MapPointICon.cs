/*
 * Draws one map point on a chapter map: its icon, its name, three star sprites and an optional
 * animated boss frame. When the point is open, clicks go to the chapter window.
 * InitMapPointIConBar sizes and places the parts from mapPointInfo, and SetMapCompleteLevel picks
 * the star sprites. ActiveMapPoint sets isOpen from the player level and tints the icon. isOpen
 * also decides the boss animation tint in ShowBoss and whether eventClick acts, so ActiveMapPoint
 * must run before both.
 */
using System;
using UnityEngine;

public class MapPointICon : MonoBehaviour {
	public byte ChapterIndex;
	public byte MapPointIndex;
	public bool isOpen;
	public CChapterInfo.CMapPoint mapPointInfo;
	public UISprite[] MapStarLevelArray = new UISprite[3];
	public UISprite MapHeadSprite;
	public UILabel mapNameLabel;
	public int StarCount;

	public TestFragmentAnim animationUI;
	public UISprite m_bgIcon;
	/// <summary>
	/// Position of the middle star, computed in InitMapPointIConBar; the side stars are placed
	/// relative to it.
	/// </summary>
	private Vector3 StarLevelIconPos;


	void Awake(){
		UIEventListener.Get(gameObject).onClick = eventClick;
	}
	
	public void InitMapPointIConBar(){
		// The ditu_icon01 icon gets a 128 square background with stars 35 above its top edge,
		// giving y = 128/2 + 35 = 99; others get 96 and 15, giving 63.
		if (mapPointInfo.mapIcon == "ditu_icon01") {
			m_bgIcon.SetDimensions (128, 128);
			StarLevelIconPos= new Vector3 (0, m_bgIcon.height/2 + 35 , 0);
			}
		else {
			m_bgIcon.SetDimensions (96, 96);
			StarLevelIconPos = new Vector3 (0, m_bgIcon.height/2 + 15, 0);
		}

	


		mapNameLabel.text = StringX.GetStringX (mapPointInfo.Name);
		mapNameLabel.transform.localPosition = new Vector3 (0, -MapHeadSprite.height / 2 - 10, 0);

		MapStarLevelArray [1].transform.localPosition= StarLevelIconPos ;
		// Side stars sit 25 units left and right of the middle star and 8 units lower.
		MapStarLevelArray[0].transform.localPosition = new Vector3 (-25, StarLevelIconPos.y-8, 0);
		MapStarLevelArray[2].transform.localPosition = new Vector3 (25, StarLevelIconPos.y-8, 0);
		
	}

	public void ActiveMapPoint(string spriteName){
		// The point is open when the player level is at least the point's required level.
		if(Single<CAccountData>.Instance.m_ucLevel >= mapPointInfo.btLevel)
			isOpen = true;
		else
			isOpen = false;
		MapHeadSprite.atlas = IConManager.Instance.UIAtlas;
		// In elite mode, every icon except ditu_icon01 becomes ditu_icon03; in mode 0 the given
		// name is used; in any other mode the sprite is left unchanged.
		if(Single<CAccountData>.Instance.ectypeType == EctypeType.Elite){
		  if(spriteName == "ditu_icon01"){
			MapHeadSprite.spriteName = spriteName;
		  }else{
			MapHeadSprite.spriteName = "ditu_icon03";
		  }
		}else if((int)Single<CAccountData>.Instance.ectypeType == 0){
		 	MapHeadSprite.spriteName = spriteName;
		}
		// Locked points are drawn black.
		MapHeadSprite.color = isOpen ? Color.white : Color.black;
		MapHeadSprite.MakePixelPerfect ();
		MapHeadSprite.MarkAsChanged ();
	}

	public void SetMapCompleteLevel(int mapPointIndex){
		if(!mapPointInfo.sceneInfo.ContainsKey(Single<CAccountData>.Instance.ectypeType))
		{
			Debug.LogError("ectype error");
			return;
		}
		// With -1, star i shows star1 once i reaches this scene's evaluation for the current mode;
		// an evaluation of 2 gives star0, star0, star1.
		if(mapPointIndex==-1)
		{
			for (byte i=0; i<3; i++) {
				if (i >= Single<CAccountData>.Instance.GetEctypeEvaluateMap (mapPointInfo.sceneInfo [Single<CAccountData>.Instance.ectypeType].usID))
					MapStarLevelArray [i].spriteName = "star1";
				else
					MapStarLevelArray [i].spriteName = "star0";
			}
			return;
		}
		StarCount = 0;
		// Otherwise the chapter keeps three star flags per map point: index 2 covers flags 6, 7
		// and 8, which i % 3 maps to sprites 0, 1 and 2. StarCount counts the flags that are set.
		for(int i = mapPointIndex * 3; i < mapPointIndex * 3 + 3; i++){
			bool tag = Single<CAccountData>.Instance.IsChapterStarOn (ChapterIndex, (byte)i);
			if(tag){
				MapStarLevelArray[i % 3].spriteName = "star0";
				StarCount ++;
			}else{
				MapStarLevelArray[i % 3].spriteName = "star1";
			}
		}
	}

	public void ShowBoss(string name ,string newName ,Vector3 pos , float fps ,Vector2 ranks){
		animationUI.gameObject.SetActive (false);
		if (name == "ditu_icon01") {
			m_bgIcon.spriteName = "mapboss2";
			animationUI.gameObject.SetActive (true);
			animationUI.uiName = newName;
			animationUI.fps =fps;
			animationUI.rowCount = (int)ranks.y;
			animationUI.columCount = (int)ranks.x;
			animationUI.gameObject.transform.localPosition = pos;
			animationUI.Init (128, 128);
			if (isOpen) {
				animationUI.gameObject.GetComponent<UITexture> ().color = new Color (1, 1, 1, 1);
			} else {
				animationUI.gameObject.GetComponent<UITexture> ().color = new Color (0, 0, 0, 1);
			}
		} else {
			m_bgIcon.spriteName = "mapboss1";
		}
	}

	private void ActiveStarLevel(bool tag1){
		for(int i=0; i<MapStarLevelArray.Length; i++){
			MapStarLevelArray[i].gameObject.SetActive(tag1);
		}
	}
	
	/// <summary>
	/// Clicks on a locked point do nothing.
	/// </summary>
	public void eventClick(GameObject go){
		if(isOpen){
			LevelMusicManager.instance.PlayMusic(26, false, MusicTag.button);
			if(ChapterWindow.Instance != null){
				ChapterWindow.Instance.OnSelectMapPointEvent(this);
			}
		}
	}

	/// <summary>
	/// Drops the star and head sprite references when the object is destroyed.
	/// </summary>
	void ClearReference(){
		System.Array.Clear(MapStarLevelArray, 0 ,MapStarLevelArray.Length);
		MapHeadSprite = null;
	}
	void OnDestroy(){
		ClearReference();
	}
}
