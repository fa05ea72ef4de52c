/// <summary>
/// Subtracts a fixed offset from each character and returns the interned resulting string.
/// </summary>
internal static class StringDecoder {
	internal static string DecodeString(string value) {
		char[] chars = value.ToCharArray();
		int index = chars.Length;
		while (--index >= 0) {
			chars[index] = (char)(chars[index] - 5225);
		}
		return string.Intern(new string(chars));
	}
}
