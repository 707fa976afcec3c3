/*
 * Enumerates two wrap modes, ONCE and LOOP, numbered 0 and 1.
 */
using UnityEngine;

public enum eWrapMode {ONCE, LOOP};
