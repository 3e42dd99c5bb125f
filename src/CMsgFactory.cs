using UnityEngine;

public partial class CMsgFactory
{
	/// <summary>
	/// Static, so these handlers are shared by every CMsgFactory instance rather than held per
	/// factory.
	/// </summary>
	private static MessageWindow.OnOkButton cachedOkHandlerA;

	private static MessageWindow.OnConfirmButton cachedConfirmHandlerA;

	private static MessageWindow.OnConfirmButton cachedConfirmHandlerB;

	private static MessageWindow.OnConfirmButton cachedConfirmHandlerC;

	private static MessageWindow.OnOkButton cachedOkHandlerB;

	/// <summary>
	/// Public instance flag; each factory keeps its own scene-change state.
	/// </summary>
	public bool m_bIsChangingScene;

	public CMsgFactory()
	{
	}
}
