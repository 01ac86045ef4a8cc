/*
 * Copies an object by reflection into a new instance of its runtime type, one field at a time.
 */
using System;
using System.Reflection;
namespace Dranonor.Extensions {
	//クラスをディープコピーする クラス
	public static class DeepCopyClass {
		/// <summary>
		/// Reference-type fields are assigned as they are, so the copy and the original share those
		/// objects.
		/// </summary>
		public static T DeepCopy<T>(this T self) where T : class {
			//自身の型のインスタンスを生成して返す
			var t = Activator.CreateInstance(self.GetType(), true)as T;
			//自身の型フィールドを取得して回る
			foreach(FieldInfo fieldInfo in self.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				//値を設定する
				fieldInfo.SetValue(t, fieldInfo.GetValue(self));
			}
			return t;
		}
	}
}
