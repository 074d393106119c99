// Stand-in for Windows Phone 7.1's XAML reader, written from the app's calls: creates the elements of an embedded
// .xaml, sets the plain attributes that the stand-in types have, hooks event attributes to the root's methods, adds
// children and fills list properties (Application.ApplicationLifetimeObjects); what has no member here it skips.
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;

namespace WindowsPhone
{
    internal static class Xaml
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        internal static XElement Read(Assembly assembly, string path)
        {
            using (Stream stream = assembly.GetManifestResourceStream(path))
            {
                if (stream == null)
                {
                    throw new InvalidOperationException("No XAML at " + path);
                }
                return XDocument.Load(stream).Root;
            }
        }

        internal static void Fill(object target, XElement element, object root)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                EventInfo eventInfo = type.GetEvent(attribute.Name.LocalName);
                PropertyInfo property = type.GetProperty(attribute.Name.LocalName);
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                }
                else if (attribute.Name.Namespace != XNamespace.None || attribute.Value.StartsWith("{"))
                {
                    // Markup extensions such as Binding or StaticResource are skipped, leaving the
                    // member at its default where Silverlight would evaluate them.
                    continue;
                }
                else if (eventInfo != null)
                {
                    MethodInfo handler = root.GetType().GetMethod(attribute.Value, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    eventInfo.AddEventHandler(target, Delegate.CreateDelegate(eventInfo.EventHandlerType, root, handler));
                }
                else if (property != null && (property.PropertyType == typeof(string) || property.PropertyType == typeof(object)))
                {
                    // Only string or object members take a value; typed attributes such as
                    // Visibility or IsChecked are ignored, where Silverlight converts them.
                    property.SetValue(target, attribute.Value);
                }
            }

            foreach (XElement child in element.Elements())
            {
                int dot = child.Name.LocalName.IndexOf('.');
                if (dot < 0)
                {
                    UIElement created = (UIElement)Create(child, root);
                    created.Parent = (UIElement)target;
                    created.Parent.Elements.Add(created);
                }
                else if (type.GetProperty(child.Name.LocalName.Substring(dot + 1))?.GetValue(target) is IList list)
                {
                    foreach (XElement item in child.Elements())
                    {
                        list.Add(Create(item, root));
                    }
                }
            }
        }

        private static object Create(XElement element, object root)
        {
            string ns = element.Name.NamespaceName;
            string typeName = (ns.StartsWith("clr-namespace:") ? ns.Substring(14).Split(';')[0] : "System.Windows.Controls") + "." + element.Name.LocalName;
            object created = Activator.CreateInstance(typeof(Xaml).Assembly.GetType(typeName, true));
            Fill(created, element, root);
            return created;
        }
    }
}
