using System;
using System.Reflection;
using System.Windows.Forms;

namespace GarteBex.Common {
	public class CCodeAction : CAction {

        public Type MainClass = null;
        public string Language = "C#";


        public CCodeAction() {
            Category = EnumActionCategories.Control;
            Type = EnumActionTypes.Code;
        }

        /// <summary>
        /// Compile the code.
        /// </summary>
        public string Compile() {
            // Stays null on success. On failure it holds one line per non-warning error.
            string ret = null;
            System.CodeDom.Compiler.CodeDomProvider cmp;
            System.CodeDom.Compiler.CompilerParameters prm = new System.CodeDom.Compiler.CompilerParameters();
            prm.GenerateInMemory = true;
            prm.GenerateExecutable = false;
            prm.IncludeDebugInformation = false;
            prm.ReferencedAssemblies.Add("mscorlib.dll");
            prm.ReferencedAssemblies.Add("System.dll");
            prm.ReferencedAssemblies.Add("System.Data.dll");
            prm.ReferencedAssemblies.Add("System.Windows.Forms.dll");
            System.CodeDom.Compiler.CompilerResults rst;
            string src;

            // Only an exact "VB" selects Visual Basic. Any other value, including lowercase "vb",
            // compiles as C#.
            if (Language == "VB") {
                cmp = new Microsoft.VisualBasic.VBCodeProvider();
                src = "Imports System\n";
                src += "Imports System.Reflection\n";
                src += "Imports System.Data\n";
                src += "Imports System.Text\n";
                src += "Imports System.Text.RegularExpressions\n";
                src += "Imports System.Windows.Forms\n";
                src += "Imports System.IO\n";
                src += "Namespace GarteBex\n";
                src += "    public class CodeContainer\n";
                src += "        " + Text + "\n";
                src += "    End Class\n";
                src += "End Namespace";
            }	// VB.
            else {
                cmp = new Microsoft.CSharp.CSharpCodeProvider();
                src = "using System;\n";
                src += "using System.Reflection;\n";
                src += "using System.Data;\n";
                src += "using System.Text;\n";
                src += "using System.Text.RegularExpressions;\n";
                src += "using System.Windows.Forms;\n";
                src += "using System.IO;\n";
                src += "namespace GarteBex {\n";
                src += "    public class CodeContainer {\n";
                // The user code is pasted inside the class body, so it must consist of member
                // declarations, not loose statements.
                src += "        " + Text + "\n";
                src += "    }\n";
                src += "}";
            }	// C#.
            rst = cmp.CompileAssemblyFromSource(prm, new string[] { src });
            if (!rst.Errors.HasErrors) {
                // GetType returns null if the type is not found. Invoke then does nothing.
                MainClass = rst.CompiledAssembly.GetType("GarteBex.CodeContainer");
            }
            else {
                ret = "";
                foreach (System.CodeDom.Compiler.CompilerError err in rst.Errors) {
                    if (!err.IsWarning) {
                        // Each wrapper puts exactly 9 lines before the user code, so err.Line - 9
                        // gives the line inside Text, then shifted by LineNumber. E.g. an error on
                        // wrapper line 12 with LineNumber 40 reports line 43. Both wrappers must
                        // keep 9 header lines.
                        ret += string.Format("{0} in line {1}.\n", err.ErrorText, err.Line - 9 + LineNumber);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Invoke the main entry point.
        /// </summary>
        /// <param name="methodName">Name of the default method.</param>
        /// <param name="args">Array of arguments to pass to the method.</param>
        public object Invoke(string methodName = "main", params object[] args) {
            // Returns null when nothing has been compiled.
            object ret = null;
            if (MainClass != null) {
                // There is no target object (null), so methodName must name a static method of
                // CodeContainer. args must match one of its signatures.
                ret = MainClass.InvokeMember(methodName, BindingFlags.InvokeMethod, null, null, args);
            }
            return ret;
        }

        #region Serialization

        public override string ToText() {
            string s;
            if (Text != null && Text.Length > 0) {
                s = string.Format("Code \"{0}\"\n{1}\nEndCode", Language, Text);
            }
            else {
                // With no code, only the header line is written and no EndCode line follows.
                s = string.Format("Code \"{0}\"", Language);
            }
            return s;
        }

        /// <summary>
        /// Deserialize the action.
        /// </summary>
        /// <param name="actionType"></param>
        /// <param name="actionParams"></param>
        /// <returns>The number of text lines read.</returns>
        public override int FromText(string actionType, string actionParams) {
            int ret = 0;
            System.Text.RegularExpressions.Match m;
            // The language must be a non-empty quoted name. An empty pair of quotes does not
            // match.
            m = System.Text.RegularExpressions.Regex.Match(actionParams, @"""([^""]+)""", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            if (m != null && m.Success) {
                // The name is upper-cased, so "vb" is read as "VB", matching the check in Compile.
                this.Language = m.Groups[1].Value.Trim().ToUpper();
                // Code lines are not read here, so the text starts out empty.
                this.Text = "";
            }
            else {
                ret = 4;
            }
            return ret;
        }

        #endregion


    }

}
