// Stand-in for BayatGames SaveGamePro: SaveGame keeps each value as a JSON file under
// Application.persistentDataPath. Round-trips the game's save classes: every field, public or
// not (so properties with protected setters too), lists, dictionaries with DateTime keys, and a
// field typed object as the type of its value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace BayatGames.SaveGamePro
{
	public static class SaveGame
	{
		internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new SaveContractResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			DateTimeZoneHandling = DateTimeZoneHandling.RoundtripKind,
		};

		static string PathOf(string identifier) { return Path.Combine(Application.persistentDataPath, identifier + ".json"); }

		public static void Save<T>(string identifier, T value) { File.WriteAllText(PathOf(identifier), JsonConvert.SerializeObject(value, typeof(T), settings)); }

		public static T Load<T>(string identifier)
		{
			return Exists(identifier) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(PathOf(identifier)), settings) : default(T);
		}

		public static bool Exists(string identifier) { return File.Exists(PathOf(identifier)); }

		public static void Delete(string identifier)
		{
			if (Exists(identifier)) File.Delete(PathOf(identifier));
		}
	}

	/// <summary>Every instance field, public or not (so properties with protected setters too), but no engine objects or delegates.</summary>
	class SaveContractResolver : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type objectType)
		{
			var members = new List<MemberInfo>();
			for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Storable(f.FieldType) && !f.IsDefined(typeof(NonSerializedAttribute), true))
						members.Add(f);
			return members;
		}

		static bool Storable(Type type) { return !typeof(UnityEngine.Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type); }

		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			property.Readable = property.Writable = true;
			if (property.PropertyType == typeof(object)) property.Converter = new TypedValueConverter();
			return property;
		}
	}

	/// <summary>A value kept in a field typed object (a Tuple's Item2) is stored with its type, so an int loads back as an int, not an Int64.</summary>
	class TypedValueConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType) { return objectType == typeof(object); }

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteStartObject();
			writer.WritePropertyName("$type");
			writer.WriteValue(value.GetType().AssemblyQualifiedName);
			writer.WritePropertyName("$value");
			// A serializer of its own: the one passed in holds this value as being written and would write null.
			JsonSerializer.Create(SaveGame.settings).Serialize(writer, value);
			writer.WriteEndObject();
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null) return null;
			JObject stored = JObject.Load(reader);
			return stored["$value"].ToObject(Type.GetType((string)stored["$type"], true), serializer);
		}
	}
}
