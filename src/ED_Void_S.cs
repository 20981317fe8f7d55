/// <summary>
/// Callback that takes one string and returns nothing.
/// </summary>
public delegate void ED_Void_S(string str);
