/// <summary>
/// Callback that takes a P1 and then a P2 argument and returns a T.
/// </summary>
public delegate T ED_2Param_Return<T, P1, P2>(P1 p1, P2 p2);
