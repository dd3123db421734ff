// Stand-in for the Unity engine (no Unity here): the transform hierarchy, and the cloning that Instantiate does.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null)
			{
				newParent.children.Add(this);
				if (newParent.gameObject.isAsset) Player.MarkAsset(gameObject);
			}
			if (worldPositionStays)
			{
				position = pos; rotation = rot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		private static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		private static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Walks a copy of the children taken when the loop starts, so reparenting or destroying
		/// children inside a foreach skips none of them; Unity's enumerator reads the live children
		/// by index, where removing one during the loop skips the next.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (var part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 lossyScale { get { return parentTransform == null ? localScale : Mul(parentTransform.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value.x, value.y, value.z); } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Mul(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = Inverse(rotation) * (p - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
		}

		public void Translate(Vector3 translation) { position += rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z); }
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.AngleAxis(angle, axis); }

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			var s = (Transform)source;
			localPosition = s.localPosition; localRotation = s.localRotation; localScale = s.localScale;
		}
	}

	/// <summary>Instantiate: copies a hierarchy with the fields Unity serializes, pointing references inside it at the copy.</summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original is GameObject || original is Component)
			{
				GameObject source = original as GameObject ?? ((Component)original).gameObject;
				var map = new Dictionary<Object, Object>();
				GameObject copy = CopyHierarchy(source, null, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component c) ((Component)pair.Value).CopyFrom(c, map);
				copy.transform.localPosition = position ?? source.transform.position;
				copy.transform.localRotation = rotation ?? source.transform.rotation;
				copy.transform.localScale = source.transform.localScale;
				copy.name = source.name + "(Clone)";
				Player.WakeHierarchy(copy);
				return map[original];
			}
			var clone = (Object)System.Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, clone, new Dictionary<Object, Object>());
			clone.name = original.name + "(Clone)";
			return clone;
		}

		private static GameObject CopyHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			bool wasReady = Player.Ready;
			Player.Ready = false;
			var go = new GameObject(source.name);
			Player.Ready = wasReady;
			go.tag = source.tag; go.layer = source.layer; go.activeSelfFlag = source.activeSelfFlag;
			if (parent != null) go.transform.SetParent(parent, false);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (var c in source.components.Skip(1))
			{
				if (c.destroyed) continue;
				var cc = (Component)System.Activator.CreateInstance(c.GetType(), true);
				cc.gameObject = go;
				go.components.Add(cc);
				map[c] = cc;
			}
			foreach (var child in source.transform.children) CopyHierarchy(child.gameObject, go.transform, map);
			return go;
		}

		private static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(System.NonSerializedAttribute), false)) return false;
			if (f.FieldType.IsSubclassOf(typeof(System.Delegate))) return false;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType);
		}
		/// <summary>The types Unity serializes: primitives, strings, enums, its own objects and structs, [Serializable] classes, and arrays and lists of them.</summary>
		private static bool Serializable(System.Type t)
		{
			// Because element types are checked by recursion, arrays of arrays and lists of lists
			// pass here, though Unity does not serialize such nested collections.
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == typeof(Object).Assembly) || t.IsDefined(typeof(System.SerializableAttribute), false);
		}

		/// <summary>As a scene authored in Unity's editor holds them: serialized arrays, lists and strings are never null, nor are serializable classes.</summary>
		internal static void SerializedDefaults(object target, int depth)
		{
			if (depth > 7) return;
			for (var t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f) || f.GetValue(target) != null) continue;
					var ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray) f.SetValue(target, System.Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, System.Activator.CreateInstance(ft));
					else if (!ft.IsValueType && !typeof(Object).IsAssignableFrom(ft) && ft.IsDefined(typeof(System.SerializableAttribute), false)
						&& ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null)
					{
						var value = System.Activator.CreateInstance(ft, true);
						SerializedDefaults(value, depth + 1);
						f.SetValue(target, value);
					}
				}
		}

		internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
		{
			for (var t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour) || (t == typeof(Behaviour) && f.Name != "enabledFlag")) continue;
					if (engineType ? f.IsStatic || f.IsLiteral : !Serialized(f)) continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map, engineType));
				}
			}
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, bool engine)
		{
			// A null value stays null in the copy; for a serialized field Unity's serialization
			// gives the copy an empty string, array or list, or a new instance of a serializable
			// class, in its place.
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string) return value;
			if (value is System.Array array)
			{
				var copy = System.Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, engine), i);
				return copy;
			}
			if (value is IList list && type.IsGenericType)
			{
				var copy = (IList)System.Activator.CreateInstance(type);
				foreach (var item in list) copy.Add(CopyValue(item, map, engine));
				return copy;
			}
			if (value is IDictionary dict)
			{
				var copy = (IDictionary)System.Activator.CreateInstance(type);
				foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map, engine);
				return copy;
			}
			if (type.IsValueType) return value;
			if (type.IsDefined(typeof(System.SerializableAttribute), false) && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) != null)
			{
				var copy = System.Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return engine ? value : null;
		}
	}
}
