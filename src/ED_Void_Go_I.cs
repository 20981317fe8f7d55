/*
 * Callback that receives a Unity GameObject and then an int, and returns nothing.
 */
using UnityEngine;

public delegate void ED_Void_Go_I(GameObject go, int i);
