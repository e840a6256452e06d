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
            WebRequest.DefaultWebProxy = new WebProxy(app.Urls.First());
        }

        public void Dispose() => app.StopAsync().Wait();
    }

    public class JobTests : IClassFixture<Services>
    {
        readonly StringWriter output = new StringWriter();

        public JobTests(Services services)
        {
            Console.SetOut(output);
        }

        // 在查询页面输入并点击；返回其间的 MessageBox
        string Search(Phone phone, string box, string text, string button)
        {
            output.GetStringBuilder().Clear();
            phone.Do($"type {box} {text}");
            phone.Do($"tap {button}");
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
            Assert.Equal(new[] { "ApplicationTitle: 查询助手", "PageTitle: 主页", "btn_Search: 查询" }, phone.Screen().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void SearchButtonOpensSearchPage()
        {
            Phone phone = OpenSearchPage();
            Assert.IsType<查询助手.SearchPage>(phone.Page);
            Assert.Equal(Visibility.Collapsed, ((ProgressBar)phone.Page.FindName("progressBar1")).Visibility);
        }

        [Fact]
        public void PhoneNumberLookup()
        {
            Phone phone = OpenSearchPage();
            Assert.Equal("", Search(phone, "txt_PhoneNumber", "13800138000", "btn_Phone"));
            Assert.Equal("北京北京", Text(phone, "tb_Phone"));
            Search(phone, "txt_PhoneNumber", "13507551234", "btn_Phone");
            Assert.Equal("广东深圳", Text(phone, "tb_Phone"));
            Search(phone, "txt_PhoneNumber", "12345678901", "btn_Phone");
            Assert.Equal("没有查到相应结果！", Text(phone, "tb_Phone"));
            Assert.Equal("MessageBox: 请输入内容再查询！", Search(phone, "txt_PhoneNumber", " ", "btn_Phone"));
            Assert.Equal("MessageBox: 请输入正确的信息再查询", Search(phone, "txt_PhoneNumber", "138-0013", "btn_Phone"));
            Assert.Equal(Visibility.Collapsed, ((ProgressBar)phone.Page.FindName("progressBar1")).Visibility);
        }

        [Fact]
        public void IPLookup()
        {
            Phone phone = OpenSearchPage();
            Assert.Equal("", Search(phone, "txt_IPNumber", "14.0.13.1", "btn_IP"));
            Assert.Equal("广东省广州市 电信", Text(phone, "tb_IP"));
            Search(phone, "txt_IPNumber", "202.96.63.255", "btn_IP");
            Assert.Equal("北京市 联通", Text(phone, "tb_IP"));
            Search(phone, "txt_IPNumber", "8.8.8.8", "btn_IP");
            Assert.Equal("没有查到相应结果！", Text(phone, "tb_IP"));
            Assert.Equal("MessageBox: 请输入内容再查询！", Search(phone, "txt_IPNumber", "", "btn_IP"));
            Assert.Equal("MessageBox: 请输入正确的信息再查询", Search(phone, "txt_IPNumber", "14.0.13", "btn_IP"));
        }

        [Fact]
        public void DictionaryLookup()
        {
            Phone phone = OpenSearchPage();
            StackPanel content = (StackPanel)phone.Page.FindName("SP_Content");
            Assert.Equal("", Search(phone, "txt_ChineseDic", "你好", "btn_Dic"));
            Assert.Equal("汉字：你\n音节:nǐ\n部首:亻\n释义:称对方，一个人。\n备注:人称代词\n好\n音节:hǎo\n部首:女\n释义:优点多的；使人满意的。\n备注:常用字\n", ((TextBlock)Assert.Single(content.Children)).Text);
            // 超过 800 个字符的释义分成几个 TextBlock
            Search(phone, "txt_ChineseDic", new string('好', 30), "btn_Dic");
            string[] parts = content.Children.Select(child => ((TextBlock)child).Text).ToArray();
            Assert.Equal(2, parts.Length);
            Assert.Equal(800, parts[0].Length);
            Assert.Equal(30, string.Concat(parts).Split("释义:优点多的；使人满意的。").Length - 1);
            Assert.Equal("MessageBox: 没有查到相应结果", Search(phone, "txt_ChineseDic", "无", "btn_Dic"));
            Assert.Equal("MessageBox: 请输入内容再查询！", Search(phone, "txt_ChineseDic", "", "btn_Dic"));
        }
    }
}
