/*
 * Void delegate type taking an int ID and a bool flag.
 */
using UnityEngine;

public delegate void ToolTipCallBack(int ID,bool flag);
