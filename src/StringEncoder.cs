/// <summary>
/// Keyed, length-preserving scramble for short values and PlayerPrefs keys. Letters and digits are
/// shifted inside the 62-character alphanumeric set by an amount taken from the key and the
/// position; every other character is kept, so "-1" stays in the form "-x".
/// </summary>
public static class StringEncoder
{
	const string Alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

	static string key = "";

	public static void SetKey(string[] parts)
	{
		key = string.Join("", parts);
	}

	public static string SetStringEncryption(string str)
	{
		return Shift(str, 1);
	}

	public static string GetStringDescryption(string str)
	{
		return Shift(str, -1);
	}

	static string Shift(string str, int dir)
	{
		char[] chars = str.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			int index = Alphabet.IndexOf(chars[i]);
			if (index < 0)
				continue;
			int k = key.Length == 0 ? 0 : key[i % key.Length];
			// 1 to 61, so every letter or digit moves.
			int shift = 1 + (k * 7 + i * 13) % (Alphabet.Length - 1);
			chars[i] = Alphabet[((index + dir * shift) % Alphabet.Length + Alphabet.Length) % Alphabet.Length];
		}
		return new string(chars);
	}
}
