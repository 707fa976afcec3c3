/*
 * Builds a 1024-entry integer table from MD5 hashes of a seed string and maps any integer position
 * to a table entry, so the same seed and position give the same number. SetSeed, called directly
 * or through the daily or random helpers, must run before any lookup.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class PRandom
{
    static int[] data;

    static string randid;

    public static string GetCurrentSeedId()
    {
        return randid;
    }

    public static string GetDailySeedId()
    {
        // Every run on the same local date produces the same seed id and so the same table.
        return System.DateTime.Now.ToString("d-M-y");
    }

    public static string GetRandomSeedId()
    {
        return Random.Range(0f, 10f).ToString();
    }

    public static void SetDailySeed()
    {
        SetSeed(GetDailySeedId());
    }

    public static void SetRandomSeed()
    {
        SetSeed(GetRandomSeedId());
    }

    public static void SetSeed(string seed)
    {
        randid = seed;
        MD5 md = MD5.Create();

        byte[] e = Encoding.ASCII.GetBytes(seed);
        byte[] hash = md.ComputeHash(e);

        data = new int[1024];

        int pos = 0;
        while (pos < data.Length)
        {
            // Each 16-byte hash yields 12 overlapping ints at byte offsets 0 to 11. The next hash
            // comes from the seed with the fill position appended, e.g. the seed plus "12" after
            // the first pass.
            for (int i = 0; i < hash.Length - 4 && pos < data.Length; pos++, i++)
            {
                int rnd = System.BitConverter.ToInt32(hash, i);
                data[pos] = rnd;
            }
            e = Encoding.ASCII.GetBytes(seed + pos.ToString());
            hash = md.ComputeHash(e);
        }
    }

    public static int Int(int pos)
    {
        if (pos < 0)
            pos = -pos;
        // Positions wrap, so pos, -pos and pos + 1024 read the same entry.
        pos %= data.Length;
        return data[pos];
    }

    public static float Float(int pos)
    {
        int a = Int(pos);
        // Dividing by int.MaxValue gives roughly -1 to 1, which is remapped to roughly 0 to 1.
        float result = (float)a / int.MaxValue;
        result = (result + 1) * 0.5f;
        return result;
    }

    public static int Range(int pos, int min, int max)
    {
        float value = Range(pos, (float)min, (float)max);
        int intValue = (int)Mathf.Floor(value);
        // A value of exactly 1 would floor to max, outside the half-open range, so it is pulled
        // back to max - 1.
        if (intValue == max)
            intValue--;
        return intValue;
    }

    public static float Range(int pos, float min, float max)
    {
        float value = Float(pos);
        value = value * (max - min) + min;
        return value;
    }

    public static Vector3 InsideUnitSphere(int pos)
    {
        return new Vector3(Range(pos, -1f, 1f), Range(pos + 1, -1f, 1f), Range(pos + 2, -1f, 1f));
    }
}
