/// <summary>
/// Callback that takes three arguments of types P1, P2 and P3 and returns nothing.
/// </summary>
public delegate void ED_3Param<P1, P2, P3>(P1 p1, P2 p2, P3 p3);
