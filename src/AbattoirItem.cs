/*
 * Shows one player row of the rank list and defines AbattoirDataInfo, the record that row reads.
 * abattoirData copies the level, hero, character ID, battle value and name from a robbed-info
 * message, and stores the separately passed vote number as the score.
 */
using System;
using UnityEngine;

public class AbattoirItem : MonoBehaviour
{
    public UILabel _name;
    public UILabel _rank;
    public UILabel _comat;
    public UILabel _scroce;
    public UILabel _level;
    public UISprite _icon;

    public void SetInfo(AbattoirDataInfo data,int index)
    {
        _name.text=data.PlayerName;
        // The rank shown is whatever index the caller passes; AbattoirWindow.ClearItem passes the
        // list position plus the requested start rank.
        _rank.text = index.ToString();
        _level.text=data.ucLevel.ToString();
        _scroce.text=data.uiScro.ToString();
        _comat.text=data.uiBattleValue.ToString();
        _icon.atlas = IConManager.Instance.UIAtlas;
        // The hero's picture name comes from config, and the sprite is drawn from UIAtlas.
        _icon.spriteName = Single<GameConfig>.Instance.GetHeroInfo(data.usHeroID).PictureName;
    }
}
public class AbattoirDataInfo
{
    public byte ucLevel;
    public ushort usHeroID;
    public uint uiCharID;
    public uint uiBattleValue;
    public string PlayerName;
    public uint uiScro;

    public static AbattoirDataInfo abattoirData(SMsgS2CRobbedInfo data,uint voteNum)
    {
        AbattoirDataInfo info = new AbattoirDataInfo();

        info.ucLevel = data.ucLevel;
        info.usHeroID = data.usHeroID;
        info.uiCharID = data.uiCharID;
        info.uiBattleValue = data.uiBattleValue;
        info.PlayerName = data.PlayerName;
        info.uiScro = voteNum;
        return info;
    }
 }
