using System.Collections.Generic;
using UnityEngine;

namespace PoolSystem
{
    /// <summary>
    /// A pooled wrapper round one instance of a view: New hands out a recycled one or loads a new
    /// one, CallPoolRecyle hides it and keeps it for the next New.
    /// </summary>
    public abstract class PoolObject<T> where T : PoolObject<T>, new()
    {
        private static Stack<T> _pool = new Stack<T>();

        public GameObject Obj;

        protected static T New(string resPath)
        {
            if (_pool.Count > 0)
            {
                return _pool.Pop();
            }
            T poolObj = new T();
            poolObj.Obj = UtilsTools.LoadGameObject(resPath);
            poolObj.Init();
            return poolObj;
        }

        protected abstract void Init();

        public void CallPoolRecyle()
        {
            Obj.SetActive(false);
            _pool.Push((T)this);
        }
    }
}
