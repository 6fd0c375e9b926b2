/*
 * Declares a void delegate taking one int ID, named for button presses.
 */
using UnityEngine;

public delegate void ButtonPressedCallBack (int ID);
