// Stand-in for UnitySerializer (whydoidoit's level serializer, not here): its attributes and the LevelSerializer calls the game makes.
using System;
using System.Collections.Generic;

[AttributeUsage(AttributeTargets.Class)]
public sealed class SerializeAll : Attribute { }

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class SerializeThis : Attribute { }

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
public sealed class DoNotSerialize : Attribute { }

public static partial class LevelSerializer
{
	static List<string> prefabPaths = new List<string>();

	public static bool IsDeserializing { get; private set; }

	public static string SerializeLevel() { throw new NotSupportedException("saving is not written yet"); }

	public static void LoadSavedLevel(string data) { throw new NotSupportedException("loading is not written yet"); }

	public static void AddPrefabPath(string path)
	{
		if (!prefabPaths.Contains(path)) prefabPaths.Add(path);
	}
}
