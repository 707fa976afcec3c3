/*
 * Enumerates three end-point modes, AUTO, AUTOCLOSED and EXPLICIT, with default numbering.
 */
using UnityEngine;

public enum eEndPointsMode {AUTO, AUTOCLOSED, EXPLICIT};
