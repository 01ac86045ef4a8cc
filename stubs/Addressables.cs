// Stand-in for Unity's Addressables package: a content catalog that the host's part fills with
// (address or label, asset) pairs, as a built game holds it. Every operation completes at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine.AddressableAssets.ResourceLocators;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public sealed class AsyncOperationHandle<TObject>
    {
        internal AsyncOperationHandle(TObject result) { Result = result; }
        public TObject Result { get; }
        public Task<TObject> Task => System.Threading.Tasks.Task.FromResult(Result);

        // The operation has completed when the handle is made, so a handler runs as soon as it is added.
        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add => value(this);
            remove { }
        }
    }
}

namespace UnityEngine.AddressableAssets.ResourceLocators
{
    public interface IResourceLocator
    {
        IEnumerable<object> Keys { get; }
    }
}

namespace UnityEngine.AddressableAssets
{
    public static class Addressables
    {
        // Host only: the content catalog.
        public static readonly List<(string key, Object asset)> Catalog = new List<(string key, Object asset)>();
        // Host only: how many handles have been released.
        public static int ReleaseCount { get; private set; }

        sealed class Locator : IResourceLocator
        {
            public IEnumerable<object> Keys => Catalog.Select(e => e.key).Distinct();
        }

        public static AsyncOperationHandle<IResourceLocator> InitializeAsync() => new AsyncOperationHandle<IResourceLocator>(new Locator());

        static IEnumerable<Object> Assets(object key, Type type) => Catalog.Where(e => Equals(e.key, key) && type.IsInstanceOfType(e.asset)).Select(e => e.asset);

        // The asset of type TObject at the address; for IList<X>, every X there. Null when there is none.
        public static AsyncOperationHandle<TObject> LoadAssetAsync<TObject>(object key)
        {
            var type = typeof(TObject);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IList<>))
            {
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()));
                foreach (var asset in Assets(key, type.GetGenericArguments()[0])) list.Add(asset);
                return new AsyncOperationHandle<TObject>(list.Count > 0 ? (TObject)list : default);
            }
            return new AsyncOperationHandle<TObject>((TObject)(object)Assets(key, type).FirstOrDefault());
        }

        // Every TObject under the label, each handed to the callback too. Null when there is none.
        public static AsyncOperationHandle<IList<TObject>> LoadAssetsAsync<TObject>(object key, Action<TObject> callback)
        {
            var list = Assets(key, typeof(TObject)).Cast<TObject>().ToList();
            if (callback != null) list.ForEach(callback);
            return new AsyncOperationHandle<IList<TObject>>(list.Count > 0 ? list : null);
        }

        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) => ReleaseCount++;
    }
}
