/*
 * Holds one shared static Hashtable, null until some code assigns it.
 */
using System.Collections;

internal class HashtableCache {
	internal static Hashtable Cache;
}
