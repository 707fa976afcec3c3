/*
 * Resizes a texture's pixels by bilinear interpolation. Scale copies the source pixels and both
 * sizes into fields, then passes BilinearScale to Loom.RunAsync, which fills newColors and sets
 * isDone at the end. Callers should read newColors only after isDone turns true. Calling Scale
 * again before then overwrites fields that the running pass is still reading.
 */
using UnityEngine;
using System.Threading;

public class TextureScale {
  Color[] texColors;
  public Color[] newColors;
  int w;
  int h;
  float ratioX;
  float ratioY;
  int w2;
  int h2;
  public bool isDone;

  public void Scale (Texture2D tex,int newWidth,int newHeight) {
    isDone = false;
    texColors = tex.GetPixels();
    // The ratio is (width-1)/newWidth, so the last source column is never read past. For example,
    // scaling 5 px to 8 px gives 4/8 = 0.5, and column 7 samples 3.5, which blends source columns
    // 3 and 4.
    ratioX = 1.0f / ((float)newWidth/(tex.width-1));
    ratioY = 1.0f / ((float)newHeight/(tex.height-1));
    w = tex.width;
    w2 = newWidth;
    h = tex.height;
    h2 = newHeight;
    Loom.RunAsync(()=>{
      newColors = new Color[newWidth*newHeight];
      BilinearScale();
      System.Threading.Thread.Sleep(15);
      isDone = true;
    });
  }

  void BilinearScale () {
    for (var y = 0; y < h2; y++) {
      int yFloor = (int)Mathf.Floor(y * ratioY);
      // y1 and y2 are the start offsets of the two source rows above and below the sample point.
      var y1 = yFloor * w;
      var y2 = (yFloor+1) * w;
      var yw = y * w2;

      for (var x = 0; x < w2; x++) {
        int xFloor = (int)Mathf.Floor(x * ratioX);
        // xLerp is the fractional part of the source column, so every blend weight lies in [0,1).
        var xLerp = x * ratioX-xFloor;
        // Each row is blended horizontally first, then the two results are blended vertically by
        // the fractional part of the row.
        newColors[yw+x] = ColorLerpUnclamped( ColorLerpUnclamped(texColors[y1 + xFloor],texColors[y1+xFloor+1],xLerp),
          ColorLerpUnclamped(texColors[y2+xFloor],texColors[y2+xFloor+1],xLerp), y*ratioY-yFloor);
      }
      // The worker pauses 15 ms after every tenth row, starting at row 0.
      if(y % 10 == 0) System.Threading.Thread.Sleep(15);
    }
  }

  /// <summary>
  /// The value is not clamped. With the fractional weights used here, the result still lies between
  /// c1 and c2.
  /// </summary>
  Color ColorLerpUnclamped (Color c1,Color c2,float value)
	{
		return new Color (c1.r + (c2.r - c1.r)*value, 
			c1.g + (c2.g - c1.g)*value, 
			c1.b + (c2.b - c1.b)*value, 
			c1.a + (c2.a - c1.a)*value);
	}
}
