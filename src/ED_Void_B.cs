/// <summary>
/// Callback that takes one bool and returns nothing.
/// </summary>
public delegate void ED_Void_B(bool b);
