// Stand-in for the Visual J# class library's java.util (Microsoft's J# runtime, which no
// package registry serves): Vector, Set, HashSet and Iterator with only the members this
// project calls, backed by .NET collections.
using System.Collections;

namespace java.util {
	public interface Iterator {
		bool hasNext();
		object next();
	}

	public interface Set {
		bool add(object o);
		bool contains(object o);
	}

	class EnumeratorIterator : Iterator {
		IEnumerator enumerator;
		bool ahead;
		bool more;

		internal EnumeratorIterator(IEnumerable items) {
			enumerator = items.GetEnumerator();
		}

		public bool hasNext() {
			if (!ahead) {
				more = enumerator.MoveNext();
				ahead = true;
			}
			return more;
		}

		public object next() {
			if (!hasNext()) {
				throw new System.InvalidOperationException("No more elements");
			}
			ahead = false;
			return enumerator.Current;
		}
	}

	public class Vector {
		ArrayList items = new ArrayList();

		public bool add(object o) {
			items.Add(o);
			return true;
		}

		public Iterator iterator() {
			return new EnumeratorIterator(items);
		}
	}

	public class HashSet : Set {
		Hashtable items = new Hashtable();

		// null is a member like any other, as in java.util.HashSet.
		static readonly object NullKey = new object();

		public bool add(object o) {
			object key = o ?? NullKey;
			if (items.ContainsKey(key)) {
				return false;
			}
			items[key] = o;
			return true;
		}

		public bool contains(object o) {
			return items.ContainsKey(o ?? NullKey);
		}
	}
}
