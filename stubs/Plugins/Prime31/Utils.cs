// Stand-in for Prime31's Utils helper: logObject writes an object's public fields to the log.
using UnityEngine;

namespace Prime31
{
	/// <summary>
	/// Debug helpers.
	/// </summary>
	public class Utils
	{
		public static void logObject(object obj)
		{
			if (obj == null)
			{
				Debug.Log("null");
				return;
			}
			string text = obj.GetType().Name;
			foreach (System.Reflection.FieldInfo field in obj.GetType().GetFields())
				text += "\n" + field.Name + ": " + field.GetValue(obj);
			Debug.Log(text);
		}
	}
}
