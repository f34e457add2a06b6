/*
 * Adapts delegates into an IEqualityComparer<T> so that collections and LINQ can compare T with
 * caller-supplied logic. Equality always goes to the equality delegate. Hashing uses the optional
 * hash delegate, or else the object's own GetHashCode.
 */
using System.Collections.Generic;

namespace UI.Common
{
    public class GenericEqualityComparer<T> : IEqualityComparer<T>
    {
        readonly System.Func<T, T, bool> equalsFunc;

        readonly System.Func<T, int> hashFunc;

        public GenericEqualityComparer(System.Func<T, T, bool> equalsFunc)
        {
            this.equalsFunc = equalsFunc;
        }

        public GenericEqualityComparer(System.Func<T, T, bool> equalsFunc, System.Func<T, int> hashFunc)
        {
            this.equalsFunc = equalsFunc;
            this.hashFunc = hashFunc;
        }

        public bool Equals(T x, T y)
        {
            return equalsFunc(x, y);
        }

        public int GetHashCode(T obj)
        {
            // With no hash delegate, items that the equality delegate treats as equal must still
            // share GetHashCode, or hashed lookups will miss them.
            if (hashFunc == null)
            {
                return obj.GetHashCode();
            }
            return hashFunc(obj);
        }

    }

}
