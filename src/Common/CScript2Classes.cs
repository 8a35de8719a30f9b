/*
 * Defines the action objects that a script is made of: mouse, key, origin, if, capture, random,
 * call, image, text and pixel actions. Each constructor fixes the action's Category and usually
 * its Type. The ToText methods turn an action back into script text. In that text, a non-null
 * entry in the inherited VarParamNames array is written as "@name" in place of the matching
 * literal field. COriginAction also maps points between relative and absolute coordinates.
 * CPixelAction parses its own script text in FromText and matches colours with a per-channel
 * tolerance. It can also build a pixel model from an image file, which ToText later writes back
 * out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GarteBex.Common
{
  /// <summary>
  /// 鼠标操作
  /// </summary>
  public class CMouseAction : CAction
  {
    /// <summary>
    /// 鼠标动作标志
    /// </summary>
    public MOUSEEVENTF Flag = MOUSEEVENTF.None;
    /// <summary>
    /// 按下的鼠标键位
    /// </summary>
    public MouseButtons Button = MouseButtons.None;
    /// <summary>
    /// 滚动值，用于 MouseWheel
    /// </summary>
    public int Delta = 0;
    /// <summary>
    /// 要设置或测试的鼠标位置
    /// </summary>
    public Point Position = Point.Empty;
    /// <summary>
    /// 为真表示相当于鼠标当前位置的偏移量
    /// </summary>
    public bool IsOffset = false;
    /// <summary>
    /// 是否在按的时候重设坐标？
    /// </summary>
    public bool IsSetPos = false;
    /// <summary>
    /// 构造函数
    /// </summary>
    public CMouseAction()
    {
      // The constructor starts with the generic MouseEvent type, and ToText derives its wording
      // from whatever Type holds when it is called.
      Category = EnumActionCategories.Mouse;
      Type = EnumActionTypes.MouseEvent;
    }
    /// <summary>
    /// 转换为人类易读的文本
    /// </summary>
    public override string ToText()
    {
      string s = "";
      // Drops the first five characters of the enum name, the "Mouse" prefix, so MouseDown gives
      // "Down" and MouseWheel gives "Wheel"; a Type whose name is shorter than five characters
      // makes Substring throw, so only Mouse* types fit here.
      string sName = Enum.GetName(typeof(EnumActionTypes), Type).Substring(5);
      if (Type == EnumActionTypes.MouseMove)
      {
        s = "Mouse " + sName;
      }
      else if (Type == EnumActionTypes.MouseWheel)
      {
        s = string.Format("Mouse {0} {1}", sName, Delta);
      }
      else
      {
        // Button comes first for button actions, e.g. Button Left with Type MouseClick gives
        // "Mouse Left Click".
        s = string.Format("Mouse {0} {1}", Button, sName);
      }
      if (IsSetPos)
      {
        // Position is written only when IsSetPos is set; IsOffset chooses between the "Offset" and
        // "At" keywords.
        s += (IsOffset ? " Offset " : " At ");
        if (VarParamNames != null)
        {
          // Slots 0 and 1 of VarParamNames stand for X and Y; e.g. VarParamNames {"px", null} with
          // Position (5, 7) gives "Mouse Left Click At @px 7".
          s += (VarParamNames[0] == null ? Position.X.ToString() : "@" + VarParamNames[0]) + " ";
          s += VarParamNames[1] == null ? Position.Y.ToString() : "@" + VarParamNames[1];
        }
        else
        {
          s += Position.X + " " + Position.Y;
        }
      }
      return s;
    }
  }

  /// <summary>
  /// 键盘操作
  /// </summary>
  public class CKeyAction : CAction
  {
    /// <summary>
    /// 标志，可以 val
    /// </summary>
    public KEYEVENTF Flag = KEYEVENTF.KEYDOWN;
    /// <summary>
    /// 按下的键盘键位，对应 vk
    /// </summary>
    public Keys KeyCode = Keys.None;
    /// <summary>
    /// 同时按下的辅助键
    /// </summary>
    public Keys Modifiers = Keys.None;
    /// <summary>
    /// 今后用于其它按键设备的扫描码
    /// </summary>
    public byte ScanCode = 0;

    /// <summary>
    /// 默认构造函数
    /// </summary>
    public CKeyAction()
    {
      // Every new key action starts as KeyDown with no key and no modifiers until the caller fills
      // those fields in.
      Category = EnumActionCategories.Key;
      Type = EnumActionTypes.KeyDown;
    }
  }

  /// <summary>
  /// 坐标原点操作类
  /// </summary>
  public class COriginAction : CAction
  {
    /// <summary>
    /// 窗口尺寸数据
    /// </summary>
    public APIRECT WinRect;
    /// <summary>
    /// 窗口句柄
    /// </summary>
    public IntPtr WinHandle = IntPtr.Zero;
    /// <summary>
    /// 窗口标题，置为 null 表示不作为匹配条件
    /// </summary>
    public string WinText = null;
    /// <summary>
    /// 窗口类名，置为 null 表示不作为匹配条件
    /// </summary>
    public string WinClassName = null;
    /// <summary>
    /// 相对于窗口左边界的水平偏移量
    /// </summary>
    public int X = 0;
    /// <summary>
    /// 相对于窗口上边界的垂直偏移量
    /// </summary>
    public int Y = 0;
    /// <summary>
    /// 基点类型
    /// </summary>
    public int Base = 0;
    /// <summary>
    /// 如果为真，表示设置原点的起始是个点坐标（相对于屏幕）
    /// </summary>
    public bool IsPoint = false;

    /// <summary>
    /// 默认构造函数
    /// </summary>
    public COriginAction()
    {
      // Only the SetOrigin type is produced here; ToText and ToString handle OriginFrom as a
      // separate case.
      Category = EnumActionCategories.Control;
      Type = EnumActionTypes.SetOrigin;
    }
    /// <summary>
    /// 重载构造函数
    /// </summary>
    /// <param name="x">原点水平偏移量</param>
    /// <param name="y">原点垂直偏移量</param>
    public COriginAction(int x, int y)
    {
      X = x;
      Y = y;
      Category = EnumActionCategories.Control;
      Type = EnumActionTypes.SetOrigin;
    }

    /// <summary>
    /// 转换为文本描述
    /// </summary>
    /// <returns>转换后的文本描述</returns>
    public override string ToText()
    {
      string s = "";
      if (Type == EnumActionTypes.OriginFrom)
      {
        if (IsPoint)
        {
          // IsPoint means the origin comes from a screen point, so X and Y, or their @variables in
          // slots 0 and 1, are written instead of a window title and class.
          s = string.Format("Origin From Point {0}, {1}",
            VarParamNames != null && VarParamNames[0] != null ? "@" + VarParamNames[0] : X.ToString(),
            VarParamNames != null && VarParamNames[1] != null ? "@" + VarParamNames[1] : Y.ToString());
        }
        else
        {
          // A null title is written as the quoted word Null. The title goes through
          // CScript.EscapeString, but the class name is inserted as it stands, so a null class
          // name comes out as two empty quotes.
          string sTitle = WinText != null ? CScript.EscapeString(WinText) : "Null";
          s = string.Format("Origin From {0} {1}",
            VarParamNames != null && VarParamNames[0] != null ? "@" + VarParamNames[0] : "\"" + sTitle + "\"",
            VarParamNames != null && VarParamNames[1] != null ? "@" + VarParamNames[1] : "\"" + WinClassName + "\"");
        }
      }
      else
      {
        s = string.Format("Origin {0}, {1}",
          VarParamNames != null && VarParamNames[0] != null ? "@" + VarParamNames[0] : X.ToString(),
          VarParamNames != null && VarParamNames[1] != null ? "@" + VarParamNames[1] : Y.ToString());
      }
      // Base indexes CScript.OriginBasePatterns; Base 0 adds no suffix at all.
      if (Base > 0) s += " " + CScript.OriginBasePatterns[Base];
      return s;
    }

    /// <summary>
    /// 返回当前原点的描述信息
    /// </summary>
    /// <returns>描述信息</returns>
    public override string ToString()
    {
      string s;
      if (Type == EnumActionTypes.OriginFrom)
      {
        // The text is built as class::title. Slot 1 of VarParamNames replaces the class name and
        // slot 0 replaces the title, the same slots ToText uses.
        if (VarParamNames != null && VarParamNames[1] != null)
        {
          s = "@" + VarParamNames[1] + "::";
        }
        else
        {
          // A null class name and an empty class name both print as <null>.
          s = (string.IsNullOrEmpty(WinClassName) ? "<null>" : WinClassName) + "::";
        }
        if (VarParamNames != null && VarParamNames[0] != null)
        {
          s += "@" + VarParamNames[0];
        }
        else
        {
          // Unlike the class name, the title tells null (<null>) apart from empty (<blank>), e.g.
          // class "Notepad" with WinText "" gives "Notepad::<blank>".
          if(WinText == null) s += "<null>"; else if(WinText.Length == 0) s += "<blank>"; else s += WinText;
        }
        if (Base > 0)
        {
          s += " " + CScript.OriginBasePatterns[Base];
        }
      }
      else
      {
        // For non-OriginFrom actions only the offset pair is shown, without the Base suffix and
        // without @variable names.
        s = String.Format("({0}, {1})", X, Y);
      }
      return s;
    }

    /// <summary>
    /// 重设原点参数
    /// </summary>
    public void Reset()
    {
      // Only the offset and base are cleared; Type and the window fields WinHandle, WinText,
      // WinClassName and WinRect keep their values.
      X = 0;
      Y = 0;
      Base = 0;
    }

    /// <summary>
    /// 转换坐标
    /// </summary>
    /// <param name="x">要转换的水平坐标</param>
    /// <param name="y">要转换的垂直坐标</param>
    /// <param name="convertTo">转换方向，零表示把相对坐标转换为绝对坐标，非零表示把绝对坐标转换为相对坐标</param>
    public void Convert(ref int x, ref int y, int convertTo)
    {
      // Base chooses which axes are mirrored around the origin. With 0, both axes are added. With
      // 1, Y is mirrored, so y grows upward. With 2, X is mirrored. Any other value, negatives
      // included, mirrors both. Example: Base 1, X=100, Y=500 and relative (10, 20) gives absolute
      // (110, 480).
      if (convertTo == 0)
      {
        if (Base == 0)
        {
          x += X;
          y += Y;
        }
        else if (Base == 1)
        {
          x += X;
          y = Y - y;
        }
        else if (Base == 2)
        {
          x = X - x;
          y += Y;
        }
        else
        {
          x = X - x;
          y = Y - y;
        }
      }
      else
      {
        // This reverses the branch above, so a round trip returns the input. Example: Base 1,
        // X=100, Y=500 and absolute (110, 480) gives x=10 and y=500-480=20. A mirrored axis uses
        // the same formula in both directions because v -> origin - v is its own inverse.
        if (Base == 0)
        {
          x -= X;
          y -= Y;
        }
        else if (Base == 1)
        {
          x -= X;
          y = Y - y;
        }
        else if (Base == 2)
        {
          x = X - x;
          y -= Y;
        }
        else
        {
          x = X - x;
          y = Y - y;
        }
      }
    }

    /// <summary>
    /// 转换坐标
    /// </summary>
    /// <param name="pos">要转换的坐标</param>
    /// <param name="convertTo">转换方向，零表示把相对坐标转换为绝对坐标，非零表示把绝对坐标转换为相对坐标</param>
    public void Convert(ref Point pos, int convertTo)
    {
      // Point's X and Y are properties and cannot be passed by ref, so they are copied to locals,
      // converted, and written back into the caller's Point.
      int x = pos.X;
      int y = pos.Y;
      Convert(ref x, ref y, convertTo);
      pos.X = x;
      pos.Y = y;
    }

  }

  /// <summary>
  /// if-elseif-else-endif
  /// </summary>
  public class CIfAction : CAction
  {
    /// <summary>
    /// 判断依据的变量名
    /// </summary>
    public string VarName = null;
    /// <summary>
    /// 判断依据的变量值
    /// </summary>
    public object CheckValue = 0;
    /// <summary>
    /// 判断依据的关系标识：小于0、等于0、非0、大于0
    /// </summary>
    public int Compare = 0;
    /// <summary>
    /// 跳转处，Else 或 ElseIf，值为其索引
    /// </summary>
    public int IndexOfElse = 0;
    /// <summary>
    /// 跳转处，EndIf 的索引
    /// </summary>
    public int IndexOfEndIf = 0;
    /// <summary>
    /// 比较结果，当 IndexOfElse 表示的是 ElseIf 时使用
    /// </summary>
    public bool CompareResult = false;

    /// <summary>
    /// 默认构造函数
    /// </summary>
    public CIfAction()
    {
      // VarName, CheckValue, Compare and the jump indexes all keep their defaults until filled in.
      // CheckValue starts as a boxed int 0.
      Category = EnumActionCategories.Control;
      Type = EnumActionTypes.If;
    }
  }

  /// <summary>
  /// 截图动作
  /// </summary>
  public class CaptureAction : CAction
  {
    /// <summary>
    /// 执行截图动作类型标志
    /// </summary>
    public CAPTUREF Flag = CAPTUREF.Screen;
    /// <summary>
    /// 是否保存到文件，为否则保存到图像变量
    /// </summary>
    public bool IsToFile = false;

    /// <summary>
    /// 默认构造函数
    /// </summary>
    public CaptureAction()
    {
      // Defaults to a full-screen capture stored in an image variable, because Flag is Screen and
      // IsToFile is false.
      Category = EnumActionCategories.Image;
      Type = EnumActionTypes.Capture;
    }
  }

  /// <summary>
  /// 保存随机数的动作
  /// </summary>
  public class CRandomAction : CAction
  {
    /// <summary>
    /// 随机范围的最小值
    /// </summary>
    public int Minimum = 0;
    /// <summary>
    /// 随机范围的最大值
    /// </summary>
    public int Maximum = 0;

    /// <summary>
    /// 默认构造函数
    /// </summary>
    public CRandomAction()
    {
      // Minimum and Maximum both start at 0 until they are assigned.
      Category = EnumActionCategories.Control;
      Type = EnumActionTypes.Random;
    }
  }

  /// <summary>
  /// 脚本调用动作
  /// </summary>
  public class CCallAction : CAction
  {
    /// <summary>
    /// 被调用的脚本对象
    /// </summary>
    public CScript Script = null;
    /// <summary>
    /// 传递给子程序的参数列表
    /// </summary>
    public string[] Arguments = null;

    /// <summary>
    /// 默认构造函数
    /// </summary>
    public CCallAction()
    {
      // Script and Arguments start as null until they are assigned.
      Category = EnumActionCategories.Control;
      Type = EnumActionTypes.Call;
    }
  }

  /// <summary>
  /// 图像相关动作
  /// </summary>
  public class CImageAction : CAction
  {
    /// <summary>
    /// 矩形参数
    /// </summary>
    public Rectangle Bounds = Rectangle.Empty;
    /// <summary>
    /// 图片文件名称
    /// </summary>
    public string LinkImage = null;
    /// <summary>
    /// 图像预载数据
    /// </summary>
    public Image ImageCache = null;
    /// <summary>
    /// 透明色
    /// </summary>
    public Color KeyColor = Color.Empty;

    /// <summary>
    /// 默认构造函数
    /// </summary>
    public CImageAction()
    {
      // Only Category is assigned here; unlike the other actions, this constructor leaves Type
      // unassigned.
      Category = EnumActionCategories.Image;
    }
  }

  /// <summary>
  /// 字符动作
  /// </summary>
  public class CTextAction : CAction
  {
    /// <summary>
    /// 窗口句柄，如果为空表示是当前具有输入焦点的窗口
    /// </summary>
    public IntPtr WinHandle = IntPtr.Zero;
    /// <summary>
    /// 水平坐标偏移量
    /// </summary>
    public int X = 0;
    /// <summary>
    /// 垂直坐标偏移量
    /// </summary>
    public int Y = 0;
    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="actionType">动作类型</param>
    /// <param name="x">横坐标偏移量</param>
    /// <param name="y">纵坐标偏移量</param>
    public CTextAction(EnumActionTypes actionType, int x = 0, int y = 0)
    {
      // The type is given by the caller, so one class serves all the text actions; the offsets
      // default to 0.
      Category = EnumActionCategories.Key;
      Type = actionType;
      X = x;
      Y = y;
    }
  }

  /// <summary>
  /// 像素监测动作
  /// </summary>
  public class CPixelAction : CAction
  {
    /// <summary>
    /// 默认查询间隔时长（单位：毫秒）
    /// </summary>
    public const int DEF_INTERVAL = 1000;
    /// <summary>
    /// 检查是否颜色“接近”
    /// </summary>
    /// <param name="lColorA">要比较的颜色 A</param>
    /// <param name="lColorB">要比较的颜色 B</param>
    /// <param name="lTolerance">比较时相差的容忍度（最大值）</param>
    /// <returns>为真表示两颜色“接近”</returns>
    public static bool IsSimilarColor(uint lColorA, uint lColorB, int lTolerance)
    {
      // The uint form is read as 0xRRGGBB and decoded through the APICOLOR(uint) constructor
      // before the channel comparison.
      APICOLOR colorA = new APICOLOR(lColorA);
      APICOLOR colorB = new APICOLOR(lColorB);
      return IsSimilarColor(colorA, colorB, lTolerance);
    }
    /// <summary>
    /// 检查是否颜色“接近”
    /// </summary>
    /// <param name="oColorA">要比较的颜色 A</param>
    /// <param name="oColorB">要比较的颜色 B</param>
    /// <param name="lTolerance">比较时相差的容忍度（最大值）</param>
    /// <returns>为真表示两颜色“接近”</returns>
    public static bool IsSimilarColor(APICOLOR oColorA, APICOLOR oColorB, int lTolerance)
    {
      // With a positive tolerance, the colours match when the largest single-channel difference is
      // within it. Example: A (10,20,30) and B (14,18,35) differ by 4, 2 and 5, so the largest is
      // 5: tolerance 5 matches and 4 does not. A tolerance of 0 or less needs the whole Value to
      // be equal, including its upper byte.
      bool isOk = false;
      if (lTolerance > 0)
      {
        int v = oColorB.R - oColorA.R;
        if (v < 0) v = -v;
        int t = oColorB.G - oColorA.G;
        if (t < 0) t = -t;
        if (v < t) v = t;
        t = oColorB.B - oColorA.B;
        if (t < 0) t = -t;
        if (v < t) v = t;
        if (v <= lTolerance)
        {
          isOk = true;
        }
      }
      else
      {
        isOk = oColorA.Value == oColorB.Value;
      }
      return isOk;
    }

    /// <summary>
    /// 匹配的颜色
    /// </summary>
    public APICOLOR[] CheckColors = null;
    /// <summary>
    /// 监测区域的左上角横坐标
    /// </summary>
    public int X = 0;
    /// <summary>
    /// 监测区域的左上角纵坐标
    /// </summary>
    public int Y = 0;
    /// <summary>
    /// 监测区域的宽度
    /// </summary>
    public int Width = 0;
    /// <summary>
    /// 监测区域的高度
    /// </summary>
    public int Height = 0;
    /// <summary>
    /// 为真表示要检查的坐标是偏移量
    /// </summary>
    public bool IsOffset = false;
    /// <summary>
    /// 查找时水平尺寸的重复次数
    /// </summary>
    public int RepeatX = 0;
    /// <summary>
    /// 查找时垂直尺寸的重复次数
    /// </summary>
    public int RepeatY = 0;
    /// <summary>
    /// 每种颜色的容差，如果为 0 或不存在于本数组的值则表示颜色信息不容许有不同
    /// </summary>
    public int[] Tolerances = null;
    /// <summary>
    /// 模型文件文件名
    /// </summary>
    public string ModelFile = null;
    /// <summary>
    /// 如果 ImageFile 存在则会在载入文件时自动填充此值
    /// </summary>
    public CModelPoint[] Model = null;
    /// <summary>
    /// 模型是否预载
    /// </summary>
    public bool IsPreload = false;
    /// <summary>
    /// 模型宽度（预填充值）
    /// </summary>
    public int ModelWidth = 0;
    /// <summary>
    /// 模型高度（预填充值）
    /// </summary>
    public int ModelHeight = 0;
    /// <summary>
    /// 等待坐标条件满足的最大超时时间
    /// </summary>
    public int WaitTimeout = -1;
    /// <summary>
    /// 重复检查条件的时间间隔
    /// </summary>
    public int WaitInterval = DEF_INTERVAL;
    /// <summary>
    /// 默认构造函数
    /// </summary>
    public CPixelAction()
    {
      Category = EnumActionCategories.Pixel;
    }
    /// <summary>
    /// 判断是否符合指定颜色
    /// </summary>
    /// <param name="cR">红色成分</param>
    /// <param name="cG">绿色成分</param>
    /// <param name="cB">蓝色成分</param>
    /// <returns>布尔型，真表示指定颜色存在于颜色数组中</returns>
    public bool IsLike(byte cR, byte cG, byte cB)
    {
      // The first entry that matches wins, checked in array order. An exact RGB match is tested
      // first, then the entry's tolerance. A null or empty CheckColors always gives false.
      bool isOk = false;
      if (CheckColors != null)
      {
        int cnt = CheckColors.Length;
        for (int i = 0; i < cnt; i++)
        {
          if (CheckColors[i].R == cR && CheckColors[i].G == cG && CheckColors[i].B == cB)
          {
            isOk = true;
            break;
          }
          // Tolerances is indexed with the same i as CheckColors, so it must be at least as long.
          // The FromText parsers always allocate both arrays with the same count.
          if (Tolerances[i] > 0)
          {
            APICOLOR cc = CheckColors[i];
            int v = cR - cc.R;
            if (v < 0) v = -v;
            int g = cG - cc.G;
            if (g < 0) g = -g;
            if (v < g) v = g;
            g = cB - cc.B;
            if (g < 0) g = -g;
            if (v < g) v = g;
            if (v <= Tolerances[i])
            {
              isOk = true;
              break;
            }
          }
        }
      }
      return isOk;
    }
    /// <summary>
    /// 判断是否符合指定颜色
    /// </summary>
    /// <param name="lColor">颜色值，格式为 0xRRGGBB</param>
    /// <returns>布尔型，真表示指定颜色存在于颜色数组中</returns>
    public bool IsLike(uint lColor)
    {
      // lColor is in 0xRRGGBB form and is split into channels through APICOLOR before the channel
      // test.
      APICOLOR c = new APICOLOR(lColor);
      return IsLike(c.R, c.G, c.B);
    }

    /// <summary>
    /// 返回当前颜色数组中符合指定颜色值设定的那一个颜色的值
    /// </summary>
    /// <param name="cR">红色成分</param>
    /// <param name="cG">绿色成分</param>
    /// <param name="cB">蓝色成分</param>
    /// <returns>返回 IsOk 时那个被命中的颜色值，如果没有满足条件的则返回 0xFFFFFFFF</returns>
    public uint GetSimilarColor(byte cR, byte cG, byte cB)
    {
      // Uses the same test and order as IsLike, but returns the stored Value of the first entry
      // that matches. That entry is not necessarily the closest one. When nothing matches,
      // 0xFFFFFFFF is returned.
      uint retColor = 0xFFFFFFFF;
      if (CheckColors != null)
      {
        int cnt = CheckColors.Length;
        for (int i = 0; i < cnt; i++)
        {
          if (CheckColors[i].R == cR && CheckColors[i].G == cG && CheckColors[i].B == cB)
          {
            retColor = CheckColors[i].Value;
            break;
          }
          if (Tolerances[i] > 0)
          {
            APICOLOR cc = CheckColors[i];
            int v2, v1;
            // Each channel difference is taken as an absolute value by ordering the operands. v1
            // ends up holding the largest of the three, as in IsSimilarColor.
            if (cc.R < cR) v1 = cR - cc.R; else v1 = cc.R - cR;
            if (cc.G < cG) v2 = cG - cc.G; else v2 = cc.G - cG;
            if (v1 < v2) v1 = v2;
            if (cc.B < cB) v2 = cB - cc.B; else v2 = cc.B - cB;
            if (v1 < v2) v1 = v2;
            if (v1 <= Tolerances[i])
            {
              retColor = CheckColors[i].Value;
              break;
            }
          }
        }
      }
      return retColor;
    }
    /// <summary>
    /// 返回当前颜色数组中符合指定颜色值设定的那一个颜色的值
    /// </summary>
    /// <param name="lColor">颜色值，格式为 0xRRGGBB</param>
    /// <returns>返回 IsOk 时那个被命中的颜色值，如果没有满足条件的则返回 0xFFFFFFFF</returns>
    public uint GetSimilarColor(uint lColor)
    {
      APICOLOR c = new APICOLOR(lColor);
      return GetSimilarColor(c.R, c.G, c.B);
    }

    /// <summary>
    /// 解析图像文件，形成模型
    /// </summary>
    /// <param name="baseDir">脚本文件的位置</param>
    /// <returns>解析成功为真</returns>
    public bool LoadModel(string baseDir)
    {
      // Returns false only when no ModelFile is set. An unreadable file or a bad image makes the
      // Bitmap constructor throw instead.
      if (ModelFile == null) return false;
      bool isOk = false;
      string file = ModelFile;
      if (!System.IO.Path.IsPathRooted(file))
      {
        // A relative model path is resolved against baseDir; a rooted path is used as given.
        file = System.IO.Path.Combine(baseDir, ModelFile);
      }
      Bitmap bmp = new Bitmap(file);
      int imgWidth = bmp.Width;
      int imgHeight = bmp.Height;
      // Locking as Format24bppRgb makes GDI+ hand back 3 bytes per pixel in blue, green, red
      // order, whatever the file's own format is. That is why red is read from bits[i + 2] below.
      System.Drawing.Imaging.BitmapData bd = bmp.LockBits(
        new Rectangle(0, 0, imgWidth, imgHeight),
        System.Drawing.Imaging.ImageLockMode.ReadOnly,
        System.Drawing.Imaging.PixelFormat.Format24bppRgb);
      // Each row may hold padding bytes, so the copy size uses the stride, not width*3. Example:
      // width 5 gives 15 pixel bytes but a stride of 16.
      int stride = bd.Stride;
      int bytes = stride * imgHeight;
      byte[] bits = new byte[bytes];
      System.Runtime.InteropServices.Marshal.Copy(bd.Scan0, bits, 0, bytes);
      // The pixels are copied into a managed array first so the bitmap can be unlocked and
      // disposed before the scan.
      bmp.UnlockBits(bd);
      bmp.Dispose();

      string dpLog = "Loading model from " + file + "\r\n";

      // xmin and ymin start at the image size so that the first model pixel lowers them.
      // ModelWidth and ModelHeight hold the largest x+1 and y+1 until the offset step below.
      int xmin = imgWidth;
      int ymin = imgHeight;
      ModelWidth = 0;
      ModelHeight = 0;
      List<CModelPoint> mps = new List<CModelPoint>();
      int i = 0;
      int rowStart = 0;
      for (int y = 0; y < imgHeight; y++)
      {
        dpLog += string.Format("Line {0:0000}: ", y);
        for (int x = 0; x < imgWidth; x++)
        {
          bool match = false;
          // A pixel that matches is treated as background. With CheckColors set, any listed colour
          // within its tolerance counts as background. Without CheckColors, only pure black does.
          if (CheckColors != null)
          {
            match = IsLike(bits[i + 2], bits[i + 1], bits[i]);
          }
          else
          {
            match = (bits[i] == 0 && bits[i + 1] == 0 && bits[i + 2] == 0);
          }
          if (!match)
          {
            if (xmin > x) xmin = x;
            if (ymin > y) ymin = y;
            if (ModelWidth <= x) ModelWidth = x + 1;
            if (ModelHeight <= y) ModelHeight = y + 1;
            // Every non-background pixel becomes a model point, keeping its own colour and its
            // position in the image.
            CModelPoint cp = new CModelPoint(x, y, new APICOLOR(bits[i + 2], bits[i + 1], bits[i]));
            mps.Add(cp);
            dpLog += "1 ";
          }
          else
          {
            dpLog += "0 ";
          }
          i += 3;
        }
        dpLog += "\r\n";
        rowStart += stride;
        // Jumping to the next row start skips the row's padding bytes, which i += 3 alone would
        // walk into.
        i = rowStart;
      }
      Model = mps.ToArray();
      isOk = true;
      // Shifts the model so its bounding box starts at (0, 0). Example: points spanning x 3..7 and
      // y 2..4 give ModelWidth 8-3=5 and ModelHeight 5-2=3. If every pixel is background, Model is
      // empty and both sizes end up as minus the image width and height.
      ModelWidth -= xmin;
      ModelHeight -= ymin;
      for (int j = Model.Length - 1; j >= 0; j--)
      {
        Model[j].X -= xmin;
        Model[j].Y -= ymin;
      }
      dpLog = dpLog.TrimEnd();

      // The 1/0 pixel grid and the bounding box go to the console in console mode and to the debug
      // output otherwise.
      if (CScript.IsConsoleMode)
      {
        Console.WriteLine(dpLog);
        Console.WriteLine(string.Format("ModelRect: {0}, {1}, {2}, {3}", xmin, ymin, ModelWidth, ModelHeight));
      }
      else
      {
        System.Diagnostics.Debug.WriteLine(dpLog);
        System.Diagnostics.Debug.WriteLine(string.Format("ModelRect: {0}, {1}, {2}, {3}", xmin, ymin, ModelWidth, ModelHeight));
      }
      return isOk;
    }

    /// <summary>
    /// 转换为人类易读的文本
    /// </summary>
    /// <returns>动作描述</returns>
    public override string ToText()
    {
      string s = "";
      int cnt, i;
      switch (Type)
      {
        case EnumActionTypes.CheckPixel:
        case EnumActionTypes.CheckPixelIn:
          s = Enum.GetName(typeof(EnumActionTypes), Type);
          // The space turns "CheckPixelIn" into "CheckPixel In". "CheckPixel" is exactly 10
          // characters, so it is left alone.
          if (s.Length > 10) s = s.Insert(10, " ");
          // CheckColors and Tolerances are read without a null check, so a pixel action must have
          // them set before ToText runs.
          cnt = CheckColors.Length;
          for (i = 0; i < cnt; i++)
          {
            // Colours are stored in the reversed byte order, so they are reversed back to RRGGBB
            // for the script. A tolerance is appended as two hex digits only when it is positive,
            // e.g. "#008080:0A".
            s += string.Format(" #{0:X6}", CScript.ReverseRGB(CheckColors[i].Value));
            if (Tolerances[i] > 0) s += string.Format(":{0:X2}", Tolerances[i]);
          }
          s += (IsOffset ? " Offset " : " At ");
          if (VarParamNames != null)
          {
            s += (VarParamNames[0] == null ? X.ToString() : "@" + VarParamNames[0]) + " ";
            s += VarParamNames[1] == null ? Y.ToString() : "@" + VarParamNames[1];
          }
          else
          {
            s += X + " " + Y;
          }
          break;
        case EnumActionTypes.FindPixel:
        case EnumActionTypes.FindPixelIn:
          bool hasRepeat = false;
          // The repeat counts are raised to at least 1 on the object itself, not only in the text.
          // A Repeat clause is written only when either count is above 1.
          if (RepeatX < 1) RepeatX = 1;
          if (RepeatY < 1) RepeatY = 1;
          hasRepeat = (RepeatX > 1 || RepeatY > 1);
          s = Enum.GetName(typeof(EnumActionTypes), Type);
          // Splits "FindPixelIn" into "FindPixel In" the same way as above; "FindPixel" is 9
          // characters and stays whole.
          if (s.Length > 9) s = s.Insert(9, " ");
          cnt = CheckColors.Length;
          for (i = 0; i < cnt; i++)
          {
            s += string.Format(" #{0:X6}", CScript.ReverseRGB(CheckColors[i].Value));
            if (Tolerances[i] > 0) s += string.Format(":{0:X2}", Tolerances[i]);
          }
          s += " InRect ";
          if (VarParamNames != null)
          {
            // For FindPixel, slots 0 to 5 map to X, Y, Width, Height, RepeatX and RepeatY, so
            // VarParamNames needs six entries here.
            s += (VarParamNames[0] == null ? X.ToString() : "@" + VarParamNames[0]) + " ";
            s += (VarParamNames[1] == null ? Y.ToString() : "@" + VarParamNames[1]) + " ";
            s += (VarParamNames[2] == null ? Width.ToString() : "@" + VarParamNames[2]) + " ";
            s += VarParamNames[3] == null ? Height.ToString() : "@" + VarParamNames[3];
            if (hasRepeat)
            {
              s += " Repeat ";
              s += (VarParamNames[4] == null ? RepeatX.ToString() : "@" + VarParamNames[4]) + " ";
              s += VarParamNames[5] == null ? RepeatY.ToString() : "@" + VarParamNames[5];
            }
          }
          else
          {
            s += string.Format("{0} {1} {2} {3}", X, Y, Width, Height);
            if (hasRepeat) s += string.Format(" Repeat {0} {1}", RepeatX, RepeatY);
          }
          break;
        case EnumActionTypes.FindModel:
          s = "FindModel ";
          // For FindModel, slot 1 is the file and slots 2 to 5 are the rectangle, while slot 0 is
          // unused. VarParamNames is read without a null check, and FromText always creates it for
          // this type.
          s += VarParamNames[1] == null ? "\"" + ModelFile + "\"" : "@" + VarParamNames[1];
          s += " InRect ";
          s += (VarParamNames[2] == null ? X.ToString() : "@" + VarParamNames[2]) + " ";
          s += (VarParamNames[3] == null ? Y.ToString() : "@" + VarParamNames[3]) + " ";
          s += (VarParamNames[4] == null ? Width.ToString() : "@" + VarParamNames[4]) + " ";
          s += VarParamNames[5] == null ? Height.ToString() : "@" + VarParamNames[5];
          if (CheckColors != null)
          {
            s += " By";
            cnt = CheckColors.Length;
            for (i = 0; i < cnt; i++)
            {
              s += string.Format(" #{0:X6}", CScript.ReverseRGB(CheckColors[i].Value));
              if (Tolerances[i] > 0) s += string.Format(":{0:X2}", Tolerances[i]);
            }
          }
          if (IsPreload) s += " Preload";
          break;
      }
      // The default WaitTimeout of -1 means no wait, so no Wait clause is written.
      if (WaitTimeout >= 0)
      {
        s += string.Format(" Wait {0} {1}", WaitTimeout, WaitInterval);
      }
      return s;
    }

    /// <summary>
    /// 解析脚本文本形成的动作命令填充
    /// </summary>
    /// <param name="actionType">动作类型字符串</param>
    /// <param name="actionParams">参数</param>
    /// <returns>错误码，0 表示无误</returns>
    public override int FromText(string actionType, string actionParams)
    {
      // Returns 0 on success and 4 when the parameters do not fit the pattern. actionType is
      // compared case-sensitively with lower-case names. An unrecognised name returns 0 and still
      // goes on to parse the Wait clause.
      int iRet = 0;
      System.Text.RegularExpressions.Match m;
      System.Text.RegularExpressions.MatchCollection mc;
      if (actionType.Equals("checkpixel"))
      {
        //CheckPixel #008080[:0A] At 10 11
        //CheckPixel In #008080[:0A] At 10 11
        m = System.Text.RegularExpressions.Regex.Match(actionParams, "((?:#[0-9A-F]{1,6}:{0,1}[0-9A-F]{0,2}\\s+)+)(at|offset)\\s+(-{0,1}\\d+|@[A-Z_]+[A-Z0-9_]*)[,\\s]+(-{0,1}\\d+|@[A-Z_]+[A-Z0-9_]*)",
          System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        if (m != null && m.Success)
        {
          mc = System.Text.RegularExpressions.Regex.Matches(m.Groups[1].Value, "#([0-9A-F]{1,6}):{0,1}([0-9A-F]{0,2})",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
          int cnt = mc.Count;
          // The "In" keyword is detected from the raw parameter text. Without it, only the first
          // parsed colour is kept, even if more were written.
          if (actionParams.StartsWith("in", StringComparison.OrdinalIgnoreCase))
          {
            Type = EnumActionTypes.CheckPixelIn;
          }
          else
          {
            // 如果颜色信息数目大于 1，而不是 In 操作符则强制设置为 1
            cnt = 1;
            Type = EnumActionTypes.CheckPixel;
          }
          if (iRet == 0)
          {
            uint hexData;
            CheckColors = new APICOLOR[cnt];
            Tolerances = new int[cnt];
            for (int i = 0; i < cnt; i++)
            {
              // Colours may have 1 to 6 hex digits, so "#8080" is read as 0x008080. The value is
              // stored byte-reversed, in the same order the APICOLOR(uint) constructor uses.
              hexData = uint.Parse(mc[i].Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
              CheckColors[i].Value = CScript.ReverseRGB(hexData);
              if (mc[i].Groups[2].Length > 0)
                Tolerances[i] = int.Parse(mc[i].Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
              else Tolerances[i] = 0;
            }
            IsOffset = m.Groups[2].Value.Equals("offset", StringComparison.OrdinalIgnoreCase);
            if (m.Groups[3].Value.StartsWith("@"))
            {
              // An existing VarParamNames array is reused, and a two-slot array is created only
              // when none exists yet.
              if (VarParamNames == null) VarParamNames = new string[2];
              VarParamNames[0] = m.Groups[3].Value.Substring(1);
            }
            else
            {
              X = int.Parse(m.Groups[3].Value);
            }
            if (m.Groups[4].Value.StartsWith("@"))
            {
              if (VarParamNames == null) VarParamNames = new string[2];
              VarParamNames[1] = m.Groups[4].Value.Substring(1);
            }
            else
            {
              Y = int.Parse(m.Groups[4].Value);
            }
          }
        }
        else
        {
          iRet = 4;
        }
      }
      else if (actionType.Equals("findpixel"))
      {
        string p = "((?:#[0-9A-F]{1,6}:{0,1}[0-9A-F]{0,2}\\s+)+)(inrect)\\s+(-{0,1}\\d+|@[A-Z_]+[A-Z0-9_]*)[,\\s]+(-{0,1}\\d+|@[A-Z_]+[A-Z0-9_]*)";
        p += "[,\\s]+(-{0,1}\\d+|@[A-Z_]+[A-Z0-9_]*)[,\\s]+(-{0,1}\\d+|@[A-Z_]+[A-Z0-9_]*)";
        p += "(?:\\s+repeat\\s+(\\d+|@[A-Z_]+[A-Z0-9_]*)\\s+(\\d+|@[A-Z_]+[A-Z0-9_]*)){0,1}";
        m = System.Text.RegularExpressions.Regex.Match(actionParams, p,
          System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        //FindPixel #008080[:0A] InRect 10 11 20 21[ Repeat 5 4]
        //FindPixel In #008080[:0A] InRect 10 11 20 21[ Repeat 5 4]
        if (m != null && m.Success)
        {
          mc = System.Text.RegularExpressions.Regex.Matches(m.Groups[1].Value, "#([0-9A-F]{1,6}):{0,1}([0-9A-F]{0,2})",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase);
          // The type starts as FindPixelIn and is lowered to FindPixel, with a single colour, when
          // the text does not begin with "In".
          Type = EnumActionTypes.FindPixelIn;
          int cnt = mc.Count;
          if (!actionParams.StartsWith("in", StringComparison.OrdinalIgnoreCase))
          {
            // 如果颜色信息数目大于 1，而不是 In 操作符则强制设置为 1
            cnt = 1;
            Type = EnumActionTypes.FindPixel;
          }
          if (m.Groups[2].Value.Equals("inrect", StringComparison.OrdinalIgnoreCase))
          {
            uint hexData;
            CheckColors = new APICOLOR[cnt];
            Tolerances = new int[cnt];
            for (int i = 0; i < cnt; i++)
            {
              hexData = uint.Parse(mc[i].Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
              CheckColors[i].Value = CScript.ReverseRGB(hexData);
              if (mc[i].Groups[2].Length > 0)
                Tolerances[i] = int.Parse(mc[i].Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
              else Tolerances[i] = 0;
            }
            string t = m.Groups[3].Value.Trim();
            if (t.StartsWith("@"))
            {
              // Six slots are needed here because the rectangle and both repeat counts can each be
              // @variables.
              if (VarParamNames == null) VarParamNames = new string[6];
              VarParamNames[0] = t.Substring(1);
            }
            else
            {
              X = int.Parse(t);
            }
            t = m.Groups[4].Value.Trim();
            if (t.StartsWith("@"))
            {
              if (VarParamNames == null) VarParamNames = new string[6];
              VarParamNames[1] = t.Substring(1);
            }
            else
            {
              Y = int.Parse(t);
            }
            t = m.Groups[5].Value.Trim();
            if (t.StartsWith("@"))
            {
              if (VarParamNames == null) VarParamNames = new string[6];
              VarParamNames[2] = t.Substring(1);
            }
            else
            {
              Width = int.Parse(t);
            }
            t = m.Groups[6].Value.Trim();
            if (t.StartsWith("@"))
            {
              if (VarParamNames == null) VarParamNames = new string[6];
              VarParamNames[3] = t.Substring(1);
            }
            else
            {
              Height = int.Parse(t);
            }
            // Group 7 succeeds only when a Repeat clause is present. Without one, RepeatX and
            // RepeatY keep their current values, and ToText later clamps them to at least 1.
            if (m.Groups[7].Success)
            {
              t = m.Groups[7].Value.Trim();
              if (t.StartsWith("@"))
              {
                if (VarParamNames == null) VarParamNames = new string[6];
                VarParamNames[4] = t.Substring(1);
              }
              else
              {
                RepeatX = int.Parse(t);
              }
              t = m.Groups[8].Value.Trim();
              if (t.StartsWith("@"))
              {
                if (VarParamNames == null) VarParamNames = new string[6];
                VarParamNames[5] = t.Substring(1);
              }
              else
              {
                RepeatY = int.Parse(t);
              }
            }
          }
          else
          {
            iRet = 4;
          }
        }
        else
        {
          iRet = 4;
        }
      }
      else if (actionType.Equals("findmodel"))
      {
        //FindModel "1.png" InRect 0 0 100 80 By #7F8FAB #123456:1A Preload
        string p = string.Format("({2})\\s+(inrect)\\s+({0})[,\\s]+({0})[,\\s]+({0})[,\\s]+({0})(\\s+by){{0,1}}((?:\\s+{1})*)(\\s+preload){{0,1}}",
          @"-{0,1}\d+|@[A-Z_]+[A-Z0-9_]*", @"#[0-9A-F]{1,6}(?::[0-9A-F]{0,2}){0,1}", @"""[^""]*""|@[A-Z_]+[A-Z0-9_]*");
        m = System.Text.RegularExpressions.Regex.Match(actionParams, p, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        if (m != null && m.Success)
        {
          Type = EnumActionTypes.FindModel;
          // A fresh six-slot array always replaces any earlier one, so stale @names from a
          // previous parse cannot carry over.
          VarParamNames = new string[6];
          string t = m.Groups[1].Value.Trim();
          if (t.StartsWith("@"))
          {
            VarParamNames[1] = t.Substring(1);
          }
          else
          {
            // The pattern allows no quote inside the file name, so removing quotes only strips the
            // surrounding pair.
            ModelFile = t.Replace("\"", "").Trim();
          }
          if (m.Groups[2].Value.Equals("inrect", StringComparison.OrdinalIgnoreCase))
          {
            t = m.Groups[3].Value.Trim();
            if (t.StartsWith("@"))
            {
              VarParamNames[2] = t.Substring(1);
            }
            else
            {
              X = int.Parse(t);
            }
            t = m.Groups[4].Value.Trim();
            if (t.StartsWith("@"))
            {
              VarParamNames[3] = t.Substring(1);
            }
            else
            {
              Y = int.Parse(t);
            }
            t = m.Groups[5].Value.Trim();
            if (t.StartsWith("@"))
            {
              VarParamNames[4] = t.Substring(1);
            }
            else
            {
              Width = int.Parse(t);
            }
            t = m.Groups[6].Value.Trim();
            if (t.StartsWith("@"))
            {
              VarParamNames[5] = t.Substring(1);
            }
            else
            {
              Height = int.Parse(t);
            }
          }
          else
          {
            iRet = 4;
          }
          // color section
          if (m.Groups[8].Value.Trim().Length > 0)
          {
            mc = System.Text.RegularExpressions.Regex.Matches(m.Groups[8].Value, "#([0-9A-F]{1,6}):{0,1}([0-9A-F]{0,2})",
              System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            int cnt = mc.Count;
            uint hexData;
            CheckColors = new APICOLOR[cnt];
            Tolerances = new int[cnt];
            for (int i = 0; i < cnt; i++)
            {
              hexData = uint.Parse(mc[i].Groups[1].Value, System.Globalization.NumberStyles.HexNumber);
              CheckColors[i].Value = CScript.ReverseRGB(hexData);
              if (mc[i].Groups[2].Length > 0)
                Tolerances[i] = int.Parse(mc[i].Groups[2].Value, System.Globalization.NumberStyles.HexNumber);
              else Tolerances[i] = 0;
            }
          }
          // Group 9 is empty unless "Preload" follows, so IsPreload is false by default.
          IsPreload = m.Groups[9].Value.IndexOf("preload", StringComparison.OrdinalIgnoreCase) >= 0;
        }
        else
        {
          iRet = 4;
        }
      }
      if (iRet == 0)
      {
        // The wait settings are parsed only after the main parameters succeed, so a failed parse
        // leaves WaitTimeout and WaitInterval untouched.
        FillWaitInfo(actionParams);
      }
      return iRet;
    }

    /// <summary>
    /// Looks for "Wait timeout [interval]" anywhere in the parameters. Examples: "Wait 5000 200"
    /// gives 5000 and 200. "Wait 5000" gives 5000 and the default 1000. "Wait 3000 0" clamps the
    /// interval to 1. With no Wait clause, WaitTimeout goes back to -1, meaning no wait.
    /// </summary>
    private void FillWaitInfo(string actionParams)
    {
      // An empty or null parameter string returns before any field is touched, so earlier wait
      // settings are kept rather than reset to -1.
      if (string.IsNullOrEmpty(actionParams)) return;
      string s;
      // detect Wait milliseconds sleeps
      System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(actionParams,
        @"wait\s+(\d+|@[A-Z_]+[A-Z0-9_]*)\s*(\d+|@[A-Z_]+[A-Z0-9_]*){0,1}", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
      if (m != null && m.Success)
      {
        // This pattern always has three groups, so both branches run on every match. An absent
        // interval shows up as an empty group 2, which selects the default.
        if (m.Groups.Count > 1)
        {
          s = m.Groups[1].Value;
          // An @variable is not resolved here, so it counts as a value not given.
          if (s.Length > 0 && !s.StartsWith("@"))
          {
            WaitTimeout = int.Parse(s);
          }
          else
          {
            WaitTimeout = 0;
          }
        }
        if (m.Groups.Count > 2)
        {
          s = m.Groups[2].Value;
          if (s.Length > 0 && !s.StartsWith("@"))
          {
            WaitInterval = int.Parse(s);
            if (WaitInterval < 1) WaitInterval = 1;
          }
          else
          {
            WaitInterval = CPixelAction.DEF_INTERVAL;
          }
        }
      }
      else
      {
        WaitTimeout = -1;
      }
    }

  }

}
