/*
 * Splits strings on a whole separator and converts between absolute paths and Unity project paths
 * that begin with "Assets".
 */
#region using
using System;
#endregion usind 
namespace Dranonor.Extensions {
	//文字列を拡張する クラス
	public static class StringExtension {
		//分割した文字列配列を返す
		public static string[] StrSplit(this string selfStr, string splitStr) {
			// Empty entries are kept: "a,,b" split on "," gives "a", "", "b".
			return selfStr.Split(new string[] {splitStr}, StringSplitOptions.None);
		}
		//アセットパスへ変換する
		public static string AbsoluteToAssetsPath(this string self) {
			return(self.Replace("\\", "/").Replace(UnityEngine.Application.dataPath, "Assets"));
		}
		//アセットパスから絶対パスへ変換する
		public static string AssetsToAbsolutePath(this string self) {
			//先頭のAssetsだけを置き換える
			return((self.StartsWith("Assets") ? UnityEngine.Application.dataPath + self.Substring("Assets".Length) : self).Replace("/", "\\"));
		}
	}
}
