using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads a table from a text asset under Resources, e.g. "xmlData/SystemStrings". The file holds
/// one element per row under the root, and each child element of a row fills the public field or
/// property of the same name:
/// &lt;rows&gt;&lt;row&gt;&lt;index&gt;3&lt;/index&gt;&lt;str_en&gt;Text&lt;/str_en&gt;&lt;/row&gt;&lt;/rows&gt;
/// Elements without a matching member are skipped. A missing asset gives an empty list.
/// </summary>
public class MonoXmlParser
{
    public static List<T> Read<T>(string _path) where T : new()
    {
        return Read<T>(_path, false, false);
    }

    /// <summary>
    /// The two flags are part of the callers' signature; this reader treats every file alike.
    /// </summary>
    public static List<T> Read<T>(string _path, bool _flag1, bool _flag2) where T : new()
    {
        List<T> result = new List<T>();

        TextAsset asset = Resources.Load(_path) as TextAsset;
        if (asset == null)
        {
            Debug.Log("MonoXmlParser: no text asset at " + _path);
            return result;
        }

        XmlDocument document = new XmlDocument();
        document.LoadXml(asset.text);

        foreach (XmlNode rowNode in document.DocumentElement.ChildNodes)
        {
            if (rowNode.NodeType != XmlNodeType.Element) continue;

            T row = new T();
            foreach (XmlNode valueNode in rowNode.ChildNodes)
            {
                if (valueNode.NodeType != XmlNodeType.Element) continue;
                SetMember(row, valueNode.Name, valueNode.InnerText);
            }
            result.Add(row);
        }

        return result;
    }

    static void SetMember(object _target, string _name, string _text)
    {
        Type type = _target.GetType();

        FieldInfo field = type.GetField(_name, BindingFlags.Public | BindingFlags.Instance);
        if (field != null)
        {
            field.SetValue(_target, ConvertText(_text, field.FieldType));
            return;
        }

        PropertyInfo property = type.GetProperty(_name, BindingFlags.Public | BindingFlags.Instance);
        if (property != null && property.CanWrite)
        {
            property.SetValue(_target, ConvertText(_text, property.PropertyType), null);
        }
    }

    static object ConvertText(string _text, Type _type)
    {
        if (_type == typeof(string)) return _text;

        return Convert.ChangeType(_text.Trim(), _type, CultureInfo.InvariantCulture);
    }
}
