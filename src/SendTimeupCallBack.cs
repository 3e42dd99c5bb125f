/// <summary>
/// Takes no arguments and returns void, so unlike LoopCall it cannot ask to be called again.
/// </summary>
public delegate void SendTimeupCallBack();
