using UnityEngine;

/// <summary>
/// A rough hardware speed score, worked out once: about 1 on a mid-range phone with four cores
/// and 1 GB of memory, more on faster hardware. Callers clamp it.
/// </summary>
public class HWInfo {
	public static float score = SystemInfo.processorCount / 4f * SystemInfo.systemMemorySize / 1024f;
}
