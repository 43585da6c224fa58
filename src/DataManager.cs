/*
 * Shared static key-value store; only the Hashtable map starts allocated, the other two start
 * null.
 */
using System.Collections;
using System.Collections.Generic;

public class DataManager
{
	public static Dictionary<string, int> dataInt;
	public static Dictionary<string, string> dataString;
	public static Dictionary<string, Hashtable> dataHashtable = new Dictionary<string, Hashtable>();
}
