// Stand-in for Unity's serializer: the defaults it gives a script's serialized fields, and the copy that
// Instantiate makes of them (references inside the cloned hierarchy pointed at the clone's own).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Serializer
	{
		static Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> Fields(Type p_Type)
		{
			List<FieldInfo> l;
			if (s_Fields.TryGetValue(p_Type, out l)) return l;
			l = new List<FieldInfo>();
			for (Type t = p_Type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsNotSerialized && Serializable(f.FieldType))
						l.Add(f);
			s_Fields[p_Type] = l;
			return l;
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// An array of arrays passes here, and a List of Lists passes on the next line, because
			// only the outer type is checked; Unity serializes neither jagged arrays nor nested
			// lists.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			return t.IsValueType && t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false) || t == typeof(GUIStyle);
		}

		static bool Class(Type t)
		{
			return !t.IsValueType && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsArray && !(t.IsGenericType);
		}

		// the defaults: null strings "", null arrays and lists empty, null serializable classes new
		internal static void Fill(object p_Target)
		{
			foreach (FieldInfo f in Fields(p_Target.GetType()))
			{
				object v = f.GetValue(p_Target);
				Type t = f.FieldType;
				if (v == null)
				{
					if (t == typeof(string)) v = string.Empty;
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (t.IsGenericType) v = Activator.CreateInstance(t);
					else if (Class(t)) { v = Activator.CreateInstance(t, true); Fill(v); }
					f.SetValue(p_Target, v);
				}
				else if (v is IList && !(v is Array && ((Array)v).Length == 0))
				{
					Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
					if (Class(e))
					{
						IList list = (IList)v;
						for (int i = 0; i < list.Count; i++)
							if (list[i] == null) { object n = Activator.CreateInstance(e, true); Fill(n); list[i] = n; }
					}
				}
				else if (Class(t) && !(v is GUIStyle)) Fill(v);
			}
		}

		internal static void Copy(object p_Src, object p_Dst, Dictionary<Object, Object> p_Map)
		{
			foreach (FieldInfo f in Fields(p_Src.GetType()))
				f.SetValue(p_Dst, Clone(f.GetValue(p_Src), f.FieldType, p_Map));
		}

		static object Clone(object v, Type t, Dictionary<Object, Object> p_Map)
		{
			if (v == null) return null;
			if (v is Object)
			{
				Object o;
				return p_Map.TryGetValue((Object)v, out o) ? o : v;
			}
			if (v is string || t.IsValueType) return v;
			if (v is Array)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Clone(a.GetValue(i), t.GetElementType(), p_Map), i);
				return n;
			}
			if (v is IList)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(Clone(e, t.GetGenericArguments()[0], p_Map));
				return n;
			}
			if (v is GUIStyle) return new GUIStyle((GUIStyle)v);
			object c = Activator.CreateInstance(v.GetType(), true);
			Copy(v, c, p_Map);
			return c;
		}
	}
}
