namespace Local {
	public static class StringHelper {
		/// <summary>文字列データの "\n" (バックスラッシュと n) を改行に.</summary>
		public static string ReplaceSpecialChar(this string s) {
			return s.Replace("\\n", "\n");
		}
	}
}
