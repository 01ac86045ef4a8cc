/*
 * Holds a static Instance for each subclass, set in Awake, so the most recently awoken object
 * wins.
 */
using UnityEngine;
namespace Dranonor {
	//シングルトンのMonoBehaviour クラス
	public class Singleton_MonoBehaviour<T> : MonoBehaviour where T : Singleton_MonoBehaviour<T> {
		//インスタンス
		public static T Instance{get;private set;}
		//起動時にインスタンスを設定
		protected virtual void Awake() {
			Instance=this as T;
		}
	}
}
