/// <summary>
/// Callback that takes one float parameter, named f, and returns nothing.
/// </summary>
public delegate void ED_Void_F(float f);
