/*
 * Runs three web lookups: phone number location, IP location and a Chinese dictionary. Each button
 * handler checks its trimmed text box, starts an asynchronous string download with the input in
 * the query string and shows progressBar1, which all three lookups share. Each completion handler
 * checks for the service's no-result text, parses the XML reply and writes to its own output
 * (tb_Phone, tb_IP, or SP_Content through AddToList) before collapsing the bar. Every handler
 * catches all exceptions and reports them with a message box.
 */
using System;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using System.Xml.Linq;

namespace 查询助手
{
    public partial class SearchPage : PhoneApplicationPage
    {
        public SearchPage()
        {
            InitializeComponent();
        }

        private void btn_Phone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Trim makes whitespace-only input count as empty, and the trimmed text is what
                // goes into the query string.
                if (txt_PhoneNumber.Text.Trim() == "")
                {
                    MessageBox.Show("请输入内容再查询！");
                    return;
                }
                // A new WebClient per tap means repeated taps start independent requests. The
                // catch below covers only synchronous failures, such as a Uri that cannot be built
                // from the input; network errors arrive later through the completion handler.
                WebClient wb = new WebClient();
                wb.DownloadStringAsync(new Uri("http://www.zhiyousoft.com/services/PhoneNumberService.asmx/GetPhoneNumberLocation?phoneNumber=" + txt_PhoneNumber.Text.Trim() + "&username=YOUR_USERNAME&userpassword=YOUR_PASSWORD"));
                wb.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wb_DownloadStringCompleted);
                // The bar stays visible until a completion handler collapses it; if anything above
                // throws, it is never shown.
                progressBar1.Visibility = Visibility.Visible;
            }
            catch
            {
                MessageBox.Show("请保证输入正确并且网络正常！");
            }
        }

        /// <summary>
        /// Reading e.Result throws when the download failed or was cancelled, which sends control
        /// to the catch and its generic message.
        /// </summary>
        private void wb_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                string result = e.Result;
                // The payload arrives as escaped XML text inside an outer string element, and
                // unescaping turns it into real child elements so the whole reply parses as one
                // document. &amp; is replaced last, so "&amp;lt;" becomes "&lt;" rather than "<".
                result = result.Replace("&lt;", "<");
                result = result.Replace("&gt;", ">");
                result = result.Replace("&amp;", "&");
                // This substring check runs before parsing, so a no-result reply is reported even
                // when it is not valid XML.
                if (result.Contains("没有查到相应结果"))
                {
                    tb_Phone.Text = "没有查到相应结果！";
                    progressBar1.Visibility = Visibility.Collapsed;
                    return;
                }
                // Element names must be qualified with this namespace; unqualified names would
                // match nothing and leave the output empty.
                XNamespace df = "http://tempuri.org/";
                XDocument xdoc = XDocument.Parse(result);
                // The query is lazy: a PhoneItem missing province or city throws from .Value only
                // when the foreach below runs, which is still inside the try.
                var items = from Phone in xdoc.Descendants(df + "string").Descendants(df + "PhoneItemCollecion").Descendants(df + "PhoneItem")
                            select new
                            {
                                prov = Phone.Element(df + "province").Value,
                                city = Phone.Element(df + "city").Value,
                            };
                // Province and city are appended with no separator, so items (A,B) and (C,D) give
                // "ABCD"; no items leave tb_Phone empty.
                string result1 = "";
                foreach (var item in items)
                {
                    result1 += item.prov;
                    result1 += item.city;
                }
                tb_Phone.Text = result1;
                progressBar1.Visibility = Visibility.Collapsed;
            }
            catch
            {
                MessageBox.Show("请输入正确的信息再查询");
                progressBar1.Visibility = Visibility.Collapsed;
            }
        }

        private void btn_IP_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txt_IPNumber.Text.Trim() == "")
                {
                    MessageBox.Show("请输入内容再查询！");
                    return;
                }
                WebClient wbip = new WebClient();
                wbip.DownloadStringAsync(new Uri("http://www.zhiyousoft.com/services/IPLocationService.asmx/GetLocationByIP?username=YOUR_USERNAME&userpassword=YOUR_PASSWORD&ip=" + txt_IPNumber.Text.Trim()));
                wbip.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wbip_DownloadStringCompleted);
                progressBar1.Visibility = Visibility.Visible;
            }
            catch
            {
                MessageBox.Show("请保证输入正确并且网络正常！");
            }
        }

        /// <summary>
        /// Unlike the phone reply, this one is not unescaped and no namespace is used; root.Value
        /// is the concatenated text of the root and all its descendants, shown as-is.
        /// </summary>
        private void wbip_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                string result = "";
                // e.Result is read here, so a failed download throws before this check and reaches
                // the catch; the else branch covers only a null result without an error.
                if (e.Result != null)
                {
                    result = e.Result;
                }
                else
                {
                    tb_IP.Text = "请正确输入！";
                    progressBar1.Visibility = Visibility.Collapsed;
                    return;
                }
                if (result.Contains("没有查到相应结果"))
                {
                    tb_IP.Text = "没有查到相应结果！";
                    progressBar1.Visibility = Visibility.Collapsed;
                    return;
                }
                // Text that is not well-formed XML throws here and is reported by the catch.
                XElement root = XElement.Parse(result);
                tb_IP.Text = root.Value;
                progressBar1.Visibility = Visibility.Collapsed;


            }
            catch
            {
                MessageBox.Show("请输入正确的信息再查询");
                progressBar1.Visibility = Visibility.Collapsed;
            }
        }

        private void btn_Dic_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txt_ChineseDic.Text.Trim() == "")
                {
                    MessageBox.Show("请输入内容再查询！");
                    return;
                }
                WebClient wbdic = new WebClient();
                wbdic.DownloadStringAsync(new Uri("http://www.zhiyousoft.com/services/DictionaryCnService.asmx/GetWord?word=" + txt_ChineseDic.Text.Trim() + "&userName=YOUR_USERNAME&userPassword=YOUR_PASSWORD"));
                wbdic.DownloadStringCompleted += new DownloadStringCompletedEventHandler(wbdic_DownloadStringCompleted);
                progressBar1.Visibility = Visibility.Visible;
            }
            catch
            {
                MessageBox.Show("请保证输入正确并且网络正常！");
            }
        }

        /// <summary>
        /// Follows the same unescape, no-result check and parse steps as the phone handler, but
        /// with a different namespace and item path; no result shows a message box instead of
        /// writing to an output.
        /// </summary>
        private void wbdic_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            try
            {
                string result = e.Result;
                result = result.Replace("&lt;", "<");
                result = result.Replace("&gt;", ">");
                result = result.Replace("&amp;", "&");
                if (result.Contains("没有查到相应结果"))
                {
                    MessageBox.Show("没有查到相应结果");
                    progressBar1.Visibility = Visibility.Collapsed;
                    return;
                }
                XNamespace df = "http://www.zhiyousoft.com/";
                XDocument xdoc = XDocument.Parse(result);
                // Each DicCnItem needs all five child elements; a missing one throws from .Value
                // during the foreach and is reported by the catch.
                var items = from dicItem in xdoc.Descendants(df + "string").Descendants(df + "DicItemCollection").Descendants(df + "DicCnItem")
                            select new
                            {
                                hanzi = dicItem.Element(df + "hanzi").Value,
                                yinjie = dicItem.Element(df + "yinjie").Value,
                                bushou = dicItem.Element(df + "bushou").Value,
                                shiyi = dicItem.Element(df + "shiyi").Value,
                                beizhu = dicItem.Element(df + "beizhu").Value
                            };
                // The label comes before the first item only; each item then adds five
                // newline-terminated lines, and with no items the text is just the label.
                string result1 = "汉字：";
                foreach (var item in items)
                {
                    result1 = result1 + item.hanzi + "\n";
                    result1 = result1 + "音节:" + item.yinjie + "\n";
                    result1 = result1 + "部首:" + item.bushou + "\n";
                    result1 = result1 + "释义:" + item.shiyi + "\n";
                    result1 = result1 + "备注:" + item.beizhu + "\n";
                }
                AddToList(result1);
                progressBar1.Visibility = Visibility.Collapsed;
            }
            catch
            {
                MessageBox.Show("请输入正确的信息再查询");
                progressBar1.Visibility = Visibility.Collapsed;
            }
        }

        private void AddToList(string text)
        {
            // Clearing first makes each dictionary lookup replace the previous result instead of
            // appending to it.
            SP_Content.Children.Clear();
            try
            {
                // The text is split into wrapping 24-point blocks of at most 800 characters.
                // Example: 1,900 characters give two 800-character blocks and then a final
                // 300-character one; text of 800 or fewer goes straight to the final block, and
                // empty text still adds one empty block.
                while (text.Length > 800)
                {
                    TextBlock partTextBlock = new TextBlock();
                    partTextBlock.TextWrapping = TextWrapping.Wrap;
                    partTextBlock.FontSize = 24;
                    partTextBlock.Text = text.Substring(0, 800);
                    text = text.Substring(800);
                    SP_Content.Children.Add(partTextBlock);
                }
                TextBlock mytext = new TextBlock();
                // Only the final block gets this fixed width; earlier blocks take their width from
                // the StackPanel layout.
                mytext.Width = 443;
                mytext.TextWrapping = TextWrapping.Wrap;
                mytext.FontSize = 24;
                mytext.Text = text;
                SP_Content.Children.Add(mytext);
            }
            catch
            {
                MessageBox.Show("文件获取错误！请重试！");
            }
        }
    }
}
