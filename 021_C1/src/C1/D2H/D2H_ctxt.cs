/*
 * Opens a help topic whose address is built from a base help URL, a numeric context and a display
 * mode. D2H_ShowHelp takes the folder part of the main URL and adds a fixed context page with
 * contextID and mode query parameters. If a window object is passed, it asks that object to
 * navigate there. Otherwise it writes a small redirect page to the temp folder and opens it
 * through the shell. It returns true only when navigation was issued or the shell reported
 * success.
 */
namespace C1.D2H {
 using System.Runtime.InteropServices;
 public class D2H_ctxt {
  [DllImport("shell32.dll", CharSet=CharSet.Auto)]
  static extern int ShellExecute(nint hwnd, string lpOperation, 
      string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

  public static bool D2H_ShowHelp(int contextID, string mainURL, object wnd, Display uCommand){

   int iProt = mainURL.LastIndexOf('\\');
   int iProt2 = mainURL.LastIndexOf('/');
   if (iProt2 > iProt) iProt = iProt2;
   string sURLBase = "";
   // With no separator after position 0 the base stays empty and the page name is used as a
   // relative URL.
   if (iProt > 0) sURLBase = mainURL.Substring(0, iProt + 1);
   //open a tempfile HTML to handle URL overflow for big indexes
   //see http://support.microsoft.com/default.aspx?scid=kb;EN-US;q208427
   string url = sURLBase + "_d2h_ctxt_help.htm?contextID=" + contextID + "&mode=" + ((uCommand == Display.TopicOnly) ? "0" : "1");
   // Navigate is bound late, so any object with a five-argument Navigate works; an exception
   // returns false and does not fall back to the shell.
   if(wnd != null) {
    try {
     System.Type webType = wnd.GetType();
     object unknown = null;
     webType.InvokeMember("Navigate", 
      System.Reflection.BindingFlags.InvokeMethod, null, wnd,
      new object[] { url, unknown, unknown, unknown, unknown } );
     return true;
    } catch(System.Exception) {
     return false;
    }
   }

   try {
    string filename = GetTempHtmlFile(url);
    // Show command 1 opens a normal window; ShellExecute returns values above 32 on success and
    // smaller error codes otherwise.
    int resInt = ShellExecute(System.IntPtr.Zero, "open", filename, null, null, 1);
    return resInt > 32;
   } catch(System.Exception) {
    return false;
   }
  }
  /// <summary>create temp HTML file to open to workaround URL redirection limits in Windows</summary>
  /// <param name="url">target URL</param>
  /// <returns>temporary file name</returns>
  /// <remarks>see http://support.microsoft.com/default.aspx?scid=kb;EN-US;q208427</remarks>
  static string GetTempHtmlFile(string url) {
   string tempdir = System.IO.Path.GetTempPath();
   // The file name is fixed, so each call overwrites the previous redirect page.
   string filepath = System.IO.Path.Combine(tempdir, "_d2h_exw_start.htm");
   System.IO.StreamWriter sw = System.IO.File.CreateText(filepath);
   sw.WriteLine("<html><script language=\"javascript\">\n<!--");
   sw.WriteLine("var topicPage = \"" + url + "\";");
   sw.WriteLine("function isOpera() { var strUserAgent = navigator.userAgent.toLowerCase(); return ((strUserAgent.indexOf(\"opera\") == -1) ? false : true);}");
   // location.replace keeps the redirect page out of history, except for the user agent checked
   // above, which gets a plain href assignment.
   sw.WriteLine("if (location.replace && !isOpera()) location.replace(topicPage); else location.href = topicPage;");
   sw.Write("//-->\n</script></html>"); // necessary for Opera to find out the code to execute
   sw.Close();
   return filepath;
  }
 }

 /// <summary>
 /// TopicOnly maps to mode 0 in the query string; every other value, FullHelp included, maps to
 /// mode 1.
 /// </summary>
 public enum Display {
  FullHelp = 1,
  TopicOnly = 2,
 }
}
