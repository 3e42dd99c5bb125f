/*
 * Holds a clickable notice entry that asks VersionManager for its notice by index, and a resource
 * manifest parsed from bytes. CResouceInfo reads the version fields, download string, data sizes
 * and per-file name, MD5 and size records in a fixed order, then can return the bytes it read.
 */
using UnityEngine;
using System.Collections.Generic;

public class NoticeSelect : MonoBehaviour {

    public UILabel lbl_name;

    public byte btIndex;
	// Use this for initialization
	void Awake () {
    
        // On click: plays the title animation, loads the notice for btIndex and moves the
        // selection effect onto this entry.
        UIEventListener.Get(this.gameObject).onClick = delegate(GameObject go)
        {
          

            VersionManager.Instance.PlayTitleAnimation();
            VersionManager.Instance.GetNoticeStr( btIndex );
            VersionManager.Instance.SetSelectEff( this.gameObject.transform );
		};
	}

    public void InitNotice( byte index , string str )
    {
        btIndex = index;
        lbl_name.text = str;
        // The GameObject is renamed to its index so entries can be told apart in the hierarchy.
        this.name = index.ToString();

    }
}
public class CDataInfo
{
    public string strMD5;
    public uint uiByte;
}
//检验文件完整结构体
public class CResouceInfo
{
    /// <summary>
    /// Counts entries whose name contains .txt or .xml anywhere, not only at the end.
    /// </summary>
    public int TxtCount = 0;

    public CMsg s;
      //版本号;
    public uint m_uiVerson = 0;
    public uint m_uiLastVerson = 0;
    //下载链接;
    public string m_DownloadUrl = string.Empty;
    //文件个数;
    public byte m_ucDataSz = 0;
    //所有文件的字节;
    public uint m_uiDataSize = 0;

    public Dictionary<string, CDataInfo> ResourceDic = new Dictionary<string, CDataInfo>();
    public CResouceInfo(byte[] bytes)
    {
        s = new CMsg(bytes);
        // Fields must be read in exactly this order, because each Deserialize call consumes the
        // next bytes of the buffer.
        s.Deserialize(ref m_uiVerson);
        s.Deserialize(ref m_uiLastVerson);
        s.Deserialize(ref m_DownloadUrl);
        s.Deserialize(ref m_ucDataSz);
        s.Deserialize(ref m_uiDataSize);
        uint sz = 0;
        s.Deserialize(ref sz);
        for (ushort i = 0; i < sz; ++i)
        {
            CDataInfo structDataInfo = new CDataInfo();
            string strusname = string.Empty;
            s.DeserializeDefaultString(ref strusname);
            s.DeserializeDefaultString(ref structDataInfo.strMD5);
            s.Deserialize(ref structDataInfo.uiByte);
            // Dictionary.Add throws on a repeated file name.
            ResourceDic.Add(strusname, structDataInfo);
            if (strusname.Contains(".txt") || strusname.Contains(".xml"))
                TxtCount= TxtCount+1;
        }
    }
    public byte[] ToBytes()
    {
        // Copies the first m_iHead bytes of the message buffer into a new array.
        byte[] bs = new byte[s.m_iHead];
        System.Buffer.BlockCopy(s.m_Buffer, 0, bs, 0, s.m_iHead);
        return bs;
    }
}
