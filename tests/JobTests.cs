using System.Windows;
using System.Windows.Controls;
using PhoneHost;
using Xunit;

namespace Tests
{
    public class JobTests
    {
        static Phone OpenSearchPage()
        {
            Phone phone = new Phone();
            phone.Do("tap btn_Search");
            return phone;
        }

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
    }
}
