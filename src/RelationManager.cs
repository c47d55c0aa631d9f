using System.Collections.Generic;

/// <summary>
/// Static registry of scripts, one per type argument. Scripts register under GetType().ToString()
/// (ShieldPower under its object's name); a key never registered reads as null.
/// </summary>
public class RelationManager<T>
{
	private static Dictionary<string, T> instances = new Dictionary<string, T>();

	public static void Register(string key, T instance)
	{
		instances[key] = instance;
	}

	public static T GetInstance(string key)
	{
		T instance;
		instances.TryGetValue(key, out instance);
		return instance;
	}

	public static T GetInstance()
	{
		return GetInstance(typeof(T).ToString());
	}
}
