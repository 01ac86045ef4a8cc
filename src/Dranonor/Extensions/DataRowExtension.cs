/*
 * Reads DataRow cells by column name with fallbacks instead of exceptions: a missing column or
 * text that does not parse gives 0, false or an empty string.
 */
#region using
using System.Data;
#endregion using
namespace Dranonor.Extensions{
	//DataRowを拡張するクラス
	public static class DataRowExtension {
		//指定した列の値をintで返す
		public static int GetDataInt(this DataRow row,string colName) {
			//列存在チェック
			if(row.Table.Columns.IndexOf(colName)==-1) {
				return 0;
			}
			//変換し返す
			if(!int.TryParse(row[colName].ToString(),out int result)) {
				return 0;
			}
			return result;
		}
		//指定した列の値をfloatで返す
		public static float GetDataFloat(this DataRow row,string colName) {
			//列存在チェック
			if(row.Table.Columns.IndexOf(colName)==-1) {
				return 0;
			}
			//変換し返す
			if(!float.TryParse(row[colName].ToString(),out float result)) {
				// float.TryParse here uses the current culture's number format, so the decimal
				// separator it expects depends on the device settings.
				return 0;
			}
			return result;
		}
		//指定した列の値をboolで返す
		public static bool GetDataBool(this DataRow row,string colName) {
			//列存在チェック
			if(row.Table.Columns.IndexOf(colName)==-1) {
				return false;
			}
			//小文字にして
			string strBool=row[colName].ToString().ToLower();
			//真偽を判定する
			if(strBool=="true" || strBool=="on" || strBool=="1")
				return true;
			// Only "true", "on" and "1", in any letter case, count as true; "yes", "0" or an empty
			// cell give false.
			return false;
		}
		//指定した列の値をstringで返す
		public static string GetDataString(this DataRow row,string colName) {
			//列存在チェック
			if(row.Table.Columns.IndexOf(colName)==-1) {
				return "";
			}
			//文字列で返す
			return row[colName].ToString();
		}
	}
}
