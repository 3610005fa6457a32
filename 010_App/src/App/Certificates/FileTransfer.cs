using System.IO;

namespace App.Certificates
{
	internal sealed class FileTransfer{
	private  byte[] data= null;
	public byte[] Data(){return this.data;}
	public long StartByte(){return startByte;}
	private  long startByte= 0L;
	public void SetStartByte(long value){startByte=value;}
	private  long bytesTransferred= 0L;
	public long BytesTransferred(){return this.bytesTransferred;}
	public void SetBytesTransferred(long value){this.bytesTransferred=value;}
	private  long totalSize= 0L;
	public long TotalSize(){return this.totalSize;}
	public void SetTotalSize(long value){this.totalSize=value;}
	private  bool idle = true;
	public ByteSink LocalWriter(){return this.localWriter;}
	public ByteSink UploadReader(){return this.uploadReader;}
	public bool IsIdle(){return this.idle;}
	private  DateTimeValue options = null;
	public DateTimeValue Options(){return this.options;}
	public void SetOptions(DateTimeValue value){this.options=value;}
	private  string remoteName = "";
	public string RemoteName(){return this.remoteName;}
	private  string localFile = "";
	public string LocalFile(){return this.localFile;}

	internal FileTransfer(string remoteName, byte[] data){
		this.remoteName = remoteName;
		this.data = data;
	}

	private  ByteSink localWriter=null;
	private  ByteSink uploadReader=null;
	private  bool ownsStreams=true;

	public void Close(){

		if(this.localWriter != null){
			try{
				this.localWriter.kh();
			}catch(IOException){
			}
			if(this.ownsStreams){
				try{
					this.localWriter.kQ();
				}catch(IOException){
				}
			}

			this.localWriter = null;
		}
		if(this.uploadReader != null){
			if(this.ownsStreams){
				try{
					this.uploadReader.kQ();
				}catch(IOException){
				}
			}

			this.uploadReader = null;
		}
		this.idle = true;
	}

	public void Download(string fileName, bool overwrite){

		if(fileName.Length == 0){
			string sError = "You must set LocalFile or DownloadStream before attempting to download.";
			throw new EngineException(1107, sError);
				
		}
		LocalFileInfo file;

		file = new LocalFileInfo(fileName);

		if(((!overwrite) && file.pp()) && this.startByte == 0) {
			string sError = "Cannot download file: LocalFile exists and Overwrite is set to false.";
			throw new EngineException(1108, sError);
		}


		if(!(this.startByte <= 0 || file.pp()))
		{
			string sError = "Cannot download file: LocalFile does not exist and StartByte > 0";
			throw new EngineException(1107, sError);
		}


		try{
			this.localWriter = new CertFileWriter(fileName, !overwrite || this.startByte > 0L);
		}
		catch(IOException error){
			string sError = "Cannot create file: " + EngineException.FormatMessage(error);
			throw new EngineException(306, sError);
		}

		this.localFile = fileName;
		this.ownsStreams = true;

		this.idle = false;
	}

	public static ByteSink Upload (string fileName, long[] fileSize, long offset){
		IOException error;
		ByteSink reader = null;

		if(fileName.Length == 0){
			string sError = "You must set LocalFile or UploadStream before attempting to upload.";
			throw new EngineException(1107, sError);
		}


		LocalFileInfo file;
		file = new LocalFileInfo(fileName);

		if(!file.pp()){
			string sError = "Cannot upload file: LocalFile does not exist.";
			throw new EngineException(1107, sError);
		}
		fileSize[0] = file.pf();

		try{
			reader = new FileReadStream(fileName);
		}catch(IOException openError){
			error = openError;
			string sError = "Cannot open LocalFile: " + EngineException.FormatMessage(error);
			throw new EngineException(303, sError);
		}

		if(offset > 0L){
			try{
				reader.kg(offset);

			}catch(IOException seekError){
				error = seekError;
				string sError = "Cannot seek into LocalFile: " + EngineException.FormatMessage(error);
				throw new EngineException(303, sError);
			}
		}
		
		return reader;
	}

	public void SetDownloadStream(ByteSink writer, bool ownsStream){
		this.idle = false;
		this.localWriter = writer;
		this.ownsStreams= ownsStream;
		
	}

	public void SetUploadStream (string fileName, ByteSink reader, bool ownsStream){
		this.localFile = fileName;
		this.idle = false;
		this.uploadReader = reader;
		this.ownsStreams= ownsStream;
		this.bytesTransferred=0;
		
	}
	}
}
