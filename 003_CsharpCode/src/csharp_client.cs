/*
 * Compiles and runs C# script text held in code_to_execute through CSScriptLibrary, from a
 * COM-visible object. A caller sets the public fields, calls execute(), and then reads returncode,
 * haserrors and lasterror. The remote flag picks between loading the script directly and compiling
 * it to an assembly driven through AsmHelper. Either way the script's own source text is passed to
 * it as its input string.
 */
using System;
using System.Runtime.InteropServices;
using CSScriptLibrary;

/// <summary>
/// Script objects are mapped onto this interface by shape, so a class named Script needs a matching
/// Process(string) method.
/// </summary>
public interface ITextProcessor
{
    string Process(string str);
}

namespace CsharpCode
{
    [ProgId("CsharpCode.Processor")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class Processor
    {

        public bool classless = false;
        public bool remote = false;

        public bool haserrors = false;

        public string code_to_execute = "";

        public string returncode = "";

        public string lasterror = "";

        /// <summary>
        /// The result comes back only through the fields. The returned string is always empty.
        /// </summary>
        public string execute()
        {
            // Clearing the error state first stops an earlier failure from leaking into this run.
            this.haserrors = false;
            this.lasterror = "";
            if (!this.remote)
                this.ExecuteProcessTextLocaly();
            else
                this.ExecuteProcessTextRemotely();

            return "";
        }

        private void ExecuteProcessTextLocaly()
        {
            try
            {
                
                //IMPORTANT: C# script must include class code in it, otherwise it will be treated as a simple function.
                if (this.classless)
                {
                    // In classless mode the text holds a bare method, and its static method is
                    // called as a delegate.
                    var script = CSScript.LoadMethod(this.code_to_execute).GetStaticMethod();
                    this.returncode = (string)script(this.code_to_execute);
                }
                else
                {
                    // The script must define a class named Script.
                    ITextProcessor processer = CSScript.LoadCode(this.code_to_execute).CreateObject("Script").AlignToInterface<ITextProcessor>();
                    this.returncode = processer.Process(this.code_to_execute);
                }
            }

            catch (Exception e)
            {
                // haserrors is cleared at the start of each execute() call.
                this.haserrors = true;
                this.lasterror = e.ToString();
                // Callers should check haserrors rather than this marker, since a script could
                // return the same text.
                this.returncode = "<Error>";
            }    
        }

        private void ExecuteProcessTextRemotely()
        {
            try
            {
                string co_id = "Script";

                // CompileCode returns the compiled assembly's file path, which AsmHelper then
                // loads.
                string classCode = CSScript.CompileCode(this.code_to_execute);

                using (AsmHelper helper = new AsmHelper(classCode, null, true))
                {
                    ITextProcessor processer = helper.CreateAndAlignToInterface<ITextProcessor>(co_id);

                    // Process runs inside the using block, so the helper is still alive while the
                    // call is made.
                    this.returncode = processer.Process(this.code_to_execute);
                }
            }

            catch (Exception e)
            {
                this.haserrors = true;
                this.lasterror = e.ToString();
                this.returncode = "<Error>";
            }    
        }
    }
}
