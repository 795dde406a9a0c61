// A plain stand-in for the Unity engine: Resources reads prefabs, one JSON file each, from the
// Resources folder beside the program. A loaded prefab stays out of the scene until Instantiate
// clones it.
//
// A GameObject: name, tag, layer, active, position, rotation (Euler), scale, components, children.
// A component: "class" and its field values: numbers, bools, strings, enum names, [x, y, z]
// vectors, [r, g, b, a] colours, a Resources path for a prefab, "#child/path" for an object in the
// same prefab ("#" alone is its root), a name for a Material, and arrays of these.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public static class Resources {
		static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static Object Load(string path) {
			if (cache.TryGetValue(path, out Object loaded)) return loaded;
			string file = Path.Combine(root, path + ".json");
			if (!File.Exists(file)) return null;
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
			var fields = new List<(Component, JsonProperty)>();
			GameObject prefab = Build(doc.RootElement, null, fields);
			cache[path] = prefab;
			foreach (var (component, field) in fields) {
				FieldInfo f = FindField(component.GetType(), field.Name)
					?? throw new InvalidDataException($"{path}: {component.GetType().Name} has no field {field.Name}");
				// A JSON field the component type does not have throws here. Unity skips
				// serialized data for fields a script no longer has.
				f.SetValue(component, Convert(field.Value, f.FieldType, prefab));
			}
			return prefab;
		}

		public static Object[] LoadAll(string path) {
			string dir = Path.Combine(root, path);
			if (!Directory.Exists(dir)) return new Object[0];
			return Directory.GetFiles(dir, "*.json").OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Load(path + "/" + Path.GetFileNameWithoutExtension(f))).ToArray();
		}

		internal static void Reset() { cache.Clear(); }

		static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonProperty)> fields) {
			var go = new GameObject(e.GetProperty("name").GetString(), false);
			if (e.TryGetProperty("tag", out JsonElement v)) go.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (e.TryGetProperty("active", out v)) go.activeSelf = v.GetBoolean();
			Transform t = go.transform;
			if (e.TryGetProperty("position", out v)) t.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
			if (e.TryGetProperty("rotation", out v)) t.localRotation = Quaternion.Euler((Vector3)Convert(v, typeof(Vector3), null));
			if (e.TryGetProperty("scale", out v)) t.localScale = (Vector3)Convert(v, typeof(Vector3), null);
			t.SetParentRaw(parent);
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray()) {
					Component component = go.AddComponentInternal(FindType(c.GetProperty("class").GetString()));
					foreach (JsonProperty p in c.EnumerateObject())
						if (p.Name != "class") fields.Add((component, p));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement child in v.EnumerateArray()) Build(child, t, fields);
			return go;
		}

		static FieldInfo FindField(Type type, string name) =>
			Object.SerializedFields(type).FirstOrDefault(f => f.Name == name);

		// Component types by name, in the stand-in and in the game's assembly beside it.
		static Type FindType(string name) {
			if (types.TryGetValue(name, out Type found)) return found;
			Func<Type> search = () => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
				.SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException x) { return x.Types.Where(t => t != null).ToArray(); } })
				.FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
			found = search();
			if (found == null) {
				foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
					try { Assembly.LoadFrom(dll); } catch (Exception) { }
				found = search() ?? throw new InvalidDataException("No component type " + name);
			}
			return types[name] = found;
		}

		static object Convert(JsonElement v, Type type, GameObject prefab) {
			if (v.ValueKind == JsonValueKind.Null) return null;
			if (type == typeof(float)) return v.GetSingle();
			if (type == typeof(int)) return v.GetInt32();
			if (type == typeof(bool)) return v.GetBoolean();
			if (type == typeof(string)) return v.GetString();
			if (type.IsEnum) return Enum.Parse(type, v.GetString());
			if (type == typeof(LayerMask)) return (LayerMask)v.GetInt32();
			// Each Material field gets a new Material holding only the name, so two fields naming
			// one material get separate objects with no textures or shader. In Unity such fields
			// share one material asset.
			if (type == typeof(Material)) return new Material(v.GetString());
			float[] n = v.ValueKind == JsonValueKind.Array && !type.IsArray ? v.EnumerateArray().Select(x => x.GetSingle()).ToArray() : null;
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
			if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			if (type.IsArray) {
				JsonElement[] items = v.EnumerateArray().ToArray();
				Array array = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType(), prefab), i);
				return array;
			}
			if (typeof(Object).IsAssignableFrom(type)) {
				string path = v.GetString();
				GameObject go = path.StartsWith("#")
					? path.Substring(1).Split('/', StringSplitOptions.RemoveEmptyEntries).Aggregate(prefab.transform, (t, part) => t.Find(part)).gameObject
					: (GameObject)Load(path) ?? throw new InvalidDataException("No prefab " + path);
				return type.IsAssignableFrom(typeof(GameObject)) ? go : go.GetComponent(type);
			}
			object value = Activator.CreateInstance(type);
			foreach (JsonProperty p in v.EnumerateObject()) {
				FieldInfo f = FindField(type, p.Name);
				f.SetValue(value, Convert(p.Value, f.FieldType, prefab));
			}
			return value;
		}
	}
}
