/// <summary>
/// Callback that takes one int and returns a bool answer.
/// </summary>
public delegate bool ED_Bool_I(int i);
