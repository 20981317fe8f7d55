/// <summary>
/// Callback that takes one float parameter, named b, and returns nothing.
/// </summary>
public delegate void ED_Void_F(float b);
