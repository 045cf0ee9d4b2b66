/*
 * Turns objects into bytes and back through one shared DataSerializer, in memory or through files;
 * the file methods wrap the byte methods or the same model.
 */
using System;
using System.IO;

/// <summary>
/// Reads and writes the proto classes through the precompiled DataSerializer model.
/// </summary>
public static class ProtoLoader
{
	private static readonly DataSerializer model = new DataSerializer();

	public static bool IsSupport(Type type)
	{
		return model.IsDefined(type);
	}

	public static byte[] Serialize<T>(T obj)
	{
		using (MemoryStream stream = new MemoryStream())
		{
			model.Serialize(stream, obj);
			return stream.ToArray();
		}
	}

	public static T Deserialize<T>(byte[] data)
	{
		// Null input becomes zero bytes, avoiding the MemoryStream constructor's null failure.
		using (MemoryStream stream = new MemoryStream(data ?? new byte[0]))
		{
			return (T)model.Deserialize(stream, null, typeof(T));
		}
	}

	public static T LoadObjectFromPath<T>(string path)
	{
		return Deserialize<T>(File.ReadAllBytes(path));
	}

	public static void SaveObjectToPath(string dir, string fileName, object obj)
	{
		// CreateDirectory makes missing folders; File.Create then replaces any same-named file.
		Directory.CreateDirectory(dir);
		using (FileStream stream = File.Create(Path.Combine(dir, fileName)))
		{
			model.Serialize(stream, obj);
		}
	}
}
