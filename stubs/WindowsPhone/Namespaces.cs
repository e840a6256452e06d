// Windows Phone 运行时的替身：应用 using 的空命名空间。空的声明只在同一次编译中存在，所以 WindowsPhone.targets 把本文件编入应用
namespace System.Windows.Ink { }

namespace System.Windows.Media.Animation { }
