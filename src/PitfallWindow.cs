/// <summary>
/// Loads the pitfall data from GameConfig each time it is enabled.
/// </summary>
public class PitfallWindow : DifficultEctypeBase
{
	void OnEnable()
	{
		Init(Single<GameConfig>.Instance.m_PitfallInfo);
	}
}
