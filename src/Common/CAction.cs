/*
 * Holds one script action's category, type, target window and parameters. ToText and FromText map
 * Type to and from its enum name, and ToString formats the whole action through CScript.
 */
using System;

namespace GarteBex.Common
{
    public class ActionTarget 
    {
        public IntPtr Handle = IntPtr.Zero;
        public string Text = null;
        public string Classname = null;
        public APIRECT Rect;
    }

    public class CAction : ICloneable
    {
        //下面赋值由脚本解析模块完成
        public EnumActionCategories Category = EnumActionCategories.Unknown;
        public EnumActionTypes Type = EnumActionTypes.None;
        public ActionTarget Target = null;
        public string Text = null;
        
        public int LineNumber = 0;
        public object ExtData = null;
        //下面赋值由表达式环境完成
        public string[] VarParamNames = null;
        public object[] Params = null;

        public CAction() { }

        public CAction(EnumActionCategories lCategory,
                       EnumActionTypes lType)
        {
            Category = lCategory;
            Type = lType;
        }

        public virtual string ToText()
        {
            return System.Enum.GetName(typeof(EnumActionTypes), this.Type);
        }

        public virtual int FromText(string actionType, string actionParams)
        {
            try
            {
                // Enum.Parse is case-sensitive here, so an unknown or differently cased name such
                // as "setorigin" falls back to None. A null name also lands in the catch, since
                // ArgumentNullException derives from ArgumentException, and the method returns 0
                // either way.
                this.Type = (EnumActionTypes)System.Enum.Parse(
                    typeof(EnumActionTypes), actionType);
            }
            catch (ArgumentException)
            {
                this.Type = EnumActionTypes.None;
            }

            return 0;
        }

        object ICloneable.Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// MemberwiseClone copies fields shallowly: the clone shares Target, Params and
        /// VarParamNames with the original, so changing those objects affects both.
        /// </summary>
        public CAction Clone()
        {
            return (CAction)this.MemberwiseClone();
        }

        public override string ToString()
        {
            return CScript.GetActionText(this);
        }
    }
}
