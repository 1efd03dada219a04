/*
 * Wraps one cached resource together with a status flag. CreateInstance marks the wrapper Cached.
 * DoShouldBeDispose only sets the flag, while Dispose releases the wrapped object, if there is
 * one, and drops the reference.
 */
using System;

namespace BaseLib.ResourceCache
{
    public enum Status
    {
        None,
        Cached,
        ShouldBeDispose,
    }
    public class Entity
    {
        protected Status _Status;
        public object _Resource;

        public Entity()
        {
            this._Status = Status.None;
        }
        public static Entity CreateInstance(object res)
        {
            Entity serv = new Entity();
            serv._Resource = res;
            serv._Status = Status.Cached;
            return serv;
        }

        #region 资源释放控制
        public bool IsShouldBeDispose
        {
            get
            {
                return _Status == Status.ShouldBeDispose;
            }
        }
        public void DoShouldBeDispose()
        {
            _Status = Status.ShouldBeDispose;
        }
        public void Dispose()
        {
            // The cast throws InvalidCastException for a resource that is not IDisposable. A null
            // resource passes the cast and returns without doing anything.
            IDisposable res = (IDisposable)this._Resource;
            if (res == null)
            {
                return;
            }

            res.Dispose();

            this._Resource = null;
        }
        #endregion 资源释放控制
    }
}
