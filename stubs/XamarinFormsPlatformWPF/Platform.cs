// Stand-in for Xamarin.Forms.Platform.WPF (not served here): Forms.Init, the [ExportRenderer] registrations, and
// Platform's renderer per element. Init registers the built-in layout and scroll renderers and reads the
// ExportRenderer pairs of the loaded assemblies; CreateRenderer makes the renderer registered for the element's
// type or its nearest base type (else a plain one) and gives it the element. GetRenderer and SetRenderer touch no
// WPF type (an element without a renderer has none).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Xamarin.Forms.Platform.WPF
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
            HandlerType = handler;
            TargetType = target;
        }

        public Type HandlerType { get; private set; }
        public Type TargetType { get; private set; }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        public static void Init()
        {
            if (IsInitialized)
                return;
            Platform.Register(typeof(Layout), typeof(LayoutRenderer));
            Platform.Register(typeof(ScrollView), typeof(ScrollViewRenderer));
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                foreach (ExportRendererAttribute a in assembly.GetCustomAttributes(typeof(ExportRendererAttribute), false))
                    Platform.Register(a.TargetType, a.HandlerType);
            IsInitialized = true;
        }
    }

    public class Platform : BindableObject
    {
        internal static readonly BindableProperty RendererProperty = BindableProperty.Create("Renderer", typeof(IVisualElementRenderer), typeof(Platform));

        static readonly Dictionary<Type, Type> g_Renderers = new Dictionary<Type, Type>();

        Platform()
        {
        }

        internal static void Register(Type target, Type handler)
        {
            g_Renderers[target] = handler;
        }

        public static IVisualElementRenderer GetRenderer(VisualElement element)
        {
            return (IVisualElementRenderer)element.GetValue(RendererProperty);
        }

        public static void SetRenderer(VisualElement element, IVisualElementRenderer value)
        {
            element.SetValue(RendererProperty, value);
        }

        public static IVisualElementRenderer CreateRenderer(VisualElement element)
        {
            Type handler = null;
            for (Type t = element.GetType(); t != null && handler == null; t = t.BaseType)
                g_Renderers.TryGetValue(t, out handler);
            var renderer = handler != null ? (IVisualElementRenderer)Activator.CreateInstance(handler) : new DefaultViewRenderer();
            renderer.SetElement(element);
            return renderer;
        }
    }

    public static class ColorExtensions
    {
        public static System.Windows.Media.Color ToMediaColor(this Color color)
        {
            return System.Windows.Media.Color.FromArgb(ToByte(color.A), ToByte(color.R), ToByte(color.G), ToByte(color.B));
        }

        static byte ToByte(double v)
        {
            return (byte)Math.Round(v * 255);
        }
    }
}
