using UnityEngine;

public class PatternLoader : MonoBehaviour
{
    public TextAsset patternsTxt;
    public Pattern[] patterns;
    // Use this for initialization
    void Start () 
	{
        Parse ();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

    public Pattern GetRandomPattern(int randpos)
    {
        return patterns[PRandom.Range(randpos, 0, patterns.Length)];
    }

    /// <summary>
    /// Patterns are separated by ';' and lines by newlines. Each character is one slot: 'X' is -1
    /// and anything else is 0.
    /// </summary>
    void Parse()
    {
        // Trimming outer ';' stops a trailing ';' from adding an empty pattern. An empty pattern
        // between two ';' still gives one empty line.
        string textfile = TrimAndClean(patternsTxt.text);
        string[] patternStrings = textfile.Split(';');

        patterns = new Pattern[patternStrings.Length];

        for (int ipattern = 0; ipattern < patternStrings.Length; ipattern++)
        {
            string patternString = TrimAndClean(patternStrings[ipattern]);

            Pattern pattern = new Pattern();

            string[] lineStrings = patternString.Split('\n');

            pattern.lines = new PatternLine[lineStrings.Length];
            for (int iline = 0; iline < lineStrings.Length; iline++)
            {
                // Trim also removes a '\r' left by CRLF line ends.
                string lineString = TrimAndClean(lineStrings[iline]);

                PatternLine line = new PatternLine();
                line.LoadColorsFromString(TrimAndClean(lineString));

                pattern.lines[iline] = line;
            }

            patterns[ipattern] = pattern;
            // Reversed so the last text line becomes index 0.
            System.Array.Reverse(pattern.lines);
        }
    }

    string TrimAndClean(string ss)
    {
        return ss.Trim().Trim(';').Trim();
    }

    public class PatternLine
    {
        /// <summary>
        /// Counts the non-zero slots, that is the 'X' characters.
        /// </summary>
        public int qcubes;
        public int[] colors;

        public void LoadColorsFromString(string str)
        {
            colors = new int[str.Length];
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                int icolor = 0;
                if (ch == 'X')
                    icolor = -1;
                colors[i] = icolor;
                if (icolor != 0)
                    qcubes++;
            }
        }
    }

    public class Pattern
    {
        public PatternLine[] lines;

        /// <summary>
        /// Big means more than one line, or a single line with at least 3 cubes. Split always
        /// yields one line, so lines[0] exists.
        /// </summary>
        public bool IsBig()
        {
            if (lines.Length > 1)
                return true;

            if (lines[0].qcubes >= 3)
                return true;

            return false;
        }
    }
}
