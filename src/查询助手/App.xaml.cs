/*
 * Sets up the phone application. The constructor subscribes the global unhandled-exception
 * handler, runs InitializeComponent, then creates RootFrame, which becomes RootVisual only after
 * its first navigation completes, through a Navigated handler that detaches itself. The
 * navigation-failure and unhandled-exception handlers act only when a debugger is attached, and
 * the launch, activate, deactivate and close handlers are empty.
 */
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace 查询助手
{
    public partial class App : Application
    {
        /// <summary>
        /// 提供对 Phone 应用程序的根框架的轻松访问。
        /// </summary>
        /// <returns>Phone 应用程序的根框架。</returns>
        public PhoneApplicationFrame RootFrame { get; private set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public App()
        {
            // 全局异常处理程序。
            UnhandledException += Application_UnhandledException;

            // 特定于 Silverlight 的初始化
            InitializeComponent();

            // Phone 特定的初始化
            InitializePhoneApplication();

            // 调试时禁用应用程序空闲检测。
            if (Debugger.IsAttached)
            {
                // Turning off user idle detection keeps the phone from locking the screen during a
                // debugging session; the check runs once, at construction, so attaching a debugger
                // later has no effect here.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        // 在启动应用程序之前执行的代码(例如: 从“开始”)
        // 此代码在重新激活应用程序时不会执行
        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
        }

        // 在激活应用程序(置于前台)之前执行的代码
        // 在首次启动应用程序时不会执行此代码
        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
        }

        // 在应用程序停用(发送到后台)之前执行的代码
        // 此代码在应用程序关闭时不会执行
        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
        }

        // 在应用程序关闭(例如: 用户点击“后退”)之前执行的代码
        // 在发生停用时不会执行此代码
        private void Application_Closing(object sender, ClosingEventArgs e)
        {
        }

        // 如无法导航到某导航页，则执行此代码
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            // Without a debugger nothing happens: the failure is not logged and e.Handled is not
            // set.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // 导航已失败；强行进入调试器
                System.Diagnostics.Debugger.Break();
            }
        }

        // 只在出现未处理的异常时执行的代码
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // e.Handled is left false, so outside the debugger the exception continues to the
            // runtime's default handling.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                // 发生未处理的异常；强行进入调试器
                System.Diagnostics.Debugger.Break();
            }
        }

        #region Phone 应用程序初始化

        // 避免双重初始化
        private bool phoneApplicationInitialized = false;

        // 请勿向此方法中添加任何其他代码
        private void InitializePhoneApplication()
        {
            // A second call returns here instead of building another frame and replacing RootFrame
            // and its handlers.
            if (phoneApplicationInitialized)
                return;

            // 创建框架，并在首次导航完成后再将其设置为根视觉效果。
            RootFrame = new PhoneApplicationFrame();
            // RootVisual stays unset until this handler runs after the first navigation; it then
            // unsubscribes itself, so later navigations do not reach it.
            RootFrame.Navigated += CompleteInitializePhoneApplication;

            // 处理导航故障
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;

            // 确保我们不会再次初始化
            phoneApplicationInitialized = true;
        }

        // 请勿向此方法中添加任何其他代码
        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            // 将已准备好的框架设置为应用程序的“根视觉效果”。
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            // 移除此处理程序，因为它不再需要
            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        #endregion

    }
}
