// 手机的替身，也是应用的启动：安装 UI 线程，创建 App，引发 Launching，导航到 WMAppManifest.xml 的起始页；
// 然后从标准输入逐行读取用户的操作（type NAME TEXT、tap NAME），每次之后运行 UI 线程直到空闲并以文本打印当前页面；输入结束时引发 Closing
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace PhoneHost
{
    public class Phone
    {
        public readonly UiThread UiThread = UiThread.Install();
        public readonly 查询助手.App App = new 查询助手.App();

        public Phone()
        {
            PhoneApplicationService.Current.RaiseLaunching();
            XElement manifest = XElement.Load(typeof(查询助手.App).Assembly.GetManifestResourceStream("WMAppManifest.xml"));
            // On the phone itself the runtime navigates to the manifest's DefaultTask
            // NavigationPage at launch. In this stub Phone does that after raising Launching,
            // adding "/" to make the URI relative.
            App.RootFrame.Navigate(new Uri("/" + manifest.Descendants("DefaultTask").Single().Attribute("NavigationPage").Value, UriKind.Relative));
            UiThread.RunUntilIdle();
        }

        public PhoneApplicationPage Page => (PhoneApplicationPage)App.RootFrame.Content;

        // 用户的一个操作：type NAME TEXT 或 tap NAME
        public void Do(string line)
        {
            string[] words = line.Split(' ', 3);
            if (words[0] == "type")
            {
                ((TextBox)Page.FindName(words[1])).Text = words.Length > 2 ? words[2] : "";
            }
            else if (words[0] == "tap")
            {
                UiThread.Send(_ => ((Button)Page.FindName(words[1])).OnClick(), null);
            }
            UiThread.RunUntilIdle();
        }

        // 当前页面的文本：每个 TextBlock、TextBox 和 Button 一行，按树的顺序，有名字时为 NAME: TEXT
        public string Screen()
        {
            StringBuilder text = new StringBuilder();
            Print(Page, text);
            return text.ToString();
        }

        static void Print(object element, StringBuilder text)
        {
            object value = element switch { TextBlock b => b.Text, TextBox b => b.Text, Button b => b.Content, _ => null };
            string name = (element as FrameworkElement)?.Name;
            if (value != null)
            {
                text.AppendLine(string.IsNullOrEmpty(name) ? $"{value}" : $"{name}: {value}");
            }
            if (element is Panel panel)
            {
                foreach (UIElement child in panel.Children)
                {
                    Print(child, text);
                }
            }
            else if (element is ContentControl control)
            {
                Print(control.Content, text);
            }
        }

        public static void Main()
        {
            Phone phone = new Phone();
            Console.Write(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                phone.Do(line);
                Console.Write(phone.Screen());
            }
            PhoneApplicationService.Current.RaiseClosing();
        }
    }
}
