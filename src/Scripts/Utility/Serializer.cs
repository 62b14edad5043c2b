/*
 * Converts objects to and from compact JSON through one shared FullSerializer instance, configured
 * so members marked with SaveLocalAttribute are serialized. Serialization failures are only
 * logged. FromJSON reports a parse or deserialize failure through its out flag and returns null.
 * Encrypt and Decrypt are a separate pair of character shifts that undo each other.
 */
using FullSerializer;
using System;
using UnityEngine;
public static class Serializer
{
	private const bool USE_ENCRYPTION = false;

	private static readonly fsSerializer localSerializer;

	static Serializer()
	{
		localSerializer = new fsSerializer();
		localSerializer.Config.SerializeAttributes = new Type[]
		{
			typeof(SaveLocalAttribute)
		};
	}

	public static string ToJSON<T>(T obj)
	{
		return ToJSON(typeof(T), obj);
	}

	public static string ToJSON(Type type, object value)
	{
		// On failure the messages are logged, but the resulting data is still printed and
		// returned.
		fsResult result = localSerializer.TrySerialize(type, value, out fsData data);
		if (result.Failed)
		{
			foreach (string rawMessage in result.RawMessages)
			{
				Debug.Log(rawMessage);
			}
		}
		return fsJsonPrinter.CompressedJson(data);
	}

	public static T FromJSON<T>(string serializedState)
	{
		bool outFailed;
		return (T)FromJSON(typeof(T), serializedState, out outFailed);
	}

	public static T FromJSON<T>(string serializedState, out bool failed)
	{
		return (T)FromJSON(typeof(T), serializedState, out failed);
	}

	public static object FromJSON(Type type, string serializedState, out bool failed)
	{
		fsResult result = fsJsonParser.Parse(serializedState, out fsData data);
		try
		{
			// The assert throws on warnings as well as errors, so a warning also counts as failure
			// here.
			result.AssertSuccessWithoutWarnings();
		}
		catch
		{
			failed = true;
			foreach (string rawMessage in result.RawMessages)
			{
				Debug.LogError("PARSE ERROR".Brackets() + " " + rawMessage);
			}
			return null;
		}
		object deserialized = null;
		fsResult deserializeResult = localSerializer.TryDeserialize(data, type, ref deserialized);
		try
		{
			deserializeResult.AssertSuccessWithoutWarnings();
		}
		catch
		{
			failed = true;
			foreach (string rawMessage in deserializeResult.RawMessages)
			{
				Debug.LogError("DESERIALIZE ERROR".Brackets() + " " + rawMessage);
			}
			return null;
		}
		failed = false;
		return deserialized;
	}

	public static string Encrypt(string input)
	{
		char[] array = input.ToCharArray();
		for (int i = 0; i < array.Length; i++)
		{
			// Even codes drop by 2 and odd codes by 4. Parity is kept, so Decrypt knows which
			// amount to add back. For example, 'b' (98) becomes '`' (96), and Decrypt turns 96
			// back into 98.
			if (array[i] % 2 == 0)
			{
				array[i] = (char)(array[i] - 2);
			}
			else
			{
				array[i] = (char)(array[i] - 4);
			}
		}
		return new string(array);
	}

	public static string Decrypt(string input)
	{
		char[] array = input.ToCharArray();
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] % 2 == 0)
			{
				array[i] = (char)(array[i] + 2);
			}
			else
			{
				array[i] = (char)(array[i] + 4);
			}
		}
		return new string(array);
	}
}
