/// <summary>
/// Callback that takes one int and returns nothing.
/// </summary>
public delegate void ED_Void_I(int i);
