/*
 * Captures screen regions as PNG bytes and writes them to disk. Z toggles a continuous mode: while
 * it is on, the UI root is hidden and each frame resets the selection to the full screen and
 * starts a capture. Turning it off shows the UI again, writes every buffered PNG to a Temp folder
 * under the data path and empties the buffer. Q arms a single drag selection, and OnGUI then
 * offers to save or cancel it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class CCropPicture : MonoBehaviour
{
    bool m_bStartCrop;
    Vector3 m_vStartPos;
    Vector3 m_vEndPos;
    bool m_bSave;

    bool s;
    int current;
    void Awake()
    {
        m_bSave = false;
        m_bStartCrop = false;
    }
    /// <summary>
    /// Holds PNG-encoded captures until SaveAll writes them. Each finished CutImage coroutine adds
    /// one entry.
    /// </summary>
    List<byte[]> saveByte = new List<byte[]>();
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            s = !s;
            if (s)
            {
                GameMain.Instance.UI_Root.SetActive(false);
            }
            else
            {
                s = false;
                GameMain.Instance.UI_Root.SetActive(true);
                Debug.Log(saveByte.Count);
                SaveAll();
            }
        }
        if (s)
        {
            MouseDone();
            // MouseDone runs first, so this capture covers the whole screen.
            StartCoroutine(CutImage());
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            m_bSave = true;
        }
        if (m_bSave)
        {
            if (Input.GetMouseButtonDown(0))
            {
                m_vStartPos = Input.mousePosition;
            }
            if (Input.GetMouseButtonUp(0))
            {
                m_vEndPos = Input.mousePosition;
                m_bStartCrop = true;
                m_bSave = false;
            }
        }
    }
    void OnGUI()
    {
        if (m_bStartCrop)
        {
            if (GUILayout.Button("保存"))
            {
                // CutImage reads the corners before its first yield, so the reset right after it
                // does not change this capture.
                StartCoroutine(CutImage());
                MouseDone();
            }
            if (GUILayout.Button("取消"))
            {
                MouseDone();
            }
        }
    }
    void MouseDone()
    {
        m_bStartCrop = false;
        m_vStartPos = new Vector3(0.0f, Screen.height, 0.0f);
        m_vEndPos = new Vector3(Screen.width, 0.0f, 0.0f);
    }

    IEnumerator CutImage()
    {
        // The sizes assume the drag started at the upper-left corner, because mouse y grows
        // upward. The full-screen corners from MouseDone give a width of Screen.width and a height
        // of Screen.height.
        Texture2D cutImage = new Texture2D((int)(m_vEndPos.x - m_vStartPos.x), (int)(m_vStartPos.y - m_vEndPos.y), TextureFormat.RGB24, true);
        // The y expression reduces to m_vEndPos.y, the lower edge. A 1920x1080 full-screen
        // selection gives Rect(0, 0, 1920, 1080).
        Rect rect = new Rect((int)m_vStartPos.x, Screen.height - (int)(Screen.height - m_vEndPos.y), (int)(m_vEndPos.x - m_vStartPos.x), (int)(m_vStartPos.y - m_vEndPos.y));
        // ReadPixels needs the rendered frame, so the read waits for the end of the frame.
        yield return new WaitForEndOfFrame();
        cutImage.ReadPixels(rect, 0, 0, true);
        cutImage.Apply();
        yield return cutImage;
        saveByte.Add(cutImage.EncodeToPNG());
        Destroy(cutImage);
    }
    void SaveAll()
    {
        string path = Application.dataPath + "\\Temp";
        DirectoryInfo folder = new DirectoryInfo(path);
        if (!folder.Exists)
        {
            folder.Create();
        }
        current = 0;
        while (current < saveByte.Count)
        {
            // Names come from the current file time plus the buffer index, so each write gets its own name.
            System.IO.File.WriteAllBytes(path + "/" + System.DateTime.Now.ToFileTime() + "_" + current + ".png", saveByte[current++]);
        }
        saveByte.Clear();
        MouseDone();
    }
}
