/*
 * Enumerates no items: MoveNext always returns false, Current is default(T), and Reset and Dispose
 * do nothing, so it can serve for any empty sequence.
 */
using System.Collections.Generic;
using System.Collections;

namespace Torvolia.Quizocalypse.Utility
{
    public class EmptyEnumerator<T>: IEnumerator<T>
    {

        public T Current
        {
            get { return default(T); }
        }

        object IEnumerator.Current
        {
            get { return Current; }
        }

        public void Dispose()
        {
            
        }

        public bool MoveNext()
        {
            return false;
        }

        public void Reset()
        {
        }
    }
}
