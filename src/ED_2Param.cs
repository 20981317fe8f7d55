/// <summary>
/// Callback that takes a P1 and then a P2 argument and returns nothing.
/// </summary>
public delegate void ED_2Param<P1, P2>(P1 p1, P2 p2);
