/*
 * Enumerates two orientation modes, NODE and TANGENT, numbered 0 and 1.
 */
using UnityEngine;

public enum eOrientationMode {NODE, TANGENT};
