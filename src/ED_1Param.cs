/// <summary>
/// Callback that takes one argument of type P1 and returns nothing.
/// </summary>
public delegate void ED_1Param<P1>(P1 p1);
