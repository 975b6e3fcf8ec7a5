// Stand-in for Xamarin.Forms (not served here): bindable properties and bindings. A value is kept per property;
// setting a different value raises PropertyChanged with the property's name. A binding reads its path on the
// binding context and sets the target property; it is read again whenever the context's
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
        public object DefaultValue { get; private set; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay)
        {
            return new BindableProperty { PropertyName = propertyName, ReturnType = returnType, DefaultValue = defaultValue };
        }
    }

    public abstract class BindingBase
    {
    }

    public sealed class Binding : BindingBase
    {
        public Binding()
        {
        }

        public Binding(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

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
            ApplyBinding(targetProperty, b);
        }

        void OnContextPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            foreach (var pair in _Bindings.ToList())
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == pair.Value.FirstPart)
                    ApplyBinding(pair.Key, pair.Value);
        }

        // Reads the binding's path and sets the target; a value of another type goes through an implicit
        // conversion or a change of type, and a value that can't be converted is not set.
        void ApplyBinding(BindableProperty property, Binding binding)
        {
            if (_BindingContext == null)
                return;
            object value;
            if (!binding.TryRead(_BindingContext, out value))
                return;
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
}
