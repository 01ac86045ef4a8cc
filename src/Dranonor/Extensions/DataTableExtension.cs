/*
 * Dumps a DataTable as text: each row becomes one line of its cell values, each value followed by
 * a tab, so every line ends with a tab.
 */
#region using
using System.Text;
using System.Data;
#endregion using

namespace Dranonor.Extensions{
	//DataTableを拡張するクラス
	public static class DataTableExtension {
		//データテーブル中身を返す
		public static string CheckTextData(this DataTable selfDt) {
			//文字列
			StringBuilder sb=new StringBuilder();
			foreach(DataRow dr in selfDt.Rows) {
				foreach(DataColumn dc in selfDt.Columns) {
					sb.Append(dr[dc]);
					sb.Append("\t");
				}
				sb.AppendLine();
			}
			return sb.ToString();
		}
	}
}
