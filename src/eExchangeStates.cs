/// <summary>
/// Implicit values: eExchange_Success is 0 and so the default, and eExchange_Error is 9.
/// </summary>
public enum eExchangeStates
{
	eExchange_Success,
	eExchange_CanTimes,
	eExchange_PlayerCanTimes,
	eExchange_Level,
	eExchange_Server,
	eExchange_Judao,
	eExchange_HaveNot,
	eExchange_InputNull,
	eExchange_Already,
	eExchange_Error,
}
