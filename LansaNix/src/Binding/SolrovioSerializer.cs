using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace LansaNix.Binding {

/// <summary>
/// Writes values for the page as JSON text and turns the page's JSON back into values.
/// A SolrovioType becomes an object of the members its flags select, named as declared and in
/// declaration order (fields, then properties; base type first). Any other object gives its public
/// fields (Vector2 gives x and y). Lists and arrays become arrays, enums their number.
/// </summary>
internal static class SolrovioSerializer {

  internal static string Serialize(object value) {
    StringBuilder json = new StringBuilder();
    Write(json, value);
    return json.ToString();
  }

  private static void Write(StringBuilder json, object value) {
    if (value == null) {
      json.Append("null");
    } else if (value is string || value is char) {
      WriteString(json, value.ToString());
    } else if (value is bool) {
      json.Append((bool)value ? "true" : "false");
    } else if (value is Enum) {
      json.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
    } else if (value is IConvertible) {
      json.Append(((IConvertible)value).ToString(CultureInfo.InvariantCulture));
    } else if (value is IEnumerable) {
      json.Append('[');
      bool first = true;
      foreach (object item in (IEnumerable)value) {
        if (!first)
          json.Append(',');
        first = false;
        Write(json, item);
      }
      json.Append(']');
    } else {
      json.Append('{');
      bool first = true;
      foreach (MemberInfo member in BoundMembers(value.GetType())) {
        if (!first)
          json.Append(',');
        first = false;
        WriteString(json, member.Name);
        json.Append(':');
        Write(json, (member is FieldInfo) ? ((FieldInfo)member).GetValue(value) : ((PropertyInfo)member).GetValue(value, null));
      }
      json.Append('}');
    }
  }

  private static void WriteString(StringBuilder json, string text) {
    json.Append('"');
    foreach (char c in text) {
      switch (c) {
        case '"': json.Append("\\\""); break;
        case '\\': json.Append("\\\\"); break;
        case '\n': json.Append("\\n"); break;
        case '\r': json.Append("\\r"); break;
        case '\t': json.Append("\\t"); break;
        default:
          if (c < ' ')
            json.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
          else
            json.Append(c);
          break;
      }
    }
    json.Append('"');
  }

  /// <summary>
  /// The members written for a type and read back into it. Members appear in metadata order, which
  /// is their declaration order.
  /// </summary>
  private static List<MemberInfo> BoundMembers(Type type) {
    List<MemberInfo> members = new List<MemberInfo>();
    if (type.BaseType != null && type.BaseType != typeof(object) && type.BaseType != typeof(ValueType))
      members.AddRange(BoundMembers(type.BaseType));
    SolrovioTypeAttribute bound = (SolrovioTypeAttribute)Attribute.GetCustomAttribute(type, typeof(SolrovioTypeAttribute), false);
    PropertyBindingFlags flags = (bound != null) ? bound.Flags : PropertyBindingFlags.Public | PropertyBindingFlags.Field;
    if ((flags & PropertyBindingFlags.Public) == 0)
      return members;
    BindingFlags lookup = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
    if ((flags & PropertyBindingFlags.Field) != 0) {
      FieldInfo[] fields = type.GetFields(lookup);
      Array.Sort(fields, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
      members.AddRange(fields);
    }
    if ((flags & PropertyBindingFlags.Property) != 0) {
      PropertyInfo[] properties = type.GetProperties(lookup);
      Array.Sort(properties, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
      foreach (PropertyInfo property in properties) {
        if (property.CanRead && property.GetIndexParameters().Length == 0)
          members.Add(property);
      }
    }
    return members;
  }

  /// <summary>
  /// Parses JSON text into plain values: null, bool, double, string, List of object (arrays) and
  /// Dictionary of string to object (objects).
  /// </summary>
  internal static object Parse(string json) {
    using (JsonDocument document = JsonDocument.Parse(json))
      return ToPlain(document.RootElement);
  }

  private static object ToPlain(JsonElement element) {
    switch (element.ValueKind) {
      case JsonValueKind.Object:
        Dictionary<string, object> result = new Dictionary<string, object>();
        foreach (JsonProperty property in element.EnumerateObject())
          result[property.Name] = ToPlain(property.Value);
        return result;
      case JsonValueKind.Array:
        List<object> items = new List<object>();
        foreach (JsonElement item in element.EnumerateArray())
          items.Add(ToPlain(item));
        return items;
      case JsonValueKind.String: return element.GetString();
      case JsonValueKind.Number: return element.GetDouble();
      case JsonValueKind.True: return true;
      case JsonValueKind.False: return false;
      default: return null;
    }
  }

  /// <summary>
  /// Turns a parsed value into the given type: strings, bools, numbers, enums, lists, arrays, and
  /// objects whose bound members are set by name. A missing value gives the type's default.
  /// </summary>
  internal static object ToType(object value, Type type) {
    if (value == null)
      return type.IsValueType ? Activator.CreateInstance(type) : null;
    if (type.IsInstanceOfType(value))
      return value;
    if (type.IsEnum)
      return Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
    if (typeof(IConvertible).IsAssignableFrom(type))
      return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    if (type.IsArray) {
      List<object> items = (List<object>)value;
      Array array = Array.CreateInstance(type.GetElementType(), items.Count);
      for (int i = 0; i < items.Count; i++)
        array.SetValue(ToType(items[i], type.GetElementType()), i);
      return array;
    }
    if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType) {
      IList list = (IList)Activator.CreateInstance(type);
      foreach (object item in (List<object>)value)
        list.Add(ToType(item, type.GetGenericArguments()[0]));
      return list;
    }
    Dictionary<string, object> values = (Dictionary<string, object>)value;
    object result = Activator.CreateInstance(type);
    foreach (MemberInfo member in BoundMembers(type)) {
      object memberValue;
      if (!values.TryGetValue(member.Name, out memberValue))
        continue;
      if (member is FieldInfo)
        ((FieldInfo)member).SetValue(result, ToType(memberValue, ((FieldInfo)member).FieldType));
      else if (((PropertyInfo)member).CanWrite)
        ((PropertyInfo)member).SetValue(result, ToType(memberValue, ((PropertyInfo)member).PropertyType), null);
    }
    return result;
  }
}

}
