/// <summary>
/// Callback that takes four arguments of types P1 to P4 and returns nothing.
/// </summary>
public delegate void ED_4Param<P1, P2, P3, P4>(P1 p1, P2 p2, P3 p3, P4 p4);
