using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

public static class Utils
{
    /// <summary>
    /// One T per element under the root; each attribute sets the property of the same name
    /// (int, float, string, or an enum by member name).
    /// </summary>
    public static List<T> LoadXML<T>(string path) where T : new()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Resources.Load<TextAsset>(path).text);
        List<T> list = new List<T>();
        foreach (XmlNode node in doc.DocumentElement.ChildNodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            T item = new T();
            foreach (XmlAttribute attr in node.Attributes)
            {
                PropertyInfo prop = typeof(T).GetProperty(attr.Name);
                object value;
                if (prop.PropertyType.IsEnum)
                {
                    value = Enum.Parse(prop.PropertyType, attr.Value);
                }
                else
                {
                    value = Convert.ChangeType(attr.Value, prop.PropertyType, CultureInfo.InvariantCulture);
                }
                prop.SetValue(item, value);
            }
            list.Add(item);
        }
        return list;
    }
}
