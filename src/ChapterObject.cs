/*
 * Builds a chapter's map view. SetInfo sets the background texture according to the account's
 * current dungeon mode and removes any map-point icons already present. It then creates one icon
 * per configured point under levelInfo. Each icon is positioned and initialised, gets connector
 * lines from CreateMapPointLine and setMapLine, and then shows its boss. Textures come from
 * ChapterWindowDataManage's cached chapter data, while point layout comes from GameConfig.
 */
using UnityEngine;

public class ChapterObject : MonoBehaviour {
	public UITexture _background;
    public GameObject _bgObj;
    public MapPointICon MapPointIConPrefab;
    public UISprite mapLineSprite;
    public GameObject levelInfo;

	public void SetInfo (int chapterID) {
        // Without cached chapter data the method logs and returns, leaving the current map
        // untouched.
        CChapterInfo cdata = ChapterWindowDataManage.Instance.GetChapterData(chapterID);    //缓存副本信息
        if (cdata == null)
        {
            Debug.Log("cdata == null =="+chapterID);
               return;
        }
        // Only Normal and Elite modes assign a texture; any other mode keeps whatever texture was
        // shown before.
        if (Single<CAccountData>.Instance.ectypeType == EctypeType.Normal)
        {
            _background.mainTexture = Resources.Load("UI/Chapter/Map" + cdata.PictureName) as Texture;
        }
        else if (Single<CAccountData>.Instance.ectypeType == EctypeType.Elite)
        {
            _background.mainTexture = Resources.Load("UI/Chapter/EMap"+cdata.ElitePictureName) as Texture;
        }

        CChapterInfo cinfo = Single<GameConfig>.Instance.GetChapterInfo(chapterID); //加载副本内部星域位置信息
        // The shared combat object is moved back under the window before the icons are destroyed,
        // so it is not destroyed with them if it was parented to one.
        ChapterWindow.Instance.combat.transform.parent = ChapterWindow.Instance.transform;
        
        // Passing true also finds inactive icons, and DestroyImmediate removes them at once rather
        // than at frame end.
        MapPointICon[] comps = this.gameObject.GetComponentsInChildren<MapPointICon>(true);  //销毁重复的gameobject
        for (int i = 0; i < comps.Length; i++)
        {
            DestroyImmediate(comps[i].gameObject);
        }
            MapPointICon comp;
            for (int i = 0; i < cinfo.listMap.Count; i++)
            {
                comp = (MapPointICon)Instantiate(MapPointIConPrefab);
                comp.transform.parent = levelInfo.transform;   //挂接到场景
                comp.transform.localPosition = cinfo.listMap[i].VectorPos; //生成位置
                comp.mapPointInfo = cinfo.listMap[i];
                comp.ActiveMapPoint(cinfo.listMap[i].mapIcon);//2为boss图，1为普通石头
                comp.InitMapPointIConBar();//根据按钮的状态切换
                // Both indices are cast to byte, so values above 255 wrap.
                comp.MapPointIndex = (byte)i;//关卡ID
                comp.ChapterIndex = (byte)chapterID;//所属副本ID为chapterId
                comp.name = "MapPointICon" + i;
                // Lines are created only after mapPointInfo is assigned, because setMapLine reads
                // its positions.
                CreateMapPointLine(comp);
                comp.ShowBoss(cinfo.listMap[i].mapIcon, cinfo.listMap[i].usBossModelId, cinfo.listMap[i].BossPos,
                    cinfo.listMap[i].PlaySpeed, cinfo.listMap[i].Rakns);

            }
	}
    void CreateMapPointLine(MapPointICon comps)
    {
        // Both target positions are nullable, and each one present yields its own line: nextPos in
        // white, thirdPos in red.
        if (comps.mapPointInfo.nextPos != null)
        {
            setMapLine(comps, comps.mapPointInfo.nextPos.Value);
        }

        if (comps.mapPointInfo.thirdPos != null)
        {
            setMapLine(comps, comps.mapPointInfo.thirdPos.Value,false);
        }

    }

    /// <summary>
    /// The sprite is pivoted on its right edge at the icon's origin, sized to the distance and
    /// rotated toward the target. For example, from (0,0) to (100,0) dir is (-100,0) and the angle
    /// is 180, which turns the left-lying body to point right; from (0,0) to (0,100) the angle is
    /// 90, then 270 after the flip, which points it up.
    /// </summary>
    void setMapLine(MapPointICon comps, Vector2 nextPos, bool isNormal = true)
    {
        UISprite sprite = (UISprite)Instantiate(mapLineSprite);
        sprite.transform.parent = comps.transform;
        sprite.pivot = UIWidget.Pivot.Right;
        sprite.transform.localPosition = Vector3.zero;
        sprite.transform.localScale = Vector3.one;
        Vector2 dir = comps.mapPointInfo.VectorPos - nextPos;
        float angle = Vector2.Angle(dir, Vector2.right);
        // The length is truncated to whole pixels.
        sprite.width = (int)Vector2.Distance(comps.mapPointInfo.VectorPos, nextPos);
        sprite.gameObject.SetActive(true);
        // Vector2.Angle is unsigned (0–180), so targets above the icon need the angle mirrored.
        if (comps.mapPointInfo.VectorPos.y < nextPos.y)
        {
            angle = 360 - Mathf.Abs(angle);

        }
        sprite.transform.eulerAngles = new Vector3(0, 0, angle);

        if (isNormal)
        {
            sprite.color = Color.white;
        }
        else
        {
            sprite.color = Color.red;
        }
    }
    
}
