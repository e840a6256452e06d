// zhiyousoft.com 的三个 ASMX 网络服务的替身：在 127.0.0.1 上，从旁边的 .tsv 数据文件查询，像 ASMX 的 GET 一样回答；不检查用户名和密码
using System.Buffers.Binary;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ZhiyouServices
{
    public static class Program
    {
        const string NotFound = "没有查到相应结果";
        const string Zhiyou = "http://www.zhiyousoft.com/";

        public static WebApplication Create(string[] args)
        {
            WebApplication app = WebApplication.Create(args);
            // 号码的前七位给出省份和城市
            app.MapGet("/services/PhoneNumberService.asmx/GetPhoneNumberLocation", (string phoneNumber) =>
            {
                if (!Regex.IsMatch(phoneNumber, @"^\d+$"))
                {
                    return Results.StatusCode(500);
                }
                string[] row = Rows("phone.tsv").FirstOrDefault(r => phoneNumber.StartsWith(r[0]));
                return Asmx("http://tempuri.org/", row == null ? NotFound : Inner(new XElement("PhoneItemCollecion", new XElement("PhoneItem", new XElement("province", row[1]), new XElement("city", row[2])))));
            });
            // 包含该 IPv4 地址的范围给出位置
            app.MapGet("/services/IPLocationService.asmx/GetLocationByIP", (string ip) =>
            {
                if (!Regex.IsMatch(ip, @"^\d+\.\d+\.\d+\.\d+$") || !IPAddress.TryParse(ip, out _))
                {
                    return Results.StatusCode(500);
                }
                uint address = Number(ip);
                string[] row = Rows("ip.tsv").FirstOrDefault(r => Number(r[0]) <= address && address <= Number(r[1]));
                return Asmx(Zhiyou, row?[2] ?? NotFound);
            });
            // 词中数据有的每个字一个 DicCnItem，按顺序
            app.MapGet("/services/DictionaryCnService.asmx/GetWord", (string word) =>
            {
                string[] fields = { "hanzi", "yinjie", "bushou", "shiyi", "beizhu" };
                string[][] rows = Rows("dict.tsv");
                XElement[] items = word.Select(c => rows.FirstOrDefault(r => r[0] == c.ToString())).Where(r => r != null)
                    .Select(r => new XElement("DicCnItem", fields.Select((field, i) => new XElement(field, r[i])))).ToArray();
                return Asmx(Zhiyou, items.Length == 0 ? NotFound : Inner(new XElement("DicItemCollection", items)));
            });
            return app;
        }

        public static void Main(string[] args) => Create(args).Run();

        static string[][] Rows(string file) => File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, file)).Select(line => line.Split('\t')).ToArray();

        static uint Number(string ip) => BinaryPrimitives.ReadUInt32BigEndian(IPAddress.Parse(ip).GetAddressBytes());

        static string Inner(XElement element) => element.ToString(SaveOptions.DisableFormatting);

        // ASMX 的 GET 回答：<string xmlns="NS"> 的文本是转义后的内部 XML
        static IResult Asmx(string ns, string text) =>
            Results.Content("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n" + new XElement(XName.Get("string", ns), text), "text/xml; charset=utf-8");
    }
}
