// Stand-in for Xamarin.Forms (not served here): bindable properties and bindings. A value is kept per property;
// setting a different value raises PropertyChanged with the property's name. A binding reads its path on the
// binding context (or its own source) and sets the target property; it is read again whenever the context's
// PropertyChanged names the path's first part (or names nothing), and when the context changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime
    }

    public sealed class BindableProperty
    {
        public string PropertyName { get; private set; }
        public Type ReturnType { get; private set; }
        public Type DeclaringType { get; private set; }
        public object DefaultValue { get; private set; }
        public BindingMode DefaultBindingMode { get; private set; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay)
        {
            return new BindableProperty { PropertyName = propertyName, ReturnType = returnType, DeclaringType = declaringType, DefaultValue = defaultValue, DefaultBindingMode = defaultBindingMode };
        }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
    }

    public sealed class Binding : BindingBase
    {
        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }

        // The value at the path ("." or empty: the source itself), or false when a part is missing.
        internal bool TryRead(object source, out object value)
        {
            value = source;
            if (string.IsNullOrEmpty(Path) || Path == ".")
                return true;
            foreach (var part in Path.Split('.'))
            {
                if (value == null)
                    return false;
                var pi = value.GetType().GetProperty(part, BindingFlags.Public | BindingFlags.Instance);
                if (pi == null)
                    return false;
                value = pi.GetValue(value);
            }
            return true;
        }

        internal string FirstPart
        {
            get { return string.IsNullOrEmpty(Path) ? "" : Path.Split('.')[0]; }
        }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create("BindingContext", typeof(object), typeof(BindableObject));

        readonly Dictionary<BindableProperty, object> _Values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, Binding> _Bindings = new Dictionary<BindableProperty, Binding>();
        object _BindingContext;
        bool _bOwnBindingContext;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler BindingContextChanged;

        // Set on an object, the context is its own; else it inherits its parent's.
        public object BindingContext
        {
            get { return _BindingContext; }
            set
            {
                _bOwnBindingContext = value != null;
                ChangeBindingContext(value);
            }
        }

        internal void SetInheritedBindingContext(object context)
        {
            if (!_bOwnBindingContext)
                ChangeBindingContext(context);
        }

        void ChangeBindingContext(object context)
        {
            if (ReferenceEquals(_BindingContext, context))
                return;
            if (_BindingContext is INotifyPropertyChanged oldSource)
                oldSource.PropertyChanged -= OnContextPropertyChanged;
            _BindingContext = context;
            if (context is INotifyPropertyChanged newSource)
                newSource.PropertyChanged += OnContextPropertyChanged;
            foreach (var pair in _Bindings.ToList())
                ApplyBinding(pair.Key, pair.Value);
            OnBindingContextChanged();
            OnPropertyChanged(BindingContextProperty.PropertyName);
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        public object GetValue(BindableProperty property)
        {
            object v;
            return _Values.TryGetValue(property, out v) ? v : property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (Equals(GetValue(property), value))
                return;
            _Values[property] = value;
            OnPropertyChanged(property.PropertyName);
        }

        // As the program calls it from its own views: the path of the binding context's property.
        public void SetBinding(BindableProperty targetProperty, string path)
        {
            SetBinding(targetProperty, new Binding(path));
        }

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            var b = (Binding)binding;
            _Bindings[targetProperty] = b;
            if (b.Source is INotifyPropertyChanged source)
                source.PropertyChanged += (s, e) => OnSourcePropertyChanged(targetProperty, b, e.PropertyName);
            ApplyBinding(targetProperty, b);
        }

        void OnContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var pair in _Bindings.ToList())
                if (pair.Value.Source == null)
                    OnSourcePropertyChanged(pair.Key, pair.Value, e.PropertyName);
        }

        void OnSourcePropertyChanged(BindableProperty property, Binding binding, string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName) || propertyName == binding.FirstPart)
                ApplyBinding(property, binding);
        }

        // Reads the binding's path and sets the target; a value of another type goes through the converter,
        // an implicit conversion or a change of type, and a value that can't be converted is not set.
        void ApplyBinding(BindableProperty property, Binding binding)
        {
            object source = binding.Source ?? _BindingContext;
            if (source == null)
                return;
            object value;
            if (!binding.TryRead(source, out value))
                return;
            if (binding.Converter != null)
                value = binding.Converter.Convert(value, property.ReturnType, binding.ConverterParameter, CultureInfo.CurrentUICulture);
            if (binding.StringFormat != null)
                value = string.Format(binding.StringFormat, value);
            object converted;
            if (TryConvert(value, property, out converted))
                SetValue(property, converted);
        }

        static bool TryConvert(object value, BindableProperty property, out object converted)
        {
            Type target = property.ReturnType;
            converted = value;
            if (value == null)
            {
                converted = target.IsValueType ? property.DefaultValue : null;
                return true;
            }
            if (target.IsInstanceOfType(value))
                return true;
            var op = target.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Concat(value.GetType().GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == target && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
            if (op != null)
            {
                converted = op.Invoke(null, new[] { value });
                return true;
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                try
                {
                    converted = target.IsEnum ? Enum.ToObject(target, value) : System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is ArgumentException)
                {
                }
            }
            return false;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
        }
    }
}
