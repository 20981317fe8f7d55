/*
 * Callback that receives a Unity GameObject; the using directive brings GameObject into scope.
 */
using UnityEngine;

public delegate void ED_Void_Go(GameObject go);
