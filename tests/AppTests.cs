/*
 * Runs the phone app end to end through Phone. Each test builds a new Phone, which starts the app
 * on a UiThread. The test then types into named text boxes, taps named buttons, and reads back
 * TextBlock texts, ProgressBar visibility and console output. The Services fixture is created once
 * for the whole class and serves every lookup the app makes. Console output goes into a
 * StringWriter owned by the test instance. Search clears that writer before acting, so what it
 * returns holds only the lines written during its own type and tap.
 */
using System.Net;
using System.Windows;
using System.Windows.Controls;
using Microsoft.AspNetCore.Builder;
using PhoneHost;
using Xunit;

namespace Tests
{
    // 在进程内的 127.0.0.1 上启动网络服务的替身，并让 WebClient 经代理到达它
    public sealed class Services : IDisposable
    {
        readonly WebApplication app = ZhiyouServices.Program.Create(new[] { "--urls", "http://127.0.0.1:0" });

        public Services()
        {
            app.StartAsync().Wait();
            // Port 0 lets the OS pick a free port. The real address is known only once StartAsync
            // has finished, which is why the proxy is set after the start and not in the field
            // initializer.
            WebRequest.DefaultWebProxy = new WebProxy(app.Urls.First());
        }

        public void Dispose() => app.StopAsync().Wait();
    }

    public class AppTests : IClassFixture<Services>
    {
        readonly StringWriter output = new StringWriter();

        public AppTests(Services services)
        {
            // Console is process-wide, so every later Console write lands in this writer. That
            // includes the stub MessageBox.Show and the "> " echo that Main would print.
            Console.SetOut(output);
        }

        // 在查询页面输入并点击；返回其间的 MessageBox
        string Search(Phone phone, string box, string text, string button)
        {
            output.GetStringBuilder().Clear();
            phone.Do($"type {box} {text}");
            phone.Do($"tap {button}");
            // Trim drops the trailing newline of AppendLine-style output, so an empty result means
            // no MessageBox appeared.
            return output.ToString().Trim();
        }

        static Phone OpenSearchPage()
        {
            Phone phone = new Phone();
            phone.Do("tap btn_Search");
            return phone;
        }

        static string Text(Phone phone, string name) => ((TextBlock)phone.Page.FindName(name)).Text;

        [Fact]
        public void StartShowsMainPage()
        {
            Phone phone = new Phone();
            Assert.Same(phone.App.RootFrame, Application.Current.RootVisual);
            Assert.IsType<查询助手.MainPage>(phone.Page);
            // Screen ends each line with a newline. RemoveEmptyEntries drops the empty piece after
            // the last one, which leaves exactly three lines.
            Assert.Equal(new[] { "ApplicationTitle: 查询助手", "PageTitle: 主页", "btn_Search: 查询" }, phone.Screen().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void SearchButtonOpensSearchPage()
        {
            Phone phone = OpenSearchPage();
            Assert.IsType<查询助手.SearchPage>(phone.Page);
            // The bar must start hidden; LocationLookup checks that it is hidden again after all
            // its lookups.
            Assert.Equal(Visibility.Collapsed, ((ProgressBar)phone.Page.FindName("progressBar1")).Visibility);
        }

        // 两个查得到的输入，一个查不到的，空的，和格式不对的
        void LocationLookup(string box, string button, string result, string unknown, string malformed, params (string Input, string Location)[] found)
        {
            Phone phone = OpenSearchPage();
            foreach ((string input, string location) in found)
            {
                // Do runs the UI thread until no WebClient call is pending, so the result must
                // already be in the TextBlock when Search returns. Empty output means no
                // MessageBox appeared.
                Assert.Equal("", Search(phone, box, input, button));
                Assert.Equal(location, Text(phone, result));
            }
            // The MessageBox output is not checked here; only the text written into the result
            // block counts.
            Search(phone, box, unknown, button);
            Assert.Equal("没有查到相应结果！", Text(phone, result));
            // The command becomes "type box  " with two trailing spaces. Split(' ', 3) yields
            // "type", the box name and " ", so the box holds a single space, which the app must
            // treat as empty.
            Assert.Equal("MessageBox: 请输入内容再查询！", Search(phone, box, " ", button));
            Assert.Equal("MessageBox: 请输入正确的信息再查询", Search(phone, box, malformed, button));
            Assert.Equal(Visibility.Collapsed, ((ProgressBar)phone.Page.FindName("progressBar1")).Visibility);
        }

        [Fact]
        public void PhoneNumberLookup() => LocationLookup("txt_PhoneNumber", "btn_Phone", "tb_Phone", "12345678901", "138-0013", ("13800138000", "北京北京"), ("13507551234", "广东深圳"));

        [Fact]
        public void IPLookup() => LocationLookup("txt_IPNumber", "btn_IP", "tb_IP", "8.8.8.8", "14.0.13", ("14.0.13.1", "广东省广州市 电信"), ("202.96.63.255", "北京市 联通"));

        [Fact]
        public void DictionaryLookup()
        {
            Phone phone = OpenSearchPage();
            StackPanel content = (StackPanel)phone.Page.FindName("SP_Content");
            Assert.Equal("", Search(phone, "txt_ChineseDic", "你好", "btn_Dic"));
            // Both characters end up in one TextBlock, and only the first entry carries the 汉字：
            // heading.
            Assert.Equal("汉字：你\n音节:nǐ\n部首:亻\n释义:称对方，一个人。\n备注:人称代词\n好\n音节:hǎo\n部首:女\n释义:优点多的；使人满意的。\n备注:常用字\n", ((TextBlock)Assert.Single(content.Children)).Text);
            // 超过 800 个字符的释义分成几个 TextBlock
            Search(phone, "txt_ChineseDic", new string('好', 30), "btn_Dic");
            string[] parts = content.Children.Select(child => ((TextBlock)child).Text).ToArray();
            Assert.Equal(2, parts.Length);
            Assert.Equal(800, parts[0].Length);
            // Joining the blocks restores the text wherever the cut falls, so 31 pieces (30
            // matches) show that no entry was lost or repeated across the cut.
            Assert.Equal(30, string.Concat(parts).Split("释义:优点多的；使人满意的。").Length - 1);
            Assert.Equal("MessageBox: 没有查到相应结果", Search(phone, "txt_ChineseDic", "无", "btn_Dic"));
            // "type txt_ChineseDic " splits into three words, the last being "", so the box is
            // cleared rather than left holding 无.
            Assert.Equal("MessageBox: 请输入内容再查询！", Search(phone, "txt_ChineseDic", "", "btn_Dic"));
        }
    }
}
