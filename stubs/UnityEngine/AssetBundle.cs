// Stand-in for the Unity engine: AssetBundle, a downloaded package of assets. Here a bundle is a plain
// file of the run (what WWW read): when its first line (after "#" comments) names an engine asset
// type, such as "AudioClip" or "Texture2D", its main asset is a blank one of that type; other text is
// a prefab view (see PrefabView) and gives a GameObject; a binary file gives an empty GameObject.
// Every main asset is named after the file.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        Object m_mainAsset;

        internal static AssetBundle FromBytes(byte[] bytes, string name)
        {
            AssetBundle bundle = new AssetBundle();
            bundle.m_name = name;
            if (Array.IndexOf(bytes, (byte)0) >= 0)
            {
                bundle.m_mainAsset = new GameObject(name, true);
                return bundle;
            }
            string[] lines = TextAsset.Decode(bytes).Split('\n');
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                if (line.StartsWith("#")) continue;
                string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                Type type = words.Length > 0 ? typeof(Object).Assembly.GetType("UnityEngine." + words[0]) : null;
                if (type != null && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && !type.IsAbstract)
                {
                    bundle.m_mainAsset = (Object)Activator.CreateInstance(type, true);
                    bundle.m_mainAsset.name = name;
                    return bundle;
                }
                break;
            }
            bundle.m_mainAsset = PrefabView.Build(name, lines);
            return bundle;
        }

        public Object mainAsset { get { return m_mainAsset; } }

        /// <summary>Drops the bundle; with true its loaded assets go too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && m_mainAsset != null) DestroyImmediate(m_mainAsset);
            m_mainAsset = null;
        }
    }
}
