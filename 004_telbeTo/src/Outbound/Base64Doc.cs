using System;
using System.IO;
using System.Text;
namespace telbeTo.Outbound
{
public class Base64Doc
{
	
	private System.String b64Document;
	private System.String extension;
	
	/// <param name="documentPath">
	/// </param>
	/// <throws>  FileNotFoundException </throws>
	/// <summary>  Filename + path of the document to fax
	/// </summary>
	/// <throws>  IOException </throws>
	/// <summary>  FileNotFoundException
	/// </summary>
	/// <throws>  IOException </throws>
	/// <summary>  IOException
	/// </summary>
	public Base64Doc(System.String documentPath)
	{
		b64Document = "";
		extension = "";
		// Throws FileNotFoundException when the path does not exist; no using block, so an
		// exception from Read leaves the stream unclosed.
		FileStream fIn = new FileStream(documentPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
		System.Byte[] fContent;
		// Convert.ToInt32 throws OverflowException for files over int.MaxValue bytes, so the
		// negative check only guards against a negative length.
		int count = System.Convert.ToInt32(fIn.Length);
		if (count < 0)
			throw new java.lang.NegativeArraySizeException();
		fContent = new System.Byte[count];
		// A single Read call is trusted to fill the whole buffer; its return value is not checked.
		fIn.Read((System.Byte[]) fContent, 0, System.Convert.ToInt32(fIn.Length));
		fIn.Close();
		
		b64Document = System.Convert.ToString(System.Convert.ToBase64String((System.Byte[]) fContent));
		// Everything after the last dot of the file name becomes the extension, e.g. "c:\docs\a.pdf"
		// gives "pdf"; a file name with no dot yields an empty extension.
		extension = System.Convert.ToString(Path.GetExtension(documentPath).TrimStart('.'));
	}
	
	public Base64Doc(System.String contentString, System.String fileType)
	{
		b64Document = "";
		extension = "";
		// Text is encoded as UTF-8 before base64.
		byte[] bytes = System.Text.Encoding.UTF8.GetBytes(contentString);
		b64Document = System.Convert.ToString(System.Convert.ToBase64String((System.Byte[]) bytes));
		// One leading dot is removed, so ".pdf" and "pdf" both store "pdf"; a null fileType throws
		// here.
		if (fileType.StartsWith("."))
			extension = System.Convert.ToString(fileType.Substring(1, (fileType.Length) - (1)));
		else
			extension = fileType;
	}
	
	public Base64Doc(System.Byte[] bytes, System.String fileType)
	{
		b64Document = "";
		extension = "";
		b64Document = System.Convert.ToString(System.Convert.ToBase64String((System.Byte[]) bytes));
		if (fileType.StartsWith("."))
			extension = System.Convert.ToString(fileType.Substring(1, (fileType.Length) - (1)));
		else
			extension = fileType;
	}
	
	public virtual System.String GetB64Document()
	{
		return b64Document;
	}
	
	public virtual System.String GetExtenstion()
	{
		return extension;
	}
	
	public new virtual System.Object MemberwiseClone()
	{
		com.ms.vjsharp.lang.ObjectImpl.clone(this);
		return base.MemberwiseClone();
	}
	
	public override System.String ToString()
	{
		return com.ms.vjsharp.lang.ObjectImpl.jloToString(this);
	}
}
}
