// Stand-in for FullSerializer (JSON serializer): attributes, config and the converter base classes.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public sealed class fsObjectAttribute : Attribute
	{
		public Type[] PreviousModels;
		public string VersionString;
		public fsMemberSerialization MemberSerialization = fsMemberSerialization.Default;

		public fsObjectAttribute() { }

		public fsObjectAttribute(string versionString, params Type[] previousModels)
		{
			VersionString = versionString;
			PreviousModels = previousModels;
		}
	}

	public class fsConfig
	{
		public Type[] SerializeAttributes = { typeof(UnityEngine.SerializeField) };
		public Type[] IgnoreSerializeAttributes = { typeof(NonSerializedAttribute) };
		public fsMemberSerialization DefaultMemberSerialization = fsMemberSerialization.Default;
	}

	public abstract class fsBaseConverter
	{
		public fsSerializer Serializer;

		public virtual object CreateInstance(fsData data, Type storageType)
		{
			return storageType.IsValueType ? Activator.CreateInstance(storageType) : null;
		}

		public abstract fsResult TrySerialize(object instance, out fsData serialized, Type storageType);
		public abstract fsResult TryDeserialize(fsData data, ref object instance, Type storageType);

		/// <summary>
		/// overrideConverterType is ignored here; FullSerializer passes it on so that the member is
		/// serialized with that converter.
		/// </summary>
		protected fsResult SerializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, T value)
		{
			fsData memberData;
			var result = Serializer.TrySerialize(typeof(T), value, out memberData);
			if (result.Succeeded) data[name] = memberData;
			return result;
		}

		/// <summary>
		/// Here too overrideConverterType is ignored, unlike FullSerializer.
		/// </summary>
		protected fsResult DeserializeMember<T>(Dictionary<string, fsData> data, Type overrideConverterType, string name, out T value)
		{
			fsData memberData;
			value = default(T);
			if (!data.TryGetValue(name, out memberData)) return fsResult.Fail("Unable to find member \"" + name + "\"");
			object storage = null;
			var result = Serializer.TryDeserialize(memberData, typeof(T), ref storage);
			if (storage != null) value = (T)storage;
			return result;
		}
	}

	// Converts exactly one model type; the serializer finds every subclass in the loaded assemblies.
	public abstract class fsDirectConverter : fsBaseConverter
	{
		public abstract Type ModelType { get; }
	}

	public abstract class fsDirectConverter<TModel> : fsDirectConverter
	{
		public override Type ModelType { get { return typeof(TModel); } }

		public sealed override fsResult TrySerialize(object instance, out fsData serialized, Type storageType)
		{
			var dict = new Dictionary<string, fsData>(StringComparer.Ordinal);
			var result = DoSerialize((TModel)instance, dict);
			serialized = new fsData(dict);
			return result;
		}

		public sealed override fsResult TryDeserialize(fsData data, ref object instance, Type storageType)
		{
			if (!data.IsDictionary) return fsResult.Fail(GetType().Name + " expected an object but got " + data);
			var model = (TModel)instance;
			var result = DoDeserialize(data.AsDictionary, ref model);
			instance = model;
			return result;
		}

		protected abstract fsResult DoSerialize(TModel model, Dictionary<string, fsData> serialized);
		protected abstract fsResult DoDeserialize(Dictionary<string, fsData> data, ref TModel model);
	}
}
