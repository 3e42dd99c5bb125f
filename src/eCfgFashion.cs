using System;

public enum eCfgFashion
{
    /// <summary>
    /// Column order of the fashion table; inserting a line shifts every later column.
    /// </summary>
    FashionID = 0,			    //时装ID		
    FashionName,		        //时装名字		
    PicName,			        //图标名称		
    SuitID,				        //套装ID		
    ColorType,			        //颜色类型		
    Attribute,			        //时装属性		
    FashionMap,			        //时装图纸名称		
    TextureID,			        //贴图ID		
    NeedItemID,		            //时装制作所需的材料物品ID		
    NeedItemNum,		        //时装制作所需物品数量		
    EnableHeroID,		        //作用英雄ID		
    ItemType,			        //材料类型		
    ComposeMaterial,	        //材料ID，用于前端显示		
    Introduction,		        //简介		
    SkinPic,			        //装备皮肤图标名称
    price,				        //售价	
    Style,				        //时装风格
}
