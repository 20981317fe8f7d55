/// <summary>
/// Callback with no arguments that returns a T; if several handlers are combined, the last
/// handler's value is returned.
/// </summary>
public delegate T ED_0Param_Return<T>();
