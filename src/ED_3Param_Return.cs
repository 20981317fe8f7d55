/// <summary>
/// Callback that takes three typed arguments, P1 to P3 in order, and returns a T.
/// </summary>
public delegate T ED_3Param_Return<T, P1, P2, P3>(P1 p1, P2 p2, P3 p3);
