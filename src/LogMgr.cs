using UnityEngine;

public class LogMgr : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
    }
	
    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// The body is empty, so the message and type passed here go nowhere.
    /// </summary>
    public static void Log(object message, LogType type = LogType.Log)
    {
      
    }
}
