using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;

namespace GarteBex
{
  #region 相关结构定义
  /// <summary>
  /// 屏幕坐标点
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct APIPOINT
  {
    public int X;
    public int Y;
  }

  /// <summary>
  /// 矩形，Right 和 Bottom 不含在内
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct APIRECT
  {
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
  }

  /// <summary>
  /// GetPixel 返回的颜色值，格式为 0x00BBGGRR; the uint constructor takes 0xRRGGBB, as scripts and
  /// IsLike/GetSimilarColor write it, and stores it in that order.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct APICOLOR
  {
    public uint Value;

    public APICOLOR(uint lValue)
    {
      Value = Common.CScript.ReverseRGB(lValue);
    }

    public APICOLOR(byte r, byte g, byte b)
    {
      Value = (uint)(r | (g << 8) | (b << 16));
    }

    public byte R { get { return (byte)Value; } }
    public byte G { get { return (byte)(Value >> 8); } }
    public byte B { get { return (byte)(Value >> 16); } }

    public System.Drawing.Color ToStandardColor()
    {
      return System.Drawing.Color.FromArgb(R, G, B);
    }

    /// <summary>
    /// #RRGGBB, the form FormTool's colour list parses back.
    /// </summary>
    public override string ToString()
    {
      return string.Format("#{0:X2}{1:X2}{2:X2}", R, G, B);
    }
  }

  /// <summary>
  /// 低级鼠标钩子（WH_MOUSE_LL）的回调参数
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct APIMSLLHOOKSTRUCT
  {
    public APIPOINT pt;
    /// <summary>
    /// 滚轮动作时高位字为滚动值
    /// </summary>
    public int mouseData;
    public int flags;
    public int time;
    public IntPtr dwExtraInfo;
  }

  /// <summary>
  /// 低级键盘钩子（WH_KEYBOARD_LL）的回调参数
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct APIKBDLLHOOKSTRUCT
  {
    public int vkCode;
    public int scanCode;
    public int flags;
    public int time;
    public IntPtr dwExtraInfo;
  }

  /// <summary>
  /// 描述一个鼠标钩子事件的回调函数参数对象
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct APIMOUSEHOOKSTRUCT
  {
    /// <summary>
    /// 鼠标位置
    /// </summary>
    public APIPOINT pt;
    /// <summary>
    /// 处理事件的窗口句柄
    /// </summary>
    public int hWnd;
    /// <summary>
    /// 窗口代码
    /// </summary>
    public int wHitTestCode;
    /// <summary>
    /// 附加信息
    /// </summary>
    public int dwExtraInfo;
  }

  /// <summary>
  /// 描述菜单项信息结构
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  public struct APIMENUITEMINFO
  {
    /// <summary>
    /// 结构体尺寸的字节数，应该是 48
    /// </summary>
    public Int32 cbSize;
    /// <summary>
    /// 掩码
    /// </summary>
    public Int32 fMask;
    /// <summary>
    /// 要设置的菜单项类型
    /// </summary>
    public Int32 fType;
    /// <summary>
    /// 要设置的菜单项的状态
    /// </summary>
    public Int32 fState;
    /// <summary>
    /// 标识符
    /// </summary>
    public Int32 wID;
    /// <summary>
    /// 菜单句柄
    /// </summary>
    public IntPtr hSubMenu;
    /// <summary>
    /// “勾选”状态图片句柄
    /// </summary>
    public IntPtr hbmpChecked;
    /// <summary>
    /// “未勾选”状态图片句柄
    /// </summary>
    public IntPtr hbmpUnchecked;
    /// <summary>
    /// 指针的整数值
    /// </summary>
    public Int32 dwItemData;
    /// <summary>
    /// 菜单描述文本
    /// </summary>
    public StringBuilder dwTypeData;
    /// <summary>
    /// 菜单描述文本的长度
    /// </summary>
    public Int32 cch;
  }
  /// <summary>
  /// 描述 Windows 系统消息结构
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  public struct APIMSG
  {
    /// <summary>
    /// 窗口句柄
    /// </summary>
    public IntPtr hWnd;
    /// <summary>
    /// 消息标识
    /// </summary>
    public EnumWin32Messages lMessage;
    /// <summary>
    /// 参数 1
    /// </summary>
    public IntPtr wParam;
    /// <summary>
    /// 参数 2
    /// </summary>
    public IntPtr lParam;
    /// <summary>
    /// 消息生成时间
    /// </summary>
    public UInt32 lTime;
    /// <summary>
    /// 消息坐标
    /// </summary>
    public APIPOINT pt;
  }

