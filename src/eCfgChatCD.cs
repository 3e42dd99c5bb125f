/// <summary>
/// Three fields from 0: task ID, channel name and countdown.
/// </summary>
public enum eCfgChatCD
{
	TaskID = 0,	      	
	ChannelName,		
	CountDown,		
}
