/*
 * Loads a text asset from Resources and wraps it as a CSV file, or shows a message window when it
 * is missing.
 */
using System;
using UnityEngine;

public static class LoadResourceTxt
{
    public static IcCSVFile GetCSVFile(string relativePath)
    {
        IcCSVFile file = null;
        TextAsset textAsset = Load<TextAsset>(relativePath, ".txt");
        if (textAsset == null)
        {
			// Switches the UI to message state before the popup, and the caller then gets null.
			Single<CUIManager>.Instance.UIState = eUIState.eUI_Message;
            MessageWindow.Instance.PopupMessage(Language.Get("20286") + relativePath + Language.Get("20287"));
        }
        else
        {
            file = new IcCSVFile(textAsset, relativePath);
        }
        return file;
    }

    private static T Load<T>(string relativePath, string fileExtention) where T : UnityEngine.Object
    {
        T data = null;

        // The "as T" cast yields null for a missing asset.
        data = Resources.Load(relativePath, typeof(T)) as T;

        return data;

    }

}
