/*
 * Gives the class a COM ProgId for registration and provides one method that takes a printer name
 * and a string and returns true.
 */
using System.Runtime.InteropServices;
using System.IO.Ports;
using System.Xml.XPath;



namespace ZenleMex
{
    [ProgId("ZenleMex.SugarHelper")]
    public class SugarHelper
    {


        #region - write raw data to designate printer and do the print action -
        public bool SendStringToPrinter(string szPrinterName, string szString)
        {
            return true;
        }
        #endregion


    }
}
