// Windows Phone 运行时的替身：控件、导航与 Microsoft.Phone，只有本应用和 PhoneHost 用到的成员；不绘制任何东西
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }

    public class StackPanel : Panel { }

    public class Canvas : Panel { }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; } = "";
        public TextWrapping TextWrapping { get; set; }
        public double FontSize { get; set; }
    }

    public class TextBox : FrameworkElement
    {
        public string Text { get; set; } = "";
    }

    public class ProgressBar : FrameworkElement { }

    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;

        // 如同点击一样引发 Click
        public void OnClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class ScrollViewer : ContentControl { }

    public class UserControl : ContentControl { }

    public class Page : UserControl
    {
        public NavigationService NavigationService { get; internal set; }
    }
}

namespace System.Windows.Navigation
{
    public class NavigationEventArgs : EventArgs { }

    public class NavigationFailedEventArgs : EventArgs { }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class NavigationService
    {
        readonly Microsoft.Phone.Controls.PhoneApplicationFrame frame;

        internal NavigationService(Microsoft.Phone.Controls.PhoneApplicationFrame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source) => frame.Navigate(source);
    }
}

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : Page { }

    public class PhoneApplicationFrame : ContentControl
    {
        public event NavigatedEventHandler Navigated;
        public event NavigationFailedEventHandler NavigationFailed;

        // 建立 URI 的 .xaml 的 x:Class 所指的页面；建立不了时引发 NavigationFailed
        public bool Navigate(Uri source)
        {
            // Creates the page, sets Content and raises Navigated before returning, unlike the
            // phone, which navigates asynchronously and keeps a back stack.
            PhoneApplicationPage page;
            try
            {
                Assembly assembly = Application.Current.GetType().Assembly;
                string type = (string)Application.ReadXaml(assembly, source.OriginalString.TrimStart('/')).Attribute(Application.X + "Class");
                page = (PhoneApplicationPage)Activator.CreateInstance(assembly.GetType(type, true));
            }
            catch (Exception)
            {
                NavigationFailed?.Invoke(this, new NavigationFailedEventArgs());
                return false;
            }
            page.NavigationService = new NavigationService(this);
            Content = page;
            Navigated?.Invoke(this, new NavigationEventArgs());
            return true;
        }
    }
}

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public class LaunchingEventArgs : EventArgs { }

    public class ClosingEventArgs : EventArgs { }

    public class ActivatedEventArgs : EventArgs { }

    public class DeactivatedEventArgs : EventArgs { }

    public class PhoneApplicationService
    {
        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ClosingEventArgs> Closing;
        /// <summary>
        /// Activated and Deactivated are never raised by this stub, unlike the phone, which raises
        /// them when the app is resumed or sent to the background.
        /// </summary>
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;

        // 由手机引发
        public void RaiseLaunching() => Launching?.Invoke(this, new LaunchingEventArgs());
        public void RaiseClosing() => Closing?.Invoke(this, new ClosingEventArgs());
    }
}
