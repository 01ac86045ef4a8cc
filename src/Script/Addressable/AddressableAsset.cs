/*
 * Wraps Addressables loading for coroutine and callback use. A static helper initializes the
 * Addressables system, caches the locator's keys as strings so Exist can test paths synchronously,
 * and loads sprite lists. AddressableAsset<T> and AddressableAssets<T> start a single-asset or
 * label-wide load in their constructors. As CustomYieldInstruction subclasses they keep a
 * coroutine waiting until the load completes, then hand the result to a callback and expose
 * releaseAction to free the load handle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using UnityEngine.U2D;

namespace Script.Addressable
{
    public static class AddressableAsset
    {
        public const string PrefixPath = "Assets/_myProject/Addressable";
        public const string TargetPath = "DLC";
        private static bool IsInitialized { get; set; }
        private static List<string> paths;
        /// <summary>
        /// Callbacks queued across Initialize calls. A completion runs all queued ones and then
        /// replaces the list, so each runs once.
        /// </summary>
        private static List<Action> _onCompActions = new List<Action>();
        /// <summary>
        /// True from a call to Initialize(Action) until the coroutine overload's callback clears
        /// it; the callback-only overload never resets it.
        /// </summary>
        private static bool _initializeWait = false;

        public static void Initialize(Action onCompleted)
        {
            _initializeWait = true;
            _onCompActions.Add(onCompleted);
            paths = new List<string>();
            // Each call starts its own InitializeAsync, even when one is already in progress.
            var handle = Addressables.InitializeAsync();
            handle.Completed += _ =>
            {
                IsInitialized = true;
                // Replaces the empty list set above with every locator key as a string, so Exist
                // can compare paths without another async call.
                paths = handle.Result.Keys.Select(v => v.ToString()).ToList();
                foreach (var onCompAction in _onCompActions)
                {
                    onCompAction.Invoke();
                }
                _onCompActions = new List<Action>();
            };
        }

        /// <summary>
        /// Coroutine form: it ends at once if initialization finished or any Initialize call is
        /// still pending, so a second caller does not wait for the first. Otherwise it waits until
        /// its own callback clears _initializeWait.
        /// </summary>
        public static IEnumerator Initialize()
        {
            if (IsInitialized)
                yield break;
            if (_initializeWait)
                yield break;
            Initialize(() =>
            {
                _initializeWait = false;
            });
            yield return new WaitWhile(() => _initializeWait);
        }

        /// <summary>
        /// Throws until initialization has completed. Spaces are removed from path before an exact,
        /// case-sensitive match against the cached keys, so "UI/My Icon" is looked up as
        /// "UI/MyIcon".
        /// </summary>
        public static bool Exist(string path)
        {
            if (!IsInitialized) throw new Exception("初期化してください");

            var ckFileName = path.Replace(" ", "");

            try
            {
                return paths.Exists(v => v == ckFileName);
            }
            catch (InvalidOperationException ex)
            {
                Debug.Log(ex.Message);

                Debug.Log($"■■ ExAsset::{ckFileName}のパスは存在しませんでした ■■■■■■■■■■■■■■■■");
                return false;
            }
            catch (Exception ex)
            {
                throw new Exception($"Error: Exist({path})", ex);
            }
        }

        public delegate void OnSpriteLoaded(IList<Sprite> result);

        /// <summary>
        /// Because this is async void the caller cannot await it and learns of completion only
        /// through onSpriteLoaded.
        /// </summary>
        public static async void LoadMultipleSprite(string path, OnSpriteLoaded onSpriteLoaded = null)
        {
            IList<Sprite> result = await Addressables.LoadAssetAsync<IList<Sprite>>(path).Task;
            onSpriteLoaded?.Invoke(result);
        }
    }

    public class AddressableAsset<T> : ExAssetBase<T> where T : UnityEngine.Object
    {
        public delegate void OnCompleted(T result, AddressableAsset<T> loadData);

        public delegate void OnError();

        /// <summary>
        /// Cleared when the load completes, whether it succeeds or fails, which ends any coroutine
        /// yielding this object.
        /// </summary>
        private bool _keepWaiting;
        private T result;
        public override bool keepWaiting => _keepWaiting;
        public override T Result => result;

        public Action releaseAction { get; private set; }

        /// <summary>
        /// Loading starts as soon as the object is constructed. A null result counts as failure: it
        /// calls onError and leaves releaseAction null.
        /// </summary>
        public AddressableAsset(string path, OnCompleted onCompleted = null,
            OnError onError = null)
        {
            AsyncOperationHandle<T> load = Addressables.LoadAssetAsync<T>(path);
            _keepWaiting = true;
            load.Completed += handle =>
            {
                _keepWaiting = false;

                if (handle.Result != null)
                {
                    result = handle.Result;
                    // Set only on success, before onCompleted, so that callback can record it.
                    releaseAction = () => Addressables.Release(load);
                    onCompleted?.Invoke(result, this);
                }
                else
                {
                    result = null;
                    onError?.Invoke();
                }
            };
        }

        public static AddressableAsset<T> LoadAsync(string path, OnCompleted onCompleted = null, OnError onError = null)
        {
            return new AddressableAsset<T>(path, onCompleted, onError);
        }
    }

    public class AddressableAssets<T> : ExAssetBase<T> where T : UnityEngine.Object
    {
        public delegate void OnCompleted(IList<T> result, AddressableAssets<T> loadData);

        public delegate void OnError();

        private bool _keepWaiting;
        private T result;
        private IList<T> list;
        public override bool keepWaiting => _keepWaiting;
        public override T Result => result;

        public Action releaseAction { get; private set; }

        public AddressableAssets(string label, OnCompleted onCompleted = null,
            OnError onError = null)
        {
            // Loads every asset under label with no per-asset callback.
            AsyncOperationHandle<IList<T>> load = Addressables.LoadAssetsAsync<T>(label, null);
            _keepWaiting = true;
            load.Completed += handle =>
            {
                _keepWaiting = false;

                if (handle.Result != null)
                {
                    onCompleted?.Invoke(handle.Result, this);
                    // Assigned after onCompleted returns, so it is still null inside that
                    // callback, unlike in AddressableAsset<T>.
                    releaseAction = () => Addressables.Release(load);
                }
                else
                {
                    result = null;
                    onError?.Invoke();
                }
            };
        }

        public static AddressableAssets<T> LoadAssetsAsync(string label, OnCompleted onCompleted = null,
            OnError onError = null)
        {
            return new AddressableAssets<T>(label, onCompleted, onError);
        }
    }

    /// <summary>
    /// Common base so both loaders can be yielded in a coroutine through
    /// CustomYieldInstruction.keepWaiting and expose a typed Result.
    /// </summary>
    public abstract class ExAssetBase<T> : CustomYieldInstruction
        where T : UnityEngine.Object
    {
        public abstract T Result { get; }
    }
}
