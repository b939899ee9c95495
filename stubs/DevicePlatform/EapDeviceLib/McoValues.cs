// Stand-in for the device-communication platform: turns the values in the device file into MCO
// values and back.
//
// An <mco> holds its value as text, or as one of these elements:
//   <list> ... </list>              a List<T>
//   <collection> ... </collection>  a Collection<T>
//   <dictionary><entry key="k">v</entry></dictionary>   a Dictionary<string, string>
// whose children are all of one kind, which gives T: <mco name="...">value</mco> (an Mco whose
// value is text or again one of these elements), <list>, <collection>, or <item>text</item> (a
// string). An empty <list> or <collection> names its kind with of="mco|list|collection|item".
// The text of a top-level <mco> is read by its valueType: Boolean gives a bool, Integer an int,
// Float a double (invariant culture), every other type the text itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using McoCommonLib.MCObjectModel;
using ValueType = McoCommonLib.MCObjectModel.ValueType;

namespace EapDeviceLib
{
    internal static class McoValues
    {
        internal static ValueType GetValueType(XElement element)
        {
            string text = (string)element.Attribute("valueType");
            return text == null
                ? ValueType.String
                : SimulatedDevice.ParseEnum<ValueType>(text);
        }

        internal static object Read(XElement element, ValueType valueType)
        {
            XElement structure = element.Elements().FirstOrDefault();
            return structure != null ? ReadNode(structure) : Parse(element.Value, valueType);
        }

        internal static object Parse(string text, ValueType valueType)
        {
            object value;
            if (!TryParse(text, valueType, out value))
            {
                throw new EapException("\"" + text + "\" is not a " + valueType + " value in the device file.");
            }
            return value;
        }

        /// <summary>
        /// Whether a value written to an MCO of the given type can be stored as that type.
        /// </summary>
        internal static bool Fits(object value, ValueType valueType)
        {
            object parsed;
            bool structured = value is IEnumerable && !(value is string);
            return structured ? !IsScalar(valueType) : TryParse(Format(value), valueType, out parsed);
        }

        internal static void Write(XElement element, object value)
        {
            element.RemoveNodes();
            if (value is IEnumerable && !(value is string))
            {
                element.Add(WriteNode(value));
            }
            else if (value != null)
            {
                element.Add(new XText(Format(value)));
            }
        }

        internal static string Format(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        private static bool IsScalar(ValueType valueType)
        {
            return valueType == ValueType.Boolean
                || valueType == ValueType.Integer
                || valueType == ValueType.Float;
        }

        private static bool TryParse(string text, ValueType valueType, out object value)
        {
            string trimmed = text.Trim();
            switch (valueType)
            {
                case ValueType.Boolean:
                    bool flag;
                    bool isBool = bool.TryParse(trimmed, out flag);
                    value = flag;
                    return isBool;
                case ValueType.Integer:
                    int number;
                    bool isInt = int.TryParse(trimmed, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
                    value = number;
                    return isInt;
                case ValueType.Float:
                    double real;
                    bool isDouble = double.TryParse(trimmed, NumberStyles.Float, CultureInfo.InvariantCulture, out real);
                    value = real;
                    return isDouble;
                default:
                    value = text;
                    return true;
            }
        }

        private static object ReadNode(XElement node)
        {
            switch (node.Name.LocalName)
            {
                case "mco":
                    XElement structure = node.Elements().FirstOrDefault();
                    string name = (string)node.Attribute("name");
                    return structure != null
                        ? new Mco(name, ReadNode(structure), McoType.ObjectWithItems)
                        : new Mco(name, node.Value, McoType.PrimitiveValue);
                case "item":
                    return node.Value;
                case "dictionary":
                    return node.Elements("entry").ToDictionary(e => (string)e.Attribute("key"), e => e.Value);
                case "list":
                case "collection":
                    IList container = (IList)Activator.CreateInstance(TypeOf(node));
                    foreach (XElement child in node.Elements())
                    {
                        container.Add(ReadNode(child));
                    }
                    return container;
                default:
                    throw new EapException("Unknown element <" + node.Name + "> in the device file.");
            }
        }

        private static Type TypeOf(XElement node)
        {
            switch (node.Name.LocalName)
            {
                case "mco":
                    return typeof(Mco);
                case "item":
                    return typeof(string);
                case "dictionary":
                    return typeof(Dictionary<string, string>);
                case "list":
                    return typeof(List<>).MakeGenericType(ItemType(node));
                case "collection":
                    return typeof(Collection<>).MakeGenericType(ItemType(node));
                default:
                    throw new EapException("Unknown element <" + node.Name + "> in the device file.");
            }
        }

        private static Type ItemType(XElement container)
        {
            List<string> kinds = container.Elements().Select(e => e.Name.LocalName).Distinct().ToList();
            if (kinds.Count > 1)
            {
                throw new EapException("<" + container.Name + "> mixes " + string.Join(", ", kinds) + " in the device file.");
            }
            if (kinds.Count == 1)
            {
                return TypeOf(container.Elements().First());
            }

            switch ((string)container.Attribute("of") ?? "mco")
            {
                case "list":
                    return typeof(List<Mco>);
                case "collection":
                    return typeof(Collection<Mco>);
                case "item":
                    return typeof(string);
                default:
                    return typeof(Mco);
            }
        }

        private static XElement WriteNode(object value)
        {
            IDictionary dictionary = value as IDictionary;
            if (dictionary != null)
            {
                XElement written = new XElement("dictionary");
                foreach (DictionaryEntry entry in dictionary)
                {
                    written.Add(new XElement("entry", new XAttribute("key", Format(entry.Key)), Format(entry.Value)));
                }
                return written;
            }

            Type type = value.GetType();
            bool isCollection = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Collection<>);
            XElement container = new XElement(isCollection ? "collection" : "list");
            foreach (object item in (IEnumerable)value)
            {
                container.Add(WriteItem(item));
            }

            if (!container.HasElements)
            {
                Type itemType = type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                string kind = itemType == typeof(Mco) ? "mco"
                    : itemType.IsGenericType && itemType.GetGenericTypeDefinition() == typeof(Collection<>) ? "collection"
                    : typeof(IEnumerable).IsAssignableFrom(itemType) && itemType != typeof(string) ? "list"
                    : "item";
                container.SetAttributeValue("of", kind);
            }
            return container;
        }

        private static XElement WriteItem(object item)
        {
            Mco mco = item as Mco;
            if (mco == null)
            {
                return item is IEnumerable && !(item is string) ? WriteNode(item) : new XElement("item", Format(item));
            }

            XElement written = new XElement("mco", new XAttribute("name", mco.Name));
            if (mco.Value is IEnumerable && !(mco.Value is string))
            {
                written.Add(WriteNode(mco.Value));
            }
            else
            {
                written.Add(new XText(Format(mco.Value)));
            }
            return written;
        }
    }
}
