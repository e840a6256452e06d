// Windows Phone 运行时的替身：System.Windows 的 Application 与 XAML 的加载，只有本应用和 PhoneHost 用到的成员；不绘制任何东西
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows.Controls;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        internal static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; private set; }
        public UIElement RootVisual { get; set; }
        public IList ApplicationLifetimeObjects { get; } = new List<object>();
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        // 交给 UnhandledException；返回 Handled
        internal bool Handle(Exception exception)
        {
            ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(exception);
            UnhandledException?.Invoke(this, e);
            return e.Handled;
        }

        // 读取以文件名命名的嵌入 .xaml
        internal static XElement ReadXaml(Assembly assembly, string name)
        {
            using IO.Stream stream = assembly.GetManifestResourceStream(name);
            return XElement.Load(stream);
        }

        // 由 "/程序集;component/NAME.xaml" 的资源在 component 上建立元素树
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            Fill(component, ReadXaml(Assembly.Load(parts[0]), parts[1]), component);
        }

        static void Fill(object target, XElement element, object root)
        {
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName;
                // Attached properties, brace-wrapped markup extensions and attributes in other
                // namespaces are skipped, unlike phone XAML, which applies them.
                if (attribute.Name == X + "Name")
                {
                    ((FrameworkElement)target).Name = attribute.Value;
                    ((FrameworkElement)root).names[attribute.Value] = target;
                }
                else if (attribute.Name.Namespace == XNamespace.None && !name.Contains('.') && !attribute.Value.StartsWith('{'))
                {
                    PropertyInfo property = target.GetType().GetProperty(name);
                    EventInfo handler = target.GetType().GetEvent(name);
                    if (property != null)
                    {
                        Type type = property.PropertyType;
                        // Values go through Convert.ChangeType, so Width="Auto" throws here,
                        // unlike XAML, whose converter turns it into NaN.
                        property.SetValue(target, type.IsEnum ? Enum.Parse(type, attribute.Value) : type == typeof(object) ? attribute.Value : Convert.ChangeType(attribute.Value, type, CultureInfo.InvariantCulture));
                    }
                    else if (handler != null)
                    {
                        handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, root, attribute.Value));
                    }
                }
            }
            foreach (XElement child in element.Elements())
            {
                string name = child.Name.LocalName;
                if (name.Contains('.'))
                {
                    // 属性元素：填充列表属性，替身没有的略过
                    if (target.GetType().GetProperty(name.Substring(name.IndexOf('.') + 1))?.GetValue(target) is IList list)
                    {
                        foreach (XElement item in child.Elements())
                        {
                            list.Add(Create(item, root));
                        }
                    }
                }
                else if (target is Panel panel)
                {
                    panel.Children.Add((UIElement)Create(child, root));
                }
                else
                {
                    ((ContentControl)target).Content = Create(child, root);
                }
            }
        }

        // 默认 xmlns 为 System.Windows.Controls，clr-namespace:NS 为 NS
        static object Create(XElement element, object root)
        {
            string space = element.Name.NamespaceName.StartsWith("clr-namespace:") ? element.Name.NamespaceName.Substring(14).Split(';')[0] : "System.Windows.Controls";
            object created = Activator.CreateInstance(typeof(Application).Assembly.GetType(space + "." + element.Name.LocalName, true));
            Fill(created, element, root);
            return created;
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception exception)
        {
            ExceptionObject = exception;
        }

        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public enum Visibility { Visible, Collapsed }

    public enum TextWrapping { NoWrap, Wrap }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class UIElement
    {
        public Visibility Visibility { get; set; }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();

        public string Name { get; set; }
        public double Width { get; set; }

        /// <summary>
        /// Only names that LoadComponent registered on this root are found; on any other element
        /// this gives null, unlike the phone, which searches the name scope.
        /// </summary>
        public object FindName(string name) => names.GetValueOrDefault(name);
    }

    public static class MessageBox
    {
        /// <summary>
        /// Writes to standard output and returns at once, unlike the phone, which shows a modal
        /// dialog and returns a MessageBoxResult.
        /// </summary>
        public static void Show(string messageBoxText) => Console.WriteLine("MessageBox: " + messageBoxText);
    }
}
