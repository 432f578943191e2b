/*
 * Names three states: closed, shown as an icon, and showing share windows.
 */
using UnityEngine;

public enum ButtonShareState
{
    isClosed,
    isIcon,
    isShareWindows
}
