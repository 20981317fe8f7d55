/// <summary>
/// Callback that takes one P1 argument and returns a T result.
/// </summary>
public delegate T ED_1Param_Return<T, P1>(P1 p1);
