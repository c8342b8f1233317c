/*
 * Saves an object graph to a file with BinaryFormatter and reads it back. Both methods catch and
 * log every exception instead of throwing, so a failed write does nothing visible to the caller. A
 * failed or missing read returns null.
 */
using UnityEngine;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public abstract class BinaryFileHelper {
	
	protected BinaryFileHelper() {}
	
	public static void WriteToFile (string filePath, object data) {
		try {
			using (Stream stream = File.Create (filePath)) {
				BinaryFormatter f = new BinaryFormatter ();
				f.Serialize (stream, data);
			}
				
		} catch (System.Exception e) {
			Debug.LogException (e);
		}
	}
			
	public static object ReadFromFile (string filePath) {
		if (File.Exists (filePath)) {
			object o = null;
			try {
				using (Stream stream = File.OpenRead (filePath)) {
					BinaryFormatter f = new BinaryFormatter ();
					o = f.Deserialize(stream);
				}
			} catch (System.Exception e) {
				Debug.LogException (e);					
			}
			// Still null if Deserialize threw, so callers cannot tell a failed read from a file
			// that stored null.
			return o;
		} else {
			Debug.LogWarning("File \"" + filePath + "\" not found! Returning null.");
		}
		
		return null;
	}	
}
