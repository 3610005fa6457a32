// Stands in for the Visual J# runtime (vjslib.dll), namespace java.io: only the members that
// 004_telbeTo calls, behaving as Java does.
namespace java.io
{
	public class IOException : java.lang.Exception
	{
		public IOException()
		{
		}

		public IOException( string message ) : base( message )
		{
		}
	}

	public class FileNotFoundException : IOException
	{
		public FileNotFoundException( string message ) : base( message )
		{
		}
	}

	/// <summary>
	/// A path name. Nothing touches the disk until exists() or canRead() is called.
	/// </summary>
	public class File
	{
		private readonly string path;

		public File( string pathname )
		{
			if( pathname == null )
			{
				throw new System.NullReferenceException();
			}
			path = pathname;
		}

		/// <summary>
		/// The path as it was given.
		/// </summary>
		public string getPath()
		{
			return path;
		}

		public bool exists()
		{
			return System.IO.File.Exists( path ) || System.IO.Directory.Exists( path );
		}

		/// <summary>
		/// True when the file or folder exists and this process may read it: the check opens it
		/// for reading (or lists the folder) and closes it again.
		/// </summary>
		public bool canRead()
		{
			try
			{
				if( System.IO.Directory.Exists( path ) )
				{
					System.IO.Directory.GetFileSystemEntries( path );
					return true;
				}
				using( System.IO.FileStream stream = new System.IO.FileStream( path, System.IO.FileMode.Open, System.IO.FileAccess.Read ) )
				{
					return true;
				}
			}
			catch( System.SystemException )
			{
				return false;
			}
		}

		public override string ToString()
		{
			return path;
		}
	}

	/// <summary>
	/// Base of the character readers; each one reads through a .NET TextReader.
	/// </summary>
	public abstract class Reader
	{
		internal System.IO.TextReader input;

		public virtual void close()
		{
			input.Dispose();
		}
	}

	/// <summary>
	/// Reads a file as text (UTF-8, or the encoding its byte order mark names). A missing file
	/// throws FileNotFoundException, as in Java.
	/// </summary>
	public class FileReader : Reader
	{
		public FileReader( File file )
		{
			if( !System.IO.File.Exists( file.getPath() ) )
			{
				throw new FileNotFoundException( file.getPath() + " (No such file or directory)" );
			}
			input = new System.IO.StreamReader( file.getPath() );
		}
	}

	public class BufferedReader : Reader
	{
		public BufferedReader( Reader reader )
		{
			input = reader.input;
		}

		/// <summary>
		/// The next line without its terminator ("\n", "\r" or "\r\n"), or null at the end.
		/// </summary>
		public string readLine()
		{
			return input.ReadLine();
		}
	}
}
