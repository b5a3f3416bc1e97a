// Stand-in for the Xamarin.Forms XAML runtime: creates named elements, resources and BindingContext, checks StaticResource keys.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;

namespace Xamarin.Forms.Xaml
{
    /// <summary>
    /// Loads the embedded XAML whose root x:Class matches the calling type into an existing object.
    /// A per-assembly cache of parsed XML supplies the markup. Loader fills resource dictionaries
    /// first, checks each StaticResource key against them, then creates the x:Name elements and any
    /// BindingContext. Unlike Xamarin.Forms, it does not build the rest of the visual tree.
    /// </summary>
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            XamlLoader.Load(view, callingType);
            return view;
        }
    }

    static class XamlLoader
    {
        const string XF = "http://xamarin.com/schemas/2014/forms";
        const string X = "http://schemas.microsoft.com/winfx/2009/xaml";
        static readonly ConcurrentDictionary<Assembly, Dictionary<string, XDocument>> files = new ConcurrentDictionary<Assembly, Dictionary<string, XDocument>>();
        static readonly Regex staticRef = new Regex(@"\{\s*(?:x:)?StaticResource\s+(?:Key\s*=\s*)?([^,}\s]+)");

        static Dictionary<string, XDocument> Files(Assembly asm) => files.GetOrAdd(asm, a =>
            a.GetManifestResourceNames().Where(n => n.EndsWith(".xaml", StringComparison.OrdinalIgnoreCase)).ToDictionary(n => n, n =>
            {
                using var s = a.GetManifestResourceStream(n);
                return XDocument.Load(s, LoadOptions.SetLineInfo);
            }));

        internal static void Load(object root, Type callingType)
        {
            var asm = callingType.Assembly;
            var file = Files(asm).FirstOrDefault(f => (string)f.Value.Root.Attribute(XName.Get("Class", X)) == callingType.FullName);
            if (file.Value == null) throw new XamlParseException($"No embedded XAML resource has x:Class=\"{callingType.FullName}\".");
            new Loader(asm, file.Key).Run(root, file.Value.Root);
        }

        internal static void LoadSource(ResourceDictionary target, string resourcePath, Assembly asm)
        {
            var name = resourcePath.Replace('\\', '/').TrimStart('/');
            if (!Files(asm).TryGetValue(name, out var doc)) throw new XamlParseException($"Resource \"{resourcePath}\" not found.");
            new Loader(asm, name).Run(target, doc.Root);
        }

        sealed class Loader
        {
            readonly Assembly asm;
            readonly string resource;
            readonly List<ResourceDictionary> scopes = new List<ResourceDictionary>();
            List<Assembly> assemblies;

            public Loader(Assembly asm, string resource)
            {
                this.asm = asm;
                this.resource = resource;
            }

            public void Run(object root, XElement el)
            {
                if (root is ResourceDictionary rootDictionary) Fill(rootDictionary, el);
                else
                {
                    var section = el.Elements().FirstOrDefault(e => e.Name.LocalName.EndsWith(".Resources"));
                    if (section != null) Fill(RootResources(root), section);
                }
                // Resources sections on inner elements go into dictionaries attached to no element
                // and serve only the key check. Xamarin.Forms sets them on the element that
                // declares them.
                foreach (var section in el.Descendants().Where(e => e.Name.LocalName.EndsWith(".Resources") && e.Parent != el))
                    Fill(new ResourceDictionary(), section);
                CheckStaticResources(el);
                var names = new Dictionary<string, object>();
                if (root is Element element) element.NameScope = names;
                var rootName = (string)el.Attribute(XName.Get("Name", X));
                if (rootName != null) names[rootName] = root;
                CreateNamed(el, names);
                SetBindingContext(root, el);
            }

            ResourceDictionary RootResources(object root)
            {
                var prop = root.GetType().GetProperty("Resources", typeof(ResourceDictionary));
                if (prop == null) throw new XamlParseException($"{root.GetType().FullName} has no Resources.");
                var rd = (ResourceDictionary)prop.GetValue(root);
                if (rd == null) prop.SetValue(root, rd = new ResourceDictionary());
                return rd;
            }

            void Fill(ResourceDictionary rd, XElement section)
            {
                if (!scopes.Contains(rd)) scopes.Add(rd);
                foreach (var child in section.Elements())
                {
                    if (child.Name.LocalName.EndsWith(".MergedDictionaries"))
                        foreach (var m in child.Elements()) rd.MergedDictionaries.Add(Merged(m));
                    else if (child.Name == XName.Get("ResourceDictionary", XF) && child.Attribute(XName.Get("Key", X)) == null)
                    {
                        var source = (string)child.Attribute("Source");
                        if (source != null) rd.MergedDictionaries.Add(FromSource(source));
                        Fill(rd, child);
                    }
                    else if (child.Attribute(XName.Get("Key", X)) is XAttribute key)
                        rd[key.Value] = Create(child, true);
                }
            }

            ResourceDictionary Merged(XElement el)
            {
                var source = (string)el.Attribute("Source");
                if (el.Name == XName.Get("ResourceDictionary", XF) && source != null) return FromSource(source);
                var rd = Create(el) as ResourceDictionary ?? throw new XamlParseException(Position(el) + $"{el.Name.LocalName} is not a ResourceDictionary.");
                if (rd.GetType() == typeof(ResourceDictionary)) Fill(rd, el);
                return rd;
            }

            ResourceDictionary FromSource(string source)
            {
                var dir = resource.Contains('/') ? resource.Substring(0, resource.LastIndexOf('/') + 1) : "";
                var path = source.StartsWith("/") ? source.TrimStart('/') : dir + source;
                if (!Files(asm).TryGetValue(path, out var doc)) throw new XamlParseException($"Resource \"{path}\" not found.");
                var cls = (string)doc.Root.Attribute(XName.Get("Class", X));
                if (cls != null) return (ResourceDictionary)Activator.CreateInstance(asm.GetType(cls, true), true);
                var rd = new ResourceDictionary();
                new Loader(asm, path).Run(rd, doc.Root);
                return rd;
            }

            void CheckStaticResources(XElement root)
            {
                foreach (var el in root.DescendantsAndSelf())
                {
                    if (el.Name == XName.Get("StaticResource", XF) || el.Name == XName.Get("StaticResource", X))
                        Check((string)el.Attribute("Key") ?? el.Value.Trim(), el);
                    foreach (var a in el.Attributes())
                        foreach (Match m in staticRef.Matches(a.Value)) Check(m.Groups[1].Value.Trim('\'', '"'), a);
                }
            }

            void Check(string key, IXmlLineInfo where)
            {
                // Any dictionary filled so far satisfies the key, including one on a sibling
                // element. Xamarin.Forms searches only the element's ancestors and the application
                // resources.
                if (scopes.Any(s => s.ContainsKey(key))) return;
                if (Application.Current?.Resources?.ContainsKey(key) == true) return;
                throw new XamlParseException(Position(where) + $"StaticResource not found for key {key}");
            }

            static string Position(IXmlLineInfo info) => info.HasLineInfo() ? $"Position {info.LineNumber}:{info.LinePosition}. " : "";

            static bool IsTemplate(XElement el) => el.Name.NamespaceName == XF
                && (el.Name.LocalName == "DataTemplate" || el.Name.LocalName == "ControlTemplate" || el.Name.LocalName == "Style");

            void CreateNamed(XElement parent, Dictionary<string, object> names)
            {
                foreach (var el in parent.Elements())
                {
                    if (IsTemplate(el) || el.Name.LocalName.EndsWith(".Resources")) continue;
                    if (!el.Name.LocalName.Contains('.') && el.Attribute(XName.Get("Name", X)) is XAttribute name)
                    {
                        // Each named element is created on its own and never added to its parent.
                        // Xamarin.Forms places every element in its parent's content or children.
                        var obj = Create(el);
                        names[name.Value] = obj;
                        SetBindingContext(obj, el);
                    }
                    CreateNamed(el, names);
                }
            }

            void SetBindingContext(object target, XElement el)
            {
                var prop = el.Elements().FirstOrDefault(e => e.Name.LocalName.EndsWith(".BindingContext"));
                var value = prop?.Elements().FirstOrDefault();
                if (value != null && target is BindableObject b) b.BindingContext = Create(value);
            }

            object Create(XElement el, bool setAttributes = false)
            {
                var type = Resolve(el.Name, el, (string)el.Attribute(XName.Get("TypeArguments", X)));
                var text = el.HasElements ? null : el.Value.Trim();
                try
                {
                    if (type == typeof(string)) return el.Value;
                    if (type.IsPrimitive || type == typeof(Color) || type == typeof(Thickness)) return Convert(text, type);
                    // Only TargetType is set, and Setters and Triggers are never read, unlike
                    // Xamarin.Forms, which fills them from the markup.
                    if (type == typeof(Style)) return new Style(TryResolve((string)el.Attribute("TargetType"), el));
                    var obj = Activator.CreateInstance(type, true);
                    // Attributes are applied only to dictionary entries and only to primitive,
                    // enum, string or Color properties, and values starting with a brace are
                    // skipped. Xamarin.Forms applies every attribute, including bindings and other
                    // markup extensions.
                    foreach (var a in el.Attributes().Where(a => setAttributes && a.Name.Namespace == XNamespace.None && !a.Value.StartsWith("{")))
                    {
                        var p = type.GetProperty(a.Name.LocalName);
                        if (p != null && p.CanWrite && (p.PropertyType.IsPrimitive || p.PropertyType.IsEnum || p.PropertyType == typeof(string) || p.PropertyType == typeof(Color)))
                            p.SetValue(obj, Convert(a.Value, p.PropertyType));
                    }
                    return obj;
                }
                catch (Exception e) when (!(e is XamlParseException))
                {
                    throw new XamlParseException(Position(el) + $"Cannot create {el.Name.LocalName}: {(e as TargetInvocationException)?.InnerException?.Message ?? e.Message}");
                }
            }

            static object Convert(string text, Type type)
            {
                if (type == typeof(string)) return text;
                if (type.IsEnum) return Enum.Parse(type, text, true);
                if (type == typeof(Color))
                {
                    var f = typeof(Color).GetField(text, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.IgnoreCase);
                    return f != null ? f.GetValue(null) : Color.FromHex(text);
                }
                if (type == typeof(Thickness))
                {
                    var n = text.Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                    return n.Length == 1 ? new Thickness(n[0]) : n.Length == 2 ? new Thickness(n[0], n[1]) : new Thickness(n[0], n[1], n[2], n[3]);
                }
                return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            }

            Type TryResolve(string qualified, XElement ctx)
            {
                if (string.IsNullOrEmpty(qualified)) return null;
                var i = qualified.IndexOf(':');
                var ns = i < 0 ? ctx.GetDefaultNamespace() : ctx.GetNamespaceOfPrefix(qualified.Substring(0, i));
                try { return ns == null ? null : Resolve(ns + qualified.Substring(i + 1), ctx, null); }
                catch (XamlParseException) { return null; }
            }

            Type Resolve(XName name, XElement ctx, string typeArguments)
            {
                var args = typeArguments?.Split(',').Select(s => TryResolve(s.Trim(), ctx) ?? throw new XamlParseException(Position(ctx) + $"Type {s.Trim()} not found.")).ToArray();
                var local = name.LocalName + (args != null ? "`" + args.Length : "");
                Type type = null;
                var ns = name.NamespaceName;
                if (ns == X)
                    type = local switch { "String" => typeof(string), "Double" => typeof(double), "Int32" => typeof(int), "Boolean" => typeof(bool), "Object" => typeof(object), _ => null };
                else if (ns == XF)
                    type = typeof(Element).Assembly.GetType("Xamarin.Forms." + local);
                else if (ns.StartsWith("clr-namespace:"))
                {
                    var parts = ns.Substring(14).Split(';');
                    var full = parts[0].Trim() + "." + local;
                    type = Assemblies().Select(a => a.GetType(full)).FirstOrDefault(t => t != null);
                    var asmName = parts.Skip(1).Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("assembly="))?.Substring(9);
                    if (type == null && asmName != null)
                        try { type = Assembly.Load(asmName).GetType(full); } catch (IOException) { }
                }
                if (type == null) throw new XamlParseException(Position(ctx) + $"Type {name.LocalName} not found in xmlns {ns}");
                return args != null ? type.MakeGenericType(args) : type;
            }

            List<Assembly> Assemblies()
            {
                if (assemblies != null) return assemblies;
                foreach (var r in asm.GetReferencedAssemblies())
                    try { Assembly.Load(r); } catch (IOException) { }
                return assemblies = new[] { asm }.Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => a != asm)).ToList();
            }
        }
    }
}
