using System;

namespace cash
{
	class CashDrawer
	{
        /// <summary>
        /// Entry points imported from usbcr.dll; Main calls OpenUSBcr before any drawer call and
        /// CloseUSBcr after all of them.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("usbcr.dll")]
        public static extern ulong OpenUSBcr();
        [System.Runtime.InteropServices.DllImport("usbcr.dll")]
        public static extern ulong CloseUSBcr();
        [System.Runtime.InteropServices.DllImport("usbcr.dll")]
        public static extern ulong DrawerOpen(ulong ID);
        [System.Runtime.InteropServices.DllImport("usbcr.dll")]
        public static extern int DrawerState(ulong ID);
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
            // Called before the try block so the finally block's CloseUSBcr pairs with it, even
            // when the argument is missing.
            OpenUSBcr();
            try
            {
                int ret;
                ulong i;
                // With no arguments, args[0] throws IndexOutOfRangeException, which is handled
                // below; any code other than "1" or "0" does nothing.
                if (args[0]=="1")
				{
					for (i=1;i<=7;i++) 
					{
						ret = DrawerState(i);
						// A drawer ID from 1 to 7 is opened only when its state call returns zero
						// or more; a negative result skips it.
						if (ret >=0)
						{
							DrawerOpen(i);						
						}
					}
				}
				if (args[0]=="0")
				{
					for (i=1;i<=7;i++) 
					{
                        Console.WriteLine("Checking drawer " + i);
                        ret = DrawerState(i);
                        // The raw state code is printed as returned, without interpretation.
                        Console.WriteLine("Status = " + ret);
					}
                    Console.WriteLine("");
                    Console.WriteLine("Press Any Key to Exit....");
                    // Waits for input so the status output stays visible.
                    Console.Read();
                }
            }
            catch (IndexOutOfRangeException)
            {
                Console.WriteLine("Please pass the proper cash drawer code as a parameter");
            }
            catch (Exception ex)
            {
                // Other exceptions print only their message, and the finally block still closes
                // the connection.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                CloseUSBcr();
            }
        }
	}
}
