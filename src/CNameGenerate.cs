/*
 * Builds a random name by joining one random entry from each list, with no separator between them.
 */
using System.Collections.Generic;

/// <summary>
/// 随机取名（NameGenerate.xml）：姓与名两组字，GameConfig.LoadNameGenerateInfo 填入。
/// </summary>
public class CNameGenerate
{
    public List<string> ListFirstNames;
    public List<string> ListLastNames;

    /// <summary>
    /// 各随机取一个姓和一个名拼成名字。
    /// </summary>
    public string getRandomName()
    {
        // Unity's integer Random.Range excludes its max, so each index stays inside its list; both
        // lists must be filled and non-empty before this is called.
        return ListFirstNames[UnityEngine.Random.Range(0, ListFirstNames.Count)] + ListLastNames[UnityEngine.Random.Range(0, ListLastNames.Count)];
    }
}
