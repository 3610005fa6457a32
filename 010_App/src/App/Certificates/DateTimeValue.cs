/*
 * Wraps a DateTime with text parsing and formatting under the en-US culture. Parsing tries a fixed
 * list of exact formats. When the Windows time-zone registry settings allow, it then shifts the
 * result by an hour if its daylight-saving state differs from the current time's. Formatting drops
 * the colon from numeric offsets. AddMilliseconds and AddSeconds change this instance and return
 * it for chaining.
 */
using System;

namespace App.Certificates
{
	internal sealed class DateTimeValue
	{
        public static string DefaultFormat = "MM/dd/yyyy HH:mm:ss";

		// Formats for parsing.
		public static string[] ParseFormats = {
	    	"ddd, d MMM yy HH:mm:ss zzz", 
	    	"ddd, d MMM yyyy HH:mm:ss zzz", 
	    	"d MMM yy HH:mm:ss zzz", 
	    	"d MMM yyyy HH:mm:ss zzz", 
			DefaultFormat,
			"ddd, d MMM yy HH:mm:ss zz",
	    	"ddd, d MMM yyyy HH:mm:ss zz",
	    	"ddd, d MMM yy HH:mm:ss zzz",
	    	"ddd, d MMM yyyy HH:mm:ss zzz",
			"ddd, d MMM yy HH:mm:ss z",
	    	"ddd, d MMM yyyy HH:mm:ss z",
            "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
			"dddd, MMMM dd, yyyy h:mm:ss tt",
			"dddd, MMMM dd yyyy h:mm tt",
			"R",
	        "s",
	    	"U",
	    	"u",
	    	"G",
	    	"g",
	    	"F",
	    	"f",
			"yyMMddHHmmssZ",		// Compressed date.
		    "yyyyMMddHHmmssZ",
		    "yyMMddHHmmsszzzz",
		    "yyyyMMddHHmmsszzzz",
			"yyyyMMddHHmmssffff",
			"dd-MMM-yyyy HH:mm:ss"
		};

		/// <summary>
		/// Fixed culture, so month and day names parse and print the same whatever the machine's
		/// culture.
		/// </summary>
		private static System.Globalization.DateTimeFormatInfo enUsFormat = new System.Globalization.CultureInfo("en-US").DateTimeFormat;

		private System.DateTime value;

        /// <summary>
        /// Any parse failure becomes 202; AllowWhiteSpaces lets leading, trailing and inner
        /// whitespace through.
        /// </summary>
        internal static System.DateTime ParseDateTime(string text)
        {
            System.DateTime dt;
			try
			{
				dt = System.DateTime.ParseExact(text, ParseFormats, enUsFormat, System.Globalization.DateTimeStyles.AllowWhiteSpaces);
			}
	        catch (System.Exception)
			{
				throw new EngineException(202, "Date string is in an unknown format.");
            }
            // check for accidental "Automatically adjust clock for daylight saving time" setting
            Microsoft.Win32.RegistryKey key;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\TimeZoneInformation");
                if (key != null)
                {
                    // No shift happens when the key is absent or DisableAutoDaylightTimeSet is 1.
                    // Example: a date inside daylight-saving time, parsed while the clock is
                    // outside it, loses one hour; the reverse case gains one.
                    bool reg = (int)key.GetValue("DisableAutoDaylightTimeSet", 0) == 1;
                    if (!reg)
                    {
                        System.TimeZone tz = System.TimeZone.CurrentTimeZone;
                        if (tz.IsDaylightSavingTime(dt) && !tz.IsDaylightSavingTime(System.DateTime.Now))
                        {
                            dt = dt.AddHours(-1);
                        }
                        else if (!tz.IsDaylightSavingTime(dt) && tz.IsDaylightSavingTime(System.DateTime.Now))
                        {
                            dt = dt.AddHours(1);
                        }
                    }
                    key.Close();
                }
            }
            catch { /* ignore any exceptions from registry */ }

            return dt;
		}

        /// <summary>
        /// Example: an offset rendered as +05:30 becomes +0530. Format errors become 202.
        /// </summary>
        internal static string FormatDateTime(System.DateTime dateTime, string format)
        {
            string a;
			try
			{
				a = dateTime.ToString(format, enUsFormat);
				a = RegexMatcher.Replace(a, "([+-]\\d\\d):(\\d\\d)", "$1$2");
			}
			catch (System.Exception)
			{
				throw new EngineException(202, "Could not understand date format string.");
            }
            return a;
		}

		public static DateTimeValue CreateNow()
		{
            return new DateTimeValue();
		}

        public DateTimeValue() : this(System.DateTime.Now)
        {
		}	

		public DateTimeValue(System.DateTime dateTime)
		{
			value = dateTime;
		}

        public DateTimeValue(string text) : this(ParseDateTime(text))
        {
		}

        public override string ToString()
        {
            return this.FormatAs(DefaultFormat);
        }

        public string FormatAs(string format)
        {
			return FormatDateTime(this.GetDateTime(), format);
	    }

        public System.DateTime GetDateTime()
        {
            return value;
        }

        public int GetYear()
        {
            return value.Year;
        }

        public DateTimeValue AddMilliseconds(long milliseconds)
        {
            value = value.AddMilliseconds((double)milliseconds);
            return this;
        }

        public DateTimeValue AddSeconds(int seconds)
        {
            value = value.AddSeconds((double)seconds);
            return this;
        }

        /// <summary>
        /// Negative, zero or positive as this value is earlier than, equal to or later than the
        /// other.
        /// </summary>
        public int CompareWith(DateTimeValue other)
        {
	        return this.GetDateTime().CompareTo(other.GetDateTime());
        }
	}
}
