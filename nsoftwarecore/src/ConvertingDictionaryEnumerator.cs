/*
 * Wraps a dictionary enumerator so that keys pass through unchanged and each value goes through
 * the supplied converter when it is read, while moving and resetting are handed to the wrapped
 * enumerator.
 */
using System.Collections;
using nsoftware.core;
#pragma warning disable 1591

namespace nsoftware.core {
    internal class ConvertingDictionaryEnumerator : System.Collections.IDictionaryEnumerator {
      private System.Collections.IDictionaryEnumerator inner = null;
      private iph80az converter;
      internal ConvertingDictionaryEnumerator(System.Collections.IDictionaryEnumerator enumerator, iph80az valueConverter) {
inner = enumerator;
converter = valueConverter;
      }
      protected object ConvertValue(object value) {
        // A null value comes back as null without calling the converter.
        return value == null ? null : converter(value);
      }
      /// <summary>
      /// Each read builds a new entry, so the converter runs again every time.
      /// </summary>
      public System.Collections.DictionaryEntry Entry { get { return new System.Collections.DictionaryEntry(Key, Value); } }
      public object Key { get { return inner.Key; } }
      public object Value { get { return ConvertValue(inner.Value); } }
      public bool MoveNext() {
        return inner.MoveNext();
      }
      public void Reset() {
        inner.Reset();
      }
      /// <summary>
      /// Returns the boxed entry with its value already converted.
      /// </summary>
      public object Current { get { return Entry; } }
    }
}
#pragma warning restore 1591
