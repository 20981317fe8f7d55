/// <summary>
/// Callback with no arguments and no result, called only for its effect.
/// </summary>
public delegate void ED_Void();
