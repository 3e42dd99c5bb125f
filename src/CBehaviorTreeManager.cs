/*
 * Builds behavior trees from AI XML text and serves their roots by AI ID. ParseFile walks each AI
 * element and hands its first child to CreateNode. CreateNode instantiates node classes by
 * reflection, calls Init, and then recurses into the children. Finished trees stay in m_dicAI
 * until a later AI with the same ID replaces them.
 */
using System;
using System.Collections.Generic;
using System.Security;
using Mono.Xml;
using UnityEngine;

/// <summary>
/// 行为树管理: 解析 AI.xml, 按 AI ID 取树根.
/// AI.xml 根下每个 AI 元素(属性 ID)含一个根节点; 节点元素名为 SNode_ 后的类名(Sequence, Selector, IsHaveTarget, AttackEnimy ...),
/// 属性交给节点的 Init, 子元素为其子节点.
/// </summary>
public class CBehaviorTreeManager
{
    public static CBehaviorTreeManager Instance { get { return Single<CBehaviorTreeManager>.Instance; } }

    private Dictionary<ushort, SBehaviorTreeBase> m_dicAI = new Dictionary<ushort, SBehaviorTreeBase>();

    public SBehaviorTreeBase GetAI(ushort usAIID)
    {
        SBehaviorTreeBase ai;
        // An unknown ID returns null, since TryGetValue leaves the out value at its default.
        m_dicAI.TryGetValue(usAIID, out ai);
        return ai;
    }

    public void ParseFile(string text)
    {
        SecurityParser parser = new SecurityParser();
        try
        {
            parser.LoadXml(text);
        }
        catch (Exception e)
        {
            Debug.LogError("AI.xml parse error: " + e.Message);
            // On malformed XML nothing is added, and trees from earlier calls stay.
            return;
        }
        SecurityElement root = parser.ToXml();
        if (root == null || root.Children == null)
        {
            return;
        }
        foreach (SecurityElement ai in root.Children)
        {
            if (ai.Children == null || ai.Children.Count == 0)
            {
                continue;
            }
            // ushort.Parse throws if ID is missing or not a number, which aborts the rest of the
            // file.
            ushort usAIID = ushort.Parse(ai.Attribute("ID"));
            // Only the first child becomes the root; any further children are ignored.
            SBehaviorTreeBase node = CreateNode((SecurityElement)ai.Children[0]);
            if (node != null)
            {
                m_dicAI[usAIID] = node;
            }
        }
    }

    private SBehaviorTreeBase CreateNode(SecurityElement element)
    {
        // Type.GetType with a bare name searches only the calling assembly and mscorlib, so node
        // classes must live there; for example, tag Sequence resolves to SNode_Sequence.
        Type type = Type.GetType("SNode_" + element.Tag);
        if (type == null || !typeof(SBehaviorTreeBase).IsAssignableFrom(type))
        {
            Debug.LogError("AI.xml unknown node: " + element.Tag);
            return null;
        }
        SBehaviorTreeBase node = (SBehaviorTreeBase)Activator.CreateInstance(type);
        // A node whose Init fails is dropped together with its whole subtree, while its parent
        // keeps its other children.
        if (!node.Init(element))
        {
            Debug.LogError("AI.xml node init failed: " + element.Tag);
            return null;
        }
        if (element.Children != null)
        {
            foreach (SecurityElement child in element.Children)
            {
                SBehaviorTreeBase childNode = CreateNode(child);
                if (childNode != null)
                {
                    node.Children.Add(childNode);
                }
            }
        }
        return node;
    }
}
