/// <summary>
/// Callback that takes four typed arguments, P1 to P4 in order, and returns a T.
/// </summary>
public delegate T ED_4Param_Return<T, P1, P2, P3, P4>(P1 p1, P2 p2, P3 p3, P4 p4);
