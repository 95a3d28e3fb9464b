/// <summary>
/// Holds the text lines and the glyph set that cr_handler's scramble display draws. FINAL builds a
/// 40-entry array of lines on first access. It places Base64 entries, decoded as UTF-8, at fixed
/// rows between empty spacer rows and pads the rest with empty strings. Later reads return the same
/// array. RandomChar picks one glyph from CHARS, and TOTAL_CHARS is NUM_OF_CHARS times
/// NUM_OF_LINES.
/// </summary>
public class cr_constants
{
	/// <summary>
	/// Sets the length of the FINAL array. buildHashes writes fixed rows up to index 31, so this
	/// must stay at least 32.
	/// </summary>
	public static int NUM_OF_LINES = 40;
	/// <summary>
	/// This is a column count, not the size of CHARS, which has 21 glyphs. cr_handler's digit grid
	/// and TOTAL_CHARS use it.
	/// </summary>
	public static int NUM_OF_CHARS = 41;
	public static string[] CHARS = new string[] { "E", "F", "G", "J", "K", "L", "M", "N", "R", "S", "X", 
		"0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };

	private static string[] _finalText;
	/// <summary>
	/// buildHashes decodes these in order, using each of the 19 entries exactly once.
	/// </summary>
	private static string[] HASHES = new string[] { 
        "LT0gQ1JFRElUUyA9LQ==",
        "IyBQUk9EVUNUIE1BTkFHRU1FTlQgIw==",
        "U2hpbW9uIFNob21yb24=",
        "IyBVSS9VWCBEZXNpZ24gIw==",
        "U2hpbW9uIFNob21yb24=",
        "IyBHQU1FIFBST0RVQ0VSICM=",
        "R3V5IFphaW5kZW5iZXJn",
        "IyBMRVZFTCBERVNJR04gIw==",
        "R3V5IFphaW5kZW5iZXJn",
        "VHp2aWthIFR6YXJmYXRp",
        "Wml2IFNvZnJpbg==",
        "IyAzRCBBUlRJU1QgIw==",
        "SWdvciBBa29waWFu",
        "IyBHQU1FIERFVkVMT1BFUiAj",
        "QWxvbiBEb3Ju",
        "IyBDSElFRiBHQU1FIERFVkVMT1BFUiAj",
        "SWdvciBNYXNsbw==",
        "IyBEQiAmIFNFUlZFUiBJTkZSQVNUUlVDVFVSRSAj",
        "SWdvciBNYXNsbw=="
    };

	public static string[] FINAL
	{
		get 
		{
			// The null check means the decoding runs on the first read only, and later reads reuse
			// the cached array.
			if(_finalText == null)
			{
				buildHashes();
			}
			return _finalText;
		}
	}

	private static string Decode (string encodedText)
	{
		// FromBase64String throws FormatException on invalid input, and that exception would
		// surface from the first FINAL read.
		byte[] bytes = System.Convert.FromBase64String (encodedText);
		return System.Text.Encoding.UTF8.GetString (bytes);
	}

    public static int TOTAL_CHARS { get { return NUM_OF_CHARS * NUM_OF_LINES; } }
    /// <summary>
    /// Random.Range with ints excludes its upper bound, so every glyph can come.
    /// </summary>
    public static string RandomChar { get { return CHARS[UnityEngine.Random.Range(0, CHARS.Length)]; } }

	private static void buildHashes()
	{
		_finalText = new string[NUM_OF_LINES];

		var lp = 0;
		// Rows 0 to 5 are spacers except row 1, which takes the first entry. lp leaves the loop at
		// 6.
		for(; lp <= 5; lp++)
		{
			if(lp==1)
			{
				_finalText[lp] = Decode(HASHES[0]);
			}
			else
			{
				_finalText[lp] = string.Empty;
			}
		}

		_finalText[lp++] = Decode(HASHES[1]);
		_finalText[lp++] = Decode(HASHES[2]);
		_finalText[lp++] = string.Empty;
		
		_finalText[lp++] = Decode(HASHES[3]);
		_finalText[lp++] = Decode(HASHES[4]);
		_finalText[lp++] = string.Empty;

        _finalText[lp++] = Decode(HASHES[5]);
        _finalText[lp++] = Decode(HASHES[6]);
        _finalText[lp++] = string.Empty;

        _finalText[lp++] = Decode(HASHES[7]);
        _finalText[lp++] = Decode(HASHES[8]);
        _finalText[lp++] = Decode(HASHES[9]);
        _finalText[lp++] = Decode(HASHES[10]);
        _finalText[lp++] = string.Empty;

        _finalText[lp++] = Decode(HASHES[11]);
        _finalText[lp++] = Decode(HASHES[12]);
        _finalText[lp++] = string.Empty;

        _finalText[lp++] = Decode(HASHES[13]);
        _finalText[lp++] = Decode(HASHES[14]);
        _finalText[lp++] = string.Empty;

        _finalText[lp++] = Decode(HASHES[15]);
        _finalText[lp++] = Decode(HASHES[16]);
        _finalText[lp++] = string.Empty;

        _finalText[lp++] = Decode(HASHES[17]);
        _finalText[lp++] = Decode(HASHES[18]);
        _finalText[lp++] = string.Empty;

        // Pads from index 32 to the end, so with 40 lines that is indices 32 to 39.
        while(lp < _finalText.Length)
        {
	        _finalText[lp++] = string.Empty;
        }
	}
}