  /// <summary>
  /// 描述特定窗口状态的结构信息
  /// </summary>
  [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
  public struct APIWINDOWINFO
  {
    /// <summary>
    /// 要传递给 GetWindowInfo 函数的本结构体的尺寸，必须要赋值
    /// </summary>
    public Int32 cbSize;
    /// <summary>
    /// 窗口的尺寸
    /// </summary>
    public APIRECT rcWindow;
    /// <summary>
    /// 窗口客户区的尺寸
    /// </summary>
    public APIRECT rcClient;
    /// <summary>
    /// 窗口风格
    /// </summary>
    public EnumWindowStyles dwStyle;
    /// <summary>
    /// 扩展窗口风格
    /// </summary>
    public EnumWindowExStyles dwExStyle;
    /// <summary>
    /// 窗口状态
    /// </summary>
    public Int32 dwWindowStatus;
    /// <summary>
    /// 边框尺寸
    /// </summary>
    public UInt32 cxWindowBorders;
    /// <summary>
    /// 边框尺寸
    /// </summary>
    public UInt32 cyWindowBorders;
    /// <summary>
    /// 窗口类型
    /// </summary>
    public Int32 atomWindowType;
    /// <summary>
    /// 创建窗口的操作系统版本
    /// </summary>
    public Int16 wCreatorVersion;
  }
  #endregion

  #region 相关枚举型定义
  /// <summary>
  /// 鼠标事件标志（MOUSEEVENTF_）
  /// </summary>
  [Flags]
  public enum MOUSEEVENTF : int
  {
    None = 0,
    MOVE = 0x0001,
    LEFTDOWN = 0x0002,
    LEFTUP = 0x0004,
    RIGHTDOWN = 0x0008,
    RIGHTUP = 0x0010,
    MIDDLEDOWN = 0x0020,
    MIDDLEUP = 0x0040,
    WHEEL = 0x0800,
    EVENT_ALL = MOVE | LEFTDOWN | LEFTUP | RIGHTDOWN | RIGHTUP | MIDDLEDOWN | MIDDLEUP | WHEEL,
    EVENT_NOMOVE = EVENT_ALL & ~MOVE,
  }
  /// <summary>
  /// Windows 消息
  /// </summary>
  public enum EnumWin32Messages : int
  {
    WM_KEYDOWN = 0x0100,
    WM_SYSKEYDOWN = 0x0104,
    WM_MOUSEMOVE = 0x0200,
    WM_LBUTTONDOWN = 0x0201,
    WM_LBUTTONUP = 0x0202,
    WM_RBUTTONDOWN = 0x0204,
    WM_RBUTTONUP = 0x0205,
    WM_MBUTTONDOWN = 0x0207,
    WM_MBUTTONUP = 0x0208,
    WM_MOUSEWHEEL = 0x020A,
  }
  /// <summary>
  /// 窗口风格（WS_）
  /// </summary>
  public enum EnumWindowStyles : uint
  {
  }
  /// <summary>
  /// 扩展窗口风格（WS_EX_）
  /// </summary>
  public enum EnumWindowExStyles : uint
  {
  }
  /// <summary>
  /// 定义截屏方式
  /// </summary>
  public enum CAPTUREF
  {
    /// <summary>
    /// 完整屏幕
    /// </summary>
    Screen = 0,
    /// <summary>
    /// 抓取窗口
    /// </summary>
    Window = 1,
    /// <summary>
    /// 抓取客户区
    /// </summary>
    Client = 2,
    /// <summary>
    /// 抓取范围
    /// </summary>
    Rect = 3,
    /// <summary>
    /// 抓取区域
    /// </summary>
    Polygon = 4,
  }
  /// <summary>
  /// 动作分类
  /// </summary>
  public enum EnumActionCategories
  {
    /// <summary>
    /// 未确定
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// 鼠标动作
    /// </summary>
    Mouse,
    /// <summary>
    /// 键盘动作
    /// </summary>
    Key,
    /// <summary>
    /// 抓取屏幕动作
    /// </summary>
    Capture,
    /// <summary>
    /// 流程控制动作
    /// </summary>
    Control,
    /// <summary>
    /// 变量设置动作
    /// </summary>
    Variable,
    /// <summary>
    /// 像素监测动作
    /// </summary>
    Pixel,
    /// <summary>
    /// 图片监测动作
    /// </summary>
    Image,
    /// <summary>
    /// 外部程序启动动作
    /// </summary>
    Shell,
    /// <summary>
    /// 注释
    /// </summary>
    Comment,
  }
  /// <summary>
  /// 动作类型
  /// </summary>
  public enum EnumActionTypes
  {
    /// <summary>
    /// 无动作
    /// </summary>
    None = 0,
    /// <summary>
    /// 自定义坐标
    /// </summary>
    SetOrigin = 1,
    /// <summary>
    /// 基于窗口来自定义坐标
    /// </summary>
    OriginFrom = 2,
    /// <summary>
    /// 执行鼠标动作
    /// </summary>
    MouseEvent = 3,
    /// <summary>
    /// 执行鼠标移动动作
    /// </summary>
    MouseMove = 4,
    /// <summary>
    /// 执行鼠标按下动作
    /// </summary>
    MouseDown = 5,
    /// <summary>
    /// 执行鼠标抬起动作
    /// </summary>
    MouseUp = 6,
    /// <summary>
    /// 执行鼠标滚轮动作
    /// </summary>
    MouseWheel = 7,
    /// <summary>
    /// 执行鼠标单击动作
    /// </summary>
    MouseClick = 8,
    /// <summary>
    /// 执行鼠标双击动作
    /// </summary>
    MouseDblClick = 9,
    /// <summary>
    /// 键盘按下
    /// </summary>
    KeyDown = 10,
    /// <summary>
    /// 键盘连点
    /// </summary>
    KeyRepeat = 11,
    /// <summary>
    /// 键盘抬起
    /// </summary>
    KeyUp = 12,
    /// <summary>
    /// 键盘敲击（连续发送 Down 和 Up）
    /// </summary>
    KeyPress = 13,
    /// <summary>
    /// 发送字符串到当前活动窗口
    /// </summary>
    SendKeys = 14,
    /// <summary>
    /// 发送字符串到活动窗口文本框
    /// </summary>
    SetText = 15,
    /// <summary>
    /// 从活动窗口文本框获取字符串
    /// </summary>
    GetText = 16,
    /// <summary>
    /// 脚本标签
    /// </summary>
    Label = 20,
    /// <summary>
    /// 脚本延时
    /// </summary>
    Delay = 21,
    /// <summary>
    /// 设置每个动作默认的延时间隔
    /// </summary>
    DefaultDelay = 22,
    /// <summary>
    /// 跳转
    /// </summary>
    Goto = 23,
    /// <summary>
    /// 如果条件满足
    /// </summary>
    If = 24,
    /// <summary>
    /// ELSE 分支
    /// </summary>
    Else = 25,
    /// <summary>
    /// ELSEIF 分支
    /// </summary>
    ElseIf = 26,
    /// <summary>
    /// IF 语句的结束符
    /// </summary>
    EndIf = 27,
    /// <summary>
    /// While 条件
    /// </summary>
    While = 28,
    /// <summary>
    /// While 结束符
    /// </summary>
    Loop = 29,
    /// <summary>
    /// Do-Loop 条件
    /// </summary>
    Do = 30,
    /// <summary>
    /// Until 条件
    /// </summary>
    Until = 31,
    /// <summary>
    /// 退出
    /// </summary>
    Exit = 32,
    /// <summary>
    /// 设置变量
    /// </summary>
    SetVariable = 40,
    /// <summary>
    /// 变量加运算
    /// </summary>
    VarAdd = 41,
    /// <summary>
    /// 变量减运算
    /// </summary>
    VarSub = 42,
    /// <summary>
    /// 变量乘运算
    /// </summary>
    VarMul = 43,
    /// <summary>
    /// 变量除运算
    /// </summary>
    VarDiv = 44,
    /// <summary>
    /// 变量取余运算
    /// </summary>
    VarMod = 45,
    /// <summary>
    /// 设置出错转移
    /// </summary>
    OnError = 46,
    /// <summary>
    /// 检测指定坐标是否符合颜色
    /// </summary>
    CheckPixel = 50,
    /// <summary>
    /// 检测某个范围内是否符合颜色
    /// </summary>
    CheckPixelIn = 51,
    /// <summary>
    /// 在指定范围内搜索指定颜色
    /// </summary>
    FindPixel = 52,
    /// <summary>
    /// 在指定范围内搜索指定颜色
    /// </summary>
    FindPixelIn = 53,
    /// <summary>
    /// 在当前范围内搜索指定模型图像
    /// </summary>
    FindModel = 54,
    /// <summary>
    /// 在当前范围内搜索指定图片
    /// </summary>
    FindImage = 55,
    /// <summary>
    /// 截图至文件或变量
    /// </summary>
    Capture = 56,
    /// <summary>
    /// 使用全局变量（允许跨越脚本之间的子程序调用）
    /// </summary>
    Use = 57,
    /// <summary>
    /// 子程序：设置参数
    /// </summary>
    SetParams = 60,
    /// <summary>
    /// 子程序：设置返回值
    /// </summary>
    SetReturn = 61,
    /// <summary>
    /// 子程序：函数
    /// </summary>
    Function = 62,
    /// <summary>
    /// 子程序：执行调用
    /// </summary>
    Call = 63,
    /// <summary>
    /// 库调用
    /// </summary>
    Invoke = 64,
    /// <summary>
    /// 运行时编译执行的代码
    /// </summary>
    Code = 67,
    /// <summary>
    /// 包含文件（子脚本）
    /// </summary>
    Include = 65,
    /// <summary>
    /// 格式化
    /// </summary>
    Format = 66,
    /// <summary>
    /// 启动指定程序
    /// </summary>
    Run = 70,
    /// <summary>
    /// 启动并指定结束时的动作
    /// </summary>
    RunAndWait = 71,
    /// <summary>
    /// 激活指定窗口
    /// </summary>
    ActiveWindow = 72,
    /// <summary>
    /// 保存随机数
    /// </summary>
    Random = 73,
    /// <summary>
    /// 监控模式：开启
    /// </summary>
    Monitor = 100,
    /// <summary>
    /// 消息发送模式：非阻塞，阻塞，系统消息
    /// </summary>
    MessageMode = 101,
    /// <summary>
    /// 显示提示消息
    /// </summary>
    MsgBox = 102,
    /// <summary>
    /// 播放声音
    /// </summary>
    Sound = 103,
  }
  #endregion

  /// <summary>
  /// Windows API calls, named as on Windows.
  /// </summary>
  public static class Win32API
  {
    public const int WH_KEYBOARD_LL = 13;
    public const int WH_MOUSE_LL = 14;

    public delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

    [DllImport("kernel32.dll")]
    public static extern bool AttachConsole(int dwProcessId);
    [DllImport("kernel32.dll")]
    public static extern bool FreeConsole();
    [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr GetModuleHandle(string lpModuleName);

    [DllImport("user32.dll")]
    public static extern IntPtr GetDC(IntPtr hWnd);
    [DllImport("user32.dll")]
    public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
    [DllImport("gdi32.dll")]
    public static extern uint GetPixel(IntPtr hDC, int x, int y);

    [DllImport("user32.dll")]
    public static extern IntPtr WindowFromPoint(System.Drawing.Point pt);
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
    [DllImport("user32.dll", CharSet = CharSet.Auto)]
    public static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
    [DllImport("user32.dll")]
    public static extern bool GetWindowRect(IntPtr hWnd, out APIRECT lpRect);

    [DllImport("user32.dll")]
    public static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, int dwThreadId);
    [DllImport("user32.dll")]
    public static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
    [DllImport("user32.dll")]
    public static extern bool UnhookWindowsHookEx(IntPtr hhk);

    /// <summary>
    /// The window's text, or its class name for ClassName and RealClassName.
    /// </summary>
    public static string GetWindowString(IntPtr hWnd, EnumWinStringType lType)
    {
      StringBuilder ls = new StringBuilder(256);
      if (lType == EnumWinStringType.Text)
        GetWindowText(hWnd, ls, ls.Capacity);
      else
        GetClassName(hWnd, ls, ls.Capacity);
      return ls.ToString();
    }
  }
}
